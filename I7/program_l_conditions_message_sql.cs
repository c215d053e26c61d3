/*
 * Builds the pieces of SQL and on-screen messages that a program_l run needs. sw_check_b reads a
 * '+' or '-' sign from the shared program text and can advance its cursor, and old_data_b looks up
 * a data name in the earlier programs of the program list. display_msg_v sets the colour and text
 * of the message line from the shared error state. get_sql_select_s and the sql_data helpers build
 * SELECT text from the fields marked 'K'.
 */
using System;
using System.Windows.Forms;

public partial class program_l {
  /// <summary>
  /// Returns 0 if any of the next i_ii characters at z_n.prog is missing or is '=', or if no '+' or
  /// '-' follows them. Otherwise it returns 2 or 1 from the first prog_left_b match of s1_si or
  /// s2_si with "+" or "-" appended. If none matches, it moves z_n.prog past the sign and returns 2
  /// for a bare '-' and 1 for a bare '+'.
  /// </summary>
  private int sw_check_b(int i_ii, string s1_si, string s2_si) {
    int i = 0;

    for (i = 0; i_ii > i; i++)
      if (z_n.prog_s.Length <= z_n.prog + i || '=' == z_n.prog_s[z_n.prog + i])
        return 0;

    if (z_n.prog_s.Length > z_n.prog + i_ii && z_n.equal_b(z_n.prog_s[z_n.prog + i_ii], '+', '-')) {
      if (z_n.prog_left_b(s1_si + "+"))
        return 2;
      else if (z_n.prog_left_b(s1_si + "-"))
        return 1;
      else {
        // An empty s2_si means there is no second form to try.
        if ("" != s2_si) {
          if (z_n.prog_left_b(s2_si + "+"))
            return 2;
          if (z_n.prog_left_b(s2_si + "-"))
            return 1;
        }

        if ('-' == z_n.prog_s[z_n.prog + i_ii]) {
          z_n.prog += i_ii + 1;
          return 2;
        }
        else {
          z_n.prog += i_ii + 1;
          return 1;
        }
      }
    }
    else
      return 0;
  }

  /// <summary>
  /// Clears both outputs first, so a false result leaves them empty. A single entry in the program
  /// list counts as found, with nothing set.
  /// </summary>
  private bool old_data_b(ref data_l data_nr, ref string s_sr, ref char type_cr, string name_si) {
    s_sr = "";
    type_cr = ' ';

    if (name_si.Length > 0) {
      if (1 == z_n.program_list_n.a.Count)
        return true;

      // Walks backward from the second-to-last program. For each program it searches data_a, then
      // set_a, work_a and table_a, and the first match wins.
      for (int i = z_n.program_list_n.a.Count - 2; 0 <= i; i--) {
        // A name of the form "&.X" gets that program's table alias, so alias T turns it into
        // "&T.X".
        string name1_s = name_si.StartsWith("&.") ? "&" + ((program_l)z_n.program_list_n.a[i]).table_alias_s + name_si.Substring(1) : name_si;
        if (set_data_b(ref data_nr, ref s_sr, ref type_cr, name1_s, ((program_l)z_n.program_list_n.a[i]).data_a))
          return true;
        if (set_data_b(ref data_nr, ref s_sr, ref type_cr, name1_s, ((program_l)z_n.program_list_n.a[i]).set_a))
          return true;
        if (set_data_b(ref data_nr, ref s_sr, ref type_cr, name1_s, ((program_l)z_n.program_list_n.a[i]).work_a))
          return true;
        if (set_data_b(ref data_nr, ref s_sr, ref type_cr, name1_s, ((program_l)z_n.program_list_n.a[i]).table_a))
          return true;
      }
    }

    return false;
  }

  public bool now_kind_b() {
    return z_n.equal_b(now_kind_s, "DATA", "SET", "PASSWORD", "START");
  }

  public void display_msg_v(string s_si) {
    msg_data_n.data_s = s_si;
    display_msg_v(-1);
  }

  /// <summary>
  /// A value of 0 clears the message. A value of -1 keeps the text and only picks the colour, 'N'
  /// when the text is empty and 'L' otherwise. Any other value shows now_n.message_s when no error
  /// is set, and shows err_s in 'R' and traces it when one is. PASSWORD sections never show a
  /// message.
  /// </summary>
  public void display_msg_v(int sw_ii) {
    if ("PASSWORD" == now_kind_s)
      return;

    if (0 == sw_ii) {
      msg_data_n.org_Brush_n = z_n.Brush_n('N');
      msg_data_n.data_s = "";
    }
    else if (-1 == sw_ii)
      msg_data_n.org_Brush_n = z_n.Brush_n("" == msg_data_n.data_s ? 'N' : 'L');
    else if (z_n.SW_OFF == z_n.sw_err) {
      z_n.edit_b(ref msg_data_n.data_s, now_n.message_s);
      msg_data_n.org_Brush_n = z_n.Brush_n("" == msg_data_n.data_s ? 'N' : 'L');
    }
    else {
      msg_data_n.org_Brush_n = z_n.Brush_n('R');
      msg_data_n.data_s = z_n.err_s;

      if ("" != z_n.db_error_s) {
        z_n.trace_v(1, "DB_ERROR:" + z_n.db_error_s);
      }

      z_n.trace_v(1, z_n.err_s);
    }

    display_v(0, msg_data_n, 2, 4);
  }

  /// <summary>
  /// The lock text from db_n is added only when lock_ii is 1. The WHERE clause joins every 'K'
  /// field as name=value with AND.
  /// </summary>
  private string get_sql_select_s(string s_si, int lock_ii) {
    z_n.edit_b(ref table_edit_s, table_s);

    return "SELECT " + s_si + " FROM " + table_edit_s + (1 == lock_ii ? z_n.db_n.lock1_s : "") + " WHERE" + sql_data_all_s(" AND ", 'K', 1, "")
      + (1 == lock_ii ? z_n.db_n.lock2_s : "");
  }

  /// <summary>
  /// The first item emitted gets the initial separator in sep_sr, and sep_sr then becomes sep_si
  /// for the items after it. An unchanged field that is skipped in CHANGE mode on an INPUT program
  /// returns "" and leaves the separator as it was.
  /// </summary>
  private string sql_data_s(ref string sep_sr, data_l data_ni, string sep_si, int name_ii, string chg_si) {
    string s = sep_sr;

    if ("CHANGE" == chg_si && "INPUT" == program_s) {
      if (data_ni.data_s == data_ni.data_save_s)
        return "";
      if (data_ni.compare_save_b(data_ni.data_s, z_n))
        return "";
    }

    sep_sr = sep_si;

    // An empty value of type "E" is written as "name IS value" instead of "name=value".
    return s + (1 == name_ii ? z_n.dot_string_s(data_ni.name_s) + ("E" == data_ni.type1_s && "" == data_ni.data_s ? " IS " : "=") : "")
      + z_n.sql_data_s(data_ni, "");
  }

  private string sql_data_all_s(string sep_si, char mark_ci, int name_ii, string chg_si) {
    int i = 0;
    string s1 = "";
    string s2 = " ";

    // Index 0 is skipped in both lists, since it holds the _START and _DUMMY entries the
    // constructor adds. Only 'K' also takes in set_a.
    if ('K' == mark_ci)
      for (i = 1; set_a.Count > i; i++)
        if ('K' == ((data_l)set_a[i]).mark1_c)
          s1 += sql_data_s(ref s2, (data_l)set_a[i], sep_si, name_ii, chg_si);

    for (i = 1; data_a.Count > i; i++) {
      if (mark_ci == ((data_l)data_a[i]).mark1_c)
        s1 += sql_data_s(ref s2, (data_l)data_a[i], sep_si, name_ii, chg_si);
    }

    return s1;
  }
}
