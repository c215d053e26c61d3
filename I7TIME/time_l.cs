/*
 * Runs one requested or scheduled group of jobs and reports how it ended. Main takes its settings
 * from a CGI request parsed by cgi_l or from positional arguments, and builds a four-part menu
 * code. It queries the menu table for the job steps under that code and runs each through z_l,
 * logging START and STOP around it. Status goes to the time table and time_send_v. Failures pass
 * through the err, send, errx and log labels, which may message a client machine and write an
 * error file.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.IO.Compression;

class time_l {
	private static z_l z_n = new z_l();
	private static cgi_l cgi_o;
	private static ArrayList menu_a = new ArrayList(),time_a = new ArrayList();
	private static int i = 0,rc = 0;
	private static bool sw_menu3_b = false;
	private static string work_s,jobg_s = "",step_s = "";
	private static string menu0_s = "????",menu1_s = "??",menu2_s = "??",menu3_s = "  ",opt_s = "ALL";
	private static string end_s = " ",client_s = "";
	private static string net_send_s = "End",time_job_s = "??-??";

	/// <summary>
	/// Doubles single quotes so a value fits inside a '...' SQL literal; null gives "".
	/// </summary>
	private static string sql_s(string s_si) {
		return (null == s_si) ? "" : s_si.Replace("'","''");
	}

	private static void Main(string[] arg_sxi) {
		string error_s = "";
		bool first_b = true;

		z_n.jobg_begin_time_s = z_n.datetime_s(DateTime.Now,0);
		if (version_l.version_b("TIME",arg_sxi)) {
			z_n.cgi_end_v();
			return;
		}
		z_n.person_s = " (TIME)";
		z_n.common_counter_v();
		// Two or more arguments mean command-line mode and skip the CGI setup.
		if (2 <= arg_sxi.Length) goto man;

		z_n.job_s = "CGI";
			if (1 == arg_sxi.Length) {
				z_n.system_s = arg_sxi[0];
				if (!z_n.option_b(z_n.server_file_path_s() + z_n.DIR_S + "BIN" + z_n.DIR_S,z_n.server_name_s + "_" + z_n.system_s + ".I")) {
					rc = 9;
					goto errx;
				}
			}
		if (0 == arg_sxi.Length) {
			z_n.err_s = "ARG.Length=0";
			rc = 9;
			goto errx;
		}
		string env_s = System.Environment.GetEnvironmentVariable("PATH_INFO");
		if (null == env_s) env_s = "";
		// A failed CGI parse reaches send with no client and rc 0, so only cgi_end_v runs.
		if ("" != env_s) {
			cgi_o = new cgi_l(z_n);
			if (!cgi_o.begin_b(env_s,arg_sxi)) goto send;
		}
// Argument positions: 0 language, 1 connect timeout (30 if rejected), 2 SQL timeout (600), 3 REAL
// or TEST, 4 system, 6 hour, 7 minute, 8 menu code or "/", 9 option, 10 client.
man:
		z_n.program_list_n = new program_list_l(z_n);
		z_n.program_c = 'T';
		if (0 == z_n.sw_cgi) if (0 < arg_sxi.Length) z_n.lang_system_s = z_n.lang_s = arg_sxi[0].ToUpper();
		if (1 < arg_sxi.Length) if (!z_n.to_int_b(ref z_n.timeout_connect,arg_sxi[1],'+')) z_n.timeout_connect = 30;
		if (2 < arg_sxi.Length) if (!z_n.to_int_b(ref z_n.timeout_sql,arg_sxi[2],'+')) z_n.timeout_sql = 600;
		if (3 < arg_sxi.Length) z_n.test_s = arg_sxi[3].ToUpper();
		if ("REAL" != z_n.test_s) z_n.test_s = "TEST";
		if (4 < arg_sxi.Length) z_n.system_s = arg_sxi[4].ToUpper();
		string option_s = z_n.server_file_path_s() + z_n.DIR_S + "BIN" + z_n.DIR_S;
		string filename_s = z_n.server_name_s + "_" + z_n.system_s + ".I";
		if (0 == z_n.sw_cgi) if (!z_n.option_b(option_s,filename_s)) {
			rc = 9;
			goto errx;
		}
		if (6 < arg_sxi.Length) z_n.hh_s = arg_sxi[6].ToUpper();
		if (7 < arg_sxi.Length) z_n.mm_s = arg_sxi[7].ToUpper();
		if (8 < arg_sxi.Length) {
			// "/" takes the code the time table holds for hh:mm, and the query must return exactly
			// one record.
			if ("/" == arg_sxi[8]) {
				work_s = "SELECT ZZZZ_MENU0" + z_n.db_n.c_s + "ZZZZ_MENU1" + z_n.db_n.c_s + "ZZZZ_MENU2 FROM " + z_n.sql_n.m_real_dbo_zzzz_s() +
					"_I_TIME_TABLE WHERE ZZZZ_HH='" + sql_s(z_n.hh_s) + "' AND  ZZZZ_MIN='" + sql_s(z_n.mm_s) + "' AND ZZZZ_TEST IN(' '" +
					("TEST" == z_n.test_s ? ",'TEST')" : ")") +
					" AND Z_CANCEL=' '";
				if (0 != z_n.sql_n.sql_dbo_zzzz(time_a,work_s)) {
					z_n.job_s = "????????";
					goto err;
				}
				if (1 != z_n.db_record_cnt) {
					z_n.job_s = "????????";
					z_n.err_s = "TIME (" + z_n.hh_s + ":" + z_n.mm_s + ") No good";
					goto err;
				}
				arg_sxi[8] = (string)time_a[0];
			}
			// Codes under four characters are padded with 'Z', so "AB" becomes "ZZAB". Longer
			// codes are cut 4-2-2-2, so "ABCD500102" gives ABCD, 50, 01 and 02, and only a code of
			// ten or more characters sets menu3.
			i = arg_sxi[8].Length;
			if (3 < i) menu0_s = arg_sxi[8].Substring(0,4).ToUpper();
			else if (3 == i) menu0_s = "Z" + arg_sxi[8].ToUpper();
			else if (2 == i) menu0_s = "ZZ" + arg_sxi[8].ToUpper();
			else if (1 == i) menu0_s = "ZZZ" + arg_sxi[8].ToUpper();
			if (5 < i) menu1_s = arg_sxi[8].Substring(4,2).ToUpper();
			if (7 < i) menu2_s = arg_sxi[8].Substring(6,2).ToUpper();
			if (9 < i) {
				menu3_s = arg_sxi[8].Substring(8,2).ToUpper();
				sw_menu3_b = true;
			}
			z_n.jobg_job_s = arg_sxi[8];
		}
		if (9 < arg_sxi.Length) opt_s = arg_sxi[9].ToUpper();
		if (10 < arg_sxi.Length) if ("-" != arg_sxi[10]) {
			// The first character is dropped, and "-" means no client.
			client_s = arg_sxi[10].Substring(1).ToUpper();
			z_n.trace_file_s = "_TRACE_" + client_s + ".TXT";
		}
		z_n.path_s = z_n.server_tmp_path_s();
		if (0 != z_n.change_dir(z_n.path_s)) {
			rc = 9;
			goto errx;
		}

		if (0 == z_n.sw_cgi) {
			z_n.job_s = jobg_s = menu0_s + menu1_s + menu2_s + menu3_s;
			time_job_s = z_n.hh_s + "-" + z_n.mm_s;
		}
		else {
			// The ten-character job from cgi_l is split the same way. The option becomes TRACE
			// under TEST and ONE otherwise.
			menu0_s = z_n.job_s.Substring(0,4);
			menu1_s = z_n.job_s.Substring(4,2);
			menu2_s = z_n.job_s.Substring(6,2);
			menu3_s = z_n.job_s.Substring(8,2);
			sw_menu3_b = true;
			opt_s = ("TEST" == z_n.test_s) ? "TRACE" : "ONE";
		}
		if (!z_n.program_n.read_etc_b()) {
			rc = 9;
			goto errx;
		}

		if ("TRACE" == opt_s || "TEST" == z_n.test_s) {
			z_n.sw_trace_s = "1";
			z_n.trace_v(0,"TIME_TRACE(" + z_n.job_s + ")");
		}
		// step_s builds the ZZZZ_MENU3 comparison: ">=" for ALL or AT runs menu3 and every later
		// step, and "=" for ONE or TRACE selects one. Any other option ends in err.
		if (z_n.equal_b(opt_s,"ALL","AT"))
			step_s = ">";
		else if (z_n.equal_b(opt_s,"ONE","TRACE"))
			step_s = "";
		else {
			if (z_n.equal_b(opt_s,"TIME","RUN")) {
				z_n.err_s = "STATUS(" + opt_s + ") No good";
				step_s = "*";
				goto err;
			}
			if ("START_TIME" == opt_s)
				z_n.err_s = "[START TIME < NOW+2]";
			else
				z_n.err_s = "OPTION(" + opt_s + ") No good";
			goto err;
		}

		if (menu1_s[0] < '5') {
			z_n.err_s = "menu1<'50'";
			goto err;
		}
		// Without menu3, every step above '00' is selected. TRACE drops the ZZZZ_TEST filter;
		// otherwise blank rows are taken, plus TEST rows in test mode.
		work_s = "SELECT ZZZZ_MENU3,ZZZZ_MENU FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_MENU_TABLE WHERE " +
			"ZZZZ_LANG='" + sql_s(z_n.lang_system_s) + "' AND ZZZZ_MENU0='" + sql_s(menu0_s) + "' AND " +
			" ZZZZ_MENU1='" + sql_s(menu1_s) + "' AND " + " ZZZZ_MENU2='" + sql_s(menu2_s) + "' AND " +
			" ZZZZ_MENU3" + (sw_menu3_b ? step_s + "='" + sql_s(menu3_s) + "' " : ">'00'") +
			("TRACE" == opt_s ? "" : " AND ZZZZ_TEST IN(' '" + (("TEST" == z_n.test_s) ? ",'TEST')" : ")")) +
			" AND Z_CANCEL=' '";
		if (0 != z_n.sql_n.sql_dbo_zzzz(menu_a,work_s)) goto err;

		if (0 == z_n.db_record_cnt) {
			z_n.err_s = "JOB NOT FOUND(" + z_n.job_s + ")";
			goto err;
		}

		z_n.program_list_n.add_last_v();
		// menu_a holds MENU3 and MENU pairs, hence the step of 2. Each step gets a fresh last
		// program-list entry, RUN status and a START log, and then its program is read, fetched
		// and has its BEGIN section run. Only ALL and AT go past the first step.
		for (i = 0;i < menu_a.Count;i += 2) {
			z_n.begin_time_s = z_n.datetime_s(DateTime.Now,0);
			z_n.program_list_n.del_last_v();
			z_n.program_list_n.add_last_v();
			z_n.real_test_s = z_n.test_s;
			z_n.job_s = menu0_s + menu1_s + menu2_s + menu_a[i];
			z_n.job_name_s = (string)menu_a[i + 1];
			if ("" == z_n.jobg_begin_job_s) {
				z_n.jobg_begin_job_s = z_n.job_s;
				z_n.jobg_begin_menu_s = z_n.job_name_s;
			}
			z_n.update_time("RUN","");
			// BEGIN is sent once, before the first step.
			if (first_b) {
				first_b = false;
				z_n.time_send_v("",z_n.jobg_job_s,"BEGIN",opt_s);
			}
			z_n.insert_time_log("",z_n.job_s,"START",z_n.job_name_s);
			if (!z_n.read_program_b()) goto err;
			if (!z_n.program_n.fetch_b()) goto err;
			if (0 != z_n.program_n.section("BEGIN",z_n.program_n.BEGIN)) goto err;
			z_n.use_job(1);
			z_n.insert_time_log(z_n.begin_time_s,z_n.job_s,"STOP",z_n.job_name_s);
			if ("ALL" != opt_s && "AT" != opt_s) {
				break;
			}
		}
		z_n.job_s = jobg_s;
		z_n.update_time("","");
        z_n.time_send_v(z_n.jobg_begin_time_s,z_n.job_s,"END",opt_s);
		z_n.err_s = "";
		goto send;

// Failures after setup set ERROR in the time table and in the trace and send it by time_send_v. rc
// stays 0 here, so no error file is written.
err:
		z_n.end_time_s = z_n.datetime_s(DateTime.Now,0);
		error_s = z_n.set_form_length_s(z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s,200);
		z_n.update_time("ERROR",error_s);
		end_s = "ERROR";
		net_send_s = "ERROR";
		z_n.trace_v(1,"(ERROR):" + error_s);
		z_n.time_send_v(z_n.jobg_begin_time_s,z_n.job_s,"ERROR",error_s);
// A named client gets a message command in which '>', '<', '|' and '&' become '?', cut to 120
// characters. When OS_S is "U", the leading "MSG " is replaced by single quotes around the rest.
send:
		if ("" != client_s) {

			if ("ERROR" != end_s) {
				z_n.err_s = z_n.err2_s = z_n.err3_s = "";
			}

			work_s = "MSG * /SERVER:" + client_s + " /TIME:0 (I) " + net_send_s + " " + z_n.server_name_s + "/" + z_n.system_s + " " + time_job_s + "/" + z_n.job_s + " " + error_s;
			work_s = work_s.Replace('>','?').Replace('<','?').Replace('|','?').Replace('&','?');
			if (120 < work_s.Length) work_s = work_s.Substring(0,120);
			if ("U" == z_n.OS_S) work_s = "MSG '" + work_s.Substring(4).Replace('\'','?') + "'";
			z_n.command(work_s);
		}
		goto log;

// Setup failures skip the time table and the client message and only build error_s.
errx:
		error_s = z_n.set_form_length_s(z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s,200);
// Only the errx paths set rc, so only they write ERROR_<job>.TXT; cgi_end_v ends every path that
// reaches here.
log:
		if (0 != rc) z_n.log_file_v(0,"ERROR(" + z_n.job_s + ")" + error_s,"ERROR_" + z_n.job_s + ".TXT");

		z_n.cgi_end_v();
	}
}
