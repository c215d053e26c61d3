/*
 * Drives one screen program: it reads sign switches from the program text, builds SQL fragments
 * from key and data items, checks a person's password and their job or group rights against the
 * security tables, and keeps screen state such as the message line, clock, scroll offsets and
 * record counters. Most state is shared through z_n. prog_s and prog are the parse cursor,
 * sql_n.sql_a and db_record_cnt hold the last query result, and err_s and sw_err carry errors. The
 * code reads each result from sql_a straight after its query. The nested programs in
 * z_n.program_list_n give old_data_b its outer scopes.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Collections;
using System.Data.SqlClient;
using System.Security.Cryptography;
using IBM.Data.DB2;

public partial class program_l
{
//########################################################
//# Program
//########################################################
	private int sw_check_b(int i_ii, string s1_si, string s2_si)
	{
		// Scans the i_ii characters after the cursor z_n.prog and the sign that follows them. It
		// returns 0 when the text ends or holds '=' in that span, or when no '+' or '-' follows. A
		// sign is first tried through prog_left_b with s1_si and then s2_si, with '+' giving 2 and
		// '-' giving 1. Otherwise the cursor skips the span and the sign, and '-' gives 2 while
		// '+' gives 1. Example: i_ii 2 and text "ab-" with no prefix match moves prog by 3 and
		// returns 2.
		int a= 0;
		for (a= 0; a < i_ii; a++)
		{
			if (z_n.prog_s.Length <= z_n.prog+a
			 || z_n.prog_s[z_n.prog+a] == '=')
			{
				return 0;
			}
		}
		if (z_n.prog_s.Length > z_n.prog+i_ii
		 && z_n.equal_b(z_n.prog_s[z_n.prog+i_ii],'+','-'))
		{
			if (z_n.prog_left_b(s1_si + "+"))
			{
				return 2;
			}
			if (z_n.prog_left_b(s1_si + "-"))
			{
				return 1;
			}
			// s2_si is an optional second spelling; an empty one is not tried.
			if (string.Empty != s2_si)
			{
				if (z_n.prog_left_b(s2_si + "+"))
				{
					return 2;
				}
				if (z_n.prog_left_b(s2_si + "-"))
				{
					return 1;
				}
			}
			if (z_n.prog_s[z_n.prog+i_ii] == '-')
			{
				z_n.prog += i_ii + 1;
				return 2;
			}
			 z_n.prog += i_ii + 1;
			 return 1;
		}
		return 0;
	}
	private bool old_data_b(ref data_l data_nr, ref string s_sr, ref char type_cr, string name_si)
	{
		// Outputs are cleared first, so a failed search leaves empty text and a blank type.
		s_sr = string.Empty;
		type_cr = ' ';
		if (name_si.Length > 0)
		{
			// With only the current program on the list there is no outer scope, and the search
			// reports success with the cleared values.
			if (z_n.program_list_n.a.Count == 1)
			{
				return true;
			}
			// Starts at the entry just below the last one (the current program) and moves toward
			// the first, so the nearest enclosing program wins.
			for (int a= z_n.program_list_n.a.Count - 2; a >= 0; a--)
			{
				// A name starting "&." is rewritten with that program's table alias, e.g. alias T1
				// turns "&.CODE" into "&T1.CODE".
				string x= (! name_si.StartsWith("&.")) ? name_si : "&"+((program_l)z_n.program_list_n.a[a]).table_alias_s+name_si.Substring(1);
			
				// Lists are tried in the order data_a, set_a, work_a, table_a, and the first hit
				// ends the search.
				if (set_data_b(ref data_nr, ref s_sr, ref type_cr, x, ((program_l)z_n.program_list_n.a[a]).data_a)
			 	 || set_data_b(ref data_nr, ref s_sr, ref type_cr, x, ((program_l)z_n.program_list_n.a[a]).set_a)
			 	 || set_data_b(ref data_nr, ref s_sr, ref type_cr, x, ((program_l)z_n.program_list_n.a[a]).work_a)
			 	 || set_data_b(ref data_nr, ref s_sr, ref type_cr, x, ((program_l)z_n.program_list_n.a[a]).table_a))
				{
					return true;
				}
			}
		}
		return false;
	}
	public bool now_kind_b()
	{
		// Tests the current section kind through equal_b against DATA, SET, PASSWORD and START.
		return z_n.equal_b(now_kind_s, "DATA", "SET", "PASSWORD", "START");
	}
	public void display_msg_v(string s_si)
	{
		// Stores the text, then mode -1 colours and draws it.
		msg_data_n.data_s = s_si;
		display_msg_v(-1);
	}
	public void display_msg_v(int sw_ii)
	{
		// No message line is drawn while the password section runs.
		if ("PASSWORD" == now_kind_s)
		{
			return;
		}
		// sw_ii selects the mode: 0 clears, -1 redraws the stored text, and any other value shows
		// the section message or, when sw_err is set, the error text.
		if (sw_ii == 0)
		{
			msg_data_n.org_Brush_n = z_n.Brush_n('N');
			msg_data_n.data_s = string.Empty;
		}
		else if (sw_ii == -1)
		{
			// Brush 'L' when there is text, 'N' when it is empty.
			msg_data_n.org_Brush_n = z_n.Brush_n(string.Empty != msg_data_n.data_s ? 'L' : 'N');
		}
		else if (z_n.SW_OFF == z_n.sw_err)
		{
			// With no error, the section's message_s is edited into the message buffer.
			z_n.edit_b(ref msg_data_n.data_s, now_n.message_s);
			msg_data_n.org_Brush_n = z_n.Brush_n(string.Empty != msg_data_n.data_s ? 'L' : 'N');
		}
		else
		{
			// Error mode uses the red brush and err_s as the text, and traces the database error
			// before err_s.
			msg_data_n.org_Brush_n = z_n.Brush_n('R');
			msg_data_n.data_s = z_n.err_s;
			if (string.Empty != z_n.db_error_s)
			{
				z_n.trace_v(1, "DB_ERROR:" + z_n.db_error_s);
			}
			z_n.trace_v(1, z_n.err_s);
		}
		display_v(0, msg_data_n, 2, 4);
	}
	private string get_sql_select_s(string s_si, int lock_ii)
	{
		// The table name is edited into table_edit_s before use.
		z_n.edit_b(ref table_edit_s, table_s);
		// With lock_ii 1, lock1_s follows the table name and lock2_s ends the statement. The WHERE
		// list comes from key items (mark 'K'), e.g. "SELECT A FROM T WHERE K1=... AND K2=...".
		return "SELECT " + s_si
		     + " FROM " + table_edit_s + (lock_ii != 1 ? string.Empty : z_n.db_n.lock1_s)
		     + " WHERE" + sql_data_all_s(" AND ", 'K', 1, string.Empty)
		     + (lock_ii != 1 ? string.Empty : z_n.db_n.lock2_s);	
	}
	private string sql_data_s(ref string sep_sr, data_l data_ni, string sep_si, int name_ii, string chg_si)
	{
		// The separator emitted now is the incoming one. sep_sr switches to sep_si only once an
		// item is emitted, so the first emitted item gets the leading separator and later items
		// get sep_si.
		string separator_s= sep_sr;
		// For a CHANGE in an INPUT program, an item whose value matches its saved value, directly
		// or through compare_save_b, is skipped and leaves the separator unchanged.
		if ("CHANGE" == chg_si
		 && "INPUT" == program_s)
		{
			if (data_ni.data_s == data_ni.data_save_s)
			{
				return string.Empty;
			}
			if (data_ni.compare_save_b(data_ni.data_s, z_n))
			{
				return string.Empty;
			}
		}
		sep_sr = sep_si;
		// Type "E" with empty data is compared with " IS " instead of "=".
		string eq_s= ("E" == data_ni.type1_s && string.Empty == data_ni.data_s ? " IS " : "=");
		// With name_ii 1 the item name and operator come first; otherwise only the formatted value
		// is returned.
		return separator_s
		     + (name_ii != 1 ? string.Empty : z_n.dot_string_s(data_ni.name_s) + eq_s)
		     + z_n.sql_data_s(data_ni, string.Empty);
	}
	private string sql_data_all_s(string sep_si, char mark_ci, int name_ii, string chg_si)
	{
		int a;

		string now_s= string.Empty;
		// Starts as one space, so the first item follows "WHERE" directly and later items are
		// joined by sep_si.
		string sep1_s= " ";
		// For mark 'K', the key items of set_a come before those of data_a.
		if (mark_ci == 'K')
		{
			// Index 0 of set_a and data_a is skipped; items start at 1.
			for (a = 1; set_a.Count > a; a++)
			{
				if (((data_l)set_a[a]).mark1_c == 'K')
				{
					now_s += sql_data_s(ref sep1_s, (data_l)set_a[a], sep_si, name_ii, chg_si);
				}
			}
		}
		for (a = 1; data_a.Count > a; a++)
		{
			if (mark_ci == ((data_l)data_a[a]).mark1_c)
			{
				now_s += sql_data_s(ref sep1_s, (data_l)data_a[a], sep_si, name_ii, chg_si);
			}
		}
		// Empty when no item carries the mark.
		return now_s;
	}
//*--------------------------------*
//* password_b
//*--------------------------------*
	private bool password_b(int sw_ii)
	{
		// Returns true and sets sw_security_b when the person may run the current job. With sw_ii
		// 1 the password check is skipped and only the rights check runs.
		int attempt_count_i= 0;
		string now_s= string.Empty;
		// The use date and computer stamp, shared by every UPDATE below.
		string sql_update_s= "ZZZZ_USE_DATE17=" + z_n.db_n.now17_s 
		                  + ",ZZZZ_USE_COMPUTER=" + z_n.sql_char_s(z_n.computer_s);
		if (1 == sw_ii)
		{
		}
		else
		{
//*   check user's password
			if (z_n.sql_n.sql_dbo_zzzz("SELECT ZZZZ_PASSWORD,"
			                    	+ "ZZZZ_SECURITY_MARK,"
			                        + "ZZZZ_PERSON_NAME,"
			                        + "ZZZZ_PERMISSION,"
			                        + "CASE WHEN ZZZZ_BEGIN_DATE>" + z_n.db_n.now8_s
			                        + " THEN ZZZZ_BEGIN_DATE " 
			                        + " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<" + z_n.db_n.now8_s
			                        + " THEN ZZZZ_END_DATE"
			                        + " WHEN ZZZZ_PASSWORD_LIMIT_DATE!=' ' AND ZZZZ_PASSWORD_LIMIT_DATE<" + z_n.db_n.now8_s
			                        + " THEN 'LIMIT'"
			                        + " ELSE ' ' END,"
			                        + "ZZZZ_ERROR_COUNT FROM "
			                        + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_TABLE "
			                        + "WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
			                        + " AND ZZZZ_SECURITY_MARK IN('PERSON','ADMIN','GUEST')"
			                        + " AND Z_CANCEL=' '") != 0)
			{
				// A failing query ends the login.
				return false;
			}
			// Exactly one active row must exist for the person with mark PERSON, ADMIN or GUEST.
			// sql_a then holds password, mark, name, permission, a date status and the error count
			// in slots 0 to 5. The status is the future begin date, the past end date, LIMIT for
			// an expired password, or blank.
			if (z_n.db_record_cnt != 1)
			{
				return false;
			}
			// Shows the status beside the password field: "Change Password" for LIMIT, otherwise
			// "Person " with the date, and red whenever it is non-empty.
			display_v("LIMIT" == (string)z_n.sql_n.sql_a[4] 
			        ? "Change Password" 
			        : string.Empty != (string)z_n.sql_n.sql_a[4] 
			          ? "Person " + z_n.datetime_edit_s((string)z_n.sql_n.sql_a[4], 1) 
			          : string.Empty,
			          2,
			          10 + ((data_l)z_n.security_a[PASSWORD]).column + z_n.txt_password_cnt,
			          17,
			          string.Empty != (string)z_n.sql_n.sql_a[4] ? 'R' : 'N');
//*   check password's attempt count
			if (! z_n.to_int_b(ref attempt_count_i, (string)z_n.sql_n.sql_a[5], '+'))
			{
				// An unreadable error count is treated as 5.
				attempt_count_i = 5;
			}
			// At 5 failures or an expired password, job ZZZZ010121 is started for the person.
			if (attempt_count_i == 5 
			 || "LIMIT" == (string)z_n.sql_n.sql_a[4])
			{
				z_n.process_i("ZZZZ010121", 
				              "ZZZZ_ARG_PERSON=" +z_n.arg_set_s(((data_l)z_n.security_a[PERSON]).data_s), 
				              "REAL");
			}
			// Shows the stored count as "n/5", red from 5 on.
			display_v(attempt_count_i <= 0 ? string.Empty : (string)z_n.sql_n.sql_a[5] + "/5", 
			          2,
			          6 + ((data_l)z_n.security_a[PASSWORD]).column + z_n.txt_password_cnt,
			          3,
			          attempt_count_i>=5?'R' : 'N');
			// Five or more failures, or any date status, refuse the login before the password is
			// hashed.
			if (attempt_count_i > 4)
			{
				return false;
			}	
			if (string.Empty!=(string)z_n.sql_n.sql_a[4])
			{
				return false;
			}
			// Hashes person, setup and typed password with password_l.pwd_s. The stored value is
			// right-padded with spaces to 16 characters before comparing.
			now_s= password_l.pwd_s(((data_l)z_n.security_a[PERSON]).data_s, 
			                        z_n.setup_s, 
			                        ((data_l)z_n.security_a[PASSWORD]).data_s);
			string saved_s= (string)z_n.sql_n.sql_a[0];
			while (saved_s.Length < 16)
			{
				saved_s += " ";
			}
			if (now_s != saved_s)
			{
//*   password is not matched
				if (attempt_count_i < 5)
				{
					// Counts the failure in the table and stamps the use date and computer.
					z_n.sql_n.sql_dbo_zzzz("UPDATE " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_TABLE"
					                  + " SET " + sql_update_s + ",ZZZZ_ERROR_COUNT=ZZZZ_ERROR_COUNT+1"
					                  + " WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s));
				}
				// The screen shows the count after this failure, e.g. stored 2 becomes "3/5".
				attempt_count_i++;
				display_v(string.Empty + attempt_count_i + "/5", 
				          2,
				          6 + ((data_l)z_n.security_a[PASSWORD]).column + z_n.txt_password_cnt,
				          3,
				          attempt_count_i>=5?'R' : 'N');
				return false;
			}
//*   password is matched
			attempt_count_i = 0;
			// On a match, the person's mark, name and permission are copied into z_n for
			// security_check_b.
			z_n.person_security_s = (string)z_n.sql_n.sql_a[1];
			z_n.person_name_s     = (string)z_n.sql_n.sql_a[2];
			z_n.person_permission_s = (string)z_n.sql_n.sql_a[3];
			if (z_n.person_s != ((data_l)z_n.security_a[PERSON]).data_s)
			{
				z_n.person_s = ((data_l)z_n.security_a[PERSON]).data_s;
			}
			display_v(z_n.person_name_s, 1, 1, 16, 'N');
			// pass_date_s keeps the first 8 characters of the local time formatted by datetime_s.
			z_n.pass_date_s= (z_n.datetime_s(System.DateTime.Now,0)).Substring(0,8);
		}
//*   check person's security
		if (security_check_b())
		{
		}
		else
		{
//*   check job's date
			if (z_n.sql_n.sql_dbo_zzzz("SELECT CASE WHEN ZZZZ_BEGIN_DATE>" + z_n.db_n.now8_s
			                        + " THEN ZZZZ_BEGIN_DATE " 
			                        + " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<" + z_n.db_n.now8_s
			                        + " THEN ZZZZ_END_DATE"
			                        + " ELSE ' ' END FROM "
			                        + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_JOB_TABLE "
			                        + "WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
			                        + " AND ZZZZ_JOB=" + z_n.sql_char_s(z_n.job_s)
			                        + " AND Z_CANCEL=' '") != 0)
			{
				return false;
			}
			// No row for this person and job, so the groups that include the job are checked
			// instead.
			if (1 > z_n.db_record_cnt)
			{
//*   check group's date
			if (z_n.sql_n.sql_dbo_zzzz("SELECT CASE WHEN ZZZZ_BEGIN_DATE>" + z_n.db_n.now8_s
			                        + " THEN ZZZZ_BEGIN_DATE " 
			                        + " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<" + z_n.db_n.now8_s
			                        + " THEN ZZZZ_END_DATE"
			                        + " ELSE ' ' END,"
			                        + "G2.ZZZZ_GROUP FROM "
			                        + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_G_TABLE G2,"
			                        + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_G_JOB_TABLE G3 "
			                        + "WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
			                        + " AND ZZZZ_JOB=" + z_n.sql_char_s(z_n.job_s) 
			                        + " AND G2.ZZZZ_GROUP=G3.ZZZZ_GROUP AND G2.Z_CANCEL=' ' AND G3.Z_CANCEL=' ' ORDER BY 1")
			                      	  != 0)
				{
					return false;
				}
				// No group grants the job either, so access is refused.
				if (1 > z_n.db_record_cnt)
				{
					return false;
				}
				// ORDER BY 1 sorts the rows by the date status. Slot 0 is the status and slot 1
				// the group. A non-empty status refuses access and shows "Group " with the date in
				// red.
				if (string.Empty != (string)z_n.sql_n.sql_a[0])
				{
					display_v("Group " + z_n.datetime_edit_s((string)z_n.sql_n.sql_a[0], 1),
					          2,
					          10 + ((data_l)z_n.security_a[PASSWORD]).column + z_n.txt_password_cnt,
					          17,
					          'R');
					return false;
				}
				// Stamps the use date and computer on that group row.
				z_n.sql_n.sql_dbo_zzzz("UPDATE " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_G_TABLE"
				                  + " SET " + sql_update_s
				                  + " WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
				                  + " AND ZZZZ_GROUP=" + z_n.sql_char_s((string)z_n.sql_n.sql_a[1]));
			}
			else
			{
				// A job row was found. A non-empty date status refuses access and shows "Job "
				// with the date.
				if (string.Empty != (string)z_n.sql_n.sql_a[0])
				{
					display_v("Job " + z_n.datetime_edit_s((string)z_n.sql_n.sql_a[0], 1),
					          2,
					          10 + ((data_l)z_n.security_a[PASSWORD]).column + z_n.txt_password_cnt,
					          17,
					          'R');
					return false;
				}
				// Stamps the use date and computer on the job row.
				z_n.sql_n.sql_dbo_zzzz("UPDATE " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_JOB_TABLE"
				                  + " SET " + sql_update_s
				                  + "  WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
				                  + " AND ZZZZ_JOB=" + z_n.sql_char_s(z_n.job_s));
			}
		}
		// Access is granted: the error count is reset to 0 and the use stamp is written.
		z_n.sql_n.sql_dbo_zzzz("UPDATE " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_SECURITY_TABLE"
		                  + " SET " + sql_update_s + ",ZZZZ_ERROR_COUNT=0"
		                  + " WHERE ZZZZ_PERSON=" + z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s));
		// Removes paint item 2 and marks the program as secured.
		paint_list_n.remove_v(2);
		sw_security_b = true;
		return true;
	}
//*--------------------------------*
//* security_check_b
//*--------------------------------*
	private bool security_check_b()
	{
		// Grants access without the job tables. ADMIN always reaches the permission test, PERSON
		// only on menus marked "P", since && binds before ||. The menu and person permissions are
		// then compared through equal_b with "ZZZZ".
		if ("ADMIN" == z_n.person_security_s
		 || "P" == z_n.menu_security_s
		 && "PERSON" == z_n.person_security_s)
		{
			if (z_n.equal_b(z_n.menu_permission_s,
			                "ZZZZ",
			                z_n.person_permission_s))
			{
				return true;
			}
		}
		// In TEST mode, any non-GUEST passes when equal_b accepts the permissions in either order.
		// A menu marked "A" still needs ADMIN.
		if ("TEST" == z_n.test_s
		 && "GUEST" != z_n.person_security_s)
		{
			if (z_n.equal_b(z_n.person_permission_s,
				            "ZZZZ",
			                z_n.menu_permission_s)
			 || z_n.equal_b(z_n.menu_permission_s,
				            "ZZZZ",
				            z_n.person_permission_s))
			{
				if ("A" != z_n.menu_security_s
				 || "ADMIN" == z_n.person_security_s)
				{
					return true;
				}
			}
		}
		// Otherwise the caller checks the job and group tables.
		return false;
	}
//*--------------------------------*
//* display_time_v
//*--------------------------------*
	public void display_time_v()
	{
		// Takes the time from sql_n.sql_time_s, edits it, cuts it to 16 characters and shows it at
		// row 1, column 62.
		z_n.time_s = z_n.datetime_edit_s(z_n.sql_n.sql_time_s(),1).Substring(0,16);
		display_v(z_n.time_s,1,62,16,'N');
	}
//*--------------------------------*
//* set_record_cnt_first_v
//*--------------------------------*
	public void set_record_cnt_first_v()
	{
		set_record_cnt_v(0);
	}
//*--------------------------------*
//* set_record_cnt_v
//*--------------------------------*
	public void set_record_cnt_v()
	{
		set_record_cnt_v(1);
	}
	private void set_record_cnt_v(int sw_ii)
	{
	// Base counter: rows of earlier pages plus the current line. Example: form_max 20, page_now 3
	// and line_now 1 give 41. In mode 1, line_cnt 2, column_cnt 2 and line_occurs 10 then give
	// 41+1+10 = 52.
	record_cnt= form_max * (page_now - 1) + line_now;
	if (sw_ii == 0)
	 {
	    // Mode 0 resets the occurrence counters to the first line and column.
	    line_cnt= 1;
	    column_cnt= 1;
	}
	else
	 {
	    record_cnt += line_cnt - 1
	       + (column_cnt - 1) * line_occurs;
	}
    }
//*--------------------------------*
//* section_color
//*--------------------------------*
	public int section_color()
	{
		// Colours apply only during DATA, SQL and START sections; other kinds return 0.
		if ("DATA" != now_kind_s
		 && "SQL" != now_kind_s 
		 && "START" != now_kind_s)
		{
			return 0;
		}
		// Kind, test mode and trace switch are saved. The COLOR section then runs with tracing set
		// to "0", and all three are restored afterwards.
		string save_name_s     = now_kind_s;		
		string save_test_s     = z_n.real_test_s;		
		string save_sw_trace_s = z_n.sw_trace_s;		
		now_kind_s = "COLOR";
		z_n.sw_trace_s = "0";
		int rv_i= section_n.section("COLOR",(data_l)etc_a[COLOR]);
		now_kind_s = save_name_s;
		z_n.real_test_s = save_test_s;
		z_n.sw_trace_s  = save_sw_trace_s;
		return rv_i;
	}
	public bool scroll_set_b(ref int x_ir, ref int y_ir)
	{
		// Maps a click to content coordinates. With vertical scrolling, points above
		// scroll_y_line_top are kept as is. Lower points move up by scroll_y_offset and fail if
		// they land above the top. Example: top 5 and offset 3 turn y 7 into 4, which fails, and y
		// 10 into 7.
		if (sw_y_scroll == 1)
		{
			if (y_ir < scroll_y_line_top)
			{
				return true;
			}
			y_ir -= scroll_y_offset;
			if (y_ir < scroll_y_line_top)
			{
				return false;
			}
		}
		// Horizontal scrolling only shifts points below click_set_bottom; a result beyond
		// form_x_max falls outside the form.
		if (sw_x_scroll != 0
		 && y_ir > click_set_bottom)
		{
			x_ir -= scroll_x_offset;
			if (x_ir > form_x_max)
			{
				return false;
			}
		}
		return true;
	}
	public int get_keep(string name_si)
	{
		// Looks up the value kept under name_si for this computer. On a hit, sql_a holds ZZZZ_KEEP
		// and Z_CANCEL, and the query status is returned.
		return z_n.sql_n.sql_dbo_zzzz_real_test("SELECT ZZZZ_KEEP,Z_CANCEL FROM "
		                                + z_n.sql_n.m_real_dbo_zzzz_s() + "_KEEP_TABLE "
		                                + "WHERE ZZZZ_COMPUTER=" + z_n.sql_char_s(z_n.computer_s)
		                                + " AND ZZZZ_NAME=" + z_n.sql_nchar_s(name_si));
	}
	public bool set_keep_b(string name_si, string data_si)
	{
		// form_length limits the name to 30 and the value to 80.
		if (z_n.form_length(name_si) > 30)
		{
			z_n.err_s = "from length(NAME)>30 (!" + name_si + ")";
			return false;
		}
		if (z_n.form_length(data_si) > 80)
		{
			z_n.err_s = "from length(VALUE)>80 (!" + name_si + ")";
			return false;
		}
		get_keep(name_si);
		// Two fields mean a row exists: a cancelled row (Z_CANCEL non-empty) is updated with mode
		// ADD and a live one with CHANGE. Otherwise a new row is inserted.
		if (z_n.sql_n.sql_a.Count != 2)
		{
			if (z_n.sql_n.sql_dbo_zzzz_real_test("INSERT INTO "
			                             + z_n.sql_n.m_real_dbo_zzzz_s() + "_KEEP_TABLE("
			                             + z_n.z_insert_name_s()
			                             + ",ZZZZ_COMPUTER,ZZZZ_NAME,ZZZZ_KEEP)"
			                             + "VALUES(" + z_n.z_insert_value_s() + ","
			                                         + z_n.sql_char_s(z_n.computer_s) + ","
			                                         + z_n.sql_nchar_s(name_si) + ","
			                                         + z_n.sql_nchar_s(data_si) + ")") != 0)
			{
				return false;
			}
		}
		else if (z_n.sql_n.sql_dbo_zzzz_real_test("UPDATE "
		                                  + z_n.sql_n.m_real_dbo_zzzz_s() + "_KEEP_TABLE"
		                                  + " SET " + z_n.z_update_s(string.Empty != (string)z_n.sql_n.sql_a[1] ? "ADD" : "CHANGE",
		                                                             string.Empty) + ","
		                                  + "ZZZZ_KEEP=" + z_n.sql_nchar_s(data_si)
		                                  + " WHERE ZZZZ_COMPUTER=" + z_n.sql_char_s(z_n.computer_s)
		                                  + " AND ZZZZ_NAME=" + z_n.sql_nchar_s(name_si)) != 0)
		{
			return false;
		}
		return true;
	}
	public bool compute_b(ref int i_ir, string s_si)
	{
		// Evaluates "name" or "name op name" over data items into a non-negative int, where op is
		// one of + - * / %. Splitting on every operator must give two parts, so exactly one
		// operator is allowed. Example: QTY=3 and PRICE=4 give 12 for "QTY*PRICE", while
		// "QTY-PRICE" gives -1 and fails.
		char[] mark_c= new char[]{'+','-','*','/','%'};
		int index_i= 0;
		int value1_i= 0;
		int value2_i= 0;
		string[] name_s= { string.Empty, string.Empty };
		string data_s= string.Empty;
		char type_c= ' ';
		if ((index_i=s_si.IndexOfAny(mark_c)) != -1)
		{
			name_s= s_si.Split(mark_c);
			if (name_s.Length != 2)
			{
				z_n.err_s = "Only One(+-*/%)";
				return false;
			}
			// Each operand is found by name and parsed as an int after trimming.
			if (! set_data_b(ref data_s, ref type_c, name_s[0]))
			{
				z_n.err_s = "Data name \"" + name_s[0] + "\" is not found";
				return false;
			}
			if (! z_n.to_int_b(ref value1_i, data_s.Trim(), '-'))
			{
				z_n.err_s = "\"" + data_s.Trim() + "\" is not right(not numeric)";
				return false;
			}
			if (! set_data_b(ref data_s, ref type_c, name_s[1]))
			{
				z_n.err_s = "Data name \"" + name_s[1] + "\" is not found";
				return false;
			}
			if (! z_n.to_int_b(ref value2_i, data_s.Trim(), '-'))
			{
				z_n.err_s = "\"" + data_s.Trim() + "\" is not right(not numeric)";
				return false;
			}
			// Division or remainder by zero is refused before computing.
			if (value2_i == 0
			 && (s_si[index_i] == '/' || s_si[index_i] == '%'))
			{
				z_n.err_s = "\"" + s_si + "\" is not right(divide by zero)";
				return false;
			}
			if (s_si[index_i] == '+')
			{
				 value1_i += value2_i;
			}
			else if (s_si[index_i] == '-')
			{
				 value1_i -= value2_i;
			}
			else if (s_si[index_i] == '*')
			{
				 value1_i *= value2_i;
			}
			else if (s_si[index_i] == '%')
			{
				 value1_i %= value2_i;
			}
			else
			{
				 // Only '/' remains at this point.
				 value1_i /= value2_i;
			}
		}
		else
		{
			if (! set_data_b(ref data_s, ref type_c, s_si))
			{
				z_n.err_s = "Data name \"" + s_si + "\" is not found";
				return false;
			}
			if (! z_n.to_int_b(ref value1_i, data_s.Trim(), '-'))
			{
				z_n.err_s = "\"" + data_s.Trim() + "\" is not right(not numeric)";
				return false;
			}
		}
		// Negative results are refused; i_ir is written only on success.
		if (0 > value1_i)
		{
			z_n.err_s = "\"" + s_si + "=" + value1_i + "\" is not right(minus)";
			return false;
		}
		i_ir= value1_i;
		return true;
	}
	public int  section(string kind_si, int cnt_ii)
	{
		// Saves the current kind, list and count in fields, switches to kind_si over etc_a, runs
		// the section, then restores them.
		save_now_kind_s    = now_kind_s;
		save_now_a         = now_a;
		save_now_cnt       = now_cnt;
		now_kind_s         = kind_si;
		now_a              = etc_a;
		now_cnt            = cnt_ii;
		// The trace header is written only when the kind differs from the last one traced.
		if (section_nld_kind_s != now_kind_s)
		{
			z_n.trace_v(0, "*=*=*(" + now_kind_s + ")*=*=*");
			section_nld_kind_s = now_kind_s;
		}
		// set_s is "S" only in SET sections.
		z_n.set_s = ("SET"==now_kind_s ? "S" : string.Empty);
		int rv_i = section_n.section();
		now_kind_s         = save_now_kind_s;
		now_a              = save_now_a;
		now_cnt            = save_now_cnt;
		return rv_i;
	}
	//*--------------------------------*
	//* set_line_column_v
	//*--------------------------------*
	public void set_line_column_v()
	{
		line=   line_start + line_offset   * (line_cnt - 1);
		column=             column_offset  * (column_cnt - 1);
	}
//*--------------------------------*
//* table_1
//*--------------------------------*
	private int table_1()
	{
		// Returns non-zero, with sw_err set, when another master table still holds rows with this
		// record's key values. Returns 0 when none do or nothing applies.
		string sql_s= string.Empty;
		int    now_i= 0;
		// No key list means there is nothing to check.
		if (string.Empty == program_name_key_s)
		{
			return 0;
		}
		string[] key_s= program_name_key_s.Split(',');
		z_n.edit_b(ref sql_s, table_s);
		z_n.sql_n.define_table_b(sql_s, usr_s);
		// Only tables defined as MAST are checked.
		if ("MAST" != z_n.sql_n.table_mast_work_s)
		{
			return 0;
		}
		// Lists the other TABLE objects, excluding this table, that have a column for every key
		// name; quotes inside key names are doubled.
		sql_s= "SELECT ZZZZ_NAME FROM "
		+ z_n.sql_n.table_top_sys_s + "ZZZZ_SYS_MAST_" + z_n.sql_n.table_permission_s + "_OBJECT_VIEW O"
		+ " WHERE ZZZZ_KIND='TABLE' AND ZZZZ_NAME<>"
		+ z_n.db_n.n_s + "'" + z_n.sql_n.table_name_s + "'" ;
		for (now_i= 0; key_s.Length > now_i; now_i++)
		{
			sql_s += " AND EXISTS"
			      +  "(SELECT ZZZZ_NAME FROM "
			      +  z_n.sql_n.table_top_sys_s + "ZZZZ_SYS_MAST_" + z_n.sql_n.table_permission_s + "_COLUMN_VIEW C"
			      +  " WHERE C.ZZZZ_DATA_NAME=" +  z_n.db_n.n_s + "'" + key_s[now_i].Replace("'", "''") + "'"
			      +  " AND C.ZZZZ_NAME=O.ZZZZ_NAME)";
		}
		ArrayList a_a= new ArrayList();
		rc = z_n.sql_n.sql_usr(a_a,sql_s,z_n.inp_out_s);
            	if (z_n.SW_OFF != rc)
            	{
                	z_n.sw_err = rc;
                	return rc;
		}
		// Each table found is counted for rows not cancelled whose key items equal this record's
		// keys.
		for (now_i= 0; now_i < a_a.Count; now_i++)
		{
			sql_s= "SELECT COUNT(*) FROM " + z_n.sql_n.table_top_s + a_a[now_i]
			     + " WHERE Z_CANCEL=' ' AND "
			     + sql_data_all_s(" AND ",
			                      'K',
			                      1,
			                      string.Empty);
			rc = z_n.sql_n.sql_usr(sql_s, z_n.inp_out_s);
			if (z_n.SW_OFF != rc)
			{
			   z_n.sw_err= rc;
			   return rc;    
			}
			// Any non-zero count stops with SW_ERROR, and err_s names the table and the count.
			if ("0" != (string)z_n.sql_n.sql_a[0])
			{
				z_n.err_s = "1_TABLE(" + a_a[now_i] + ") COUNT(" + z_n.sql_n.sql_a[0] + ")";
				z_n.sw_err = z_n.SW_ERROR;
				return z_n.sw_err;
			}	
		}
		return 0;
	}
//*--------------------------------*
//* read_etc_b
//*--------------------------------*
	public bool read_etc_b()
	{
		int       no_i      = 0;
		int       version_i = 0;
		data_l    data_n    = new data_l();
		// Initialises switches and fixed items, then checks version numbers from fix_a.
		// ZZZZ_VERSION1 must equal version_l.VERSION1.
		if (! z_n.init_sw_b())
		{
			return false;
		}
		if (! z_n.init_fix_b())
		{
			return false;
		}
		if (! find_name_b(ref no_i, ref data_n, "ZZZZ_VERSION1", z_n.fix_a))
		{
			z_n.err_s = "\"@ZZZZ_VERSION1\" is not found";
			return false;
		}
		if (! z_n.to_int_b(ref version_i, data_n.data_s, '+'))
		{
			z_n.err_s = "@ZZZZ_VERSION1 NOT NUMERIC";
			return false;
		}
		if (version_i != version_l.VERSION1)
		{
			z_n.err_s = "@ZZZZ_VERSION1(" + version_i + ") != " + version_l.VERSION1 + " UNMATCH";
			return false;
		}
		// Except for the four listed jobs, ZZZZ_VERSION2 must exist and be no greater than
		// version_l.VERSION2; e.g. a stored 7 against 6 fails.
		if ("ZZZZ010511" != z_n.job_s
		 && "ZZZZ010531" != z_n.job_s
		 && "ZZZZ010121" != z_n.job_s
		 && "ZZZZ010137" != z_n.job_s)
		{
			if (! find_name_b(ref no_i, ref data_n, "ZZZZ_VERSION2", z_n.fix_a))
			{
				z_n.err_s = "\"@ZZZZ_VERSION2\" is not found";
				return false;
			}
			if (! z_n.to_int_b(ref version_i, data_n.data_s, '+'))
			{
				z_n.err_s = "@ZZZZ_VERSION2 NOT NUMERIC";
				return false;
			}
			if (version_i > version_l.VERSION2)
			{
				z_n.err_s = "@ZZZZ_VERSION2(" + version_i + ") > " + version_l.VERSION2
				          + "OLD VERSION(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 OK)";
				return false;
			}
		}
		return true;
	}
}
