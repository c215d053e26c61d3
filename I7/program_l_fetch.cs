/*
 * Interprets the loaded program text and builds the screen and data definitions for one program
 * run. The text is kept in z_n.program_a as triples of file number, sequence and line, and
 * program_cnt walks it in steps of three between labelled blocks: TOP reads a line, a prefix loop
 * applies its conditions, COMMAND sorts out section headers and "NAME=value" commands, SETDATA
 * parses item definitions, and NEXT_PROGRAM advances and unwinds COPY frames. COPY jumps and
 * REPEAT loops move program_cnt back and forth through the same loop. At MAIN, SET fields are laid
 * out, FORM lines are turned into labels and field positions, and the paint list and scroll values
 * are set before the login prompt or begin2_v. Any failure ends at ERROR, which fills z_n.err2_s
 * with the program name, sequence and line, marks the run aborted and returns false.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using Npgsql;
using Oracle.DataAccess.Client;
using IBM.Data.DB2;
public partial class program_l {
    /*================================
      Program Interpreter(literator)
      ================================*/

    /*----------------
      Load to program
      ----------------*/

    public bool fetch_b() {
        string dot_name_s = "";
        char dummy_type_c = ' ';
        char old_type_c = ' ';
        int j = 0;
        int tmp_i = 0;

        int i = 0; int k = 0; int l = 0; int m = 0;
        int k1 = 1; int k3 = 4;
        int width_i = 0;
        int sign_i = 0;
        int occur_cnt = 0;
        int check1_start = 0;
        int check2_start = 0;
        int title_start = 0;
        int message_start = 0;
        string file_no_s = "";

        // Every field below is reset here, so each call rebuilds the program state from the start
        // of z_n.program_a and nothing is carried over from an earlier load.
        sw_resize_b = false;

        sw_form = 0;
        sw_caret_keep = 0;
        form_occurs_start = -1; // Not output
        // PROGRAM=INPUT changes this to 0, so the START item is also displayed for input programs.
        data_start = 1; // output(skip START)
        set_start = 0;

        char[] sign_cx = { '+', '-' };
        string kind_s = "";
        string s1_s = "";
        string s2_s = "";
        string s3_s = "";
        int title_length_i = 0;

        z_n.prog_save_s = "";

        sw_data = SW_NON;
        sw_comment = 0;

        column = 0; line = begin_line;
        name_start = 0; name2_start = 0;
        repeat_start = 0; repeat_max = 0; repeat_cnt = 0;
        repeat2_start = 0; repeat2_max = 0; repeat2_cnt = 0;
        repeat0_start = 0; repeat0_max = 0; repeat0_cnt = 0;
        program_cnt = 0;

        set_input_start = 0;
        keyboard_start_cnt = keyboard_cnt = -1;
        now_cnt = 0; sw_program_next = 0;
        data_key_cnt = data_input_end_cnt = set_input_end_cnt = -1;
        set_input_start = 0;
        click_set_top = click_set_bottom = click_data_top = click_data_bottom = -1;
        sw_x_scroll = 0;
        line_start = 4;
        line_occurs = 0;
        line_offset = 1;
        column_max = 0;
        column_occurs = 0;
        form_column_offset = 0;
        column_offset = 0;
        scroll_cnt_start = 0;
        // int.MaxValue means that no scroll top has been chosen yet. The display branches after
        // MAIN replace it with 4 where they use it.
        scroll_x_line_top = scroll_y_line_top = int.MaxValue;
        record_max = sw_y_scroll = 0;
        record_start_cnt = record_cnt = 1;
        sw_set_input_b = false;
        sw_set_key_input_b = false;
        page_now = page_max = 0;
        line_now = 1;
        line_max = form_y_max = z_n.Y_MAX;
        scroll_cnt_max = form_right_max = form_x_max = column_max = z_n.X_MAX;

        program_s = "";
        w_data_dummy_s = "";
        wmi_s = "";
        code39_s = "";
        digit11_s = "";
        jan_s = "";
        full_size_s = "";
        page_s = "";
        z_n.sw_program = -1;

        // For 'M' and 'T' a non-empty program_s is set before any PROGRAM= line. Most commands
        // test program_s, so this turns command handling on at once, and program_no starts at 1 as
        // if one PROGRAM= had already been seen.
        if (z_n.equal_b(z_n.program_c, 'M', 'T')) {
            program_no = 1;
            program_s = "NOT";
        }
        else program_no = 0;

        // For 'T', "=" lines that come before any section header go to the BEGIN section, and
        // every permission takes the menu permission.
        if ('T' == z_n.program_c) {
            job_permission_default_s = job_permission_s = sql_permission_s = z_n.menu_permission_s;
            sw_data = SW_ETC;
            section_data_n = w_data_n = (data_l)etc_a[BEGIN];
            program_s = "NOT";
        }

    TOP:;
        // j holds the state of the '|' alternation in the condition loop below: 0 is plain, 1
        // means an alternative failed and is waiting for a later one, and 2 means an alternative
        // already matched.
        j = 0;

        // Loading stops only when no COPY frame is open. Rows copied from the ETC table are
        // appended after program_a_max, so they can only be read while a copy frame keeps the run
        // going.
        if (0 == copy_end_a.Count && program_cnt >= z_n.program_a_max) {
            // A join still being collected is closed before the run goes to MAIN.
            if ("" != join_cmd_s) join_after_v();
            z_n.prog_s = seq_s = file_no_s = "";
            goto MAIN;
        }

        // Layout of each triple: [program_cnt] is the file number used in error text, [+1] is the
        // sequence and [+2] is the line itself. NEXT_PROGRAM steps by 3 to keep this alignment.
        file_no_s = (string)z_n.program_a[program_cnt];

        seq_s = ((string)
                 z_n.program_a[program_cnt + 1]).Trim();
        z_n.prog_s = ((string)
                     z_n.program_a[program_cnt + 2]).Trim();

        // Loop counters are substituted into the line before it is parsed. "$" forms take the
        // REPEAT0 counter when it runs, and the REPEAT2 counter otherwise. For example, with
        // repeat0_cnt 3, "$$" becomes 3, "$-" becomes 2 and "$+" becomes 4.
        if (0 != repeat0_cnt) {
            z_n.prog_s = z_n.prog_s.Replace("$$", repeat0_cnt.ToString())
                                .Replace("$-", (repeat0_cnt - 1).ToString())
                                .Replace("$+", (repeat0_cnt + 1).ToString());
        }
        else if (0 != repeat2_cnt) {
            z_n.prog_s = z_n.prog_s.Replace("$$", repeat2_cnt.ToString())
                                .Replace("$-", (repeat2_cnt - 1).ToString())
                                .Replace("$+", (repeat2_cnt + 1).ToString());
        }
        // "##", "#-" and "#+" take the REPEAT counter in the same way, and "~~" then takes the
        // menu permission.
        if (0 != repeat_cnt) {
            z_n.prog_s = z_n.prog_s.Replace("##", repeat_cnt.ToString())
                                .Replace("#-", (repeat_cnt - 1).ToString())
                                .Replace("#+", (repeat_cnt + 1).ToString());
        }
        z_n.prog_s = z_n.prog_s.Replace("~~", z_n.menu_permission_s);

        // z_n.prog is the parse cursor into z_n.prog_s. prog_left_b moves it past a matched
        // prefix, as the save and restore of z_n.prog around lookaheads further down shows.
        z_n.prog = 0;

        // Each turn handles one leading condition. MATCH continues with the next prefix, UNMATCH
        // leaves the loop, and the line is dropped. Text that is not a condition goes to COMMAND.
        // Trace for "%A+|%B+X=...": if A fails, j becomes 1, and if B matches, j becomes 0 and X
        // runs. If B also fails, the loop breaks and the line is skipped.
        for (; ; ) {
            // A line starting with "*" is a one-line comment. The COMMENT_BEGIN and COMMENT_END
            // markers are checked even inside a comment block, so that the block can be closed.
            if (z_n.prog_left_b("*")) goto NEXT_PROGRAM;

            if (z_n.prog_left_b("COMMENT_BEGIN")) {
                sw_comment = 1;
                goto NEXT_PROGRAM;
            }
            if (z_n.prog_left_b("COMMENT_END")) {
                sw_comment = 0;
                goto NEXT_PROGRAM;
            }

            // A line starting with "=" continues the text of the current section. Its remainder is
            // appended to section2_s with a line break.
            if (1 != sw_comment && z_n.prog_left_b("=")) {

                // Without an active program these lines are ignored rather than reported.
                if ("" == program_s) goto NEXT_PROGRAM;

                if (SW_NON == sw_data) {

                    z_n.err_s = "Not after DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END";
                    goto ERROR;
                }

                section_data_n.section2_s += z_n.prog_s.Substring(z_n.prog) + Environment.NewLine;

                // In BEGIN_END mode the same text also goes into the END section, so both sections
                // receive the block.
                if (SW_BEGIN_END == sw_data) {
                    ((data_l)etc_a[END]).section2_s += z_n.prog_s.Substring(z_n.prog) + Environment.NewLine;
                }

                goto NEXT_PROGRAM;
            }

            // "%name+" or "%name-" tests a switch in z_n.sw_a. A stored "-" counts as off, and any
            // other stored value or an unknown name counts as "+". For example, "%X-" matches only
            // when X holds "-".
            if (z_n.prog_left_b("%")) {
                data_l data_n = null;

                // The test fails when no sign is found or when the sign is right at the cursor,
                // which means the name is empty.
                i = z_n.prog_s.IndexOfAny(sign_cx, z_n.prog);
                if (z_n.equal_b(i, -1, z_n.prog)) goto ERROR;
                kind_s = z_n.prog_s.Substring(z_n.prog, i - z_n.prog);
                if (z_n.get_name_b(ref data_n, z_n.sw_a, kind_s)) {
                    kind_s = data_n.data_s;
                    if ("-" != kind_s) kind_s = "+";
                }
                else {
                    kind_s = "+";
                }

                z_n.prog = i + 1;

                if (z_n.prog_s[i] == kind_s[0]) goto MATCH;

                goto UNMATCH;
            }

            // #Check
            i = z_n.prog;
            // Leading digits compare the REPEAT counter, zero-padded to the same number of digits.
            // "03" is checked against repeat_cnt formatted with "D2". sw_check_b returning 2 means
            // match and 1 means no match. Any other value means this is not a condition of that
            // kind, and the next kind is tried.
            for (; z_n.prog_s.Length > i
                  && '0' <= z_n.prog_s[i]
                  && '9' >= z_n.prog_s[i]; i++) ;
            if (i != z_n.prog) {
                if (2 == (i = sw_check_b(i - z_n.prog,
                                           repeat_cnt.ToString("D" + (i - z_n.prog)), ""))) goto MATCH;
                if (1 == i) goto UNMATCH;
            }

            // $Check
            if (z_n.prog_left_b("$")) {
                i = z_n.prog;
                for (; z_n.prog_s.Length > i
                        && '0' <= z_n.prog_s[i]
                        && '9' >= z_n.prog_s[i]; i++) ;
                if (i != z_n.prog) {
                    if (0 != repeat0_cnt) {
                        if (2 == (i = sw_check_b(i - z_n.prog,
                                                   repeat0_cnt.ToString("D" + (i - z_n.prog)), ""))) goto MATCH;
                    } else if (2 == (i = sw_check_b(i - z_n.prog,
                                                    repeat2_cnt.ToString("D" + (i - z_n.prog)), ""))) goto MATCH;
                    if (1 == i) goto UNMATCH;
                }
            }

            // The remaining condition kinds are checked in order with the values passed here: the
            // OS and database names, the language, program_s, the test flag and the menu kind.
            // Each uses the same 2, 1 or fall-through result.
            if (2 == (i = sw_check_b(1, z_n.OS_S, z_n.db_s))) goto MATCH;
            if (1 == i) goto UNMATCH;
            if (2 == (i = sw_check_b(2, z_n.lang_s, ""))) goto MATCH;
            if (1 == i) goto UNMATCH;
            if (2 == (i = sw_check_b(3, program_s, ""))) goto MATCH;
            if (1 == i) goto UNMATCH;
            if (2 == (i = sw_check_b(4, z_n.test_s, ""))) goto MATCH;
            if (1 == i) goto UNMATCH;
            if (2 == (i = sw_check_b(5, program_s, ""))) goto MATCH;
            if (1 == i) goto UNMATCH;
            if (2 == (i = sw_check_b(6, program_s, ""))) goto MATCH;
            if (1 == i) goto UNMATCH;

            if (2 == (i = sw_check_b(10, "MENU_" + z_n.menu_kind_s, ""))) goto MATCH;
            if (1 == i) goto UNMATCH;
            if (2 == (i = sw_check_b(11, "MENU_" + z_n.menu_kind_s, ""))) goto MATCH;
            if (1 == i) goto UNMATCH;

            // No further condition is at the cursor. Inside a comment block, or after an OR chain
            // whose alternatives all failed (j == 1), the line is dropped. Otherwise the rest of
            // the line is read as a command.
            if (1 == sw_comment || 1 == j) goto NEXT_PROGRAM;
            goto COMMAND;

        MATCH:;
            if (z_n.prog_left_b("|")) j = 2;
            else j = 0;
            continue;

        UNMATCH:;
            if (z_n.prog_left_b("|")) {
                if (0 == j) j = 1;
            }
            else {
                if (2 != j) break;
                j = 0;
            }
        }
        // Only the break in UNMATCH reaches this point: a condition failed outside any satisfied
        // '|' chain.
        goto NEXT_PROGRAM;

    COMMAND:;
        // Section headers need an active program. Each header sets sw_data and points both
        // section_data_n and w_data_n at the section that later "=" lines and section commands
        // fill.
        if ("" != program_s) {
            if (z_n.prog_left_b("START")) {
                sw_data = SW_START;
                section_data_n = w_data_n = (data_l)data_a[START];
                goto NEXT_PROGRAM;
            }
            else if (z_n.prog_left_b("STOP_BEFORE")) {
                sw_data = SW_ETC;
                section_data_n = w_data_n = (data_l)etc_a[STOP_BEFORE];
                goto NEXT_PROGRAM;
            }
            else if (z_n.prog_left_b("STOP_AFTER") || z_n.prog_left_b("STOP")) {
                sw_data = SW_ETC;
                section_data_n = w_data_n = (data_l)etc_a[STOP_AFTER];
                goto NEXT_PROGRAM;
            }

            else if (z_n.prog_left_b("BEGIN_END")) {
                sw_data = SW_BEGIN_END;
                section_data_n = w_data_n = (data_l)etc_a[BEGIN];
                goto NEXT_PROGRAM;
            }
            else if (z_n.prog_left_b("BEGIN")) {
                sw_data = SW_ETC;
                section_data_n = w_data_n = (data_l)etc_a[BEGIN];
                goto NEXT_PROGRAM;
            }
            else if (z_n.prog_left_b("END")) {
                sw_data = SW_ETC;
                section_data_n = w_data_n = (data_l)etc_a[END];
                goto NEXT_PROGRAM;
            }
            else if (z_n.prog_left_b("COLOR")) {
                sw_data = SW_ETC;
                section_data_n = w_data_n = (data_l)etc_a[COLOR];
                goto NEXT_PROGRAM;
            }
        }

        // prog_word_b reads the command name up to "=". A line with no "=" is skipped when no
        // program is active. Otherwise it goes to the check at the end of the command switches.
        if (!z_n.prog_word_b(ref cmd_s, "=")) {
            if ("" == program_s) goto NEXT_PROGRAM;
        }
        else {

            cmd_s = cmd_s.ToUpper();

            // JOIN_KEY and JOIN_ON (or JOIN_WHERE) add to the join that is still open. They need
            // an earlier INNER, LEFT, RIGHT or FULL, and COMMA is not enough.
            if ("JOIN_KEY" == cmd_s) {
                if ("" == program_s) goto NEXT_PROGRAM;
                if ("" == join_cmd_s || "COMMA" == join_cmd_s) {
                    z_n.err_s = "\"INNER=,LEFT=,RIGHT=,FULL=\" is not found";
                    goto ERROR;
                }
                join_key_s += z_n.prog_s.Substring(z_n.prog).Trim();
                sx = join_key_s.Split(',');
                // The comma-separated keys collected so far may not outnumber the index columns
                // collected for the join in join_key_my_a.
                if (sx.Length > join_key_my_a.Count) {
                    z_n.err_s = "INDEX COUNT(" + join_key_my_a.Count + ") OVER";
                    goto ERROR;
                }
                goto NEXT_PROGRAM;
            }
            else if ("JOIN_ON" == cmd_s || "JOIN_WHERE" == cmd_s) {
                if ("" == program_s) goto NEXT_PROGRAM;
                if ("" == join_cmd_s || "COMMA" == join_cmd_s) {
                    z_n.err_s = "\"INNER=,LEFT=,RIGHT=,FULL=\" is not found";
                    goto ERROR;
                }
                join_on_s += ("" == join_on_s ? "" : Environment.NewLine) + z_n.prog_s.Substring(z_n.prog);
                goto NEXT_PROGRAM;
            }

            // Every other command first closes an open join. The join therefore covers exactly the
            // lines from its INNER/LEFT/... command up to the next other command.
            if ("" != join_cmd_s) join_after_v();

            // This first switch runs whether or not a program is active. COPY, NAME, NAME2,
            // PROGRAM, the REPEAT forms, MINUS and PLUS always run, and the other cases check
            // program_s themselves.
            switch (cmd_s) {

                case "COPY":
                    // COPY=name replays a block recorded by NAME or NAME2. A name starting with
                    // "@" is loaded from the ETC table the first time it is used in this run.
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref name_copy_s)) goto ERROR;
                    z_n.space_cut_v(ref name_copy_s);
                    if (-1 == (i = name_a.IndexOf(name_copy_s))) {
                        if (name_copy_s.StartsWith("@")) {
                            if (-1 == (i = z_n.copy_etc_name_a.IndexOf(name_copy_s))) {

                                // The query returns three columns per row, the constant '9', the
                                // sequence cut from ZZZZ_KEY2 and ZZZZ_ETC, in the order of the
                                // program_a triples. The rows can therefore be appended as program
                                // text. Quotes in the name are doubled for the SQL literal.
                                if (0 != z_n.sql_n.sql_dbo_zzzz("SELECT '9'," + z_n.db_n.substr_s
                                                              + "(ZZZZ_KEY2,26,5),ZZZZ_ETC FROM "
                                                              + z_n.sql_n.m_real_dbo_zzzz_s()
                                                              + "_ETC_TABLE WHERE ZZZZ_KEY1='ZZZZ_COPY' AND RTRIM("
                                                              + z_n.db_n.substr_s
                                                              + "(ZZZZ_KEY2,1,25))='"
                                                              + name_copy_s.Substring(1).Replace("'", "''") + "' AND Z_CANCEL=' ' ORDER BY 2")) {
                                    z_n.err_s = "REAL ZZZZ_ETC_TABLE(ZZZZ_COPY)\"" + name_copy_s.Substring(1) + "\" is program error";
                                    goto ERROR;
                                }

                                if (0 == z_n.sql_n.sql_a.Count) {
                                    z_n.err_s = "REAL ZZZZ_ETC_TABLE(ZZZZ_COPY)\"" + name_copy_s.Substring(1) + "\" is not found";
                                    goto ERROR;
                                }

                                // The appended range is cached in copy_etc_name_a,
                                // copy_etc_start_a and copy_etc_end_a, so a later COPY of the same
                                // "@" name reuses it without running the query again.
                                z_n.copy_etc_name_a.Add(name_copy_s);
                                z_n.copy_etc_start_a.Add(z_n.program_a.Count);
                                for (i = 0; i < z_n.sql_n.sql_a.Count; i++) z_n.program_a.Add(z_n.sql_n.sql_a[i]);
                                z_n.sql_n.sql_a.Clear();
                                z_n.copy_etc_end_a.Add(z_n.program_a.Count);
                                i = z_n.copy_etc_end_a.Count - 1;
                            }
                            // The cached range is also registered in name_a and its lists, and i
                            // then indexes that new entry like any NAME block.
                            name_a.Add(z_n.copy_etc_name_a[i]);
                            name_start_a.Add(z_n.copy_etc_start_a[i]);
                            name_end_a.Add(z_n.copy_etc_end_a[i]);
                            i = name_end_a.Count - 1;
                        }
                        else {
                            z_n.err_s = "\"NAME=" + name_copy_s + "\" is not found";
                            goto ERROR;
                        }
                    }
                    // An empty block copies nothing, and the line after COPY is read next.
                    if ((int)name_end_a[i] <= (int)name_start_a[i]) goto NEXT_PROGRAM;
                    // A copy frame is pushed holding the return point, the triple after this COPY
                    // line, and the end index of the block. NEXT_PROGRAM pops the frame when
                    // program_cnt reaches that end, so copies can nest.
                    copy_save_a.Add(program_cnt + 3);
                    copy_end_a.Add((int)name_end_a[i]);
                    program_cnt = (int)name_start_a[i];
                    goto TOP;

                case "DICTIONARY":
                    if ("" == program_s) goto NEXT_PROGRAM;
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref kind_s)) goto ERROR;
                    if (0 != z_n.sql_n.set_dictionary(table_a, kind_s)) goto ERROR;
                    goto NEXT_PROGRAM;

                case "FORM0":
                    if ("" == program_s) goto NEXT_PROGRAM;
                    // Only the first FORM0 marks where the repeating record part of the form
                    // begins. After that, FORM0 acts like FORM1.
                    if (-1 == form_occurs_start) form_occurs_start = form_a.Count;
                    goto case "FORM1";

                case "FORM1":
                    if ("" == program_s) goto NEXT_PROGRAM;
                    form_a.Add(z_n.prog_s.Substring(z_n.prog));
                    sw_form = 1;
                    goto NEXT_PROGRAM;

                case "FORM2":
                    if ("" == program_s) goto NEXT_PROGRAM;
                    // FORM2 appends to the last form line. It is accepted after FORM0 or FORM1 and
                    // before a second FORM2, because sw_form goes back to 0 once it is used.
                    if (1 != sw_form) {
                        z_n.err_s = "Not after FORM0,FORM1 =";
                        goto ERROR;
                    }
                    form_a[form_a.Count - 1] = (string)form_a[form_a.Count - 1] + z_n.prog_s.Substring(z_n.prog);
                    sw_form = 0;
                    goto NEXT_PROGRAM;

                case "LINE":
                    if ("" == program_s) goto NEXT_PROGRAM;
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref kind_s)) goto ERROR;
                    if (!z_n.to_int_b(ref i, kind_s, '0')) goto ERROR;
                    // LINE= sets line_default, which limits the number of repeated record blocks
                    // computed in the list layout.
                    line_default = i;
                    goto NEXT_PROGRAM;

                case "NAME":

                    // A new NAME= first closes any open NAME2 and NAME blocks. Each covers the
                    // triples from its start up to but not including this line. For example,
                    // NAME=A at index 30 starts at 33, and the next NAME= at 45 stores A as 33 to
                    // 45, which is four lines. A block with no lines is an error.
                    if (0 != name2_start) {
                        if (name2_start == program_cnt) {
                            z_n.err_s = "NAME=" + name2_name_s + " is Space";
                            goto ERROR;
                        }
                        name_a.Add(name2_name_s);
                        name_start_a.Add(name2_start);
                        name_end_a.Add(program_cnt);
                        name2_start = 0;
                    }
                    if (0 != name_start) {
                        if (name_start == program_cnt) {
                            z_n.err_s = "NAME=" + name_name_s + " is Space";
                            goto ERROR;
                        }
                        name_a.Add(name_name_s);
                        name_start_a.Add(name_start);
                        name_end_a.Add(program_cnt);
                        name_start = 0;
                    }
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref name_name_s)) goto ERROR;
                    z_n.space_cut_v(ref name_name_s);
                    if (-1 != name_a.IndexOf(name_name_s)) {
                        z_n.err_s = "Same NAME=" + name_name_s + " is found";
                        goto ERROR;
                    }
                    // An empty name only closes the open blocks and starts no new one.
                    if ("" != name_name_s) name_start = program_cnt + 3;
                    goto NEXT_PROGRAM;

                case "NAME2":
                    // NAME2 is ignored while a copy is replayed, so replaying a block does not
                    // record it a second time. Otherwise it can stay open alongside NAME, and its
                    // name must differ from names already recorded and from the open NAME.
                    if (copy_save_a.Count > 0) goto NEXT_PROGRAM;

                    if (0 != name2_start) {
                        if (name2_start == program_cnt) {
                            z_n.err_s = "NAME=" + name2_name_s + " is Space";
                            goto ERROR;
                        }
                        name_a.Add(name2_name_s);
                        name_start_a.Add(name2_start);
                        name_end_a.Add(program_cnt);
                        name2_start = 0;
                    }
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref name2_name_s)) goto ERROR;
                    z_n.space_cut_v(ref name2_name_s);
                    if (-1 != name_a.IndexOf(name2_name_s) || "" != name2_name_s && name_name_s == name2_name_s) {
                        z_n.err_s = "Same name=" + name2_name_s + " is found";
                        goto ERROR;
                    }
                    if ("" != name2_name_s) name2_start = program_cnt + 3;
                    goto NEXT_PROGRAM;

                case "PERMISSION":
                case "JOB_PERMISSION":
                    if ("" == program_s) goto NEXT_PROGRAM;
                    if ('M' == z_n.program_c) {
                        z_n.err_s = "menu not use";
                        goto ERROR;
                    }
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref kind_s)) goto ERROR;
                    // The permission must be exactly four characters. It replaces all three
                    // permission fields, and SETDATA uses it to strip name prefixes when building
                    // titles.
                    if (4 != kind_s.Length) {
                        z_n.err_s = "JOB_PERMISSION \"" + kind_s + "\"is not right(Length!=4)";
                        goto ERROR;
                    }
                    if (!z_n.menu_check_b("JOB_PERMISSION=", 0)) goto ERROR;
                    job_permission_default_s = job_permission_s = sql_permission_s = kind_s;
                    goto NEXT_PROGRAM;

                case "PROGRAM":
                    if ('M' == z_n.program_c) {
                        z_n.err_s = "menu not use";
                        goto ERROR;
                    }
                    // program_no counts PROGRAM= lines until it reaches the size of
                    // program_list_n.a. Only the PROGRAM= that brings it to that count is parsed,
                    // and the next PROGRAM= ends loading. With a list of 2, the first is skipped,
                    // the second is parsed and the third jumps to MAIN.
                    if (program_no == z_n.program_list_n.a.Count) {
                        sw_program_next = 1;
                        goto MAIN;
                    }
                    program_no++;
                    if (program_no < z_n.program_list_n.a.Count) goto NEXT_PROGRAM;

                    job_permission_default_s = job_permission_s = sql_permission_s = z_n.menu_permission_s;
                    sx = z_n.prog_s.Substring(z_n.prog).Split(',');

                    // The first field is the program kind, and an empty one takes the menu kind.
                    // The only kinds accepted are OUTPUT, INPUT and NOT.
                    program_s = sx[0].Trim().ToUpper();
                    if ("" == program_s) program_s = z_n.menu_kind_s;
                    if (program_s != "OUTPUT" && program_s != "INPUT" && program_s != "NOT") {
                        z_n.err_s = "Not in['OUTPUT','INPUT','NOT']";
                        goto ERROR;
                    }
                    if (program_s == ("INPUT")) data_start = 0;

                    sw_data = SW_ETC;
                    section_data_n = w_data_n = (data_l)etc_a[BEGIN];
                    sel_s = z_n.inp_out_s;
                    // Defaults for the switches tested by "%name+/-" prefixes: the two Z_CANCEL
                    // switches are opposite and depend on OUTPUT, and the ZZZZ_SQL switches all
                    // start as "+".
                    z_n.set_name_data_b(z_n.sw_a, "Z_CANCEL_SELECT", ("OUTPUT" == program_s) ? "-" : "+");
                    z_n.set_name_data_b(z_n.sw_a, "Z_CANCEL_WHERE", ("OUTPUT" == program_s) ? "+" : "-");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZ_SQL_SELECT", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZ_SQL_FROM", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZ_SQL_LEFT", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZ_SQL_WHERE", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZ_SQL_GROUP", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZ_SQL_HAVING", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZ_SQL_ORDER", "+");

                    // "PROGRAM=kind,alias,table" sets the base table. Its alias is first in the
                    // join lists with no partner, and its FROM clause starts join_a. Aliases
                    // starting with S are rejected.
                    if (2 < sx.Length) {
                        table_alias_s = z_n.alias_s(sx[1].Trim());
                        table_s = sx[2].Trim();
                        if (table_alias_s.StartsWith("S")) {
                            z_n.err_s = "\"" + table_alias_s + "\" is not right(S...)";
                            goto ERROR;
                        }
                        join_alias_my_a.Add(table_alias_s);
                        join_alias_other_a.Add("");
                        join_a.Add("FROM " + table_s + " " + table_alias_s);

                        keep_alias_a.Add(table_alias_s);
                        keep_table_a.Add(table_s);
                        if (0 != z_n.sql_n.set_table(table_a, "&" + table_alias_s, z_n.edit_s(table_s), usr_s)) goto ERROR;
                        // When set_table leaves "0" in z_value_sx[0], Z_CANCEL_WHERE is turned off
                        // whatever the program kind.
                        if ("0" == z_n.sql_n.z_value_sx[0]) z_n.set_name_data_b(z_n.sw_a, "Z_CANCEL_WHERE", "-");
                    }
                    goto NEXT_PROGRAM;

                case "REPEAT":
                    // A REPEAT line closes a running inner REPEAT2 loop before its own, then jumps
                    // back to the body while its count is not reached. The REPEAT that ends a loop
                    // is then parsed as a possible new opener.
                    if (repeat2_cnt < repeat2_max) goto REPEAT2;
                    repeat2_cnt = repeat2_max = repeat2_start = 0;
                    if (repeat_cnt < repeat_max) goto REPEAT;
                    repeat_cnt = repeat_max = repeat_start = 0;
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref kind_s)) goto ERROR;
                    z_n.space_cut_v(ref kind_s);

                    // Arguments are "max,start", which default to 0 and 1. The loop is armed only
                    // when start <= max. REPEAT=3 at index 60 runs the body from 63 with ## as 1,
                    // 2 and 3.
                    sx = kind_s.Split(',');
                    i = 0; k = 1;
                    if (0 < sx.Length && !compute_b(ref i, sx[0])) goto ERROR;
                    if (1 < sx.Length && !compute_b(ref k, sx[1])) goto ERROR;
                    if (!(i < k)) {
                        repeat_max = i;
                        repeat_cnt = k;
                        repeat_start = program_cnt + 3;
                    }
                    goto NEXT_PROGRAM;

                case "REPEAT0":
                    // REPEAT0 is the outermost loop and first finishes any running REPEAT2 and
                    // REPEAT loops.
                    if (repeat2_cnt < repeat2_max) goto REPEAT2;
                    repeat2_cnt = repeat2_max = repeat2_start = 0;
                    if (repeat_cnt < repeat_max) goto REPEAT;
                    repeat_cnt = repeat_max = repeat_start = 0;
                    if (repeat0_cnt < repeat0_max) goto REPEAT0;
                    repeat0_cnt = repeat0_max = repeat0_start = 0;
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref kind_s)) goto ERROR;
                    z_n.space_cut_v(ref kind_s);

                    sx = kind_s.Split(',');
                    i = 0; k = 1;
                    if (0 < sx.Length && !compute_b(ref i, sx[0])) goto ERROR;
                    if (1 < sx.Length && !compute_b(ref k, sx[1])) goto ERROR;
                    if (!(i < k)) {
                        repeat0_max = i;
                        repeat0_cnt = k;
                        repeat0_start = program_cnt + 3;
                    }
                    goto NEXT_PROGRAM;

                case "REPEAT2":
                    // REPEAT2 is the innermost loop and only checks its own counter.
                    if (repeat2_cnt < repeat2_max) goto REPEAT2;
                    repeat2_cnt = repeat2_max = repeat2_start = 0;
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref kind_s)) goto ERROR;
                    z_n.space_cut_v(ref kind_s);

                    sx = kind_s.Split(',');
                    i = 0; k = 1;
                    if (0 < sx.Length && !compute_b(ref i, sx[0])) goto ERROR;
                    if (1 < sx.Length && !compute_b(ref k, sx[1])) goto ERROR;
                    if (!(i < k)) {
                        repeat2_max = i;
                        repeat2_cnt = k;
                        repeat2_start = program_cnt + 3;
                    }
                    goto NEXT_PROGRAM;

                // Join commands record their type and need a base table from PROGRAM=. They then
                // parse the same arguments as TABLE.
                case "FULL":
                case "FULL2":
                case "LEFT":
                case "LEFT2":
                case "RIGHT":
                case "RIGHT2":
                case "INNER2":
                case "INNER":
                case "COMMA":
                    if ("" == program_s) goto NEXT_PROGRAM;
                    join_cmd_s = cmd_s;
                    if ("" == table_alias_s) {
                        z_n.err_s = "\"PROGRAM=...TABLE\" is not found";
                        goto ERROR;
                    }
                    goto case "TABLE";

                case "TABLE":
                    if ("" == program_s) goto NEXT_PROGRAM;
                    // TABLE takes "alias,table[,partner alias[,index]]". The alias may not start
                    // with S or repeat an alias already declared, and set_table registers its
                    // definition in table_a as "&alias".
                    sx = z_n.prog_s.Substring(z_n.prog).Split(',');
                    if (2 > sx.Length) {
                        z_n.err_s = "\",\" is not found";
                        goto ERROR;
                    }

                    kind_s = z_n.alias_s(sx[0].Trim());
                    if (kind_s.StartsWith("S")) {
                        z_n.err_s = "\"&S...\" is not right";
                        goto ERROR;
                    }

                    for (i = 0; i < keep_alias_a.Count; i++) {
                        if (kind_s == (string)keep_alias_a[i]) {
                            z_n.err_s = "Alias name\"&" + kind_s + "\" is found";
                            goto ERROR;
                        }
                    }
                    keep_alias_a.Add(kind_s);
                    keep_table_a.Add(sx[1].Trim());
                    if (0 != z_n.sql_n.set_table(table_a, "&" + kind_s, z_n.edit_s(sx[1].Trim()), usr_s)) goto ERROR;

                    if ("" != join_cmd_s) {
                        for (i = 0; i < join_alias_my_a.Count; i++) {
                            if (kind_s == (string)join_alias_my_a[i]) {
                                z_n.err_s = "Alias name \"&" + kind_s + "\" is found";
                                goto ERROR;
                            }
                        }

                        join_alias_my_a.Add(kind_s);
                        join_table_s = sx[1].Trim();

                        // The partner alias defaults to the first join alias, the base table from
                        // PROGRAM=, and it must already be in the join list.
                        kind_s = 2 < sx.Length ? z_n.alias_s(sx[2].Trim()) : "";

                        if ("" == kind_s) kind_s = (string)join_alias_my_a[0];
                        else {
                            for (i = 0; i < join_alias_my_a.Count; i++)
                                if (kind_s == (string)join_alias_my_a[i]) break;
                            if (i == join_alias_my_a.Count) {
                                z_n.err_s = "Alias name \"&" + kind_s + "\" is not found";
                                goto ERROR;
                            }
                        }


                        join_alias_other_a.Add(kind_s);

                        // The index defaults to "0". "*" or a COMMA join skips key collection.
                        // Otherwise the value must be a non-negative whole number no greater than
                        // 9.
                        kind_s = 3 < sx.Length ? sx[3].Trim() : "0";

                        if ("*" != kind_s && "COMMA" != join_cmd_s) {

                            if ("" == kind_s) kind_s = "0";
                            if (!z_n.to_int_b(ref i, kind_s, '+')) {
                                z_n.err_s = "Index\"" + kind_s + "\" is not right(not plus)";
                                goto ERROR;
                            }

                            if (9 < i) {
                                z_n.err_s = "INDEX(" + kind_s + ")>9";
                                goto ERROR;
                            }

                            // index_a is read in strides of three, and entries whose first element
                            // equals the index text add their third element to both key lists. An
                            // index with no columns is an error.
                            for (i = 0; i < z_n.sql_n.index_a.Count; i += 3) {
                                if (kind_s == (string)z_n.sql_n.index_a[i]) {
                                    join_key_my_a.Add(z_n.sql_n.index_a[i + 2]);
                                    join_key_othor_a.Add(z_n.sql_n.index_a[i + 2]);
                                }
                            }

                            if (0 == join_key_my_a.Count) {
                                z_n.err_s = "Index\"" + kind_s + "\" is not found";
                                goto ERROR;
                            }
                        }
                    }
                    goto NEXT_PROGRAM;

                case "MINUS":
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref kind_s)) goto ERROR;
                    z_n.space_cut_v(ref kind_s);
                    // PLUS and MINUS take "%name" and set that switch to "+" or "-". "%name"
                    // prefixes on later lines test the result.
                    if (kind_s.Length < 2 || '%' != kind_s[0]) goto ERROR;
                    z_n.set_name_data_b(z_n.sw_a, kind_s.Substring(1), "-");
                    goto NEXT_PROGRAM;

                case "PLUS":
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref kind_s)) goto ERROR;
                    z_n.space_cut_v(ref kind_s);
                    if (kind_s.Length < 2 || '%' != kind_s[0]) goto ERROR;
                    z_n.set_name_data_b(z_n.sw_a, kind_s.Substring(1), "+");
                    goto NEXT_PROGRAM;
            }

            // The commands below have no effect until a program is active.
            if ("" == program_s)
                goto NEXT_PROGRAM;

            switch (cmd_s) {

                case "WORK":
                    // WORK saves sw_data, and SETDATA restores it when the item is done.
                    // section_data_n is not changed, so CHECK1 and similar commands keep going to
                    // the last DATA or SET item.
                    sw_data_save = sw_data;
                    sw_data = SW_WORK;
                    work_a.Add(w_data_n = new data_l(z_n));
                    goto SETDATA;

                case "CHECK1":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
                        z_n.err_s = "Not after DATA= or SET=";
                        goto ERROR;
                    }
                    // The first CHECK1 after a new DATA or SET item replaces any value from its
                    // definition, and later ones append to it. For OUTPUT programs only SET items
                    // keep it. Storing CHECK1 clears check2_s and CHECK2 clears check1_s, so
                    // whichever comes last wins.
                    if (0 == check1_start) {
                        check1_start = 1;
                        section_data_n.check1_s = "";
                    }
                    if ("OUTPUT" != program_s || SW_SET == sw_data) {
                        section_data_n.check1_s += z_n.prog_s.Substring(z_n.prog);
                        section_data_n.check2_s = "";
                    }
                    goto NEXT_PROGRAM;

                case "CHECK2":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
                        z_n.err_s = "Not after DATA= or SET=";
                        goto ERROR;
                    }
                    if (0 == check2_start) {
                        check2_start = 1;
                        section_data_n.check2_s = "";
                    }

                    if ("OUTPUT" != program_s || SW_SET == sw_data) {
                        // CHECK2 parts are joined with a space, except for the first part or a
                        // part that starts with a comma.
                        section_data_n.check2_s += ((z_n.prog_s.Substring(z_n.prog).StartsWith(","))
                                                   || ("" == section_data_n.check2_s)
                                                     ? "" : " ") + z_n.prog_s.Substring(z_n.prog);
                        section_data_n.check1_s = "";
                    }
                    goto NEXT_PROGRAM;

                case "CLICK":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
                        z_n.err_s = "Not after DATA= or SET=";
                        goto ERROR;
                    }
                    section_data_n.click_s += z_n.prog_s.Substring(z_n.prog);
                    goto NEXT_PROGRAM;

                case "DATA":
                    sw_data = SW_DATA;
                    data_a.Add(w_data_n = section_data_n = new data_l(z_n));
                    goto SETDATA;

                case "INPUT":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
                        z_n.err_s = "Not after DATA= or SET=";
                        goto ERROR;
                    }
                    section_data_n.input_s += z_n.prog_s.Substring(z_n.prog);
                    goto NEXT_PROGRAM;

                case "SET":
                    sw_data = SW_SET;
                    set_a.Add(w_data_n = section_data_n = new data_l(z_n));
                    goto SETDATA;

                case "SQL":
                    if ('M' == z_n.program_c) {
                        z_n.err_s = "menu not use";
                        goto ERROR;
                    }
                    sql_s += z_n.prog_s.Substring(z_n.prog) + Environment.NewLine;
                    sw_data = SW_ETC;
                    section_data_n = w_data_n = (data_l)etc_a[SQL];
                    goto NEXT_PROGRAM;

                case "SQL_SELECT":
                    if ('M' == z_n.program_c) {
                        z_n.err_s = "menu not use";
                        goto ERROR;
                    }
                    sql_select_s += ("" == sql_select_s ? "" : Environment.NewLine) + z_n.prog_s.Substring(z_n.prog);
                    goto NEXT_PROGRAM;

                case "CONTROL":
                    // CONTROL takes comma-separated flags up to a tab. Each flag must appear in
                    // CONTROL_SX, and its slot in CONTROL_IX is set to 1. The four SQL flags also
                    // need menu permission and set the selector sel_s or sel_test_s.
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    z_n.prog_word_b(ref kind_s, "\t");

                    sx = kind_s.ToUpper().Split(',');
                    j = 0;
                    for (; sx.Length > j; j++) {
                        if ("" == sx[j].Trim()) continue;

                        if (-1 == (tmp_i = Array.IndexOf(CONTROL_SX, sx[j].Trim()))) {
                            z_n.err_s = "CONTROL=\"" + sx[j].Trim() + "\" is not right";
                            goto ERROR;
                        }
                        CONTROL_IX[tmp_i] = 1;
                        if (z_n.equal_b(tmp_i, C_SQL_DBO, C_SQL_OUT, C_SQL_LOGIN, C_SQL_TEST)) {
                            if (!z_n.menu_check_b("CONTROL=" + sx[j].Trim(), 0)) goto ERROR;
                            if (C_SQL_DBO == tmp_i) sel_s = "DBO";
                            else if (C_SQL_OUT == tmp_i) sel_s = "OUT";
                            else if (C_SQL_LOGIN == tmp_i) sel_s = "LOGIN";
                            else if (C_SQL_TEST == tmp_i) sel_test_s = "TEST";

                        }
                    }

                    goto NEXT_PROGRAM;

                case "MESSAGE":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
                        z_n.err_s = "Not after DATA=,SET=";
                        goto ERROR;
                    }
                    if (0 == message_start) {
                        message_start = 1;
                        section_data_n.message_s = "";
                    }
                    section_data_n.message_s += z_n.prog_s.Substring(z_n.prog);
                    goto NEXT_PROGRAM;

                case "TITLE":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
                        z_n.err_s = "Not after DATA=,SET=";
                        goto ERROR;
                    }
                    if (0 == title_start) {
                        title_start = 1;
                        section_data_n.title_s = "";
                    }
                    section_data_n.title_s += z_n.prog_s.Substring(z_n.prog);

                    // edit_b is applied to the whole stored title after each append, not only to
                    // the new part.
                    z_n.edit_b(ref section_data_n.title_s, section_data_n.title_s);
                    goto NEXT_PROGRAM;
                case "SELECT":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET)) {
                        z_n.err_s = "Not after DATA=,SET=";
                        goto ERROR;
                    }
                    section_data_n.select_s += ("" == section_data_n.select_s ? "" : Environment.NewLine) + z_n.prog_s.Substring(z_n.prog);
                    goto NEXT_PROGRAM;
            }
        }

        // An empty command or one starting with a NUL character is skipped. Any other name not
        // handled above is reported as a command error.
        if ("" == cmd_s || 0 < cmd_s.Length && '\0' == cmd_s[0]) goto NEXT_PROGRAM;
        z_n.err_s = "COMMAND ERROR[" + cmd_s + "]";
        goto ERROR;

    // SETDATA parses a DATA, SET or WORK definition in this order: an optional
    // "{marks,alias,filler,color}", the name, "{length1,length2,type1,type2}", up to six
    // single-brace blocks, an optional "{{section}}" and trailing title text.
    SETDATA:;

        if ("WORK" != cmd_s) {
            // A new DATA or SET item restarts the CHECK1, CHECK2, MESSAGE and TITLE gathering. A
            // WORK item keeps it, because those commands still target the previous item.
            message_start = title_start = check2_start = check1_start = 0;
        }

        z_n.edit_b(ref z_n.prog_s, z_n.prog_s);

        if (!z_n.prog_left_b("{")) {
            // Without a mark block, sx is a one-element array holding "", so sx[0] below can be
            // read safely.
            sx = "".Split(',');
        }
        else {
            if (!z_n.prog_word_b(ref kind_s, "}")) goto ERROR;
            if (!z_n.edit_b(ref kind_s, kind_s)) goto ERROR;
            sx = kind_s.Split(',');
        }
        kind_s = sx[0].Trim().ToUpper();


        if (0 < sx.Length && "" != sx[0].Trim()) {

            i = 0;
            // Each mark character fills one slot, and only once. K or * fills mark1. O, N, /, ! or
            // # fills mark2, and O also sets color "L". A digit from 1 to 9 fills mark5, and G
            // fills mark4. Any other or repeated character is a mark error.
            for (; kind_s.Length > i; i++) {

                if (z_n.equal_b(kind_s[i], 'K', '*')) {
                    if (' ' == w_data_n.mark1_c) w_data_n.mark1_c = kind_s[i];
                    else goto MARK_ERROR;
                }
                else if (z_n.equal_b(kind_s[i], 'O', 'N', '/', '!', '#')) {
                    if (' ' == w_data_n.mark2_c) {
                        w_data_n.mark2_c = kind_s[i];

                        if ('O' == kind_s[i])
                            w_data_n.org_color_v("L", z_n);
                    }
                    else goto MARK_ERROR;
                }
                else if ('=' == kind_s[i]) {
                    // mark3 can take one letter from <, L, I, E, A, C and D, "=", or a
                    // two-character compare built as "<=", ">=" or "<>".
                    if (z_n.equal_b(w_data_n.mark3_s, "", "<", ">")) w_data_n.mark3_s += kind_s[i];
                    else goto MARK_ERROR;
                }
                else if ('>' == kind_s[i]) {
                    if (z_n.equal_b(w_data_n.mark3_s, "", "<")) w_data_n.mark3_s += kind_s[i];
                    else goto MARK_ERROR;
                }
                else if (z_n.equal_b(kind_s[i], '<', 'L', 'I', 'E', 'A', 'C', 'D')) {
                    if ("" == w_data_n.mark3_s) w_data_n.mark3_s += kind_s[i];
                    else goto MARK_ERROR;
                }
                else if ('G' == kind_s[i]) {
                    if ("" == w_data_n.mark4_s) w_data_n.mark4_s += kind_s[i];
                    else goto MARK_ERROR;
                }
                else if ('1' <= kind_s[i] && '9' >= kind_s[i]) {
                    if (0 == w_data_n.mark5) w_data_n.mark5 = Convert.ToInt32("" + kind_s[i]);
                    else goto MARK_ERROR;
                }
                else goto MARK_ERROR;
            }
        }

        // For DATA, a key item not marked C, or an item marked A or D, makes order_count this
        // item's index in data_a. The last such item wins.
        if (SW_DATA == sw_data
         && ('K' == w_data_n.mark1_c && "C" != w_data_n.mark3_s
            || z_n.equal_b(w_data_n.mark3_s, "A", "D"))) order_count = data_a.Count - 1;

        if (1 < sx.Length && "" != sx[1].Trim()) {
            w_data_n.alias_s = sx[1].Trim();
        }

        // The filler must be a non-negative whole number. It adds spacing after a SET field in the
        // layout after MAIN.
        if (2 >= sx.Length || "" == sx[2].Trim()) {
        }
        else if (!z_n.to_int_b(ref w_data_n.filler, sx[2].Trim(), '+')) goto FILLER_ERROR;

        if (3 < sx.Length && "" != sx[3].Trim()) w_data_n.org_color_v(sx[3].Trim(), z_n);

        // The name runs up to "{". If there is none, the rest of the line is the name and the
        // cursor moves to the end of the line.
        if (!z_n.prog_word_b(ref kind_s, "{"))
            if (z_n.prog_s.Length > z_n.prog) {
                kind_s = z_n.prog_s.Substring(z_n.prog);
                z_n.prog = z_n.prog_s.Length;
            }

        kind_s = kind_s.ToUpper();

        if (kind_s.StartsWith("_")
         || kind_s.StartsWith("#")
         || kind_s.StartsWith("&")
         || kind_s.StartsWith("@")
         || kind_s.StartsWith("!")
         || kind_s.StartsWith("^")

        ) {
            z_n.err_s = "Data name \"" + kind_s + "\" is not right(_,#,&,@,!,^...)";
            goto ERROR;
        }

        // "$name" takes a value from old_data_b. This is allowed for SET and WORK items, and for
        // DATA only in NOT programs. "SET{name=$name};" is added to the BEGIN section.
        if (kind_s.StartsWith("$")) {
            kind_s = kind_s.Substring(1).Trim();

            if ("NOT" == program_s && "DATA" == cmd_s || "DATA" != cmd_s) {
                if (!old_data_b(ref w_dummy_n, ref w_data_n.data_s, ref old_type_c, kind_s)) goto NAME_ERROR;
                ((data_l)etc_a[BEGIN]).section1_s += "SET{" + kind_s + "=$" + kind_s + "};";
            }
            else goto NAME_ERROR;
        }

        if (find_name_b(ref w_data_dummy_n, ref w_data_dummy_s, kind_s)) {
            z_n.err_s = "Same data name[" + kind_s + "]" + w_data_dummy_s;
            goto ERROR;
        }

        w_data_n.name_s = kind_s;
        dot_name_s = z_n.dot_string_s(w_data_n.name_s);

        // The default title strips a leading job permission. With permission "AB12", "AB12_PRICE"
        // gives "PRICE", because the text after the first '_' is used, and "AB12PRICE" also gives
        // "PRICE" by cutting four characters.
        if (4 < dot_name_s.Length && dot_name_s.StartsWith(job_permission_s)) {
            if (-1 == (i = dot_name_s.IndexOf('_'))) i = 4;
            else i++;
            w_data_n.title_s = dot_name_s.Substring(i);
        }
        else w_data_n.title_s = dot_name_s;

        // The attribute block is required. Each field starting with "$" is replaced through
        // set_data_b before it is converted.
        if (!z_n.prog_word_b(ref kind_s, "}")) goto ERROR;
        if (!z_n.edit_b(ref kind_s, kind_s)) goto ERROR;
        sx = kind_s.Split(',');

        i = 0;
        for (; sx.Length > i; i++) {
            kind_s = sx[i].Trim();
            if ("" == kind_s || '$' != kind_s[0]) continue;
            if (!set_data_b(ref sx[i], ref dummy_type_c, kind_s)) goto ERROR;
        }

        if (0 < sx.Length && !z_n.to_int_b(ref w_data_n.length1, sx[0].Trim(), '+')) goto ERROR;
        if (1 < sx.Length && !z_n.to_int_b(ref w_data_n.length2, sx[1].Trim(), '+')) goto ERROR;
        // An empty type1 becomes a single space. The letters +, -, D, F, T and E are only accepted
        // as a type1 of one character.
        if (2 < sx.Length) {
            w_data_n.type1_s = "" == sx[2].Trim() ? " " : sx[2].Trim();
            if (1 < w_data_n.type1_s.Length) {
                if (-1 != w_data_n.type1_s.IndexOf('+')) goto TYPE1_ERROR;
                if (-1 != w_data_n.type1_s.IndexOf('-')) goto TYPE1_ERROR;
                if (-1 != w_data_n.type1_s.IndexOf('D')) goto TYPE1_ERROR;
                if (-1 != w_data_n.type1_s.IndexOf('F')) goto TYPE1_ERROR;
                if (-1 != w_data_n.type1_s.IndexOf('T')) goto TYPE1_ERROR;
                if (-1 != w_data_n.type1_s.IndexOf('E')) goto TYPE1_ERROR;
            }
        }

        if (3 < sx.Length) {
            kind_s = sx[3].Trim();

            // type2 depends on type1: numeric "+" and "-" accept C, Z or E, and every other type
            // accepts I, L, K, X or *.
            if ("" != kind_s)
                if (z_n.equal_b(w_data_n.type1_s, "+", "-"))
                    if (z_n.equal_b(kind_s, "C", "Z", "E"))
                        w_data_n.type2_c = kind_s[0];
                    else goto TYPE2_ERROR;
                else
                    if (z_n.equal_b(kind_s, "I", "L", "K", "X", "*"))
                        w_data_n.type2_c = kind_s[0];
                    else goto TYPE2_ERROR;
        }

        // length1 is the stored width, widened by the mark digit. length0 is the display width,
        // capped at 80 unless mark2 is N.
        w_data_n.length1 += w_data_n.mark5;
        w_data_n.length0 = w_data_n.length1;

        if (0 != w_data_n.length0) {
            if ('N' != w_data_n.mark2_c && 80 < w_data_n.length1) w_data_n.length0 = 80;

            switch (w_data_n.type1_s[0]) {
                // "-" adds a sign column and then follows "+": one for the decimal point, one per
                // three integer digits for separators unless the type is C or E, and one when
                // length1 equals length2. For example, "-" with lengths 7 and 2 gives 7 + 1 + 1 +
                // (7-1-2)/3 = 10.
                case '-':
                    w_data_n.length0 += 1;
                    goto case '+';

                case '+':
                    if (0 < w_data_n.length2) w_data_n.length0 += 1;
                    if (!z_n.equal_b(w_data_n.type2_c, 'C', 'E'))
                        w_data_n.length0 += (w_data_n.length1 - 1 - w_data_n.length2) / 3;

                    if (w_data_n.length1 == w_data_n.length2)
                        w_data_n.length0 += 1;
                    break;
                case 'D':
                    // Date widths of 8 or 9 are widened to 10.
                    if (7 < w_data_n.length0 && 10 > w_data_n.length0)
                        w_data_n.length0 = 10;  // YYYY/MM/DD
                    break;

                case 'E':
                case 'T':
                    if (7 < w_data_n.length0 && 10 > w_data_n.length0)
                        w_data_n.length0 = 10; // YYYY/MM/DD

                    // Time stamps widen by range: 12–13 to 16, 14–16 to 19 and 17–22 to 23. A
                    // width first set to 10 by the date rule above stays at 10.
                    if (11 < w_data_n.length0 && 14 > w_data_n.length0)
                        w_data_n.length0 = 16; // YYYY/MM/DD HH:MM
                    else if (13 < w_data_n.length0 && 17 > w_data_n.length0)
                        w_data_n.length0 = 19; // YYYY/MM/DD HH:MM:SS
                    else if (16 < w_data_n.length0 && 23 > w_data_n.length0)
                        w_data_n.length0 = 23; // YYYY/MM/DD HH:MM:SS:NNN
                    break;
            }
        }

        // Up to six single-brace blocks follow, in fixed order: check1, check2, message,
        // dictionary check, dictionary table and dictionary left. A "{{" at any of these points
        // starts the section block and skips the rest, and the cursor is restored when the second
        // brace is missing.
        if (z_n.prog_left_b("{")) {
            k = z_n.prog;
            if (z_n.prog_left_b("{")) goto CHECK2COMMAND;
            z_n.prog = k;
            if (!z_n.prog_word_b(ref kind_s, "}")) goto ERROR;
            w_data_n.check1_s = kind_s;
        }
        if (z_n.prog_left_b("{")) {
            k = z_n.prog;
            if (z_n.prog_left_b("{")) goto CHECK2COMMAND;
            z_n.prog = k;
            if (!z_n.prog_word_b(ref kind_s, "}")) goto ERROR;
            w_data_n.check2_s = kind_s;
        }
        if (z_n.prog_left_b("{")) {
            k = z_n.prog;
            if (z_n.prog_left_b("{")) goto CHECK2COMMAND;
            z_n.prog = k;
            if (!z_n.prog_word_b(ref kind_s, "}")) goto ERROR;
            w_data_n.message_s = kind_s;
        }
        if (z_n.prog_left_b("{")) {
            k = z_n.prog;
            if (z_n.prog_left_b("{")) goto CHECK2COMMAND;
            z_n.prog = k;
            if (!z_n.prog_word_b(ref kind_s, "}")) goto ERROR;
            w_data_n.dictionary_check_s = kind_s;
        }
        if (z_n.prog_left_b("{")) {
            k = z_n.prog;
            if (z_n.prog_left_b("{")) goto CHECK2COMMAND;
            z_n.prog = k;
            if (!z_n.prog_word_b(ref kind_s, "}")) goto ERROR;
            w_data_n.dictionary_table_s = kind_s;
        }
        if (z_n.prog_left_b("{")) {
            k = z_n.prog;
            if (z_n.prog_left_b("{")) goto CHECK2COMMAND;
            z_n.prog = k;
            if (!z_n.prog_word_b(ref kind_s, "}")) goto ERROR;
            w_data_n.dictionary_left_s = kind_s;
        }

        k = z_n.prog;
        if (!(z_n.prog_left_b("{") && z_n.prog_left_b("{"))) {
            z_n.prog = k;
            goto NOTCHECK2COMMAND;
        }

    // The section block runs to the first "}}". Inner "}" are kept by reading piece by piece.
    // "{{A{B}C}}" first reads "A{B", finds 'C' rather than '}', then reads "C", finds '}', and
    // stores "A{B}C".
    CHECK2COMMAND:;
        k = z_n.prog;
    CK:;
        if (!z_n.prog_word_b(ref kind_s, "}")) goto ERROR;
        l = z_n.prog;
        if (!z_n.prog_left_b("}")) goto CK;
        w_data_n.section1_s = z_n.prog_s.Substring(k, l - k - 1).Trim();

    NOTCHECK2COMMAND:;
        // Any text left after the blocks replaces the title.
        if (z_n.prog_s.Length > z_n.prog) w_data_n.title_s = z_n.prog_s.Substring(z_n.prog);

        // An unmarked item whose name starts with "Z_" gets mark1 '*', and mark2 'O' when mark2 is
        // still blank.
        if (' ' == w_data_n.mark1_c && dot_name_s.StartsWith("Z_")) {
            w_data_n.mark1_c = '*';
            if (' ' == w_data_n.mark2_c) w_data_n.mark2_c = 'O';
        }

        // Key items, apart from WORK, are added to the comma-separated key name list, and a DATA
        // key updates data_key_cnt. Plain DATA items go to the data name list instead and reset a
        // CONTROL_IX[C_3] value of 2 to 0.
        if ('K' == w_data_n.mark1_c && "WORK" != cmd_s) {
            if ("DATA" == cmd_s) data_key_cnt = data_a.Count - 1;
            program_name_key_s += program_name_key_sep_s + dot_name_s;
            program_name_key_sep_s = ",";
        }
        else if (' ' == w_data_n.mark1_c && "DATA" == cmd_s) {
            program_name_data_s += program_name_data_sep_s + dot_name_s;
            program_name_data_sep_s = ",";
            if (2 == CONTROL_IX[C_3]) CONTROL_IX[C_3] = 0;
        }

        if ("DATA" == cmd_s) {
            data_name_all_s += data_name_all_sep_s + w_data_n.name_s;
            data_name_all_sep_s = ",";
        }

        // This records the last DATA or SET item that takes input. After MAIN, its blank mark2
        // becomes the end marker '/' or '#'.
        if (z_n.equal_b(w_data_n.mark2_c, ' ', '/', '!', '#')) {
            if ("DATA" == cmd_s) data_input_end_cnt = data_a.Count - 1;
            else if ("SET" == cmd_s) set_input_end_cnt = set_a.Count - 1;
        }

        int bool_i = 0;
        int table_i = 0;
        int index_i = 0;
        int end_i = 0;
        int number_i = 0;
        // alias_s returns the item's alias and sets the bool, table, index and end flags used by
        // the dictionary rules below.
        z_n.x_s = z_n.alias_s(ref bool_i, ref table_i, ref index_i, ref end_i, w_data_n);
        string dictionary_table_s = "";
        string other_s = "";
        string other2_s = "";
        char other3_c = ' ';

        if (z_n.equal_b(w_data_n.dictionary_check_s, "SECTION1", "SECTION2")
         || w_data_n.dictionary_check_s.StartsWith("LISTBOX")) {
            z_n.edit_b(ref dictionary_table_s, w_data_n.dictionary_table_s);

            z_n.edit_b(ref other_s, table_s);

            // When the dictionary table matches the program table, or end_i is 0, number_i is set
            // to 9, which clears the section and both checks below. Otherwise the "&alias.TABLE"
            // value must name the same table.
            if ((dictionary_table_s == other_s) || (0 == end_i)) {
                number_i = 9;
                w_data_n.section1_s = "";
            }
            else if (set_data_b(ref other2_s, ref other3_c, "&" + z_n.x_s + ".TABLE")) {
                z_n.edit_b(ref other_s, other2_s);
                if (dictionary_table_s != other_s) {
                    z_n.err_s = "(&" + z_n.x_s + ")!='" + z_n.dot_string_s(dictionary_table_s) + "' Table name is not equal";
                    goto ERROR;
                }

                // For index or bool items, or O or N display marks, a LISTBOX check or an O or N
                // mark drops the section text. SECTION2 instead empties the braces of a leading
                // SQL_SET, so "SQL_SET{X};Y" becomes "SQL_SET{};Y".
                if (0 != index_i || 0 != bool_i || z_n.equal_b(w_data_n.mark2_c, 'O', 'N')) {
                    if (w_data_n.dictionary_check_s.StartsWith("LISTBOX") || z_n.equal_b(w_data_n.mark2_c, 'O', 'N'))
                        w_data_n.section1_s = "";
                    else if ("SECTION2" == w_data_n.dictionary_check_s) {
                        if (w_data_n.section1_s.StartsWith("SQL_SET{")) {
                            int save_i = 0;

                            if (7 < (save_i = w_data_n.section1_s.IndexOf('}'))) {
                                w_data_n.section1_s = w_data_n.section1_s.Substring(0, 8)
                                                     + w_data_n.section1_s.Substring(save_i);
                            }
                        }
                    }
                }
            }
        }
        else {
            // Without a dictionary check, a check2 that starts with "SELECT " is dropped. A table
            // flag drops the section and both checks.
            if (w_data_n.check2_s.ToUpper().Trim().StartsWith("SELECT ")) w_data_n.check2_s = "";
            if (0 != table_i) w_data_n.section1_s = w_data_n.check1_s = w_data_n.check2_s = "";
        }

        if (9 == number_i) w_data_n.section1_s = w_data_n.check1_s = w_data_n.check2_s = "";
        if ("WORK" == cmd_s) sw_data = sw_data_save;

    NEXT_PROGRAM:;
        // Whenever an advance reaches a copy end, the frame is popped and reading resumes after
        // that COPY line. A COPY that was the last line of an outer copy returns exactly at the
        // outer end, so the loop pops both frames.
        program_cnt += 3;

        while (0 < copy_end_a.Count
            && (int)copy_end_a[copy_end_a.Count - 1] == program_cnt) {
            program_cnt = (int)copy_save_a[copy_save_a.Count - 1];
            copy_end_a.RemoveAt(copy_end_a.Count - 1);
            copy_save_a.RemoveAt(copy_save_a.Count - 1);
        }
        goto TOP;

    // Loop jumps go to TOP without the +3 step, so the line at the stored start runs again with
    // the new counter.
    REPEAT:;
        repeat_cnt++;
        program_cnt = repeat_start;
        goto TOP;

    REPEAT0:;
        repeat0_cnt++;
        program_cnt = repeat0_start;
        goto TOP;

    REPEAT2:;
        repeat2_cnt++;
        program_cnt = repeat2_start;
        goto TOP;

    NAME_ERROR:;
        z_n.err_s = "name[" + kind_s + "] error";
        goto ERROR;

    TYPE1_ERROR:;
        // These handlers report the trimmed field that failed. FILLER_ERROR falls straight through
        // to ERROR.
        z_n.err_s = "type1[" + sx[2].Trim() + "] error";
        goto ERROR;

    TYPE2_ERROR:;
        z_n.err_s = "type2[" + sx[3].Trim() + "] error";
        goto ERROR;

    MARK_ERROR:;
        z_n.err_s = "mark[" + sx[0][i] + "] error";
        goto ERROR;

    FILLER_ERROR:;
        z_n.err_s = "filler[" + sx[2].Trim() + "] not numeric or < 1";

    ERROR:;
        // The error location is the program name found by file number, or "copy=@..." when the
        // number is out of range. A file number that is not numeric is read as 9, the value ETC
        // copy rows carry. The sequence is padded to six digits, so "12" shows as "[000012]".
        if ("" == file_no_s) z_n.err2_s = "";
        else {
            int err_program_no = 0;

            try {
                err_program_no = Convert.ToInt32(file_no_s);
            }
            catch (Exception) {
                err_program_no = 9;
            }

            z_n.err2_s = (z_n.program_name_a.Count > err_program_no ? (string)z_n.program_name_a[err_program_no] : "copy=@...")
                        + " [" + seq_s.PadLeft(6, '0') + "] " + z_n.prog_s;
        }

        z_n.err3_s = "";
        z_n.sw_err = z_n.SW_ABORT;
        return false;

    MAIN:;

        // Loops still running at the end of the text keep cycling before the layout starts.
        if (repeat2_cnt < repeat2_max) goto REPEAT2;
        if (repeat_cnt < repeat_max) goto REPEAT;
        if (repeat0_cnt < repeat0_max) goto REPEAT0;

        // Fewer PROGRAM= lines than the size of program_list_n.a: sw_program is set to the last
        // list index, and the call returns true without any layout.
        if (program_no < z_n.program_list_n.a.Count) {

            z_n.sw_program = z_n.program_list_n.a.Count - 1;
            return true;
        }

        i = 1;
        // SET fields are laid out from set_a[1], leaving out set_a[0]. Each label is the title
        // followed by "+" for a key or "*" otherwise, and by "#" for an input field or "="
        // otherwise. N items only get a default width of 80 and are not placed.
        for (; set_a.Count > i; i++) {
            w_data_n = (data_l)set_a[i];
            if ('K' == w_data_n.mark1_c && 'O' != w_data_n.mark2_c) sw_set_key_input_b = true;
            if ('K' == w_data_n.mark1_c) s1_s = "+";
            else s1_s = "*";

            if (z_n.equal_b(w_data_n.mark2_c, ' ', '!', '/', '#')) {
                sw_set_input_b = true;
                s2_s = "#";
                if (0 == set_start) set_input_start = i;
                set_start = 1;
            }
            else if ('N' == w_data_n.mark2_c) {
                if (0 == w_data_n.length0) {
                    w_data_n.length0 = 80;
                }
                continue;
            }
            else s2_s = "=";

            z_n.edit_b(ref w_data_n.title_s, w_data_n.title_s);

            s3_s = w_data_n.title_s + s1_s + s2_s;
            title_length_i = z_n.form_length(s3_s);

            // Numeric SET fields with no type2 default to Z, and C becomes E.
            if (z_n.equal_b(w_data_n.type1_s, "+", "-"))
                if (' ' == w_data_n.type2_c) w_data_n.type2_c = 'Z';
                else if ('C' == w_data_n.type2_c) w_data_n.type2_c = 'E';

            // A field with no width fills the rest of the 80-column line. If that leaves nothing,
            // it takes 79 minus the label width.
            if (0 == w_data_n.length0) {
                k = 80 - (k1 + title_length_i);
                if (1 > k) k = 79 - title_length_i;
                w_data_n.length0 = k; w_data_n.length1 = k;

            }

            if (-1 == click_set_top) click_set_top = k3;

            // Start a new line when the label, and the field if it fits, would pass column 80. At
            // k1 1 with a label of 10 and a field of 20, the label goes at column 1, the field at
            // column 12, and the next item starts at column 32 with no filler.
            if (80 < (k1 + title_length_i + ((81 > title_length_i + w_data_n.length0) ? w_data_n.length0 : 0))) { k3++; k1 = 1; }

            display_v(s3_s, k3, k1, title_length_i, 'N');

            k1 = k1 + title_length_i;
            if (80 < k1 + w_data_n.length0) { k3++; k1 = 1; }

            if (13 < k3) {
                z_n.err_s = "[set=]Display 10 Line over";
                goto ERROR;
            }
            w_data_n.line = k3;
            w_data_n.column = k1 + ((1 == k1) ? 0 : 1);
            k1 = k1 + w_data_n.length0;
            k1 = k1 + 1 + w_data_n.filler;
            click_set_bottom = k3;
        }

        if (-1 == click_set_top) click_set_bottom = click_set_top = 2;
        // The last input items recorded during parsing get their end markers if their mark2 is
        // still blank.
        if (-1 != data_input_end_cnt) if (' ' == ((data_l)data_a[data_input_end_cnt]).mark2_c) ((data_l)data_a[data_input_end_cnt]).mark2_c = '/';
        if (-1 != set_input_end_cnt) if (' ' == ((data_l)set_a[set_input_end_cnt]).mark2_c) ((data_l)set_a[set_input_end_cnt]).mark2_c = '#';
        /* OUTPUT name-output=form AND
         INPUT comment/input=form */

        bool first_b = true;

        k = 0;
        // k is the minimum indent for the first field line of the form: 13 for INPUT, or 2 for
        // OUTPUT with the C_0 control. It only applies to the first placeholder line.
        if ("INPUT" == program_s) {
            k = 13;
        }
        else if ("OUTPUT" == program_s && 1 == CONTROL_IX[C_0]) {
            k = 2;
        }

        i = 0;
        occur_cnt = 0;
        for (; i < form_a.Count; i++) {
            l = 1;
            j = 0;

            // Tabs become spaces, and each run of '@' becomes a tab followed by one character
            // whose code is the run length. "ab @@@ c" becomes "ab " + '\t' + (char)3 + " c".
            kind_s = ((string)form_a[i]).Replace('\t', ' ');
            s1_s = "";
            for (j = tmp_i = 0; j < kind_s.Length; j = m) {
                if (-1 == (tmp_i = kind_s.IndexOf('@', j))) {
                    s1_s += kind_s.Substring(j);
                    break;
                }
                m = tmp_i;
                for (; m < kind_s.Length; m++)
                    if ('@' != kind_s[m]) break;

                s1_s = s1_s + kind_s.Substring(j, tmp_i - j) + '\t' + (char)(m - tmp_i);
            }

            z_n.edit_b(ref s1_s, s1_s);


            j = tmp_i = 0;
            // Each line is split at placeholder markers. Text between them becomes label items at
            // 1-based column l, and each placeholder is bound in order to the next DATA item whose
            // mark is not N.
            while (j < s1_s.Length) {
                if (-1 == (tmp_i = s1_s.IndexOf('\t', j))) tmp_i = s1_s.Length;
                else {
                    // Without FORM0, the first line holding a placeholder starts the repeating
                    // part. On that first placeholder line, START takes the line, and text is
                    // padded so its first non-space character sits at column k+1.
                    if (-1 == form_occurs_start) form_occurs_start = i;
                    if (first_b) {
                        first_b = false;
                        if (0 < k) {
                            ((data_l)data_a[0]).line = i;
                            for (m = 0; m < s1_s.Length; m++) {
                                if (' ' == s1_s[m]) continue;
                                else {
                                    if (m < k) {
                                        m = k - m;
                                        s1_s = "".PadRight(m, ' ') + s1_s;
                                        tmp_i += m;
                                    }
                                    break;
                                }
                            }
                            k = 0;
                        }
                    }
                }

                for (; s1_s.Length > j && ' ' == s1_s[j]; j++) l++;

                if (j < tmp_i) {
                    data_l dummy_n = new data_l(z_n);

                    dummy_n.data_s = s1_s.Substring(j, tmp_i - j);
                    dummy_n.line = i; dummy_n.column = l;

                    // A label not ending in a space leaves a gap column after it.
                    if (0 < tmp_i && ' ' != s1_s[tmp_i - 1]) l++;
                    l += z_n.form_length(dummy_n.data_s);
                    dummy_n.data_s = dummy_n.data_s.TrimEnd();
                    dummy_n.length0 = z_n.form_length(dummy_n.data_s);
                    dummy_n.length1 = z_n.form_length(dummy_n.data_s);
                    dummy_n.org_color_v("N", z_n);

                    if (0 < dummy_n.length0) form_data_a.Add(dummy_n);

                    if (form_x_max < l) form_width_v(l);
                }

                if (tmp_i == s1_s.Length) break;

                // occur_cnt starts at 0, so the first binding is data_a[1] and START is skipped.
                // Binding stops once every DATA item has a place.
                occur_cnt++;
                for (; occur_cnt < data_a.Count
                   && 'N' == ((data_l)data_a[occur_cnt]).mark2_c;
                    occur_cnt++) ;
                if (!(occur_cnt < data_a.Count)) break;

                data_l occur_n = (data_l)data_a[occur_cnt];
                if (0 == occur_n.line) occur_n.line = i;
                if (0 == occur_n.column) occur_n.column = l;

                // The width is the run length stored after the tab. An item with no length takes
                // it, and numeric items reduce length1 by sign, decimal point and separators. A
                // run of 10 for "+" with length2 2 gives 1 + (10-1-2)/4 = 2, so length1 is 8.
                width_i = s1_s[tmp_i + 1];
                if (0 == occur_n.length0) {
                    occur_n.length0 = width_i;
                    occur_n.length1 = occur_n.length0;
                    if (z_n.equal_b(occur_n.type1_s[0], '+', '-')) {
                        sign_i = 0;
                        if ('-' == occur_n.type1_s[0]) sign_i++;
                        if (0 < occur_n.length2) sign_i++;
                        if (!z_n.equal_b(occur_n.type2_c, 'C', 'E'))
                            sign_i += (occur_n.length1 - sign_i - occur_n.length2) / 4;
                        occur_n.length1 = occur_n.length1 - sign_i;
                    }
                }

                // The cursor skips the tab and the width character. If the field is wider than its
                // placeholder, it runs over up to that many following spaces, and one more gap
                // column is added when text follows at once.
                j = tmp_i + 2;
                l += occur_n.length0;
                if (width_i > occur_n.length0) l += width_i - occur_n.length0;
                else {
                    m = occur_n.length0 - width_i;
                    for (; 0 < m && j < s1_s.Length; m--, j++)
                        if (' ' != s1_s[j]) break;
                    if (j < s1_s.Length && ' ' != s1_s[j]) l++;
                }
                if (form_x_max < l) form_width_v(l);
            }
        }

        // DATA items with no placeholder get their own blank form lines after the last form line,
        // each at column k+1. The first such item also sets START when no placeholder line exists.
        if (0 != form_a.Count) {
            occur_cnt++;
            for (; occur_cnt < data_a.Count; occur_cnt++) {
                if ('N' == ((data_l)data_a[occur_cnt]).mark2_c)
                    continue;

                if (first_b) {
                    first_b = false;
                    ((data_l)data_a[0]).line = i;
                    if (-1 == form_occurs_start) {
                        form_occurs_start = i;
                    }
                }
                if (0 == ((data_l)data_a[occur_cnt]).line) ((data_l)data_a[occur_cnt]).line = i;
                if (0 == ((data_l)data_a[occur_cnt]).column) ((data_l)data_a[occur_cnt]).column = k + 1;
                k = 0;
                form_a.Add("");
                i++;
            }
        }
        if (0 == form_a.Count) format_l.format(z_n);
        else if ('M' == z_n.program_c || "NOT" == program_s) {

            scroll_y_line_top = 4;
            for (i = 0; form_data_a.Count > i; i++)
                display_v(1, (data_l)form_data_a[i]
                       , line_offset + line_start - 1, column_offset);

            line_max = line_start + form_a.Count - 1;
            // A fixed screen taller than the window grows it. Otherwise, without C_HIGH, the
            // window shrinks to the form.
            if (line_max > form_y_max) form_high_v(line_max);
            else if (0 == CONTROL_IX[C_HIGH]) {
                form_y_max = line_max;
                sw_resize_b = true;
            }

            for (i = data_start; data_a.Count > i; i++)
                display_v(1, (data_l)data_a[i], line_offset + line_start - 1, column_offset);
        }
        else {

            sw_y_scroll = 2;
            sw_resize_b = true;
            y_largechange = 1;
            y_maximum = 0;

            if (-1 == line_start) {
                line_offset = 1;
                line_start = 3;
            }
            else {
                line_offset = form_a.Count - form_occurs_start;

                if (4 > click_set_bottom) {
                    line_start = 5;
                }
                else {
                    line_start = click_set_bottom + 2;
                }

                click_data_top = line_start - 1;

                if (0 != line_offset && "NOT" != program_s) {
                    // The record blocks that fit are the available height divided by the block
                    // height. A height of 40, a data top of 4, one heading line and two-line
                    // blocks give (40-4-1-1)/2 = 17. The count is capped by LINE= and is at least
                    // 1.
                    line_occurs
                       = ((0 == CONTROL_IX[C_HIGH] ? z_n.form_y_desktop : form_y_max)
                         - click_data_top - 1 - form_occurs_start) / line_offset;
                    if (0 != line_default && line_occurs > line_default) line_occurs = line_default;
                }

                // Heading lines before the repeating part are drawn once. The block is then drawn
                // line_occurs times, with rules of '=' above and below the data area.
                if (0 < form_occurs_start) form_display_v(0, form_occurs_start - 1, line_start);

                if (0 == line_occurs) line_occurs = 1;
                k = line_start;
                i = 0;
                for (; i < line_occurs; i++) {
                    form_display_v(form_occurs_start, form_a.Count, k);
                    k += line_offset;
                }

                {
                    string line_s = ("".PadRight(z_n.X_MAX, '='));
                    paint_list_n.add_v(line_s, click_data_top, 1, z_n.X_MAX
                                     , z_n.font_s, z_n.Font_n, z_n.Brush_nx[z_n.BACKCOLOR], z_n);

                    k += form_occurs_start;

                    form_y_max = k + 1;
                    click_data_bottom = k;

                    paint_list_n.add_v(line_s, click_data_bottom, 1, z_n.X_MAX
                              , z_n.font_s, z_n.Font_n, z_n.Brush_nx[z_n.BACKCOLOR], z_n);
                }

                column_occurs = 1;
            }
        }

        // form_data_b failing stops the load with false. No error text is built here.
        if (!form_data_b(0)) return false;

        i = 1;
        for (; set_a.Count > i; i++) {
            w_data_n = (data_l)set_a[i];
            // Every placed SET field gets an empty paint entry in its own color at its line and
            // column.
            if ('N' != w_data_n.mark2_c && 0 != w_data_n.length0) {
                paint_list_n.add_v("", w_data_n.line, w_data_n.column, w_data_n.length0
                             , w_data_n.font_s, w_data_n.Font_n, w_data_n.org_Brush_n, z_n);
            }
        }

        {
            // form_max is the number of records on one screen. INPUT programs keep one msg_a slot
            // per record and three sql0_a strings for each DATA item of each record.
            // record_down_limit stays 0 when C_2 or C_MAX is set.
            form_max = line_occurs * column_occurs;

            record_down_limit = record_limit = 0;

            sql0_a.Clear();

            if ("INPUT" == program_s) {
                ((data_l)data_a[0]).column = 12;
                msg_a.Clear();

                record_limit = form_max;
                if (0 == CONTROL_IX[C_2] && 0 == CONTROL_IX[C_MAX]) record_down_limit = record_limit;

                k = 0;
                for (; form_max > k; k++) {
                    msg_a.Add(-1);
                    i = 0;
                    for (; data_a.Count > i; i++) {
                        sql0_a.Add("");
                        sql0_a.Add("");
                        sql0_a.Add("");
                    }
                }
            }
            else ((data_l)data_a[0]).column = 1;


            ((data_l)data_a[0]).length0 = 1;
            ((data_l)data_a[0]).length1 = 1;
            ((data_l)data_a[0]).title_s = "_START";

            if (1 == sw_y_scroll) {
                sw_resize_b = true;
                scroll_y_line_top = 4;

                if (0 == CONTROL_IX[C_HIGH]) form_y_max = z_n.form_y_desktop;
                form_max = y_largechange = form_y_max - scroll_y_line_top + 1;

                y_maximum = line_max - scroll_y_line_top + 1;
                y_maximum = (y_maximum / y_largechange
                                + ((y_maximum % y_largechange == 0) ? 0 : 1)) * y_largechange - 1;
                scroll_cnt_start = 0;

                scroll_cnt_max = line_max - form_y_max;
            }
            if (sw_resize_b) z_n.sc_n.resize_v(1);

            z_n.title_bar_v();

            if ("TEST" == z_n.test_s) {
                display_v("****[ TEST ]****", 1, 1, 16, 'R');
                z_n.head_c = 'R';
            }
            else {
                display_v(z_n.person_name_s, 1, 1, 16, 'N');
                z_n.head_c = 'N';
            }

            display_v(('M' == z_n.program_c) ? "[" + z_n.title_s + "]" : "(" + z_n.job_name_s + ")", 1, 16 + 12, 32, z_n.head_c);

            // The first program of a job, outside menus and 'F' programs and when security is not
            // "X", may ask for login. The stored person security is cleared when pass_date_s is
            // empty or differs from the first eight characters of the current date-time text.
            if ("X" != z_n.menu_security_s && 'M' != z_n.program_c
                && 'F' != z_n.program_c
                && 1 == program_no) {

                if ("" == z_n.pass_date_s
                     || z_n.pass_date_s
                       != z_n.datetime_s(System.DateTime.Now, 0).Substring(0, 8)
                )
                    z_n.person_security_s = "";

                // Unless security is "A" or no person security is left, password_b(1) is tried.
                // Success skips the prompt and goes to begin2_v.
                if (!("A" == z_n.menu_security_s
                   || "" == z_n.person_security_s)
                    && password_b(1)) goto STD_LOGIN;

                column = line = 0;
                display_v(z_n.lang_a[z_n.txt_person] as string, 2, 4
                         , z_n.txt_person_cnt, 'N');

                display_v(z_n.lang_a[z_n.txt_password] as string, 2
                         , 14 + z_n.txt_person_cnt, z_n.txt_password_cnt, 'N');

                // The prompt shows the person and password fields. The password is blanked, the
                // cursor goes to the person field with the last person filled in, and main_v
                // handles the keys.
                now_a = z_n.security_a;
                now_kind_s = "PASSWORD";
                now_n = (data_l)z_n.security_a[PASSWORD];
                now_n.data_s = "";
                display_v(2);
                now_cnt = PERSON;
                now_n = (data_l)now_a[now_cnt];
                now_n.data_s = z_n.person_s;
                display_v(2);
                main_v(Keys.None, false, 0);
                return true;
            }

        STD_LOGIN: begin2_v();
            return true;
        }
    }
}
