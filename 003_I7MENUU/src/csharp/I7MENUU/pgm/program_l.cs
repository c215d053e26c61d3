/*
 * Drives a form that shows query results as a paged grid with editable DATA and SET fields. It
 * sizes the form against the desktop, runs the BEGIN and END sections, and runs the query into the
 * flat list sql0_a. It fills each page from that list and handles horizontal and vertical
 * scrolling. program_b writes changes back: it runs STOP_BEFORE, program_update_i and STOP_AFTER
 * in that order, all sharing one transaction flag by ref. program_update_i hands off to
 * program_change, program_cancel or program_add_v, which build their SQL through update_s. Field
 * values and brushes are saved and restored in pairs, and fields are found by upper-cased name.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

public partial class program_l
{
  ////
  //高さがデスクトップを超えない場合はリサイズ。
  ////
  void form_high_v(int i_ii)
  {
    // The else belongs to the inner if. With C_HIGH at zero, a height that fits is taken as is and
    // the method returns without scrolling. A larger one is capped and falls through to enable
    // scrolling: desktop 800 and request 1000 give form_y_max 800 and sw_y_scroll 1. With C_HIGH
    // nonzero, only scrolling is enabled.
    if (CONTROL_IX[C_HIGH] == 0)
      if (z_n.form_y_desktop < i_ii)
      {
        form_y_max = z_n.form_y_desktop;
        sw_resize_b = true;
      }
      else
      {
        form_y_max = i_ii;
        sw_resize_b = true;
        return;
      }
    sw_y_scroll = 1;
  }

  ////
  //幅がデスクトップを超えない場合はリサイズ。
  ////
  void form_width_v(int i_ii)
  {
    // Same rule as form_high_v, but on the scrolling path form_right_max keeps the full requested
    // width.
    if (CONTROL_IX[C_WIDTH] == 0)
      if (z_n.form_x_desktop < i_ii)
      {
        form_x_max = z_n.form_x_desktop;
        sw_resize_b = true;
      }
      else
      {
        form_x_max = i_ii;
        sw_resize_b = true;
        return;
      }
    sw_x_scroll = 1;
    form_right_max = i_ii;
  }

  ////
  //表示行範囲より開始-、終了が超えていた場合に表示する。
  ////
  void form_display_v(int begin_ii,int end_ii,int line_ii)
  {
    // Both ends of the range are inclusive, and each matching item is drawn shifted down by
    // line_ii.
    for(i = 0;form_data_a.Count > i;i++)
      if (((data_l)form_data_a[i]).line >= begin_ii &&
          ((data_l)form_data_a[i]).line <= end_ii)
        display_v(((data_l)form_data_a[i]).data_s,
                  line_ii + ((data_l)form_data_a[i]).line,
                  ((data_l)form_data_a[i]).column,
                  z_n.form_length(((data_l)form_data_a[i]).data_s),'N');
  }

  ////
  //BEGINセクションを開始する。
  ////
  public void begin2_v()
  {
    line = begin_line;
    // A nonzero result from the BEGIN section aborts the whole run before any field state is set
    // up.
    if (section("BEGIN",BEGIN) != 0)
    {
      z_n.sw_err = z_n.SW_ABORT;
      return;
    }
    if (0 <= z_n.sw_program && z_n.sw_program != z_n.program_list_n.a.Count)
      return;
    // Mode 'M' or program "NOT" edits DATA and snapshots it at once. Otherwise SET editing starts
    // at item 1, and item 0 is drawn first only when set_start is zero.
    if (z_n.program_c == 'M' || "NOT" == program_s)
    {
      begin_data_v();
      data_save_v("DATA");
    }
    else
    {
      if (set_start == 0)
        display_v(0,(data_l)set_a[0],"SET");
      begin_set_b(1);
    }
    // The && binds before ?:, so Keys.None is sent only when C_BEGIN_ENTER is zero and one of the
    // three conditions holds. In every other case Keys.Return is sent.
    main_v((CONTROL_IX[C_BEGIN_ENTER] == 0 &&
      ("NOT" == program_s || z_n.program_list_n.a.Count == 1 || set_input_end_cnt != -1) ? Keys.None : Keys.Return), false,0);
  }
  
  ////
  //DATAパラメタの初期値を設定する。
  ////
  void begin_data_v()
  {
    now_kind_s = "DATA";
    now_cnt = data_start;
    keyboard_start_cnt = -1;
    now_a = data_a;
    line = line_offset + (0 >= line_start ? 0 : line_start-1);
    column = column_offset;
  }

  ////
  //SETパラメタの初期値を設定する。
  ////
  void begin_set_b(int start_ii)
  {
    now_kind_s = "SET";
    now_cnt = start_ii;
    keyboard_start_cnt = -1;
    now_a = set_a;
    keyboard_cnt = set_input_start;
    line = column = 0;
    data_save_v("SET");
  }
  
  /* コマンドパラメタ生成 */
  string update_s(string s_si)
  {
    // Builds " UPDATE table SET <values><sep><z_update_s> WHERE <key conditions joined by AND>".
    // For CANCEL the value list and separator are left out.
    string s_ti = string.Empty;

    if ("CANCEL" != s_si)
      s_ti = sql_data_all_s(",",' ',1,s_si);
    // A CHANGE with nothing to assign reports txt_ng_same through sw_msg and returns an empty
    // string; program_change checks sw_msg, not the string.
    if ("CHANGE" == s_si && string.Empty == s_ti)
    {
      sw_msg = z_n.txt_ng_same;
      return string.Empty;
    }
    return " UPDATE " + table_edit_s + " SET " +
      ("CANCEL" == s_si ? string.Empty : s_ti + program_name_data_sep_s) +
      z_n.z_update_s(s_si,string.Empty) + " WHERE " + sql_data_all_s(" AND ",'K',1,string.Empty);
  }

  /* プログラム更新 */  
  int program_change(int sw_ii)
  {
    int i_ti,j_ti;
    int result_i = 0;

    if ("INPUT" == program_s && sw_ii == 0)
    {
      // j_ti moves only for items whose mark1_c is a space, so the nth such item is compared with
      // sql_a[n], starting at 1. The first mismatch stops the update with txt_ng_data.
      for(i_ti = 1,j_ti = 1;i_ti < data_a.Count;i_ti++)
        if (((data_l)data_a[i_ti]).mark1_c == ' ')
          if (!((data_l)data_a[i_ti]).compare_save_b((string)z_n.sql_n.sql_a[j_ti++],z_n))
          {
            sw_msg = z_n.txt_ng_data;
            return 1;
          }
    }
    // -1 is the "no message" sentinel that update_s may overwrite.
    sw_msg = -1;
    string s_ti = update_s("CHANGE");
    // If update_s set a message and sw_ii is nonzero, no SQL runs and result_i stays 0, so the
    // message becomes txt_ok_3.
    if (sw_msg != -1) //メッセージがあってもスルーする処理
    {
      if (sw_ii == 0)
        return 1;
    }
    else
      result_i = z_n.sql_n.sql_usr(s_ti,z_n.inp_out_s);
    if (result_i == 0)
      sw_msg = z_n.txt_ok_3;
    else
      sw_msg = z_n.txt_ng_xxxx;
    return result_i;
  }
  
  /* プログラム削除 */
  int program_cancel()
  {
    int i_ti = z_n.sql_n.sql_usr(update_s("CANCEL"),usr_s);
    if (i_ti == 0)
      sw_msg = z_n.txt_ok_1;
    else
      sw_msg = z_n.txt_ng_xxxx;
    return i_ti;
  }

  /* プログラム追加 */
  int program_add_v()
  {
    int i_ti;
    string s_ti;
    
    // With no record from the preceding select, a full INSERT of keys, data and the z_insert
    // columns is built. Otherwise the add is done as an UPDATE of the existing row.
    if (z_n.db_record_cnt == 0)
      s_ti = "INSERT INTO " + table_edit_s + "(" + program_name_key_s + program_name_data_sep_s +
        program_name_data_s + "," + z_n.z_insert_name_s() + ")" + "VALUES(" +
        sql_data_all_s(",",'K',0,string.Empty) + program_name_data_sep_s +
        sql_data_all_s(",",' ',0,string.Empty) + "," + z_n.z_insert_value_s() + ")";
    else
      s_ti = update_s("ADD");
    i_ti = z_n.sql_n.sql_usr(s_ti,z_n.inp_out_s);
    if (i_ti == 0)
      sw_msg = z_n.txt_ok_2;
    else
      sw_msg = z_n.txt_ng_xxxx;
    return i_ti;
  }

  /* program_tranマスタ更新 */
  int program_b(int sw_ii)
  {
    int result_i = 0;
    // Set to 1 by whichever step first opens a transaction; COMMIT or ROLLBACK is sent only when
    // it is 1.
    int transaction_ii = 0;

    z_n.err_s = string.Empty;
    if (string.Empty != ((data_l)etc_a[STOP_BEFORE]).section1_s ||
        string.Empty != ((data_l)etc_a[STOP_BEFORE]).section2_s)
      result_i = program_section_i("STOP_BEFORE",STOP_BEFORE,ref transaction_ii);
    if (result_i == 0)
      result_i = program_update_i(sw_ii,ref transaction_ii);
    if (result_i == 0)
    {
      // data_a[0] holds the operation code, and its value picks the success message; any other
      // value leaves sw_msg unchanged.
      if ("2" == ((data_l)data_a[0]).data_s)
        sw_msg = z_n.txt_ok_2;
      else if ("3" == ((data_l)data_a[0]).data_s)
        sw_msg = z_n.txt_ok_3;
      else if ("1" == ((data_l)data_a[0]).data_s)
        sw_msg = z_n.txt_ok_1;
      else if ("0" == ((data_l)data_a[0]).data_s)
        sw_msg = z_n.txt_ok_0;
      if (string.Empty != ((data_l)etc_a[STOP_AFTER]).section1_s ||
          string.Empty != ((data_l)etc_a[STOP_AFTER]).section2_s)
        result_i = program_section_i("STOP_AFTER",STOP_AFTER,ref transaction_ii);
    }
    if (result_i == 0)
    {
      if (transaction_ii == 1)
        z_n.sql_n.sql_same("COMMIT TRANSACTION");
      data_to_sql0_v();
      return 0;
    }

    /* エラー  */
    if (result_i == 1 && string.Empty == z_n.err_s)
      z_n.err_s = ((string)z_n.lang_a[sw_msg]).Substring(1);
    /* 実行エラー  */
    if (transaction_ii == 1)
      z_n.sql_n.sql_same("ROLLBACK TRANSACTION");
    // Runs on failure as well as success, so the current record in sql0_a always reflects the
    // edited fields.
    data_to_sql0_v();
    return 1;
  }

  ////
  //STOPセクションをトランザクション内で実行する。（0=正常、2=実行エラー）
  ////
  int program_section_i(string s_si,int section_ii,ref int transaction_ii)
  {
    // Only the first caller opens the transaction; later callers reuse it through the ref flag.
    if (transaction_ii == 0 && z_n.sql_n.sql_usr("BEGIN TRANSACTION",z_n.inp_out_s) != 0)
      return 2;
    transaction_ii = 1;
    if (section(s_si,section_ii) != 0)
    {
      sw_msg = z_n.txt_ng_xxxx;
      return 2;
    }
    return 0;
  }

  ////
  //テーブルを更新する。（0=正常、1=エラー、2=実行エラー）
  ////
  int program_update_i(int sw_ii,ref int transaction_ii)
  {
    int result_i;
    // Per the branch comments below, "1" deletes, "2" adds and "3" changes.
    string program_s_ti = ((data_l)data_a[0]).data_s;

    // No table, no key, or C_PROGRAM set means there is nothing to write, which counts as success.
    if (string.Empty == table_s || string.Empty == program_name_key_s || CONTROL_IX[C_PROGRAM] != 0)
      return 0;
    if (( CONTROL_IX[C_1_PROGRAM] != 0 && "1" == program_s_ti ) ||
        ( CONTROL_IX[C_2_PROGRAM] != 0 && "2" == program_s_ti ) ||
        ( CONTROL_IX[C_3_PROGRAM] != 0 && "3" == program_s_ti ) )
      return 0;
    if (transaction_ii == 0 && z_n.sql_n.sql_usr("BEGIN TRANSACTION",z_n.inp_out_s) != 0)
      return 2;
    transaction_ii = 1;
    // Reads Z_CANCEL, plus the data column for a change, for the target row. A failed read aborts
    // only when sw_ii is 0.
    if (z_n.sql_n.sql_same(get_sql_select_s("Z_CANCEL" +
        ("3" != program_s_ti || string.Empty == program_name_data_s ?
        string.Empty : "," + program_name_data_s),1)) != 0 &&
        sw_ii == 0)
      return 2;
    // An add is refused with txt_ng_find when records exist but the first returned value is empty,
    // unless sw_ii is nonzero.
    if ("2" == program_s_ti)
    {
      if (z_n.db_record_cnt != 0 && 0 < z_n.sql_n.sql_a.Count &&
          string.Empty == (string)z_n.sql_n.sql_a[0] && sw_ii == 0)
      {
        sw_msg = z_n.txt_ng_find;
        return 1;
      }
    }
    else if(z_n.equal_b(0,z_n.db_record_cnt,z_n.sql_n.sql_a.Count))
    {
      if (sw_ii == 0)
      {
        sw_msg = z_n.txt_ng_none;
        return 1;
      }
      else if ("1" == program_s_ti) //削除はスルー
        return 0;
      else if ("3" == program_s_ti)
        program_s_ti = "2";
      else
        program_s_ti = string.Empty;
    }
    else if (string.Empty != (string)z_n.sql_n.sql_a[0])
    {
      if (sw_ii == 0)
      {
        sw_msg = z_n.txt_ng_1;
        return 1;
      }
      else if ("1" == program_s_ti) //削除はスルー
        return 0;
      else if ("3" == program_s_ti)
        program_s_ti = "2";
      else
        program_s_ti = string.Empty;
    }
    if ("3" == program_s_ti) //変更
      result_i = program_change(sw_ii);
    else if ("1" == program_s_ti) //削除
      result_i = program_cancel();
    else if ("2" == program_s_ti) //追加
      result_i = program_add_v();
    else
      result_i = 0;
    // Any nonzero sub-result is folded into 1, which program_b treats as a validation error.
    if (result_i != 0)
      return 1;
    return 0;
  }

  ////
  //OK処理の終了
  ////
  void data_to_sql0_v()
  {
    int i_ti,j_ti;

    if ("INPUT" == program_s) /* プログラム更新時SQL0をクリア  */
    {
      // Record n's values start at (n-1) times the column count. With record_cnt 3 and 4 columns,
      // data_a[1..4] go to sql0_a[8..11].
      j_ti = (record_cnt - 1) * sql_column_cnt_ix[0];
      for(i_ti = 1;sql_column_cnt_ix[0] >= i_ti && data_a.Count > i_ti;)
      { sql0_a[j_ti] = (object)((data_l)data_a[i_ti]).data_s; i_ti++; j_ti++; }
    }
  }
  
  /* SQL実行  */
  bool run_sql_b()
  {
    int i_ti;
    int k_ti = 0;
    string s_ti = string.Empty;
    string sql_ti = string.Empty;

    /* 続きデータ取出し用初期化  */
    where_and_s = "WHERE";
    order_by_s = "ORDER BY ";
    group_by_s = "GROUP BY ";
    // The saved limit is used once, then cleared so later runs start from 0.
    z_n.sql_limit = sql_limit_org;
    sql_limit_org = 0;
    if (!z_n.edit_b(ref sql_ti,sql_s))
    {
      z_n.sw_err = z_n.SW_ERROR;
      return false;
    }

    /* コマンド区切り文字改行付で単一コマンド置換え  */
    while (true)
    {
      // Keeps one newline after each line and skips any that follow, so "A", three newlines and
      // "B" become "A", one newline and "B".
      i_ti = sql_ti.IndexOf(Environment.NewLine,k_ti);
      if (i_ti == -1)
        break;
      s_ti = s_ti + sql_ti.Substring(k_ti,i_ti - k_ti + Environment.NewLine.Length);
      while (sql_ti.Substring(i_ti).StartsWith(Environment.NewLine))
        i_ti += Environment.NewLine.Length;
      k_ti = i_ti;
    }
    s_ti = s_ti + sql_ti.Substring(k_ti);
    sql_cnt_ix[0] = 0;
    // A preset output_record_cnt reuses the counts without running a query. A failed select aborts
    // when C_ERROR_SQL is zero and only errors otherwise.
    if (output_record_cnt == 0)
    {
      display_time_v();
      display_msg_v((string)z_n.lang_a[z_n.txt_run]);
      if (z_n.sql_n.sql_sel(sql0_a,sel_s,sel_test_s,s_ti) != 0)
        if (CONTROL_IX[C_ERROR_SQL] == 0)
          z_n.sw_err = z_n.SW_ABORT;
        else
          z_n.sw_err = z_n.SW_ERROR;
    }
    else
    {
      z_n.db_record_cnt = output_record_cnt;
      z_n.db_column_cnt = output_column_cnt;
      z_n.db_affected_cnt = 0;
      z_n.db_cancel = -1;
    }
    display_msg_v(string.Empty);
    if (z_n.SW_OFF != z_n.sw_err)
      return false;
    sql_record_cnt_ix[0] = z_n.db_record_cnt;
    sql_column_cnt_ix[0] = z_n.db_column_cnt;
    z_n.sql_count_123 = z_n.db_affected_cnt;
    page_now = 1;
    line_now = 1;
    // page_max is rounded up below: 25 records with form_max 10 give 2, then 3.
    page_max = z_n.db_record_cnt / form_max;
    msg_a.Clear();
    // Fills index 0, so msg_a[n] lines up with record n.
    msg_a.Add((object)0); /* 印前マーク  */
    cancel = z_n.db_cancel;

    /* 画面内に最初のレコードを出力  */
    record_start_cnt = record_cnt = 1;
    if (z_n.db_record_cnt % form_max != 0)
      page_max++;
    record_down_limit = record_limit = record_max = z_n.db_record_cnt;
    // The padding needed to fill the last page. An exact multiple adds a whole page: 20 records
    // with form_max 10 give i_ti 10 and record_limit 30.
    i_ti = form_max - record_max % form_max;
    record_limit += i_ti;
    line_cnt = column_cnt = 1;
    // In INPUT mode one extra page is allowed and blank strings are appended, so the cursor can
    // move into empty rows past the data.
    if ("INPUT" == program_s && CONTROL_IX[C_2] == 0 && CONTROL_IX[C_MAX] == 0)
    {
      record_limit += form_max;
      record_down_limit = record_limit;
      page_max++;
      if (1 > i_ti)
      {
        record_limit++;
        page_max++;
      }
      /* INPUT入力付で最終行まで進む為、空白行を作成する  */
      k_ti = form_max * sql_column_cnt_ix[0] * 3;
      i_ti = 0;
      for(; k_ti > i_ti; i_ti++)
        sql0_a.Add((object)string.Empty);
    }
    if (!form_data_b(1))
      return false;
    if (string.Empty == page_s)
      page_s = "PAGE";
    // With page_max 3 and form_max 10, LargeChange is 10 and Maximum is 29, so the bar's top
    // offset can reach 20.
    y_largechange = 2 <= page_max ? form_max : 1;
    y_maximum = (1 <= page_max ? page_max : 1) * y_largechange - 1;
    z_n.sc_n.ybar_n.Maximum = y_maximum;
    z_n.sc_n.ybar_n.LargeChange = y_largechange;
    return true;
  }
  
  ////
  //下１列移動
  ////
  public void scroll_x_page_down_v()
  {
    // The page-down step is one screen width plus one. It goes through scroll_x_check_b so it
    // stops where the last screen fits.
    scroll_x_check_b(scroll_x_offset + form_x_max + 1);
  }
  
  ////
  //上１列移動
  ////
  public void scroll_x_page_up_v()
  {
    scroll_x_v(scroll_x_offset - form_x_max - 1);
  }
  
  ////
  //下移動
  ////
  public void scroll_x_line_down_v()
  {
    scroll_x_check_b(scroll_x_offset + 1);
  }
  
  ////
  //上移動
  ////
  public void scroll_x_line_up_v()
  {
    scroll_x_v(scroll_x_offset - 1);
  }
  
  ////
  //変更チェック
  ////
  public void scroll_x_check_b(int i_ii)
  {
    int j_ti;

    // Acts only while the right edge is within the bar range, and clamps the target to Maximum
    // minus form_x_max.
    if (scroll_x_offset + form_x_max + 1 <= z_n.sc_n.xbar_n.Maximum)
    {
      j_ti = z_n.sc_n.xbar_n.Maximum - form_x_max;
      scroll_x_v(i_ii >= j_ti ? j_ti : i_ii);
    }
  }

  ////
  //処理
  ////
  public void scroll_x_v(int i_ii)
  {
    //スクロールない場合はリターン
    if (sw_x_scroll == 0)
      return;
    // Clamps to 0..Maximum. The bar and repaint are touched only when the offset really changes.
    if (0 > i_ii)
      i_ii = 0;
    else if (z_n.sc_n.xbar_n.Maximum < i_ii)
      i_ii = z_n.sc_n.xbar_n.Maximum;
    if (i_ii != scroll_x_offset)
    {
      z_n.sc_n.xbar_n.Value = scroll_x_offset = i_ii;
      paint_list_n.on_paint_v(z_n);
    }
  }

  ////
  //下１列移動
  ////
  public void scroll_y_page_down_v(int sw_ii)
  {
    scroll_y_v(record_start_cnt + form_max,sw_ii);
  }
  
  ////
  //上１列移動
  ////
  public void scroll_y_page_up_v(int sw_ii)
  {
    scroll_y_v(record_start_cnt - form_max,sw_ii);
  }

  ////
  //下移動
  ////
  public void scroll_y_line_down_v(int sw_ii)
  {
    scroll_y_v(record_start_cnt + 1,sw_ii);
  }

  ////
  //上移動
  ////
  public void scroll_y_line_up_v(int sw_ii)
  {
    scroll_y_v(record_start_cnt - 1,sw_ii);
  }

  ////
  //選択が異なる文だけ選択して表示する。
  ////
  public void scroll_y_v(int i_ii,int sw_ii)
  {
    int j_ti;

    // Does nothing without vertical scrolling or with an empty bar.
    if (sw_y_scroll == 0 || z_n.sc_n.ybar_n.Maximum == 0)
      return;
    if (1 > i_ii)
      i_ii = 1;
    // j_ti is the zero-based top row, at most Maximum - LargeChange + 1. With Maximum 29 and
    // LargeChange 10, the top record is at most 21.
    j_ti = i_ii - 1;
    if (0 > j_ti)
      j_ti = 0;
    else if (j_ti > z_n.sc_n.ybar_n.Maximum - z_n.sc_n.ybar_n.LargeChange + 1)
      j_ti = z_n.sc_n.ybar_n.Maximum - z_n.sc_n.ybar_n.LargeChange + 1;
    if (record_start_cnt == j_ti + 1)
      return;
    // sw_ii 2 while in START first sends Keys.Left to main_v, before the start record changes.
    if (sw_ii == 2 && "START" == now_kind_s)
      main_v(Keys.Left,false,1);
    record_start_cnt = j_ti + 1;
    // In scroll mode 1 only the bar offset moves and the panel refreshes; the grid is not refilled
    // from sql0_a.
    if (sw_y_scroll == 1)
    {
      z_n.sc_n.ybar_n.Value = scroll_y_offset = j_ti;
      z_n.sc_n.Refresh();
      return;
    }
    // A nonzero sw_ii also moves the cursor to the first cell of the new top record.
    if (sw_ii != 0)
    {
      record_cnt = record_start_cnt;
      column_cnt = line_cnt = 1;
    }
    sql_cnt_ix[0] = (record_start_cnt - 1) * sql_column_cnt_ix[0];
    // A top record of 21 with form_max 10 gives page_now 3 and line_now 1.
    if (1 >= form_max)
      page_now = record_start_cnt;
    else
      page_now = record_start_cnt / form_max + 1;
    line_now = record_start_cnt - form_max * (page_now - 1);
    form_data_b(1);
    display_page_v();
    z_n.sc_n.ybar_n.Value = j_ti;
  }

  /*
    画面にデータ出力、区切カウンタセット
  */
  public bool form_data_b(int sw_ii)
  {
    int j_ti,k_ti,l_ti,m_ti;
    // The cursor state is copied here and restored at the end, because the section calls below
    // change now_kind_s and the position fields.
    int sql_cnt_ti = sql_cnt_ix[0];
    // The absolute record number shown in the first grid row.
    int now_record_cnt_ti = form_max * (page_now - 1) + line_now;
    int msg_ti = -1;
    string now_kind_s_ti = now_kind_s;
    int now_cnt_ti = now_cnt;
    int line_ti = line;
    int column_ti = column;
    ArrayList now_a_ti = new ArrayList(now_a);

    z_n.page_sw_s = string.Empty;
    // Records fill column_occurs columns of line_occurs rows. Rows step by line_offset and columns
    // by column_offset.
    for(j_ti = column = 0; column_occurs > j_ti; j_ti++)
    {
      for(k_ti = 0,line = line_start;line_occurs > k_ti;k_ti++)
      {
        if ("INPUT" == program_s)
        {
          // A mark already in msg_a is reused. Otherwise an empty cancel value gives -2 for
          // existing records and -1 past the data, and a filled one gives txt_xx_1.
          if (sw_ii == 0)
            msg_ti = -1;
          else if (msg_a.Count > now_record_cnt_ti)
            msg_ti = (int)msg_a[now_record_cnt_ti];
          else if (cancel == -1 || sql_cnt_ti + cancel >= sql0_a.Count ||
              string.Empty == (string)sql0_a[sql_cnt_ti + cancel])
            if (record_max < now_record_cnt_ti)
              msg_ti = -1;
            else
              msg_ti = -2;
          else
            msg_ti = z_n.txt_xx_1;
          display_v(0 <= msg_ti ? ((string)z_n.lang_a[msg_ti]).Substring(1) : string.Empty,
                       line + ((data_l)data_a[0]).line,1 + column,10,'L');
          // A mark is stored only the first time its record is shown.
          if (msg_a.Count <= now_record_cnt_ti)
            msg_a.Add((object)msg_ti);
          display_v(string.Empty,line + ((data_l)data_a[0]).line,column + 12,1,'W');
        }
        if ("OUTPUT" == program_s && CONTROL_IX[C_0] != 0)
          display_v(string.Empty,line + ((data_l)data_a[0]).line,column + 1,1,'W');
        for(l_ti = 1;data_a.Count > l_ti;l_ti++)
        {
          w_data_n = (data_l)data_a[l_ti];
          // The && binds before ||. Cells are blanked when sw_ii is 0, when the column or data is
          // past the result, or when the row is past the records and has no mark.
          if (sw_ii == 0 || sql_column_cnt_ix[0] < l_ti ||
              sql0_a.Count < sql_cnt_ti + l_ti ||
              record_max < now_record_cnt_ti && 0 > msg_ti)
          {
            w_data_n.data_s = string.Empty;
            m_ti = 0;
          }
          else
          {
            w_data_n.data_s = (string)sql0_a[sql_cnt_ti + l_ti - 1];
            m_ti = 1;
          }
          if (w_data_n.mark2_c != 'N' && w_data_n.length0 != 0)
            display_v(m_ti,w_data_n,line,column);
        }
// The SQL section and colouring run only for real records while data is shown. A failure stops the
// fill before the cursor state is restored.
if (sw_ii != 0 && record_max >= now_record_cnt_ti) {          
        if (section("SQL",SQL) != 0)
          return false;
        now_kind_s = "SQL";        
        if (section_color() != 0)
          return false;
}          
        sql_cnt_ti += sql_column_cnt_ix[0];
        now_record_cnt_ti++;
        line += line_offset;
      }
      column += column_offset;
    }
    now_kind_s = now_kind_s_ti;
    now_cnt = now_cnt_ti;
    now_a = now_a_ti;
    line = line_ti;
    column = column_ti;
    return true;
  }

  /* set定義書の括弧内のデータ属性と項目名を置換え  */
  bool data_set_b(ref string s_sr)
  {
    char c_ti = ' ';

    // Empty input, before or after editing, counts as success. A leading '$' is replaced through
    // the SET item lookup before upper-casing.
    z_n.prog_word_b(ref s_sr,"\t");
    if (string.Empty == s_sr)
      return true;
    if (!z_n.edit_b(ref s_sr,s_sr))
      return false;
    if (string.Empty == s_sr)
      return true;
    if (s_sr[0] == '$' && !set_data_b(ref s_sr,ref c_ti,s_sr))
      return false;
    s_sr = s_sr.ToUpper();
    return true;
  }

  ////
  //DATAの状態を表示文に保存する。
  ////
  public void data_save_v(string s_si)
  {
    int i_ti;

    ArrayList w_a = "SET" == s_si ? set_a : data_a;
    // For DATA, brushes are first reset from clones of the originals and recoloured, so the
    // snapshot holds fresh colours.
    if ("DATA" == s_si)
    {
      for(i_ti = 0;data_a.Count > i_ti;i_ti++)
        ((data_l)w_a[i_ti]).Brush_n = (Brush) ((data_l)w_a[i_ti]).org_Brush_n.Clone();
      section_color(); //ＳＱＬ文ができたら色づけする。ＤＢに登録するとコードも錯綜して表示される。
    }
    // Values and brush clones are stored for every item, and data_cancel_v restores from them.
    for(i_ti = 0;w_a.Count > i_ti;i_ti++)
    {
      ((data_l)w_a[i_ti]).data_save_s = ((data_l)w_a[i_ti]).data_s;
      ((data_l)w_a[i_ti]).save_Brush_n = (Brush) ((data_l)w_a[i_ti]).Brush_n.Clone();
    }
  }

  ////
  //DATA達のセーブデータを戻し、色を戻す。
  ////
  public void data_cancel_v(string s_si)
  {
    int j_ti;

    ArrayList w_a = "SET" == s_si ? set_a : data_a;
    // Starts at 1, so item 0 keeps its current value and colour.
    for(j_ti = 1;w_a.Count > j_ti;j_ti++)
    {
      ((data_l)w_a[j_ti]).data_s = ((data_l)w_a[j_ti]).data_save_s;
      ((data_l)w_a[j_ti]).Brush_n = (Brush) ((data_l)w_a[j_ti]).save_Brush_n.Clone();
      display_v(2,(data_l)w_a[j_ti],now_kind_s);
    }
    section_color(); //ＳＱＬ文ができたら色づけする。ＤＢに登録するとコードも錯綜して表示される。
  }
  
  /* END処理  */
  public bool end_b()
  {
    if (section("END",END) != 0)
      return false;
    return true;
  }
  
  ////
  //現在位置情報を入力次位置に保存する。
  ////
  public bool exit_b(string s_si,string cmd_si)
  {
    int i_ti = now_cnt;
    // Searches by name from the current position onward, and assigns now_n as a side effect, null
    // on failure. Success needs a different position, unless the command is EXIT.
    if (z_n.equal_b(now_kind_s,"SET","DATA","START") && find_name_b(ref i_ti,ref now_n,s_si,now_a)
        && (i_ti != now_cnt || "EXIT" == cmd_si))
    {
      exit_cnt = i_ti;
      return true;
    }
    else
    {
      z_n.err_s = cmd_si + "[" + s_si + "] Error";
      return false;
    }
  }

  ////
  //DATA、SET文一覧から名前の位置カウンタとデータ構造を返す。
  ////
  public bool find_name_b(ref data_l data_nr,ref string kind_sr,string s_si)
  {
    int i_ti = 1;
    
    kind_sr = "DATA";
    // The DATA search starts at 1 and skips item 0. The lists are searched as DATA, SET, WORK,
    // TABLE, and the first match wins; on failure kind_sr is left as "TABLE".
    if (find_name_b(ref i_ti,ref data_nr,s_si,data_a))
      return true;

    i_ti = 0;
    kind_sr = "SET";
    if (find_name_b(ref i_ti,ref data_nr,s_si,set_a))
      return true;
    
    i_ti = 0;
    kind_sr = "WORK";
    if (find_name_b(ref i_ti,ref data_nr,s_si,work_a))
      return true;

    i_ti = 0;
    kind_sr = "TABLE";
    if (find_name_b(ref i_ti,ref data_nr,s_si,table_a))
      return true;

    return false;
  }

  ////
  //指定文から名前で探す
  ////
  public bool find_name_b(ref int i_ir,ref data_l data_nr,string s_si,ArrayList a_ai)
  {
    // The name is upper-cased for the match. A miss sets the index to -1 and the item to null.
    s_si = s_si.ToUpper();
    while (a_ai.Count > i_ir)
    {
      if (((data_l)a_ai[i_ir]).name_s == s_si)
      {
        data_nr = (data_l)a_ai[i_ir];
        return true;
      }
      i_ir++;
    }
    i_ir = -1;
    data_nr = null;
    return false;
  }

  ////
  //水平スクロールのオフセットを返す。
  ////
  public int offset_x_i(int line_ii)
  {
    // Only lines below click_set_bottom take the horizontal offset.
    if (sw_x_scroll == 1 && line_ii > click_set_bottom)
      return scroll_x_offset;
    return 0;
  }

  ////
  //垂直スクロールのオフセットを返す。
  ////
  public int offset_y_i(int line_ii,int column_ii)
  {
    // column_ii is not used; the line alone decides.
    if (sw_y_scroll == 1 && line_ii >= scroll_y_line_top)
      return scroll_y_offset;
    return 0;
  }
  
  ////
  //SET項目名から属性とデータを返す。
  ////
  public bool set_data_b(ref data_l data_nr,ref string s_sr,ref char c_cr,string s_si,ArrayList a_ai)
  {
    // The name must match exactly, with no upper-casing here. The type is the first character of
    // type1_s, or a space.
    for(int i_ti = 0;a_ai.Count > i_ti;i_ti++)
      if (((data_l)a_ai[i_ti]).name_s == s_si)
      {
        data_nr = (data_l) a_ai[i_ti];
        s_sr = data_nr.data_s;
        c_cr = 1 <= data_nr.type1_s.Length ? data_nr.type1_s[0] : ' ';
        return true;
      }
    data_nr = null;
    s_sr = string.Empty;
    c_cr = ' ';
    return false;
  }
  
  /* SET項目名から属性とデータを返す。  */
  public bool set_data_b(ref string s_sr,ref char type_cr,string s_si)
  {
    return set_data_b(ref s_sr,ref type_cr,s_si,0);
  }
}
