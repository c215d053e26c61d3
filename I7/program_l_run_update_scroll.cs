/*
 * Drives a form-based record editor. It sizes the form against the desktop, shows the BEGIN, SET
 * and DATA items, builds UPDATE and INSERT statements from the field items and runs them in a
 * transaction bracketed by the STOP_BEFORE and STOP_AFTER sections. It also loads a query result
 * into sql0_a and pages it onto the form, and scrolls horizontally and vertically. run_sql_b fills
 * sql0_a and the record and page counters, and form_data_b copies one screen of sql0_a into the
 * data_a items and draws them. scroll_y_v moves record_start_cnt and reloads through form_data_b.
 * program_b picks program_change, program_cancel or program_add_v from the mode code in data_a[0],
 * then commits or rolls back and copies the edited values back into sql0_a.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

public partial class program_l {

  /// <summary>
  /// With CONTROL_IX[C_HIGH] zero, caps the form height at z_n.form_y_desktop. For example, with a
  /// desktop of 40, a request of 50 gives form_y_max 40 and turns on vertical scroll mode 1, while
  /// a request of 30 gives 30 and returns without touching sw_y_scroll. With the control set, only
  /// the scroll mode is turned on and form_y_max keeps its value.
  /// </summary>
  void form_high_v(int i_ii) {
    if (0 == CONTROL_IX[C_HIGH]) {
      if (z_n.form_y_desktop < i_ii) {
        form_y_max = z_n.form_y_desktop;
        sw_resize_b = true;
      } else {
        form_y_max = i_ii;
        sw_resize_b = true;
        return;
      }
    } // if (0 == CONTROL_IX[C_HIGH])
    sw_y_scroll =  1;
  } // void form_high_v(int i_ii)

  /// <summary>
  /// Same capping as form_high_v, but for width against z_n.form_x_desktop. When horizontal
  /// scrolling is turned on, form_right_max keeps the full requested width, so it can exceed
  /// form_x_max.
  /// </summary>
  void form_width_v(int i_ii) {
    if (0 == CONTROL_IX[C_WIDTH]) {
      if (z_n.form_x_desktop < i_ii) {
        form_x_max = z_n.form_x_desktop;
        sw_resize_b = true;
      } else {
        form_x_max = i_ii;
        sw_resize_b = true;
        return;
      }
    } // if (0 == CONTROL_IX[C_WIDTH])
    sw_x_scroll =  1;
    form_right_max = i_ii;
  } // void form_width_v(int i_ii)

  void form_display_v(int begin_ii, int end_ii, int line_ii) {
    // Uses the field joinIndex as its counter, so any other user of joinIndex finds it equal to
    // form_data_a.Count afterwards.
    for (joinIndex = 0; form_data_a.Count > joinIndex; joinIndex++) {
      // Draws only entries whose line lies in begin_ii..end_ii inclusive, shifted down by line_ii,
      // with a width measured by z_n.form_length.
      if (((data_l)form_data_a[joinIndex]).line >= begin_ii &&
          ((data_l)form_data_a[joinIndex]).line <= end_ii) {
        display_v(((data_l)form_data_a[joinIndex]).data_s,
                line_ii + ((data_l)form_data_a[joinIndex]).line,
                ((data_l)form_data_a[joinIndex]).column,
                z_n.form_length(((data_l)form_data_a[joinIndex]).data_s), 'N');
      } // if (((data_l)form_data_a[joinIndex]).line >= begin_ii &&
    } // for ();
  } // void form_display_v(int begin_ii, int end_ii, int line_ii)

  public void begin2_v() {
    line = begin_line;
    // A nonzero result from the BEGIN section aborts the whole run through z_n.sw_err.
    if (0 != section("BEGIN", BEGIN)) {
      z_n.sw_err =  z_n.SW_ABORT;
      return;
    }

    // When z_n.sw_program is set and differs from the program list count, the method stops after
    // BEGIN, without drawing items or entering main_v.
    if (0 <= z_n.sw_program && z_n.sw_program != z_n.program_list_n.a.Count) {
      return;
    }

    // Mode 'M' and "NOT" programs edit the DATA items directly. data_save_v snapshots them so
    // data_cancel_v can restore them, and item 0 is not redrawn here.
    if ('M' == z_n.program_c || "NOT" == program_s) {
      begin_data_v();
      data_save_v("DATA");
      for (int i = 1; data_a.Count > i; i++) display_v(2, (data_l) data_a[i], now_kind_s);
    } else {
      // Otherwise the SET items are shown, with item 0 drawn only when set_start is 0. Input then
      // starts at set item 1. After this, main_v receives Enter (start editing at once) when
      // C_BEGIN_ENTER is set, or when the program is not "NOT", more than one program is listed
      // and set_input_end_cnt is -1; otherwise it receives Keys.None.
      if (0 == set_start) {
        display_v(0, (data_l)set_a[0], "SET");
      }
      for (int i = 1; set_a.Count > i; i++) display_v(2, (data_l) set_a[i], "SET");
      begin_set_b(1);
    }

    /* For Edit At Next */
    main_v(CONTROL_IX[C_BEGIN_ENTER] != 0 ||
                 ("NOT" != program_s &&
                  1 != z_n.program_list_n.a.Count &&
                  -1 == set_input_end_cnt) ?  Keys.Enter : Keys.None,
           false, 0);
    return;
  } // public void begin2_v()

  void begin_data_v() {
    now_kind_s =  "DATA";
    now_cnt =  data_start;
    keyboard_start_cnt  = -1;
    now_a =  data_a;
    line =  line_offset + (0 < line_start ? line_start - 1 :  0);
    column =  column_offset;
    return;
  } // void begin_data_v()

  /// <summary>
  /// Makes set_a the current input list, starting at start_ii, with keyboard input from
  /// set_input_start. It then snapshots the SET items so that data_cancel_v("SET") can restore
  /// them.
  /// </summary>
  void begin_set_b(int start_ii) {
    now_kind_s =  "SET";
    now_cnt =  start_ii;
    keyboard_start_cnt  = -1;
    now_a =  set_a;
    keyboard_cnt =  set_input_start;
    line =  column =  0;
    data_save_v("SET");
    return;
  } // void begin_set_b()

  string update_s(string s_si) {
    string set_s = "";
    // For "CANCEL" the SET list stays empty and the data separator is left out, so only the text
    // from z_n.z_update_s follows SET.
    if ("CANCEL" != s_si) {
      set_s = sql_data_all_s(",", ' ', 1, s_si);
      // An unchanged record under "CHANGE" returns an empty statement and signals it only through
      // sw_msg. program_change therefore tests sw_msg rather than the returned text.
      if ("CHANGE" == s_si && "" == set_s) {
        sw_msg =  z_n.txt_ng_same;
        return "";
      } // if ("CHANGE" == s_si && "" == set_s)
    } // if ("CANCEL" != s_si)
    // The WHERE clause joins the key items ('K') with " AND " to pick the row being edited.
    return " UPDATE " + table_edit_s +
                 " SET " + set_s +
                 ("CANCEL" == s_si ? "" : program_name_data_sep_s) + z_n.z_update_s(s_si, "") +
                 " WHERE " + sql_data_all_s(" AND ", 'K', 1, "");
  } // string update_s(string s_si)

  int program_change(int sw_ii) {
    int rec, col;
    int a = 0;

    // In INPUT mode with sw_ii zero, every data item whose mark1_c is ' ' is checked in order
    // against the fetched values in z_n.sql_n.sql_a, starting at index 1. col advances only for
    // checked items, so item order must match the selected column order.
    if ("INPUT" == program_s && 0 == sw_ii) {
      for (rec = 1, col = 1; rec < data_a.Count; rec++) {
        if (' ' == ((data_l)data_a[rec]).mark1_c) {
          if (!((data_l)data_a[rec]).compare_save_b((string)z_n.sql_n.sql_a[col++], z_n)) {
            sw_msg =  z_n.txt_ng_data;
            return 1;
          }
        }
      } // for (rec = 1, col = 1; rec < data_a.Count; rec++)
    } // if ("INPUT" == program_s && 0 == sw_ii)

    // Resets sw_msg to -1 so the call to update_s can be detected by its setting txt_ng_same.
    sw_msg =  -1;
    string sql_s = update_s("CHANGE");
    // With sw_ii nonzero, an unchanged record skips the SQL and leaves a at 0, so it is reported
    // as txt_ok_3.
    if (-1 != sw_msg) {
      if (0 == sw_ii) {
        return 1;
      } // if (0 == sw_ii)
    } else { // if (-1 != sw_msg)
      a =  z_n.sql_n.sql_usr(sql_s, z_n.inp_out_s);
    } // else if (-1 != sw_msg)
    if (0 == a) {
      sw_msg =  z_n.txt_ok_3;
      return 0;
    } // if (0 == a)
    sw_msg =  z_n.txt_ng_xxxx;
    return a;
  } // int program_change(int sw_ii)

  int program_cancel() {
    // Runs the cancel UPDATE under usr_s, where the other statements use z_n.inp_out_s. A zero
    // result is treated as success.
    int sw_i =  z_n.sql_n.sql_usr(update_s("CANCEL"), usr_s);
    if (0 == sw_i) {
      sw_msg =  z_n.txt_ok_1;
    } else { // if (0 == sw_i)
      sw_msg =  z_n.txt_ng_xxxx;
    } // else if (0 == sw_i)
    return sw_i;
  } // int program_cancel()

  int program_add_v() {
    int x;
    // With z_n.db_record_cnt zero, an INSERT is built from the key columns, the data columns and
    // z_n.z_insert_name_s, with values in the same order ('K' list, ' ' list,
    // z_n.z_insert_value_s). Otherwise the existing row is rewritten through update_s("ADD").
    string sql_s =
      0 == z_n.db_record_cnt ? "INSERT INTO " + table_edit_s +
        "(" + program_name_key_s +
        program_name_data_sep_s + program_name_data_s +
                  "," + z_n.z_insert_name_s() + ")VALUES(" +
        sql_data_all_s(",", 'K', 0, "") + program_name_data_sep_s +
        sql_data_all_s(",", ' ', 0, "") + "," +
        z_n.z_insert_value_s() + ")" : update_s("ADD");
    x = z_n.sql_n.sql_usr(sql_s, z_n.inp_out_s);
    if (0 == x) {
      sw_msg =  z_n.txt_ok_2;
    } else { // if (0 == x)
      sw_msg =  z_n.txt_ng_xxxx;
    } // else if (0 == x)
    return x;
  } // int program_add_v()

  int program_b(int sw_ii) {
    bool sw_tran_b = false;
    int sw_i;
    // end_i 1 reports sw_msg through z_n.err_s before rolling back; end_i 2 rolls back without
    // setting it here.
    int end_i = 0; // 0: commit, 1: rollback with message, 2: rollback
    // diff_s holds the record's mode code ("1", "2" or "3") and can be remapped below. The final
    // message still follows data_a[0].
    string sel_s, diff_s = ((data_l)data_a[0]).data_s;
    z_n.err_s =  "";
    // A transaction is opened before the database step only when STOP_BEFORE has content. A
    // failing section forces a rollback.
    if ("" != ((data_l)etc_a[STOP_BEFORE]).section1_s ||
        "" != ((data_l)etc_a[STOP_BEFORE]).section2_s) {
      if (0 != z_n.sql_n.sql_usr("BEGIN TRANSACTION", z_n.inp_out_s)) {
        end_i =  2;
      } else { // if (0 != z_n.sql_n.sql_usr("BEGIN TRANSACTION", z_n.inp_out_s))
        sw_tran_b =  true;
        if (0 != section("STOP_BEFORE", STOP_BEFORE)) {
          sw_msg =  z_n.txt_ng_xxxx;
          end_i =  2;
        } // if (0 != section("STOP_BEFORE", STOP_BEFORE))
      } // else if (0 != z_n.sql_n.sql_usr("BEGIN TRANSACTION", z_n.inp_out_s))
    } // if ("" != ((data_l)etc_a[STOP_BEFORE]).section1_s ||

    // The database step needs a table and key columns, C_PROGRAM clear, and the mode not disabled
    // by C_1/C_2/C_3_PROGRAM. For example, with C_2_PROGRAM set and mode "2", nothing is written,
    // but STOP_AFTER and the commit still run.
    if (0 == end_i &&
        "" != table_s && "" != program_name_key_s &&
        0 == CONTROL_IX[C_PROGRAM] &&
        !(CONTROL_IX[C_1_PROGRAM] != 0 && "1" == diff_s) &&
        !(CONTROL_IX[C_2_PROGRAM] != 0 && "2" == diff_s) &&
        !(CONTROL_IX[C_3_PROGRAM] != 0 && "3" == diff_s)) {
      // Opens a transaction only if STOP_BEFORE did not already open one.
      if (!sw_tran_b &&
          0 != z_n.sql_n.sql_usr("BEGIN TRANSACTION", z_n.inp_out_s)) {
        end_i =  2;
      } else { // if (!sw_tran_b && ...)
        sw_tran_b =  true;

        // Selects Z_CANCEL, plus program_name_data_s for mode "3" when it is set, for the current
        // key. With sw_ii nonzero a failing select is ignored.
        sel_s = get_sql_select_s("Z_CANCEL" + ("3" != diff_s ||
                                 "" == program_name_data_s ? "" :
                      "," + program_name_data_s), 1);

        if (0 != z_n.sql_n.sql_same(sel_s) && 0 == sw_ii) {
          end_i =  2;
        } else { // if (0 != z_n.sql_n.sql_same(sel_s) && 0 == sw_ii)
          bool sw_commit_b = false;
          // For mode "2", an existing row whose first selected value is empty makes the strict
          // call (sw_ii zero) fail with txt_ng_find.
          if ("2" == diff_s) {
            if (0 != z_n.db_record_cnt && 0 < z_n.sql_n.sql_a.Count &&
                    "" == (string) z_n.sql_n.sql_a[0]) {
              if (0 == sw_ii) {
                sw_msg =  z_n.txt_ng_find;
                end_i =  1;
              } // if (0 == sw_ii)
            } // if (0 != db_record_cnt && 0 < sql_a.Count && "") {

          } else if (z_n.equal_b(0, z_n.db_record_cnt, z_n.sql_n.sql_a.Count)) {
            // When z_n.equal_b matches 0 against the record count or value count, the strict call
            // fails with txt_ng_none. The lenient call instead commits without change for "1",
            // turns a change into an add for "3", and otherwise does nothing.
            if (0 == sw_ii) {
              sw_msg =  z_n.txt_ng_none;
              end_i =  1;
            } else if ("1" == diff_s) {
              sw_commit_b =  true;
            } else if ("3" == diff_s) {
              diff_s =  "2";
            } else {
              diff_s = "";
            } // else if ("3" == diff_s)
          } else if ("" != (string) z_n.sql_n.sql_a[0]) {
            // A nonempty first selected value fails the strict call with txt_ng_1 and is remapped
            // on the lenient call in the same way as above.
            if (0 == sw_ii) {
              sw_msg =  z_n.txt_ng_1;
              end_i =  1;
            } else if ("1" == diff_s) {
              sw_commit_b =  true;
            } else if ("3" == diff_s) {
              diff_s =  "2";
            } else {
              diff_s =  "";
            } // else if ("3" == diff_s)
          } // else if ("" != (string) z_n.sql_n.sql_a[0]) {

          // Dispatches on the possibly remapped mode. Any nonzero result becomes end_i 1 and keeps
          // the message the called method set.
          if (0 == end_i && !sw_commit_b) {
            if ("3" == diff_s) {
              sw_i =  program_change(sw_ii);
            } else if ("1" == diff_s) {
              sw_i =  program_cancel();
            } else if ("2" == diff_s) {
              sw_i =  program_add_v();
            } else {
              sw_i =  0;
            } // else if ("1" == diff_s)
            if (0 != sw_i) end_i =  1;
          } // if (0 == end_i && !sw_commit_b)
        } // else if (0 != z_n.sql_n.sql_same(sel_s) && 0 == sw_ii)
      } // else if (!sw_tran_b && ...)
    } // if (0 == end_i && "" != table_s && ...)

    if (0 == end_i) {
      // The message follows the original mode code. A "3" remapped to an add therefore ends with
      // txt_ok_3, overwriting the txt_ok_2 set by program_add_v.
      if ("2" == ((data_l)data_a[0]).data_s) {
        sw_msg =  z_n.txt_ok_2;
      } else if ("3" == ((data_l)data_a[0]).data_s) {
        sw_msg =  z_n.txt_ok_3;
      } else if ("1" == ((data_l)data_a[0]).data_s) {
        sw_msg =  z_n.txt_ok_1;
      } else if ("0" == ((data_l)data_a[0]).data_s) {
        sw_msg =  z_n.txt_ok_0;
      } // else if ("1" == ((data_l)data_a[0]).data_s)
      // STOP_AFTER runs inside the same transaction, opening one if none is open, so its failure
      // rolls back the database step too.
      if ("" != ((data_l)etc_a[STOP_AFTER]).section1_s ||
          "" != ((data_l)etc_a[STOP_AFTER]).section2_s) {
        if (!sw_tran_b &&
            0 != z_n.sql_n.sql_usr("BEGIN TRANSACTION", z_n.inp_out_s)) {
          end_i =  2;
        } else { // if (!sw_tran_b && ...)
          sw_tran_b =  true;
          if (0 != section("STOP_AFTER", STOP_AFTER)) {
            sw_msg =  z_n.txt_ng_xxxx;
            end_i =  2;
          } // if (0 != section("STOP_AFTER", STOP_AFTER))
        } // else if (!sw_tran_b && ...)
      } // if ("" != ((data_l)etc_a[STOP_AFTER]).section1_s || ...
    } // if (0 == end_i)

    if (0 == end_i) {
      if (true == sw_tran_b) {
        z_n.sql_n.sql_same("COMMIT TRANSACTION");
      } // if (true == sw_tran_b)
      // Copies the edited fields back into sql0_a so the page shows them after commit.
      data_to_sql0_v();
      return 0;
    } // if (0 == end_i)

    if (1 == end_i && "" == z_n.err_s) {
      // lang_a entries carry a leading character that is stripped before display.
      z_n.err_s =  ((string) z_n.lang_a[sw_msg]).Substring(1);
    } // if (1 == end_i && "" == z_n.err_s)
    if (true == sw_tran_b) {
      z_n.sql_n.sql_same("ROLLBACK TRANSACTION");
    } // if (true == sw_tran_b)
    // The edited values are copied back to sql0_a even after a rollback.
    data_to_sql0_v();
    return 1;
  } // int program_b(int sw_ii)

  void data_to_sql0_v() {
    if ("INPUT" == program_s) {
      // In INPUT mode, copies data_a[1..] into row record_cnt of sql0_a. Example: 4 columns and
      // record_cnt 3 fill sql0_a[8..11]. The copy stops early if data_a has fewer items.
      int sql0_clm_cnt_i =
          (record_cnt - 1) * sql_column_cnt_ix[0];
      for (int ii = 1;
           sql_column_cnt_ix[0] >= ii && data_a.Count > ii;
           ii++, sql0_clm_cnt_i++) {
        sql0_a[sql0_clm_cnt_i] =  ((data_l) data_a[ii]).data_s;
      } // for (int ii = 1; ...; ...)
    } // if ("INPUT" == program_s)
  } // void data_to_sql0_v()

  bool run_sql_b() {
    int ew, a, c = 0;

    string t_s = "", h_s = "";
    where_and_s =  "WHERE";
    order_by_s =  "ORDER BY ";
    group_by_s =  "GROUP BY ";
    // The saved limit is used once: it moves into z_n.sql_limit and is cleared.
    z_n.sql_limit =  sql_limit_org;
    sql_limit_org =  0;
    if (!z_n.edit_b(ref h_s, sql_s)) {
      z_n.sw_err =  z_n.SW_ERROR;
      return false;
    } // if (!z_n.edit_b(ref h_s, sql_s))

    // Collapses runs of consecutive newlines in the edited SQL into one. For example, "A\r\n\r\nB"
    // becomes "A\r\nB". Trailing newlines end the loop when ew reaches the end of the text.
    for (;;) {
      ew = h_s.IndexOf(Environment.NewLine, c);
      if (-1 == ew) break;
      t_s += h_s.Substring(c, ew - c + Environment.NewLine.Length);
      while (h_s.Substring(ew).StartsWith(Environment.NewLine)) {
        ew += Environment.NewLine.Length;
        if (ew >= h_s.Length) break;
      }
      c = ew;
    }
    t_s += h_s.Substring(c);
    sql_cnt_ix[0] =  0;
    // With no preset output count, runs the select into sql0_a. A failure aborts the run unless
    // C_ERROR_SQL downgrades it to SW_ERROR. With a preset count, the preset counts are used and
    // there is no cancel column (-1).
    if (0 == output_record_cnt) {
      display_time_v();
      display_msg_v((string) z_n.lang_a[z_n.txt_run]);
      if (0 != z_n.sql_n.sql_sel(sql0_a, sel_s, sel_test_s, t_s)) {
        if (0 == CONTROL_IX[C_ERROR_SQL]) {
          z_n.sw_err =  z_n.SW_ABORT;
        } else {
          z_n.sw_err =  z_n.SW_ERROR;
        }
      } // if (0 != z_n.sql_n.sql_sel(sql0_a, sel_s, sel_test_s, t_s))
    } else { // if (0 == output_record_cnt)
      z_n.db_record_cnt =  output_record_cnt;
      z_n.db_column_cnt =  output_column_cnt;
      z_n.db_affected_cnt =  0;
      z_n.db_cancel =  -1;
    } // else if (0 == output_record_cnt)
    display_msg_v("");
    if (z_n.SW_OFF != z_n.sw_err) {
      return false;
    } // if (z_n.SW_OFF != z_n.sw_err)

    sql_record_cnt_ix[0] =  z_n.db_record_cnt;
    sql_column_cnt_ix[0] =  z_n.db_column_cnt;
    z_n.sql_count_123 =  z_n.db_affected_cnt;
    page_now =  1;
    line_now =  1;
    // page_max is the rounded-up page count; for example, 23 records with form_max 10 gives 2,
    // plus 1 for the remainder, so 3.
    page_max =  z_n.db_record_cnt / form_max;
    msg_a.Clear();
    // msg_a is indexed by 1-based record number, so slot 0 is a placeholder.
    msg_a.Add(0);
    cancel =  z_n.db_cancel;
    record_cnt = record_start_cnt = 1;
    if (0 != z_n.db_record_cnt % form_max) page_max++;
    record_limit = record_down_limit =  record_max = z_n.db_record_cnt;
    // Rounds record_limit up to the next page boundary. For example, 23 records give ew 7 and
    // limit 30, while an exact 20 gives ew 10 and limit 30.
    ew =  form_max - record_max % form_max;
    record_limit +=  ew;
    column_cnt = line_cnt = 1;
    // INPUT mode without C_2 or C_MAX adds an extra page for new records. It pads sql0_a with
    // form_max × columns × 3 empty strings (10 rows of 4 columns give 120) so the new rows have
    // slots.
    if ("INPUT" == program_s && 0 == CONTROL_IX[C_2]
                             && 0 == CONTROL_IX[C_MAX]) {
      record_limit +=  form_max;
      record_down_limit =  record_limit;
      page_max++;
      if (1 > ew) {
        record_limit++;
        page_max++;
      } // if (1 > ew)
      c =  form_max * sql_column_cnt_ix[0] * 3;
      for (a = 0; c > a; a++) {
        sql0_a.Add("");
      } // for (a = 0; c > a; a++)
    } // if ("INPUT" == program_s && ...)
    if (false == form_data_b(1)) return false;
    if ("" == page_s) page_s =  "PAGE";
    // A single page scrolls by 1 with Maximum page_max−1. Several pages scroll by form_max; for
    // example, page_max 3 with form_max 10 gives LargeChange 10 and Maximum 29. A Maximum of 0
    // makes scroll_y_v do nothing.
    y_largechange = 2 > page_max ? 1 : form_max;
    y_maximum = (1 > page_max ? 1 : page_max) * y_largechange - 1;
    z_n.sc_n.ybar_n.Maximum =  y_maximum;
    z_n.sc_n.ybar_n.LargeChange =  y_largechange;
    return true;
  } // bool run_sql_b() 

  public void scroll_x_page_down_v() {
    // A page moves by form_x_max + 1 columns. Forward moves go through scroll_x_check_b so they
    // stop at the last full view.
    scroll_x_check_b(scroll_x_offset + form_x_max + 1);
  } // public void scroll_x_page_down_v()

  public void scroll_x_page_up_v() {
    scroll_x_v(scroll_x_offset - form_x_max - 1);
  } // public void scroll_x_page_up_v()

  public void scroll_x_line_down_v() {
    scroll_x_check_b(scroll_x_offset + 1);
  } // public void scroll_x_line_down_v()

  public void scroll_x_line_up_v() {
    scroll_x_v(scroll_x_offset - 1);
  } // public void scroll_x_line_up_v()

  /// <summary>
  /// Moves only while the current view's right edge fits within Maximum, and caps the target at
  /// Maximum − form_x_max. Example: with Maximum 100, form_x_max 39 and offset 40, the target 80 is
  /// capped to 61. At 61 the edge 101 is past Maximum, so further forward moves are ignored.
  /// </summary>
  public void scroll_x_check_b(int i_ii) {
    if (scroll_x_offset + form_x_max + 1 <=
        z_n.sc_n.xbar_n.Maximum) {
      int x = z_n.sc_n.xbar_n.Maximum - form_x_max;
      scroll_x_v( i_ii < x ? i_ii : x);
    } // if ($$
  } // public void scroll_x_check_b()

  /// <summary>
  /// Ignored when horizontal scrolling is off. Clamps to 0..Maximum, and repaints only on a real
  /// change, keeping the field and the scrollbar Value equal.
  /// </summary>
  public void scroll_x_v(int i_ii) {
    if (0 == sw_x_scroll) return;
    if (0 > i_ii) {
      i_ii =  0;
    } else if (z_n.sc_n.xbar_n.Maximum < i_ii) {
      i_ii =  z_n.sc_n.xbar_n.Maximum;
    } // else if (z_n.sc_n.xbar_n.Maximum < i_ii)
    if (i_ii != scroll_x_offset) {
      scroll_x_offset = z_n.sc_n.xbar_n.Value =  i_ii;
      paint_list_n.on_paint_v(z_n);
    } // if
  } // public void scroll_x_v(int i_ii)

  public void scroll_y_page_down_v(int sw_ii) {
    // Vertical moves are in records: a page is form_max records and a line is one record.
    scroll_y_v(record_start_cnt + form_max, sw_ii);
  } // public void scroll_y_page_down_v()

  public void scroll_y_page_up_v(int sw_ii) {
    scroll_y_v(record_start_cnt - form_max, sw_ii);
  } // public void scroll_y_page_up_v()

  public void scroll_y_line_down_v(int sw_ii) {
    scroll_y_v(record_start_cnt + 1, sw_ii);
  } // public void scroll_y_line_down_v()

  public void scroll_y_line_up_v(int sw_ii) {
    scroll_y_v(record_start_cnt - 1, sw_ii);
  } // public void scroll_y_line_up_v()

  /// <summary>
  /// i_ii is the wanted 1-based top record; y is the 0-based bar value, limited to Maximum −
  /// LargeChange + 1. For example, with Maximum 29 and LargeChange 10, y is at most 20 and the top
  /// record is 21.
  /// </summary>
  public void scroll_y_v(int i_ii, int sw_ii) {
    if (0 == sw_y_scroll || 0 == z_n.sc_n.ybar_n.Maximum) return;
    if (1 > i_ii) {
      i_ii =  1;
    } // if (1 > i_ii)

    int y = i_ii - 1;
    if (0 > y) {
      y =  0;
    } else if (y > z_n.sc_n.ybar_n.Maximum
                 - z_n.sc_n.ybar_n.LargeChange + 1) {
      y =  z_n.sc_n.ybar_n.Maximum
         - z_n.sc_n.ybar_n.LargeChange + 1;
    } // else if (y > z_n.sc_n.ybar_n.Maximum - ...)
    if (record_start_cnt == y + 1) return;
    // With sw_ii 2 in the START state, main_v first receives Keys.Left before the view moves.
    if (2 == sw_ii && "START" == now_kind_s) {
      main_v(Keys.Left, false, 1);
    }
    record_start_cnt =  y + 1;

    // Scroll mode 1 only shifts the drawing offset and refreshes. Otherwise the page is reloaded
    // from sql0_a.
    if (1 == sw_y_scroll) {
      scroll_y_offset =  z_n.sc_n.ybar_n.Value =  y;
      z_n.sc_n.Refresh();
    } else { // else if (1 == sw_y_scroll)
      // A nonzero sw_ii also moves the edit cursor to the new top record.
      if (0 != sw_ii) {
        record_cnt =  record_start_cnt;
        column_cnt = line_cnt = 1;
      } // if (0 != sw_ii)
      // Index in sql0_a of the top record's first value.
      sql_cnt_ix[0] = (record_start_cnt - 1) * sql_column_cnt_ix[0];
      if (1 < form_max) {
        // Example: with form_max 10 and top record 21, page_now is 3 and line_now is 1. With
        // form_max 1, the page equals the record number.
        page_now =  record_start_cnt / form_max + 1;
      } else { // if (1 < form_max)
        page_now =  record_start_cnt;
      } // if 1 < form_max
      line_now =  record_start_cnt - form_max * (page_now - 1);
      form_data_b(1);
      display_page_v();
      z_n.sc_n.ybar_n.Value =  y;
    } // else if (1 == sw_y_scroll)
    return;
  } // public void scroll_y_v()

  public bool form_data_b(int sw_ii) {
    int a, x, y, ii;
    int sql0_clm_cnt_i = sql_cnt_ix[0];
    int sql0_rec_cnt_i = form_max * (page_now - 1) + line_now;
    int msg_x = -1;
    // The cursor fields are saved here and restored at the end, but the early false returns inside
    // the loop leave them as the loop set them.
    string save_now_kind_s = now_kind_s;
    int save_now_cnt = now_cnt;
    int save_line = line;
    int save_column = column;
    ArrayList save_now_a = new ArrayList(now_a);
    z_n.page_sw_s =  "";
    for (x = column = 0;
         column_occurs > x;
         x++, column += column_offset) {
      for (y = 0, line = line_start;
           line_occurs > y;
           y++, line += line_offset) {
        // In INPUT mode, each record gets a 10-wide status cell. The status is a cached msg_a
        // entry if present, txt_xx_1 when the cancel column holds a value, -1 past record_max, or
        // -2 otherwise. Negative values show blank.
        if ("INPUT" == program_s) {
          if (0 == sw_ii) {
            msg_x =  -1;
          } else if (msg_a.Count > sql0_rec_cnt_i) {
            msg_x =  (int) msg_a[sql0_rec_cnt_i];
          } else if (-1 != cancel &&
                     !(sql0_clm_cnt_i + cancel >= sql0_a.Count) &&
                     "" != (string) sql0_a[sql0_clm_cnt_i + cancel]) {
            msg_x =  z_n.txt_xx_1;
          } else if (record_max < sql0_rec_cnt_i) {
            msg_x =  -1;
          } else {
            msg_x =  -2;
          } // else if (record_max < sql0_rec_cnt_i)
          display_v(0 > msg_x ? "" :
              ((string) z_n.lang_a[msg_x]).Substring(1),
              line + ((data_l)data_a[0]).line, 1 + column, 10, 'L');
          // Caches the status the first time a record is shown, so later pages reuse it instead of
          // recomputing it.
          if (msg_a.Count <= sql0_rec_cnt_i) {
            msg_a.Add(msg_x);
          } // if (msg_a.Count <= sql0_rec_cnt_i)
          display_v("", line + ((data_l)data_a[0]).line,
                  column + 12, 1, 'W');
        } // if ("INPUT" == program_s)

        if ("OUTPUT" == program_s && 0 != CONTROL_IX[C_0]) {
          display_v("", line + ((data_l)data_a[0]).line, column + 1, 1, 'W');
        } // if ("OUTPUT" == program_s)

        for (ii = 1; data_a.Count > ii; ii++) {
          w_data_n = (data_l) data_a[ii];
          // A field is filled only when loading, when it lies within the column count and sql0_a,
          // and when its record exists or has a status. Otherwise it is blanked, and a tells
          // display_v which case applies.
          if (0 != sw_ii && sql_column_cnt_ix[0] >= ii &&
              sql0_a.Count >= sql0_clm_cnt_i + ii &&
              (record_max >= sql0_rec_cnt_i || 0 <= msg_x)) {
            w_data_n.data_s =  (string) sql0_a[sql0_clm_cnt_i + ii - 1];
            a =  1;
          } else { // if (0 != sw_ii && ...
            w_data_n.data_s =  "";
            a =  0;
          } // else if (0 != sw_ii && ...
          // Items marked 'N' or with zero length0 are filled but not drawn.
          if ('N' != w_data_n.mark2_c && 0 != w_data_n.length0) {
            display_v(a, w_data_n, line, column);
          } // if (0 != w_data_n.length0)
        } // for (ii = 1; data_a.Count > ii; ii++)
        // Existing records run the SQL section and its colouring once per record, with now_kind_s
        // set to "SQL" meanwhile.
        if (0 != sw_ii && record_max >= sql0_rec_cnt_i) {
          if (0 != section("SQL", SQL)) return false;
          now_kind_s =  "SQL";
          if (0 != section_color()) return false;
        } // if (0 != sw_ii && record_max >= sql0_rec_cnt_i)
        sql0_clm_cnt_i +=  sql_column_cnt_ix[0];
        sql0_rec_cnt_i++;
      } // for (y = 0, line = line_start; line_occurs > y; y++, line += line_offset)
    } // x for ();
    now_kind_s =  save_now_kind_s;
    now_cnt =  save_now_cnt;
    now_a =  save_now_a;
    line =  save_line;
    column =  save_column;
    return true;
  } // public bool form_data_b(int sw_ii)

  bool data_set_b(ref string s_sr) {
    char type_c =  ' ';
    // An empty word, or an empty result from z_n.edit_b, returns true with s_sr empty.
    z_n.prog_word_b(ref s_sr, "\t");
    if ("" == s_sr) return true;
    if (!z_n.edit_b(ref s_sr, s_sr)) return false;
    if ("" == s_sr) return true;
    // A leading '$' replaces the text with a named item's value through set_data_b before the
    // result is upper-cased.
    if ('$' == s_sr[0]) {
      if (!set_data_b(ref s_sr, ref type_c, s_sr)) return false;
    } // if ('$' == s_sr[0])
    s_sr = s_sr.ToUpper();
    return true;
  } // bool data_set_b()

  public void data_save_v(string s_si) {
    int i;
    // Any argument other than "SET" works on data_a.
    ArrayList a =  "SET" == s_si ? set_a :  data_a;
    // For "DATA", brushes are reset from org_Brush_n and recoloured before the snapshot, so the
    // snapshot holds the coloured state.
    if ("DATA" == s_si) {
      for (i = 0; data_a.Count > i; i++) {
        ((data_l) data_a[i]).Brush_n =
            (Brush) ((data_l) data_a[i]).org_Brush_n.Clone();
      } // for (i = 0; data_a.Count > i; i++)
      section_color();
    } // if ("DATA" == s_si)
    // Snapshots value and brush for every item, from index 0, for data_cancel_v.
    for (i = 0; a.Count > i; i++) {
      ((data_l) a[i]).data_save_s =  ((data_l) a[i]).data_s;
      ((data_l) a[i]).save_Brush_n =
            (Brush) ((data_l) a[i]).Brush_n.Clone();
    } // for (i = 0; a.Count > i; i++)
  } // public void data_save_v(string s_si)

  public void data_cancel_v(string s_si) {
    int i;
    ArrayList a =  "SET" == s_si ? set_a :  data_a;
    // Restores from index 1, so item 0 keeps its current value. Each restored item is redrawn
    // under now_kind_s.
    for (i = 1; a.Count > i; i++) {
      ((data_l) a[i]).data_s =  ((data_l) a[i]).data_save_s;
      ((data_l) a[i]).Brush_n =
            (Brush) ((data_l) a[i]).save_Brush_n.Clone();
      display_v(2, (data_l) a[i], now_kind_s);
    } // for (i = 1; a.Count > i; i++)
    section_color();
  } // public void data_cancel_v(string s_si)

  public bool end_b() {
    // Returns false when the END section reports a nonzero result.
    if (0 != section("END", END)) return false;
    return true;
  } // public bool end_b()

  public bool exit_b(string s_si, string cmd_si) {
    int x =  now_cnt;
    // find_name_b scans now_a from now_cnt forward, so only the current or a later item can match.
    // The current item is accepted only for "EXIT". now_n is passed by ref and becomes the match,
    // or null when none is found.
    if (z_n.equal_b(now_kind_s, "SET", "DATA", "START") &&
        find_name_b(ref x, ref now_n, s_si, now_a) &&
        (x != now_cnt || "EXIT" == cmd_si)) {
      exit_cnt =  x;
      return true;
    } // if (
    // On failure the message reads, for example, "GOTO[NAME] Error" for command "GOTO" and name
    // "NAME".
    z_n.err_s =  cmd_si + "[" + s_si + "] Error";
    return false;
  } // public bool exit_b(string s_si, string cmd_si)

  /// <summary>
  /// Searches DATA (from index 1, skipping the mode item), then SET, WORK and TABLE, and the first
  /// match wins. On no match kind_sr is left as "TABLE" and data_nr is null.
  /// </summary>
  public bool find_name_b(ref data_l data_nr, ref string kind_sr, string s_si) {
    int x =  1;
    kind_sr =  "DATA";
    if (find_name_b(ref x, ref data_nr, s_si, data_a))
      return true;
    x =  0;
    kind_sr =  "SET";
    if (find_name_b(ref x, ref data_nr, s_si, set_a))
      return true;
    x =  0;
    kind_sr =  "WORK";
    if (find_name_b(ref x, ref data_nr, s_si, work_a))
      return true;
    x =  0;
    kind_sr =  "TABLE";
    if (find_name_b(ref x, ref data_nr, s_si, table_a))
      return true;
    return false;
  } // public bool find_name_b(ref data_l data_nr, ref string kind_sr, ...)
  public bool find_name_b(ref int i_ir, ref data_l data_nr, string s_si, ArrayList a_ai) {
    // Only the searched name is upper-cased, so stored names match only if they are already
    // uppercase. The scan starts at i_ir, leaves i_ir on the match, and sets it to -1 on a miss.
    s_si =  s_si.ToUpper();
    for (; a_ai.Count > i_ir; i_ir++) {
      if (((data_l)a_ai[i_ir]).name_s == s_si) {
        data_nr = (data_l) a_ai[i_ir];
        return true;
      } // if ($$)
    } // for (; ;)
    i_ir =  -1;
    data_nr = null;
    return false;
  } // public bool find_name_b(ref int i_ir, ...)

  public int offset_x_i(int line_ii) {
    // In scroll mode 1, only lines below click_set_bottom move with the horizontal offset; lines
    // above it stay fixed.
    if (1 == sw_x_scroll && line_ii > click_set_bottom) {
      return scroll_x_offset;
    } else { // if (1 == ..)
      return 0;
    } // else if (1 == ...)
  } // public int offset_x_i(int line_ii)

  public int offset_y_i(int line_ii, int column_ii) {
    // In scroll mode 1, only lines from scroll_y_line_top down move with the vertical offset.
    if (1 == sw_y_scroll && line_ii >= scroll_y_line_top) {
      return scroll_y_offset;
    } else { // if (1 == ..)
      return 0;
    } // else if (1 == ...)
  } // public int offset_y_i(int line_ii, int column_ii)

  public bool set_data_b(ref data_l data_nr, ref string s_sr, ref char c_cr,
                         string s_si, ArrayList a_ai) {
    // Matches the name exactly as given, without upper-casing. It returns the item's value and the
    // first character of type1_s, or ' ' when type1_s is empty.
    for (int i = 0; a_ai.Count > i; i++) {
      if (((data_l)a_ai[i]).name_s == s_si) {
        data_nr = (data_l)a_ai[i];
        s_sr =  data_nr.data_s;
        c_cr =  1 > data_nr.type1_s.Length ?  ' ' : data_nr.type1_s[0];
        return true;
      } // if ($$)
    } // for (int i = 0; ...)
    data_nr = null;
    s_sr = "";
    c_cr =  ' ';
    return false;
  } // public bool set_data_b(ref data_l data_nr, ref string s_sr, ref char c_cr,string s_si, ArrayList a_ai)

  public bool set_data_b(ref string s_sr, ref char type_cr, string s_si) {
    // Forwards to the overload that takes a trailing int, passing 0.
    return set_data_b(ref s_sr, ref type_cr, s_si, 0);
  } // public bool set_data_b(ref string s_sr, ref char type_cr, string s_si)
} // public partial class program_l
