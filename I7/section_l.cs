/*
 * Interprets the small command script attached to a data item. section() picks the script text,
 * replaces the counter markers in it and indexes its TAG: labels. It then reads commands of the
 * form NAME{op1}{op2}... one at a time, reading one more braced operand at each stage and
 * dispatching on the command name. Commands assign variables, evaluate IF conditions, jump between
 * tags, run and fetch SQL, read and write files, and build insert, update and replace statements;
 * others drive serial ports, sockets and mail. A skip mode decides whether a parsed command runs:
 * an IF or a finished command skips the following commands up to the next ';', and a failed
 * command lets the next one run as its handler. Fields such as the operands, edit_s with its edit
 * cursor, the target w_data_n and the key/data lists pass state from section() into helpers like
 * compute, read, program and replace, so those helpers only work after section() has parsed the
 * current command's operands.
 */
using System.Collections;
using System;
using System.IO;
using System.Net.Mail;

/// <summary>
/// Holds the interpreter state for one z_n context; one instance can run many sections, and the
/// counter, target item and PROGRAM lists persist between them.
/// </summary>
public class section_l {
  public z_l z_n;
  /// <summary>
  /// Skip modes of the command loop. NOT_SKIP_NORMAL runs commands. SKIP_NORMAL, set at label_0
  /// after a command finishes, skips commands until the next ';'. SKIP_IF and NOT_SKIP_IF are set
  /// by IF-type commands and become SKIP_NORMAL or NOT_SKIP_NORMAL when the next command starts.
  /// </summary>
  readonly int NOT_SKIP_NORMAL = 0;
  readonly int SKIP_IF = 2;
  /// <summary>
  /// Cursor into edit_s used by edit_word_b and edit_left_b; it is reset to 0 whenever a new
  /// operand is expanded.
  /// </summary>
  int edit;
  /// <summary>
  /// Offset in z_n.prog_s where the current command name starts; label_43 reports the script text
  /// from here onward after an error.
  /// </summary>
  int prog_cmd;
  /// <summary>
  /// Set when _COUNTER is resolved as a target; the next pass through label_1 then rereads the
  /// counter and re-expands the script.
  /// </summary>
  bool sw_counter_b;
  int counter;
  /// <summary>
  /// Digit counts of counter, counter-1 and counter+1, next to the counts used for the current
  /// expansion; when they differ, offsets into the expanded text have to be remapped.
  /// </summary>
  int counter_len_0;
  int counter_len_m;
  int counter_len_p;
  int counter_len_old_0;
  int counter_len_old_m;
  int counter_len_old_p;
  /// <summary>
  /// Character that stopped the last edit_word_b read, such as ',', '}', '+' or a comparison
  /// operator; the parsers branch on it.
  /// </summary>
  char edit_c;
  /// <summary>
  /// Expanded operands 1 to 6 of the current command; helpers such as replace() and program() read
  /// them directly.
  /// </summary>
  string opt1_s, opt2_s, opt3_s, opt4_s, opt5_s, opt6_s;
  /// <summary>
  /// Expanded text of the operand being parsed; edit_word_b reads it from the edit cursor.
  /// </summary>
  string edit_s;
  string w_kind_s;
  /// <summary>
  /// Command name as read and upper-cased, used in error texts; cmd2_s is the same name without a
  /// DBO_, LOGIN_ or OUT_ prefix and is what the switches test.
  /// </summary>
  string cmd_s;
  string cmd2_s;
  /// <summary>
  /// SQL user chosen by the command prefix, passed to every sql_usr call.
  /// </summary>
  string usr_s;
  /// <summary>
  /// Target item of the current assignment; w_data_set_i writes to it, and w_kind_s holds its kind
  /// from set_name_b (WORK, COMMON, SW, KEEP or a kind from find_name_b).
  /// </summary>
  data_l w_data_n;

  read_l read_n;
  /// <summary>
  /// SQL literal values of the PROGRAM key and data names, in the same order as key_sx and data_sx.
  /// </summary>
  ArrayList key_a;
  ArrayList data_a;
  string[] key_sx;
  string[] data_sx;
  /// <summary>
  /// Flags taken from PROGRAM operand 4 (letters E, P and N), plus sw_data_b, which is true when
  /// operand 3 lists data names.
  /// </summary>
  bool sw_e_program_b, sw_p_program_b, sw_n_program_b, sw_data_b;

  readonly int SKIP_NORMAL = 1;
  readonly int NOT_SKIP_IF = -1;

  /// <summary>
  /// Names that SET handles itself instead of resolving them as data items.
  /// </summary>
  readonly string[] RESERV_SX = { 
    "_JOB_PERMISSION", "_SQL_PERMISSION", "_WMI", "_CLICK", "_CODE", "_CODE39", "_DATE", "_DATE_GOOD", "_DIGIT11", "_EDIT", 
    "_DATETIME", "_DATETIME_GOOD", "_EDIT_ERROR", "_ENVIRONMENT", "_SPACE", "_ESC", "_RETURN_SQL", "_FULL_SIZE"  , "_JAN", "_NEXT" , 
    "_REAL_TEST", "_TRACE", "_JOB", "_HEAD", "_TITLE", "_PASSWORD", "_SQL_LIMIT", "_PAGE_SW", "_LOGIN_PASSWORD", "_LOGIN_ID", 
    "_UPPER", "_LOWER", "_X", "_SET", "_DATA", "_TRIM", "_HAVING", "_ARG", "_FIND_CHAR", "_FIND_CHAR_NOT", "_FIND_CHAR_LAST", "_FIND_CHAR_LAST_NOT" , 
    "_FIND_STRING", "_FIND_STRING_NOT", "_FIND_STRING_LAST", "_FIND_STRING_LAST_NOT" };

  /// <summary>
  /// Names that SET accepts only when z_n.program_c is 'F'; other programs get the label_28 error
  /// for them.
  /// </summary>
  readonly string[] RESERV2_SX = {
  "_SETUP", "_DB_SOFT", "_INSTANCE", "_SYSTEM", "_SYSTEM_NAME", "_PASSWORD_LINK", "_PASSWORD_REAL", "_PASSWORD_TEST", "_PASSWORD64_CHECK", "_REGISTRY", "_REGISTRY_WRITE" , 
  "_LANG_SYSTEM", "_PERSON" };

  /// <summary>
  /// Characters refused in file names for WRITE1_OPEN and WRITE2_OPEN when program_c is 'T'.
  /// </summary>
  readonly char[] FILE_CX = new char[] { ':', '/', '\\' };

  /// <summary>
  /// Starts with one empty key name and one empty data name, so the arrays can be indexed before
  /// any PROGRAM command runs, and with the counter at 1.
  /// </summary>
  public section_l(z_l z_ni) {
    key_sx = new string[1] { string.Empty };
    data_sx = new string[1] { string.Empty };
    opt1_s = string.Empty;
    opt2_s = string.Empty;
    opt3_s = string.Empty;
    opt4_s = string.Empty;
    opt5_s = string.Empty;
    opt6_s = string.Empty;

    z_n = z_ni;
    read_n = new read_l(z_n);
    sw_counter_b = true;
    counter = 1;
    counter_len_0 = 1;
    counter_len_m = 1;
    counter_len_p = 1;
    counter_len_old_0 = 1;
    counter_len_old_m = 1;
    counter_len_old_p = 1;
    key_a = new ArrayList();
    data_a = new ArrayList();
  }


  /// <summary>
  /// Builds the column list and VALUES part of an INSERT from key_sx/data_sx and key_a/data_a. With
  /// the flag true, z_n's insert audit names and values come first. Example: keys A,B with values
  /// 1,2, data C=3 and the flag false give (A,B,C)VALUES(1,2,3). Data values always get a leading
  /// comma; key_sx always holds at least one entry, because Split returns one.
  /// </summary>
  public string sql_insert_s(bool sw_program2_bi) {
    string output_s;
    string sep_s;
    int ix;

    output_s = "(";
    if (sw_program2_bi) {
      output_s += z_n.z_insert_name_s();
      sep_s = ",";
    } 
    else {
      sep_s = string.Empty;
    }
    for (ix = 0; ix < key_sx.Length; ix++) {
      output_s += sep_s + z_n.dot_string_s(key_sx[ix]);
      sep_s = ",";
    }
    if (sw_data_b) {
      for (ix = 0; ix < data_sx.Length; ix++) {
        output_s += sep_s + z_n.dot_string_s(data_sx[ix]); sep_s = ",";
      }
    }
    sep_s = string.Empty;
    output_s += ")VALUES(";
    if (sw_program2_bi) {
      output_s += z_n.z_insert_value_s();
      sep_s = ",";
    }
    for (ix = 0; ix < key_a.Count; ix++) {
      output_s += sep_s + (string)key_a[ix]; sep_s = ",";
    }
    if (sw_data_b) {
      for (ix = 0; ix < data_a.Count; ix++) {
        output_s += "," + (string)data_a[ix];
      }
    }
    return output_s + ")";
  }
    
  /// <summary>
  /// Runs one PROGRAM or PROGRAM2 operation on table opt1_s, keyed by key_sx/key_a. opt4_s[0] is
  /// the mode, and the E, P and N flags come from section(). A SELECT first reads the existing row.
  /// Mode 0 copies data columns into the data names, mode 1 cancels (PROGRAM) or deletes (PROGRAM2)
  /// the row, mode 2 inserts and mode 3 updates, each guarded by row-count checks that the flags
  /// relax. Returns 0 on success, 1 on an SQL or count error, and 9 when a data name cannot be
  /// assigned.
  /// </summary>
  public int program() {
    string sql_s;
    string sep_s;
    int ix;
    bool sw_program2_b ;

    sep_s = string.Empty;
    // sw_program2_b is true for PROGRAM and false for PROGRAM2. Only when it is true are the
    // Z_CANCEL column and z_n's audit columns used.
    sw_program2_b = true;
    if ("PROGRAM2" == cmd2_s) {
      sw_program2_b = false;
    }
    // SQL counter slot 3 belongs to this command.
    z_n.program_n.sql_cnt_ix[3] = 0;
    // Mode 0 with data names selects those columns. Any other mode, or no data names, selects only
    // Z_CANCEL (PROGRAM) or a constant (PROGRAM2) to test whether the row exists. The Z_CANCEL=' '
    // filter is added for PROGRAM in mode 0 or with the P flag, so those cases see only live rows.
    if ('0' != opt4_s[0] || string.Empty == data_sx[0].Trim() && 1 == data_sx.Length) {
      sql_s = "SELECT " + (!sw_program2_b ? "' '" : "Z_CANCEL") + " FROM " + opt1_s + z_n.db_n.lock1_s 
      + sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) 
      + (('0' != opt4_s[0] && !sw_p_program_b || !sw_program2_b ? string.Empty : " AND Z_CANCEL=' '") + z_n.db_n.lock2_s);
    } 
    else {
      sql_s = "SELECT " + sql_data_s(string.Empty, ",", data_sx) + " FROM " + opt1_s + z_n.db_n.lock1_s 
      + sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) 
      + (('0' != opt4_s[0] && !sw_p_program_b || !sw_program2_b ? string.Empty : " AND Z_CANCEL=' '") + z_n.db_n.lock2_s);
    }
    if (z_n.sql_n.sql_usr(sql_s, usr_s) != 0) {
      return 1;
    }
    z_n.program_n.sql_record_cnt_ix[3] = z_n.db_record_cnt;
    // Mode 0 without data names only records the row count. Otherwise each selected column goes
    // into the data name at the same index, or '' when no row was found.
    if ('0' == opt4_s[0]) {
      if (string.Empty == data_sx[0].Trim() && 1 == data_sx.Length) {
        return 0;
      }
      for (ix = 0;  ix < data_sx.Length; ix++) {
        if (!set_name_b(ref w_data_n, ref w_kind_s, data_sx[ix].Trim())) {
          return 9;
        }
        if (w_data_set_i((0 != z_n.db_record_cnt ? (string)z_n.sql_n.sql_a[ix] : string.Empty)) != 0) {
          return 9;
        }
      }
      return 0;
    }
    // N flag: nothing is changed when the target state already holds. That means modes 1 and 3
    // when there is no row or the first selected value (Z_CANCEL for PROGRAM) is not empty, and
    // mode 2 when a row exists whose first value is empty.
    if (sw_n_program_b) {
      if (0 == z_n.db_record_cnt || string.Empty != (string)z_n.sql_n.sql_a[0]) {
        if (z_n.equal_b(opt4_s[0], '1', '3')) {
          return 0;
        }
      } 
      else if ('2' == opt4_s[0]) {
        return 0;
      }
    }
    // Without P, more than one matching row is an error, and so is mode 2 finding a row with an
    // empty first value unless E is set.
    if (!sw_p_program_b) {
      if (1 < z_n.db_record_cnt || 0 < z_n.db_record_cnt && '2' == opt4_s[0] && !sw_e_program_b && string.Empty == (string)z_n.sql_n.sql_a[0]) {
        z_n.err_s = "DATA COUNT[" + z_n.db_record_cnt + "]";
        return 1;
      }
    }
    // When there is no live row in mode 1 or 3, it is an error without E. With E, mode 1 ends
    // here, and mode 3 ends only when P is also set; otherwise it goes on to an insert, or to an
    // update when a cancelled row exists.
    if (0 == z_n.db_record_cnt || string.Empty != (string)z_n.sql_n.sql_a[0]) {
      if (z_n.equal_b(opt4_s[0], '1', '3')) {
        if (!sw_e_program_b) {
          z_n.err_s = "DATA COUNT[0]";
          return 1;
        }
        if ('1' == opt4_s[0] || '3' == opt4_s[0] && sw_p_program_b && sw_e_program_b) {
          return 0;
        }
      }
    }
    // Mode 1: PROGRAM marks the live row cancelled through z_update_s, and PROGRAM2 deletes it.
    if ('1' == opt4_s[0]) {
      if (sw_program2_b) {
        sql_s = "UPDATE " + opt1_s + " SET " + z_n.z_update_s("CANCEL", string.Empty) + sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) + " AND Z_CANCEL=' '";
      }
      else {
        sql_s = "DELETE FROM " + opt1_s + sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a);
      }
    }
    else {
      // Insert when no row exists in mode 2, or in mode 3 with E.
      if (0 == z_n.db_record_cnt && ('2' == opt4_s[0] || '3' == opt4_s[0] && sw_e_program_b)) {
        sql_s = "INSERT INTO " + opt1_s + sql_insert_s(sw_program2_b);
      }
      else if (sw_data_b || 0 < z_n.db_record_cnt && string.Empty != (string)z_n.sql_n.sql_a[0]) {
        sql_s = "UPDATE " + opt1_s + " SET ";
        if (sw_program2_b) {
          sql_s += z_n.z_update_s("ADD_CHANGE_PROGRAM", string.Empty); sep_s = ",";
        }
        sql_s += (!sw_data_b ? string.Empty : sql_data_s(sep_s, ",", data_sx, "=", data_a)) + sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) 
        + ('3' == opt4_s[0] && sw_p_program_b && sw_program2_b ? " AND Z_CANCEL=' '" : string.Empty)
        + (!sw_data_b ? string.Empty : sql_data_s(" AND(", " OR " , data_sx, "<>", data_a) + (sw_program2_b ? " OR Z_CANCEL<>' '" : string.Empty) + ")");
      }
    }
    return z_n.sql_n.sql_usr(sql_s, usr_s);
  }

  /// <summary>
  /// Reads the first operand. The '{' was consumed with the command name, so it takes raw text up
  /// to '}' into org_sr, which is kept for re-expansion, and expands it with z_n.edit_b into s_sr.
  /// With lower_bi true (HEAD and BODY) the raw text is lower-cased before expansion. It resets
  /// edit so edit_word_b parses the new operand from its start.
  /// </summary>
  bool prog_edit1_b(ref string s_sr, ref string org_sr, bool lower_bi) {
    bool ret_b = true;
    edit = 0;
    s_sr = string.Empty;
    if (ret_b = z_n.prog_word_b(ref org_sr, "}")) {
      ret_b = z_n.edit_b(ref s_sr, (!lower_bi ? org_sr : org_sr.ToLower()));
    }
    edit_s = s_sr;
    return ret_b;
  }

  /// <summary>
  /// Reads a later operand, which must start with '{'. When reading fails and cmd2_s is not in
  /// z_n.COMMAND_SX, the error becomes 'COMMAND[...] is not found'; an unknown command name is
  /// therefore reported when the interpreter looks for an operand that is not there.
  /// </summary>
  bool prog_edit2_b(ref string s_sr, ref string org_sr) {
    bool ret_b = true;
    edit = 0;
    s_sr = string.Empty;
    if (!(ret_b = z_n.prog_left_b("{"))) {
      z_n.err_s = "'{' is not found [" + cmd_s + "]";
    }
    else if (ret_b = z_n.prog_word_b(ref org_sr, "}")) {
      ret_b = z_n.edit_b(ref s_sr, org_sr);
    }
    edit_s = s_sr;
    if (!ret_b && -1 == Array.IndexOf(z_n.COMMAND_SX, cmd2_s)) {
      z_n.err_s = "COMMAND[" + cmd_s + "] is not found";
    }
    return ret_b;
  }

  /// <summary>
  /// Splits a comma list of data names (line breaks removed) into name_sxr and puts each name's SQL
  /// literal from z_n.sql_data_s into data_ar at the same index. It stops at the first unknown name
  /// with z_n.err_s set. The names keep their surrounding spaces in name_sxr; only the lookup trims
  /// them.
  /// </summary>
  bool split_data_b(ref string[] name_sxr, ArrayList data_ar, string s_si) {
    data_l idata_n = new data_l();
    string s_s = string.Empty;

    name_sxr = s_si.Replace(Environment.NewLine, string.Empty).Split(new char[] { ',' });
    data_ar.Clear();
    for (int ix = 0; ix < name_sxr.Length; ix++) {
      if (!z_n.program_n.find_name_b(ref idata_n, ref s_s, name_sxr[ix].Trim())) {
        z_n.err_s = "NAME [" + name_sxr[ix].Trim() + "] is not found"; return false;
      }
      data_ar.Add(z_n.sql_data_s(idata_n, string.Empty));
    }
    return true;
  }

  /// <summary>
  /// Joins name/value pairs as name+pat_si+value, with sep1_si before the first pair and sep2_si
  /// before the later ones. Example: (' WHERE ', ' AND ', [A,B], '=', [1,2]) gives ' WHERE A=1 AND
  /// B=2', with the names passed through dot_string_s. data_ai needs at least as many entries as
  /// there are names.
  /// </summary>
  string sql_data_s(string sep1_si, string sep2_si, string[] name_sxi, string pat_si, ArrayList data_ai) {
    string ret_s = string.Empty;
    for (int ix = 0; ix < name_sxi.Length; ix++) {
      ret_s += (0 != ix ? sep2_si : sep1_si) + z_n.dot_string_s(name_sxi[ix]) + pat_si + data_ai[ix];
    }
    return ret_s;
  }

  /// <summary>
  /// Same join with names only; ('', ',', [A,B]) gives 'A,B' for a SELECT list.
  /// </summary>
  string sql_data_s(string sep1_si, string sep2_si, string[] name_sxi) {
    string ret_s = string.Empty;
    for (int ix = 0; ix < name_sxi.Length; ix++) {
      ret_s += (0 != ix ? sep2_si : sep1_si) + z_n.dot_string_s(name_sxi[ix]);
    }
    return ret_s;
  }

  /// <summary>
  /// Tests whether edit_s continues with s_si at the edit cursor; z_n.equal_left_b receives the
  /// cursor by ref.
  /// </summary>
  public bool edit_left_b(string s_si) {
    return z_n.equal_left_b(ref edit, s_si, edit_s);
  }

  /// <summary>
  /// Reads the next word of the current operand, up to any character of s_si, into s_sr and puts
  /// the stopping character in edit_c. A '}' is appended to edit_s, so the end of the operand
  /// always stops a read.
  /// </summary>
  bool edit_word_b(ref string s_sr, string s_si) {
    return z_n.word_b(ref s_sr, ref edit, ref edit_c, edit_s + "}", s_si, 1);
  }

  bool set_data_b(ref string s_sr, ref char c_cr, string s_si) {
    return z_n.program_n.set_data_b(ref s_sr, ref c_cr, s_si);
  }

  /// <summary>
  /// Resolves a target name to an item and its kind, trying in order: _COUNTER, names known to
  /// find_name_b, new W work items, then names prefixed with '#', '%' and '!'. Otherwise it returns
  /// false with z_n.err_s set. An empty name goes straight to the not-found error.
  /// </summary>
  bool set_name_b(ref data_l data_nr, ref string kind_sr, string s_si) {
    if (string.Empty == s_si) {
    } 
    else if ("_COUNTER" == s_si) {
      // _COUNTER is common_a[0]. Setting sw_counter_b makes the command loop reread the counter
      // from that item's value at the next label_1.
      sw_counter_b = true;
      data_nr = (data_l)z_n.common_a[0];
      kind_sr = "WORK";
      return true;
    }
    else if (z_n.program_n.find_name_b(ref data_nr, ref kind_sr, s_si)) {
      return true;
    }
    else if (char.ToUpper(s_si[0]) == 'W') {
      z_n.program_n.work_a.Add(new data_l(s_si, z_n));
      data_nr = (data_l)(z_n.program_n.work_a[z_n.program_n.work_a.Count - 1]);
      if (s_si.Length > 1) {
        if ('0' <= s_si[1] && '9' >= s_si[1]) {
          int length_i = 2;
          // Advances past the run of digits that starts at index 1; the Substring below takes
          // exactly those digits.
          for (; s_si.Length > length_i && ('0' <= s_si[length_i] && '9' >= s_si[length_i]); length_i++) {
          }
          data_nr.length2 = Convert.ToInt32(s_si.Substring(1, length_i - 1));
          data_nr.type1_s = "-";
        }
        else if (z_n.equal_b(s_si[1], 'E', 'F')) {
          data_nr.type1_s = string.Empty + s_si[1];
        }
        else if ('C' != s_si[1]) {
          data_nr.type1_s = "!";
        }
      }
      kind_sr = "WORK";
      return true;
    }
    else if (s_si.Length >= 2) {
      // '#name' is a common item fetched or created by common_set_data_n; it is refused in time
      // jobs ('T') unless running as CGI.
      if (s_si.StartsWith("#")) {
        if ('T' == z_n.program_c && 0 == z_n.sw_cgi) {
          z_n.err_s = "TIME JOB Data name \"" + s_si + "\" is not right(#...)"; return false;
        }
        data_nr = z_n.common_set_data_n(s_si.Substring(1), string.Empty); kind_sr = "COMMON"; return true;
      }
      else if (s_si.StartsWith("%")) {
        // '%name' is looked up, or added, in z_n.sw_a.
        z_n.get_name_add_b(ref data_nr, z_n.sw_a, s_si.Substring(1)); kind_sr = "SW"; return true;
      }
      else if (s_si.StartsWith("!")) {
        if ('T' == z_n.program_c) {
          z_n.err_s = "TIME JOB Data name [" + s_si + "] no good"; return false;
        }
        else if (z_n.program_n.now_kind_s.StartsWith("STOP")) {
          z_n.err_s = "STOP_... Data name [" + s_si + "] no good"; return false;
        }
        data_nr = (data_l)z_n.common_a[1]; data_nr.name_s = s_si; kind_sr = "KEEP"; return true;
      }
      else if (s_si.StartsWith("@")) {
        z_n.err_s = "Data name SET [" + s_si + "] no good"; return false;
      }
    }
    z_n.err_s = "Data name \"" + s_si + "\" is not found"; 
    return false;
  }

// SectionからのCall無し、？専用
  public int section() {
    // Kind '?' also makes the cleanup at label_46 clear z_n.receive_sw_s.
    return section("?", (data_l)z_n.program_n.now_a[z_n.program_n.now_cnt]);
  }

  /// <summary>
  /// Interprets the script of data_ni and returns 0 on a normal end or 1 after an error; a bad
  /// LINK_SET name returns 9. kind_si selects the script: CLICK and INPUT use their own text, and
  /// any other kind uses section1_s+section2_s. Commands are read from z_n.prog_s, the
  /// counter-expanded copy of the text, with z_n.prog as the read position. Control moves between
  /// labels: label_0 finishes a command, label_1 reads the next one, label_36 handles soft
  /// failures, label_40 to label_44 abort or flag errors, and label_45/46 clean up.
  /// </summary>
  public int section(string kind_si, data_l data_ni) {
    ArrayList tag_a = new ArrayList();
    ArrayList tag_prog_a = new ArrayList();
    ArrayList sql_now_a = new ArrayList();
    ArrayList sql_column_type_a = new ArrayList();
    ArrayList file_a = new ArrayList();
    char[] c_cx = new char[] { ' ', ' ' };
    char c_c = ' ';
    bool sw_tag_a_b = false;
    bool sw_password64_b = false;
    bool sw_not_b = false;
    int ret_i = 0;
    int array_i = 0;
    int work_i = 0;
    int compute_i = 0;
    int form_length_i = 0;
    int reserv_i = 0;
    int quote_i = 0;
    int found_i = 0;
    int sql_i = 0;
    int column_i = 0;
    int sw_set_err_i = 0;
    int c_i = 0;
    int next_i = 0;
    int read_ret_i = 0;
    int skip_mode_i = NOT_SKIP_NORMAL;
    string column_names_s = string.Empty;
    string z_values_s = string.Empty;
    string source_s = string.Empty;
    string err_save_s = string.Empty;
    string file_s = string.Empty;
    string path_s = string.Empty;
    string value_s = string.Empty;
    string name_s = string.Empty;
    string tag_cmd_s = string.Empty;
    string work_s = string.Empty;
    string insert_s = string.Empty;
    string select_sep_s = string.Empty;
    string attr_s = string.Empty;
    string base_s = string.Empty;
    string[] columns_sx;

    // Clears operand slots 1 to 6, so raw text from a previous run is not copied into text_sx.
    for (int ix = 1; ix < 7; ix++) {
      z_n.program_n.text_sx[ix] = string.Empty;
      z_n.program_n.opt_org_sx[ix] = string.Empty;
    }
    z_n.prog = 0;
    prog_cmd = 0;
    if ("CLICK" == kind_si) {
      source_s = data_ni.click_s;
    }
    else if ("INPUT" == kind_si) {
      source_s = data_ni.input_s;
    }
    else {
      source_s = data_ni.section1_s + data_ni.section2_s;
    }
    // An empty script is a normal end.
    if (string.Empty == source_s) {
      goto label_45;
    }
    // The counter starts at 1 and its common item holds '1'. sw_counter_b stays true, so the first
    // pass through label_1 rereads that value.
    counter = 1;
    sw_counter_b = true;
    ((data_l)z_n.common_a[0]).data_s = "1";
    goto label_2;
  label_0:
    skip_mode_i = SKIP_NORMAL;
  label_1:
    if (!sw_counter_b) {
      goto label_2x;
    }
    sw_counter_b = false;
    // A _COUNTER value that to_int_b cannot convert resets the counter to 1.
    if (!z_n.to_int_b(ref counter, ((data_l)z_n.common_a[0]).data_s, '+')) {
      counter = 1;
    }
  label_2:
    counter_len_0 = (string.Empty + counter).Length;
    counter_len_m = (string.Empty + (counter - 1)).Length;
    counter_len_p = (string.Empty + (counter + 1)).Length;
    if (0 != z_n.prog) {
      // When a replaced number changes length, z_n.prog, an offset into the old expanded text, is
      // mapped onto the new text by walking the raw source. work_i counts old expanded characters
      // and compute_i new ones, and each $$, $- or $+ adds its old and its new length. Example:
      // source 'A$$B', counter 9 to 10, prog 3 (after B in 'A9B') becomes 4 (after B in 'A10B').
      // Tag offsets are rebuilt as well.
      if (counter_len_0 != counter_len_old_0 || counter_len_m != counter_len_old_m || counter_len_p != counter_len_old_p) {
        array_i = 0;
        work_i = 0;
        compute_i = 0;
        while (work_i < z_n.prog) {
          if ('$' == source_s[array_i] && (array_i + 1) < source_s.Length) {
            if ('$' == source_s[array_i + 1]) {
              array_i++; work_i += counter_len_old_0 - 1; compute_i += counter_len_0 - 1;
            }
            else if ('-' == source_s[array_i + 1]) {
              array_i++; work_i += counter_len_old_m - 1; compute_i += counter_len_m - 1;
            }
            else if ('+' == source_s[array_i + 1]) {
              array_i++; work_i += counter_len_old_p - 1; compute_i += counter_len_p - 1;
            }
          }
          array_i++; work_i++; compute_i++;
        }
        z_n.prog = compute_i;
        sw_tag_a_b = false;
      }
    }
    // Replaces $$ with the counter, $- with counter-1 and $+ with counter+1.
    z_n.prog_s = source_s.Replace("$$", (string.Empty + counter)).Replace("$-", (string.Empty + (counter - 1))).Replace("$+", (string.Empty + (counter + 1)));
    counter_len_old_0 = counter_len_0;
    counter_len_old_m = counter_len_m;
    counter_len_old_p = counter_len_p;
  label_2x: 
    if (!sw_tag_a_b) {
      array_i = z_n.prog;
      tag_a.Clear();
      tag_prog_a.Clear();
      z_n.prog = 0;
      while (z_n.prog_word_b(ref cmd_s, "{}:;*")) {
        if (':' == z_n.prog_c) {
          if (string.Empty != cmd_s) {
            tag_a.Add(cmd_s.ToUpper());
            tag_prog_a.Add(z_n.prog);
          }
          else {
            z_n.err_s = "TAG is null"; goto label_40;
          }
        }
        if ('{' == z_n.prog_c) {
          z_n.prog_word_b(ref cmd_s, "}");
        }
      }
      z_n.err_s = string.Empty;
      sw_tag_a_b = true;
      z_n.prog = array_i;
    }
    prog_cmd = z_n.prog;
    // Reads the next command name up to '{', ':', ';' or '*'. A failed read that leaves an empty
    // or newline word is the end of the script; any other leftover text falls through to the
    // COMMAND error after the dispatch block.
    if (!z_n.prog_word_b(ref cmd_s, "{:;*")) {
      if (z_n.equal_b(cmd_s, string.Empty, Environment.NewLine)) {
        goto label_45;
      }
    }
    else {
      cmd_s = cmd_s.ToUpper();
      // ':' ends a tag and '*' is passed over; both just continue with the next word.
      if (z_n.equal_b(z_n.prog_c, ':', '*')) {
        goto label_1;
      }
      else if (';' == z_n.prog_c) {
        // A ';' directly after an IF-type command is refused; otherwise ';' ends any skipping.
        if (z_n.equal_b(skip_mode_i, NOT_SKIP_IF, SKIP_IF)) {
          z_n.err_s = "IF...{...}; SEMICOLON is found "; goto label_40;
        }
        skip_mode_i = NOT_SKIP_NORMAL;
      }
      // A word ended by ';' must be blank; a non-blank one becomes the error text.
      if ('{' != z_n.prog_c) {
        if (z_n.equal_b(cmd_s, string.Empty, "\n")) {
          goto label_1;
        }
        z_n.err_s = cmd_s; goto label_40;
      }
      if (string.Empty == cmd_s) {
        z_n.err_s = "COMMAND IS SPACE {" + z_n.prog_s.Substring(z_n.prog); goto label_40;
      }
      // The IF result takes effect here, when the next command starts: a true IF lets this command
      // run, and a false one makes it the first skipped command.
      if (NOT_SKIP_IF == skip_mode_i) {
        skip_mode_i = NOT_SKIP_NORMAL;
      }
      else if (SKIP_IF == skip_mode_i) {
        skip_mode_i = SKIP_NORMAL;
      }
      // When the previous command left sw_text_b set, its raw operands go to text_sx before
      // opt_org_sx is overwritten below.
      if (z_n.program_n.sw_text_b) {
        for (int ix = 1; ix < 7; ix++) {
          z_n.program_n.text_sx[ix] = z_n.program_n.opt_org_sx[ix];
        }
      }
      // The first operand is parsed even while skipping, to move past it; a parse error aborts
      // only when the command would run.
      if (!prog_edit1_b(ref opt1_s, ref z_n.program_n.opt_org_sx[1], z_n.equal_b(cmd_s, "HEAD", "BODY")) && NOT_SKIP_NORMAL == skip_mode_i) {
        goto label_40;
      }
      if (NOT_SKIP_NORMAL == skip_mode_i) {
        z_n.trace_v(0, cmd_s + "{" + opt1_s + "}");
      }
      // DBO_, LOGIN_ and OUT_ prefixes choose the SQL user and need menu_check_b approval.
      // Unprefixed commands use z_n.inp_out_s and skip that check.
      if (4 < cmd_s.Length && cmd_s.StartsWith("DBO_")) {
        usr_s = "DBO"; cmd2_s = cmd_s.Substring(4);
      }
      else if (6 < cmd_s.Length && cmd_s.StartsWith("LOGIN_")) {
        usr_s = "LOGIN"; cmd2_s = cmd_s.Substring(6);
      }
      else if (4 < cmd_s.Length && cmd_s.StartsWith("OUT_")) {
        usr_s = "OUT"; cmd2_s = cmd_s.Substring(4);
      }
      else {
        cmd2_s = cmd_s; usr_s = z_n.inp_out_s; goto label_4;
      }
      if (!z_n.menu_check_b(cmd_s + "{", 0)) {
        goto label_40;
      }
    label_4:
      if (cmd2_s.StartsWith("REPLACE")) {
        z_n.program_n.o_o_s = ((!("P" == z_n.db_s) ? "O" : opt1_s) + ".");
      }
      if (string.Empty == cmd2_s) {
        z_n.err_s = "COMMAND IS SPACE " + z_n.prog_s.Substring(z_n.prog); goto label_40;
      }
      z_n.program_n.sw_text_b = true;
      // First stage: commands with one operand. A command not matched here reads operand 2 and is
      // tried in the next switch, and so on up to six operands.
      switch (cmd2_s) {
      // SET{name=value,name+=value+value,...} assigns each value to a data item or a reserved
      // name. Only the first failed item assignment is recorded, the other assignments still run,
      // and that result is returned when '}' is reached.
      case "SET":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        sw_set_err_i = z_n.SW_OFF;
        err_save_s = string.Empty;
        if (!edit_word_b(ref name_s, "+=")) {
          goto label_40;
        }
        while (true) {
          attr_s = string.Empty;
          // Reserved names skip the data lookup. Other names may carry an attribute after an '@'
          // beyond the first character (for example W1@LENGTH2), which sets that attribute of the
          // item instead of its value.
          if (-1 == (reserv_i = Array.IndexOf(RESERV_SX, name_s.ToUpper()))) {
            if (-1 != (reserv_i = Array.IndexOf(RESERV2_SX, name_s.ToUpper()))) {
              if ('F' == z_n.program_c) {
                goto label_7;
              }
              goto label_28;
            }
            if (string.Empty != name_s && -1 != (array_i = name_s.IndexOf('@', 1))) {
              attr_s = name_s.Substring(array_i);
              base_s = name_s.Substring(0, array_i);
            }
            else {
              base_s = name_s;
            }
            if ("_DATA" == base_s) {
              w_data_n = data_ni; w_kind_s = z_n.program_n.now_kind_s;
            }
            else if (!set_name_b(ref w_data_n, ref w_kind_s, base_s)) {
              goto label_40;
            }
            // A plain value for a DATA-kind item is allowed only with program_s 'NOT', in the
            // DATA, START, SQL or STOP... kinds, or with kind_si COLOR; attributes are always
            // allowed.
            if ("NOT" != z_n.program_n.program_s && "DATA" == w_kind_s && "DATA" != z_n.program_n.now_kind_s && "START" != z_n.program_n.now_kind_s && "SQL" != z_n.program_n.now_kind_s && !z_n.program_n.now_kind_s.StartsWith("STOP") && "COLOR" != kind_si && string.Empty == attr_s) {
              z_n.err_s = "\"" + w_data_n.name_s + "\" is not right(SET{...=)"; goto label_40;
            }
            name_s = w_data_n.name_s;
          }
        label_7:
          tag_cmd_s = string.Empty;
          // 'name+=' starts from the item's current value, and '=' must follow the '+'.
          if ('+' == edit_c) {
            if (!edit_left_b("=")) {
              goto label_40;
            }
            tag_cmd_s = w_data_n.data_s;
          }
          else {
            tag_cmd_s = string.Empty;
          }
          // Values joined by '+' are concatenated. The last piece stays in value_s, apart from
          // tag_cmd_s, because the _FIND_* names use it as the search argument and the text before
          // it as the text searched.
          while (true) {
            if (!edit_word_b(ref value_s, "+,}")) {
              goto label_40;
            }
            if (!set_data_b(ref value_s, ref c_cx[0], value_s)) {
              goto label_40;
            }
            if ('+' != edit_c) {
              break;
            }
            tag_cmd_s += value_s;
          }
          switch (name_s.ToUpper()) {
          case "_JOB_PERMISSION":
            if (!z_n.menu_check_b("_JOB_PERMISSIN", 1)) {
              goto label_40;
            }
            // job_permission_s goes back to its default at label_46, so this setting lasts only
            // for the rest of this section call.
            work_s = z_n.program_n.job_permission_s = value_s;
            goto label_8;
          case "_SQL_PERMISSION":
            if (!z_n.menu_check_b("_SQL_PERMISSIN", 1)) {
              goto label_40;
            }
            work_s = z_n.program_n.sql_permission_s = value_s;
            goto label_8;
          case "_UPPER":
            work_s = z_n.program_n.upper_s = tag_cmd_s.ToUpper() + value_s.ToUpper();
            goto label_8;
          case "_LOWER":
            work_s = z_n.program_n.lower_s = tag_cmd_s.ToLower() + value_s.ToLower();
            goto label_8;
          case "_PERSON":
            work_s = z_n.person_s = value_s;
            goto label_8;
          case "_PASSWORD":
            // _PASSWORD is computed only after a successful _PASSWORD64_CHECK in the same call, or
            // for two fixed job codes; otherwise it is cleared.
            if (sw_password64_b || z_n.equal_b(z_n.job_s, "ZZZZ010121", "ZZZZ010124")) {
              work_s = z_n.password_s = password_l.pwd_s(tag_cmd_s, z_n.setup_s, value_s);
            }
            else {
              work_s = z_n.password_s = string.Empty;
            }
            goto label_8;
          case "_LANG_SYSTEM":
            work_s = z_n.lang_system_s = tag_cmd_s + value_s;
            goto label_8;
          case "_FIND_CHAR":
            // Gives the 1-based position of the first character of the text that appears in the
            // character set value_s, or 0 if none does. Example: text 'abc' with set 'cb' gives 2.
            for (array_i = 0; tag_cmd_s.Length > array_i; array_i++) {
              for (work_i = 0; value_s.Length > work_i; work_i++) {
                if (tag_cmd_s[array_i] == value_s[work_i]) {
                  break;
                }
              }
              if (value_s.Length > work_i) {
                break;
              }
            }
            if (tag_cmd_s.Length == array_i) {
              array_i = -1;
            }
            work_s = z_n.program_n.find_char_s = (array_i + 1).ToString();
            goto label_8;
          case "_FIND_CHAR_NOT":
            // Position of the first character not in the set: 'aab' with set 'a' gives 3, and a
            // text made only of set characters gives 0.
            for (array_i = 0; tag_cmd_s.Length > array_i; array_i++) {
              for (work_i = 0; value_s.Length > work_i; work_i++) {
                if (tag_cmd_s[array_i] == value_s[work_i]) {
                  break;
                }
              }
              if (value_s.Length == work_i) {
                break;
              }
            }
            if (tag_cmd_s.Length == array_i) {
              array_i = -1;
            }
            work_s = z_n.program_n.find_char_not_s = (array_i + 1).ToString();
            goto label_8;
          case "_FIND_CHAR_LAST":
            // Same search from the end. When nothing matches, the loop leaves -1, which gives 0.
            // 'abcb' with set 'b' gives 4.
            for (array_i = tag_cmd_s.Length - 1; 0 <= array_i; array_i--) {
              for (work_i = 0; value_s.Length > work_i; work_i++) {
                if (tag_cmd_s[array_i] == value_s[work_i]) {
                  break;
                }
              }
              if (value_s.Length > work_i) {
                break;
              }
            }
            work_s = z_n.program_n.find_char_last_s = (array_i + 1).ToString();
            goto label_8;
          case "_FIND_CHAR_LAST_NOT":
            // Position of the last character not in the set: 'abcc' with set 'c' gives 2.
            for (array_i = tag_cmd_s.Length - 1; 0 <= array_i; array_i--) {
              for (work_i = 0; value_s.Length > work_i; work_i++) {
                if (tag_cmd_s[array_i] == value_s[work_i]) {
                  break;
                }
              }
              if (value_s.Length == work_i) {
                break;
              }
            }
            work_s = z_n.program_n.find_char_last_not_s = (array_i + 1).ToString();
            goto label_8;
          case "_FIND_STRING":
            // 1-based IndexOf; 0 when not found or when either string is empty.
            work_s = z_n.program_n.find_string_s = (string.Empty == value_s || string.Empty == tag_cmd_s ? 0 : tag_cmd_s.IndexOf(value_s) + 1).ToString();
            goto label_8;
          case "_FIND_STRING_NOT":
            // Passes over whole leading repeats of value_s and gives the 1-based position after
            // them. 'ababx' with 'ab' matches at 0 and 2 and gives 5. 'abab' is consumed entirely
            // and gives 0. An empty value, or one longer than the text, gives 1; an empty text
            // gives 0.
            if (string.Empty == tag_cmd_s) {
              array_i = -1;
            }
            else if (string.Empty == value_s || value_s.Length > tag_cmd_s.Length) {
              array_i = 0;
            }
            else {
              for (work_i = tag_cmd_s.Length - value_s.Length + 1, array_i = 0; work_i > array_i; ) {
                if (tag_cmd_s.Substring(array_i, value_s.Length) != value_s) {
                  break;
                }
                array_i += value_s.Length;
              }
              if (tag_cmd_s.Length == array_i) {
                array_i = -1;
              }
              else if (tag_cmd_s.Length < array_i) {
                array_i -= value_s.Length;
              }
            }
            work_s = z_n.program_n.find_string_not_s = (array_i + 1).ToString();
            goto label_8;
          case "_FIND_STRING_LAST":
            work_s = z_n.program_n.find_string_last_s = (string.Empty == value_s || string.Empty == tag_cmd_s ? 0 : tag_cmd_s.LastIndexOf(value_s) + 1).ToString();
            goto label_8;
          case "_FIND_STRING_LAST_NOT":
            // Steps back over trailing repeats of value_s from the end of the text. 'abab' with
            // 'ab' is consumed entirely and gives 0, and 'abcc' with 'c' stops at index 1 and
            // gives 2. An empty value gives the text length, a value longer than the text gives 1,
            // and an empty text gives 0.
            if (string.Empty == value_s) {
              array_i = tag_cmd_s.Length - 1;
            }
            else if (value_s.Length > tag_cmd_s.Length) {
              array_i = 0;
            }
            else {
              for (array_i = tag_cmd_s.Length - value_s.Length; 0 <= array_i; ) {
                if (tag_cmd_s.Substring(array_i, value_s.Length) != value_s) {
                  break;
                }
                array_i -= value_s.Length;
              }
              if (array_i + value_s.Length == 0) {
                array_i = -1;
              }
              else if (0 > array_i) {
                array_i = 0;
              }
            }
            work_s = z_n.program_n.find_string_last_not_s = (string.Empty == tag_cmd_s ? 0 : array_i + 1).ToString();
            goto label_8;
          default:
            break;
          }
          // For all other names the joined text is the value.
          tag_cmd_s = tag_cmd_s + value_s;
          if (-1 == reserv_i) {
            if (string.Empty == attr_s) {
              // Ordinary data item: a failed store is recorded once and the remaining assignments
              // continue.
              if (0 != w_data_set_i(tag_cmd_s) && z_n.SW_OFF == sw_set_err_i) {
                sw_set_err_i = z_n.SW_ERROR;
                err_save_s = z_n.err_s;
              }
              goto label_9;
            }
            work_s = tag_cmd_s;
            switch (attr_s.ToUpper()) {
            case "@MARK2":
              // @MARK2 accepts '', ' ', '/', '!' or 'O' and is refused for items whose mark2_c is
              // 'N'; an empty value is stored as ' '.
              if (w_data_n.mark2_c == 'N' || !z_n.equal_b(tag_cmd_s, string.Empty, " ", "/", "!", "O")) {
                z_n.err_s = "SET{..@MARK2='" + tag_cmd_s + "' is not right"; goto label_40;
              }
              work_s = (string.Empty != tag_cmd_s ? tag_cmd_s : " "); w_data_n.mark2_c = work_s[0];
              goto label_8;
            case "@MARK3":
              // @MARK3 takes one comparison operator and @MARK4 takes 'G'; for both, ' ' is stored
              // as an empty string.
              if (!z_n.equal_b(tag_cmd_s, string.Empty, " ", "=", "<", ">", "<=", ">=", "<>")) {
                z_n.err_s = "SET{..@MARK3='" + tag_cmd_s + "'  is not right"; goto label_40;
              }
              work_s = (" " != tag_cmd_s ? tag_cmd_s : string.Empty); w_data_n.mark3_s = work_s;
              goto label_8;
            case "@MARK4":
              if (!z_n.equal_b(tag_cmd_s, string.Empty, " ", "G")) {
                z_n.err_s = "SET{..@MARK4='" + tag_cmd_s + "'  is not right"; goto label_40;
              }
              work_s = (" " != tag_cmd_s ? tag_cmd_s : string.Empty); w_data_n.mark4_s = work_s;
              goto label_8;
            case "@TYPE1":
              work_s = (string.Empty != tag_cmd_s ? tag_cmd_s : " "); w_data_n.type1_s = work_s;
              goto label_8;
            case "@TYPE2":
              work_s = (string.Empty != tag_cmd_s ? tag_cmd_s : " ");
              // For signed numeric items (type1 '+' or '-'), @TYPE2 can only move within ' '/'Z'
              // or within 'C'/'E'. Other items take one of ' ILK*X'.
              if (z_n.find_char_b(w_data_n.type1_s[0], "+-")) {
                if (!(z_n.find_char_b(w_data_n.type2_c, " Z") && z_n.find_char_b(work_s[0], " Z") || z_n.find_char_b(w_data_n.type2_c, "CE") && z_n.find_char_b(work_s[0], "CE"))) {
                  z_n.err_s = "SET{..@TYPE2='" + work_s + "'  is not right"; 
                  goto label_40;
                }
              }
              else if (!z_n.find_char_b(work_s[0], " ILK*X")) {
                z_n.err_s = "SET{..@TYPE2='" + work_s + "'  is not right"; 
                goto label_40;
              }
              w_data_n.type2_c = work_s[0]; 
              goto label_8;
            case "@LENGTH0":
              // @LENGTH0 and @LENGTH1 apply only to W items; @LENGTH2 is refused for signed
              // numeric items.
              if (!w_data_n.name_s.StartsWith("W")) {
                z_n.err_s = "\"" + w_data_n.name_s + "@LENGTH0\" is not right(W...)"; goto label_40;
              }
              else if (!z_n.to_int_b(ref w_data_n.length0, tag_cmd_s, '+')) {
                goto label_40;
              }
              goto label_8;
            case "@LENGTH1":
              if (!w_data_n.name_s.StartsWith("W")) {
                z_n.err_s = "\"" + w_data_n.name_s + "@LENGTH1\"  is not right(W...)"; goto label_40;
              }
              else if (!z_n.to_int_b(ref w_data_n.length1, tag_cmd_s, '+')) {
                goto label_40;
              }
              goto label_8;
            case "@LENGTH2":
              if (z_n.equal_b(w_data_n.type1_s, "+", "-")) {
                z_n.err_s = "\"" + w_data_n.name_s + "@LENGTH2\"  is not right(TYPE1!='+','-')"; goto label_40;
              }
              else if (!z_n.to_int_b(ref w_data_n.length2, tag_cmd_s, '+')) {
                goto label_40;
              }
              goto label_8;
            // @COLOR is accepted and has no effect.
            case "@COLOR":
              goto label_8;
            case "@WHERE":
              w_data_n.where_s = tag_cmd_s;
              goto label_8;
            case "@SELECT":
              w_data_n.select_s = tag_cmd_s;
              goto label_8;
            }
            z_n.err_s = "\".." + attr_s + "\" is not right";
            goto label_40;
          }
          // Reserved names that use the joined text. Each stores a derived value in z_n or
          // program_n and copies it to work_s for the trace.
          switch (name_s.ToUpper()) {
          case "_ARG":
            z_n.program_n.arg_s = work_s = z_n.arg_set_s(tag_cmd_s);
            break;
          case "_CODE":
            // Gives kind_code of the first character, or '1' for an empty value.
            z_n.program_n.code_s = work_s = ((string.Empty != tag_cmd_s ? string.Empty + z_n.kind_code(tag_cmd_s[0]) : "1"));
            break;
          case "_CODE39":
            z_n.program_n.code39_s = work_s = z_n.code39_s(tag_cmd_s);
            break;
          case "_DIGIT11":
            z_n.program_n.digit11_s = work_s = z_n.digit11_s(tag_cmd_s);
            break;
          case "_DATE":
            z_n.program_n.date_s = work_s = z_n.date_good_s(tag_cmd_s, 0);
            break;
          case "_DATETIME":
            z_n.program_n.datetime_s = work_s = z_n.datetime_edit_s(tag_cmd_s, 2);
            break;
          case "_DATE_GOOD":
            z_n.program_n.date_good_s = work_s = z_n.date_good_s(tag_cmd_s, 0);
            break;
          case "_DATETIME_GOOD":
            z_n.program_n.datetime_good_s = work_s = z_n.datetime_good_s(tag_cmd_s);
            break;
          case "_DB_SOFT":
            work_s = tag_cmd_s;
            z_n.set_db_soft_v(work_s);
            break;
          case "_ENVIRONMENT":
            z_n.program_n.environment_s = work_s = Environment.GetEnvironmentVariable(tag_cmd_s);
            break;
          case "_EDIT":
            if (!z_n.edit_b(ref work_s, tag_cmd_s)) {
              goto label_40;
            }
            z_n.program_n.edit_s = work_s;
            break;
          case "_EDIT_ERROR":
            z_n.edit_b(ref work_s, tag_cmd_s); 
            z_n.program_n.edit_error_s = work_s;
            break;
          case "_ESC":
            z_n.program_n.sw_esc_b = ("1" == tag_cmd_s ? true : false);
            work_s = tag_cmd_s;
            break;
          case "_FULL_SIZE":
            z_n.program_n.full_size_s = work_s = z_n.full_size_s(tag_cmd_s);
            break;
          case "_RETURN_SQL":
            z_n.sw_return_sql = ("1" == tag_cmd_s ? 1 : 0);
            work_s = tag_cmd_s;
            break;
          case "_HAVING":
            tag_cmd_s = tag_cmd_s.Trim();
            // Adds the HAVING keyword unless the text already starts with it, so 'SUM(A)>0'
            // becomes 'HAVING SUM(A)>0'.
            z_n.program_n.having_s = work_s = (string.Empty != tag_cmd_s && !tag_cmd_s.StartsWith("HAVING ") ? "HAVING " : string.Empty) + tag_cmd_s;
            break;
          case "_INSTANCE":
            work_s = z_n.instance_s = tag_cmd_s; 
            // A new instance commits and closes the current SQL connection.
            z_n.sql_n.sql_close_v(z_n.COMMIT, 0);
            break;
          case "_JAN":
            z_n.program_n.jan_s = work_s = z_n.jan_s(tag_cmd_s);
            break;
          case "_JOB":
            // Only menu ('M') and file ('F') programs may change the job; the title bar is
            // refreshed afterwards.
            if (z_n.equal_b(z_n.program_c, 'M', 'F')) {
              work_s = z_n.job_s = tag_cmd_s; z_n.title_bar_v();
            }
            else {
              z_n.err_s = "_JOB is not right(NOT Menu,File)"; goto label_40;
            }
            break;
          case "_NEXT":
            z_n.program_n.next_s = work_s = z_n.next_s(tag_cmd_s);
            break;
          case "_LOGIN_ID":
            work_s = z_n.program_n.login_id_s = tag_cmd_s;
            break;
          case "_LOGIN_PASSWORD":
            work_s = z_n.program_n.login_password_s = tag_cmd_s;
            break;
          case "_PASSWORD_LINK":
            // The three _PASSWORD_* settings are stored only in setup mode (sw_setup 1); otherwise
            // nothing is stored and the trace shows an empty value.
            if (z_n.sw_setup == 1) {
              work_s = z_n.password_link_s = password_l.pwddb_s(tag_cmd_s, name_s, z_n, "IN");
            }
            else {
              work_s = string.Empty;
            }
            break;
          case "_PASSWORD_REAL":
            if (z_n.sw_setup == 1) {
              work_s = z_n.password_real_s = password_l.pwddb_s(tag_cmd_s, name_s, z_n, "IN");
            }
            else {
              work_s = string.Empty;
            }
            break;
          case "_PASSWORD_TEST":
            if (z_n.sw_setup == 1) {
              work_s = z_n.password_test_s = password_l.pwddb_s(tag_cmd_s, name_s, z_n, "IN");
            }
            else {
              work_s = string.Empty;
            }
            break;
          case "_PASSWORD64_CHECK":
            // Without setup mode or a value, the check result is 'NG'. An 'OK' result makes
            // _PASSWORD usable for the rest of this call.
            work_s = z_n.password64_check_s = (z_n.sw_setup != 1 || !(string.Empty != tag_cmd_s) ? "NG" : password_l.pwd64_s(tag_cmd_s, z_n));
            if ("OK" == z_n.password64_check_s) {
              sw_password64_b = true;
            }
            break;
          case "_REAL_TEST":
            // 'ALTER' flips test_s between REAL and TEST for one fixed job code and reinitialises
            // through init_fix_b. For the listed job prefixes, setup mode or permission 'ZZZZ',
            // real_test_s becomes TEST, or REAL only when test_s is already REAL. label_46 resets
            // real_test_s to test_s when the call ends.
            if ("ALTER" == tag_cmd_s) {
              if ("ZZZZ010220" == z_n.job_s) {
                if ("REAL" == z_n.test_s) {
                  work_s = z_n.real_test_s = z_n.test_s = "TEST";
                }
                else {
                  work_s = z_n.real_test_s = z_n.test_s = "REAL";
                }
                z_n.init_fix_b();
              }
            }
            else if (z_n.job_s.StartsWith("ZZZZ01") || z_n.job_s.StartsWith("ZZZZ99") || 1 == z_n.sw_setup || "ZZZZ" == z_n.menu_permission_s) {
              if ("REAL" == tag_cmd_s) {
                if ("REAL" == z_n.test_s) {
                  work_s = z_n.real_test_s = "REAL";
                }
              } 
              else {
                work_s = z_n.real_test_s = "TEST";
              }
            }
            break;
          case "_SETUP":
            if (1 == z_n.sw_setup) {
              work_s = z_n.setup_s = tag_cmd_s;
            }
            break;
          case "_SQL_LIMIT":
            // The limit waits in sql_limit_org. The next SQL1, SQL2, SQL_FILE or SQL_FILE2 uses it
            // and resets it to 0.
            z_n.to_int_b(ref z_n.program_n.sql_limit_org, tag_cmd_s, '+');
            work_s = tag_cmd_s;
            break;
          case "_SYSTEM":
            // Switching system reloads the database settings, refreshes the title and rebuilds
            // exe_option_s from the parameter, server and system names.
            work_s = z_n.system_s = tag_cmd_s; z_n.set_db_v(); z_n.title_bar_v(); z_n.exe_option_s = z_n.exe_param_s + " " + z_n.server_name_s + "_" + z_n.system_s + ".I";
            break;
          case "_SYSTEM_NAME":
            work_s = z_n.system_name_s = tag_cmd_s;
            break;
          case "_SPACE":
            work_s = string.Empty; 
            compute_i = 0;
            // Characters below ' ', such as tabs and line breaks, become spaces.
            for (; compute_i < tag_cmd_s.Length; compute_i++) {
              work_s += (' ' <= tag_cmd_s[compute_i] ? tag_cmd_s[compute_i] : ' ');
            }
            z_n.program_n.space_s = work_s;
            break;
          case "_TRACE":
            // Only a change of trace state is applied and shown; setting the current state again
            // leaves work_s empty.
            if ("0" == z_n.sw_trace_s && "1" == tag_cmd_s) {
              work_s = z_n.sw_trace_s = "1";
            }
            else if ("1" == z_n.sw_trace_s && "0" == tag_cmd_s) {
              work_s = z_n.sw_trace_s = "0";
            }
            else {
              work_s = string.Empty;
            }
            break;
          case "_TRIM":
            z_n.trim_s = tag_cmd_s.Trim();
            break;
          case "_X":
            work_s = z_n.x_s = tag_cmd_s;
            break;
          case "_SET":
            work_s = z_n.set_s = tag_cmd_s;
            break;
          default:
            z_n.err_s = "PROGRAM MISS ["+ name_s.ToUpper() + "]";
            goto label_40;
          }
        label_8:
          z_n.trace_v(0, name_s + attr_s.ToUpper() + "=\"" + (-1 == name_s.ToUpper().IndexOf("PASSWORD") ? work_s : "********") + "\"");
        label_9:
          if ('}' == edit_c) {
            ret_i = sw_set_err_i; z_n.err_s = err_save_s;
            goto label_31;
          }
          if (!edit_word_b(ref name_s, "+=")) {
            goto label_40;
          }
          // An empty name reuses the previous target with its reserved index and attribute.
          if (string.Empty == name_s) {
            goto label_7;
          }
        }
      // IF{left op right,...} ORs its comparisons. The first true one lets the next command run;
      // if all are false, the commands up to the next ';' are skipped. An IF inside skipped code
      // stays skipped, and the _NOT forms invert the result at label_22.
      case "IF":
      case "IF_NOT":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          skip_mode_i = SKIP_IF; goto label_1;
        }
        sw_not_b = false;
        // A leading '!' not followed by '=' belongs to a '!name' operand. It is stepped over
        // because '!' would stop edit_word_b, and then it is put back on the name.
        if (edit_s.Length > edit + 2 && '!' == edit_s[edit] && '=' != edit_s[edit + 1]) {
          edit++; sw_not_b = true;
        }
        if (!edit_word_b(ref value_s, "=><!/%")) {
          goto label_40;
        }
        if (sw_not_b) {
          value_s = "!" + value_s;
        }
      label_10:
        if (!set_data_b(ref name_s, ref c_cx[0], value_s)) {
          goto label_40;
        }
        // c_i chooses whose type character drives the comparison: the left side's, unless the left
        // operand (after an optional '$') starts with '#', '!' or '@', in which case the right
        // side's.
        c_i = 0;
        if (1 < value_s.Length) {
          if ('$' == value_s[0]) {
            work_i = 1;
          }
          else {
            work_i = 0;
          }
          if (z_n.equal_b(value_s[work_i], '#', '!', '@')) {
            c_i = 1;
          }
        }
        while (true) {
          int mark2_i = 0, mark3_i = 0, mark4_i = 0;
          string mark_s = string.Empty;
          // mark2_i stands for '>', mark3_i for '=' and mark4_i for '<'. So '<=' sets mark4 and
          // mark3, '<>' sets mark4 and mark2, and '!<' sets mark2 and mark3, meaning '>='. '/'
          // tests starts-with and '%' ends-with; '!/' and '!%' negate them.
          if ('!' == edit_c) {
            if (edit_left_b("<")) {
              mark2_i = mark3_i = 1;
            } 
            else if (edit_left_b(">")) {
              mark3_i = mark4_i = 1;
            } 
            else if (edit_left_b("=")) {
              mark2_i = mark4_i = 1;
            }
            else if (edit_left_b("/")) {
              mark_s = "/";
            } 
            else if (edit_left_b("%")) {
              mark_s = "%";
            } 
            else {
              goto label_40;
            }
          } 
          else if ('=' == edit_c) {
            mark3_i = 1;
            if (edit_left_b("=")) {
              mark3_i = 1;
            }
          } 
          else if ('/' == edit_c) {
            mark3_i = 1; mark_s = "/";
          }
          else if ('%' == edit_c) {
            mark3_i = 1; mark_s = "%";
          }
          else if ('<' == edit_c) {
            mark4_i = 1;
            if (edit_left_b(">")) {
              mark2_i = 1;
            }
            else if (edit_left_b("=")) {
              mark3_i = 1;
            }
          }
          else {
            mark2_i = 1;
            if (edit_left_b("<")) {
              mark4_i = 1;
            }
            else if (edit_left_b("=")) {
              mark3_i = 1;
            }
          }
          if (!edit_word_b(ref value_s, ",}")) {
            goto label_40;
          }
          if (!set_data_b(ref tag_cmd_s, ref c_cx[1], value_s)) {
            goto label_40;
          }
          if (string.Empty == mark_s) {
            // z_n.compare returns 0 for true, another value for false, and 9 for an error that
            // aborts.
            ret_i = z_n.compare(ref work_s, name_s, c_cx[c_i], mark2_i, mark3_i, mark4_i, tag_cmd_s);
          }
          else {
            if ("/" == mark_s) {
              ret_i = (name_s.StartsWith(tag_cmd_s) ? 0 : 1);
            }
            else {
              ret_i = (name_s.EndsWith(tag_cmd_s) ? 0 : 1);
            }
            // In '!/' and '!%' mark3_i is 0, so the result is inverted.
            if (0 == mark3_i) {
              ret_i = (0 == ret_i ? 1 : 0);
            }
            work_s = (0 != mark3_i ? string.Empty : "!") + mark_s;
          }
          z_n.trace_v(0, string.Empty + c_cx[c_i] + "\"" + name_s.Replace("\"", "\"\"") + "\"" + work_s
          + (0 != ret_i ? "(False)" : "(True)") + "\"" + tag_cmd_s.Replace("\"", "\"\"") + "\"");
          if (0 == ret_i) {
            skip_mode_i = NOT_SKIP_IF; goto label_22;
          }
          else if (9 == ret_i) {
            goto label_40;
          }
          // '}' after a false comparison means no alternative matched.
          if ('}' == edit_c) {
            skip_mode_i = SKIP_IF; goto label_22;
          }
          sw_not_b = false;
          if (edit_s.Length > edit + 2 && '!' == edit_s[edit] && '=' != edit_s[edit + 1]) {
            edit++; sw_not_b = true;
          }
          if (!edit_word_b(ref value_s, "=><!/%")) {
            goto label_40;
          }
          if (sw_not_b) {
            value_s = "!" + value_s;
          }
          // An empty left operand after ',' keeps the previous left value, so 'A=1,=2' tests A
          // against both values.
          if (string.Empty != value_s) {
            goto label_10;
          }
        }
      // JUMP{tag} moves forward to the first tag with that name after the current position; BACK
      // moves to the nearest one before it. Both land just after the colon, and a tag not found in
      // that direction is an error.
      case "JUMP":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        if (string.Empty == opt1_s) {
          goto label_32;
        }
        opt1_s = opt1_s.ToUpper();
        for (array_i = 0; tag_a.Count > array_i; array_i++) {
          if (opt1_s == (string)tag_a[array_i] && (int)tag_prog_a[array_i] > z_n.prog) {
            z_n.prog = (int)tag_prog_a[array_i];
            goto label_1;
          }
        }
        z_n.err_s = "TAG \"" + opt1_s + "\" is not found"; 
        goto label_40;
      case "BACK":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        if (string.Empty == opt1_s) {
          goto label_32;
        }
        opt1_s = opt1_s.ToUpper();
        for (array_i = tag_a.Count - 1; 0 <= array_i; array_i--) {
          if (opt1_s == (string)tag_a[array_i] && (int)tag_prog_a[array_i] < z_n.prog) {
            z_n.prog = (int)tag_prog_a[array_i];
            goto label_1;
          }
        }
        z_n.err_s = "TAG \"" + opt1_s + "\" is not found"; 
        goto label_40;
      case "COMPUTE":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        ret_i = compute(0);
        goto label_31;
      case "COMPUTE_CUT":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        ret_i = compute(1);
        goto label_31;
      // EXIT{} ends the script normally. EXIT{_END} selects the last program list entry, EXIT{+1}
      // sets sw_program to -2, EXIT{-n} counts back n from the list count with 0 as the floor (5
      // entries and -2 give 3), and EXIT{n} allows n up to the count. A non-numeric operand is a
      // named exit handled by program_n.exit_b.
      case "EXIT":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (string.Empty == opt1_s) {
          goto label_45;
        }
        opt1_s = opt1_s.ToUpper();
        if ("_END" == opt1_s) {
          z_n.sw_program = z_n.program_list_n.a.Count - 1;
          goto label_45;
        }
        if (z_n.equal_b(opt1_s[0], '-', '+')) {
          array_i = 1;
        }
        else {
          array_i = 0;
        }
        // Convert.ToInt32 throws on a non-numeric operand, which leads to the named exit at
        // label_13.
        try {
          array_i = Convert.ToInt32(opt1_s.Substring(array_i));
          if ('+' == opt1_s[0]) {
            if (1 != array_i) {
              goto label_12;
            }
            z_n.sw_program = -2;
            goto label_45;
          }
          else if ('-' == opt1_s[0]) {
            z_n.sw_program = z_n.program_list_n.a.Count - array_i;
            if (0 > z_n.sw_program) {
              z_n.sw_program = 0;
            }
          }
          else {
            if (array_i > z_n.program_list_n.a.Count) {
              goto label_12;
            }
            z_n.sw_program = array_i;
          }
          goto label_45;
        label_12:
          z_n.err_s = "EXIT NUMBER [" + array_i + "]";
        }
        catch (System.Exception) {
          goto label_13;
        }
        goto label_40;
      label_13: 
        if (!z_n.program_n.exit_b(opt1_s, cmd2_s)) {
          goto label_40;
        }
        z_n.sw_exit = 1;
        goto label_45;
      case "EXIT2":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.ToUpper(); 
        if (!z_n.program_n.exit_b(opt1_s, cmd2_s)) {
          goto label_40;
        }
        z_n.sw_exit = 2;
        goto label_45;
      case "EXIT3":
        z_n.program_n.sw_text_b = false; 
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.ToUpper(); 
        if (!z_n.program_n.exit_b(opt1_s, cmd2_s)) {
          goto label_40;
        }
        z_n.sw_exit = 3;
        goto label_45;
      // Runs the statement and keeps the affected-row count in sql_count_123; menu programs may
      // not use it.
      case "SQL":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        ret_i = z_n.sql_n.sql_usr(opt1_s, usr_s);
        z_n.sql_count_123 = z_n.db_affected_cnt;
        goto label_30;
      // SQL1 and SQL2 run a query into sql1_a or sql2_a at label_24. SQL1_NEXT and SQL2_NEXT then
      // copy one row at a time into names at label_25.
      case "SQL1":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        sql_i = 1;
        sql_now_a = z_n.program_n.sql1_a;
        goto label_24;
      // Builds the menu query for the current job. job_s is read as one 4-character part and three
      // 2-character parts, and the first 2-character part that is '00' decides which menu level
      // (name_s 1, 2 or 3) is listed, up to opt1_s. The query keeps only rows in the current
      // language that are not cancelled, with TEST rows only outside REAL.
      case "SQL1_MENU":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        else if ("00" == z_n.job_s.Substring(4, 2)) {
          name_s = "1"; tag_cmd_s = "<='" + opt1_s + "' AND ZZZZ_MENU2='00' AND ZZZZ_MENU3='00'";
        }
        else if ("00" == z_n.job_s.Substring(6, 2)) {
          name_s = "2"; tag_cmd_s = "='" + z_n.job_s.Substring(4, 2) + "' AND ZZZZ_MENU2<='" + opt1_s + "' AND ZZZZ_MENU3='00'";
        }
        else {
          name_s = "3"; tag_cmd_s = "='" + z_n.job_s.Substring(4, 2) + "' AND ZZZZ_MENU2 in('00','" + z_n.job_s.Substring(6, 2) + "') AND ZZZZ_MENU3<='" + opt1_s + "'";
        }
        // The permission column gives '-' when the person's security, permission or a current
        // security entry (direct or through a group) allows the job. Outside REAL it gives '+' to
        // non-GUEST users with a permission match, and '*' otherwise; with no security class set
        // it is the constant '='.
        work_s = "SELECT ZZZZ_MENU" + name_s + ",ZZZZ_MENU1,ZZZZ_MENU2,ZZZZ_MENU3,ZZZZ_MENU,ZZZZ_SECURITY," + (string.Empty != z_n.person_security_s ? "CASE WHEN ZZZZ_SECURITY IN('X',' ') OR ('" + z_n.person_security_s + "'='ADMIN' OR ZZZZ_SECURITY='P' AND '" + z_n.person_security_s + "'='PERSON') AND ZZZZ_PERMISSION IN('ZZZZ','" + z_n.person_permission_s + "') OR (EXISTS (SELECT 'A' FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_JOB_TABLE X2 WHERE ZZZZ_MENU0" + z_n.db_n.c_s + "ZZZZ_MENU1" + z_n.db_n.c_s + "ZZZZ_MENU2" + z_n.db_n.c_s + "ZZZZ_MENU3=ZZZZ_JOB AND ZZZZ_PERSON='" + z_n.person_s + "' AND X2.Z_CANCEL=' ' AND (ZZZZ_END_DATE=' ' OR ZZZZ_END_DATE>=" + z_n.db_n.now8_s + ") AND (ZZZZ_BEGIN_DATE=' ' OR ZZZZ_BEGIN_DATE<=" + z_n.db_n.now8_s + ")) OR EXISTS (SELECT 'A' FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_G_JOB_TABLE X2 WHERE ZZZZ_MENU0" + z_n.db_n.c_s + "ZZZZ_MENU1" + z_n.db_n.c_s + "ZZZZ_MENU2" + z_n.db_n.c_s + "ZZZZ_MENU3=ZZZZ_JOB  AND X2.Z_CANCEL=' ' AND EXISTS (SELECT 'A' FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_G_TABLE X3 WHERE X3.ZZZZ_GROUP=X2.ZZZZ_GROUP AND X3.ZZZZ_PERSON='" + z_n.person_s + "' AND X3.Z_CANCEL=' ' AND (ZZZZ_END_DATE=' ' OR ZZZZ_END_DATE>=" + z_n.db_n.now8_s + ") AND (ZZZZ_BEGIN_DATE=' ' OR ZZZZ_BEGIN_DATE<=" + z_n.db_n.now8_s + ")))) THEN '-' " + ("REAL" != z_n.test_s && "GUEST" != z_n.person_security_s ? "WHEN ('" + z_n.person_permission_s + "' IN ('ZZZZ',ZZZZ_PERMISSION) OR ZZZZ_PERMISSION IN('ZZZZ','" + z_n.person_permission_s + "')) AND ('A'<>ZZZZ_SECURITY OR 'ADMIN'='" + z_n.person_security_s + "') THEN '+' " : string.Empty) + "ELSE '*' END" : "'='") 
        + (" FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_MENU_TABLE X1"
        + " WHERE ZZZZ_LANG='" + z_n.lang_s + "' AND (ZZZZ_MENU0='" + z_n.job_s.Substring(0, 4) + "' AND (ZZZZ_MENU1" + tag_cmd_s + " OR ZZZZ_MENU1='00' AND ZZZZ_MENU2='00') OR ZZZZ_MENU0='" + z_n.job_s.Substring(0, 4) + "' AND ZZZZ_MENU1='00' AND ZZZZ_MENU2='00' AND ZZZZ_MENU3 IN('98','99'))" 
        + " AND ZZZZ_TEST IN(' '" + (!("REAL" == z_n.test_s) ? ",'TEST'" : string.Empty) + ") AND Z_CANCEL=' ' ORDER BY 2,3,4");

        opt1_s = work_s;
        sql_i = 1;
        sql_now_a = z_n.program_n.sql1_a;
        z_n.program_n.sw_sql_ix[sql_i] = 1;
        z_n.program_n.sql_cnt_ix[sql_i] = 0;
        ret_i = z_n.sql_n.sql_dbo_zzzz(sql_now_a, opt1_s);
        z_n.program_n.sql_record_cnt_ix[sql_i] = z_n.db_record_cnt;
        z_n.program_n.sql_column_cnt_ix[sql_i] = z_n.db_column_cnt;
        goto label_31;
      // Rewinds the SQL1 cursor; it is an error before SQL1 has run.
      case "SQL1_FIRST":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (1 != z_n.program_n.sw_sql_ix[1]) {
          goto label_27;
        }
        sql_i = 1;
        z_n.program_n.sql_cnt_ix[sql_i] = 0;
        goto label_1;
      case "SQL1_NEXT":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (1 != z_n.program_n.sw_sql_ix[1]) {
          goto label_27;
        }
        sql_i = 1;
        sql_now_a = z_n.program_n.sql1_a;
        goto label_25;
      case "SQL2":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        sql_i = 2;
        sql_now_a = z_n.program_n.sql2_a;
        goto label_24;
      case "SQL2_FIRST":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (1 != z_n.program_n.sw_sql_ix[2]) {
          goto label_27;
        }
        sql_i = 2;
        z_n.program_n.sql_cnt_ix[sql_i] = 0;
        goto label_1;
      case "SQL2_NEXT":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (1 != z_n.program_n.sw_sql_ix[2]) {
          goto label_27;
        }
        sql_i = 2;
        sql_now_a = z_n.program_n.sql2_a;
        goto label_25;
      case "DROP_TABLE":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.Trim();
        if (opt1_s.IndexOf(' ') != -1 || string.Empty == opt1_s) {
          goto label_37;
        }
        ret_i = z_n.sql_n.sql_usr("DROP TABLE " + opt1_s + ("P" == z_n.db_s ? " CASCADE" : string.Empty), usr_s);
        if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST")) {
          z_n.db_error_s = string.Empty; ret_i = 0;
        }
        goto label_30;
      case "SLEEP":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Waits opt1_s seconds, using z_n.sc_n's timer when that object exists.
        if (!z_n.to_int_b(ref work_i, opt1_s, '+')) {
          z_n.err_s = "[" + opt1_s + "] NOT NUMERIC"; goto label_40;
        }
        if (null != z_n.sc_n) { z_n.sc_n.timer_v(work_i * 1000); goto label_1; }
        System.Threading.Thread.Sleep(work_i * 1000);
        goto label_1;
      case "CHANGE_DIR":
        if ('F' != z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        ret_i = z_n.change_dir((string.Empty != opt1_s ? opt1_s : z_n.path_s));
        goto label_31;
      case "COMMAND":
        if ('T' == z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        z_n.set_password_v(ref opt1_s);
        ret_i = z_n.command(opt1_s.Replace('\n', ' ').Replace('\r', ' '));
        goto label_31;
      case "DIR":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        // An open failure gives 5, which label_31 treats as a soft failure.
        if (z_n.program_n.dir_n.open_b((string.Empty != opt1_s ? opt1_s : z_n.path_s))) {
          ret_i = 0;
        } 
        else {
          ret_i = 5;
        }
        goto label_31;
      case "DIR_DIR": 
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        if (z_n.program_n.dir_dir_n.open_b((string.Empty != opt1_s ? opt1_s : z_n.path_s))) {
          ret_i = 0;
        }
        else {
          ret_i = 5;
        }
        goto label_31;
      // Moves to the next directory entry. At the end of the listing, control goes on to the next
      // command. Otherwise the entry goes into the single named item and the command finishes at
      // label_0, skipping to ';', so a script loop can branch on the end of the listing.
      case "DIR_DIR_NEXT":
        z_n.program_n.sw_text_b = false; 
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        if (!z_n.program_n.dir_dir_n.next_b()) {
          goto label_1;
        }
        if (!edit_word_b(ref name_s, ",}")) {
          goto label_40;
        }
        if (',' == edit_c) {
          z_n.err_s = "\",\" is found"; goto label_40;
        }
        if (string.Empty != name_s) {
          if (!set_name_b(ref w_data_n, ref w_kind_s, name_s)) {
            goto label_40;
          }
          w_data_set_i(z_n.program_n.dir_dir_n.dir_s);
        }
        goto label_0;
      // Same as DIR_DIR_NEXT but takes up to two names: the file name, then its last write time.
      case "DIR_NEXT":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        if (!z_n.program_n.dir_n.next_b()) {
          goto label_1;
        }
        if (!edit_word_b(ref name_s, ",}")) {
          goto label_40;
        }
        if (string.Empty != name_s) {
          if (!set_name_b(ref w_data_n, ref w_kind_s, name_s)) {
            goto label_40;
          }
          w_data_set_i(z_n.program_n.dir_n.file_s);
        }
        if ('}' == edit_c) {
          goto label_0;
        }
        if (!edit_word_b(ref name_s, ",}")) {
          goto label_40;
        }
        if (',' == edit_c) {
          z_n.err_s = "\",\" is found"; goto label_40;
        }
        if (string.Empty != name_s) {
          if (!set_name_b(ref w_data_n, ref w_kind_s, name_s)) {
            goto label_40;
          }
          w_data_set_i(z_n.program_n.dir_n.last_write_time_s);
        }
        goto label_0;
      case "ERASE_FILE":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        try {
          // The file path is relative to z_n.path_s; an exception becomes a soft failure.
          File.Delete(z_n.path_s + z_n.DIR_S + opt1_s);
        }
        catch (System.Exception ex) {
          z_n.err_s = ex.Message; goto label_36;
        }
        goto label_0;
      // ERROR{text} flags SW_ERROR with the given message, or the current one when the operand is
      // empty, and returns 1 without the abort handling.
      case "ERROR":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (string.Empty != opt1_s) {
          z_n.err_s = opt1_s;
        }
        z_n.sw_err = z_n.SW_ERROR;
        goto label_44;
      case "IF_FILE":
      case "IF_FILE_NOT":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          skip_mode_i = SKIP_IF; goto label_1;
        } 
        // True when the file opens; it is closed again at once.
        if (read_n.open_b(opt1_s, "/")) {
          read_n.close_v();
          skip_mode_i = NOT_SKIP_IF;
        }
        else {
          skip_mode_i = SKIP_IF; 
        }
        goto label_22;
      case "IF_NAME":
      case "IF_NAME_NOT":
        z_n.program_n.sw_text_b = false; 
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          skip_mode_i = SKIP_IF; goto label_1;
        } 
        // True when set_data_b succeeds on the operand with option 1.
        if (z_n.program_n.set_data_b(ref name_s, ref c_cx[0], opt1_s, 1)) {
          skip_mode_i = NOT_SKIP_IF;
        } 
        else {
          skip_mode_i = SKIP_IF; 
        }
        goto label_22;
      case "IF_TABLE":
      case "IF_TABLE_NOT":
        z_n.program_n.sw_text_b = false;
        // The table name is checked even in skipped code. get_table result 0 means the table
        // exists: its column list is dropped and err_s/db_error_s report it as found. Result 1
        // means it is missing, and any other result aborts.
        opt1_s = opt1_s.Trim(); 
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          skip_mode_i = SKIP_IF; goto label_1;
        }
        if (0 == (ret_i = z_n.sql_n.get_table(opt1_s, 0, usr_s))) {
          z_n.sql_n.table_a.Clear();
          table_found_v(opt1_s);
          skip_mode_i = NOT_SKIP_IF;
        }
        else if (1 == ret_i) {
          skip_mode_i = SKIP_IF; 
        }
        else {
          goto label_40;
        }
        goto label_22;
      case "MAKE_DIR":
        if ('F' != z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        try {
          Directory.CreateDirectory(opt1_s);
        }
        catch (System.Exception ex) {
          z_n.err_s = ex.Message; goto label_36;
        }
        goto label_0;
      case "MESSAGE":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Writes opt1_s to the time log, or the current error when opt1_s is empty, with line
        // breaks turned into spaces.
        z_n.insert_time_log(string.Empty, z_n.job_s, string.Empty, (string.Empty != opt1_s ? opt1_s.Replace('\n', ' ').Replace('\r', ' ') : z_n.err_s));
        goto label_1;
      case "NOP":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        goto label_1;
      case "OUTPUT_CLEAR":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        output_clear_v();
        goto label_1;
      case "OUTPUT":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        ret_i = output();
        goto label_30;
      case "READ1_CLOSE":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        z_n.program_n.read1_n.close_v();
        goto label_1;
      case "READ1_NEXT":
        z_n.program_n.sw_text_b = false; 
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // read returns 0 for a record (done, skip to ';'), 1 at end of file (go on with the next
        // command) and 5 for a soft error flagged SW_ERROR; anything else aborts.
        if (0 == (ret_i = read(z_n.program_n.read1_n))) {
          goto label_0;
        }
        else if (1 == ret_i) {
          goto label_1;
        }
        else if (5 != ret_i) {
          goto label_40;
        }
        goto label_42;
      case "READ2_CLOSE":
        z_n.program_n.sw_text_b = false; 
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        z_n.program_n.read2_n.close_v();
        goto label_1;
      case "READ2_NEXT":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (0 == (ret_i = read(z_n.program_n.read2_n))) {
          goto label_0;
        }
        else if (1 == ret_i) {
          goto label_1;
        }
        else if (5 != ret_i) {
          goto label_40;
        }
        goto label_42;
      case "SET_DICTIONARY":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        ret_i = z_n.sql_n.set_dictionary(z_n.program_n.table_a, opt1_s);
        goto label_31;
      // Runs opt1_s. In REAL mode with real_test_s REAL, it then expands the raw operand again
      // with real_test_s set to TEST, runs that too and restores REAL. sql_count_123 keeps the
      // count from the first run.
      case "SQL_REAL_TEST":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (0 != (ret_i = z_n.sql_n.sql_usr(opt1_s, usr_s))) {
          goto label_30;
        }
        z_n.sql_count_123 = z_n.db_affected_cnt;
        if ("REAL" == z_n.test_s && "REAL" == z_n.real_test_s) {
          z_n.real_test_s = "TEST";
          if (!z_n.edit_b(ref opt1_s, z_n.program_n.opt_org_sx[1])) {
            goto label_40;
          }
          ret_i = z_n.sql_n.sql_usr(opt1_s, usr_s);
          z_n.real_test_s = "REAL";
        }
        goto label_30;
      // Setup mode only. When the server's .CFG file exists and opt1_s passes pwd64_s, it writes
      // the language, server, system, database, setup, instance, system name and stored passwords
      // as one tab-separated line to the matching .I file. Every failure ends quietly at label_0.
      case "WRITE_SYSTEM":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (1 != z_n.sw_setup) {
          goto label_0;
        }
        if (!z_n.program_n.read1_n.open_b(z_n.server_file_path_s() + z_n.DIR_S + "BIN" + z_n.DIR_S + z_n.server_name_s + "_" + z_n.system_s + ".CFG", "/")) {
          goto label_0;
        }
        z_n.program_n.read1_n.close_v();
        if (!z_n.program_n.write1_n.open_b(z_n.server_file_path_s() + z_n.DIR_S + "BIN" + z_n.DIR_S + z_n.server_name_s + "_" + z_n.system_s + ".I", string.Empty, "UTF-8,W")) {
          goto label_0;
        }
        if ("OK" == password_l.pwd64_s(opt1_s, z_n)) {
          z_n.program_n.write1_n.write_b(z_n.lang_s + "\t" + z_n.server_name_s + "\t" + z_n.system_s + "\t" + z_n.db_soft_s + "\t" + z_n.setup_s + "\t" + z_n.instance_s + "\t" + z_n.system_name_s + "\t"
          + z_n.password_real_s + "\t" + z_n.password_test_s + "\t" + z_n.password_link_s + "\t" + password_l.pwd32set_s(opt1_s, z_n)
          );
        }
        z_n.program_n.write1_n.close_v();
        goto label_0;
      case "WRITE1":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // write_i returns 0 (done), 5 (write failed, soft failure) or 9 (parse error, abort).
        if (0 == (ret_i = write_i(z_n.program_n.write1_n))) {
          goto label_0;
        }
        else if (5 == ret_i) {
          goto label_36;
        } 
        goto label_40;
      case "WRITE1_CLOSE":
        z_n.program_n.sw_text_b = false; 
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        z_n.program_n.write1_n.close_v();
        goto label_1;
      case "WRITE2":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (0 == (ret_i = write_i(z_n.program_n.write2_n))) {
          goto label_0;
        }
        else if (5 == ret_i) {
          goto label_36;
        } 
        goto label_40;
      case "WRITE2_CLOSE":
        z_n.program_n.sw_text_b = false; 
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        z_n.program_n.write2_n.close_v();
        goto label_1;
      case "SERIALPORT1_CLOSE":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        // Closing a port that is not open does nothing. The reference is cleared so
        // SERIALPORT1_OPEN can be used again.
        if (z_n.program_n.serialport1_n != null) {
          z_n.program_n.serialport1_n.close_v(); z_n.program_n.serialport1_n = null;
        }
        goto label_1;
      case "SERIALPORT1_WRITE":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // The operand is evaluated with set_data_b before it is written.
        if (!set_data_b(ref name_s, ref c_cx[0], opt1_s)) {
          goto label_40;
        }
        z_n.program_n.serialport1_n.write_b(name_s);
        goto label_1;
      case "SERIALPORT2_CLOSE":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        if (z_n.program_n.serialport2_n != null) {
          z_n.program_n.serialport2_n.close_v(); z_n.program_n.serialport2_n = null;
        }
        goto label_1;
      case "SERIALPORT2_WRITE":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (!set_data_b(ref name_s, ref c_cx[0], opt1_s)) {
          goto label_40;
        }
        z_n.program_n.serialport2_n.write_b(name_s);
        goto label_1;
      case "SERVER_PUT":
        if ('T' == z_n.program_c) {
          goto label_29;
        }
        else if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Sends file opt1_s with the default path; the checks are at label_23.
        path_s = string.Empty; file_s = opt1_s;
        goto label_23;
      case "RECEIVE":
        if ('T' == z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        ret_i = z_n.socket_n.receive(opt1_s, z_n);
        goto label_31;
      case "RECEIVE_BEEP":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Sets both beep switches to 2, then receives exactly as RECEIVE does.
        z_n.sw_beep = z_n.sw_beep_udp = 2; 
        goto case "RECEIVE";
      case "BEEP":
        z_n.program_n.sw_text_b = false;
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        z_n.beep_v(); 
        goto label_1;
      case "BODY": // HTML
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Writes the CGI body start, then prints the operand as HEAD does; the operand was
        // lower-cased by prog_edit1_b.
        z_n.cgi_body_v();
        goto case "HEAD";
      case "HEAD":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        Console.WriteLine(opt1_s); 
        goto label_1;
      }
      // Second stage: read operand 2.
      if (!prog_edit2_b(ref opt2_s, ref z_n.program_n.opt_org_sx[2]) && NOT_SKIP_NORMAL == skip_mode_i) {
        goto label_40;
      } 
      switch (cmd2_s) {
      // Runs the operand 2 query into sql3_a. SQL_SET then assigns its first row (slot 4), and
      // SQL_REPEAT assigns every row (slot 5), to the names in operand 1 through label_25. A
      // failed query that set db_error_s aborts, except for SQL_REPEAT, which always treats the
      // failure as soft.
      case "SQL_REPEAT":
      case "SQL_SET":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        ret_i = z_n.sql_n.sql_usr(z_n.program_n.sql3_a, opt2_s, usr_s);
        if (0 != ret_i) {
          if (string.Empty == z_n.db_error_s || "SQL_REPEAT" == cmd2_s) {
            goto label_30;
          }
          else {
            goto label_40;
          }
        }
        sql_now_a = z_n.program_n.sql3_a; sql_i = 4;
        if ("SQL_REPEAT" == cmd2_s) {
          sql_i = 5;
        }
        z_n.program_n.sql_record_cnt_ix[sql_i] = z_n.db_record_cnt;
        z_n.program_n.sql_column_cnt_ix[sql_i] = z_n.db_column_cnt;
        z_n.program_n.sql_cnt_ix[sql_i] = 0;
        // Operand 1 becomes the name list to parse; array_i is the row number that SQL_REPEAT
        // appends to the names.
        edit_s = opt1_s; edit = 0;
        array_i = 1;
        goto label_25;
      case "BAT_SERVER":
        if ('T' != z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Time jobs only: runs a script from the server's BAT folder, with z_n.bat_param_s()
        // between the script name and the arguments from operand 2.
        ret_i = z_n.command(z_n.server_file_path_s() + z_n.DIR_S + "BAT" + z_n.DIR_S + opt1_s.Replace('\n', ' ').Replace('\r', ' ') + z_n.bat_param_s() + opt2_s.Replace('\n', ' ').Replace('\r', ' '));
        goto label_31;
      case "COPY_FILE":
        if ('T' == z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        try {
          // Copies operand 2 to operand 1, overwriting an existing file.
          System.IO.File.Copy(opt2_s, opt1_s, true);
        }
        catch(System.Exception ex) {
          z_n.err_s = ex.Message; goto label_36;
        }
        goto label_0;
      case "DROP_OBJECT":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.Trim();
        if (string.Empty == opt1_s) {
          goto label_32;
        }
        // Spaces in the object name are allowed only inside parentheses, so 'F(A INT)' passes;
        // work_i tracks whether the scan is inside them.
        for (array_i = 0, work_i = 0; array_i < opt1_s.Length; array_i++) {
          if (0 == work_i && ' ' == opt1_s[array_i]) {
            goto label_38;
          }
          else if ('(' == opt1_s[array_i]) {
            work_i = 1;
          }
          else if (')' == opt1_s[array_i]) {
            work_i = 0;
          }
        }
        if ("VIEW" != opt2_s && "FUNCTION" != opt2_s && "PROCEDURE" != opt2_s && "TRIGGER" != opt2_s && "FUNC" != opt2_s && "PROC" != opt2_s && "TRIG" != opt2_s) {
          z_n.err_s = "OBJECT [" + opt2_s + "]"; 
          goto label_36;
        }
        ret_i = z_n.sql_n.drop_object(opt1_s, opt2_s, usr_s);
        if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST")) {
          ret_i = 0;
        }
        goto label_30;
      case "DROP_INDEX":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        // With no operand 2, drop_index gets 1. Otherwise operand 2 must be a number no greater
        // than 9 and is passed as the index number.
        if (string.Empty == opt2_s) {
          ret_i = z_n.sql_n.drop_index(opt1_s, 1, usr_s);
          if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST")) {
            ret_i = 0;
          }
          goto label_30;
        }
        if (!z_n.to_int_b(ref array_i, opt2_s, '+')) {
          goto label_36;
        }
        if (9 < array_i) {
          z_n.err_s = "INDEX [" + opt2_s + "]"; 
          goto label_36;
        }
        ret_i = z_n.sql_n.drop_index(opt1_s, array_i, 1, usr_s);
        goto label_30;
      case "EXE":
        if ('T' == z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        ret_i = z_n.process(opt1_s, opt2_s, false);
        goto label_31;
      case "EXE_I":
        if ('T' == z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        ret_i = z_n.process_i(opt1_s, opt2_s, z_n.test_s);
        goto label_31;
      case "EXE_WAIT":
        if ('T' == z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        ret_i = z_n.process(opt1_s, opt2_s, true);
        goto label_31;
      case "INSERT":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        ret_i = insert(opt1_s, opt2_s);
        goto label_30;
      case "READ1_OPEN":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (z_n.program_n.read1_n.open_b(opt1_s, opt2_s)) {
          ret_i = 0; 
        } 
        else {
          ret_i = 5; 
        }
        goto label_31;
      case "READ2_OPEN":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (z_n.program_n.read2_n.open_b(opt1_s, opt2_s)) {
          ret_i = 0; 
        } 
        else {
          ret_i = 5;
        }
        goto label_31;
      case "SERIALPORT1_OPEN":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Each slot holds one open port; a second open is a soft failure until the port is closed.
        if (z_n.program_n.serialport1_n != null) {
          z_n.err_s = "SERIALPORT1_OPEN USE";
          goto label_36;
        }
        z_n.program_n.serialport1_n = new serialport_l(z_n);
        if (z_n.program_n.serialport1_n.open_b(opt1_s, opt2_s)) {
          ret_i = 0;
        }
        else {
          ret_i = 5;
        }
        goto label_31;
      case "SERIALPORT1_READ":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (!set_name_b(ref w_data_n, ref w_kind_s, opt1_s)) {
          goto label_40;
        }
        // Reads with the count from operand 2 and stores the received data into the item named by
        // operand 1.
        if (!z_n.to_int_b(ref array_i, opt2_s, '0')) {
          goto label_36;
        }
        if (0 != z_n.program_n.serialport1_n.read(array_i)) {
          goto label_36;
        }
        if (0 != w_data_set_i(z_n.program_n.serialport1_n.data_s)) {
          goto label_36;
        }
        goto label_1;
      case "SERIALPORT2_OPEN":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (z_n.program_n.serialport2_n != null) {
          z_n.err_s = "SERIALPORT2_OPEN USE"; goto label_36;
        }
        z_n.program_n.serialport2_n = new serialport_l(z_n);
        if (z_n.program_n.serialport2_n.open_b(opt1_s, opt2_s)) {
          ret_i = 0; 
        } 
        else {
          ret_i = 5;
        }
        goto label_31;
      case "SERIALPORT2_READ":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (!set_name_b(ref w_data_n, ref w_kind_s, opt1_s)) {
          goto label_40;
        }
        if (!z_n.to_int_b(ref array_i, opt2_s, '0')) {
          goto label_36;
        }
        if (0 != z_n.program_n.serialport2_n.read(array_i)) {
          goto label_36;
        }
        if (0 != w_data_set_i(z_n.program_n.serialport2_n.data_s)) {
          goto label_36;
        }
        goto label_1;
      case "SERVER_BAT":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if ('F' == z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        path_s = opt1_s; file_s = opt2_s.Replace('\n', ' ').Replace('\r', ' ');
        goto label_23;
      case "SERVER_GET":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if ('F' == z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        path_s = opt1_s; file_s = opt2_s;
        goto label_23;
      case "SET_TABLE":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // The table name goes through z_n.alias_s and is passed with a leading '&'; operand 2 is
        // expanded once more with edit_b.
        opt1_s = z_n.alias_s(opt1_s.Trim());
        z_n.edit_b(ref opt2_s, opt2_s);
        ret_i = z_n.sql_n.set_table(z_n.program_n.table_a, "&" + opt1_s, opt2_s, usr_s);
        goto label_31;
      }
      // Third stage: read operand 3.
      if (!prog_edit2_b(ref opt3_s, ref z_n.program_n.opt_org_sx[3]) && NOT_SKIP_NORMAL == skip_mode_i) {
        goto label_40;
      }
      switch (cmd2_s) {
      case "CREATE_TABLE":
      case "CREATE_TABLE2":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        } 
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        ret_i = z_n.sql_n.create_table(opt1_s, opt2_s, opt3_s, string.Empty, usr_s, cmd2_s);
        goto label_30;
      case "COPY_TABLE":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        // Creates opt1_s with the structure get_table fetched for opt2_s. Unless operand 3 is
        // 'NOT', it then copies the rows with a SELECT * built by link_set_b; a non-blank operand
        // 3 is passed on with 'I'.
        if (0 != (ret_i = z_n.sql_n.get_table(opt2_s, 1, usr_s))) {
          goto label_30;
        }
        if (0 != (ret_i = z_n.sql_n.create_table(opt1_s, string.Empty, usr_s))) {
          goto label_30;
        }
        if ("NOT" != opt3_s) {
          ret_i = z_n.sql_n.sql_usr("INSERT INTO " + opt1_s + " " + z_n.sql_n.link_set_b("SELECT * FROM" , opt2_s, !z_n.equal_b(opt3_s, string.Empty," ") ? "I" : string.Empty , opt3_s), usr_s);
        }
        goto label_30;
      case "GRANT":
        if ('M' == z_n.program_c) {
          goto label_39;
        } 
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Operand 3 must be empty, PUBLIC or LINK.
        if ("PUBLIC" != opt3_s && string.Empty != opt3_s && "LINK" != opt3_s) {
          z_n.err_s = "GRANT{}{}{" + opt3_s + "}"; 
          goto label_36;
        }
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        z_n.sql_n.define_table_b(opt1_s, usr_s);
        ret_i = z_n.sql_n.grant_all(opt1_s, opt2_s, opt3_s, usr_s, 1);
        goto label_30;
      case "CREATE_OBJECT":
        if ('M' == z_n.program_c) {
          goto label_39;
        } 
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_38;
        }
        if ("VIEW" != opt2_s && "FUNCTION" != opt2_s && "PROCEDURE" != opt2_s && "TRIGGER" != opt2_s && "FUNC" != opt2_s && "PROC" != opt2_s && "TRIG" != opt2_s) {
          z_n.err_s = "OBJECT [" + opt2_s + "]"; 
          goto label_36;
        }
        ret_i = z_n.sql_n.create_object(opt1_s, opt2_s, opt3_s, string.Empty, usr_s);
        goto label_30;
      case "SEND":
        if ('F' == z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Operand 1 is a channel number from 1 to 99, sent as two digits ('7' becomes '07'). The
        // command waits 3 seconds after sending, whether or not the send succeeded.
        try {
          array_i = Convert.ToInt32(opt1_s);
        }
        catch (System.Exception ex) {
          z_n.err_s = cmd_s + "{" + opt1_s + "}" + ex.Message; goto label_36;
        }
        if (1 > array_i || 99 < array_i) {
          z_n.err_s = cmd_s + "{" + opt1_s + "} Number"; goto label_36;
        }
        if (0 != z_n.socket_n.send(array_i.ToString("D2"), opt2_s, opt3_s, z_n)) {
          System.Threading.Thread.Sleep(3000);
          goto label_36;
        }
        System.Threading.Thread.Sleep(3000);
        goto label_0;
      // Splits operand 2 at any character of operand 3 (default space) into items named operand 1
      // plus 1, 2, ..., counted in z_n.split_count. Text in single quotes is not split, leading
      // spaces of each piece are skipped, and pieces are trimmed. With the space separator, empty
      // pieces are dropped; with another separator they are kept, and a trailing separator adds
      // one empty piece. Example: name N, text 'a,b,' and separator ',' give N1='a', N2='b',
      // N3=''.
      case "SPLIT_CHAR":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        z_n.split_count = 0;
        if (string.Empty == opt3_s) {
          opt3_s = " ";
        }
        if (string.Empty == opt1_s) {
          goto label_32;
        }
        array_i = work_i = found_i = quote_i = 0;
        while (true) {
          if (array_i >= opt2_s.Length) {
            tag_cmd_s = string.Empty;
          }
          else {
            while (true) {
              // A quote toggles quote_i. found_i marks that the piece has started, so later spaces
              // stay in it.
              if (array_i < opt2_s.Length && '\'' == opt2_s[array_i]) {
                if (0 == quote_i) {
                  found_i = quote_i = 1;
                }
                else {
                  quote_i = 0;
                }
              }
              // The end of the text or an unquoted separator ends the piece. compute_i keeps the
              // separator index for the trailing-empty check below.
              if (array_i >= opt2_s.Length || 0 == quote_i && -1 != (compute_i = opt3_s.IndexOf(opt2_s[array_i]))) {
                if (array_i >= work_i) {
                  tag_cmd_s = opt2_s.Substring(work_i, array_i - work_i).Trim();
                }
                work_i = array_i = array_i + 1; 
                found_i = 0;
                break;
              }
              if (array_i < opt2_s.Length) {
                if (0 == quote_i && 0 == found_i && ' ' == opt2_s[array_i]) {
                  work_i = array_i + 1;
                }
                else {
                  found_i = 1;
                }
              }
              if (array_i >= opt2_s.Length) {
                tag_cmd_s = string.Empty; 
                break;
              }
              array_i++;
            }
          }
          if (" " != opt3_s || string.Empty != tag_cmd_s) {
            if (!set_name_b(ref w_data_n, ref w_kind_s, opt1_s + (++z_n.split_count)) || 0 != w_data_set_i(tag_cmd_s)) {
              goto label_36;
            }
          }
          if (array_i >= opt2_s.Length) {
            if ((-1 != compute_i) && (0 < array_i) && (' ' != opt3_s[compute_i])) {
              if (!set_name_b(ref w_data_n, ref w_kind_s, opt1_s + (++z_n.split_count)) || 0 != w_data_set_i(string.Empty)) {
                goto label_36;
              }
            }
            goto label_0;
          }
        }
      // Cuts operand 2 into pieces whose width by z_n.form_length, and whose character count, are
      // both at most operand 3 (default 80), and stores them as SPLIT_CHAR does. Surrogate pairs,
      // and following characters that kind_code reports as UNION, stay with their base character.
      // A single character wider than the limit is an error.
      case "SPLIT_FORM":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        z_n.split_count = array_i = 0;
        if (string.Empty == opt3_s) {
          opt3_s = "80";
        }
        if (!set_data_b(ref value_s, ref c_c, opt3_s)) {
          goto label_36;
        }
        if (!z_n.to_int_b(ref form_length_i, value_s, '+')) {
          goto label_36;
        }
        if (string.Empty == opt1_s) {
          goto label_32;
        }
        while (true) {
          compute_i = 0; 
          next_i = work_i = array_i;
          for (; array_i < opt2_s.Length; array_i = next_i) {
            compute_i += z_n.form_length(opt2_s[next_i]);
            if (next_i < opt2_s.Length && z_n.SURROGATE == z_n.kind_code(opt2_s[next_i])) {
              next_i += 2;
            } 
            else {
              next_i++;
              for (; ; ) {
                if (next_i < opt2_s.Length && z_n.UNION == z_n.kind_code(opt2_s[next_i])) {
                  next_i++;
                }
                else {
                  break;
                }
              }
            }
            // On overflow, array_i still points at the character that overflowed, so that
            // character starts the next piece.
            if (next_i - work_i > form_length_i || compute_i > form_length_i) { 
              break; 
            }
          }
          if (array_i == work_i) {
            if (0 != opt2_s.Length) {
              z_n.err_s = "length==0 is found"; goto label_36;
            } 
            tag_cmd_s = string.Empty;
          } 
          else {
            tag_cmd_s = opt2_s.Substring(work_i, array_i - work_i);
          }
          if (!set_name_b(ref w_data_n, ref w_kind_s, opt1_s + (++z_n.split_count)) || 0 != w_data_set_i(tag_cmd_s)) {
            goto label_36;
          }
          if (array_i >= opt2_s.Length) {
            goto label_0;
          }
        }
      case "WRITE1_OPEN":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Time jobs may not use ':', '/' or '\' in the file name. Operand 2 must be empty, ADD or
        // OT.
        if ('T' == z_n.program_c && -1 != opt1_s.IndexOfAny(FILE_CX)) {
          z_n.err_s = "File name \"" + new string(FILE_CX) + "\" is found";
          goto label_36;
        }
        if (!z_n.equal_b(opt2_s, string.Empty, "ADD", "OT")) {
          z_n.err_s = "(Space) or ADD or OT"; goto label_36;
        }
        if (z_n.program_n.write1_n.open_b(opt1_s, opt2_s, opt3_s)) {
          ret_i = 0;
        }
        else {
          ret_i = 5;
        }
        goto label_31;
      case "WRITE2_OPEN":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (!z_n.equal_b(opt2_s, string.Empty, "ADD", "OT")) {
          z_n.err_s = "(NULL) or ADD or OT";
          goto label_36;
        }
        if ('T' == z_n.program_c && -1 != opt1_s.IndexOfAny(FILE_CX)) {
          z_n.err_s = "File name \"" + new string(FILE_CX) + "\" is found";
          goto label_36;
        }
        if (z_n.program_n.write2_n.open_b(opt1_s, opt2_s, opt3_s)) {
          ret_i = 0;
        }
        else {
          ret_i = 5;
        }
        goto label_31;
      default:
        break;
      }
      // Fourth stage: read operand 4.
      if (!prog_edit2_b(ref opt4_s, ref z_n.program_n.opt_org_sx[4]) && NOT_SKIP_NORMAL == skip_mode_i) {
        goto label_40;
      }
      switch (cmd2_s) {
      case "CREATE_INDEX":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        z_n.sql_n.define_table_b(opt1_s, usr_s);
        ret_i = z_n.sql_n.create_index(opt1_s, opt2_s, opt3_s, opt4_s, usr_s);
        goto label_30;
      case "SQL_FILE":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (!z_n.equal_b(opt2_s, string.Empty, "ADD", "OT")) {
          z_n.err_s = "(NULL) or ADD or OT";
          goto label_36;
        }
        // Uses the pending _SQL_LIMIT once. SQL_FILE prefixes operand 1 with job_s, hh_s and mm_s
        // to name the output; SQL_FILE2 uses operand 1 as given and is refused in time jobs.
        z_n.sql_limit = z_n.program_n.sql_limit_org; z_n.program_n.sql_limit_org = 0;
        ret_i = z_n.sql_n.sql(z_n.sql_n.sql_a, "FILE", z_n.real_test_s, usr_s, string.Empty, opt4_s, z_n.job_s + z_n.hh_s + z_n.mm_s + opt1_s, opt2_s, opt3_s);
        z_n.program_n.file_record_cnt = z_n.db_record_cnt;
        z_n.program_n.file_column_cnt = z_n.db_column_cnt;
        goto label_30;
      case "SQL_FILE2":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if ('T' == z_n.program_c) {
          goto label_29;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (!z_n.equal_b(opt2_s, string.Empty, "ADD", "OT")) {
          z_n.err_s = "(NULL) or ADD or OT";
          goto label_36;
        }
        z_n.sql_limit = z_n.program_n.sql_limit_org; z_n.program_n.sql_limit_org = 0;
        ret_i = z_n.sql_n.sql(z_n.sql_n.sql_a, "FILE2", z_n.real_test_s, usr_s, string.Empty, opt4_s, opt1_s, opt2_s, opt3_s);
        z_n.program_n.file_record_cnt = z_n.db_record_cnt;
        z_n.program_n.file_column_cnt = z_n.db_column_cnt;
        goto label_30;
      case "REVOKE_PERMISSION":
      case "GRANT_PERMISSION":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        // Operand 4 must be empty or LNK, and operand 3 is required.
        if (string.Empty != opt4_s && "LNK" != opt4_s) {
          z_n.err_s = cmd_s + "{}{}{}{" + opt4_s + "}";
          goto label_36;
        }
        if (string.Empty == opt3_s) {
          goto label_34;
        }
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        z_n.sql_n.define_table_b(opt1_s, usr_s);
        ret_i = z_n.sql_n.grant_permission(cmd2_s, opt1_s, opt2_s, opt3_s, opt4_s, usr_s);
        goto label_30;
      // Loads a CSV file (operand 3, opened with the options in operand 4) into table operand 1.
      // Operand 2 lists the target columns in CSV field order, and each is looked up in the
      // table's columns to choose a value conversion. If the table has Z_ADD, Z_ADD_PERSON,
      // Z_LAST_COMPUTER or Z_LAST_JOB, those get the current time, person, computer and job. Rows
      // go out in INSERT ... SELECT ... UNION ALL batches.
      case "INSERT_FILE":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        if (string.Empty == opt1_s) {
          goto label_32;
        }
        if (string.Empty == opt2_s) {
          goto label_33;
        }
        if (string.Empty == opt3_s) {
          goto label_34;
        }
        columns_sx = opt2_s.Split(new char[] { ',' });
        column_names_s = string.Empty; z_values_s = string.Empty;
        sql_column_type_a.Clear();
        if ((ret_i = z_n.sql_n.get_table(opt1_s, 0, usr_s)) != 0) { 
          goto label_30;
        }
        found_i = 0;
        foreach (string x in columns_sx) {
          string data_s = z_n.dot_string_s(x);
          if (string.Empty == data_s) {
            sql_column_type_a.Add(" ");
          }
          else {
            // table_a alternates column name and type, so the scan steps by 2 and the type is at
            // array_i+1.
            for (array_i = 0; ; ) {
              if (z_n.sql_n.table_a.Count <= array_i) {
                z_n.err_s = cmd_s + "{} Table data name \"" + data_s + "\" is not found"; goto label_36;
              }
              if (data_s == (string)z_n.sql_n.table_a[array_i]) {
                sql_column_type_a.Add(z_n.type_s((string)z_n.sql_n.table_a[array_i + 1]));
                column_names_s += (string.Empty != column_names_s ? "," : string.Empty) + data_s;
                found_i = 1;
                break;
              }
              array_i += 2;
            }
          }
        }
        if (0 == found_i) {
          z_n.err_s = cmd_s + "{.}{} DATA NAME IS NULL"; goto label_36;
        }
        for (array_i = 0; z_n.sql_n.table_a.Count > array_i; array_i += 2) {
          if ("Z_ADD" == (string)z_n.sql_n.table_a[array_i]) {
            column_names_s += (string.Empty != column_names_s ? "," : string.Empty) + (string)z_n.sql_n.table_a[array_i];
            z_values_s += "," + z_n.db_n.now17_s;
          } 
          else if ("Z_ADD_PERSON" == (string)z_n.sql_n.table_a[array_i]) {
            column_names_s += (string.Empty != column_names_s ? "," : string.Empty) + (string)z_n.sql_n.table_a[array_i];
            z_values_s += ",'" + (string.Empty != z_n.person_s ? z_n.person_s : " ") + "'";
          } 
          else if ("Z_LAST_COMPUTER" == (string)z_n.sql_n.table_a[array_i]) {
            column_names_s += (string.Empty != column_names_s ? "," : string.Empty) + (string)z_n.sql_n.table_a[array_i];
            z_values_s += ",'" + (string.Empty != z_n.computer_s ? z_n.computer_s : " ") + "'";
          } 
          else if ("Z_LAST_JOB" == (string)z_n.sql_n.table_a[array_i]) {
            column_names_s += (string.Empty != column_names_s ? "," : string.Empty) + (string)z_n.sql_n.table_a[array_i];
            z_values_s += ",'" + (string.Empty != z_n.job_s ? z_n.job_s : " ") + "'";
          }
        }
        z_n.sql_n.table_a.Clear();
        if (!read_n.open_b(opt3_s, opt4_s)) {
          goto label_36;
        }
        insert_s = string.Empty;
        select_sep_s = "SELECT ";
        read_ret_i = 0;
        next_i = 0;
        while (true) {
          // A batch is sent when the file ends or 63 rows are pending, so no single INSERT carries
          // more than 63 rows; the 64th row starts a new batch.
          if ((read_ret_i = read_n.read()) != 0 || 63 == next_i) {
            if (string.Empty != insert_s) {
              if ((ret_i = z_n.sql_n.sql_usr("INSERT INTO " + opt1_s + "(" + column_names_s + ")" + Environment.NewLine + insert_s, usr_s)) != 0) {
                read_n.close_v(); goto label_36;
              }
            }
            if (0 != read_ret_i) {
              break;
            }
            select_sep_s = "SELECT "; insert_s = string.Empty; next_i = 0;
          }
          z_n.csv_in_v(file_a, read_n.data_s, opt3_s);
          for (array_i = 0; sql_column_type_a.Count > array_i; array_i++) {
            string value = file_a.Count > array_i ? (string)file_a[array_i] : string.Empty;
            // Type ' ' is quoted as char and '/' as nchar; 'E' is converted with datetime_edit_s
            // and then quoted. Any other type is numeric, and an empty field is sent as 0.
            switch ((string)sql_column_type_a[array_i]) {
            case " ":
              value = z_n.sql_char_s(value);
              break;
            case "/":
              value = z_n.sql_nchar_s(value);
              break;
            case "E":
              value = z_n.sql_char_s(z_n.datetime_edit_s(value, 2));
              break;
            default:
              if (string.Empty == value) {
                value = "0";
              }
              break;
            }
            insert_s += select_sep_s + value;
            select_sep_s = ",";
          }
          // Each row ends with the audit values and the from_dual_s clause, in which '*' becomes
          // the system name plus the first letter of real_test_s.
          insert_s += z_values_s + " " + z_n.db_n.from_dual_s.Replace("*", z_n.system_s + z_n.real_test_s.Substring(0, 1));
          select_sep_s = Environment.NewLine + "UNION ALL SELECT ";
          next_i++;
        }
        sql_column_type_a.Clear();
        z_n.sql_n.sql_a.Clear();
        read_n.close_v();
        goto label_0;
      // PROGRAM{table}{keys}{data}{mode}: mode is a digit from 0 to 3 followed by up to two
      // letters: E (not with mode 0), P (modes 1 and 3 only) or N. Keys and data are resolved to
      // SQL literals before program() runs.
      case "PROGRAM":
      case "PROGRAM2":
        if ('M' == z_n.program_c) {
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        sw_e_program_b = sw_p_program_b = sw_n_program_b = false;
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        if (string.Empty == opt2_s) {
          goto label_33;
        }
        key_sx = new string[1] { string.Empty }; data_sx = new string[1] { string.Empty };
        key_sx[0] = string.Empty; 
        data_sx[0] = string.Empty;
        if (string.Empty == opt4_s) {
          goto label_35;
        }
        // Mode 3 needs data names in operand 3.
        if (string.Empty == opt3_s) {
          sw_data_b = false;
          if ('3' == opt4_s[0]) {
            z_n.err_s = "OPERAND3 IS NULL [CHANGE]"; goto label_36;
          }
        } 
        else {
          sw_data_b = true;
        }
        if ('0' != opt4_s[0] && '1' != opt4_s[0] && '2' != opt4_s[0] && '3' != opt4_s[0] || 3 < opt4_s.Length) {
          z_n.err_s = "OPERAND4 {" + opt4_s + "} is not right"; goto label_36;
        }
        array_i = 1;
        for (; array_i < opt4_s.Length; array_i++) {
          if ('E' == opt4_s[array_i] && '0' != opt4_s[0]) {
            sw_e_program_b = true;
          } 
          else if ('P' == opt4_s[array_i] && z_n.equal_b(opt4_s[0], '1', '3')) {
            sw_p_program_b = true;
          } 
          else if ('N' == opt4_s[array_i]) {
            sw_n_program_b = true;
          } 
          else {
            z_n.err_s = "OPERAND4 {" + opt4_s[array_i] + "}  is not right"; goto label_36;
          }
        }
        if (!split_data_b(ref key_sx, key_a, opt2_s)) {
          goto label_36;
        }
        if (sw_data_b && !split_data_b(ref data_sx, data_a, opt3_s)) {
          goto label_36;
        }
        ret_i = program();
        goto label_30;
      // Builds an UPDATE of table operand 1 (alias O) from the source in operand 4, depending on
      // the database. For db_s 'O' and 'I' it uses a (columns)=(SELECT values) form guarded by
      // EXISTS. For 'P' and 'M' it uses column=value pairs followed by FROM, and 'M' names the
      // target only in FROM. The column and value counts must match.
      case "UPDATE":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        opt1_s = opt1_s.Trim();
        if (-1 != opt1_s.IndexOf(' ') || string.Empty == opt1_s) {
          goto label_37;
        }
        if (string.Empty == opt2_s) {
          goto label_33;
        }
        if (string.Empty == opt3_s) {
          goto label_34;
        }
        if (string.Empty == opt4_s) {
          goto label_35;
        }
        string[] column_sx = opt2_s.Split(new char[] { ',' });
        ArrayList val_a = z_n.split_comma_a(opt3_s);
        string sep_s = " ";
        if (column_sx.Length != val_a.Count) {
          z_n.err_s = "name_count=" + column_sx.Length + ",values_count=" + val_a.Count; 
          goto label_36;
        }
        value_s = "UPDATE" + ("M" == z_n.db_s ? string.Empty : " " + opt1_s) + " O SET" + (!z_n.equal_b(z_n.db_s, "O", "I") ? string.Empty : "(" + opt2_s + ")=(SELECT " + opt3_s + " FROM " + opt4_s + ")WHERE EXISTS(SELECT " + opt3_s + " FROM " + opt4_s + ")");
        if (z_n.equal_b(z_n.db_s, "P", "M")) {
          for (array_i = 0; array_i < column_sx.Length; array_i++) {
            value_s += sep_s + z_n.dot_string_s(column_sx[array_i]) + "=" + val_a[array_i];
            sep_s = ",";
          }
          value_s += " FROM ";
          if ("M" == z_n.db_s) {
            value_s += opt1_s + " O,";
          }
          value_s += opt4_s;
        }
        ret_i = z_n.sql_n.sql_usr(value_s, usr_s);
        z_n.sql_count_123 = z_n.db_affected_cnt;
        goto label_30;
      }
      // Fifth stage: read operand 5.
      if (!prog_edit2_b(ref opt5_s, ref z_n.program_n.opt_org_sx[5]) && NOT_SKIP_NORMAL == skip_mode_i) {
        goto label_40;
      }
      // LINK_SET{name}{a}{b}{c}{d} stores link_set_b's text straight into the item's data_s,
      // without w_data_set_i's conversion, KEEP save or trace. A bad name returns 9 at once.
      if ("LINK_SET" == cmd2_s) {
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (!set_name_b(ref w_data_n, ref w_kind_s, opt1_s)) {
          ret_i = 9;
          goto label_46;
        }
        w_data_n.data_s = z_n.sql_n.link_set_b(opt2_s, opt3_s, opt4_s, opt5_s);
        goto label_1;
      }
      if (cmd2_s.StartsWith("REPLACE")) {
        // '*O*.' in the operand 5 condition becomes o_o_s.
        opt5_s = opt5_s.Replace("*O*.", z_n.program_n.o_o_s);
      }
      // Sixth stage: read operand 6.
      if (!prog_edit2_b(ref opt6_s, ref z_n.program_n.opt_org_sx[6]) && NOT_SKIP_NORMAL == skip_mode_i) {
        goto label_40;
      }
      switch (cmd2_s) {
      // All REPLACE variants share replace(), which reads operands 1 to 6.
      case "REPLACE_ALL":
      case "REPLACE_ALL2":
      case "REPLACE_PART":
      case "REPLACE_PART2":
      case "REPLACE_PART_ADD":
      case "REPLACE_PART_ADD2":
      case "REPLACE_PART_CHANGE":
      case "REPLACE_PART_CHANGE2":
      case "REPLACE_PART_CANCEL":
        if ('M' == z_n.program_c) { 
          goto label_39;
        }
        else if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        ret_i = replace();
        goto label_30;
      // SMTP{server}{port}{to}{from}{subject}{body}. An empty server or port is taken from the
      // ZZZZ_SMTP_SERVER or ZZZZ_SMTP_PORT entry in z_n.fix_a. Outside REAL, subject and body get
      // a '*(TEST)*' prefix. Recipients are separated by ';' and each gets its own message; the
      // first send error stops the rest.
      case "SMTP":
        if (NOT_SKIP_NORMAL != skip_mode_i) {
          goto label_1;
        }
        if (string.Empty == opt3_s) {
          goto label_34;
        }
        if (string.Empty == opt4_s) {
          goto label_35;
        }
        if (string.Empty == opt1_s) {
          array_i = 0;
          if (!z_n.program_n.find_name_b(ref array_i, ref w_data_n, "ZZZZ_SMTP_SERVER", z_n.fix_a)) {
            z_n.err_s = "\"@ZZZZ_SMTP_SERVER\" is not found";
            goto label_36;
          }
          opt1_s = w_data_n.data_s.ToLower();
        }
        opt1_s = opt1_s.ToLower();
        int smtp_port_i = 0;
        if (string.Empty == opt2_s) {
          array_i = 0;
          if (!z_n.program_n.find_name_b(ref array_i, ref w_data_n, "ZZZZ_SMTP_PORT", z_n.fix_a)) {
            z_n.err_s = "\"@ZZZZ_SMTP_PORT\" is not found"; goto label_36;
          }
          opt2_s = w_data_n.data_s.ToLower();
        }
        try {
          smtp_port_i = Convert.ToInt32(opt2_s);
        }
        catch (System.Exception) {
          z_n.err_s = "PORT NOT NUMERIC"; goto label_36;
        }
        opt3_s = opt3_s.ToLower();
        opt4_s = opt4_s.ToLower();
        if ("REAL" != z_n.real_test_s) {
          opt5_s = ("*(TEST)*" + opt5_s);
          opt6_s = ("*(TEST)*" + opt6_s);
        }
        array_i = 0;
        while (true) {
          work_i = opt3_s.IndexOf(';', array_i);
          value_s = (-1 == work_i ? opt3_s.Substring(array_i) : opt3_s.Substring(array_i, work_i - array_i)).Trim();
          try {
            if (string.Empty != value_s) {
              MailMessage message = new MailMessage(opt4_s, value_s, opt5_s, opt6_s);
              SmtpClient smtpClient = new SmtpClient(opt1_s, smtp_port_i);
              smtpClient.Send(message);
            }
          }
          catch (System.Exception ex) {
            z_n.err_s = ex.Message; goto label_36;
          }
          // Stops when there is no further ';', or when that ';' is the last character.
          array_i = 1 + work_i;
          if (-1 == work_i || opt3_s.Length <= array_i) {
            break;
          }
        }
        goto label_0;
      }
      // No stage matched after six operands.
      z_n.err_s = "COMMAND \"" + cmd_s + "\" is not right"; 
      goto label_40;
    label_22:
      if (cmd2_s.EndsWith("_NOT")) {
        // The _NOT forms swap the IF result.
        skip_mode_i = (SKIP_IF != skip_mode_i ? SKIP_IF : NOT_SKIP_IF);
      }
      goto label_1;
    label_23:
      if (-1 != path_s.IndexOf(' ')) {
        z_n.err_s = "Space is found [" + path_s + "]"; goto label_36;
      }
      else if (!z_n.dot_dot_check_b(path_s)) {
        goto label_36;
      }
      else if (!z_n.dot_dot_check_b(file_s)) {
        goto label_36;
      }
      if (string.Empty == path_s) {
        path_s = "TMP";
      }
      if (0 != z_n.socket_n.client(cmd2_s, path_s, file_s, z_n)) {
        goto label_36;
      }
      goto label_0;
    label_24: 
      z_n.program_n.sw_sql_ix[sql_i] = 1; 
      z_n.sql_limit = z_n.program_n.sql_limit_org; z_n.program_n.sql_limit_org = 0;
      z_n.program_n.sql_cnt_ix[sql_i] = 0; 
      ret_i = z_n.sql_n.sql_usr(sql_now_a, opt1_s, usr_s);
      z_n.program_n.sql_record_cnt_ix[sql_i] = z_n.db_record_cnt;
      z_n.program_n.sql_column_cnt_ix[sql_i] = z_n.db_column_cnt;
      goto label_31;
    label_25:
      while (true) {
        // Copies one row of sql_now_a, a flat list of column values, into the comma-separated
        // names of the current operand, starting at cursor sql_cnt_ix[sql_i]. Names beyond the
        // column count get '', and an empty name skips a column. Unused columns are skipped, so 3
        // columns with names 'A,B' still move the cursor by 3. When the cursor is already at the
        // end, control goes on to the next command instead of skipping to ';'.
        column_i = 0; 
      label_26: 
        if (sql_now_a.Count <= z_n.program_n.sql_cnt_ix[sql_i]) {
          goto label_1;
        }
        if (!edit_word_b(ref value_s, ",}")) {
          goto label_40;
        }
        if (string.Empty != value_s) {
          if ("SQL_REPEAT" == cmd2_s) {
            // SQL_REPEAT appends the row number, so 'A,B' means A1,B1 for the first row and A2,B2
            // for the second.
            value_s += (string.Empty + array_i);
          }
          if (!set_name_b(ref w_data_n, ref w_kind_s, value_s)) {
            goto label_40;
          }
        }
        column_i++;
        if (sql_now_a.Count <= z_n.program_n.sql_cnt_ix[sql_i] || column_i > z_n.program_n.sql_column_cnt_ix[sql_i]) {
          tag_cmd_s = string.Empty;
        }
        else {
          tag_cmd_s = (string)sql_now_a[z_n.program_n.sql_cnt_ix[sql_i]++];
        }
        if (string.Empty != value_s && 0 != w_data_set_i(tag_cmd_s)) {
          goto label_40; 
        }
        if (',' == edit_c) {
          goto label_26;
        }
        if (column_i < z_n.program_n.sql_column_cnt_ix[sql_i]) {
          z_n.program_n.sql_cnt_ix[sql_i] += z_n.program_n.sql_column_cnt_ix[sql_i] - column_i;
        }
        if (!("SQL_REPEAT" == cmd2_s)) {
          break;
        }
        // SQL_REPEAT rewinds the name list and continues with the next row until the rows run out.
        edit = 0; array_i++;
      }
      goto label_0;
    label_27:
      z_n.err_s = "\"" + cmd_s + "{\" is not right"; 
      goto label_40;
    label_28:
      z_n.err_s = "\"SET{" + name_s + "=...}\" is not right"; 
      goto label_40;
    label_29:
      if ('M' == z_n.program_c) {
        z_n.err_s = "MENU JOB COMMAND \"" + cmd_s + "\" is not right";
      }
      else if ('T' == z_n.program_c) {
        z_n.err_s = "TIME JOB COMMAND \"" + cmd_s + "\" is not right";
      } 
      else {
        z_n.err_s = "FILE JOB COMMAND \"" + cmd_s + "\" is not right";
      }
      goto label_40;
    }
    z_n.err_s = "COMMAND[" + cmd_s + "]"; 
    goto label_40;
  label_30:
    if (0 != ret_i) {
      // Traces the database error of a failed database command before the common result handling.
      z_n.trace_v(0, "db_error=" + z_n.db_error_s);
    }
  label_31:
    switch (ret_i) {
    case 0:
      goto label_0;
    case 9:
      goto label_41;
    default:
      goto label_36;
    }
  label_32:
    z_n.err_s = " OPERAND1 IS NULL"; 
    goto label_36;
  label_33:
    z_n.err_s = " OPERAND2 IS NULL"; 
    goto label_36;
  label_34:
    z_n.err_s = " OPERAND3 IS NULL"; 
    goto label_36;
  label_35:
    z_n.err_s = " OPERAND4 IS NULL";
  label_36:
    ret_i = 0;
    for (array_i = z_n.prog; z_n.prog_s.Length > array_i; array_i++) {
      if (';' == z_n.prog_s[array_i]) {
        break;
      }
      if ('{' == z_n.prog_s[array_i]) {
        goto label_1;
      }
    }
    if (1 == z_n.program_n.CONTROL_IX[z_n.program_n.C_ERROR]) {
      goto label_42;
    }
    goto label_40;
  label_37:
    z_n.err_s = "Table name space is found [" + cmd_s + "{" + opt1_s + "}]"; 
    goto label_40;
  label_38:
    z_n.err_s = "Object name space is found [" + cmd_s + "{" + opt1_s + "}]"; 
    goto label_40;
  label_39:
    z_n.err_s = "MENU NOT USE (" + cmd_s + "{})";
  label_40:
    z_n.db_error_s = string.Empty;
  label_41:
    z_n.sw_err = z_n.SW_ABORT;
    goto label_43;
  label_42:
    z_n.sw_err = z_n.SW_ERROR;
  label_43:
    z_n.err2_s = "[" + data_ni.name_s + "]";
    if (string.Empty == z_n.db_error_s && 0 == z_n.sw_cgi) {
      z_n.err3_s = z_n.prog_s.Substring(prog_cmd);
    }
  label_44:
    ret_i = 1;
    goto label_46;
  label_45:
    ret_i = 0; 
    z_n.err_s = string.Empty; 
    z_n.db_error_s = string.Empty; 
    z_n.db_i_error_s = string.Empty;
  label_46:
    z_n.program_n.job_permission_s = z_n.program_n.job_permission_default_s; 
    z_n.real_test_s = z_n.test_s;
    if ("?" == kind_si) {
      z_n.receive_sw_s = string.Empty;
    }
    return ret_i;
  }

  /// <summary>
  /// Evaluates COMPUTE and COMPUTE_CUT assignments from the current operand, for example
  /// {X=A+B,Y+=1}. Each target gets one binary operation, 'T=a op b' or 'T op= b', where the left
  /// value is the target's own. Items of type '+' or '-' are decimals rounded (compute_cut_ii 0) or
  /// cut (1) to length2 decimals; type 'F' uses double, and other types use decimal without
  /// rounding. Returns 0, 5 on a conversion or store failure, or 9 on a parse failure.
  /// </summary>
  int compute(int compute_cut_ii) {
    string source_s = string.Empty;
    string value_s = string.Empty; 
    char sign_c;
    decimal total_m = 0;
    decimal value_m = 0;
    double total_m2 = 0;
    double value_m2 = 0;
    char c_0 = ' ';
    char c_1 = ' ';
    int digit_i = 0;

    if (!edit_word_b(ref source_s, "+-*=/%")) {
      return 9;
    }
  label_0:
    if (!set_name_b(ref w_data_n, ref w_kind_s, source_s)) {
      return 9;
    }
  label_1:
    if (z_n.equal_b(w_data_n.type1_s, "+", "-")) {
      c_0 = w_data_n.type1_s[0];
      digit_i = w_data_n.length2;
    } 
    else {
      digit_i = 0;
      // Non-signed types turn rounding and cutting off.
      compute_cut_ii = -1;
      if ("F" == w_data_n.type1_s) {
        c_0 = w_data_n.type1_s[0];
      }
      else {
        c_0 = '+';
      }
    }
    if ('=' == edit_c) {
      if (!edit_word_b(ref source_s, "+*-/%")) {
        return 9;
      }
      if (!set_data_b(ref source_s, ref c_1, source_s)) { 
        return 9;
      }
    } 
    else {
      // 'X+=5' form: the current value is the left operand, and '=' must follow the operator.
      source_s = w_data_n.data_s;
      if (!edit_left_b("=")) {
        return 9;
      }
    }
    sign_c = edit_c;
    if (c_0 == 'F') {
      if (!z_n.to_double_b(ref total_m2, source_s, 1)) {
        return 5;
      }
    }
    else if (!z_n.to_decimal_b(ref total_m, source_s, c_0, 1)) {
      return 5;
    }
    if (!edit_word_b(ref source_s, ",}")) {
      return 9;
    }
    if (!set_data_b(ref source_s, ref c_1, source_s)) {
      return 9;
    }
    if (c_0 == 'F') {
      if (!z_n.to_double_b(ref value_m2, source_s, 1)) {
        return 5;
      }
      if ('+' == sign_c) {
        total_m2 += value_m2;
      }
      else if ('-' == sign_c) {
        total_m2 -= value_m2;
      }
      else if ('*' == sign_c) {
        total_m2 *= value_m2;
      }
      else if ('/' == sign_c) {
        total_m2 /= value_m2;
      }
      else if ('%' == sign_c) {
        total_m2 %= value_m2;
      }
      value_s = total_m2.ToString();
    }
    else {
      if (!z_n.to_decimal_b(ref value_m, source_s, '-', 1)) {
        return 5;
      }
      if ('+' == sign_c) {
        total_m += value_m;
      }
      else if ('-' == sign_c) {
        total_m -= value_m;
      }
      else if ('*' == sign_c) {
        total_m *= value_m;
      }
      else if ('/' == sign_c) {
        total_m /= value_m;
      }
      else if ('%' == sign_c) {
        total_m %= value_m;
      }
      if (0 == compute_cut_ii) {
        // Math.Round uses banker's rounding by default: 2.345 with length2 2 gives 2.34.
        total_m = Math.Round(total_m, digit_i);
      } 
      value_s = total_m.ToString();
      // Cutting drops the digits after length2 decimals without rounding, and with length2 0 also
      // drops the decimal point: 3.149 with 2 gives '3.14', with 0 gives '3'.
      if (1 == compute_cut_ii) {
        int ix;
        if (-1 != (ix = value_s.IndexOf('.'))) {
          if (0 < digit_i) {
            ix += 1 + digit_i;
          }
          value_s = value_s.Substring(0, Math.Min(ix, value_s.Length));
        }
      }
    }
    if (0 != w_data_set_i(value_s)) {
      return 5;
    }
    if ('}' == edit_c) {
      return 0;
    }
    // The next assignment names a new target, or gives an empty name to apply another operation to
    // the same target.
    if (!edit_word_b(ref source_s, "+*-/%=")) {
      return 9;
    }
    if (string.Empty != source_s) {
      goto label_0;
    }
    goto label_1;
  }

  /// <summary>
  /// Reads one record from read_n and assigns its CSV fields by position to the comma-separated
  /// names of the current operand. Empty names skip a field, and missing fields give ''. Returns 1
  /// at end of file, 5 on a read or store failure and 9 on a parse failure.
  /// </summary>
  int read(read_l read_n) {
    string source_s = string.Empty;
    string value_s = string.Empty;
    int read_ret_i;
    int ix = 0;
    ArrayList datas_a = new ArrayList();

    if (0 != (read_ret_i = read_n.read())) {
      if (1 == read_ret_i) { 
        return 1;
      }
      return 5;
    }
    z_n.csv_in_v(datas_a, read_n.data_s, read_n.file_s);
  label_0:
    if (!edit_word_b(ref source_s, ",}")) {
      return 9;
    }
    if (string.Empty != source_s) {
      if (!set_name_b(ref w_data_n, ref w_kind_s, source_s)) {
        return 9;
      }
      if (ix < datas_a.Count) {
        value_s = (string)datas_a[ix];
      } 
      else {
        value_s = string.Empty; 
      }
      if (0 != w_data_set_i(value_s)) {
        return 5;
      }
    }
    if (',' == edit_c) {
      ix++; goto label_0;
    }
    return 0;
  }

  /// <summary>
  /// Aligns output table operand 1 (alias O, column prefix o_o_s) with input table operand 2 (alias
  /// I) on the key columns of operand 3. Operand 4 lists the data columns, operand 5 adds a
  /// condition on O and operand 6 one on I. Up to three statements run in order: cancel O rows,
  /// update O rows from I, insert missing rows; each variant stops at a different step. Returns the
  /// first nonzero sql_usr result, or the last result.
  /// </summary>
  int replace() {
    string[] keys_sx, datas_sx;
    string source_s, str_s = string.Empty, extra0_s = string.Empty, extra1_s = string.Empty;

    int ret_i = 0;
    if (string.Empty == opt1_s) {
      z_n.err_s = "OUTPUT TABLE NAME IS NULL";
      return 1;
    }
    if (string.Empty == opt2_s) {
      z_n.err_s = "INPUT TABLE NAME IS NULL";
      return 1;
    }
    if (string.Empty == opt3_s) {
      z_n.err_s = "KEYS NAME IS NULL";
      return 1;
    }
    keys_sx = opt3_s.Split(new char[] { ',' });
    datas_sx = opt4_s.Split(new char[] { ',' });
    if (string.Empty != opt5_s) {
      extra0_s = " AND (" + opt5_s + ")";
    }
    if (string.Empty != opt6_s) {
      extra1_s = " AND (" + opt6_s + ")";
    }
    if (!z_n.equal_b(cmd2_s, "REPLACE_PART2", "REPLACE_PART_ADD", "REPLACE_PART_ADD2", "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2")) {
      source_s = "UPDATE " + (!("M" == z_n.db_s) ? opt1_s + " " : string.Empty) 
      + (!("P" == z_n.db_s) ? "O " : string.Empty) + " SET " + z_n.z_update_s("CANCEL", string.Empty)
      + ("M" != z_n.db_s ? string.Empty : " FROM " + opt1_s + " O") + " WHERE"
      + (!(z_n.equal_b(cmd2_s, "REPLACE_ALL", "REPLACE_ALL2")) ? string.Empty : " NOT") + " EXISTS(SELECT " + z_n.dot_string_s(keys_sx[0]) + " FROM " + opt2_s + " I";
      str_s = " WHERE ";
      foreach (string value in keys_sx) {
        source_s += str_s + z_n.program_n.o_o_s + z_n.dot_string_s(value) + "=I." + z_n.dot_string_s(value);
        str_s = " AND ";
      }
      if (z_n.equal_b(cmd2_s, "REPLACE_PART", "REPLACE_PART_CANCEL")) {
        source_s += " AND I.Z_CANCEL<>' '";
      } 
      else if ("REPLACE_ALL" == cmd2_s) {
        source_s += " AND I.Z_CANCEL=' '";
      }
      source_s += (extra1_s + ")AND " + z_n.program_n.o_o_s + "Z_CANCEL=' '" + extra0_s);
      ret_i = z_n.sql_n.sql_usr(source_s, usr_s);
      if (0 != ret_i) {
        goto label_0;
      }
      // REPLACE_PART_CANCEL only cancels.
      if ("REPLACE_PART_CANCEL" == cmd2_s) {
        goto label_0;
      }
    }
    // Step 2 updates matched O rows from I. P and M use SET ... FROM; other databases use a
    // (columns)=(SELECT ...) form with an EXISTS guard.
    source_s = "UPDATE " + (!("M" == z_n.db_s) ? opt1_s + " " : string.Empty) + (!("P" == z_n.db_s) ? "O " : string.Empty) + "SET ";
    if (z_n.equal_b(z_n.db_s, "M", "P")) {
      source_s += z_n.z_update_s("ADD_CHANGE", z_n.program_n.o_o_s);
      if (string.Empty != opt4_s.Trim()) {
        foreach (string value in datas_sx) {
          source_s += "," + z_n.dot_string_s(value) + "=I." + z_n.dot_string_s(value);
        }
      }
      str_s = " FROM " + (!("P" == z_n.db_s) ? opt1_s + " O," : string.Empty) + opt2_s + " I WHERE ";
    } 
    else {
      source_s += ("(" + z_n.z_update_s("ADD_CHANGE1", z_n.program_n.o_o_s));
      if (string.Empty != opt4_s.Trim()) {
        foreach (string value in datas_sx) {
          source_s += "," + z_n.dot_string_s(value);
        }
      }
      source_s += ")=(SELECT " + z_n.z_update_s("ADD_CHANGE2", z_n.program_n.o_o_s);
      if (string.Empty != opt4_s.Trim()) {
        foreach (string value in datas_sx) {
          source_s += ",I." + z_n.dot_string_s(value);
        }
      }
      str_s = " FROM " + opt2_s + " I WHERE ";
      foreach (string value in keys_sx) {
        source_s += str_s + z_n.program_n.o_o_s + z_n.dot_string_s(value) + "=I." + z_n.dot_string_s(value);
        str_s = " AND ";
      }
      str_s = extra1_s + ") WHERE EXISTS(SELECT 'X' FROM " + opt2_s + " I WHERE ";
    }
    foreach (string value in keys_sx) {
      source_s += str_s + z_n.program_n.o_o_s + z_n.dot_string_s(value) + "=I." + z_n.dot_string_s(value);
      str_s = " AND ";
    }
    // Only rows whose data differs, with a NULL on one side counting as a difference, or rows that
    // are cancelled are updated. Without data columns, only cancelled O rows are revived.
    if (string.Empty != opt4_s.Trim()) {
      str_s = " AND(";
      foreach (string value in datas_sx) {
        source_s += str_s + z_n.program_n.o_o_s + z_n.dot_string_s(value) + "<>I." + z_n.dot_string_s(value) 
        + " OR " + z_n.program_n.o_o_s + z_n.dot_string_s(value) + " IS NULL AND I." + z_n.dot_string_s(value) + " IS NOT NULL"
        + " OR " + z_n.program_n.o_o_s + z_n.dot_string_s(value) + " IS NOT NULL AND I." + z_n.dot_string_s(value) + " IS NULL";
        str_s = " OR ";
      }
      source_s += (" OR " + z_n.program_n.o_o_s + "Z_CANCEL<>' ')");
    } 
    else {
      source_s += (" AND " + z_n.program_n.o_o_s + "Z_CANCEL<>' '");
    }
    if (!cmd2_s.EndsWith("2")) {
      source_s += " AND I.Z_CANCEL=' '";
    }
    source_s += extra1_s + (!z_n.equal_b(z_n.db_s, "M", "P") ? ")" : string.Empty) + extra0_s;
    // PART_CHANGE variants update only live O rows, and PART_ADD variants only cancelled ones.
    if (z_n.equal_b(cmd2_s, "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2")) {
      source_s += " AND " + z_n.program_n.o_o_s + "Z_CANCEL=' '";
    } 
    else if (z_n.equal_b(cmd2_s, "REPLACE_PART_ADD", "REPLACE_PART_ADD2")) {
      source_s += " AND " + z_n.program_n.o_o_s + "Z_CANCEL<>' '";
    }
    ret_i = z_n.sql_n.sql_usr(source_s, usr_s);
    if (0 != ret_i) {
      goto label_0;
    }
    // The CHANGE variants stop before inserting.
    if (z_n.equal_b(cmd2_s, "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2", "REPLACE_PART_CANCEL")) {
      goto label_0;
    }
    source_s = "INSERT INTO " + opt1_s + "(" + z_n.z_insert_name_s();
    foreach (string value in keys_sx) {
      source_s += "," + z_n.dot_string_s(value);
    }
    if (string.Empty != opt4_s) {
      foreach (string value in datas_sx) {
        source_s += "," + z_n.dot_string_s(value);
      }
    }
    source_s += ")SELECT " + z_n.z_insert_value_s();
    foreach (string value in keys_sx) {
      source_s += "," + z_n.dot_string_s(value);
    }
    if (string.Empty != opt4_s) {
      foreach (string value in datas_sx) {
        source_s += "," + z_n.dot_string_s(value);
      }
    }
    source_s += " FROM " + opt2_s + " I WHERE NOT EXISTS(SELECT " + z_n.dot_string_s(keys_sx[0]) + " FROM " + opt1_s;
    str_s = (!("P" == z_n.db_s) ? " O" : string.Empty) + " WHERE ";
    foreach (string value in keys_sx) {
      source_s += str_s + z_n.program_n.o_o_s + z_n.dot_string_s(value) + "=I." + z_n.dot_string_s(value);
      str_s = " AND ";
    }
    source_s += ")";
    if (!cmd2_s.EndsWith("2")) {
      source_s += "AND I.Z_CANCEL=' '";
    }
    source_s += extra1_s;
    ret_i = z_n.sql_n.sql_usr(source_s, usr_s);

  label_0:
    return ret_i;
  }

  /// <summary>
  /// Stores a value into w_data_n through data_l.set_i. KEEP items are also saved with set_keep_b
  /// under the name without its first character, upper-cased. The stored value is traced with
  /// quotes doubled. Returns set_i's result, or 5 when the KEEP save fails.
  /// </summary>
  int w_data_set_i(string s_si) {
    int ret_i = 0;
    ret_i = w_data_n.set_i(s_si, z_n);
    if (0 == ret_i && "KEEP" == w_kind_s && !z_n.program_n.set_keep_b(w_data_n.name_s.Substring(1).ToUpper(), w_data_n.data_s)) ret_i = 5;
    z_n.trace_v(0, w_data_n.name_s + "=\"" + w_data_n.data_s.Replace("\"", "\"\"") + "\"");
    return ret_i;
  }

  /// <summary>
  /// Resets the output buffer sql0_a and its record and column counts.
  /// </summary>
  int output_clear_v() {
    z_n.program_n.output_record_cnt = 0; z_n.program_n.output_column_cnt = 0;
    z_n.program_n.sql0_a.Clear();
    return 0;
  }

  /// <summary>
  /// Appends each comma-separated value of the current operand, evaluated by set_data_b, to sql0_a
  /// as one record. output_column_cnt counts this record's values and output_record_cnt counts
  /// records.
  /// </summary>
  int output() {
    string edit_s = string.Empty, value_s = string.Empty;
    char sign_c= ' ';
 
    z_n.program_n.output_column_cnt = 0;
  label_0:
    if (!edit_word_b(ref edit_s, ",}")) {
      return 9;
    }
    if (!set_data_b(ref value_s, ref sign_c, edit_s)) {
      return 9;
    }
    z_n.program_n.sql0_a.Add(value_s);
    z_n.program_n.output_column_cnt++;
    if (',' == edit_c) {
      goto label_0;
    }
    z_n.program_n.output_record_cnt++;
    return 0;
  }

  /// <summary>
  /// Evaluates each comma-separated value, joins them with z_n.csv_out_s, which also gives the
  /// separator for the next value according to the file, and writes one line. Returns 9 on a parse
  /// failure and 5 when write_b fails.
  /// </summary>
  int write_i(write_l write_ni) {
    string edit_s = string.Empty;
    string value_s = string.Empty; 
    string sep_s = string.Empty;
    string source_s = string.Empty;
    string next_sep_s = string.Empty;
    char sign_c = ' ';

  label_0:
    if (!edit_word_b(ref edit_s, ",}")) {
      return 9;
    }
    if (!set_data_b(ref value_s, ref sign_c, edit_s)) {
      return 9;
    }
    source_s += sep_s + z_n.csv_out_s(ref next_sep_s, value_s, write_ni.file_s); sep_s = next_sep_s;
    if (',' == edit_c) {
      goto label_0;
    }
    if (!write_ni.write_b(source_s)) {
      return 5;
    }
    return 0;
  }

  /// <summary>
  /// Reports a table as found through err_s and the database's found_s marker in db_error_s.
  /// </summary>
  void table_found_v(string s_si) {
    z_n.err_s = "Table \"" + s_si + "\" is found";
    z_n.db_error_s = z_n.db_n.found_s;
  }

  /// <summary>
  /// Builds and runs INSERT INTO table with z_n's audit columns first, then each listed column with
  /// the SQL literal of the data item of the same name. Returns 9 if a name is unknown, else
  /// sql_usr's result.
  /// </summary>
  public int insert(string table_si, string datas_si) {
    string[] datas_sx;
    string str_s = string.Empty;
    int ix;
    data_l data_n = new data_l();
    string kind_s = string.Empty;

    str_s = "INSERT INTO " + table_si + "(" + z_n.z_insert_name_s();
    datas_sx = datas_si.Split(new char[] { ',' });
    for (ix = 0; ix < datas_sx.Length; ix++) {
      str_s += "," + z_n.dot_string_s(datas_sx[ix]);
    }
    str_s += ")VALUES(" + z_n.z_insert_value_s();
    for (ix = 0; ix < datas_sx.Length; ix++) {
      if (!z_n.program_n.find_name_b(ref data_n, ref kind_s, datas_sx[ix].Trim())) {
        z_n.err_s = "Data name (" + datas_sx[ix].Trim() + ") is not found";
        return 9;
      }
      str_s += "," + z_n.sql_data_s(data_n, string.Empty);
    }
    str_s += ")";
    return z_n.sql_n.sql_usr(str_s, usr_s);
  }
}
