/*
 * Sets up a program_l instance and supplies the login, keep-value and arithmetic services its
 * sections call. The constructor creates the readers and writers and the fixed entries of etc_a,
 * data_a and set_a, and copies the login state of a parent program. password_b checks the person's
 * password against the security table and then the menu, job or group rights. It also updates the
 * error count and last-use stamps. The remaining helpers turn page and line counters into record
 * numbers and screen positions, and run COLOR and other etc_a sections with kind and list saved
 * and restored.
 */
using System;
using System.Windows.Forms;

public partial class program_l {
  public program_l(z_l z_ni, program_l program_ni) {
    z_n = z_ni;
    read1_n = new read_l(z_n);
    read2_n = new read_l(z_n);
    write1_n = new write_l(z_n);
    write2_n = new write_l(z_n);
    // Sets the third control entry to 2 and sizes the text and option arrays at seven slots each.
    CONTROL_IX[C_3] = 2;
    text_sx = new string[7];
    opt_org_sx = new string[7];
    dir_n = new dir_l(z_n);
    dir_dir_n = new dir_dir_l(z_n);
    section_n = new section_l(z_n);
    // The order of the etc_a adds sets the index of each entry. etc_a[JUDGE] and etc_a[COLOR] use
    // these indexes, with " JUDGE" added last.
    etc_a.Add(new data_l(" BEGIN", z_n));
    keyboard_n = new keyboard_l(z_n);
    // The data_a and set_a placeholders at index 0 are skipped by sql_data_all_s, which starts at
    // 1.
    data_a.Add(new data_l("_START", z_n));
    ((data_l)data_a[0]).length0 = 1;
    ((data_l)data_a[0]).length1 = 1;
    ((data_l)data_a[0]).title_s = "_START";
    etc_a.Add(new data_l(" STOP_BEFORE", z_n));
    etc_a.Add(new data_l(" STOP_AFTER", z_n));
    etc_a.Add(new data_l("_END", z_n));
    etc_a.Add(new data_l(" SQL", z_n));
    etc_a.Add(new data_l(" COLOR", z_n));
    etc_a.Add(new data_l(" JUDGE", "", "9", 2, 1, 1, 1, 0, z_n));
    ((data_l)etc_a[JUDGE]).title_s = " JUDGE";
    set_a.Add(new data_l("_DUMMY", "", "!", 2, 1, 2, 2, 0, z_n));
    // The message line is a single data_l, 77 characters wide.
    msg_data_n = new data_l(z_n);
    msg_data_n.length0 = 77;
    msg_data_n.length1 = 77;

    // A child program takes its parent's login ID, password and security flag, so its user does
    // not have to log in again.
    if (null != program_ni) {
      login_password_s = program_ni.login_password_s;
      login_id_s = program_ni.login_id_s;
      sw_security_b = program_ni.sw_security_b;
    }
  }

  /// <summary>
  /// A value of 1 for sw_ii skips the password check and goes straight to the rights check.
  /// Otherwise the check needs exactly one live PERSON, ADMIN or GUEST row.
  /// </summary>
  private bool password_b(int sw_ii) {
    int person_p = 0;
    string pass_s = "";
    string update_s = "ZZZZ_USE_DATE17=" + z_n.db_n.now17_s + ",ZZZZ_USE_COMPUTER=" + z_n.sql_char_s(z_n.computer_s);
    string s;

    if (1 == sw_ii) {
    }
    else {
      // Result columns are 0 password, 1 security mark, 2 name, 3 permission, 4 status and 5 error
      // count. The status holds a future begin date, a past end date, "LIMIT" for an expired
      // password, or blank.
      if (0 != z_n.sql_n.sql_dbo_zzzz("SELECT ZZZZ_PASSWORD,ZZZZ_SECURITY_MARK,ZZZZ_PERSON_NAME,ZZZZ_PERMISSION,CASE WHEN ZZZZ_BEGIN_DATE>" + z_n.db_n.now8_s
        + " THEN ZZZZ_BEGIN_DATE "
        + " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<" + z_n.db_n.now8_s + " THEN ZZZZ_END_DATE"
        + " WHEN ZZZZ_PASSWORD_LIMIT_DATE!=' ' AND ZZZZ_PASSWORD_LIMIT_DATE<" + z_n.db_n.now8_s + " THEN 'LIMIT' ELSE ' ' END,ZZZZ_ERROR_COUNT"
        + " FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_TABLE WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
        + " AND ZZZZ_SECURITY_MARK IN('PERSON','ADMIN','GUEST') AND Z_CANCEL=' '")
      )
        return false;
      if (1 != z_n.db_record_cnt)
        return false;

      display_v("LIMIT" == (string)z_n.sql_n.sql_a[4] ? "Change Password" : "" != (string)z_n.sql_n.sql_a[4] ? "Person " + z_n.datetime_edit_s((string)z_n.sql_n.sql_a[4], 1) : "", 2
        , 10 + ((data_l)z_n.security_a[PASSWORD]).column + z_n.txt_password_cnt, 17, "" == (string)z_n.sql_n.sql_a[4] ? 'N' : 'R');

      // An error count that does not parse is treated as 5, which locks the person out below.
      if (!z_n.to_int_b(ref person_p, (string)z_n.sql_n.sql_a[5], '+'))
        person_p = 5;
      // A locked person or an expired password starts process ZZZZ010121 for this person.
      if (5 == person_p || "LIMIT" == (string)z_n.sql_n.sql_a[4])
        z_n.process_i("ZZZZ010121", "ZZZZ_ARG_PERSON=" + z_n.arg_set_s(((data_l)z_n.security_a[PERSON]).data_s), "REAL");

      display_v(person_p > 0 ? (string)z_n.sql_n.sql_a[5] + "/5" : "", 2, 6 + ((data_l)z_n.security_a[PASSWORD]).column + z_n.txt_password_cnt, 3, person_p < 5 ? 'N' : 'R');
      if (person_p > 4)
        return false;
      if ("" != (string)z_n.sql_n.sql_a[4])
        return false;

        // The entered password is hashed with the person and setup values. The stored value is
        // padded with spaces to 16 characters so the two strings can match.
        pass_s = password_l.pwd_s(((data_l)z_n.security_a[PERSON]).data_s, z_n.setup_s, ((data_l)z_n.security_a[PASSWORD]).data_s);
        s = (string)z_n.sql_n.sql_a[0];
        while (16 > s.Length)
          s += " ";

        if (pass_s != s) {
          // The count rises in the database only below 5. The display still shows the attempt, so
          // a count of 3 becomes "4/5", and it turns red at 5.
          if (5 > person_p) {
            z_n.sql_n.sql_dbo_zzzz("UPDATE " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_TABLE SET " + update_s + ",ZZZZ_ERROR_COUNT=ZZZZ_ERROR_COUNT+1"
              + " WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s));
          }

          display_v((++person_p) + "/5", 2, 6 + ((data_l)z_n.security_a[PASSWORD]).column + z_n.txt_password_cnt, 3, person_p < 5 ? 'N' : 'R');

          return false;
        }

        person_p = 0;
        z_n.person_security_s = (string)z_n.sql_n.sql_a[1];
        z_n.person_name_s = (string)z_n.sql_n.sql_a[2];
        z_n.person_permission_s = (string)z_n.sql_n.sql_a[3];
      if (z_n.person_s != ((data_l)z_n.security_a[PERSON]).data_s) {
		  z_n.person_s = ((data_l)z_n.security_a[PERSON]).data_s;
      }
      display_v(z_n.person_name_s, 1, 1, 16, 'N');
      // Stores the first eight characters of the current time from datetime_s as the pass date.
      z_n.pass_date_s = z_n.datetime_s(DateTime.Now, 0).Substring(0, 8);
    }

    // If the menu rights do not pass, the person needs a live job row for z_n.job_s. Failing that,
    // a live group linked to that job is needed, and its dates must not bar use.
    if (security_check_b()) {
    }
    else {
      int job_p = 0;

      if (0 != z_n.sql_n.sql_dbo_zzzz("SELECT CASE WHEN ZZZZ_BEGIN_DATE>" + z_n.db_n.now8_s + " THEN ZZZZ_BEGIN_DATE "
        + " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<" + z_n.db_n.now8_s + " THEN ZZZZ_END_DATE ELSE ' ' END"
        + " FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_JOB_TABLE WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
        + " AND ZZZZ_JOB=" + z_n.sql_char_s(z_n.job_s) + " AND Z_CANCEL=' '")
      )
        return false;
      else if (1 > z_n.db_record_cnt) {
        // ORDER BY 1 puts a blank date first, so a usable group is taken ahead of a dated one.
        if (0 != z_n.sql_n.sql_dbo_zzzz("SELECT CASE WHEN ZZZZ_BEGIN_DATE>" + z_n.db_n.now8_s + " THEN ZZZZ_BEGIN_DATE "
          + " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<" + z_n.db_n.now8_s + " THEN ZZZZ_END_DATE ELSE ' ' END,G2.ZZZZ_GROUP"
          + " FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_G_TABLE G2," + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_G_JOB_TABLE G3"
          + " WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s) + " AND ZZZZ_JOB=" + z_n.sql_char_s(z_n.job_s)
          + " AND G2.ZZZZ_GROUP=G3.ZZZZ_GROUP AND G2.Z_CANCEL=' ' AND G3.Z_CANCEL=' ' ORDER BY 1")
        )
          return false;
        else if (1 > z_n.db_record_cnt)
          return false;
        else if ("" != (string)z_n.sql_n.sql_a[0]) {
          display_v("Group " + z_n.datetime_edit_s((string)z_n.sql_n.sql_a[0], 1), 2, 10 + ((data_l)z_n.security_a[PASSWORD]).column + z_n.txt_password_cnt, 17, 'R');
          return false;
        }
        else
          z_n.sql_n.sql_dbo_zzzz("UPDATE " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_G_TABLE SET " + update_s + " WHERE ZZZZ_PERSON="
            + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s) + " AND ZZZZ_GROUP=" + z_n.sql_char_s((string)z_n.sql_n.sql_a[1]));
      }
      else if ("" != (string)z_n.sql_n.sql_a[0]) {
        display_v("Job " + z_n.datetime_edit_s((string)z_n.sql_n.sql_a[0], 1), 2, 10 + ((data_l)z_n.security_a[PASSWORD]).column + z_n.txt_password_cnt, 17, 'R');
        return false;
      }
      else
        z_n.sql_n.sql_dbo_zzzz("UPDATE "+ z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_JOB_TABLE SET " + update_s + "  WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
          + " AND ZZZZ_JOB=" + z_n.sql_char_s(z_n.job_s));
    }

    // A successful login resets the error count to 0 and stamps the time and computer of use.
    z_n.sql_n.sql_dbo_zzzz("UPDATE " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_TABLE SET " + update_s + ",ZZZZ_ERROR_COUNT=0 WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s));

    paint_list_n.remove_v(2);
    sw_security_b = true;
    return true;
  }

  private bool security_check_b() {
    // An ADMIN, or a PERSON on a "P" menu, passes when the menu permission is "ZZZZ" or equals the
    // person's permission.
    if ("ADMIN" == z_n.person_security_s || "P" == z_n.menu_security_s && "PERSON" == z_n.person_security_s)
      if (z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s))
        return true;
    // In TEST mode any non-guest passes when the permissions match either way or either one is
    // "ZZZZ". Only an ADMIN passes this way on an "A" menu.
    if ("TEST" == z_n.test_s && "GUEST" != z_n.person_security_s)
      if ((z_n.equal_b(z_n.person_permission_s, "ZZZZ", z_n.menu_permission_s) || z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s)))
        if ("A" != z_n.menu_security_s || "ADMIN" == z_n.person_security_s)
          return true;

    return false;
  }

  public void display_time_v() {
    // Uses the time from the database instead of the local clock and shows it at column 62 of row
    // 1.
    z_n.time_s = z_n.datetime_edit_s(z_n.sql_n.sql_time_s(), 1).Substring(0, 16);
    display_v(z_n.time_s, 1, 62, 16, 'N');
  }

  public void set_record_cnt_first_v() {
    set_record_cnt_v(0);
  }

  public void set_record_cnt_v() {
    set_record_cnt_v(1);
  }

  private void set_record_cnt_v(int sw_ii) {
    record_cnt = form_max * (page_now - 1) + line_now;
    if (0 == sw_ii)
      line_cnt = column_cnt = 1;
    else
      record_cnt += line_cnt - 1 + (column_cnt - 1) * line_occurs;
  }

  /// <summary>
  /// Returns 0 unless the current kind is DATA, SQL or START. Otherwise it runs the COLOR section
  /// with tracing off and then puts back the kind, real_test_s and trace setting.
  /// </summary>
  public int section_color() {
    if ("DATA" != now_kind_s && "SQL" != now_kind_s && "START" != now_kind_s)
      return 0;
    else {
      string save_name_s = now_kind_s;
      string save_test_s = z_n.real_test_s;
      string save_sw_trace_s = z_n.sw_trace_s;
      int ii;

      now_kind_s = "COLOR";
      z_n.sw_trace_s = "0";
      ii = section_n.section("COLOR", (data_l)etc_a[COLOR]);
      now_kind_s = save_name_s;
      z_n.real_test_s = save_test_s;
      z_n.sw_trace_s = save_sw_trace_s;

      return ii;
    }
  }

  /// <summary>
  /// Turns click coordinates into scrolled ones. Points above scroll_y_line_top are taken
  /// unchanged. A point is rejected if its shifted y lands above that line, or its shifted x goes
  /// past form_x_max.
  /// </summary>
  public bool scroll_set_b(ref int x_ir, ref int y_ir) {
    if (1 == sw_y_scroll) {
      if (y_ir < scroll_y_line_top)
        return true;
      else {
        y_ir = y_ir - scroll_y_offset;

        if (y_ir < scroll_y_line_top)
          return false;
      }
    }

    // The horizontal offset applies only below click_set_bottom.
    if (sw_x_scroll != 0 && y_ir > click_set_bottom) {
      x_ir = x_ir - scroll_x_offset;

      if (x_ir > form_x_max)
        return false;
    }

    return true;
  }

  /// <summary>
  /// Returns the code from the SQL call and leaves the matched row in sql_n.sql_a, with the keep
  /// value at 0 and the cancel mark at 1.
  /// </summary>
  public int get_keep(string name_si) {
    return z_n.sql_n.sql_dbo_zzzz_real_test("SELECT ZZZZ_KEEP,Z_CANCEL FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_KEEP_TABLE WHERE ZZZZ_COMPUTER="
      + z_n.sql_char_s(z_n.computer_s) + " AND ZZZZ_NAME=" + z_n.sql_nchar_s(name_si));
  }

  /// <summary>
  /// The name may be at most 30 characters and the value at most 80, as form_length counts them.
  /// Each computer holds its own value for a name.
  /// </summary>
  public bool set_keep_b(string name_si, string data_si) {
    if (30 < z_n.form_length(name_si)) {
      z_n.err_s = "from length(NAME)>30 (!" + name_si + ")";
      return false;
    }
    else if (80 < z_n.form_length(data_si)) {
      z_n.err_s = "from length(VALUE)>80 (!" + name_si + ")";
      return false;
    }

    get_keep(name_si);
    // Anything other than one two-column row counts as absent, and a new row is inserted. An
    // existing row is updated as CHANGE if its cancel mark is blank and as ADD if not.
    if (2 != z_n.sql_n.sql_a.Count) {
      if (0 != z_n.sql_n.sql_dbo_zzzz_real_test("INSERT INTO " + z_n.sql_n.m_real_dbo_zzzz_s() + "_KEEP_TABLE(" + z_n.z_insert_name_s() + ",ZZZZ_COMPUTER,ZZZZ_NAME,ZZZZ_KEEP)"
        + "VALUES(" + z_n.z_insert_value_s() + "," + z_n.sql_char_s(z_n.computer_s) + "," + z_n.sql_nchar_s(name_si) + "," + z_n.sql_nchar_s(data_si) + ")"))
        return false;
    }
    else if (0 != z_n.sql_n.sql_dbo_zzzz_real_test("UPDATE " + z_n.sql_n.m_real_dbo_zzzz_s() + "_KEEP_TABLE SET " + z_n.z_update_s("" == (string)z_n.sql_n.sql_a[1] ? "CHANGE" : "ADD", "") + ",ZZZZ_KEEP=" + z_n.sql_nchar_s(data_si)
      + " WHERE ZZZZ_COMPUTER=" + z_n.sql_char_s(z_n.computer_s) + " AND ZZZZ_NAME=" + z_n.sql_nchar_s(name_si)
    ))
      return false;

    return true;
  }

  /// <summary>
  /// Takes a data name, or two names joined by one operator from + - * / %. It looks up both names,
  /// reads them as integers and writes the result to i_ir. Any failure returns false with err_s set
  /// and leaves i_ir unchanged.
  /// </summary>
  public bool compute_b(ref int i_ir, string s_si) {
    char[] op_cx = new char[] { '+', '-', '*', '/', '%' };
    int i = 0;
    int data1_i = 0;
    int data2_i = 0;
    string[] sa = new string[] { "", "" };
    string s_data = "";
    char type_c = ' ';

    if (-1 != (i = s_si.IndexOfAny(op_cx))) {
      sa = s_si.Split(op_cx);
      // "A+B-C" splits into three parts and is rejected.
      if (2 != sa.Length) {
        z_n.err_s = "Only One(+-*/%)";
        return false;
      }
      else if (!set_data_b(ref s_data, ref type_c, sa[0])) {
        z_n.err_s = "Data name \"" + sa[0] + "\" is not found";
        return false;
      }
      else if (!z_n.to_int_b(ref data1_i, s_data.Trim(), '-')) {
        z_n.err_s = "\"" + s_data.Trim() + "\" is not right(not numeric)";
        return false;
      }
      else if (!set_data_b(ref s_data, ref type_c, sa[1])) {
        z_n.err_s = "Data name \"" + sa[1] + "\" is not found";
        return false;
      }
      else if (!z_n.to_int_b(ref data2_i, s_data.Trim(), '-')) {
        z_n.err_s = "\"" + s_data.Trim() + "\" is not right(not numeric)";
        return false;
      }
      else if (0 == data2_i && ('/' == s_si[i] || '%' == s_si[i])) {
        z_n.err_s = "\"" + s_si + "\" is not right(divide by zero)";
        return false;
      }

      // With A = 7 and B = 3, "A%B" gives 1 and "A-B" gives 4.
      if ('+' == s_si[i])
        data1_i += data2_i;
      else if ('-' == s_si[i])
        data1_i -= data2_i;
      else if ('*' == s_si[i])
        data1_i *= data2_i;
      else if ('/' == s_si[i])
        data1_i /= data2_i;
      else
        data1_i %= data2_i;
    }
    else {
      if (!set_data_b(ref s_data, ref type_c, s_si)) {
        z_n.err_s = "Data name \"" + s_si + "\" is not found";
        return false;
      }
      else if (!z_n.to_int_b(ref data1_i, s_data.Trim(), '-')) {
        z_n.err_s = "\"" + s_data.Trim() + "\" is not right(not numeric)";
        return false;
      }
    }

    // A negative result is rejected, so "A-B" with A = 3 and B = 7 fails.
    if (0 > data1_i) {
      z_n.err_s = "\"" + s_si + "=" + data1_i + "\" is not right(minus)";
      return false;
    }

    i_ir = data1_i;
    return true;
  }

  /// <summary>
  /// Points now_a at etc_a and runs section_n for the given kind and count. It then restores the
  /// kind, list and count kept in the save_ fields.
  /// </summary>
  public int section(string kind_si, int cnt_ii) {
    save_now_kind_s = now_kind_s;
    save_now_a = now_a;
    save_now_cnt = now_cnt;
    now_kind_s = kind_si;
    now_a = etc_a;
    now_cnt = cnt_ii;

    // The banner is traced only when the kind changes from the last one traced.
    if (section_nld_kind_s != now_kind_s) {
      z_n.trace_v(0, "*=*=*(" + now_kind_s + ")*=*=*");
      section_nld_kind_s = now_kind_s;
    }

    // z_n.set_s is "S" only during a SET section and is cleared for any other kind.
    z_n.set_s = "SET" == now_kind_s ? "S" : "";

    int i = section_n.section();

    now_kind_s = save_now_kind_s;
    now_a = save_now_a;
    now_cnt = save_now_cnt;

    return i;
  }

  public void set_line_column_v() {
    // With line_start 5, line_offset 2 and line_cnt 3, line is 9. The first column is always at 0.
    line = line_start + line_offset * (line_cnt - 1);
    column = column_offset * (column_cnt - 1);
  }
}
