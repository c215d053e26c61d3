/*
 * Runs one job group, either on request through CGI or from the command line with a job name or a
 * time slot. Settings come from positional arguments or, when PATH_INFO is set, from cgi_l. The
 * matching menu steps are then read from the database and run through z_l's program machinery. All
 * state lives in static fields and the shared z_l instance, and control moves through goto labels:
 * L0 records a job error, L1 builds the client message, L2 records an environment error and L3
 * writes an error log before the CGI output is closed.
 */
using System;
using System.Collections;
/***************************************/
/*      TIME JOB MANAGENT              */
/*      TIME/ver1.0                    */
/***************************************/
class time_l
{
    private static z_l z_n = new z_l();
    /// <summary>
    /// Flat result of the menu query, two entries per row (menu3 code, menu name), consumed in
    /// pairs by the step loop.
    /// </summary>
    private static ArrayList menu_a = new ArrayList();
    /// <summary>
    /// Result of the hh:mm lookup; its first entry replaces the job argument.
    /// </summary>
    private static ArrayList time_a = new ArrayList();
    /// <summary>
    /// Reused: first the length of the job argument, then the index into menu_a.
    /// </summary>
    private static int i = 0;             /* COUNTER         */
    private static int rc = 0;            /* RETURN CODE     */
    /// <summary>
    /// When set, the menu query matches menu3 exactly or from it onward; otherwise it takes every
    /// menu3 above '00'.
    /// </summary>
    private static bool sw_menu3_b = false;             /* MENU3           */
    private static string work_s; /* CG WORK AREA    */
    private static string jobg_s = string.Empty;
    private static string step_s = string.Empty;
    private static string menu0_s = "????";
    private static string menu1_s = "??";
    private static string menu2_s = "??";
    private static string menu3_s = "  ";
    private static string opt_s = "ALL";
    /// <summary>
    /// Set to ERROR at L0 so that L1 keeps the error text.
    /// </summary>
    private static string end_s = " ";
    private static string client_s = string.Empty;
    private static string net_send_s = "End";
    /// <summary>
    /// Filled with "hh-mm" only in non-CGI runs and used in the client message.
    /// </summary>
    private static string time_job_s = "??-??";
    private static cgi_l cgi_o;

    /// <summary>
    /// Positional arguments: 0 language or system, 1 connect timeout, 2 SQL timeout, 3 REAL/TEST, 4
    /// system name, 6 hour, 7 minute, 8 job name or "/", 9 option, 10 client.
    /// </summary>
    static void Main(string[] arg_sxi)
    {
        string s = string.Empty;
        bool sw_init_b = true;
        // Start of the whole group, sent with the END and ERROR notices.
        z_n.jobg_begin_time_s = z_n.datetime_s(System.DateTime.Now, 0);
        if (version_l.version_b("TIME", arg_sxi))
        {
            z_n.cgi_end_v();
            return;
        }
        z_n.person_s = " (TIME)";
        z_n.common_counter_v();
        // Fewer than two arguments means a CGI invocation.
        if (2 > arg_sxi.Length)
        {
            z_n.job_s = "CGI";
            /*** environment ***/
            if (1 == arg_sxi.Length)
            {
                z_n.system_s = arg_sxi[0];
                // Reads the option file "<server>_<system>.I" from the BIN directory; a failure
                // ends at L2 with rc 9.
                if (!z_n.option_b(z_n.server_file_path_s() + z_n.DIR_S + "BIN" + z_n.DIR_S, z_n.server_name_s + "_" + z_n.system_s + ".I"))
                {
                    rc = 9;
                    goto L2;
                }
            }
            if (0 == arg_sxi.Length)
            {
                z_n.err_s = "ARG.Length=0";
                rc = 9;
                goto L2;
            }
            /*** input data ***/
            string s1 = System.Environment.GetEnvironmentVariable("PATH_INFO");
            if (null == s1) s1 = string.Empty;
            // With an empty PATH_INFO no cgi_l runs, sw_cgi stays 0, and the run continues as a
            // command-line run.
            if (string.Empty != s1)
            {
                cgi_o = new cgi_l(z_n);
                if (!cgi_o.begin_b(s1, arg_sxi))
                {
                    // begin_b has already produced its abort output, and rc is still 0, so no
                    // error log is written.
                    goto L1;
                }
            }
        }
        /*** start ***/
        z_n.program_list_n = new program_list_l(z_n);
        z_n.program_c = 'T';
        if (0 == z_n.sw_cgi)
        {
            if (0 < arg_sxi.Length)
            {
                z_n.lang_s = z_n.lang_system_s = arg_sxi[0].ToUpper();
            }
        }
        /* timeout connect */
        if (1 < arg_sxi.Length && !z_n.to_int_b(ref z_n.timeout_connect, arg_sxi[1], '+')) z_n.timeout_connect = 30;
        /* timeout sql */
        if (2 < arg_sxi.Length && !z_n.to_int_b(ref z_n.timeout_sql, arg_sxi[2], '+')) z_n.timeout_sql = 600;
        /* [3]TEST->REAL */
        if (3 < arg_sxi.Length)
        {
            z_n.test_s = arg_sxi[3].ToUpper();
        }
        // Anything other than REAL, including an empty value, becomes TEST.
        if ("REAL" != z_n.test_s)
        {
            z_n.test_s = "TEST";
        }
        /* system name */
        if (4 < arg_sxi.Length)
        {
            z_n.system_s = arg_sxi[4].ToUpper();
        }
        string dir_s = z_n.server_file_path_s() + z_n.DIR_S + "BIN" + z_n.DIR_S;
        string file_s = z_n.server_name_s + "_" + z_n.system_s + ".I";
        if (0 == z_n.sw_cgi)
        {
            if (!z_n.option_b(dir_s, file_s))
            {
                rc = 9;
                goto L2;
            }
        }
        /* time hh */
        if (6 < arg_sxi.Length)
        {
            z_n.hh_s = arg_sxi[6].ToUpper();
        }
        /* time mm */
        if (7 < arg_sxi.Length)
        {
            z_n.mm_s = arg_sxi[7].ToUpper();
        }
        /* specified job name */
        if (8 < arg_sxi.Length)
        {
            if ("/" == arg_sxi[8])
            {
                /*** CRON from TIME ***/
                work_s = "SELECT ZZZZ_MENU0" + z_n.db_n.c_s + "ZZZZ_MENU1" + z_n.db_n.c_s + "ZZZZ_MENU2 FROM "
                    + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_TIME_TABLE WHERE ZZZZ_HH='" + quote_s(z_n.hh_s) + "' "
                    + "AND  ZZZZ_MIN='" + quote_s(z_n.mm_s) + "' AND ZZZZ_TEST IN(' '" + ("TEST" == z_n.test_s ? ",'TEST'" : "") + ") AND Z_CANCEL=' '";
                // Finds the job scheduled for hh:mm that is not cancelled, with a blank ZZZZ_TEST
                // or also TEST in test runs. The three menu columns are joined with the dialect's
                // concatenation operator into one value.
                if (0 != z_n.sql_n.sql_dbo_zzzz(time_a, work_s))
                {
                    z_n.job_s = "????????";
                    goto L0;
                }
                // Exactly one row is required; none or several is an error.
                if (1 != z_n.db_record_cnt)
                {
                    z_n.job_s = "????????";
                    z_n.err_s = "TIME (" + z_n.hh_s + ":" + z_n.mm_s + ") No good";
                    goto L0;
                }
                // The looked-up name then goes through the same parsing as a typed one.
                arg_sxi[8] = (string)time_a[0];
            }

            // Short names are padded on the left with Z; for example "AB" gives menu0 "ZZAB". An
            // empty name leaves "????".
            i = arg_sxi[8].Length;
            if (3 < i)
            {
                menu0_s = arg_sxi[8].Substring(0, 4).ToUpper();
            }
            else if (3 == i)
            {
                menu0_s = "Z" + arg_sxi[8].ToUpper();
            }
            else if (2 == i)
            {
                menu0_s = "ZZ" + arg_sxi[8].ToUpper();
            }
            else if (1 == i)
            {
                menu0_s = "ZZZ" + arg_sxi[8].ToUpper();
            }
            // Each later part needs the full length; "ABCD5001" gives menu1 "50" and menu2 "01",
            // while menu3 stays blank and sw_menu3_b false. A length of 5 leaves menu1 at "??".
            if (5 < i)
            {
                menu1_s = arg_sxi[8].Substring(4, 2).ToUpper();
            }
            if (7 < i)
            {
                menu2_s = arg_sxi[8].Substring(6, 2).ToUpper();
            }
            if (9 < i)
            {
                menu3_s = arg_sxi[8].Substring(8, 2).ToUpper();
                sw_menu3_b = true;
            }
            z_n.jobg_job_s = arg_sxi[8];
        }
        /* opt=ALL,AT,ONE,TRACE */
        if (9 < arg_sxi.Length)
        {
            opt_s = arg_sxi[9].ToUpper();
        }
        /* cl=CLIENT NAME */
        if (10 < arg_sxi.Length && "-" != arg_sxi[10])
        {
            // The first character is dropped; for example "xPC1" gives client "PC1" and trace file
            // "_TRACE_PC1.TXT".
            client_s = arg_sxi[10].Substring(1).ToUpper();
            z_n.trace_file_s = "_TRACE_" + client_s + ".TXT";
        }
        z_n.path_s = z_n.server_tmp_path_s();
        if (0 != z_n.change_dir(z_n.path_s))
        {
            rc = 9;
            goto L2;
        }
        if (0 == z_n.sw_cgi)
        {
            // Group name of up to ten characters; all defaults give "????" + "??" + "??" + two
            // blanks.
            jobg_s = z_n.job_s = menu0_s + menu1_s + menu2_s + menu3_s;
            time_job_s = z_n.hh_s + "-" + z_n.mm_s;
        }
        else
        {
            // In CGI mode job_s has passed job_b, so it is exactly ten characters and these
            // substrings are in range.
            menu0_s = z_n.job_s.Substring(0, 4);
            menu1_s = z_n.job_s.Substring(4, 2);
            menu2_s = z_n.job_s.Substring(6, 2);
            menu3_s = z_n.job_s.Substring(8, 2);
            sw_menu3_b = true;
            // CGI runs one step only, traced in TEST.
            opt_s = ("TEST" == z_n.test_s ? "TRACE" : "ONE");
        }
        /* read I_ETC   */
        if (!z_n.program_n.read_etc_b())
        {
            rc = 9;
            goto L2;
        }
        /* TEST */
        if ("TRACE" == opt_s || "TEST" == z_n.test_s)
        {
            /* TRACE/TEST */
            z_n.sw_trace_s = "1";
            z_n.trace_v(0, "TIME_TRACE(" + z_n.job_s + ")");
        }
        /* START */
        if (z_n.equal_b(opt_s, "ALL", "AT"))
        {
            // The ">" is joined with "=" in the query, giving "ZZZZ_MENU3>='..'" so that the named
            // step and all later ones are selected; an empty step gives an exact match.
            step_s = ">";
        }
        else if (z_n.equal_b(opt_s, "ONE", "TRACE"))
        {
            step_s = string.Empty;
        }
        else
        {
            if (z_n.equal_b(opt_s, "TIME", "RUN"))
            {
                z_n.err_s = "STATUS(" + opt_s + ") No good";
                step_s = "*";
            }
            else if ("START_TIME" == opt_s)
            {
                z_n.err_s = "[START TIME < NOW+2]";
            }
            else
            {
                z_n.err_s = "OPTION(" + opt_s + ") No good";
            }
            goto L0;
        }
        // Compared by character code: "49" is rejected and "50" accepted.
        if (menu1_s[0] < '5')
        {
            z_n.err_s = "menu1<'50'";
            goto L0;
        }
        // Every value placed in the SQL text goes through quote_s first.
        work_s = "SELECT ZZZZ_MENU3,ZZZZ_MENU FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_I_MENU_TABLE WHERE ZZZZ_LANG='" + quote_s(z_n.lang_system_s) + "' "
        ;
        work_s += "AND ZZZZ_MENU0='" + quote_s(menu0_s) + "' AND  ZZZZ_MENU1='" + quote_s(menu1_s) + "' AND  ZZZZ_MENU2='" + quote_s(menu2_s) + "' AND  ZZZZ_MENU3";
        // Example with menu3 "05": ALL gives "ZZZZ_MENU3>='05'", ONE gives "ZZZZ_MENU3='05'", and
        // without menu3 the condition is "ZZZZ_MENU3>'00'".
        work_s += sw_menu3_b ? step_s + "='" + quote_s(menu3_s) + "' " : ">'00'";
        // TRACE drops the ZZZZ_TEST filter, so rows of any test value are included.
        work_s += "TRACE" == opt_s ? "" : " AND ZZZZ_TEST IN(' '" + ("TEST" == z_n.test_s ? ",'TEST'" : "") + ")";
        work_s += " AND Z_CANCEL=' '";
        if (0 != z_n.sql_n.sql_dbo_zzzz(menu_a, work_s)) goto L0;
        if (0 == z_n.db_record_cnt)
        {
            z_n.err_s = "JOB NOT FOUND(" + z_n.job_s + ")";
            goto L0;
        }
        // One entry is added before the loop so that each step's del_last_v has an entry to remove
        // and every step starts from a fresh last entry.
        z_n.program_list_n.add_last_v();
        i = 0;
        while (menu_a.Count > i)
        {
            z_n.begin_time_s = z_n.datetime_s(System.DateTime.Now, 0);
            /* COMMON AREA INITIALIZETION */
            z_n.program_list_n.del_last_v();
            z_n.program_list_n.add_last_v();
            z_n.real_test_s = z_n.test_s;
            // Each step's job name is the group's three menu parts plus that row's menu3.
            z_n.job_s = menu0_s + menu1_s + menu2_s + menu_a[i];
            z_n.job_name_s = (string)menu_a[i + 1];
            // Set only when still empty, so it keeps the first step of the group.
            if (string.Empty == z_n.jobg_begin_job_s)
            {
                /* sub jobs begin job */
                z_n.jobg_begin_job_s = z_n.job_s;
                z_n.jobg_begin_menu_s = z_n.job_name_s;
            }
            /* time_table_s SET */
            z_n.update_time("RUN", string.Empty);
            // The BEGIN notice is sent once, before the first step.
            if (sw_init_b)
            {
                sw_init_b = false;
                /* keeping */
                z_n.time_send_v(string.Empty, z_n.jobg_job_s, "BEGIN", opt_s);
            }
            z_n.insert_time_log(string.Empty, z_n.job_s, "START", z_n.job_name_s);
            // Order per step: load the program, fetch it, run its BEGIN section; any failure goes
            // to L0 with that step's job_s.
            if (!z_n.read_program_b()) goto L0;
            if (!z_n.program_n.fetch_b()) goto L0;
            if (0 != z_n.program_n.section("BEGIN", z_n.program_n.BEGIN)) goto L0;
            z_n.use_job(1);
            z_n.insert_time_log(z_n.begin_time_s, z_n.job_s, "STOP", z_n.job_name_s);
            // ONE and TRACE stop after the first row even when the query returned several, as it
            // does when no menu3 was given.
            if ("ALL" != opt_s && "AT" != opt_s)
            {
                break;
            }
            /* next job */
            i++;
            i++;
        }
        /* FINISH */
        z_n.job_s = jobg_s;
        z_n.update_time(string.Empty, string.Empty);
        z_n.time_send_v(z_n.jobg_begin_time_s, z_n.job_s, "END", opt_s);
        z_n.err_s = string.Empty;
        goto L1;
    L0:
    /* TIME ERROR */
    z_n.end_time_s = z_n.datetime_s(System.DateTime.Now, 0);
        // The three error texts are joined and sized to 200 characters by set_form_length_s.
        s = z_n.set_form_length_s(z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s, 200);
        z_n.update_time("ERROR", s);
        end_s = "ERROR";
        net_send_s = "ERROR";
        z_n.trace_v(1, "(ERROR):" + s);
        z_n.time_send_v(z_n.jobg_begin_time_s, z_n.job_s, "ERROR", s);
    L1:
    /* C(LIENT) OPTION */
    if (string.Empty != client_s)
        {
            if ("ERROR" != end_s)
            {
                // On success the error texts are cleared so the client message carries none.
                z_n.err_s = z_n.err2_s = z_n.err3_s = string.Empty;
            }
            /* MESSAGE */
            work_s = "MSG * /SERVER:" + client_s + " /TIME:0 (I) " + net_send_s + " " + z_n.server_name_s + "/" + z_n.system_s + " " + time_job_s + "/" + z_n.job_s + " " + s;
            // Characters that act as redirection or pipe operators on a command line become '?',
            // and the text is cut to 120 characters.
            work_s = work_s.Replace('>', '?').Replace('<', '?').Replace('|', '?').Replace('&', '?');
            if (120 < work_s.Length) work_s = work_s.Substring(0, 120);
        }
        goto L3;
    L2:
    /* ENVIRONMENT ERROR */
    s = z_n.set_form_length_s(z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s, 200);
    L3:
    /* ERROR */
    if (0 != rc) z_n.log_file_v(0, "ERROR(" + z_n.job_s + ")" + s, "ERROR_" + z_n.job_s + ".TXT");

        // Closing the CGI output happens on every path that reaches the end.
        z_n.cgi_end_v();
    }

    /* SQL STRING LITERAL */
    private static string quote_s(string s_si)
    {
        // Doubles each single quote for an SQL literal, so "O'K" becomes "O''K"; null is returned
        // as is.
        return null == s_si ? s_si : s_si.Replace("'", "''");
    }

}
