/// <summary>
/// Edits one input field. key_press_v takes typed characters and key_down_v takes editing and
/// navigation keys. Both work on a working copy w_a of the committed buffer key_a, and copy it back
/// only after the checks (check_key_s, check_length_b and, where characters shift,
/// check_change_type_all_b) accept it. The caret is tracked both as a character index (unicode) and
/// as a display-width offset (form), while form_old holds the width of the character under the
/// caret as last drawn by caret_v. keyboard_v must bind a field before any key is handled, and
/// keyboard_ok_v ends editing by storing w_a into data_n.data_s. Dates are shown in the order given
/// by date_ymd_s but stored year first, so set_key_s and the leave paths reorder them.
/// </summary>
public class keyboard_l {
  AppContext z_n;
  data_l data_n;
  /// <summary>
  /// Display width of the character under the caret, or 0 when the caret is past the last
  /// character; set by caret_v and Backspace, and read by insert mode, Right, Delete and
  /// end_position_b.
  /// </summary>
  int form_old;
  /// <summary>
  /// Per-position type codes: character i is checked against type_s[i], and positions past the end
  /// reuse the last code.
  /// </summary>
  string type_s;
  /// <summary>
  /// Scratch values for check_length_b (w_d, w_s) and fin_check_b (w_o); nothing is kept in them
  /// between calls.
  /// </summary>
  decimal w_d;
  double w_o;
  string w_s;

// キー表示
  void display_v() {
    // Queues the whole buffer, formatted by set_display_s for the field's type2_c, to be painted
    // at the field's line and column with width length0.
    z_n.program_n.paint_list_n
      .add_v(z_n.set_display_s(data_n.type2_c, z_n.to_string_s(key_a)),
             line, column, data_n.length0, data_n.font_s, data_n.Font_n, data_n.Brush_n, z_n);
  }
// 自動・繰り返し操作
  public void auto_v(int sw_ii, string s_si) {
    // Mode 1 replaces the field's content: buffers and caret state are cleared before feeding the
    // string, and the result is committed afterwards.
    if (1 == sw_ii) {
      w_a.Clear();
      key_a = new System.Collections.ArrayList(w_a);
      unicode = form = form_length = form_old = 0;
    }

    // For the J type the string is widened first, so check_key_s sees the form it accepts.
    if ("J" == type_s) s_si = z_n.full_size_s(s_si);
    // Each character takes the same path as a typed key, with characters below space replaced by
    // '?'. Feeding stops at the first result other than 2, whether the character was rejected (-1)
    // or the field filled (0 or 1).
    foreach (char c in s_si) {
// 制御文字で落ちない
      if (2 != key_press_v((' ' > c) ? '?' : c)) break;
    }

    // Resyncs the working copy with the committed buffer, since a rejected key can leave w_a
    // holding discarded edits.
    w_a = new System.Collections.ArrayList(key_a);

    if (1 == sw_ii) {
      keyboard_ok_v();
      unicode = form = form_length = form_old = 0;
    }
    
    display_v();
  }

// キーで型チェック
  bool check_change_type_all_b() {
    // Only a multi-character type string varies by position, so only then are shifted characters
    // rechecked. Each is checked at its new index and may be rewritten through the ref argument;
    // the first failure returns false.
    if (1 < type_s.Length) {
      for (int i = 0; w_a.Count > i; i++) {
        char c = (char)w_a[i];
        if (0 != check_key_s(ref c, get_type_s(i), i, data_n)) return false;
        w_a[i] = c;
      }
    }
    return true;
  }
// 長さ
  bool check_length_b() {
    // The total display width must fit length0; for non-numeric types the character count must
    // also fit length1.
    w_s = z_n.to_string_s(w_a);
    if (z_n.form_length(w_s) > data_n.length0) return false;
    if (z_n.equal_b(type_s, "-", "+")) {
      if ("" == w_s) return true;
      // A trailing '.' or '-' gets a '0' so partly typed values such as "12." or "-" still parse;
      // text that does not parse as decimal fails.
      if (w_s.EndsWith(".") || w_s.EndsWith("-")) w_s += "0";
      try {
        w_d = System.Convert.ToDecimal(w_s);
      }
      catch (System.Exception) { return false; }
      w_s = w_d.ToString();
      int x = w_s.IndexOf('.');
      // length2 is the allowed number of fraction digits (0 skips this test), counted on the
      // reformatted value.
      if (0 != data_n.length2 && -1 != x && data_n.length2 < (w_s.Length - x -1)) return false;
      int line_i;
      // line_i counts integer digits, not counting a leading minus sign.
      if (-1 == x) line_i = w_s.Length; else line_i = x;
      int w_i;
      if (w_s.StartsWith("-")) {
        line_i--;
        w_i = 1;
      } else w_i = 0;
      // Integer digits are limited to length1 - length2: length1 5 and length2 2 allow 3, so
      // "1234.5" fails. When that limit is 0, only a "0" integer part passes.
      if (line_i > (data_n.length1 - data_n.length2)) {
        if (0 != (data_n.length1 - data_n.length2)) return false;
        if ("0" != w_s.Substring(w_i, line_i)) return false;
      }
      return true;
    }
    if (w_s.Length > data_n.length1) return false;
    return true;
  }
// type取得
  char get_type_s(int i_ii) {
    // Example: type_s "AZ9" gives 'A' for index 0 and '9' for index 5.
    return (i_ii < type_s.Length) ? type_s[i_ii] : type_s[type_s.Length -1];
  }
// キー入力
  public int key_press_v(char c_ci) {
  // Returns 2 when the key is taken and typing continues, 0 when the field filled and was
  // committed, and -1 when it was rejected with a beep. It returns 1 when the field filled but the
  // current item's mark2_c is '/' in a DATA, JUDGE or SET step; in that case nothing is committed
  // here. An error message shown for the previous rejection is redisplayed first.
  if (1 == sw_err) {
    z_n.program_n.display_msg_v(1); sw_err = 0;
  }
    int i_li = z_n.kind_code(c_ci);
    int i_ri = 2;
    // Caret moves are made on copies, so a rejected key leaves unicode and form unchanged.
    int unicode_temp = unicode;
    int form_temp = form;
    // A high surrogate is only stored; the pair is placed when its second half arrives.
    if (0 == sw_surrogate)
    if (z_n.SURROGATE == i_li) {
      surrogate_c = c_ci;
      sw_surrogate = 1;
      return i_ri;
    }
    // After a stored high surrogate, the next character must also be of surrogate kind.
    if ((1 == sw_surrogate) && (z_n.SURROGATE != i_li)) goto L_0;
    if (-1 != key_copy_start) { display_v(); key_copy_start = -1; }
    // The key is checked against the type code at the caret position and may be converted in
    // place.
    if (0 != check_key_s(ref c_ci, get_type_s(unicode_temp), unicode_temp, data_n)) goto L_0;
    w_a = new System.Collections.ArrayList(key_a);
    // Insert mode applies only while the caret is on a character. It runs only the length check
    // and never auto-commits a full field.
    if (sw_insert_b && 0 !=form_old) {
      w_a.Insert(unicode_temp, c_ci);
      if (1 == sw_surrogate) w_a.Insert(unicode_temp, surrogate_c);
      if (!check_length_b()) goto L_0;
      form_temp += z_n.form_length(c_ci);
      unicode_temp++;
      if (1 ==sw_surrogate) unicode_temp++;
    } else { // 挿入じゃない
      // A combining mark (UNION) joins the character to its left, so it cannot come first.
      if (z_n.UNION == i_li) {
        if (0 == unicode_temp) goto L_0; // 先頭組はなし
        int i_ai; // 入力済み組を削除
        if (unicode_temp >= w_a.Count) w_a.Add(c_ci);
        else {
          w_a.Insert(unicode_temp, c_ci);
          // If inserting pushes the count over length0, the character after the mark is dropped
          // (both halves of a pair) together with any marks that followed it.
          if (w_a.Count > data_n.length0) {
            i_ai = unicode_temp + 1;
            if (z_n.SURROGATE == z_n.kind_code((char)w_a[i_ai])) w_a.RemoveAt(i_ai++);
            if (i_ai < w_a.Count) w_a.RemoveAt(i_ai++);
            for (; w_a.Count > i_ai; i_ai++) // 0x3099と0x309Aがある場合
              if (z_n.UNION == z_n.kind_code((char)w_a[i_ai])) w_a.RemoveAt(i_ai);
              else break;
          }
        }
        string s_ai = "";
        // Walks left from the new mark to its base character, collecting the base and its marks in
        // s_ai.
        for (i_ai = unicode_temp; -1 < i_ai; i_ai--) {
          s_ai = (char)w_a[i_ai] + s_ai;
          if (z_n.UNION != z_n.kind_code((char)w_a[i_ai])) break;
        }
        // Rejects marks on a surrogate pair, and any group whose rendered width exceeds the width
        // of its first mark alone.
        if (z_n.SURROGATE == z_n.kind_code((char)w_a[i_ai])) goto L_0;
        if (z_n.font_width(s_ai) > z_n.font_width(s_ai.Substring(1, 1))) goto L_0; // 幅が狭くなる組はなし。とりあえず… 0x3099，0x309A
      } else {
        if (unicode_temp >= w_a.Count) { // 最後尾の場合
          if (1 == sw_surrogate) w_a.Add(surrogate_c);
          w_a.Add(c_ci);
        } else {
          // Overwrite in the middle: the kind of the replaced character decides how columns stay
          // aligned, with KANA and UNION counted as HALF. Marks after the replaced character are
          // removed.
          int i_ai = unicode;
          int type_last_i = z_n.kind_code((char)w_a[i_ai]); // 処理する前の文字の大分類
          if (z_n.equal_b(type_last_i, z_n.UNION, z_n.KANA)) type_last_i = z_n.HALF;
          int next_kind_i = -1;
          while (true) {
            // next_kind_i is the kind of the following character, or -1 when there is none.
            if (w_a.Count <= i_ai + 1) { next_kind_i = -1; break; }
            next_kind_i = z_n.kind_code((char)w_a[i_ai + 1]);
            if (z_n.UNION == next_kind_i) w_a.RemoveAt(i_ai + 1); else break;
          }
          if (z_n.KANA == next_kind_i) next_kind_i = z_n.HALF;
          // For a pair, the high half goes into the replaced slot and the low half is placed by
          // the last branch below.
          w_a[i_ai] = (z_n.SURROGATE == i_li) ? surrogate_c : c_ci;
          ++i_ai;

          // Half width over full width inserts a space for the freed column unless nothing
          // follows; over any other kind it writes a space into the next slot.
          if (z_n.HALF == i_li) { // 半角
            if (z_n.HALF == type_last_i) goto L_9; // 半 半
            if (z_n.FULL == type_last_i) { // 全 挿入してスペース補填
              if (-1 == next_kind_i) goto L_9;
              w_a.Insert(i_ai, ' '); ++i_ai; goto L_9;
            }
            w_a[i_ai] = ' '; goto L_12; // スペース補填削除
          }

          // Full width over half width takes the next column: a following half-width character is
          // removed, otherwise that slot becomes a space and, unless it held a full-width
          // character, the entry after it is removed.
          if (z_n.FULL == i_li) { // 全角
            if (z_n.HALF == type_last_i) { // 半 スペース削除
              if (-1 == next_kind_i) goto L_9;
              if (z_n.HALF == next_kind_i) { w_a.RemoveAt(i_ai); goto L_9; }
              w_a[i_ai] = ' '; ++i_ai;
              if (z_n.FULL == next_kind_i) goto L_9; // 半 也 全
              w_a.RemoveAt(i_ai); goto L_12;
            }
            if (z_n.FULL == type_last_i) goto L_9; // 全 全
            w_a.RemoveAt(i_ai); goto L_12; // 全 也 削除
          }

          // The remaining kind is a pair's low half. After a half-width character it is appended
          // or takes the next slot, with a space padded before a following full-width character.
          if (z_n.HALF == type_last_i) { // 也 半
            if (-1 == next_kind_i) { w_a.Add(c_ci); goto L_9; } // 半
            w_a[i_ai] = c_ci; ++i_ai;
            if (z_n.HALF == next_kind_i) goto L_9; // 半 半
            if (z_n.FULL == next_kind_i) { // 半 全
              if (i_ai == w_a.Count) goto L_9;
              w_a.Insert(i_ai, ' '); ++i_ai; goto L_9;
            }
            w_a[i_ai] = ' '; goto L_12; // 半 也
          }

          if (z_n.FULL == type_last_i) { // 也半角 全挿入
            if (-1 == next_kind_i) { w_a.Add(c_ci); }
            else w_a.Insert(i_ai++, c_ci);
          } else { // 也半角 半挿入
            w_a[i_ai] = c_ci;
            goto L_12;
          }

          // Drops combining marks left after the written character, since they belonged to the
          // replaced one.
          L_9: while (w_a.Count > i_ai) // 0x3099と0x309A。左の文字に組んで削除されてた
            if (z_n.UNION == z_n.kind_code((char)w_a[i_ai])) w_a.RemoveAt(i_ai); else break;
        }
      }
    L_12:
      if (!check_length_b()) goto L_0;
      // The caret advances (two entries for a pair) while the written character ends before
      // length0. For example, length0 10, form 8 and width 2 fill the field, so fin_check_b must
      // pass before it is committed.
      if ((form_temp + z_n.form_length(c_ci)) < data_n.length0) {
        unicode_temp += sw_surrogate +1;
        form_temp += z_n.form_length(c_ci);
        i_ri = 2;
      } else {
        if (!fin_check_b(w_a)) goto L_0;
        if ('/' == ((data_l)z_n.program_n.now_a[z_n.program_n.now_cnt]).mark2_c
        && z_n.equal_b(z_n.program_n.now_kind_s, "DATA", "JUDGE", "SET")) {
          i_ri = 1;
        } else {
          keyboard_ok_v();
          i_ri = 0;
        }
      }
    }
    // Adds the new width minus that of the replaced character; form_old is 0 at the end, so an
    // appended character adds its full width.
    form_length += z_n.form_length(c_ci) - form_old;
    key_a = new System.Collections.ArrayList(w_a); form = form_temp; unicode = unicode_temp;
    display_v();
    sw_surrogate = 0;
    return i_ri;
  // Rejection: beep, show the error, and drop any half-finished surrogate pair.
  L_0:
    z_n.beep_v(); display_err();
    sw_surrogate = 0;
    return -1;
  }
// 入力エラーをエラーメッセージ領域に表示
void display_err() {
  // Marks an error if none is pending and supplies a default message, then shows it and clears the
  // shared state. The local sw_err makes the next key call display_msg_v(1) again.
  if (z_n.SW_OFF == z_n.sw_err) z_n.sw_err = z_n.SW_ERROR;
  if ("" == z_n.err_s) z_n.err_s = "*(INPUT)*";
  if (z_n.SW_ERROR == z_n.sw_err) {
    z_n.program_n.display_msg_v(1);
    z_n.sw_err = z_n.SW_OFF;
    z_n.err_s = "";
    sw_err = 1;
  }
}
// キーで型制限チェック
  public int check_key_s(ref char c_cr, char type_ci, int i_ii, data_l data_ni) {

// 表示キーコードチェック
    if ('X' == data_ni.type2_c && z_n.equal_b(c_cr, '{', '}')) goto L_1;
    if ('I' == data_ni.type2_c && z_n.equal_b(c_cr, 'I', 'O', 'i', 'o')) goto L_1;
    if ('!' == type_ci) goto L_0;

    // For J, half-width printable ASCII is widened by adding 65248 and accepted; other half-width
    // input goes on to the checks below. Kana is accepted only when type2_c is 'K'.
    if (z_n.HALF == z_n.kind_code(c_cr)) {
      if ('J' == type_ci) {
        if ('!' <= c_cr && '~' >= c_cr) { c_cr = (char)(c_cr + 65248); goto L_0; }
        goto L_1;
      }
    } else if (z_n.KANA == z_n.kind_code(c_cr)) { if ('K' == data_ni.type2_c) goto L_0; goto L_1; }
    else {
      // Other input: J accepts it; outside EN, '*' and '/' accept it, and N and ':' accept
      // full-width characters. Remaining full-width ASCII is narrowed by subtracting 65248 ('５'
      // becomes '5') and checked below, and anything else is rejected.
      if ('J' == type_ci) goto L_0;// 既にfullが来てるので比較不要
      if ("EN" != z_n.lang_s) {
        if (z_n.find_char_b(type_ci, "*/")) goto L_0; // fullも可
        if (z_n.FULL == z_n.kind_code(c_cr)) if (z_n.find_char_b(type_ci, "N:")) goto L_0;
      }
      if (('！' <= c_cr && '～' >= c_cr)) c_cr = (char)(c_cr - 65248); else goto L_1;
    }

// 記号
    if (':' == type_ci) {
      // Code ':' rejects only the listed characters.
      if (z_n.find_char_b(c_cr, " \\/:*?\"<>|'")) goto L_1;
      goto L_0;
    }
// 数値
    if (char.IsDigit(c_cr)) {
      // Digits: M and N reject one in the first position, Z rejects all, every other code accepts
      // them.
      if ((0 == i_ii) && z_n.find_char_b(type_ci, "MN")) goto L_1;
      if ('Z' == type_ci) goto L_1;
      goto L_0;
    }
    // Codes 9, D and T accept digits only.
    if (z_n.find_char_b(type_ci, "9DT")) goto L_1;
    // For + and -, '.' is rejected when length2 is 0 (no fraction digits); F accepts it.
    if ('.' == c_cr) {
      if (z_n.find_char_b(type_ci, "+-")) {
        if (0 != data_ni.length2) goto L_0;
        goto L_1;
      }
      if ('F' == type_ci) goto L_0;
    }
    // '-' is allowed only at position 0 for the - code, never for +, and anywhere for F.
    if ('-' == c_cr) {
      if ('-' == type_ci) {
        if (0 == i_ii) goto L_0; goto L_1;
      }
      if ('+' == type_ci) goto L_1;
      if ('F' == type_ci) goto L_0;
    }
    // F also accepts an exponent letter and '+'; any other character is rejected for +, - and F.
    if ('E' == char.ToUpper(c_cr) || '+' == c_cr) if ('F' == type_ci) goto L_0;
// 符号,浮動小数点
    if (z_n.find_char_b(type_ci, "+-F")) goto L_1;

// 英字
    if (char.IsLetter(c_cr)) {
      // A lowercase letter passes unchanged when type2_c is 'L'; the listed codes accept a letter
      // upper-cased, the rest reject it.
      if (char.IsLower(c_cr)) if (z_n.find_char_b(type_ci, "!")
      || 'L' == data_ni.type2_c) goto L_0;
      if (z_n.find_char_b(type_ci, " ABCHIMNSUVZ/*#")) { c_cr = char.ToUpper(c_cr); goto L_0; }
      goto L_1;
    }
    // Symbols: A and Z reject all, and blank, S and U reject these five.
    if (z_n.find_char_b(type_ci, "AZ")) goto L_1;
    if (z_n.find_char_b(type_ci, " SU")) if (z_n.find_char_b(c_cr, "]`~{}")) goto L_1;
// 変数名
    if (z_n.find_char_b(type_ci, "MN")) {
      // M and N accept only '_' among symbols, and not in the first position.
      if ('_' == c_cr && 0 != i_ii) goto L_0;
      goto L_1;
    }
// フォーム
    if ('C' == type_ci) {
      // C accepts '-' only; B accepts only the listed symbols.
      if ('-' == c_cr) goto L_0;
      goto L_1;
    }
// ファイル名
    if ('B' == type_ci) {
      if (z_n.find_char_b(c_cr, "-. $/+%")) goto L_0;
      goto L_1;
    }
// アイテム名
    if ('I' == type_ci) if (z_n.find_char_b(c_cr, " \\/:*?\"<>|'")) goto L_1;
// ID
    if (' ' == c_cr) if (z_n.find_char_b(type_ci, "UV")) goto L_1;
// 入力チェック処理
  L_0:
    if ("" != data_n.input_s) {
      // An accepted character runs the field's INPUT section when input_s is set, with the
      // character in z_n.input_c. An error raised there turns the result into a rejection and
      // keeps that section's message.
      z_n.input_c = c_cr;
      z_n.program_n.section_n.section("INPUT", data_n);
      if (z_n.SW_ERROR == z_n.sw_err) goto L_2;
    }
    return 0;

  L_1:
    if (z_n.SW_OFF == z_n.sw_err) {
      // Puts the rejected character in the message unless an error is already pending.
      z_n.sw_err = z_n.SW_ERROR;
      z_n.err_s = c_cr.ToString() + " *(INPUT)*";
    }
  L_2:
    return 1;
  }
// キーダウンイベント処理
  public int key_down_v(System.Windows.Forms.Keys Keys_ni, bool shift_bi, bool control_bi) {
  // Returns 0 when the key left the field and its value was committed, 1 otherwise. Shift with
  // Right, Left or End keeps an active selection, while any other key clears it.
  if (1 == sw_err) {
    z_n.program_n.display_msg_v(1); sw_err = 0;
  }

    if ((System.Windows.Forms.Keys.Right != Keys_ni)
    && (System.Windows.Forms.Keys.Left != Keys_ni)
    && (System.Windows.Forms.Keys.End != Keys_ni) || !shift_bi) if (-1 != key_copy_start) { display_v(); key_copy_start = -1; }

    switch (Keys_ni) {
    case System.Windows.Forms.Keys.Back:
      // Ctrl+Backspace deletes everything before the caret. For M and N it is refused when the
      // character at the caret is '_' or a digit, since that character would become first.
      if (0 == unicode) break;
      if (control_bi) {
        if (z_n.find_char_b(get_type_s(unicode), "MN"))
        if (w_a.Count > unicode && ((char)w_a[unicode] == '_' || char.IsDigit((char)w_a[unicode]))) break;
        w_a = new System.Collections.ArrayList(key_a);
        w_a.RemoveRange(0, unicode);
        if (!check_length_b()) break;
        if (!check_change_type_all_b()) break;
        key_a = new System.Collections.ArrayList(w_a);
        form_length = z_n.form_length(z_n.to_string_s(w_a));
        unicode = form = 0; display_v(); break;
      }
      // Plain Backspace steps back over one character (both halves of a pair), records its width
      // in form_old and falls into Delete to remove it.
      unicode--; form -= z_n.form_length((char)key_a[unicode]);
      if (char.IsSurrogate((char)key_a[unicode])) if (0 < unicode) unicode--;
      form_old = z_n.form_length((char)key_a[unicode]);
      goto case System.Windows.Forms.Keys.Delete;

    case System.Windows.Forms.Keys.Left:
      // Left at the start leaves the field through default.
      if (0 == unicode) goto default;
      // Skips back over a surrogate pair and any combining marks, so the caret lands on their base
      // character.
      unicode--; if (char.IsSurrogate((char)key_a[unicode])) if (0 < unicode) unicode--;
      while (0 < unicode && z_n.UNION == z_n.kind_code((char)key_a[unicode])) --unicode;
      form -= z_n.form_length((char)key_a[unicode]);
      if (shift_bi) key_copy_v(0);
      break;

    case System.Windows.Forms.Keys.Right:
      // At the end, or when the next character would pass length0, Right leaves the field unless
      // Shift is held; with Shift it does nothing.
      if ((0 == form_old) || ((form + form_old) >= data_n.length0)) {
        if (!shift_bi) goto default;
      } else {
      if (shift_bi) if (-1==key_copy_start) { key_copy_start = unicode; key_copy_form = form; }
      // Steps over the low half of a pair and any marks after the character.
      if (char.IsSurrogate((char)key_a[unicode])) unicode++;
      form += form_old; ++unicode;
      while (key_a.Count > unicode && z_n.UNION == z_n.kind_code((char)key_a[unicode])) ++unicode;
      if (shift_bi) key_copy_v(0);
      }
      break;

    case System.Windows.Forms.Keys.Insert:
      if (!sw_insert_b) sw_insert_b = true; else sw_insert_b = false;
      break;

    case System.Windows.Forms.Keys.Delete:
      // Nothing is deleted past the last character. For M and N, deleting the first character is
      // refused when the second is '_' or a digit.
      if (0 == form_old) break;
      if (z_n.find_char_b(get_type_s(unicode), "MN"))
      if ((0 == unicode) && (1 < w_a.Count) && ('_' == (char)w_a[1] || char.IsDigit((char)w_a[1]))) break;
      // Plain Delete removes the character with its low surrogate and combining marks; Ctrl+Delete
      // cuts everything from the caret on.
      if (!control_bi) {
        w_a = new System.Collections.ArrayList(key_a);
        if (char.IsSurrogate((char)w_a[unicode])) w_a.RemoveAt(unicode);
        w_a.RemoveAt(unicode);
        while (unicode < w_a.Count && z_n.UNION == z_n.kind_code((char)w_a[unicode]))
          w_a.RemoveAt(unicode);
        form_length -= form_old;
      } else {
        w_a = new System.Collections.ArrayList(key_a);
        w_a.RemoveRange(unicode, w_a.Count - unicode);
        form_length = z_n.form_length(z_n.to_string_s(w_a));
      }
      // If the shortened text fails either recheck, key_a keeps its old content.
      if (!check_length_b()) break;
      if (!check_change_type_all_b()) break;
      key_a = new System.Collections.ArrayList(w_a); display_v(); break;

    case System.Windows.Forms.Keys.Next:
      break;
    case System.Windows.Forms.Keys.Prior:
      break;

    case System.Windows.Forms.Keys.Up:
      goto default;

    case System.Windows.Forms.Keys.Home:
      // In a START step Home and End leave the field instead of moving the caret.
      if ("START" == z_n.program_n.now_kind_s) goto default;
      if (0 == key_a.Count || 0 == unicode) break;
      form = unicode = 0;
      break;

    case System.Windows.Forms.Keys.End:
      if ("START" == z_n.program_n.now_kind_s) goto default;
      if (0 == key_a.Count) break;
      if (shift_bi) if (-1==key_copy_start) { key_copy_start = unicode; key_copy_form = form; }
      // End puts the caret on the last character and past it if there is room, with form set to
      // the width before it. Passing 1 to key_copy_v makes the selection include the last
      // character.
      unicode = key_a.Count - 1;
      form = z_n.form_length(z_n.to_string_s(key_a), unicode);
      if ((form + z_n.form_length((char)key_a[unicode])) < data_n.length0) { form += z_n.form_length((char)key_a[unicode]); unicode++; }
      if (shift_bi) key_copy_v(1);
      break;

    default:
      // Forward keys (all but Left, Escape, Up and Shift+Tab) must pass fin_check_b, which
      // normalizes w_a in place. In a DATA, JUDGE or SET step whose current item is marked '/',
      // only Return may leave; a refusal beeps and returns 1.
      w_a = new System.Collections.ArrayList(key_a);
      if (((System.Windows.Forms.Keys.Left != Keys_ni)
      && (System.Windows.Forms.Keys.Escape != Keys_ni)
      && (System.Windows.Forms.Keys.Up != Keys_ni))
      && ((System.Windows.Forms.Keys.Tab != Keys_ni) || !shift_bi)) {
        if (('/' == ((data_l)z_n.program_n.now_a[z_n.program_n.now_cnt]).mark2_c
        && z_n.equal_b(z_n.program_n.now_kind_s, "DATA", "JUDGE", "SET")
        && System.Windows.Forms.Keys.Return != Keys_ni) || !fin_check_b(w_a)) {
          z_n.beep_v(); display_err(); return 1;
        }
      } else if (z_n.equal_b(type_s, "D", "T", "E") && "Y" != z_n.date_ymd_s && 7 < key_a.Count) {
// 日付を年月日順に整形
        w_a[0] = key_a[4]; w_a[1] = key_a[5]; w_a[2] = key_a[6]; w_a[3] = key_a[7];
        // Backward keys skip validation but still turn a shown date of at least 8 characters into
        // year-first order: ddmmyyyy under D, or mmddyyyy under M, becomes yyyymmdd.
        if ("D" == z_n.date_ymd_s) {
          w_a[4] = key_a[2]; w_a[5] = key_a[3]; w_a[6] = key_a[0]; w_a[7] = key_a[1];
        } else {
          w_a[4] = key_a[0]; w_a[5] = key_a[1]; w_a[6] = key_a[2]; w_a[7] = key_a[3];
        }
      }

      keyboard_ok_v();
      return 0;
    }
    return 1;
  }
// キーボード終了処理
  void keyboard_ok_v() {
    // Stores w_a rather than key_a, so the final text must be in the working copy; then draws the
    // caret as off and ends keyboard mode.
    data_n.data_s = z_n.to_string_s(w_a);
    caret_v(0);
    z_n.sw_keyboard = 0;
   }
// キーボードチェック
  bool fin_check_b(System.Collections.ArrayList a_ai) {
    // Rewrites a_ai in place, trimming signed numbers and completing and reordering dates; false
    // keeps the caller in the field.
    int i_i, form_length_i, i_ai=-1, i_bi = -1, i_ci = -1, i_di = -1;
    string s_ai = "";
    form_length_i = z_n.to_string_s(a_ai).Length;
// 符号付き数値の調整
    if (z_n.equal_b(type_s, "-", "+")) {
      // Removes leading zeros before the last integer digit (skipping '-'), then trailing fraction
      // zeros and a bare '.': "-007.50" becomes "-7.5" and "000" becomes "0".
      i_i = a_ai.IndexOf('.');
      if (-1 == i_i) i_i = a_ai.Count;
      i_i--;
      for (i_bi = 0; i_i > i_bi; i_bi++)
        if ('-' == (char)a_ai[i_bi]) ;
        else if ('0' == (char)a_ai[i_bi]) { a_ai.RemoveAt(i_bi); i_bi--; i_i--; } else break;
      if (-1 != a_ai.IndexOf('.')) {
        for (i_ci = a_ai.Count - 1; 0 <= i_ci; i_ci--) if ('0' == (char)a_ai[i_ci]) a_ai.RemoveAt(i_ci); else break;
      }
      if (0 < a_ai.Count) if ('.' == (char)a_ai[a_ai.Count - 1]) a_ai.RemoveAt(a_ai.Count - 1);
      form_length_i = z_n.to_string_s(a_ai).Length;
    }
// 条件チェック
    if ("-" == type_s && 0 < form_length_i && '-' == (char)a_ai[0]) {
      // A negative value of the - type needs a nonzero digit, so "-0" fails; passing skips the +
      // and F checks.
      foreach (object obj_ai in a_ai) {
        char c_ai = (char)obj_ai;
        if ('1' <= c_ai && '9' >= c_ai) goto L_10;
      }
      return false;
    }

    if ("+" == type_s) foreach (object obj_ai in a_ai) {
      char c_ai = (char)obj_ai;
      if ('-' == c_ai) return false;
    }
    if ("F" == type_s) {
      s_ai = z_n.to_string_s(a_ai);
      // An empty F value passes; otherwise it must parse as a double whose formatted text fits
      // length0.
      if ("" == s_ai) return true;
      try {
        w_o = System.Convert.ToDouble(s_ai);
      }
      catch (System.Exception) { return false; }
      s_ai = w_o.ToString();
      if (s_ai.Length > data_n.length0) return false;
      return true;
    }
  L_10:
    if (data_n.length2 > form_length_i && !z_n.equal_b(type_s, "+","-","F")) return false;
    if (!z_n.equal_b(type_s, "D", "T", "E")) return true;
// 年月日
    today_c8 = new char[8];
    // Date-only fields (D, or E with length1 under 17) take 0, 2, 4 or 8 characters, and the
    // others also take 12, 14 or 17. The string from the SQL helper supplies the untyped parts.
    if ("D" == type_s || (17 > data_n.length1 && "E" == type_s)) {
      if (!z_n.equal_b(form_length_i, 0, 2, 4, 8)) return false;
      s_ai = z_n.sql_n.sql_date_s();
    } else {
      if (!z_n.equal_b(form_length_i, 0, 2, 4, 8, 12, 14, 17)) return false;
      s_ai = z_n.sql_n.sql_time_s();
    }
    // An empty D or T field with length2 0 stays empty; otherwise it is filled with the whole
    // default string.
    if (0 == form_length_i) {
      if (z_n.equal_b(type_s, "D", "T"))
        if (0 == data_n.length2) return true;
      a_ai.Clear();
      for (i_i = 0; s_ai.Length > i_i; i_i++) a_ai.Add(s_ai[i_i]);
    } else {
      i_di = i_ci = i_bi = i_ai = -1;
      // today_c8 holds century, year, month and day, two characters each. Two typed characters set
      // the day, four set month and day in display order, and eight set every part.
      for (i_i = 0; 8 > i_i; i_i++) today_c8[i_i] = s_ai[i_i];
      if (2 == form_length_i) i_di = 0;
      else if (4 == form_length_i) {
        if ("D" != z_n.date_ymd_s) { i_bi = 0; i_di = 2;
        } else { i_di = 0; i_bi = 2; }
      } else if (6 == form_length_i) {
        if ("Y" == z_n.date_ymd_s) { i_ai = 0; i_bi = 2; i_di = 4;
        } else if ("M" == z_n.date_ymd_s) { i_bi = 0; i_di = 2; i_ai = 4;
        } else { i_di = 0; i_bi = 2; i_ai = 4; }
      } else if (8 <= form_length_i) {
        if ("Y" == z_n.date_ymd_s) { i_ci = 0; i_ai = 2; i_bi = 4; i_di = 6;
        } else if ("M" == z_n.date_ymd_s) { i_bi = 0; i_di = 2; i_ci = 4; i_ai = 6;
        } else { i_di = 0; i_bi = 2; i_ci = 4; i_ai = 6; }
      }
      if (-1 != i_ci) for (i_i = 0; 2 > i_i; i_i++) today_c8[i_i] = (char)a_ai[i_ci++];
      if (-1 != i_ai) for (i_i = 2; 4 > i_i; i_i++) today_c8[i_i] = (char)a_ai[i_ai++];
      if (-1 != i_bi) for (i_i = 4; 6 > i_i; i_i++) today_c8[i_i] = (char)a_ai[i_bi++];
      if (-1 != i_di) for (i_i = 6; 8 > i_i; i_i++) today_c8[i_i] = (char)a_ai[i_di++];
      s_ai = new string(today_c8);
      // The assembled date must come back unchanged from date_good_s before its 8 characters
      // replace the start of a_ai.
      if (s_ai != z_n.date_good_s(s_ai, 0)) return false;
      for (i_i = 0; 8 > i_i; i_i++) if (a_ai.Count > i_i) a_ai[i_i] = today_c8[i_i]; else a_ai.Add(today_c8[i_i]);
    }
    // Date-time values are padded with '0' to 17 characters and must come back unchanged from
    // datetime_good_s.
    if ("T" == type_s || (16 < data_n.length1 && "E" == type_s)) {
      for (i_i = a_ai.Count; 17 > i_i; i_i++) a_ai.Add('0');
      s_ai = z_n.to_string_s(a_ai);
      if (s_ai != z_n.datetime_good_s(s_ai)) return false;
    }

    return true;
  }
// カレット点灯 ---
  public void caret_set_v() {
    // Redraws the caret when keyboard mode is on or the on-keyboard flag is pending, then turns
    // that flag into keyboard mode.
    if (0 != z_n.sw_keyboard || z_n.SW_OFF != z_n.sw_on_keyboard)
      { caret_v(); z_n.sw_on_keyboard = z_n.SW_OFF; z_n.sw_keyboard = 1; }
  }
  public void caret_v() { caret_v((z_n.FOCUS_OFF != z_n.sw_focus)
      && !(z_n.SW_OFF == z_n.sw_on_keyboard && 0 == z_n.sw_keyboard) ? z_n.SW_ON : z_n.SW_OFF); }
  public void caret_v(int on_ii) {
    // Draws the caret character in caret colors when on_ii is 1 (dark gray in insert mode, black
    // otherwise), or in field colors otherwise. It also refreshes form_old, so insert mode, Right
    // and Delete use the width from the last draw.
    if (0 == z_n.sw_keyboard && z_n.SW_OFF == z_n.sw_on_keyboard) return;
    string caret_s;
    int column_i = column + form, line_i = line;
    // Nothing is drawn when scroll_set_b reports the position out of view.
    if (!z_n.program_n.scroll_set_b(ref column_i, ref line_i)) return;
    if (key_a.Count > unicode) {
      caret_s = ((char)key_a[unicode]).ToString();
      // A pair, or a base with its marks, is drawn as one unit; past the end a space is drawn and
      // form_old becomes 0.
      if (char.IsSurrogate((char)key_a[unicode]) && key_a.Count > unicode + 1) caret_s += (char)key_a[unicode + 1];
      else for (int i_i = unicode +1; key_a.Count > i_i; i_i++)
        if (z_n.UNION == z_n.kind_code((char)key_a[i_i])) caret_s += (char)key_a[i_i]; else break;
      form_old = z_n.form_length(caret_s[0]);
    } else { caret_s = " "; form_old = 0; }
    z_n.text_renderer_b(z_n.Graphics_n, z_n.set_display_s(data_n.type2_c, caret_s), column_i, line_i,
    data_n.Font_n, (1 == on_ii) ? System.Drawing.Color.White : System.Drawing.Color.Black,
    (1 == on_ii) ? z_n.Brush_nx[sw_insert_b ? z_n.DARKGRAY : z_n.BLACK] : data_n.Brush_n, 0, 0, 0);
  }
// 入力欄の末尾か
  public bool end_position_b() {
    if ((form + form_old) >= data_n.length0 || 0 == form_old) return true; return false;
  }
  public int get_unicode() { return unicode; }
  public int caret_line() { return line; }
  public int caret_column() { return column; }
  public int caret_column_end_b() { return column + data_n.length0; }
  public int caret_column_form() { return column + form; }
  /// <summary>
  /// Width of the character at the caret, or 1 past the end.
  /// </summary>
  public int caret_length() { return (key_a.Count > unicode) ? z_n.form_length("" + key_a[unicode]) : 1; }
// キーの初期化
  public void keyboard_v(data_l data_ni, int line_ii, int column_ii, int unicode_ii, int sw_caret_keep_ii, string kind_si) {
    // Binds the editor to a field: commits and closes the SQL session, places it relative to
    // line_ii and column_ii, and clears selection and insert mode.
    z_n.sql_n.sql_close_v(z_n.COMMIT, 1);
    key_copy_start = -1;
    line = line_ii + data_ni.line;
    column = column_ii + data_ni.column;
    data_n = data_ni;
    sw_insert_b = false;
    // A blank type becomes "/" in a SET step and "S" otherwise.
    type_s = z_n.equal_b(data_n.type1_s, " ", "") ? ((("SET" == kind_si)) ? "/" : "S") : data_n.type1_s;
    set_key_s(data_n.data_s, 0, sw_caret_keep_ii);
    if (z_n.equal_b(type_s, "+", "-", "D", "T", "E")) display_v();
    z_n.sw_on_keyboard = z_n.SW_ON;
    caret_v();
// 全角型はIMEオン
    if ("EN" != z_n.lang_s && (z_n.find_char_b(type_s[0], "*J"))) z_n.sc_n.ImeMode = System.Windows.Forms.ImeMode.On;
    else z_n.sc_n.ImeMode = System.Windows.Forms.ImeMode.Off;
  }
// キーを返します
  public string key_s() { return z_n.to_string_s(key_a); }
// キーの設定
  public void set_key_s(string s_si, int unicode_ii, int sw_caret_keep_ii) {
    // Fills key_a from s_si, cut to length0 characters. In a D, T or E field with order M or D, a
    // stored date of 8 or more characters is shown as mmddyyyy or ddmmyyyy, followed by any time
    // part.
    key_a.Clear();
// 日付の表示順への並び替え
    if (!z_n.equal_b(type_s, "D", "T", "E") || "Y" == z_n.date_ymd_s || 8 > s_si.Length)
      for (int i_i = 0; s_si.Length > i_i && data_n.length0 > i_i; i_i++) key_a.Add(s_si[i_i]);
    else {
      int i_bi, i_ci;
      if ("M" == z_n.date_ymd_s) { i_bi = 4; i_ci = 6; } else { i_bi = 6; i_ci = 4; }
      for (int i_i = 0; 2 > i_i; i_i++) key_a.Add(s_si[i_bi++]);
      for (int i_i = 0; 2 > i_i; i_i++) key_a.Add(s_si[i_ci++]);
      for (int i_i = 0; 4 > i_i; i_i++) key_a.Add(s_si[i_i]);
      if (z_n.equal_b(type_s, "T", "E") && 8 < s_si.Length) {
        for (int i_ai = 8; s_si.Length > i_ai && data_n.length0 > i_ai; i_ai++)
          key_a.Add(s_si[i_ai]);
      }
    }
    w_a = new System.Collections.ArrayList(key_a);
    // Unless the caret is kept, it moves to index unicode_ii with form as the width before it;
    // form_length is taken from the untruncated s_si.
    if (z_n.SW_OFF == sw_caret_keep_ii) {
      form_length = z_n.form_length(s_si);
      unicode = unicode_ii;
      if (0 == unicode) form = 0; else form = z_n.form_length(s_si, unicode);
    }
  }
  /// <summary>
  /// Committed characters, one char per entry, so a surrogate pair takes two entries and each
  /// combining mark one.
  /// </summary>
  System.Collections.ArrayList key_a = new System.Collections.ArrayList();
  System.Collections.ArrayList w_a = new System.Collections.ArrayList();
  /// <summary>
  /// Caret as an index into key_a.
  /// </summary>
  int unicode = 0;
  int line = 0;
  int column = 0;
  /// <summary>
  /// Caret as a width offset from column; form_length is the width of the whole text.
  /// </summary>
  int form = 0;
  int form_length = 0;
  bool sw_insert_b = false;
  /// <summary>
  /// Selection start index and its width offset; -1 means no Shift selection.
  /// </summary>
  int key_copy_start = -1, key_copy_form = 0;
  /// <summary>
  /// Set once an error is shown, so the next key redisplays it.
  /// </summary>
  int sw_err = 0;
  char[] today_c8 = new char[8];
  /// <summary>
  /// High surrogate waiting for its low half while sw_surrogate is 1.
  /// </summary>
  char surrogate_c = ' ';
  public int sw_surrogate = 0;
  public keyboard_l(AppContext z_ni) { z_n = z_ni; w_a = new System.Collections.ArrayList(key_a); }
// キー範囲選択(クリップボード用)
  public void key_copy_v(int i_ii) {
    // Selects from key_copy_start up to the caret (one further when i_ii is 1), highlights it and
    // puts it on the clipboard only if drawing succeeded.
    if (-1 == key_copy_start || key_copy_start >= (unicode + i_ii)) return;
    string s_i = "";
    int form_i = 0;
    for (int i_i = key_copy_start; (unicode + i_ii)> i_i && key_a.Count > i_i; i_i++) {
      s_i += key_a[i_i];
      form_i += z_n.form_length((char)key_a[i_i]);
    }
    if ("" == s_i) return;
    if (!z_n.text_renderer_b(z_n.Graphics_n, s_i, column + key_copy_form, line, data_n.Font_n,
    System.Drawing.Color.Black, z_n.Brush_n('D'), 0, 0, 0)) return;
    System.Windows.Forms.Clipboard.SetDataObject(s_i, true);
  }
// カーソル以降をコピー
  public void ctrl_c_v() {
  int form_i; string s_i = "";
    form_i = 0;
    // Copies from the caret to the end, leaving the selection alone.
    for (int i_i = unicode; i_i < key_a.Count; i_i++) {
      s_i += key_a[i_i];
      form_i += z_n.form_length((char)key_a[i_i]);
    }
    System.Windows.Forms.Clipboard.SetDataObject(s_i, true);
   }
}
