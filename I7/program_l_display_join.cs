using System;

public partial class program_l {
  public void display_page_v() {
    msg_data_n.org_Brush_n = z_n.Brush_n('N');
    msg_data_n.data_s = "{" + ("" == page_s ? "" : page_s + " " + page_now + "(" + line_now + ")/" + page_max + " " + record_cnt + "/" + record_max) + "}{" + now_n.length1 + "," + ((now_n.length2 == 0) ? "" : now_n.length2.ToString()) + "," + now_n.type1_s + (' ' == now_n.type2_c ? "" : ("," + now_n.type2_c.ToString())) + "}{" + z_n.edit_s(now_n.check1_s) + "}" + now_n.title_s;
    display_v(0, msg_data_n, 3, 1);
  }
  /// <summary>
  /// Only the kinds DATA and START are placed relative to the current line and column; any other
  /// kind uses offset 0.
  /// </summary>
  public void display_v(int edit_ii, data_l data_ni, string kind_si) {
    display_v(edit_ii, data_ni, (z_n.equal_b(kind_si, "DATA", "START")) ? line : 0, (z_n.equal_b(kind_si, "DATA", "START")) ? column : 0);
  }
  public void display_v(string s_si, int line_ii, int column_ii, int length0_ii, char color_ci) {    //画面に表示たDATA用
    paint_list_n.add_v(s_si, line_ii, column_ii, length0_ii, z_n.font_s, z_n.Font_n, z_n.Brush_n(color_ci), z_n);  //表示list用に退避
  }
  public void display_v(int edit_ii) {
    display_v(edit_ii, now_n, line, column);
  }

  /// <summary>
  /// Formats data_ni.data_s according to its type and field width, then queues it in paint_list_n
  /// at the offset plus the item's own line and column.
  /// </summary>
  public void display_v(int edit_ii, data_l data_ni, int line_ii, int column_ii) {  //dataの値を画面に表示
    int j, k;
    string set_s = data_ni.data_s;
    // A mark2 of 'N' returns before the brush is reset or anything is queued.
    if ('N' == data_ni.mark2_c) return;   //表示しない
    if (0 == edit_ii || "" == set_s) {    //追加しない もしくは 値がない
    }
    else {                                //表示対象match
      if (z_n.equal_b(data_ni.type1_s, "+", "-")) {    //数値系(+,-)
        bool zero_b = false;
        // Unless type2 is Z or E, a value made only of '0', '.' and '-' (for example "-0.00")
        // becomes blank and skips number editing.
        if (!z_n.equal_b(data_ni.type2_c, 'Z', 'E')) {       //0 or 空白 -- set_s empty
          zero_b = true;
          j = 0;
          for (; j < set_s.Length; j++) {                //値が0(0 or -)         
            if (!z_n.equal_b(set_s[j], '0', '.', '-')) { zero_b = false; break; }
          }
          if (zero_b) set_s = "";
        }
        if (!zero_b) {             //整数部と少数点分割
          // After this branch, j is the length of the integer part, i.e. the index of the point or
          // the end of the string.
          j = set_s.LastIndexOf('.');
          if (0 != data_ni.length2) {                     //少数部あり
            if (-1 == j) {                            //少数部なし
              j = set_s.Length;                              //末尾set           
              set_s += ".";                            //小数点set
            }
            // With length2 2, "12.5" is padded to "12.50" and "12.345" is cut (not rounded) to
            // "12.34".
            if (set_s.Length - j - 1 < data_ni.length2) {   //少数桁byte<少数桁size --- 桁不足
              set_s += "".PadRight(data_ni.length2 - (set_s.Length - j - 1), '0'); //少数点以下を0 set
            }
            else if (set_s.Length - j - 1 > data_ni.length2) {    //少数桁byte>少数桁size --- 桁超過
              set_s = set_s.Substring(0, data_ni.length2 + j + 1);    //少数桁に切り詰め
            }
          }
          else if (!(-1 == j)) set_s = set_s.Substring(0, j); //少数部なし
          else j = set_s.Length;                          //小数点なし整数
          if (!z_n.equal_b(data_ni.type2_c, 'C', 'E')) {       //,追加なし
            // A leading minus is not an integer digit, so "-1234" counts j=4.
            if (1 < set_s.Length && '-' == set_s[0]) j--;    //整数byteから-byte減 
            // Number of commas needed; j=7 gives 2.
            k = (j - 1) / 3;                              //カンマの数

            // Commas are only inserted when length0 leaves room for all of them.
            if (0 < k && data_ni.length0 - set_s.Length >= k) {   //カンマ分の桁に余裕あり
              // The first group holds j%3 digits (3 when that is 0); "1234567.50" becomes
              // "1,234,567.50", and "-1234" becomes "-1,234" because the minus does not decrement
              // k.
              k = j % 3;                                  //余count(余数)
              if (0 == k) k = 3;                          //余count 
              //// word分割 開始
              string to_ns = set_s;                           //to_ns:退避
              set_s = "";                                    //再編集用に初期化
              j = 0;
              for (; to_ns.Length > j; j++) {
                set_s += to_ns[j];                            //1文字追加
                if ((j + 1 == to_ns.Length) || ('.' == to_ns[j + 1])) k = -1;     //末尾または'.'直前はカンマなし
                if (-1 != k && '-' != to_ns[j]) k--;      //負号は数えない
                if (0 == k) { set_s += ","; k = 3; }      //カンマ追加しリセット
              }
            }
            /// word 分割 末尾 	
          }
        }
        // If the value is still wider than length0 after right-justifying, the whole field shows
        // '?'.
        set_s = set_s.PadLeft(data_ni.length0);   //左を空白で埋め右詰め
        if (data_ni.length0 < set_s.Length) {     //桁数off out
          set_s = "".PadLeft(data_ni.length0, '?'); //?で埋め
        }
        else if (!(-1 == (j = set_s.LastIndexOf('.')))) {  //少数部入
          j = set_s.Length - 1;                        //末尾0置き替え 0 to ""
          for (; 0 < j; j--) {
            if ('0' == set_s[j]) set_s = set_s.Substring(0, j);
            else {
              if ('.' == set_s[j]) { set_s = set_s.Substring(0, j); break; }
              break;
            }
          }
        }
      }
      // Date and time values of 8, 12, 14 or 17 characters go through datetime_edit_s; a D field
      // of 17 keeps only its first 8.
      if (z_n.equal_b(data_ni.type1_s, "D", "T", "E") && z_n.equal_b(set_s.Length, 8, 12, 14, 17)) {   //日付時間 8,12,14,17桁          
        int sep_i = 0;  //byte区切り
        if ("D" == data_ni.type1_s && 17 == set_s.Length) set_s = set_s.Substring(0, 8);
        // Separators are used only if length0 fits the separated form: at least 10, 16, 19 or 23
        // for lengths 8, 12, 14 or 17.
        if ((8 != set_s.Length || 10 > data_ni.length0) && (12 != set_s.Length || 16 > data_ni.length0) && (14 != set_s.Length || 19 > data_ni.length0) && (17 != set_s.Length || 23 > data_ni.length0)) {     //不適合
        }else {
          sep_i = 1;     //区切りあり
        }
        set_s = z_n.datetime_edit_s(set_s, sep_i);    //編集set
      }
    }
    // Edit mode 2 keeps the current brush; any other mode restores a clone of org_Brush_n.
    if (2 != edit_ii) data_ni.Brush_n = (System.Drawing.Brush)data_ni.org_Brush_n.Clone();//元の色に戻す
    if (data_ni.length0 < set_s.Length) set_s = set_s.Substring(0, data_ni.length0);  //横length(byte)out_cut   
    paint_list_n.add_v(z_n.set_display_s(data_ni.type2_c, set_s), line_ii + data_ni.line, column_ii + data_ni.column, data_ni.length0, data_ni.font_s, data_ni.Font_n, data_ni.Brush_n, z_n);  //表示用list,colorset    
  }
  /// <summary>
  /// Builds one SQL join clause from the pending join fields, appends it to join_a and clears the
  /// pending state. Non-blank entries of join_key_s replace join_key_othor_a at the same index, so
  /// that list must already hold at least that many entries.
  /// </summary>
  private void join_after_v() {
    int joinIndex;
    string joinClause;
    string cr = " ON  "; //1行目on 2行目以降and
    sx = join_key_s.Split(',');     //カンマ区切り :複数
                                    //other
    for (joinIndex = 0; joinIndex < sx.Length; joinIndex++) if ("" != sx[joinIndex].Trim()) {
        join_key_othor_a.RemoveAt(joinIndex);
        join_key_othor_a.Insert(joinIndex, sx[joinIndex].Trim());
      }
    //my join where 
    columnIndex = join_alias_my_a.Count - 1;                     //配列末尾
    string my_alias_s = (string)join_alias_my_a[columnIndex];
    // A trailing "2" is dropped: "LEFT2" gives "LEFT OUTER JOIN", "INNER" gives "INNER JOIN", and
    // COMMA gives ",".
    joinClause = (join_cmd_s.EndsWith("2") ? join_cmd_s.Substring(0, join_cmd_s.Length - 1) : join_cmd_s);       //末尾の2を除く, INNER,LEFT,RIGHT,FULL
    joinClause = "COMMA" == join_cmd_s ? "," : joinClause + ("INNER" == joinClause ? " " : " OUTER ") + "JOIN ";       //COMMA:,INNER:default out
    joinClause += join_table_s + " " + my_alias_s + System.Environment.NewLine;        //テーブルとALIAS
    if ("COMMA" != join_cmd_s) {       //COMMA
      // Each my key pairs with the other key at the same index, so join_key_othor_a needs at least
      // as many entries as join_key_my_a. The first line starts with ON and later lines with AND.
      for (joinIndex = 0; joinIndex < join_key_my_a.Count; joinIndex++) {
        joinClause += cr + (string)join_alias_my_a[columnIndex] + '.' + (string)join_key_my_a[joinIndex] + '=' + (string)join_alias_other_a[columnIndex] + '.' + (string)join_key_othor_a[joinIndex] + System.Environment.NewLine;
        cr = " AND ";
      }
      if ("" != join_on_s.Trim()) {
        joinClause += cr + "(" + join_on_s + ")" + System.Environment.NewLine; //条件式
        cr = " AND ";
      }
      // Without the "2" suffix, the joined table is restricted to rows whose Z_CANCEL is a single
      // blank.
      if (!join_cmd_s.EndsWith("2")) {    //末尾2以外は削除済データを除く
        joinClause += cr + (string)join_alias_my_a[columnIndex] + ".Z_CANCEL=' '" + System.Environment.NewLine;  //削除済データ
      }
    }
    join_a.Add(joinClause);    //結合子set
    // The alias lists are not cleared; each call uses their last entries.
    join_cmd_s = ""; join_key_s = ""; join_on_s = "";     //初期化
    join_key_my_a.Clear(); join_key_othor_a.Clear();
  }
}
