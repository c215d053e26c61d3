/*
 * Reads the parameter program held in z.program_a, one statement per three-entry record, and
 * builds the screen definition from it. fetch steps through the records with program_cnt and
 * substitutes repeat counters into each statement. It then applies the leading condition prefixes
 * and dispatches the statement through labelled jumps: section keywords, PROGRAM/TABLE/join
 * commands, NAME/COPY blocks, three nested REPEAT loops that re-read record ranges, and
 * DATA/SET/WORK item lines parsed at L27. Any error jumps to L47, which fills z.err_s and
 * z.err2_s, sets z.sw_err and returns false. At end of input (L48), SET items are placed on fixed
 * lines and FORM lines are scanned for '@' fields that DATA items bind to. Rows are then repeated
 * to fill the window, and the run ends at the password prompt or in begin2 unless it returned
 * earlier.
 */
using System;
using System.Windows.Forms;

public partial class ic_program {
	/// <summary>
	/// Returns true when parsing and layout succeed, or when the requested PROGRAM section is never
	/// reached. Returns false after an error, with z.err_s, z.err2_s and z.sw_err set. Many class
	/// fields are reset first, so a new call starts a fresh parse.
	/// </summary>
	public bool fetch() {
		string wk_data_s = "";
		string wk_name_s = "";
		char wk_data_c = ' '; 
		char wk_dummy_c = ' '; 
		int s = 0;
		string wk_x_s = "";
		string wk_y_s = "";
		string wk_line_s = "";
		string swk_line_s = "";
		string wk_s = "";
		int wk_line = 4;
		int wk_column_len = 1;
		int wk_column = 1;
		int wk_work1_ix = 0;
		int wk_work2_ix = 0;
		int wk_work3_ix = 0;
		int wk_work4_ix = 0;
		int wk_ix = 0;
		int ix = 0;
		int ix1 = 0;
		int ix2 = 0;
		int ix3 = 0;
		int ix4 = 0;
		int ix5 = 0;
		int i1 = 0;
		int i2 = 0;
		int i5 = 0;
		// Used to find the sign that ends a %switch name.
		char[] plus_minus_c = {'+','-'};
		string wk_s1 = "";
		string wk_s2 = "";
		string wk_s3 = "";
		int wk_i1 = 0;
		int wk_i2 = 0;
		int wk_i3 = 0;
		int wk_i4 = 0;
		ic_data wk_data_o = null;
		ic_data w_data_o = null;
		char wk_c1 = ' ';
		bool b1 = true;
		
		sw_resize_b = false;
		sw_form = 0;	// form-1 form-2 form-3
		sw_caret_keep = 0;	// 0=end 1= data[] 2=form[][]
		// Stays -1 until FORM0 or the first '@' field marks where the repeated part of the form
		// begins.
		form_occurs_start = -1;
		// Fixed displays start at data_a[1]; INPUT programs set this to 0.
		data_start = 1;
		set_start = 0;
		
		
		z.prog_save_s = "";
		sw_data = SW_NON;
		sw_comment = 0;
	// row column 
		column = 0;
		line = begin_line;
	// program -- atri_a seq_a order_a
		name_start = 0;
		name2_start = 0;
		repeat_start = 0;
		repeat_max = 0;
		repeat_cnt = 0;
		repeat2_start = 0;
		repeat2_max = 0;
		repeat2_cnt = 0;
		repeat0_start = 0;
		repeat0_max = 0;
		repeat0_cnt = 0;
		program_cnt = 0;
		set_input_start = 0;
		keyboard_start_cnt = -1;
		keyboard_cnt = -1;
		now_cnt = 0;
		sw_program_next = 0;
		set_input_end_cnt = data_input_end_cnt = data_key_cnt = -1;
		
		set_input_start = 0;
		click_set_top = -1;		// click set START LINE
		click_set_bottom = -1;
		click_data_top = -1;
		click_data_bottom = -1;
		sw_x_scroll = 0;

		line_start = 4;
		line_occurs = 0;
		line_offset = 1;
		column_max = 0;
		column_occurs = 0;
		form_column_offset = 0;
		column_offset = 0;
		scroll_cnt_start = 0;
		// int.MaxValue keeps the scroll tops above any real line until the layout sets them.
		scroll_x_line_top = int.MaxValue;
		scroll_y_line_top = int.MaxValue;
		record_max = sw_y_scroll = 0;
		record_cnt = record_start_cnt = 1;
		sw_set_input_b = false;
		sw_set_key_input_b = false;
		page_now = 0;
		page_max = 0;
		line_now = 1;
		line_max = form_y_max = z.Y_MAX;
		scroll_cnt_max = form_right_max = form_x_max = column_max = z.X_MAX;
		
		program_s = "";
		w_data_dummy_s = "";
		
		wmi_s = "";
		code39_s = "";
		digit11_s = "";
		jan_s = "";
		full_size_s = "";
		page_s = "";

		// -1 means no later PROGRAM section is pending; L48 sets it to program_list_o.a.Count - 1
		// when the requested section was not reached.
		z.sw_program = -1;		// SET PROG
		
		// Menu ('M') and 'T' runs start as program 1 with program_s "NOT", so statements are
		// processed without a PROGRAM= line. Other runs stay at 0 and skip most commands until
		// PROGRAM= sets program_s.
		if (z.equal(z.program_c,'M','T')) {
			program_no = 1;
			program_s = "NOT";
		} else {
			program_no = 0;
		}
		// 'T' also starts in the BEGIN section with the menu permission, so '=' lines go to
		// etc_a[BEGIN] straight away.
		if ('T' == z.program_c) {
			job_permission_default_s = job_permission_s = sql_permission_s = z.menu_permission_s;
			sw_data = SW_ETC;
			section_data_o = w_data_o = (ic_data)etc_a[BEGIN];
			program_s = "NOT";		// reset no read program		
		}
		
		// read parameter file

		L0: 
		// error checker -----
		s = 0;
		
		// read next record
		if (0 == copy_end_a.Count && program_cnt >= z.program_a_max) {
			// End of input counts only when no COPY is active, because blocks fetched for @ names
			// are appended after z.program_a_max. A join that is still pending is closed with
			// join_after before finishing at L48.
			if ("" != join_cmd_s) join_after();
			z.prog_s = seq_s = swk_line_s = "";
			goto L48;
		}
		// A record is three consecutive entries: the source index (used by L47 to name the file),
		// the sequence text and the statement. program_cnt points at the first entry and moves by
		// 3.
		swk_line_s = (string)z.program_a[program_cnt];
		seq_s = ((string)z.program_a[program_cnt+1]).Trim();
		z.prog_s = ((string)z.program_a[program_cnt+2]).Trim();
		// Inside a REPEAT0 loop, $$, $- and $+ become the counter, counter-1 and counter+1.
		// REPEAT2 supplies them only while no REPEAT0 counter is set. Example: repeat2_cnt 4 turns
		// "X$-" into "X3".
		if (0 != repeat0_cnt) 
			z.prog_s = z.prog_s.Replace("$$","" + repeat0_cnt)
				.Replace("$-","" + (repeat0_cnt-1))
				.Replace("$+","" + (repeat0_cnt+1));
		else
		if (0 != repeat2_cnt) 
			z.prog_s = z.prog_s.Replace("$$","" + repeat2_cnt)
				.Replace("$-","" + (repeat2_cnt-1))
				.Replace("$+","" + (repeat2_cnt+1));
		// ##, #- and #+ come from the REPEAT counter independently, so both kinds of placeholder
		// can appear on one line.
		if (0 != repeat_cnt) 
			z.prog_s = z.prog_s.Replace("##","" + repeat_cnt)
				.Replace("#-","" + (repeat_cnt-1))
				.Replace("#+","" + (repeat_cnt+1));
		// ~~ is replaced by the menu permission string.
		z.prog_s = z.prog_s.Replace("~~",z.menu_permission_s);


		// scan one line
		z.prog = 0;
		// Leading condition prefixes are consumed one at a time. s tracks an '|' chain: 0 means no
		// chain, 1 means an alternative failed and none has passed yet, 2 means an alternative
		// passed. A failing prefix not followed by '|' drops the line unless s is 2. Once no
		// prefix matches, the statement is processed only when s is not 1 and no COMMENT block is
		// open.
		while (true)
		{
			// comment line
			if (z.prog_left("*")) goto L38;
		
			// program comment check
			if (z.prog_left("COMMENT_BEGIN")) 
			{
				// Inside COMMENT_BEGIN..COMMENT_END, statements are dropped, but markers and
				// conditions are still scanned on each line.
				sw_comment = 1;
				goto L38;
			}
			if (z.prog_left("COMMENT_END")) 
			{
				sw_comment = 0;
				goto L38;
			}
			// A leading '=' continues the current section: the rest of the line is appended, with
			// a newline, to section2_s of section_data_o. It is ignored before a program is
			// chosen, and it is an error if no section keyword or DATA/SET line has been seen.
			if (1 != sw_comment && z.prog_left("=")) {
				if ("" == program_s) {
					goto L38;
				}
				if (SW_NON == sw_data) {
					z.err_s = "Not after DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END";
					goto L47;
				}
				section_data_o.section2_s += z.prog_s.Substring(z.prog) + Environment.NewLine;
				// BEGIN_END keeps the same text in both the BEGIN and the END section.
				if (SW_BEGIN_END == sw_data) {
					wk_data_o = (ic_data)etc_a[END];
					wk_data_o.section2_s += z.prog_s.Substring(z.prog) + Environment.NewLine;
				}
				goto L38;
			}
		
			// %name+ or %name- tests a switch in z.sw_a. A stored "-" counts as minus; any other
			// value, or an unknown name, counts as plus. The prefix passes when its sign matches,
			// e.g. with Z_CANCEL_WHERE set to "-", "%Z_CANCEL_WHERE-" passes and
			// "%Z_CANCEL_WHERE+" fails.
			if (z.prog_left("%")) {
				wk_data_o = null;
				ix = z.prog_s.IndexOfAny(plus_minus_c,z.prog);
				// No sign found, or a sign directly after '%', is a syntax error.
				if (z.equal(ix,-1,z.prog)) goto L47;
				wk_x_s = z.prog_s.Substring(z.prog,ix - z.prog);
				if (z.get_name(ref wk_data_o,z.sw_a,wk_x_s)) {
					wk_x_s = wk_data_o.data_s;
					if ("-" != wk_x_s) wk_x_s = "+";
				} else {
					wk_x_s = "+";
				}
				z.prog = ix + 1;
				if (z.prog_s[ix] == wk_x_s[0]) {
					goto L5;
				} else {
					goto L6;
				}
			}
		
		
			// Leading digits go to sw_check with their count and the REPEAT counter formatted to
			// that width. Example: two digits and repeat_cnt 3 give "03".
			ix = z.prog;
			while (z.prog_s.Length > ix && '0' <= z.prog_s[ix] && '9' >= z.prog_s[ix]) ix++;
			if (ix != z.prog) {
				i1 = sw_check(ix - z.prog,""+repeat_cnt.ToString("D"+ (ix - z.prog).ToString())
				,"");
				if (2 == i1) {
					goto L5;
				} else
				if (1 == i1) {
					goto L6;
				}
			}

			// $ followed by digits does the same with the REPEAT0 counter, or with the REPEAT2
			// counter while REPEAT0 is not running.
			if (z.prog_left("$")) {
				ix = z.prog;
				while (z.prog_s.Length > ix && '0' <= z.prog_s[ix] && '9' >= z.prog_s[ix]) ix++;
				if (ix != z.prog) {
					if (0 != repeat0_cnt)
						i1 = sw_check(ix - z.prog,""+repeat0_cnt.ToString("D"+ (ix - z.prog).ToString())
						,"");
					else
						i1 = sw_check(ix - z.prog,""+repeat2_cnt.ToString("D"+ (ix - z.prog).ToString())
						,"");
					if (2 == i1) {
						goto L5;
					} else
					if (1 == i1) {
						goto L6;
					}
				}
			}

			// The other prefixes are tried through sw_check against OS/database, language, program
			// kind, test mode and menu kind. A result of 2 is a pass, 1 is a fail, and any other
			// value means that prefix did not apply.
			i1 = sw_check(1,z.OS_S,z.db_s);
			if (2 == i1) {
				goto L5;
			} else
			if (1 == i1) {
				goto L6;
			}
			i1 = sw_check(2,z.lang_s,"");
			if (2 == i1) {
				goto L5;
			} else
			if (1 == i1) {
				goto L6;
			}
			i1 = sw_check(3,program_s,"");
			if (2 == i1) {
				goto L5;
			} else
			if (1 == i1) {
				goto L6;
			}
			i1 = sw_check(4,z.test_s,"");
			if (2 == i1) {
				goto L5;
			} else
			if (1 == i1) {
				goto L6;
			}
			i1 = sw_check(5,program_s,"");
			if (2 == i1) {
				goto L5;
			} else
			if (1 == i1) {
				goto L6;
			}
			i1 = sw_check(6,program_s,"");
			if (2 == i1) {
				goto L5;
			} else
			if (1 == i1) {
				goto L6;
			}
			i1 = sw_check(10,"MENU_" + z.menu_kind_s,"");
			if (2 == i1) {
				goto L5;
			} else
			if (1 == i1) {
				goto L6;
			}
			i1 = sw_check(11,"MENU_" + z.menu_kind_s,"");
			if (2 == i1) {
				goto L5;
			} else
			if (1 == i1) {
				goto L6;
			}
			
			// No prefix is left: s equal to 1 means an '|' chain ended without any passing
			// alternative.
			if (1 == sw_comment || 1 == s) goto L38;
			goto L7;

			// L5 (pass): a following '|' marks the chain as already satisfied, otherwise the chain
			// state is cleared. Scanning then continues with the next prefix.
			L5:
			if (z.prog_left("|")) {
				s = 2;
			} else {
				s = 0;
			}
			continue;
			// L6 (fail): a following '|' keeps the chain open, and records a failure only if
			// nothing has passed yet.
			L6:
			if (z.prog_left("|")) {
				if (0 == s) s = 1;
				continue;
			} else {
				// A failure that ends a chain in which an earlier alternative passed: the chain as
				// a whole passes.
				if (2 == s) {
					s = 0;
					continue;
				} else {
					break;
				}
			}
		}
		goto L38;

		
		// Section keywords apply only once a program kind is known. Each one selects the ic_data
		// that later '=' lines append to.
		L7:
		// SECTION NAME
		if ("" != program_s) {
			// output
			if (z.prog_left("START")) {
				sw_data = SW_START;
				section_data_o = w_data_o = (ic_data)data_a[START];
				goto L38;
			}
			if (z.prog_left("STOP_BEFORE")) {
				sw_data = SW_ETC;
				section_data_o = w_data_o = (ic_data)etc_a[STOP_BEFORE];
				goto L38;
			}
			if (z.prog_left("STOP_AFTER") || z.prog_left("STOP")) {
				sw_data = SW_ETC;
				section_data_o = w_data_o = (ic_data)etc_a[STOP_AFTER];
				goto L38;
			}
			// BEGIN_END is tested before BEGIN, and STOP_AFTER before STOP, so the longer keyword
			// is tried first.
			if (z.prog_left("BEGIN_END")) {
				sw_data = SW_BEGIN_END;
				section_data_o = w_data_o = (ic_data)etc_a[BEGIN];
				goto L38;
			}
			if (z.prog_left("BEGIN")) {
				sw_data = SW_ETC;
				section_data_o = w_data_o = (ic_data)etc_a[BEGIN];
				goto L38;
			}
			if (z.prog_left("END")) {
				sw_data = SW_ETC;
				section_data_o = w_data_o = (ic_data)etc_a[END];
				goto L38;
			}
			if (z.prog_left("COLOR")) {
				sw_data = SW_ETC;
				section_data_o = w_data_o = (ic_data)etc_a[COLOR];
				goto L38;
			}
		}
		
		
		// COMMAND  *** NEXT *** 

		if (!z.prog_word(ref cmd_s,"=")) {
			// A statement without '=' is ignored before a program is chosen. Otherwise it falls
			// through to the COMMAND ERROR check after the switches.
			if ("" == program_s) goto L38;
		} else {

			// Command names are matched without regard to case.
			cmd_s = cmd_s.ToUpper();

			if ("JOIN_KEY" == cmd_s) {
				if ("" == program_s) goto L38;
				if ("" == join_cmd_s) {
					z.err_s = "INNER,LEFT,RIGHT,FULL NOT FOUND";
					goto L47;
				}
				// JOIN_KEY text accumulates across lines. Its comma-separated count may not exceed
				// the key columns collected by the join's TABLE line.
				join_key_s += z.prog_s.Substring(z.prog).Trim();
				sx = join_key_s.Split(',');
				if (sx.Length > join_key_my_a.Count) {
					z.err_s = "INDEX COUNT(" + join_key_my_a.Count + ") OVER";
					goto L47;
				}
				goto L38;
			}
			// JOIN_ON and JOIN_WHERE share one buffer, joined with newlines.
			if ("JOIN_ON" == cmd_s || "JOIN_WHERE" == cmd_s) {
				if ("" == program_s) goto L38;
				if ("" == join_cmd_s) {
					z.err_s = "INNER,LEFT,RIGHT,FULL NOT FOUND";
					goto L47;
				}
				join_on_s += ("" == join_on_s ? "" : Environment.NewLine) + z.prog_s.Substring(z.prog);
				goto L38;
			}

			// Any other '=' command closes a pending join first, so JOIN_KEY and JOIN_ON lines
			// must come before it.
			if ("" != join_cmd_s) join_after();

			switch (cmd_s) {
			
			// COPY inserts a named block. The return point and the block end are pushed,
			// program_cnt jumps to the block start, and L38 pops back once program_cnt reaches the
			// end. COPY is handled even before a program is chosen.
			case "COPY":
				z.edit(ref z.prog_s, z.prog_s);
				if (!data_set(ref name_copy_s)) goto L47;
				z.space_cut(ref name_copy_s);

				if (-1 == (ix = name_a.IndexOf(name_copy_s))) {

					// An unknown name starting with @ is loaded from the ETC table rows keyed
					// ZZZZ_COPY plus the name. The fetched rows are cached in the z.copy_etc_*
					// lists, so a later COPY of the same name skips the query.
					if (name_copy_s.StartsWith("@")) {
						
						// PROGRAM=COPY,@xxxx
						// COPY @xxxxx
						// NAME=@xxxx || CHECK1={@xxxx} 
						// NAME= ++ program_a
						// NAME=ZZZZ_ETC_TABLE
						//		ZZZZ_KEY1 = "ZZZZ_COPY"
						//		ZZZZ_KEY1 = name
						//		sql_a -> program_a
						// expend name_a
						
						if (-1 == (ix = z.copy_etc_name_a.IndexOf(name_copy_s))) {

							i1 = 0;
							// Single quotes in the name are doubled for the SQL literal. The three
							// selected columns match the three entries of a record read at L0, and
							// the rows are ordered by the second column.
							if (i1 != z.sql_o.sql_dbo_zzzz(
								"SELECT '9',"	
								+ z.db_o.substr_s 
								+ "(ZZZZ_KEY2,26,5),ZZZZ_ETC FROM "
								+ z.sql_o.m_real_dbo_zzzz()	
								+ "_ETC_TABLE WHERE ZZZZ_KEY1='ZZZZ_COPY' AND RTRIM("
								+ z.db_o.substr_s + "(ZZZZ_KEY2,1,25))='"
								+ name_copy_s.Substring(1).Replace("'", "''")
								+ "' AND Z_CANCEL=' ' ORDER BY 2"
							)) {
								z.err_s = 
									"REAL ZZZZ_ETC_TABLE(ZZZZ_COPY)["
									+ name_copy_s.Substring(1) + "] program error";
								goto L47;
							}
							if (0 == z.sql_o.sql_a.Count) {
								z.err_s = 
									"REAL ZZZZ_ETC_TABLE(ZZZZ_COPY)["
									+ name_copy_s.Substring(1) + "] not found";
								goto L47;
							}
							// The block occupies z.program_a from its old Count up to its new
							// Count, beyond program_a_max.
							z.copy_etc_name_a.Add(name_copy_s);
							z.copy_etc_start_a.Add(z.program_a.Count);
							for (ix = 0; ix < z.sql_o.sql_a.Count; ix++) {
								z.program_a.Add(z.sql_o.sql_a[ix]);
							}
							z.sql_o.sql_a.Clear();
							z.copy_etc_end_a.Add(z.program_a.Count);
							ix = z.copy_etc_end_a.Count - 1;
						}
						// The cached block is registered like a NAME block, so the jump below
						// treats both kinds the same way.
						name_a.Add(z.copy_etc_name_a[ix]);
						name_start_a.Add(z.copy_etc_start_a[ix]);
						name_end_a.Add(z.copy_etc_end_a[ix]);
						ix = name_end_a.Count - 1;

					} else {
						z.err_s = "NAME=[" + name_copy_s + "] not found";
						goto L47;
					}
				}
				// An empty block is skipped and nothing is pushed.
				if ((int)name_end_a[ix] <= (int)name_start_a[ix]) {
					goto L38;
				}
				// The return point is the record after COPY. The pushes form a stack, so a copied
				// block may itself COPY.
				copy_save_a.Add(program_cnt + 3);
				copy_end_a.Add((int)name_end_a[ix]);
				program_cnt = (int)name_start_a[ix];
				goto L0;

			case "DICTIONARY":
				// PROGRAM=DICTIONARY,@HAITATU,ICAT_PROGRAM_TABLE
				if ("" == program_s) goto L38;
				z.edit(ref z.prog_s, z.prog_s);
				if (!data_set(ref wk_data_s)) goto L47;
				if (0 != z.sql_o.set_dictionary(table_a,wk_data_s)) goto L47;
				goto L38;

			case "FORM0":
				if ("" == program_s) goto L38;
				// FORM0 records the current form line as the start of the repeated area (only the
				// first FORM0 does) and otherwise acts as FORM1.
				if (-1 == form_occurs_start) form_occurs_start = form_a.Count;
				goto case "FORM1";

			case "FORM1":
				if ("" == program_s) goto L38;
				form_a.Add(z.prog_s.Substring(z.prog));
				sw_form = 1;
				goto L38;

			case "FORM2":
				if ("" == program_s) goto L38;
				if (1 != sw_form) {
					z.err_s = "Not after FORM0,FORM1 =";
					goto L47;
				}
				// FORM2 extends the line started by FORM0/FORM1 and then closes it, so a further
				// piece needs a new FORM1.
				form_a[form_a.Count - 1] = (string)form_a[form_a.Count - 1] + z.prog_s.Substring(z.prog);
				sw_form = 0;
				goto L38;

			case "LINE":
				if ("" == program_s) goto L38;
				z.edit(ref z.prog_s, z.prog_s);
				if (!data_set(ref wk_data_s)) goto L47;
				if (!z.to_int(ref ix,wk_data_s,'0')) goto L47;
				line_default = ix;
				goto L38;

			case "NAME":
				// NAME closes any open NAME2 and NAME block at the current record, so the NAME
				// line itself is excluded. A block whose start equals program_cnt is empty and
				// rejected. Example: NAME=A at record 30 starts at 33, and NAME=B at 60 registers
				// A as records 33 up to, but not including, 60.
				if (0 != name2_start) {
					if (name2_start == program_cnt) {
						z.err_s = "NAME=" + name2_name_s + " is Space";
						goto L47;
					}
					name_a.Add(name2_name_s);
					name_start_a.Add(name2_start);
					name_end_a.Add(program_cnt);
					name2_start = 0; 
				}
				if (0 != name_start) {
					if (name_start == program_cnt) {
						z.err_s = "NAME=" + name_name_s + " is Space";
						goto L47;
					}
					name_a.Add(name_name_s);
					name_start_a.Add(name_start);
					name_end_a.Add(program_cnt);
					name_start = 0;  
				}
				z.edit(ref z.prog_s, z.prog_s);
				if (!data_set(ref name_name_s)) goto L47;
				z.space_cut(ref name_name_s);
				if (-1 != name_a.IndexOf(name_name_s)) {
					z.err_s = "Same NAME=" + name_name_s + " found";
					goto L47;
				}
				// An empty name only closes open blocks; it does not open a new one.
				if ("" != name_name_s) {
					name_start = program_cnt + 3;
				}
				goto L38;

			case "NAME2":
				// Inside a copied block, NAME2 lines are ignored.
				if (0 < copy_save_a.Count) {
					// copy inside name= next
					goto L38;
				}
				// NAME2 closes only an open NAME2 block, and an open NAME block continues, so
				// NAME2 blocks nest inside it. A NAME2 name may not repeat a registered name or
				// the open NAME.
				if (0 != name2_start) {
					if (name2_start == program_cnt) {
						z.err_s = "NAME=" + name2_name_s + " is Space";
						goto L47;
					}
					name_a.Add(name2_name_s);
					name_start_a.Add(name2_start);
					name_end_a.Add(program_cnt);
					name2_start = 0; 
				}
				z.edit(ref z.prog_s, z.prog_s);
				if (!data_set(ref name2_name_s)) goto L47;
				z.space_cut(ref name2_name_s);
				if (
					-1 != name_a.IndexOf(name2_name_s)
					|| ("" != name2_name_s && name_name_s == name2_name_s)
				) {
					z.err_s = "Same name=" + name2_name_s + " found";
					goto L47;
				}
				if ("" != name2_name_s) {
					name2_start = program_cnt + 3;
				}
				goto L38;

			case "PERMISSION":
			case "JOB_PERMISSION":
				if ("" == program_s) goto L38;
				if ('M' == z.program_c) {
					z.err_s = "menu not use";
					goto L47;
				}
				z.edit(ref z.prog_s, z.prog_s);
				if (!data_set(ref wk_data_s)) goto L47;
				if (4 != wk_data_s.Length) {
					z.err_s = "JOB_PERMISSION= LENGTH(4) NG(" + wk_data_s + ")";
					goto L47;
				}
				if (!z.menu_check("JOB_PERMISSION=",0)) goto L47;

				job_permission_default_s = job_permission_s = sql_permission_s = wk_data_s;
				goto L38;

			case "PROGRAM":

				if ('M' == z.program_c) {
					z.err_s = "menu not use";
					goto L47;
				}
				// PROGRAM lines are counted to select section number program_list_o.a.Count.
				// Earlier sections are skipped, and the PROGRAM line after the chosen one stops
				// reading at L48 with sw_program_next set. Example: with Count 2 and program_no 0,
				// the first PROGRAM makes it 1 and is skipped, the second makes it 2 and is
				// processed, and a third ends reading.
				if (program_no == z.program_list_o.a.Count) {
					sw_program_next = 1;
					goto L48;
				}
				program_no++;
				if (program_no < z.program_list_o.a.Count) goto L38;
				job_permission_default_s = job_permission_s = sql_permission_s = z.menu_permission_s;
				sx = z.prog_s.Substring(z.prog).Split(',');
				// The kind defaults to menu_kind_s and must be OUTPUT, INPUT or NOT; INPUT also
				// sets data_start to 0.
				program_s = sx[0].Trim().ToUpper();
				if ("" == program_s) program_s = z.menu_kind_s;
				if (
					"OUTPUT" != program_s
					&& "INPUT" != program_s
					&& "NOT" != program_s
				) {
					z.err_s = "Not in['OUTPUT','INPUT','NOT']";
					goto L47;
				}
				if ("INPUT" == program_s) data_start = 0;
				sw_data = SW_ETC;
				section_data_o = w_data_o = (ic_data)etc_a[BEGIN];
				sel_s = z.inp_out_s;
				// Resets the standard switches for the program kind. OUTPUT turns Z_CANCEL_SELECT
				// off and Z_CANCEL_WHERE on, other kinds do the reverse, and every ZZZZ_SQL_*
				// switch starts on. The %name+/- prefixes test these switches.
				z.set_name_data(z.sw_a,"Z_CANCEL_SELECT",
					"OUTPUT" == program_s ? "-" : "+");
				z.set_name_data(z.sw_a,"Z_CANCEL_WHERE",
					"OUTPUT" == program_s ? "+" : "-");
				z.set_name_data(z.sw_a,"ZZZZ_SQL_SELECT","+");
				z.set_name_data(z.sw_a,"ZZZZ_SQL_FROM","+");
				z.set_name_data(z.sw_a,"ZZZZ_SQL_LEFT","+");
				z.set_name_data(z.sw_a,"ZZZZ_SQL_WHERE","+");
				z.set_name_data(z.sw_a,"ZZZZ_SQL_GROUP","+");
				z.set_name_data(z.sw_a,"ZZZZ_SQL_HAVING","+");
				z.set_name_data(z.sw_a,"ZZZZ_SQL_ORDER","+");
				//table_s
				if (2 < sx.Length) {
					// An optional alias and table after the kind form the main FROM table. Its
					// alias heads join_alias_my_a, which later joins use as their default partner.
					// Aliases starting with S are refused.
					table_alias_s = z.alias(sx[1].Trim());
					table_s = sx[2].Trim();
					if (table_alias_s.StartsWith("S")) {
						z.err_s = "NG &S...";
						goto L47;
					}
					join_alias_my_a.Add(table_alias_s);
					join_alias_other_a.Add("");
					join_a.Add("FROM " + table_s + " " + table_alias_s);
					keep_alias_a.Add(table_alias_s);
					keep_table_a.Add(table_s);
					if (0 != z.sql_o.set_table(
						table_a,"&" + table_alias_s,z.edit(table_s),usr_s
					)) goto L47;
				}
				goto L38;

			// REPEAT=max,start opens a loop over the following records, with ## running from start
			// to max. A later REPEAT or REPEAT0 line, or the end of input, jumps back until the
			// count reaches max. An open REPEAT2 is finished first, so REPEAT2 nests inside
			// REPEAT.
			case "REPEAT":
				// Not yet at max: L41 raises the inner counter and goes back to its first record.
				if (repeat2_cnt < repeat2_max) {
					goto L41;
				}
				repeat2_cnt = repeat2_max = repeat2_start = 0;
				if (repeat_cnt < repeat_max) {
					goto L39;
				}
				repeat_cnt = repeat_max = repeat_start = 0;
				z.edit(ref z.prog_s, z.prog_s);	
				if (!data_set(ref wk_data_s)) goto L47;
				z.space_cut(ref wk_data_s);
				sx = wk_data_s.Split(',');
				i1 = 0;
				i2 = 1;
				if (0 < sx.Length && -1 == (i1 = repeat(sx[0]))) goto L47;
				if (1 < sx.Length && -1 == (i2 = repeat(sx[1]))) goto L47;
				// The loop opens only when max >= start. Example: if repeat yields 3 for max and 1
				// for start, the body runs with the counter at 1, 2 and 3.
				if (i1 >= i2) {
					repeat_max = i1;
					repeat_cnt = i2;
					repeat_start = program_cnt + 3;
				}

				goto L38;

			// REPEAT0 is the outermost loop: it finishes an open REPEAT2 and then an open REPEAT
			// before its own counter.
			case "REPEAT0":
				if (repeat2_cnt < repeat2_max) {
					goto L41;
				}
				repeat2_cnt = repeat2_max = repeat2_start = 0;
				if (repeat_cnt < repeat_max) {
					goto L39;
				}
				repeat_cnt = repeat_max = repeat_start = 0;
				if (repeat0_cnt < repeat0_max) {
					goto L40;
				}
				repeat0_cnt = repeat0_max = repeat0_start = 0;
				z.edit(ref z.prog_s, z.prog_s);	
				if (!data_set(ref wk_data_s)) goto L47;
				z.space_cut(ref wk_data_s);
				sx = wk_data_s.Split(',');
				i1 = 0;
				i2 = 1;
				if (0 < sx.Length && -1 == (i1 = repeat(sx[0]))) goto L47;
				if (1 < sx.Length && -1 == (i2 = repeat(sx[1]))) goto L47;
				if (i1 >= i2) {
					repeat0_max = i1;
					repeat0_cnt = i2;
					repeat0_start = program_cnt + 3;
				}
				goto L38;

			// REPEAT2 finishes only an open REPEAT2, leaving REPEAT and REPEAT0 running around it.
			case "REPEAT2":
				if (repeat2_cnt < repeat2_max) {
					goto L41;
				}
				repeat2_cnt = repeat2_max = repeat2_start = 0;
				z.edit(ref z.prog_s, z.prog_s);	
				if (!data_set(ref wk_data_s)) goto L47;
				z.space_cut(ref wk_data_s);
				sx = wk_data_s.Split(',');
				i1 = 0;
				i2 = 1;
				if (0 < sx.Length && -1 == (i1 = repeat(sx[0]))) goto L47;
				if (1 < sx.Length && -1 == (i2 = repeat(sx[1]))) goto L47;
				if (i1 >= i2) {
					repeat2_max = i1;
					repeat2_cnt = i2;
					repeat2_start = program_cnt + 3;
				}
				goto L38;

			// Join keywords record the join kind and need the main table from PROGRAM=, then they
			// are parsed like TABLE.
			case "FULL":
			case "FULL2":
			case "LEFT":
			case "LEFT2":
			case "RIGHT":
			case "RIGHT2":
			case "INNER2":
			case "INNER":
				if ("" == program_s) goto L38;
				join_cmd_s = cmd_s;
				if ("" == table_alias_s) {
					z.err_s = "PROGRAM= TABLE not found";
					goto L47;
				}
				goto case "TABLE";

			case "TABLE":
				if ("" == program_s) goto L38;
				// INNER,MST_BUMON,SET,0(INDEX=PRIMARY KEY)
				sx = z.prog_s.Substring(z.prog).Split(',');
				// TABLE=alias,table[,other alias[,index]]. The alias must be new and may not start
				// with S.
				if (2 > sx.Length) {
					z.err_s = "Comma Not Found";
					goto L47;
				}
				wk_data_s = z.alias(sx[0].Trim());

				if (wk_data_s.StartsWith("S")) {
					z.err_s = "NG &S...";
					goto L47;
				}
				for (ix = 0;ix < keep_alias_a.Count;ix++) {
					if (wk_data_s == (string)keep_alias_a[ix]) {
						z.err_s = "alias name(&" + wk_data_s + ") FOUND";
						goto L47;
					}
				}
				keep_alias_a.Add(wk_data_s);
				keep_table_a.Add(sx[1].Trim());

				if (0 != z.sql_o.set_table(
					table_a,"&" + wk_data_s,z.edit(sx[1].Trim()),usr_s
				)) goto L47;
			
				// For joins, the other alias defaults to the PROGRAM table's alias and otherwise
				// must already be a join alias. The index defaults to 0, must be numeric and at
				// most 9, and "*" skips the key lookup. Each matching triple in z.sql_o.index_a
				// adds its third entry to both key lists.
				if ("" != join_cmd_s) {
					for (ix = 0; ix < join_alias_my_a.Count; ix++) {
						if (wk_data_s == (string)join_alias_my_a[ix]) {
							z.err_s = "ALIAS (" + wk_data_s + ") FOUND";
							goto L47;
						}
					}
					join_alias_my_a.Add(wk_data_s);
					join_table_s = sx[1].Trim();

					// PROGRAM=table,IPU_KEN,MST_KEN,INDEX=PRIMARY KEY		IPU_KEN = TABLE_NAME
					// PROGRAM=table,IPF_PANDA,MST_PANDA,0,SET
					// PROGRAM=table,IPL_KIMEI_ID,MST_KIMEI,0			IPL_KIMEI_ID = TABLE_NAME
					// PROGRAM=table,IPL_PAN_KIND,MST_PAN_KIND,0,0
					// PROGRAM=table,IPB_BANK_SISYA,MST_SISYA,0			IPB_BANK_SISYA = TABLE_NAME

					wk_data_s = 2 < sx.Length ? z.alias(sx[2].Trim()) : "";
					if ("" == wk_data_s) wk_data_s = (string)join_alias_my_a[0];
					else {
						for (ix = 0; ix < join_alias_my_a.Count; ix++) {
							if (wk_data_s == (string)join_alias_my_a[ix]) break;
						}
						if (ix == join_alias_my_a.Count) {
							z.err_s = "ALIAS (" + wk_data_s + ") NOT FOUND";
							goto L47;
						}
					}
					join_alias_other_a.Add(wk_data_s);

					wk_data_s = 3 < sx.Length ? sx[3].Trim() : "0";
					if ("*" != wk_data_s) {
						if ("" == wk_data_s) wk_data_s = "0";
						if (!z.to_int(ref ix,wk_data_s,'+')) {
							z.err_s = "INDEX(" + wk_data_s + ") NOT NUMERIC";
							goto L47;
						}
						// After the range check, ix is reused as the loop index.
						if (9 < ix) {
							z.err_s = "INDEX(" + wk_data_s + ")>9";
							goto L47;
						}
						for (ix = 0; ix < z.sql_o.index_a.Count; ix+=3) {
							if (wk_data_s == (string)z.sql_o.index_a[ix]) {
								join_key_my_a.Add(z.sql_o.index_a[ix+2]);
								join_key_othor_a.Add(z.sql_o.index_a[ix+2]);
							}
						}
						if (0 == join_key_my_a.Count) {
							z.err_s = "INDEX(" + wk_data_s + ") NOT FOUND";
							goto L47;
						}
					}
				}
				goto L38;

			// MINUS=%name and PLUS=%name set a switch. Text shorter than two characters, or text
			// without the leading %, jumps to L47 without setting z.err_s.
			case "MINUS":
				z.edit(ref z.prog_s, z.prog_s);	
				if (!data_set(ref wk_data_s)) goto L47;
				z.space_cut(ref wk_data_s);
				if (2 > wk_data_s.Length || '%' != wk_data_s[0]) goto L47;
				z.set_name_data(z.sw_a,wk_data_s.Substring(1),"-");
				goto L38;

			case "PLUS":
				z.edit(ref z.prog_s, z.prog_s);	
				if (!data_set(ref wk_data_s)) goto L47;
				z.space_cut(ref wk_data_s);
				if (2 > wk_data_s.Length || '%' != wk_data_s[0]) goto L47;
				z.set_name_data(z.sw_a,wk_data_s.Substring(1),"+");
				goto L38;

			default:
				goto L24;

			}	/* COMMAND OTHER */

			// The commands below need a chosen program; before one is chosen they are skipped.
			L24:
			if ("" == program_s) goto L38;
		
			switch (cmd_s) {
		
			case "WORK":
				// DATA*NAME{WORK2 TABLE}-NULL-KEY-OUTPUT-9999
				// {SETSSSS-ORDER-DDD}-SELECT-I-EEE-KOYA-HH-SET
				sw_data_save = sw_data;
				// WORK items go to work_a without becoming the current section, and sw_data is
				// restored once the item is parsed.
				sw_data = SW_WORK;
				work_a.Add(w_data_o = new ic_data(z));
				goto L27;
		

			case "CHECK1":
				// .........{*-------------------+------------------------}
				if (!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK)
				) {
					z.err_s = "Not after DATA= or SET=";
					goto L47;
				}
				// The first CHECK1 after an item replaces check1_s and later ones append; L27
				// resets these flags. CHECK1 and CHECK2 exclude each other, since filling one
				// clears the other. In OUTPUT programs only a current SET section takes them.
				if (0 == wk_work1_ix) {
					wk_work1_ix = 1;
					section_data_o.check1_s = "";
				}
				if ("OUTPUT" != program_s
				|| SW_SET == sw_data) {
					section_data_o.check1_s += z.prog_s.Substring(z.prog);
					section_data_o.check2_s = "";
				}
				goto L38;


			case "CHECK2":
				// .........{*-------------------+------------------------}
				if (!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK)
				) {
					z.err_s = "Not after DATA= or SET=";
					goto L47;
				}
				if (0 == wk_work2_ix) {
					wk_work2_ix = 1;
					section_data_o.check2_s = "";
				}
				if ("OUTPUT" != program_s
				|| SW_SET == sw_data) {
					// A space separates CHECK2 pieces unless the new piece starts with a comma.
					section_data_o.check2_s += 
						(
							!z.prog_s.Substring(z.prog).StartsWith(",")
							&& !("" == section_data_o.check2_s)
						? " " : "")
						+ z.prog_s.Substring(z.prog);
					section_data_o.check1_s = "";
				}
				goto L38;


			case "CLICK":
				// .........{*-------------------+------------------------}
				if (!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK)
				) {
					z.err_s = "Not after DATA= or SET=";
					goto L47;
				}
				section_data_o.click_s += z.prog_s.Substring(z.prog);
				goto L38;


			case "DATA":
				sw_data = SW_DATA;
				data_a.Add(section_data_o = w_data_o = new ic_data(z));
				goto L27;		
		

			case "SET":
				sw_data = SW_SET;
				set_a.Add(section_data_o = w_data_o = new ic_data(z));
				goto L27;		
		

			case "SQL":
				if ('M' == z.program_c) {
					z.err_s = "menu not use";
					goto L47;
				}
				// SQL lines accumulate in sql_s and make the SQL section current for '=' lines.
				// Menus may not use them.
				sql_s += z.prog_s.Substring(z.prog) + Environment.NewLine;
				sw_data = SW_ETC;
				section_data_o = w_data_o = (ic_data)etc_a[SQL];
				goto L38;


			case "SQL_SELECT":
				if ('M' == z.program_c) {
					z.err_s = "menu not use";
					goto L47;
				}
				sql_select_s += (
					""==sql_select_s ? "" : Environment.NewLine
				) + z.prog_s.Substring(z.prog);
				goto L38;


			// CONTROL takes a comma list of names from control_sx, and each name sets its
			// control_ix slot to 1. The SQL target names also need menu_check and select sel_s
			// (DBO, OUT, LOGIN) or sel_test_s.
			case "CONTROL":
				z.edit(ref z.prog_s,z.prog_s);
				z.prog_word(ref wk_data_s,"\t");
				sx = wk_data_s.Split(',');
				for (ix = 0;ix < sx.Length;ix++) {
					if ("" == sx[ix].Trim()) continue;
					if (-1 == (ix2 = Array.IndexOf(control_sx,sx[ix].Trim()))) {
						z.err_s = "NG["+sx[ix].Trim()+"]";
						goto L47;
					}
					control_ix[ix2] = 1;
					if (z.equal(ix2,C_SQL_DBO,C_SQL_OUT,C_SQL_LOGIN,C_SQL_TEST)) {

						if (!z.menu_check("CONTROL=" + sx[ix].Trim(),0)) goto L47;

						if (ix2 == C_SQL_DBO) {
							sel_s = "DBO";
						} else
						if (ix2 == C_SQL_OUT) {
							sel_s = "OUT";
						} else
						if (ix2 == C_SQL_LOGIN) {
							sel_s = "LOGIN";
						} else
						if (ix2 == C_SQL_TEST) { 
							sel_test_s = "TEST";
						}
					}
				}
				goto L38;


			case "MESSAGE":
				if (!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK)
				) {
					z.err_s = "Not after DATA=,SET=";
					goto L47;
				}
				// MESSAGE and TITLE follow the CHECK1 rule of replacing first and appending
				// afterwards. TITLE text is edited after each append.
				if (0 == wk_work3_ix) {
					wk_work3_ix = 1;
					section_data_o.message_s = "";
				}
				section_data_o.message_s += z.prog_s.Substring(z.prog);
				goto L38;


			case "TITLE":
				if (!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK)
				) {
					z.err_s = "Not after DATA=,SET=";
					goto L47;
				}
				if (0 == wk_work4_ix) {
					wk_work4_ix = 1;
					section_data_o.title_s = "";
				}
				section_data_o.title_s += z.prog_s.Substring(z.prog);
				z.edit(ref section_data_o.title_s,section_data_o.title_s);
				goto L38;


			case "SELECT":
				if (SW_DATA != sw_data
				) {
					z.err_s = "Not after DATA=";
					goto L47;
				}
				// SELECT is allowed only for DATA items, and its lines are joined with newlines.
				section_data_o.select_s +=  
					("" == section_data_o.select_s ? "" : Environment.NewLine)
					+ z.prog_s.Substring(z.prog);
				goto L38;

			} // switch

		} // '=' else

		// A name that is empty or starts with NUL is ignored; any other unknown command is an
		// error.
		if ("" == cmd_s || 0 < cmd_s.Length && '\x0' == cmd_s[0]) goto L38;
		z.err_s = "COMMAND ERROR[" + cmd_s + "]";
		goto L47;

		// L27 parses one item line: {mark,alias,filler,color} NAME {length1,length2,type1,type2},
		// then up to six single-brace groups (check1, check2, message, dictionary check, table,
		// left), then {{section1}} and a trailing title. WORK keeps the CHECK/MESSAGE/TITLE flags
		// of the surrounding item.
		L27:
		if ("WORK" != cmd_s) { wk_work4_ix = wk_work3_ix = wk_work2_ix = wk_work1_ix = 0;}
		
		// parameter
		z.edit(ref z.prog_s,z.prog_s);
		// "".Split(',') yields one empty element, so sx[0] below exists even when no mark group is
		// given.
		if (z.prog_left("{")) {
			if (!z.prog_word(ref wk_data_s,"}")) goto L47;
			if (!z.edit(ref wk_data_s,wk_data_s)) goto L47; 
			sx = wk_data_s.Split(',');
		} else {
			sx = "".Split(',');
		}

		// attribute
		wk_data_s = sx[0].Trim();
		if (0 < sx.Length && "" != sx[0].Trim()) {
			for (ix=0; wk_data_s.Length > ix; ix++) {
				// The allowed marks are: mark1 K or *; mark2 one of O N / ! # (O also sets colour
				// L); mark3 one of < L I E A C D, or an operator built from =, < and >; mark4 G. A
				// second mark of the same kind, or an unknown letter, jumps to L45. Example: "<="
				// and "<>" are accepted, and "==" is refused at its second '='.
				if (z.equal(wk_data_s[ix],'K','*')) {
					if (' ' == w_data_o.mark1_c) w_data_o.mark1_c = wk_data_s[ix];
					else goto L45;
				} else
				if (z.equal(wk_data_s[ix],'O','N','/','!','#')) {
					if (' ' == w_data_o.mark2_c) {
						w_data_o.mark2_c = wk_data_s[ix];
						if ('O' == wk_data_s[ix])
							w_data_o.org_color("L",z);
					} else goto L45;
				} else
				if ('=' == wk_data_s[ix]) {
					if (z.equal(w_data_o.mark3_s,""
						,"<",">")) {
						w_data_o.mark3_s += wk_data_s[ix];
					} else goto L45;
				} else
				if ('>' == wk_data_s[ix]) {
					if (z.equal(w_data_o.mark3_s,""
						,"<")
						) {
						w_data_o.mark3_s += wk_data_s[ix];
					} else goto L45;
				} else
				if (z.equal(wk_data_s[ix],'<','L','I','E','A','C','D')) {
					if ("" == w_data_o.mark3_s) {
						w_data_o.mark3_s += wk_data_s[ix];
					} else goto L45;
				} else				
				if ('G' == wk_data_s[ix]) {
					if ("" == w_data_o.mark4_s) {
						w_data_o.mark4_s += wk_data_s[ix];
					} else goto L45;
				} else				
				goto L45;
			}
		}
		// A DATA key that is not C, or an A/D mark, makes this item the last ordering item
		// (order_count).
		if (SW_DATA == sw_data 
		&& ('K' == w_data_o.mark1_c && "C" != w_data_o.mark3_s
		|| z.equal(w_data_o.mark3_s,"A","D")
		)) {
			order_count = data_a.Count - 1;
		}

		// next
		if (1 < sx.Length && "" != sx[1].Trim()) {
			// Alias, filler and colour come from fields two to four; a filler that is not numeric
			// jumps to L46.
			w_data_o.alias_s = sx[1].Trim();
		}
		if (2 < sx.Length && "" != sx[2].Trim()
		&& !z.to_int(ref w_data_o.filler, sx[2].Trim(),'+')) goto L46;
		if (3 < sx.Length && "" != sx[3].Trim()) w_data_o.org_color(sx[3].Trim(),z);

		// add
		if (!z.prog_word(ref wk_data_s,"{")) {
			// Without a '{', the rest of the line is the name.
			if (z.prog_s.Length > z.prog) {
				wk_data_s = z.prog_s.Substring(z.prog);
				z.prog = z.prog_s.Length;
			}
		}
		wk_data_s = wk_data_s.ToUpper();
		// Names starting with _ # & @ ! or ^ are refused.
		if (wk_data_s.StartsWith("_") 
		|| wk_data_s.StartsWith("#") 
		|| wk_data_s.StartsWith("&") 
		|| wk_data_s.StartsWith("@")
		|| wk_data_s.StartsWith("!")
		|| wk_data_s.StartsWith("^")
		) {	
			z.err_s = "Data name (" + wk_data_s + ") NG(_,#,&,@,!,^)";
			goto L47;
		}

		// $ encoder
		if (wk_data_s.StartsWith("$")) {
			// $name takes its data from an existing item through old_data and adds
			// SET{name=$name}; to the BEGIN section. It is accepted for SET/WORK lines, and for
			// DATA lines only in NOT programs.
			wk_data_s = wk_data_s.Substring(1).Trim();
			if (
				"NOT" == program_s 
				&& "DATA" == cmd_s
			|| "DATA" != cmd_s
			) {

				if (!old_data(ref w_dummy_o,ref w_data_o.data_s,ref wk_dummy_c,wk_data_s)) goto L42;
				// project1
				wk_data_o = (ic_data)etc_a[BEGIN];
				wk_data_o.section1_s
					= wk_data_o.section1_s
						+ "SET{" + wk_data_s + "=$" + wk_data_s + "};";
			} else goto L42;
		} // "$"

		// Names must be unique among existing items; w_data_dummy_s carries the location of the
		// duplicate into the message.
		if (find_name(ref w_data_dummy_o,ref w_data_dummy_s,wk_data_s)) {
			z.err_s = "Same data name[" + wk_data_s + "]" + w_data_dummy_s;
			goto L47;
		}
		w_data_o.name_s = wk_data_s;
		wk_name_s = z.dot_string(w_data_o.name_s);
		// The default title comes from the dotted name. When that name starts with
		// job_permission_s, the part after the first '_' (or after four characters) is used.
		// Example: permission ABCD and name ABCD_QTY give QTY.
		if (wk_name_s.Length > 4 && wk_name_s.StartsWith(job_permission_s)) {
			ix = wk_name_s.IndexOf('_');
			if (-1 == ix) ix = 4; else ix++;
			w_data_o.title_s
				= wk_name_s.Substring(ix);
		} else {
			w_data_o.title_s = wk_name_s;
		}

		// add2
		if (!z.prog_word(ref wk_data_s,"}")) goto L47;
		if (!z.edit(ref wk_data_s,wk_data_s)) goto L47; 
		sx = wk_data_s.Split(',');
		// Fields starting with $ are replaced through set_data before conversion.
		for (ix = 0;ix < sx.Length;ix++){
			wk_data_s = sx[ix].Trim();
			if ("" != wk_data_s && '$' == wk_data_s[0]) {
				if (!set_data(ref sx[ix], ref wk_data_c,wk_data_s)) goto L47;
			}
		}
		// Parses length1, length2, type1 and type2. A type1 longer than one character may not
		// contain + - D F T or E. type2 must be C, Z or E for the numeric types + and -, and I, L,
		// K, X or * otherwise.
		if (0 < sx.Length 
		&& !z.to_int(ref w_data_o.length1, sx[0].Trim(),'+')) goto L47;
		if (1 < sx.Length 
		&& !z.to_int(ref w_data_o.length2, sx[1].Trim(),'+')) goto L47;
		if (2 < sx.Length) {
			w_data_o.type1_s = "" == sx[2].Trim() ? " " : sx[2].Trim();
			if (1 < w_data_o.type1_s.Length
			&& (
				-1 != w_data_o.type1_s.IndexOf('+')
				|| -1 != w_data_o.type1_s.IndexOf('-')
				|| -1 != w_data_o.type1_s.IndexOf('D')
				|| -1 != w_data_o.type1_s.IndexOf('F')
				|| -1 != w_data_o.type1_s.IndexOf('T')
				|| -1 != w_data_o.type1_s.IndexOf('E')
				)
			) goto L43;
		}
		if (3 < sx.Length) {
			wk_data_s = sx[3].Trim();
			if ("" != wk_data_s) {
				if (z.equal(w_data_o.type1_s,"+","-")) {
					if (z.equal(wk_data_s,"C","Z","E")) {
						w_data_o.type2_c = wk_data_s[0];
					} else goto L44;
				} else {
					if (z.equal(wk_data_s,"I","L","K","X","*")) {
						w_data_o.type2_c = wk_data_s[0];
					} else goto L44;
				}
			}
		}

		// strlen0-----------------------
		w_data_o.length0 = w_data_o.length1;
		// length0 is the displayed width, capped at 80 unless the mark is N. For numbers, '-' adds
		// a sign column, decimals add a point, separators add (length1-1-length2)/3 unless type2
		// is C or E, and length1 == length2 adds a leading zero. Example: '-' with 9,2 gives
		// 9+1+1+2 = 13, as in -1,234,567.89.
		if (0 == w_data_o.length0) {
		} else {
			if ('N' != w_data_o.mark2_c && 80 < w_data_o.length1) 
				w_data_o.length0 = 80;		// output maxlen 80
			switch (w_data_o.type1_s[0]) {
			case '-':		// signed
				w_data_o.length0++;
				goto case '+';
			case '+':		// decimal
				if (0 < w_data_o.length2) w_data_o.length0 += 1;
				if (!z.equal(w_data_o.type2_c,'C','E')) 
					w_data_o.length0 += (w_data_o.length1 - 1 - w_data_o.length2)/3; 
				if (w_data_o.length1 == w_data_o.length2)w_data_o.length0 += 1;
				break;
			// Date widths of 8 or 9 widen to 10. E and T widths also widen: 12-13 to 16, 14-16 to
			// 19, and 17-22 to 23.
			case 'D':	// date
				if (7 < w_data_o.length0 && 10 > w_data_o.length0) w_data_o.length0 = 10;	// yyyy/mm/dd
				break;
			case 'E':		// DATETIME
			case 'T':		// TIME
				if (7 < w_data_o.length0 && 10 > w_data_o.length0) w_data_o.length0 = 10;	// yyyy/mm/dd
				if (11 < w_data_o.length0 && 14 > w_data_o.length0) w_data_o.length0 = 16;	// yyyy/mm/dd hh:mm
				else
				if (13 < w_data_o.length0 && 17 > w_data_o.length0) w_data_o.length0 = 19;	// yyyy/mm/dd hh:mm:ss
				else
				if (16 < w_data_o.length0 && 23 > w_data_o.length0) w_data_o.length0 = 23;	// yyyy/mm/dd hh:mm:ss:nnn
				break;
			default:
				break;
			}
		}

		
		// parameter

		// check1
		if (z.prog_left("{")) {

			// A group that opens with "{{" is section1 instead, so the remaining single-brace
			// groups are skipped through L35.
			ix = z.prog;
			if (z.prog_left("{")) goto L35;
			z.prog = ix;

			if (!z.prog_word(ref wk_data_s,"}")) goto L47;
			w_data_o.check1_s = wk_data_s;
		}
	
		// check2
		if (z.prog_left("{")) {

			ix = z.prog;
			if (z.prog_left("{")) goto L35;
			z.prog = ix;

			if (!z.prog_word(ref wk_data_s,"}")) goto L47;
			w_data_o.check2_s = wk_data_s;
		}

		// message
		if (z.prog_left("{")) {

			ix = z.prog;
			if (z.prog_left("{")) goto L35;
			z.prog = ix;

			if (!z.prog_word(ref wk_data_s,"}")) goto L47;
			w_data_o.message_s = wk_data_s;
		}

		// dictionary check
		if (z.prog_left("{")) {

			ix = z.prog;
			if (z.prog_left("{")) goto L35;
			z.prog = ix;

			if (!z.prog_word(ref wk_data_s,"}")) goto L47;
			w_data_o.dictionary_check_s = wk_data_s;
		}

		// dictionary table
		if (z.prog_left("{")) {

			ix = z.prog;
			if (z.prog_left("{")) goto L35;
			z.prog = ix;

			if (!z.prog_word(ref wk_data_s,"}")) goto L47;
			w_data_o.dictionary_table_s = wk_data_s;
		}

		// dictionary left
		if (z.prog_left("{")) {

			ix = z.prog;
			if (z.prog_left("{")) goto L35;
			z.prog = ix;

			if (!z.prog_word(ref wk_data_s,"}")) goto L47;
			w_data_o.dictionary_left_s = wk_data_s;
		}

		// project1
		ix = z.prog;
		// Without "{{", the position is restored and the rest of the line is the title.
		if ( z.prog_left("{") && z.prog_left("{") ) {
		} else {
			z.prog = ix;
			goto L37;
		}
		// Reads pieces up to '}' until one is directly followed by a second '}', and keeps
		// everything in between, so single braces may appear inside section1.
		L35:
		ix = z.prog;
		do {
			if (!z.prog_word(ref wk_data_s,"}")) goto L47;
			ix2 = z.prog;
		} while (!z.prog_left("}"));
		w_data_o.section1_s = z.prog_s.Substring(ix, ix2 - ix -1).Trim();

		// Any text left on the line replaces the derived title.
		L37:
		// title
		if (z.prog_s.Length > z.prog) w_data_o.title_s = z.prog_s.Substring(z.prog);

		// data
		if (' ' == w_data_o.mark1_c && wk_name_s.StartsWith("Z_")) {
			// Z_ names without a mark1 default to * and, when mark2 is blank, to O.
			w_data_o.mark1_c = '*';
			if (' ' == w_data_o.mark2_c) w_data_o.mark2_c = 'O';
		}
		// Key items extend program_name_key_s. Plain DATA items extend program_name_data_s and
		// reset control_ix[C_3] when it is 2.
		if ('K' == w_data_o.mark1_c && "WORK" != cmd_s) {
			if ("DATA" == cmd_s) data_key_cnt = data_a.Count - 1;
			program_name_key_s += program_name_key_sep_s + wk_name_s;
			program_name_key_sep_s = ",";
		} else
		if (' ' == w_data_o.mark1_c && "DATA" == cmd_s) {
			program_name_data_s += program_name_data_sep_s + wk_name_s;
			program_name_data_sep_s = ",";
			if (2 == control_ix[C_3]) control_ix[C_3] = 0;
		}
		if ("DATA" == cmd_s) {
			data_name_all_s += data_name_all_sep_s + w_data_o.name_s;
			data_name_all_sep_s = ",";
		}

		// mark2_c
		if (z.equal(w_data_o.mark2_c,' ','/','!','#')) {
			// Remembers the last DATA and SET item that takes input (mark2 blank, /, ! or #);
			// after parsing, that item gets the end-of-input mark.
			if ("DATA" == cmd_s) {
				data_input_end_cnt = data_a.Count - 1;
			} else
			if ("SET" == cmd_s) {
				set_input_end_cnt = set_a.Count - 1;
			}
		}

		// x.TABLE -> alias_s -> get_key_type_c
		ix1 = 0;
		ix2 = 0;
		ix3 = 0;
		ix4 = 0;
		ix5 = 0;
		// z.alias returns the item's alias and fills ix2 to ix5; ix1 set to 9 below drops the
		// dictionary parts.
		z.x_s = z.alias(ref ix2,ref ix3,ref ix4,ref ix5,w_data_o);
		wk_s1 = "";
		wk_s2 = "";
		wk_s3 = "";
		wk_c1 = ' ';
		// For the SECTION1/2 and LISTBOX kinds, a dictionary table equal to the program table, or
		// ix5 zero, drops section1, check1 and check2. Otherwise the alias's TABLE must match the
		// dictionary table, and section1 is dropped or has its SQL_SET braces emptied under the
		// conditions below.
		if (z.equal(w_data_o.dictionary_check_s
		,"SECTION1","SECTION2","LISTBOX1","LISTBOX21","LISTBOX22"
		)) {
			z.edit(ref wk_s1,w_data_o.dictionary_table_s);
			z.edit(ref wk_s2,table_s);
			if (wk_s1 == wk_s2 || 0 == ix5) {
				ix1 = 9;
				w_data_o.section1_s = "";
			} else
			if (set_data(ref wk_s3,ref wk_c1,"&" + z.x_s + ".TABLE")) {
				z.edit(ref wk_s2,wk_s3);
				if (wk_s1 != wk_s2) {
					z.err_s = "(&" + z.x_s + ")!='" + z.dot_string(wk_s1) +"' TABLE NAME NG";
					goto L47;
				} 
				if (0 != ix4 || 0 != ix2 || z.equal(w_data_o.mark2_c,'O','N')) {
					if (w_data_o.dictionary_check_s.StartsWith("LISTBOX") 
						|| z.equal(w_data_o.mark2_c,'O','N')
					) {
						w_data_o.section1_s = "";
					} else
					if ("SECTION2" == w_data_o.dictionary_check_s) {
						// Keeps "SQL_SET{" and drops everything up to the first '}':
						// "SQL_SET{A=1}X" becomes "SQL_SET{}X".
						if (w_data_o.section1_s.StartsWith("SQL_SET{")) {
							if (7 < (i5 = w_data_o.section1_s.IndexOf('}')))
								w_data_o.section1_s = w_data_o.section1_s.Substring(0,8)
									+ w_data_o.section1_s.Substring(i5);
						}
					}
				}
			}			
		} else {
			// Other items lose section1, and also check2 when it begins with SELECT.
			if (w_data_o.check2_s.ToUpper().StartsWith("SELECT "))
				w_data_o.check2_s = "";
			w_data_o.section1_s = "";
		}
		if (9 == ix1) {
			w_data_o.section1_s = 
			w_data_o.check2_s = 
			w_data_o.check1_s = "";
		}		

		if ("WORK" == cmd_s) sw_data = sw_data_save;
		

		// next cmd
		L38:
		program_cnt += 3;
		// Whenever the next record is the end of a COPY block, control returns to the saved point.
		// The loop handles several nested blocks that end together.
		while (true) {
			if (!(copy_end_a.Count > 0)) {break;}
			if ((int)copy_end_a[copy_end_a.Count-1] != program_cnt) {break;}
			program_cnt = (int)copy_save_a[copy_save_a.Count-1];
			copy_end_a.RemoveAt(copy_end_a.Count-1);
			copy_save_a.RemoveAt(copy_save_a.Count-1);
		}

		goto L0;


		//**** repeat process ***********************************
		L39:
		repeat_cnt++;
		// L39-L41 raise the counter and restart the loop body at its first record.
		program_cnt = repeat_start;
		goto L0;		

		L40:
		repeat0_cnt++;
		program_cnt = repeat0_start;
		goto L0;		

		L41:
		repeat2_cnt++;
		program_cnt = repeat2_start;
		goto L0;		

		//**** error process ***********************************
		L42:
		z.err_s = "name[" + wk_data_s + "] error";
		goto L47;

		L43:
		z.err_s = "type1[" + sx[2].Trim() + "] error";
		goto L47;
		
		L44:
		z.err_s = "type2[" + sx[3].Trim() + "] error";
		goto L47;

		L45:
		z.err_s = "mark[" + wk_data_s[ix] + "] error";
		goto L47;

		// L46 falls through into L47.
		L46:
		z.err_s = "filler[" + sx[2].Trim() + "] not numeric or < 1";

		// err2_s names the file from the source index when that index is within program_name_a,
		// otherwise "copy=@..."; an index that is not numeric becomes 9. The sequence is padded to
		// six digits, so "12" shows as [000012].
		L47:
		if ("" == swk_line_s) z.err2_s = "";
		else {
			try {
				ix = System.Convert.ToInt32(swk_line_s);
			}catch (Exception) {
				ix = 9;
			}
			z.err2_s =
				(
					z.program_name_a.Count > ix
						? (string)z.program_name_a[ix]
						: "copy=@..."
				) + " [" + seq_s.PadLeft(6,'0') + "] " + z.prog_s;
		}
		z.err3_s = "";
		// Abort flag read by the caller.
		z.sw_err = z.SW_ABORT;
		return false;
		// Loops still open at end of input continue as if they were closed here.
		L48:
	
		// for item and record repeat
		
		if (repeat2_cnt < repeat2_max) {
			goto L41;
		}
		if (repeat_cnt < repeat_max) {
			goto L39;
		}
		if (repeat0_cnt < repeat0_max) {
			goto L40;
		}

		// The selected PROGRAM section was not reached: its index is stored in sw_program and no
		// layout is done.
		if (program_no < z.program_list_o.a.Count) {
			z.sw_program = z.program_list_o.a.Count - 1;
			return true;
		}

		// set data

		ix = 1;
		while (set_a.Count > ix) {
			w_data_o = (ic_data)set_a[ix];
			if ('K' == w_data_o.mark1_c && 'O' != w_data_o.mark2_c) sw_set_key_input_b = true; 
			if ('K' == w_data_o.mark1_c) wk_x_s = "+"; else wk_x_s = "*";
			if (z.equal(w_data_o.mark2_c,' ','!','/','#')) {
				sw_set_input_b = true;
				wk_y_s = "#";
				// set_input_start is the first SET item that takes input.
				if (0 == set_start) set_input_start = ix;
				set_start = 1;
			} else if ('N' == w_data_o.mark2_c) {
				if (0 == w_data_o.length0) w_data_o.length0 = 80;
				goto L50;
			} else {
				wk_y_s = "=";
			}
			z.edit(ref w_data_o.title_s,w_data_o.title_s);
			wk_line_s = w_data_o.title_s + wk_x_s + wk_y_s;
			wk_i2 = z.form_length(wk_line_s);
			// Numeric SET items default type2 to Z, and C becomes E.
			if (z.equal(w_data_o.type1_s,"+","-")) {
				if (' ' == w_data_o.type2_c) {
					w_data_o.type2_c = 'Z';
				} else if ('C' == w_data_o.type2_c) {
					w_data_o.type2_c = 'E';
				}
			}
			// omit length
			if (0 == w_data_o.length0) {
				// An omitted length fills the rest of the line. Example: cursor 1 and label width
				// 10 give 80-11 = 69; a result below 1 becomes 79 minus the label width.
				wk_i1 = 80 - (wk_column_len + wk_i2);
				if (1 > wk_i1) wk_i1 = 79 - wk_i2;
				w_data_o.length0 = wk_i1;
				w_data_o.length1 = wk_i1;
			}
			// return
			if (-1 == click_set_top) {
				click_set_top = wk_line;
			}
			// Wraps before the label when the label and value do not fit together. When the pair
			// alone is wider than 80, only the label is tested.
			if (80 < wk_column_len + wk_i2
			 + (81 > wk_i2 + w_data_o.length0 ? w_data_o.length0 : 0)) {
				wk_line++;
				wk_column_len = 1;
			}
			display(wk_line_s, wk_line, wk_column_len, wk_i2, 'N');	// name
			wk_column_len += wk_i2;
		
			// return
			if (80 < wk_column_len + w_data_o.length0) {
				// Wraps again if the value does not fit after the label.
				wk_line++;
				wk_column_len = 1;
			} 
			if (13 < wk_line) {
				z.err_s = "[set=]Display 10 Line over";
				goto L47;
			}

			w_data_o.line = wk_line;
			// The value sits one column after the label unless it starts a line. Example: cursor
			// 1, label width 10 and value width 20 put the label at 1 and the value at 12, and the
			// next item at 32 with filler 0.
			w_data_o.column = wk_column_len + (1 == wk_column_len ? 0 : 1);
			wk_column_len += w_data_o.length0;
		
			// space area
			wk_column_len += 1 + w_data_o.filler;
			
			click_set_bottom = wk_line;
			L50:
			ix++;
		}	// set

		if (-1 == click_set_top) {
			click_set_bottom = click_set_top = 2;
		}

		// The last input items get the end-of-input marks / and #.
		if (-1 != data_input_end_cnt && ' ' == ((ic_data)data_a[data_input_end_cnt]).mark2_c)
			((ic_data)data_a[data_input_end_cnt]).mark2_c = '/';
		if (-1 != set_input_end_cnt && ' ' == ((ic_data)set_a[set_input_end_cnt]).mark2_c)
			((ic_data)set_a[set_input_end_cnt]).mark2_c = '#';
		
		b1 = true;		// default style top
		wk_i1 = 0;
		// Indent for the first form field: 13 for INPUT programs, 2 for OUTPUT programs with
		// control C_0.
		if ("INPUT" == program_s) wk_i1 = 13;
		else
		if ("OUTPUT" == program_s && 1 == control_ix[C_0]) wk_i1 = 2;

		// In each form line, a run of '@' becomes a tab followed by a character whose code is the
		// run length. Example: "QTY @@@@@" becomes "QTY " + '\t' + (char)5.
		for (ix = wk_ix = wk_work3_ix = 0; ix < form_a.Count; ix++) {

			
			wk_column = 1;
			wk_work2_ix = 0;
			wk_s = ((string)form_a[ix]).Replace('\t',' ');	// form_s_a = 1 LINE
			
			wk_s1 = "";
			wk_work2_ix = wk_work1_ix = 0;
			while (wk_work2_ix < wk_s.Length) {
				if (-1 == (wk_work1_ix = wk_s.IndexOf('@',wk_work2_ix))) {
					wk_s1 += wk_s.Substring(wk_work2_ix);
					break;
				}
				wk_ix = wk_work1_ix;
				while (wk_ix < wk_s.Length) {
					if ('@' != wk_s[wk_ix]) {
						break;
					}
					wk_ix++;
				}
				wk_s1 = wk_s1 + wk_s.Substring(wk_work2_ix, wk_work1_ix - wk_work2_ix) + '\t'
					+ (char)(wk_ix - wk_work1_ix);
				wk_work2_ix = wk_ix;
			}
			z.edit(ref wk_s,wk_s1);

			wk_work2_ix = 0;
			wk_work1_ix = 0;
			// Walks the encoded line. Text between fields becomes literal form_data_a items, and
			// each field binds to the next DATA item whose mark2 is not N.
			while (wk_work2_ix < wk_s.Length) {
				if (-1 == (wk_work1_ix = wk_s.IndexOf('\t',wk_work2_ix))) {
					wk_work1_ix = wk_s.Length;
				} else {
					// The first field marks the start of the repeated area when FORM0 did not.
					if (-1 == form_occurs_start) {
						form_occurs_start = ix;
					}
					if (b1) {
						b1 = false;

						// At the very first field, data_a[0] takes this line, and the line is
						// padded so its first non-space character reaches the indent. Example:
						// indent 13 with text at 0 adds 13 spaces and moves the tab position right
						// by 13.
						if (0 < wk_i1) {	// style first start
							((ic_data)data_a[0]).line = ix;
							for (i2 = 0; i2 < wk_s.Length; i2++) {
								if (' '== wk_s[i2]) continue;	
									if (i2 < wk_i1) {
										i2 = wk_i1 - i2;
										wk_s = "".PadRight(i2,' ') + wk_s;
										wk_work1_ix += i2;
									}
									break;
							}
							wk_i1 = 0;
						}

					}
				}

				// 1 row top space
				while (wk_s.Length > wk_work2_ix && ' ' == wk_s[wk_work2_ix]) {
					wk_work2_ix++;
					wk_column++;
				}
				if (wk_work2_ix < wk_work1_ix) {
					wk_data_o = new ic_data(z);
					wk_data_o.data_s = wk_s.Substring(wk_work2_ix, wk_work1_ix - wk_work2_ix);
					wk_data_o.line = ix;	// form_a display row
					wk_data_o.column = wk_column;
					// A literal that ends without a space before the field adds a gap column.
					if (0 < wk_work1_ix && ' ' != wk_s[wk_work1_ix - 1]) wk_column++;
					wk_column += z.form_length(wk_data_o.data_s);
					// TrimEnd with an empty array trims trailing whitespace.
					wk_data_o.data_s = wk_data_o.data_s.TrimEnd(new char[]{});
					wk_data_o.length0 = z.form_length(wk_data_o.data_s);
					wk_data_o.length1 = z.form_length(wk_data_o.data_s);
					wk_data_o.org_color("N",z);
					if (0 < wk_data_o.length0) form_data_a.Add(wk_data_o);
					if (form_x_max < wk_column) form_width(wk_column);
				}

				// exit when tab is last
				if (wk_work1_ix == wk_s.Length) 
					break;

				// ( form_data name data) search next data
				do { 
					// The index starts at 0 and is raised before use, so data_a[0] is not bound
					// here; N items are skipped.
					wk_work3_ix++;
				} while (wk_work3_ix < data_a.Count && 'N' == ((ic_data)data_a[wk_work3_ix]).mark2_c);
				if (!(wk_work3_ix < data_a.Count)) break;
				// Explicit line, column and length win; only zero values take the form's values.
				if (0 == ((ic_data)data_a[wk_work3_ix]).line) 
				{
					((ic_data)data_a[wk_work3_ix]).line = ix;	// start line
				}
				if (0 == ((ic_data)data_a[wk_work3_ix]).column) {
					((ic_data)data_a[wk_work3_ix]).column = wk_column;
				}
				// The character after the tab holds the '@' count.
				wk_i3 = wk_s[wk_work1_ix + 1];	// '@' COUNT
				if (0 == ((ic_data)data_a[wk_work3_ix]).length0) {
					((ic_data)data_a[wk_work3_ix]).length0 = wk_i3;
					((ic_data)data_a[wk_work3_ix]).length1 
						= (((ic_data)data_a[wk_work3_ix]).length0);
					// signed numeric
					if (z.equal(((ic_data)data_a[wk_work3_ix]).type1_s[0],'+','-')) {
						// A length taken from the '@' count loses the sign, point and separator
						// columns for numbers (one separator per four columns). Example: 13 '@'
						// with '-' and 2 decimals: 2 + (13-2-2)/4 = 4, so length1 is 9.
						wk_i4 = 0;
						if ('-' == ((ic_data)data_a[wk_work3_ix]).type1_s[0]) wk_i4++;
						if (0 < ((ic_data)data_a[wk_work3_ix]).length2) wk_i4++;
						if (!z.equal(((ic_data)data_a[wk_work3_ix]).type2_c,'C','E')) 
							wk_i4 += (((ic_data)data_a[wk_work3_ix]).length1 - wk_i4 
								- ((ic_data)data_a[wk_work3_ix]).length2)/4;					
						((ic_data)data_a[wk_work3_ix]).length1 
							= ((ic_data)data_a[wk_work3_ix]).length1 - wk_i4;
					}
				}
				wk_work2_ix = wk_work1_ix + 2;
				wk_column += ((ic_data)data_a[wk_work3_ix]).length0;
				// A field narrower than its '@' run advances the column by the run length. A wider
				// field takes up its excess from following spaces, plus a gap column when text
				// follows.
				if (wk_i3 > ((ic_data)data_a[wk_work3_ix]).length0) wk_column += wk_i3 - ((ic_data)data_a[wk_work3_ix]).length0;
				else{
					ix3 = ((ic_data)data_a[wk_work3_ix]).length0 - wk_i3;
					while (0 < ix3 && wk_work2_ix < wk_s.Length ) {
						if (' ' != wk_s[wk_work2_ix]) {
							break;
						}
						wk_work2_ix++;
						ix3--;
					}
					if (wk_work2_ix < wk_s.Length && ' ' != wk_s[wk_work2_ix])wk_column++;
				} // space position
				if (form_x_max < wk_column) {
					form_width(wk_column);
				}
			}
		}	// form_a


		// data not placed on the form
		if (0 != form_a.Count) {
		// DATA items not yet placed get one empty form line each, starting at the current line;
		// only the first of them uses the indent.
		while (wk_work3_ix + 1 < data_a.Count) {
			wk_work3_ix++;
			if ('N' == ((ic_data)data_a[wk_work3_ix]).mark2_c) continue;
			if (b1) {
				b1 = false;
				((ic_data)data_a[0]).line = ix;
				if (-1 == form_occurs_start) {
					form_occurs_start = ix;
				}
			}
			if (0 == ((ic_data)data_a[wk_work3_ix]).line) 
			{
				((ic_data)data_a[wk_work3_ix]).line = ix;
			}
			if (0 == ((ic_data)data_a[wk_work3_ix]).column) 
			{
				((ic_data)data_a[wk_work3_ix]).column = wk_i1 + 1;
			}
			wk_i1 = 0;
			form_a.Add("");
			ix++;
		}}

		// Without FORM lines, the layout is done by ic_format.format.
		if (0 == form_a.Count) {
			ic_format.format(z);
		} else if ('M' == z.program_c || "NOT" == program_s) {
			// Menu or NOT programs draw once at fixed positions. The form grows through form_high
			// when it is taller than the window, or otherwise shrinks to fit unless control C_HIGH
			// is set.
			scroll_y_line_top = 4;
			for (i1 = 0; form_data_a.Count > i1; i1++) {
				display(
					 1
				   ,(ic_data)form_data_a[i1]
				   ,line_offset + line_start - 1	// if menu + 1 line_offset = 0
				   ,column_offset);
			}
			line_max = line_start + form_a.Count - 1;
			if (line_max > form_y_max) form_high(line_max);
			else if (0 == control_ix[C_HIGH]) {
				form_y_max = line_max;
				sw_resize_b = true;
			}
			for (i1 = data_start; data_a.Count > i1; i1++) {
				display(
					 1
				   ,(ic_data)data_a[i1]
				   ,line_offset + line_start - 1	// if menu + 1 line_offset = 0
				   ,column_offset);
			}
		} else {

			// Otherwise the record rows are repeated.
			sw_y_scroll = 2;
			sw_resize_b = true;
			y_largechange = 1;		// for timer
			y_maximum = 0;
			if (-1 == line_start) {
				line_offset = 1;
				line_start = 3;
			} else {
				line_offset = form_a.Count - form_occurs_start;
				if (4 > click_set_bottom) {
					line_start = 5;
				} else {
					line_start = click_set_bottom + 2;
				}
				click_data_top = line_start - 1;
				if (0 != line_offset && "NOT" != program_s) {
				// Records that fit = (height - click_data_top - 1 - header rows) / rows per
				// record, limited by LINE=. Example: height 40, top 5, no header and 3 rows give
				// 11.
				line_occurs = (
					(
						0 == control_ix[C_HIGH] 
						? z.form_y_desktop : form_y_max) 
					- click_data_top - 1 - form_occurs_start) / line_offset;
				if (0 != line_default && line_occurs > line_default) line_occurs = line_default;
				}
				// form_one_check
				if (0 < form_occurs_start)form_display(0,form_occurs_start - 1, line_start);	// line_start
				// At least one record row is shown.
				if (0 == line_occurs) line_occurs = 1;
				
				wk_ix = line_start;
				for (i1 = 0; i1 < line_occurs; i1++) {
					form_display(form_occurs_start,form_a.Count, wk_ix);
					wk_ix += line_offset;
				}

				// column 1 row form_a occurs 
				wk_line_s = "".PadRight(z.X_MAX,'=');
				// Full-width '=' lines are drawn above and below the repeated area.
				paint_list_o.add(wk_line_s, click_data_top, 1, z.X_MAX,
					z.font_s, z.font_o, z.brush_ox[z.BACKCOLOR], z);
				wk_ix += form_occurs_start;
				form_y_max = wk_ix + 1;
				click_data_bottom = wk_ix;
				paint_list_o.add(wk_line_s, click_data_bottom, 1, z.X_MAX,
					z.font_s, z.font_o, z.brush_ox[z.BACKCOLOR], z);
				column_occurs = 1;
			}
		}
		// A false result from form_data aborts the run.
		if (!form_data( 0)) return false;


		
		// SET -- input area
		for (ix = 1; set_a.Count > ix; ix++) {
			// Paints empty input areas for visible SET items that have a width.
			w_data_o = (ic_data)set_a[ix];
			if ('N' == w_data_o.mark2_c) continue;
			if (0 == w_data_o.length0) continue;
				paint_list_o.add("",w_data_o.line,w_data_o.column,w_data_o.length0
				,w_data_o.font_s,w_data_o.font_o,w_data_o.org_brush_o,z);
		}
		form_max = line_occurs*column_occurs;
		record_limit = record_down_limit = 0;
		// keyinput -- key check
		sql0_a.Clear();
		// INPUT programs get one message slot (-1) per record row, and three empty SQL strings per
		// DATA item per row.
		if ("INPUT" == program_s) {
			((ic_data)data_a[0]).column = 12;	// "_START = 11"
			msg_a.Clear();
			record_limit = form_max;
			// record_down_limit is set only when neither C_2 nor C_MAX is set.
			if (0 == control_ix[C_2] && 0 == control_ix[C_MAX]) record_down_limit = record_limit;
			for (i1 = 0; form_max > i1; i1++) {
				msg_a.Add(-1);
				for (i2=0; data_a.Count > i2; i2++) {
					sql0_a.Add("");
					sql0_a.Add("");
					sql0_a.Add("");
				}
			}
		
		} else {
			((ic_data)data_a[0]).column= 1;
		}
		((ic_data)data_a[0]).length0 = 1;
		((ic_data)data_a[0]).length1 = 1;
		((ic_data)data_a[0]).title_s = "_START";

		// up down key compare parameter
		if (1 == sw_y_scroll) {
			// Page scrolling: y_maximum is rounded up to whole pages, minus 1. Example: line_max
			// 50 and height 30 give a page of 27, 47 rounds up to 54, and y_maximum becomes 53.
			sw_resize_b = true;
			scroll_y_line_top = 4;		// y_largechange=1 from 4
			if (0 == control_ix[C_HIGH]) form_y_max = z.form_y_desktop;
			form_max = y_largechange = form_y_max - scroll_y_line_top + 1;		// line=1 from 4

			y_maximum = line_max - scroll_y_line_top + 1;
			y_maximum = (y_maximum / y_largechange
						+ (y_maximum % y_largechange == 0 ? 0 : 1))* y_largechange - 1;		// 0, 1, 2, 3 => 0
			scroll_cnt_start = 0;
			scroll_cnt_max = line_max - form_y_max;
		}

		// Resizes only when the layout changed the height.
		if (sw_resize_b) z.sc_o.resize(1);
		z.title_bar();

		// title
		if ("TEST" == z.test_s) {
			// Test mode shows a red banner in place of the person name.
			display(
				"****[ TEST ]****"
				,1,1,16,'R'
			);
			z.head_c = 'R';
		} else {
			display(
				z.person_name_s,1,1,16,'N'
			);
			z.head_c = 'N';
		}
		// The menu title appears in brackets and the job name in parentheses, at column 28.
		display('M' == z.program_c ? "[" + z.title_s + "]" : "(" + z.job_name_s + ")",1,28,32,z.head_c);

		// password control
		if ("X" != z.menu_security_s && 'M' != z.program_c && 'F' != z.program_c
		&& 1 == program_no) {
			// Cached security is cleared when pass_date_s differs from the first eight characters
			// of z.datetime(DateTime.Now,0).
			if ("" == z.pass_date_s || z.pass_date_s != z.datetime(DateTime.Now,0).Substring(0,8)) 
				z.person_security_s = "";
			// Prompts for person and password when security is A, nothing is cached, or
			// password(1) fails. main then runs with the prompt, and begin2 is not called here.
			if ("A" == z.menu_security_s || "" == z.person_security_s || !password(1)) {
				column = 0;
				line = 0;
				display((string)z.lang_a[z.txt_person],2,4,z.txt_person_cnt,'N');
				display((string)z.lang_a[z.txt_password],2,14 + z.txt_person_cnt,z.txt_password_cnt,'N');	// yoko
				// The password field is cleared and drawn first, then focus goes to PERSON,
				// prefilled with z.person_s.
				now_a = z.security_a;
				now_kind_s = "PASSWORD";
				now_o = (ic_data)z.security_a[PASSWORD];
				now_o.data_s = "";
				display(2);
				now_cnt = PERSON;
				now_o = (ic_data)now_a[now_cnt];
				now_o.data_s = z.person_s;
				display(2);
				main(Keys.None, false, 0);
				return true;
			}
		}
		// With no prompt needed, processing continues in begin2.
		begin2();

		return true;
	}
}
