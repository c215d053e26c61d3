/*
 * Holds the shared state of program_l and drives its screen through main_v, a step machine that
 * runs once for each event and moves an item cursor across item lists. now_a holds the list being
 * walked (data_a for START and DATA, etc_a for JUDGE), now_kind_s names its kind, and now_cnt with
 * now_n mark the current item. main_v first turns Keys_ni into a starting step, then loops over
 * the string steps "00" to "09": "00" runs an item's sections, "07" picks the next item from
 * z_n.sw_err and z_n.sw_exit, "01" runs the program when a list is used up, and "06" parks on an
 * input item and returns. mwpx_s normalises two mode arguments before calling z_n.db_n.db_s.
 */
using System;
using Oracle.DataAccess.Client;
using Npgsql;
using IBM.Data.DB2;
using System.Windows.Forms;
using System.Collections;
using System.Management;

public partial class program_l
{

  private string [] sx;
  private int joinIndex;
  private int columnIndex;
  private string joinClause = "";
  private string section_nld_kind_s = "";
  private string sql_select_s = "";
  public string find_char_s = "";
  public string find_char_not_s = "";
  public string find_char_last_s = "";
  public string find_char_last_not_s = "";
  public string find_string_s = "";
  public string find_string_not_s = "";
  public string find_string_last_s = "";
  public string find_string_last_not_s = "";
  public string[] text_sx;
  public string[] opt_org_sx;
  public bool sw_esc_b = true;
  public bool sw_click_program_b;
  public bool sw_resize_b;
  public bool sw_set_input_b;
  public bool sw_set_key_input_b;
  public bool sw_security_b;
  public bool sw_text_b = true;
  public int rc;
  public int save_now_cnt;
  public int now_cnt;
  public int exit_cnt;
  public int click_now_cnt;
  public int keyboard_cnt;
  public int keyboard_start_cnt;
  public int sw_program_next;
  public int sw_x_scroll;
  public int scroll_x_offset;
  public int scroll_x_offset_now;
  public int scroll_y_offset;
  public int scroll_y_offset_now;
  public int scroll_cnt;
  public int data_input_end_cnt;
  public int set_input_end_cnt;
  public int set_input_start;
  public int click_set_top;
  public int click_set_bottom;
  public int click_data_top;
  public int click_data_bottom;
  public int form_max;
  public int form_x_max;
  public int form_y_max;
  public int form_right_max;
  public int line_cnt;
  public int click_line_cnt;
  public int line_max;
  public int line_default;
  public int line_start;
  public int line_occurs;
  public int line_offset = 1;
  public int column_cnt;
  public int click_column_cnt;
  public int column_max;
  public int column_occurs;
  public int cancel;
  public int data_key_cnt;
  public int form_column_offset;
  public int column_offset;
  public int scroll_cnt_start;
  public int scroll_cnt_max;
  public int scroll_x_line_top;
  public int scroll_y_line_top;
  public int sw_y_scroll;
  public int page_now;
  public int page_max;
  /// <summary>
  /// -1 means no pending message; any other value is an index into z_n.lang_a that step "06" shows
  /// once and then resets to -1.
  /// </summary>
  public int sw_msg = -1;
  /// <summary>
  /// -1 when off; while it is greater than now_cnt, step "06" sends an advance key instead of
  /// waiting on the item.
  /// </summary>
  public int skip_cnt = -1;
  public int line_now = 1;
  public int record_cnt = 1;
  public int record_start_cnt = 1;
  public int y_maximum;
  public int y_largechange;
  public int file_record_cnt;
  public int file_column_cnt;
  public int sql_limit_org;
  public int order_count;
  public int output_record_cnt;
  public int output_column_cnt;
  /// <summary>
  /// Six slots each; main_v uses only slot 0, where sql_column_cnt_ix[0] is the number of columns
  /// per row in the flat list sql0_a and sql_cnt_ix[0] is the element offset tested before
  /// scrolling.
  /// </summary>
  public int[] sql_record_cnt_ix = new int[6];
  public int[] sql_cnt_ix = new int[6];
  public int[] sql_column_cnt_ix = new int[6];
  public int[] sw_sql_ix = new int[6];
  public string save_now_kind_s = "";
  public string now_kind_s = "";
  public string program_s = "";
  public string w_data_dummy_s = "";
  public string wmi_s = "";
  public string code_s = "1";
  public string date_s = "";
  public string date_good_s = "";
  public string datetime_good_s = "";
  public string code39_s = "";
  public string digit11_s = "";
  public string jan_s = "";
  public string full_size_s = "";
  public string login_password_s = "";
  public string login_id_s = "";
  public string page_s = "";
  public string table_s = "";
  public string table_alias_s = "";
  public string table_edit_s = "";
  public string program_name_key_s = "";
  public string program_name_key_sep_s = "";
  public string program_name_data_s = "";
  public string program_name_data_sep_s = "";
  public string data_name_all_sep_s = "";
  public string data_name_all_s = "";
  public string edit_s = "";
  public string datetime_s = "";
  public string edit_error_s = "";
  public string having_s = "";
  public string environment_s = "";
  public string space_s = "";
  public string next_s = "";
  public string where_and_s = "WHERE";
  public string order_by_s = "ORDER BY ";
  public string group_by_s = "GROUP BY ";
  public string program_permission_s = "ZZZY";
  public string upper_s = "";
  public string lower_s = "";
  public string o_o_s = "";
  public string arg_s = "";
  public string sql_permission_s = "ZZZZ";
  public string job_permission_s = "ZZZZ";
  public string job_permission_default_s = "ZZZZ";
  public string join_cmd_s = "";
  public string join_table_s = "";
  public string join_key_s = "";
  public string join_on_s = "";
  public System.Collections.ArrayList set_a = new ArrayList();
  /// <summary>
  /// Items of the START and DATA screen; element 0 is the START item whose data_s holds the chosen
  /// action "0" to "3", and elements from 1 on receive one row of sql0_a in step "00".
  /// </summary>
  public System.Collections.ArrayList data_a = new ArrayList();
  public System.Collections.ArrayList work_a = new ArrayList();
  /// <summary>
  /// Fixed entries indexed by the readonly constants below; main_v switches now_a to this list and
  /// uses etc_a[JUDGE] for the confirmation prompt.
  /// </summary>
  public System.Collections.ArrayList etc_a = new ArrayList();
  public System.Collections.ArrayList form_a = new ArrayList();
  public System.Collections.ArrayList form_data_a = new ArrayList();
  public System.Collections.ArrayList name_a = new ArrayList();
  public System.Collections.ArrayList name_start_a = new ArrayList();
  public System.Collections.ArrayList name_end_a = new ArrayList();
  public System.Collections.ArrayList save_now_a = new ArrayList();
  /// <summary>
  /// Reassigned by reference to data_a or etc_a when the kind changes, so changes through now_a
  /// reach those lists.
  /// </summary>
  public System.Collections.ArrayList now_a = new ArrayList();
  public System.Collections.ArrayList Font_name_a = new ArrayList();
  public System.Collections.ArrayList font_a = new ArrayList();
  /// <summary>
  /// Flat result list, one row of sql_column_cnt_ix[0] elements after another.
  /// </summary>
  public System.Collections.ArrayList sql0_a = new ArrayList();
  public System.Collections.ArrayList sql1_a = new ArrayList();
  public System.Collections.ArrayList sql2_a = new ArrayList();
  public System.Collections.ArrayList sql3_a = new ArrayList();
  /// <summary>
  /// Indexed by record_cnt; -2 or an index into z_n.lang_a, read in step "06" to decide which START
  /// choices to offer.
  /// </summary>
  public System.Collections.ArrayList msg_a = new ArrayList();
  public System.Collections.ArrayList table_a = new ArrayList();
  public System.Collections.ArrayList join_alias_my_a = new ArrayList();
  public System.Collections.ArrayList join_alias_other_a = new ArrayList();
  public System.Collections.ArrayList join_key_my_a = new ArrayList();
  public System.Collections.ArrayList join_key_othor_a = new ArrayList();
  public System.Collections.ArrayList join_a = new ArrayList();
  public System.Collections.ArrayList keep_table_a = new ArrayList();
  public System.Collections.ArrayList keep_alias_a = new ArrayList();
  /// <summary>
  /// Readonly ints with no initialiser are zero, so START, PERSON and BEGIN all address element 0
  /// of their list, while the others give positions 1 to 6.
  /// </summary>
  public readonly int START;
  public readonly int PERSON;
  public readonly int PASSWORD = 1;
  public readonly int BEGIN;
  public readonly int STOP_BEFORE = 1;
  public readonly int STOP_AFTER = 2;
  public readonly int END = 3;
  public readonly int SQL = 4;
  public readonly int COLOR = 5;
  public readonly int JUDGE = 6;
  public data_l data_n;
  public data_l now_n;
  public section_l section_n;
  public read_l read1_n;
  public read_l read2_n;
  public write_l write1_n;
  public write_l write2_n;
  public dir_l dir_n;
  public dir_dir_l dir_dir_n;
  public serialport_l serialport1_n;
  public serialport_l serialport2_n;
  private z_l z_n;
  private data_l section_data_n;
  private data_l w_data_n;
  private data_l w_dummy_n;
  private data_l w_data_dummy_n;
  /// <summary>
  /// While set, the first DATA item of a "NOT" program advances on Return; step "06" clears it on
  /// the first pass through a DATA item.
  /// </summary>
  private bool sw_data_first_b;
  public keyboard_l keyboard_n;
  /// <summary>
  /// Reset to zero on every main_v call; step "05" copies sw_ii into it before it reaches
  /// keyboard_v.
  /// </summary>
  private int sw_caret_keep;
  private int sw_form;
  private int form_occurs_start;
  private int data_start;
  private int set_start;
  private int program_no;
  private int record_limit;
  /// <summary>
  /// Down on START stops moving once record_cnt reaches this value.
  /// </summary>
  private int record_down_limit;
  private string sql_s = "";
  private readonly int SW_DATA = 1;
  private readonly int SW_SET = 2;
  private readonly int SW_START = 4;
  private readonly int SW_WORK = 3;
  private readonly int SW_NON;
  private readonly int SW_BEGIN_END = 8;
  private readonly int SW_ETC = 9;
  public data_l msg_data_n;
  private int sw_data;
  private int sw_comment;
  private int name_start;
  private int name2_start;
  private int repeat_start;
  private int repeat_max;
  private int repeat_cnt;
  private int repeat2_start;
  private int repeat2_max;
  private int repeat2_cnt;
  private int repeat0_start;
  private int repeat0_max;
  private int repeat0_cnt;
  private int program_cnt;
  public int column;
  public int begin_line = 4;
  public int line;
  public int record_max;
  private System.Collections.ArrayList copy_end_a = new ArrayList();
  private System.Collections.ArrayList copy_save_a = new ArrayList();
  private string cmd_s = "";
  private string name_name_s = "";
  private string name2_name_s = "";
  private string name_copy_s = "";
  private string seq_s = "";
  private string usr_s = "";
  /// <summary>
  /// Names of the 25 control switches; each position matches the C_ constant of the same name and
  /// the slot in CONTROL_IX.
  /// </summary>
  private readonly string []CONTROL_SX = {"0","1","2","3","BEGIN_ENTER","ERROR","ERROR_SQL","JUDGE","MAX","PROGRAM","PROGRAM_ERROR","PROGRAM_TEST","SCROLL","SMTP","SQL_DBO","SQL_OUT","SQL_LOGIN","SQL_TEST","WIDTH","HIGH","2_KEY","1_TABLE","1_PROGRAM","2_PROGRAM","3_PROGRAM"};
  /// <summary>
  /// Switch values indexed by the C_ constants; in main_v a zero in C_1, C_2 or C_3 offers that
  /// START choice, a nonzero C_0 offers choice 0, and nonzero C_PROGRAM, C_JUDGE, C_PROGRAM_TEST
  /// and C_1_TABLE change the step flow.
  /// </summary>
  public readonly int[] CONTROL_IX = new int[25];
  public readonly int C_0;
  public readonly int C_1 = 1;
  public readonly int C_2 = 2;
  public readonly int C_3 = 3;
  public readonly int C_BEGIN_ENTER = 4;
  public readonly int C_ERROR = 5;
  public readonly int C_ERROR_SQL = 6;
  public readonly int C_JUDGE = 7;
  public readonly int C_MAX = 8;
  public readonly int C_PROGRAM = 9;
  public readonly int C_PROGRAM_ERROR = 10;
  public readonly int C_PROGRAM_TEST = 11;
  public readonly int C_SCROLL = 12;
  public readonly int C_SMTP = 13;
  public readonly int C_SQL_DBO = 14;
  public readonly int C_SQL_OUT = 15;
  public readonly int C_SQL_LOGIN = 16;
  public readonly int C_SQL_TEST = 17;
  public readonly int C_WIDTH = 18;
  public readonly int C_HIGH = 19;
  public readonly int C_2_KEY = 20;
  public readonly int C_1_TABLE = 21;
  public readonly int C_1_PROGRAM = 22;
  public readonly int C_2_PROGRAM = 23;
  public readonly int C_3_PROGRAM = 24;
  public string sel_s = "INP";
  public string sel_test_s = "";
  private int sw_data_save;
  public paint_list_l paint_list_n = new paint_list_l();

  /// <summary>
  /// Any real_test_si other than "REAL", null included, becomes "TEST", and any inp_out_si other
  /// than "OUT" becomes "INP"; the normalised pair is passed with s_si, permission_si and z_n.db_s,
  /// and that call's string is returned.
  /// </summary>
  public string mwpx_s(string s_si, string real_test_si, string inp_out_si, string permission_si)
  {
    if ("REAL" != real_test_si) real_test_si = "TEST";
    if ("OUT" != inp_out_si) inp_out_si = "INP";
    return z_n . db_n . db_s(s_si, real_test_si, inp_out_si, permission_si,
      z_n . db_s);
  }
  /// <summary>
  /// Keys_ni is the key, shift_bi the Shift state, and a nonzero sw_ii makes the key count; the
  /// method loops until a step returns, either on an input item waiting for the next key or when
  /// z_n.sw_err or z_n.sw_program ends the screen.
  /// </summary>
  public void main_v(Keys Keys_ni, bool shift_bi, int sw_ii)
  {
    int work_cnt, sql_cnt; string sep_s;
    int alias1_cnt = 0, alias2_cnt = 0, alias3_cnt = 0, alias4_cnt = 0;
    // Default when no key counts: step "01" looks for the next item from now_cnt.
    string step_s = "01";
    bool sw_key_b = 0 != sw_ii;
    sw_caret_keep = 0;
    // A listbox left open by the previous event is cleared first.
    if (0 != z_n . listbox_n . sw) z_n . listbox_n . clear_v();

    // With no key, a z_n.sw_return_sql of 2 is consumed and, unless program_s is "NOT", replayed
    // as a Return on PAGE paging after begin_set_b(set_start).
    if (0 == sw_ii && 2 == z_n . sw_return_sql)
    {
      z_n . sw_return_sql = 0;
      if ("NOT" != program_s)
      {
        begin_set_b(set_start);
        page_s = "PAGE";
        Keys_ni = Keys . Return;
        sw_key_b = true;
      }
    }
    if (sw_key_b)
    {
      display_v(2);
      // With a key, "00" is the default, so Return processes the current item; the branches below
      // override it.
      step_s = "00";
      if (Keys . Return != Keys_ni)
      {
        if (Keys . Escape == Keys_ni)
        {
          // Escape while entering DATA in an INPUT program cancels the entry through step "08" and
          // returns to START.
          if ("INPUT" == program_s && "DATA" == now_kind_s) step_s = "08";
          else if ("JUDGE" == now_kind_s && "INPUT" == program_s)
          {
            data_cancel_v("DATA");
            display_v("", 2, 1, 2, 'N');
            step_s = "09";
          }
          else if ("JUDGE" == now_kind_s && -1 != data_input_end_cnt)
          {
            begin_data_v();
            step_s = "01";
          }
          else if ('M' == z_n . program_c) keyboard_n . auto_v(1, "00");
          else
          {
            // Otherwise Escape ends the screen by pointing z_n.sw_program at the last entry of
            // program_list_n.
            z_n . sw_program = z_n . program_list_n . a . Count - 1;
            return;
          }
        }
        else if ("JUDGE" == now_kind_s) step_s = "04";
        else if (Keys . Tab != Keys_ni || shift_bi ||
          ! z_n . equal_b(now_kind_s, "SET", "DATA"))
        {
          switch (now_kind_s)
          {
            case "DATA": case "SET":
              // On the first SET input item, or with no key, Up and Down page the set area unless
              // page_s is "LINE" or Shift is held, in which case they move one line.
              if ("SET" == now_kind_s && (Keys . None == Keys_ni || now_cnt == set_input_start))
              {
                if (Keys . Up == Keys_ni)
                {
                  if ("LINE" != page_s && ! shift_bi) scroll_y_page_up_v(1);
                  else scroll_y_line_up_v(1);
                  if (z_n . SW_ABORT == z_n . sw_err) return;
                  step_s = "04";
                }
                else if (Keys . Down == Keys_ni)
                {
                  if ("LINE" != page_s && ! shift_bi) scroll_y_page_down_v(1);
                  else scroll_y_line_down_v(1);
                  if (z_n . SW_ABORT == z_n . sw_err) return;
                  step_s = "04";
                }
                else if (Keys . Left == Keys_ni)
                {
                  step_s = "04";
                  // Left leaves for START only when there are records: in INPUT, record_max when
                  // C_2 or C_MAX equals 1, otherwise a column count in slot 0.
                  if ("INPUT" == program_s)
                  {
                    if (z_n . equal_b(1, CONTROL_IX[C_2], CONTROL_IX[C_MAX])) {if (0 < record_max) step_s = "02";}
                    else if (0 < sql_column_cnt_ix[0]) step_s = "02";
                  }
                  else if ("OUTPUT" == program_s && 1 == CONTROL_IX[C_0])
                  {
                    if (0 < record_max) step_s = "02";
                  }
                  else if ("LINE" == page_s) page_s = "PAGE"; else page_s = "LINE";
                }
                else if (Keys . None == Keys_ni) step_s = "04";
                else if (-1 != keyboard_start_cnt)
                {
                  // Any other key restarts from the first keyboard item of the list.
                  now_cnt = keyboard_start_cnt;
                  step_s = "01";
                }
              }
              else if (Keys . Up == Keys_ni && -1 != keyboard_start_cnt)
              {
                // Up elsewhere in SET or DATA returns to the first keyboard item.
                now_cnt = keyboard_start_cnt;
                step_s = "01";
              }
              else if (Keys . Left == Keys_ni || (Keys . Tab == Keys_ni && shift_bi))
              {
                // Left or Shift+Tab returns to left_cnt, which step "06" records only when moving
                // forward.
                if (-1 != now_n . left_cnt) now_cnt = now_n . left_cnt;
                step_s = "04";
              }
              else if (Keys . None == Keys_ni) step_s = "04";
              break;

            case "START":
              // With no key and no pending click, START acts as if Return was pressed.
              if (Keys.None == Keys_ni && ! sw_click_program_b)
              {
                Keys_ni = Keys . Return;
                break;
              }
              // Moving on START clears the typed choice and redraws it.
              now_n . data_s = "";
              display_v(0);
              if (Keys . Tab == Keys_ni || Keys . Right == Keys_ni)
              {
                step_s = "03";
                if (1 < column_occurs)
                {
                  if (! shift_bi)
                  {
                    // Forward wraps to column 1 after the last column, or, for OUTPUT or when C_2
                    // or C_MAX is 1, when the next column would start past record_max.
                    if (column_cnt == column_occurs || ("OUTPUT" == program_s ||
                     z_n . equal_b(1, CONTROL_IX[C_2], CONTROL_IX[C_MAX])) &&
                      record_cnt + line_occurs > record_max) column_cnt = 1;
                    else column_cnt++;
                  }
                  else if (1 < column_cnt) column_cnt--;
                  else
                  {
                    // Backward from column 1 takes the last column that still holds records:
                    // column_occurs 3, line_occurs 10, record_cnt 25, record_max 40 tries
                    // 25+20=45, which is too far, then 25+10=35, so column 2.
                    work_cnt = column_occurs;
                    if ("OUTPUT" == program_s ||
                      z_n . equal_b(1, CONTROL_IX[C_2], CONTROL_IX[C_MAX]))
                    {
                      work_cnt = column_occurs;
                      while (record_cnt + line_occurs * (work_cnt - column_cnt) > record_max) work_cnt--;
                      // If no other column qualifies, the cursor stays and step "00" runs the
                      // START item instead.
                      if (work_cnt == column_cnt) step_s = "00";
                    }
                    column_cnt = work_cnt;
                  }
                  // Only an actual move recomputes record_cnt from the line and column.
                  if ("03" == step_s) set_record_cnt_v();
                }
              }
              else if (sw_click_program_b)
              {
                // A click uses the clicked line and column in place of a key.
                sw_click_program_b = false;
                line_cnt = click_line_cnt;
                column_cnt = click_column_cnt;
                set_record_cnt_v();
                step_s = "03";
              }
              else if (Keys . Down == Keys_ni)
              {
                if (record_down_limit <= record_cnt) step_s = "04";
                else
                {
                  // Down fills lines first, then moves to the next column, and at the last cell
                  // scrolls only while sql0_a holds elements past the current offset.
                  record_cnt++;
                  if (line_cnt < line_occurs) line_cnt++;
                  else if (column_cnt < column_occurs)
                  {
                    line_cnt = 1;
                    column_cnt++;
                  }
                  else if (sql_cnt_ix[0] + sql_column_cnt_ix[0] < sql0_a . Count - 1)
                  {
                    scroll_y_line_down_v(0);
                    if (z_n . SW_ABORT == z_n . sw_err) return;
                  }
                  step_s = "03";
                }
              }
              else if (Keys . Up == Keys_ni)
              {
                if (1 == record_cnt) step_s = "04";
                else
                {
                  // Up mirrors Down: previous line, then the last line of the previous column,
                  // then scrolls up while sql_cnt_ix[0] is above zero.
                  record_cnt--;
                  if (1 < line_cnt) line_cnt--;
                  else if (1 < column_cnt)
                  {
                    line_cnt = line_occurs;
                    column_cnt--;
                  }
                  else if (0 < sql_cnt_ix[0])
                  {
                    scroll_y_line_up_v(0);
                    if (z_n . SW_ABORT == z_n . sw_err) return;
                  }
                  step_s = "03";
                }
              }
              else if (Keys . Left == Keys_ni)
              {
                // Left on START goes back to the set items.
                begin_set_b(set_start);
                page_s = "PAGE";
                step_s = "04";
              }
              else if (Keys . Home == Keys_ni)
              {
                set_record_cnt_first_v();
                step_s = "03";
              }
              else if (Keys . End == Keys_ni)
              {
                // End moves to the last record of the page: form_max 20, page_now 2 and line_now 1
                // give 20+1+19=40.
                record_cnt = form_max * (page_now - 1) + line_now + form_max - 1;
                if (record_cnt <= record_max || "INPUT" == program_s)
                {
                  line_cnt = line_occurs;
                  column_cnt = column_occurs;
                }
                else
                {
                  record_cnt = record_max - form_max * (page_now - 1) - line_now;
                  line_cnt = record_cnt % line_occurs + 1;
                  column_cnt = record_cnt / line_occurs + 1;
                  record_cnt = record_max;
                }
                step_s = "03";
              }
              break;

            case "PASSWORD":
              if (Keys . Up == Keys_ni || Keys . Left == Keys_ni) 
              {
                // Up or Left on the password returns to the PERSON entry.
                now_cnt = PERSON;
                step_s = "04";
              }
              else if (Keys . None == Keys_ni) step_s = "04";
              break;
          }
        }
      }
    }

    // Every case sets step_s and breaks to the next round; the method leaves only through a
    // return.
    while (true)
    {
      switch (step_s)
      {
        case "00":
          // Sections run only while z_n.sw_err is SW_OFF; the key lookup below runs either way.
          if (z_n . SW_OFF == z_n . sw_err)
          {
            z_n . err_s = "";
            display_msg_v(0);
            if ("START" == now_kind_s)
            {
              // With record_cnt 3 and 5 columns, data_a[1] to data_a[5] get sql0_a elements 10 to
              // 14; items past the column count or past the list end get an empty string.
              sql_cnt = (record_cnt - 1) * sql_column_cnt_ix[0];
              for (work_cnt = 1; data_a . Count > work_cnt; work_cnt++, sql_cnt++)
              {
                ((data_l) data_a[work_cnt]) . data_s = sql_column_cnt_ix[0] < work_cnt || sql0_a . Count <= sql_cnt ? "" :
                  (string) sql0_a[sql_cnt];
              }
              if (0 != section("SQL", SQL)) return;
              // Choice "2" or "3" saves the DATA values, and choice "1" with C_1_TABLE set runs
              // table_1, whose failure drops back to the item through step "04".
              if (z_n . equal_b(((data_l)data_a[0]).data_s, "2", "3")) data_save_v("DATA");
              if ("1" == ((data_l)data_a[0]).data_s && 0 != CONTROL_IX[C_1_TABLE])
              {
                if (0 != table_1())
                {
                  if (z_n . SW_ABORT == z_n . sw_err) return;
                  skip_cnt = -1;
                  step_s = "04";
                  break;
                }
              }
            }
            // The alias counters return by ref; a WHERE fragment is built only when alias3_cnt
            // stays zero and the item's data is not blank, otherwise where_s is cleared.
            z_n . x_s = z_n . alias_s(ref alias1_cnt, ref alias2_cnt, ref alias3_cnt, ref alias4_cnt, (data_l) now_a[now_cnt]);
            ((data_l)now_a[now_cnt]).where_s = 0 == alias3_cnt && "" != ((data_l)now_a[now_cnt]).data_s . Trim() ?
              z_n . set_where_s((data_l)now_a[now_cnt]) : "";
            // A failing section aborts or returns the cursor to the item through "04", with
            // skip_cnt reset so no automatic advance follows.
            if (0 != section_n . section())
            {
              if (z_n . SW_ABORT == z_n . sw_err) return;
              skip_cnt = -1;
              step_s = "04";
              break;
            }
            // the values the item's script set (SET, SQL_SET) on the screen
            for (work_cnt = 1; z_n . equal_b(now_kind_s, "SET", "DATA") && now_a . Count > work_cnt; work_cnt++) display_v(2, (data_l) now_a[work_cnt], now_kind_s);
            // Leaves with z_n.sw_program -2 when START choice "0" succeeds with sw_exit 0 to 3, or
            // when sw_program is already -2, provided sw_program is negative or equals the program
            // list count.
            if (("START" == now_kind_s && "0" == ((data_l) data_a[0]) . data_s
              && z_n . SW_OFF == z_n . sw_err &&
              z_n . equal_b(z_n . sw_exit, 0, 1, 2, 3) || - 2 == z_n . sw_program) &&
              (0 > z_n . sw_program || z_n . sw_program == z_n . program_list_n . a . Count))
            {
              z_n . sw_exit = 0;
              z_n . sw_program = -2;
              return;
            }
            if (0 != section_color()) return;
          }
          // On the DATA key item, for choice "2" (or a blank choice with C_2 zero), C_2_KEY zero,
          // a table set and mark2_c not 'O' or 'N', the key is looked up before moving on.
          if (data_key_cnt == now_cnt && "DATA" == now_kind_s && 
            ("2" == ((data_l)data_a[0]).data_s || "" == ((data_l)data_a[0]).data_s && 0 == CONTROL_IX[C_2]) && 
            0 == CONTROL_IX[C_2_KEY] && "" != table_s && ! z_n . equal_b(((data_l) now_a[now_cnt]) . mark2_c, 'O', 'N'))
          {
            if (0 != z_n . sql_n . sql_same(get_sql_select_s("Z_CANCEL", 0))) z_n . sw_err = z_n . SW_ERROR;
            else if (0 != z_n . db_record_cnt && "" == (string) z_n . sql_n . sql_a[0])
            {
              // Each lang_a entry starts with a one-character marker, which Substring(1) strips
              // for display.
              z_n . err_s = ((string) z_n . lang_a[z_n . txt_ng_find]) . Substring(1);
              z_n . sw_err = z_n . SW_ERROR;
            }
          }
          step_s = "07";
          break;

        case "07":
          // An error returns to the last keyboard item through "05" when there is one, cancels
          // DATA entry in INPUT through "08", and otherwise becomes SW_ABORT.
          if (z_n . SW_ERROR == z_n . sw_err)
          {
            skip_cnt = -1;
            if (-1 != keyboard_cnt)
            {
              step_s = "05";
              break;
            }
            if ("INPUT" == program_s && "DATA" == now_kind_s)
            {
              step_s = "08";
              break;
            }
            z_n . sw_err = z_n . SW_ABORT;
          }
          // Any remaining error, or a z_n.sw_program other than -1, ends the call with sw_exit
          // cleared.
          if (z_n . SW_OFF != z_n . sw_err || -1 != z_n . sw_program)
          {
            z_n . sw_exit = 0;
            return;
          }
          step_s = "01";
          // After START, choice "2" or "3" enters DATA at the next item or at exit_cnt, while "1"
          // saves the data and opens the JUDGE prompt offering choice 1.
          if ("START" == now_kind_s)
          {
            keyboard_cnt = -1;
            if (z_n . equal_b(((data_l) data_a[0]) . data_s, "2", "3"))
            {
              // The y scrollbar is collapsed while DATA or JUDGE is shown; step "09" restores
              // y_largechange and y_maximum.
              if (0 != sw_y_scroll)
              {
                z_n . sc_n . ybar_n . LargeChange = 1;
                z_n . sc_n . ybar_n . Maximum = 0;
              }
              now_kind_s = "DATA";
              if (0 == z_n . sw_exit) now_cnt++;
              else now_cnt = exit_cnt;
              keyboard_start_cnt = -1;
            }
            else if ("1" == ((data_l) data_a[0]) . data_s)
            {
              data_save_v("DATA");
              if (0 != sw_y_scroll)
              {
                z_n . sc_n . ybar_n . LargeChange = 1;
                z_n . sc_n . ybar_n . Maximum = 0;
              }
              now_a = etc_a;
              now_kind_s = "JUDGE";
              line = 0;
              column = 0;
              now_n = (data_l) etc_a[JUDGE];
              now_cnt = JUDGE;
              now_n . check2_s = "1," + z_n . lang_find_s("STOP_1");
              now_n . data_s = "";
              display_v(0);
            }
            z_n . sw_exit = 0;
          }
          else if (0 == z_n . sw_exit) now_cnt++;
          else if (1 == z_n . sw_exit)
          {
            if (now_cnt == exit_cnt) Keys_ni = Keys . None;
            now_cnt = exit_cnt;
            z_n . sw_exit = 0;
          }
          else if (2 == z_n . sw_exit)
          {
            now_cnt = exit_cnt;
            z_n . sw_exit = 0;
            step_s = "00";
          }
          else if (3 == z_n . sw_exit) now_cnt = exit_cnt;
          break;

        case "01":
          // Inside the list the cursor goes to "06"; when the DATA list of a "NOT" program with a
          // table runs out and C_PROGRAM is zero, JUDGE opens with the first of choices 2, 3 and 1
          // whose control is zero stored as the choice.
          while (true)
          {
            if (now_cnt < now_a . Count)
            {
              step_s = "06";
              break;
            }
            // Any other way out of the list leaves the loop to run the program or switch lists
            // below.
            if (! ("DATA" == now_kind_s && "NOT" == program_s && "" != table_s) ||
              0 != CONTROL_IX[C_PROGRAM]) break;
            now_a = etc_a;
            now_kind_s = "JUDGE";
            line = 0;
            column = 0;
            now_n = (data_l) etc_a[JUDGE];
            now_cnt = JUDGE;
            if (0 == CONTROL_IX[C_2])
            {
              now_n . check2_s = "2," + z_n . lang_find_s("STOP_2");
              ((data_l) data_a[0]) . data_s = "2";
            }
            else if (0 == CONTROL_IX[C_3])
            {
              now_n . check2_s = "3," + z_n . lang_find_s("STOP_3");
              ((data_l)data_a[0]).data_s = "3";
            }
            else if (0 == CONTROL_IX[C_1])
            {
              now_n . check2_s = "1," + z_n . lang_find_s("STOP_1");
              ((data_l)data_a[0]).data_s = "1";
            }
            else ((data_l) data_a[0]) . data_s = "";
            now_n . data_s = "";
            // With C_JUDGE set, the prompt is not shown and the program runs at once.
            if (0 != CONTROL_IX[C_JUDGE]) break;
            // After the display the loop repeats with now_cnt at JUDGE inside etc_a.
            display_v(0);
          }
          if ("06" == step_s) break;
          if (z_n . equal_b(now_kind_s, "JUDGE", "DATA") && "OUTPUT" != program_s)
          {
            rc = 0;
            if ("JUDGE" == now_kind_s) display_v("", 2, 1, 2, 'N');
            // With C_PROGRAM_TEST set on a REAL run, the program first runs once with real_test_s
            // switched to "TEST" and then restored; the real run follows only if rc is zero.
            if (0 != CONTROL_IX[C_PROGRAM_TEST] && "REAL" == z_n . test_s &&
              "REAL" == z_n . real_test_s)
            {
              z_n . real_test_s = "TEST";
              rc = program_b(1);
              z_n . real_test_s = "REAL";
              if (z_n . SW_OFF != rc &&
                z_n . SW_ABORT == z_n . sw_err) return;
            }
            // A failure of program_b with C_PROGRAM_ERROR that is not an abort becomes SW_ERROR
            // when no flag was set.
            if (0 == rc && 0 != program_b(CONTROL_IX[C_PROGRAM_ERROR]))
            {
              if (z_n . SW_ABORT == z_n . sw_err) return;
              if (z_n . SW_OFF == z_n . sw_err) z_n . sw_err = z_n . SW_ERROR;
            }
            if ('J' == z_n . program_c) z_n . sw_use_job = 1;
            ((data_l)data_a[0]).data_s = "";
            // Afterwards INPUT returns to START, sw_program_next hands over with sw_program -2, a
            // data_input_end_cnt of -1 ends the screen, and otherwise a new DATA pass starts.
            if ("INPUT" == program_s) step_s = "09";
            else if (0 != sw_program_next)
            {
              z_n . sw_program = -2;
              now_cnt = data_start;
              return;
            }
            else if (-1 == data_input_end_cnt)
            {
              z_n . sw_program = z_n . program_list_n . a . Count -1;
              return;
            }
            else
            {
              begin_data_v();
              data_save_v("DATA");
              step_s = "06";
            }
          }
          else if ("PASSWORD" == now_kind_s)
          {
            // A rejected password returns to PERSON; an accepted one calls begin2_v and ends the
            // call.
            if (! password_b(0))
            {
              now_cnt = PERSON;
              step_s = "06";
            }
            else
            {
              begin2_v();
              return;
            }
          }
          else if ("SET" == now_kind_s && Keys . None != Keys_ni)
          {
            // A SET entry confirmed by a key runs its SQL, calls begin_set_b(set_start) and shows
            // the result without a key.
            if (! run_sql_b())
              if (z_n . SW_ABORT == z_n . sw_err) return;
            if ('J' == z_n . program_c) z_n . sw_use_job = 1;
            begin_set_b(set_start);
            Keys_ni = Keys . None;
            step_s = "06";
          }
          else
          {
            // Any other end of a list lands on set_start.
            now_cnt = set_start;
            step_s = "04";
          }
          break;

        case "08":
          data_cancel_v("DATA");
          step_s = "09";
          break;

        case "09":
          now_kind_s = "START";
          now_a = data_a;
          now_cnt = START;
          if (0 != sw_y_scroll)
          {
            z_n . sc_n . ybar_n . LargeChange = y_largechange;
            z_n . sc_n . ybar_n . Maximum = y_maximum;
          }
          step_s = "03";
          break;

        case "02":
          // Cancels SET entry and moves to START in "LINE" paging; a nonzero C_0 offers choice 0.
          data_cancel_v("SET");
          now_kind_s = "START";
          now_a = data_a;
          now_cnt = START;
          if (0 != CONTROL_IX[C_0])
          {
            ((data_l)now_a[0]).check2_s = "0,"+z_n . lang_find_s("START_0");
          }
          page_s = "LINE";
          step_s = "03";
          break;

        case "03":
          // Recomputes the screen position from line_cnt and column_cnt before the item is shown.
          set_line_column_v();
          step_s = "04";
          break;

        case "04":
          // Clears the key so step "06" only shows the item and waits.
          Keys_ni = Keys . None;
          step_s = "06";
          break;

        case "05":
          z_n . sw_exit = 0;
          // Returns to the last keyboard item with the caret mode from sw_ii; Down becomes an
          // unshifted Tab.
          now_cnt = keyboard_cnt;
          sw_caret_keep = sw_ii;
          if (Keys . Down == Keys_ni)
          {
            Keys_ni = Keys . Tab;
            shift_bi = false;
          }
          step_s = "06";
          break;

        case "06":
          now_n = (data_l) now_a[now_cnt];
          z_n . trace_v(0, "*=*=*("+now_kind_s+"="+now_n . name_s+")*=*=*");
          section_nld_kind_s = "";
          z_n . x_s = z_n . alias_s(ref alias1_cnt, ref alias2_cnt, ref alias3_cnt, ref alias4_cnt, now_n);
          z_n . set_s = "SET" == now_kind_s ? "S" : "";
          // Items whose mark2_c is not ' ', '!', '/' or '#' go to "00" without waiting; with
          // sw_exit 3 this test is skipped.
          if (! z_n . equal_b(((data_l) now_a[now_cnt]) . mark2_c, ' ', '!', '/', '#') &&
            3 != z_n . sw_exit)
          {
            step_s = "00";
            break;
          }
          // An item with mark1_c 'K' is skipped while choice "3" is active.
          if ('K' == ((data_l) now_a[now_cnt]) . mark1_c && "3" == ((data_l) data_a[0]) . data_s)
          {
            step_s = "07";
            break;
          }
          // A '/' or '#' item does not take over a Down key, and no key carries over when
          // program_c is 'M'.
          if (z_n . equal_b(now_n . mark2_c, '/', '#') && Keys . Down == Keys_ni || 'M' == z_n . program_c)
            Keys_ni = Keys . None;
          display_msg_v(1);
          // left_cnt records the previous keyboard item only when moving forward,
          // keyboard_start_cnt keeps the first one, and keyboard_cnt the current one.
          if (keyboard_cnt < now_cnt) now_n . left_cnt = keyboard_cnt;
          if (-1 == keyboard_start_cnt) keyboard_start_cnt = now_cnt;
          keyboard_cnt = now_cnt;
          z_n . sw_err = z_n . SW_OFF;
          // A pending exit, such as sw_exit 3 from "07", jumps to exit_cnt and processes it
          // through "00".
          if (0 != z_n . sw_exit)
          {
            now_cnt = exit_cnt;
            z_n . sw_exit = 0;
            step_s = "00";
            break;
          }
          if (2 == sw_y_scroll)
          {
            // Syncs the scrollbar with the page: page_now 3, line_occurs 10 and line_now 1 give
            // 20, clamped to 0 and Maximum.
            work_cnt = (page_now - 1) * line_occurs + line_now - 1;
            if (0 > work_cnt) work_cnt = 0;
            else if (z_n . sc_n . ybar_n . Maximum < work_cnt) work_cnt = z_n . sc_n . ybar_n . Maximum;
            z_n . sc_n . ybar_n . Value = work_cnt;
          }
          display_page_v();
          if (-1 != sw_msg)
            if ("INPUT" == program_s) 
            {
              // INPUT keeps the message per record in msg_a and draws it beside the line; other
              // programs show it in msg_data_n.
              msg_a[record_cnt] = sw_msg;
              display_v(((string)z_n . lang_a[sw_msg]) . Substring(1),
                line+((data_l)data_a[0]).line, 1+column, 10, 'L');
              sw_msg = -1;
            }
            else
            {
              msg_data_n . data_s = ((string)z_n . lang_a[sw_msg]) . Substring(1);
              display_msg_v(-1);
              sw_msg = -1;
            }
          if ("START" == now_kind_s && "INPUT" == program_s)
          {
            now_n . check2_s = "";
            sep_s = "";
            if (msg_a . Count > record_cnt)
            {
              // A -2 in msg_a, or a message whose lang_a marker is '2', offers choice 0 (when C_0
              // is set), 1 (when C_1 is zero) and 3 (when C_3 is zero); choice 2 depends only on
              // C_2. The result is a comma list of "code,text" pairs.
              if ((-2 == (int)msg_a[record_cnt] ||
                -1 < (int)msg_a[record_cnt] &&
                '2' == ((string)z_n . lang_a[(int)msg_a[record_cnt]])[0]))
              {
                if (0 != CONTROL_IX[C_0])
                {
                  now_n . check2_s += "0," + z_n . lang_find_s("START_0");
                  sep_s = ",";
                }
                if (0 == CONTROL_IX[C_1])
                {
                  now_n . check2_s += sep_s+"1," + z_n . lang_find_s("START_1");
                  sep_s = ",";
                }
              }
              if (0 == CONTROL_IX[C_2])
              {
                now_n . check2_s += sep_s+"2," + z_n . lang_find_s("START_2");
                sep_s = ",";
              }
              if ((-2 == (int)msg_a[record_cnt] ||
                -1 < (int)msg_a[record_cnt] &&
                '2' == ((string)z_n . lang_a[(int)msg_a[record_cnt]])[0]))
                if (0 == CONTROL_IX[C_3])
                {
                  now_n . check2_s += sep_s+"3," + z_n . lang_find_s("START_3");
                  sep_s = ",";
                }
            }
          }
          if (9 == z_n . listbox_n . listbox(line, column, Keys_ni))
            z_n . sw_err = z_n . SW_ON;
          keyboard_n . keyboard_v(now_n, line, column, 0, sw_caret_keep, now_kind_s);
          z_n . sc_n . keyboard_scroll_v();
          // When the listbox has one entry left to offer that fits the item's lengths, or when
          // type1_s is "+", "-" or "F", it is typed into the item from caret 0.
          if (2 == z_n . listbox_n . sw && 
            z_n . listbox_n . data_a . Count == z_n . listbox_n . offset &&
            "\0" != (string) z_n . listbox_n . data_a[0] &&
            z_n . equal_b(now_kind_s, "DATA", "SET") && 
            now_n . length1 >= ((string) z_n . listbox_n . data_a[0]) . Length &&
            (now_n . length2 <= 0 ||
            ((string) z_n . listbox_n . data_a[0]) . Length >= now_n . length2 ||
            "+" == now_n . type1_s || "-" == now_n . type1_s || "F" == now_n . type1_s)
            )
          {
            keyboard_n . caret_v(0);
            keyboard_n . auto_v(1, (string) z_n . listbox_n . data_a[0]);
          }
          // Advances without waiting on Down in DATA or SET, on Return in SET or START (or on the
          // first DATA item of a "NOT" program), while skip_cnt lies ahead, or when sw_exit is
          // set.
          if (z_n . equal_b(now_kind_s, "DATA", "SET") && Keys . Down == Keys_ni ||
            (z_n . equal_b(now_kind_s, "SET", "START") ||
            (z_n . equal_b(now_kind_s, "DATA") && "NOT" == program_s && sw_data_first_b)) && Keys . Return == Keys_ni ||
            skip_cnt > now_cnt || 0 != z_n . sw_exit)
          {
            z_n . sw_exit = 0;
            // Tab is sent by default; the first DATA item of a "NOT" program gets Return once, and
            // its flag is cleared.
            var key_comparison = (Keys . Tab);
            if (z_n . equal_b(now_kind_s, "DATA") && "NOT" == program_s && sw_data_first_b)
            {
              key_comparison = Keys . Return;
              sw_data_first_b = false;
              keyboard_n . caret_v(0);
              z_n . sc_n . Refresh();
            }
            if (0 != z_n . listbox_n . sw)
            {
              // With a listbox open the key goes to it; if it is not taken, the listbox is redrawn
              // when no error is set and the call ends.
              if (! z_n . listbox_n . key_down_b(Keys_ni))
              {
                if (z_n . SW_OFF == z_n . sw_err) z_n . listbox_n . listbox(line,column, Keys . None);
                skip_cnt = -1;
                return;
              }
            }
            else if (0 != keyboard_n . key_down_v(key_comparison, false, false)) 
            {
              skip_cnt = -1;
              return;
            }
            display_v(2);
            z_n . sw_on_keyboard = z_n . sw_keyboard = 0;
            step_s = "00";
            break;
          }
          // Waiting point: the first-DATA flag is used up, and unless sw_exit is set the method
          // returns to wait for the next key.
          if ("DATA" == now_kind_s) sw_data_first_b = false;
          skip_cnt = -1;
          if (0 == z_n . sw_exit) return;
          z_n . sw_exit = 0;
          step_s = "00";
          break;
      }
    }
  }
}
