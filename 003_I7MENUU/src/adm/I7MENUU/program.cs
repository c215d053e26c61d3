using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using Npgsql;

public partial class program_l
{
	public bool fetch_b()
	{
		string l_data_s = string.Empty, str = string.Empty, l_all_s = string.Empty, start_cmd_s = string.Empty;
		char type2_c = ' ', set_mark_c = ' ', old_mark_c = ' ';
		int l_mark5 = 0;
		string l_split_s = string.Empty, type1_s = string.Empty, end_cmd_s = string.Empty;
		int s = 0, t = 0, v = 1, w = 4, x = 0, y = 0, z = 0;
		int i = 0, j = 0, l_x = 0, l_x_uni = 0, l_y = 0, l_tmp = 0, l_trim = 0;
		// A %name prefix runs from the cursor to the first of these signs.
		char[] chrx4 = { '+', '-'};
		string name_s, table_name_s, alias_name_s;
		int pos1_i = 0, pos2_i = 0;
		int alias1_i, alias2_i, alias3_i, alias4_i;
		// Every per-run field is reset here, so a repeated call starts with no layout, loop, copy
		// position, key index or collected name left from an earlier pass.
		sw_resize_b    = false;
		sw_form        = 0;
		sw_caret_keep  = 0;
		form_occurs_start = -1;
		data_start= 1;
		set_start = 0;
		z_n.prog_save_s = string.Empty;

		sw_data = SW_NON;
		sw_comment = 0;
		column = 0;
		line = begin_line;
		name_start      = 0;
		name2_start     = 0;
		repeat_start    = repeat_max    = repeat_cnt    = 0;
		repeat2_start   = repeat2_max   = repeat2_cnt   = 0;
		repeat0_start   = repeat0_max   = repeat0_cnt   = 0;
		program_cnt     = 0;
		set_input_start = 0;
		// -1 means not seen yet; these indexes are overwritten with the last matching entry while
		// lines are parsed.
		keyboard_start_cnt = keyboard_cnt = -1;
		now_cnt    = 0;
		sw_program_next       = 0;
		data_key_cnt = data_input_end_cnt = set_input_end_cnt = -1;
		set_input_start = 0;

		click_set_top    = -1;
		click_set_bottom = -1;
		click_data_top    = -1;
		click_data_bottom = -1;
		sw_x_scroll    = 0;
		line_start     = 4;
		line_occurs    = 0;
		line_offset    = 1;
		column_max = 0;
		column_occurs = 0;
		form_column_offset = 0;
		column_offset  = 0;
		scroll_cnt_start = 0;
		scroll_x_line_top = int.MaxValue;
		scroll_y_line_top = int.MaxValue;
		sw_y_scroll    = record_max = 0;
		record_start_cnt   = record_cnt = 1;
		sw_set_input_b = false;
		sw_set_key_input_b = false;
		page_now = page_max = 0;
		line_now    = 1;
		// The form starts at the full z_n.Y_MAX by z_n.X_MAX size and is only changed later by the
		// layout code.
		line_max    = form_y_max = z_n.Y_MAX;
		column_max  =
		form_x_max  =
		form_right_max  =
		scroll_cnt_max  = z_n.X_MAX;
		program_s   = string.Empty;

		w_data_dummy_s = string.Empty;
		wmi_s = string.Empty;
		code39_s = string.Empty;
		digit11_s = string.Empty;
		jan_s = string.Empty;
		full_size_s = string.Empty;
		page_s = string.Empty;
		z_n.sw_program = -1;

		// 'M' and 'T' runs start with program_no 1 and kind NOT, so their lines are processed at
		// once; other runs start at 0 with no kind, which makes most commands skip until a
		// PROGRAM= line chooses the block.
		if (z_n.equal_b(z_n.program_c,'M','T'))
		{
			program_no = 1;	//pragram line start 
			program_s = "NOT";
		}
		else
		{
			program_no = 0;
		}
		// A 'T' run also takes the menu permission and opens the BEGIN section, so leading "="
		// lines land there instead of raising the Not after DATA= error.
		if (z_n.program_c=='T')
		{
			job_permission_default_s =
			job_permission_s =
			sql_permission_s = z_n.menu_permission_s;
			sw_data = SW_ETC;
			section_data_n  = (data_l)etc_a[BEGIN];
			w_data_n        = section_data_n;
			program_s = "NOT";
		}
	// Top of the per-line loop; l_mark5 carries the state of a '|' alternative chain and is
	// cleared for each line.
	L0:
		l_mark5 =0;
		// While a COPY is active the end test is skipped, because @name lines loaded from
		// ZZZZ_ETC_TABLE are appended after z_n.program_a_max. A join still pending at the end is
		// completed before the final stage at L27.
		if (copy_end_a.Count==0 && program_cnt>=z_n.program_a_max)
		{
			if (string.Empty!=join_cmd_s)
			{
				join_after_v();
			}
			z_n.prog_s =
			seq_s = start_cmd_s = string.Empty;
			goto L27;
		}
		// Each script line uses three consecutive entries: the program index used in error
		// messages, the sequence number and the text; program_cnt always points at the first of
		// them.
		start_cmd_s = (string)z_n.program_a[program_cnt];
		seq_s       = ((string)z_n.program_a[program_cnt+1]).Trim();
		z_n.prog_s = ((string)z_n.program_a[program_cnt+2]).Trim();
		// $$, $- and $+ take the REPEAT0 counter while it runs, otherwise the REPEAT2 counter;
		// with repeat0_cnt 5, "K$-" becomes "K4" and "K$+" becomes "K6". With both counters 0 the
		// text is left as written.
		if (repeat0_cnt!=0)
		{
			z_n.prog_s =
				z_n.prog_s.Replace("$$",string.Empty+repeat0_cnt).
				Replace("$-",string.Empty+(repeat0_cnt-1)).
				Replace("$+",string.Empty+(repeat0_cnt+1));
		}
		else if (repeat2_cnt!=0)
		{
			z_n.prog_s =
				z_n.prog_s.Replace("$$",string.Empty+repeat2_cnt).
				Replace("$-",string.Empty+(repeat2_cnt-1)).
				Replace("$+",string.Empty+(repeat2_cnt+1));
		}
		// ##, #- and #+ take the REPEAT counter, so with repeat_cnt 3 "A##B#+" becomes "A3B4";
		// substitution happens before any prefix test, so conditions can use counters as well.
		if (repeat_cnt!=0)
		{
			z_n.prog_s  =
				z_n.prog_s.Replace("##",string.Empty+repeat_cnt).
				Replace("#-",string.Empty+(repeat_cnt-1)).
				Replace("#+",string.Empty+(repeat_cnt+1));
		}
		z_n.prog_s = z_n.prog_s.Replace("~~",z_n.menu_permission_s); //ex.$*~~SQLEDIT=0001
		// z_n.prog is the cursor into z_n.prog_s; the prefix and word helpers read at it and move
		// it past what they consume.
		z_n.prog = 0;
	// Prefix loop: each condition consumed here jumps to L1 when it holds and to L2 when it fails,
	// and both return here to test the next prefix of the same line.
	L1_0:

		if (z_n.prog_left_b("*"))
		{
			// '*' marks a remark line; COMMENT_BEGIN and COMMENT_END switch sw_comment, and while
			// it is 1 every other line is dropped, either at L2 or at the check before L3.
			goto L17;
		}
		else if (z_n.prog_left_b("COMMENT_BEGIN"))
		{
			sw_comment = 1;
			goto L17;
		}
		else if (z_n.prog_left_b("COMMENT_END"))
		{
			sw_comment = 0;
			goto L17;
		}
		if (sw_comment==1)
		{

		}
		else if (z_n.prog_left_b("="))
		{
			// "=" lines are continuation text: the rest of the line plus a newline is appended to
			// section2_s of whichever section the last section keyword, PROGRAM, SQL, DATA or SET
			// selected, and under BEGIN_END also to the END section. They are ignored until a
			// program kind is set.
			if (string.Empty == program_s)
			{
				goto L17;
			}
			else
			{
				if (SW_NON==sw_data)
				{
					z_n.err_s = "Not after DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END";
					goto L26;
				}
				section_data_n.section2_s += z_n.prog_s.Substring(z_n.prog) + System.Environment.NewLine;
				if (SW_BEGIN_END==sw_data)
				{
					((data_l)etc_a[END]).section2_s += z_n.prog_s.Substring(z_n.prog) + System.Environment.NewLine;
				}
				goto L17;
			}
		}
		else if (z_n.prog_left_b("%")) //display off name
		{
			// Switch prefix '%name+' or '%name-': a value of exactly "-" in z_n.sw_a reads as '-',
			// and any other value or an unknown name reads as '+'. The line goes on when the
			// written sign matches, so after MINUS=%X the prefix "%X-" holds and "%X+" drops the
			// line. A line with no sign after the cursor, or with an empty name, aborts.
			data_l name_n = null;
			l_x= z_n.prog_s.IndexOfAny(chrx4,z_n.prog);
			if (z_n.equal_b(l_x,-1,z_n.prog))
			{
				goto L26;
			}
			l_data_s  = z_n.prog_s.Substring(z_n.prog,l_x-z_n.prog);
			if (z_n.get_name_b(ref name_n,z_n.sw_a,l_data_s))
			{
				l_data_s = name_n.data_s;
				if ("-"!=l_data_s)
				{
					l_data_s = "+";
				}
			}
			else
			{
				l_data_s = "+";
			}
			// The cursor moves past the sign before the result is used, so the next prefix or the
			// command follows directly.
			z_n.prog = l_x + 1;
			if (z_n.prog_s[l_x]==l_data_s[0])
			{
				goto L1;
			}
			else
			{
				goto L2;
			}
		}
		// Leading digits pass their count and the REPEAT counter zero-padded to that width to
		// sw_check_b; with repeat_cnt 7 the prefix "07" passes 2 and "07". A result of 2 continues
		// at L1, 1 at L2, and anything else falls through to the next tests.
		j = z_n.prog;
		for (; z_n.prog_s.Length>j && '0'<=z_n.prog_s[j] && '9'>=z_n.prog_s[j]; j++)
		{
		}
		if (j!=z_n.prog) //only number
		{
			switch (sw_check_b(j-z_n.prog,string.Empty + repeat_cnt.ToString("D" + (j-z_n.prog)),string.Empty))
			{
			case 2:
				goto L1;
			case 1:
				goto L2;
			}
		}
		// "$" followed by digits does the same with the REPEAT0 counter, or with the REPEAT2
		// counter when REPEAT0 is not running.
		if (z_n.prog_left_b("$")) //only number
		{
			j = z_n.prog;
			for (; z_n.prog_s.Length>j && '0'<=z_n.prog_s[j] && '9'>=z_n.prog_s[j]; j++)
			{
			}
			if (j!=z_n.prog)
			{
				if (repeat0_cnt!=0)
				{
					j = sw_check_b(j-z_n.prog,string.Empty + repeat0_cnt.ToString("D" + (j-z_n.prog)),string.Empty);
				}
				else
				{
					j = sw_check_b(j-z_n.prog,string.Empty + repeat2_cnt.ToString("D" + (j-z_n.prog)),string.Empty);
				}
				switch (j)
				{
				case 2:
					goto L1;
				case 1:
					goto L2;
				}
			}
		}
		// Each call passes a category number with the current value for it (categories 3, 5 and 6
		// all use the program kind) and follows the same 2 to L1, 1 to L2 convention; when none
		// applies the prefix loop ends here.
		switch (sw_check_b(1,z_n.OS_S,z_n.db_s)) //OS and DB
		{
		case 2:
			goto L1;
		case 1:
			goto L2;
		}
		switch (sw_check_b(2,z_n.lang_s,string.Empty)) //lang
		{
		case 2:
			goto L1;
		case 1:
			goto L2;
		}
		switch (sw_check_b(3,program_s,string.Empty)) //INPUT/OUTPUT/NOT
		{
		case 2:
			goto L1;
		case 1:
			goto L2;
		}
		switch (sw_check_b(4,z_n.test_s,string.Empty)) //TEST/REAL
		{
		case 2:
			goto L1;
		case 1:
			goto L2;
		}
		switch (sw_check_b(5,program_s,string.Empty)) //INPUT/OUTPUT/NOT
		{
		case 2:
			goto L1;
		case 1:
			goto L2;
		}
		switch (sw_check_b(6,program_s,string.Empty)) //INPUT/OUTPUT/NOT
		{
		case 2:
			goto L1;
		case 1:
			goto L2;
		}
		switch (sw_check_b(10,"MENU_"+z_n.menu_kind_s,string.Empty)) //MENU_..
		{
		case 2:
			goto L1;
		case 1:
			goto L2;
		}
		switch (sw_check_b(11,"MENU_"+z_n.menu_kind_s,string.Empty)) //MENU_..
		{
		case 2:
			goto L1;
		case 1:
			goto L2;
		}

		// l_mark5 1 means an alternative chain started but none of its conditions has held, so the
		// line is dropped; otherwise the command is parsed at L3.
		if (sw_comment==1 || l_mark5==1)
		{
			goto L17;
		}
		goto L3;
	// A condition held. If '|' follows, l_mark5 2 lets the rest of the chain fail; otherwise the
	// chain closes with l_mark5 0. For "A|B CMD": A true and B false reaches L2 with 2, which
	// resets it and keeps the line; A false and B true arrives here without '|' and keeps it; both
	// false drop it at L2.
	L1:
		if (z_n.prog_left_b("|"))
		{
			l_mark5 =2;
		}
		else
		{
			l_mark5 =0;
		}
		goto L1_0;
	// A condition failed. Before '|' the next alternative is tried, with l_mark5 set to 1 unless
	// an earlier one already held; at the end of a chain the line survives only when an earlier
	// alternative held, otherwise it is skipped at L17.
	L2:
		if (z_n.prog_left_b("|"))
		{
			if (l_mark5 ==0)
			{
				l_mark5 =1;
			}
			goto L1_0;
		}
		else if (l_mark5 == 2)
		{
			l_mark5 =0;
			goto L1_0;
		}

		goto L17;
	// Section keywords need a program kind; each points section_data_n and w_data_n at a fixed
	// slot of etc_a or data_a, which later "=" lines fill. STOP_BEFORE, STOP_AFTER and BEGIN_END
	// are tested before STOP and BEGIN, whose text they start with.
	L3:
		if (string.Empty!=program_s)
		{
			//section
			if (z_n.prog_left_b("START"))
			{
				sw_data = SW_START;
				section_data_n = (data_l)data_a[START];
				w_data_n       = section_data_n;
				goto L17;
			}
			else if (z_n.prog_left_b("STOP_BEFORE"))
			{
				sw_data = SW_ETC;
				section_data_n = (data_l)etc_a[STOP_BEFORE];
				w_data_n       = section_data_n;
				goto L17;
			}
			else if (z_n.prog_left_b("STOP_AFTER") || z_n.prog_left_b("STOP"))
			{
				sw_data = SW_ETC;
				section_data_n = (data_l)etc_a[STOP_AFTER];
				w_data_n       = section_data_n;
				goto L17;
			}
			else if (z_n.prog_left_b("BEGIN_END"))
			{
				sw_data = SW_BEGIN_END;
				section_data_n = (data_l)etc_a[BEGIN];
				w_data_n       = section_data_n;
				goto L17;
			}
			else if (z_n.prog_left_b("BEGIN"))
			{
				sw_data = SW_ETC;
				section_data_n = (data_l)etc_a[BEGIN];
				w_data_n       = section_data_n;
				goto L17;
			}
			else if (z_n.prog_left_b("END"))
			{
				sw_data = SW_ETC;
				section_data_n = (data_l)etc_a[END];
				w_data_n       = section_data_n;
				goto L17;
			}
			else if (z_n.prog_left_b("COLOR"))
			{
				sw_data = SW_ETC;
				section_data_n = (data_l)etc_a[COLOR];
				w_data_n       = section_data_n;
				goto L17;
			}
		}
		// The command is the word before '='. A line without one is ignored until a program kind
		// is set; after that it reaches the final command check.
		if (!z_n.prog_word_b(ref cmd_s,"="))
		{
			if (string.Empty == program_s)
			{
				goto L17;
			}
		}
		else
		{
			// Only the command is upper-cased; the argument text keeps its case.
			cmd_s = cmd_s.ToUpper();
			//not option
			if ("JOIN_KEY"==cmd_s)
			{
				if (string.Empty == program_s)
				{
					goto L17;
				}
				if (string.Empty == join_cmd_s || "COMMA" == join_cmd_s)
				{
					z_n.err_s = "\"INNER=,LEFT=,RIGHT=,FULL=\" is not found";
					goto L26;
				}
				join_key_s += z_n.prog_s.Substring(z_n.prog).Trim();
				sx = join_key_s.Split(',');
				if (sx.Length>join_key_my_a.Count)
				{
					z_n.err_s = "INDEX COUNT(" + join_key_my_a.Count + ") OVER";
					goto L26;
				}
				else
				{
					goto L17;
				}
			}
			if ("JOIN_ON"==cmd_s || "JOIN_WHERE"==cmd_s)
			{
				if (string.Empty == program_s)
				{
					goto L17;
				}
				if (string.Empty == join_cmd_s || "COMMA" == join_cmd_s)
				{
					z_n.err_s = "\"INNER=,LEFT=,RIGHT=,FULL=\" is not found";
					goto L26;
				}
				// JOIN_ON and JOIN_WHERE pieces share join_on_s, one piece per line.
				join_on_s += (string.Empty!=join_on_s ? System.Environment.NewLine : string.Empty)+z_n.prog_s.Substring(z_n.prog);
				goto L17;
			}
			// Any other command first closes a pending join, so its JOIN_KEY and JOIN_ON lines
			// must come before the next command.
			if (string.Empty != join_cmd_s)
			{
				join_after_v();
			}
			// These commands are recognised even before a program kind is chosen. COPY, NAME,
			// NAME2, PROGRAM, the REPEAT family, MINUS and PLUS act on every line, so blocks,
			// loops and switches are tracked across the whole script; the rest return early while
			// program_s is empty.
			switch (cmd_s)
			{
			//continue
			case "COPY"://1
				// COPY inlines a NAME block: the return point program_cnt+3 goes on copy_save_a
				// and the block end on copy_end_a, and L17 pops both when program_cnt reaches that
				// end, so copies can nest.
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref name_copy_s))
				{
					goto L26;
				}
				z_n.space_cut_v(ref name_copy_s);
				i = name_a.IndexOf(name_copy_s);
				if (-1==i) //not found in "NAME"
				{
					//start ETC_TABLE search
					if (name_copy_s.StartsWith("@"))
					{
						// An @name not yet defined is loaded once from ZZZZ_ETC_TABLE rows keyed
						// ZZZZ_COPY, ordered by the five characters at position 26 of ZZZZ_KEY2,
						// with quotes in the name doubled. The three selected columns match the
						// three-entry line layout, with start command '9', and the range is cached
						// in copy_etc_* for later COPY lines.
						i = z_n.copy_etc_name_a.IndexOf(name_copy_s); //save old
						if (-1==i) //not use
						{
							if (z_n.sql_n.sql_dbo_zzzz(
								"SELECT '9',"+z_n.db_n.substr_s+"(ZZZZ_KEY2,26,5),ZZZZ_ETC FROM "+
								z_n.sql_n.m_real_dbo_zzzz_s()+"_ETC_TABLE WHERE "+
								"ZZZZ_KEY1='ZZZZ_COPY' AND RTRIM("+
								z_n.db_n.substr_s+"(ZZZZ_KEY2,1,25))='" + name_copy_s.Substring(1).Replace("'","''") + "' "+
								"AND Z_CANCEL=' ' ORDER BY 2"
								)!=0)
							{
								z_n.err_s = "REAL ZZZZ_ETC_TABLE(ZZZZ_COPY)\"" + name_copy_s.Substring(1) + "\" is program error";
								goto L26;
							}
							if (z_n.sql_n.sql_a.Count==0)
							{
								z_n.err_s = "REAL ZZZZ_ETC_TABLE(ZZZZ_COPY)\"" + name_copy_s.Substring(1) + "\" is not found";
								goto L26;
							}
							z_n.copy_etc_name_a.Add(name_copy_s);
							z_n.copy_etc_start_a.Add(z_n.program_a.Count);
							for (j=0; j< z_n.sql_n.sql_a.Count; j++)
							{
								z_n.program_a.Add(z_n.sql_n.sql_a[j]);
							}
							z_n.sql_n.sql_a.Clear();
							z_n.copy_etc_end_a.Add(z_n.program_a.Count);
							i = z_n.copy_etc_end_a.Count-1; //last
						}
						// The cached range is also recorded in name_a, name_start_a and
						// name_end_a, so i points at it like any NAME block.
						name_a.Add(z_n.copy_etc_name_a[i]);
						name_start_a.Add(z_n.copy_etc_start_a[i]);
						name_end_a.Add(z_n.copy_etc_end_a[i]);
						i = name_end_a.Count-1;
					}
					//end ETC_TABLE search
					else
					{
						z_n.err_s = "\"NAME=" + name_copy_s + "\" is not found";
						goto L26;
					}
				}
				// An empty range is skipped: entering it would start past its own end, and the
				// equality test at L17 would never fire.
				if ((int)name_end_a[i]<=(int)name_start_a[i])
				{
					goto L17;
				}
				copy_save_a.Add(program_cnt+3);
				copy_end_a.Add((int)name_end_a[i]);
				program_cnt     = (int)name_start_a[i];
				goto L0;
			case "DICTIONARY"://1
				if (string.Empty == program_s)
				{
					goto L17;
				}
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref l_all_s))
				{
					goto L26;
				}
				if (0 != z_n.sql_n.set_dictionary(table_a,l_all_s))
				{
					goto L26;
				}
				goto L17;
			// FORM0 marks where the repeated record block begins: form_occurs_start keeps the
			// index of the first FORM0 line, and the line is otherwise stored like FORM1.
			case "FORM0"://4
				if (string.Empty == program_s)
				{
					goto L17;
				}
				if (form_occurs_start==-1)
				{
					form_occurs_start = form_a.Count;
				}
				goto case "FORM1";
			case "FORM1":
				if (string.Empty == program_s)
				{
					goto L17;
				}
				form_a.Add(z_n.prog_s.Substring(z_n.prog));
				sw_form = 1;
				goto L17;
			// FORM2 appends to the last FORM0 or FORM1 line and sets sw_form back to 0, so a
			// second FORM2 needs a new FORM0 or FORM1 line first.
			case "FORM2":
				if (string.Empty == program_s)
				{
					goto L17;
				}
				if (sw_form != 1)
				{
					z_n.err_s = "Not after FORM0,FORM1 =";
					goto L26;
				}
				form_a[form_a.Count-1] = (string)form_a[form_a.Count-1] + z_n.prog_s.Substring(z_n.prog);
				sw_form = 0;
				goto L17;
			// LINE sets line_default, the cap on repeated record blocks in list mode; 0 leaves it
			// uncapped.
			case "LINE"://3
				if (string.Empty == program_s)
				{
					goto L17;
				}
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref l_all_s))
				{
					goto L26;
				}
				if (!z_n.to_int_b(ref i,l_all_s,'0'))
				{
					goto L26;
				}
				line_default = i;
				goto L17;
			// NAME=X opens a block at the next line; the following NAME line closes the open block
			// at its own position, so the range excludes the closing line. With NAME=A at entry 30
			// and the next NAME at 45, A covers the lines at 33, 36, 39 and 42. A block with no
			// lines aborts, an empty name only closes the open block, and an open NAME2 block is
			// closed the same way.
			case "NAME"://5
				if (name2_start!=0)
				{
					if (name2_start == program_cnt)
					{
						z_n.err_s = "NAME=" + name2_name_s + " is Space";
						goto L26;
					}
					name_a.Add(name2_name_s);
					name_start_a.Add(name2_start);
					name_end_a.Add(program_cnt);
					name2_start = 0;
				}
				if (name_start!=0)
				{
					if (name_start == program_cnt)
					{
						z_n.err_s = "NAME=" + name_name_s + " is Space";
						goto L26;
					}
					name_a.Add(name_name_s);
					name_start_a.Add(name_start);
					name_end_a.Add(program_cnt);
					name_start = 0;
				}
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref this.name_name_s))
				{
					goto L26;
				}
				z_n.space_cut_v(ref this.name_name_s);
				// Names must be unique across NAME, NAME2 and loaded @names in name_a.
				i = name_a.IndexOf(name_name_s);
				if (-1!=i)
				{
					z_n.err_s = "Same NAME=" + name_name_s + " is found";
					goto L26;
				}
				if (string.Empty!=name_name_s)
				{
					name_start = program_cnt+3;
				}
				goto L17;
			// NAME2 opens a second block that runs independently of NAME, so the two can overlap;
			// it is ignored while a COPY is active and may not reuse the open NAME's name.
			case "NAME2":
				if (copy_save_a.Count>0)
				{
					goto L17;
				}
				if (name2_start!=0)
				{
					if (name2_start == program_cnt)
					{
						z_n.err_s = "NAME=" + name2_name_s + " is Space";
						goto L26;
					}
					name_a.Add(name2_name_s);
					name_start_a.Add(name2_start);
					name_end_a.Add(program_cnt);
					name2_start = 0;
				}
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref this.name2_name_s))
				{
					goto L26;
				}
				z_n.space_cut_v(ref this.name2_name_s);
				i = name_a.IndexOf(name2_name_s);
				if ((-1!=i) || (string.Empty!=name2_name_s && name_name_s==name2_name_s))
				{
					z_n.err_s = "Same name=" + name2_name_s + " is found";
					goto L26;
				}
				if (string.Empty!=name2_name_s)
				{
					name2_start = program_cnt+3;
				}
				goto L17;
			// The permission must be exactly four characters and pass menu_check_b; it then
			// replaces the job, SQL and default permissions taken from the menu.
			case "PERMISSION":
			case "JOB_PERMISSION":
				if (string.Empty == program_s)
				{
					goto L17;
				}
				if (z_n.program_c=='M')
				{
					z_n.err_s = "menu not use";
					goto L26;
				}
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref l_all_s))
				{
					goto L26;
				}
				if (4!=l_all_s.Length)
				{
					z_n.err_s = "JOB_PERMISSION \"" + l_all_s + "\"is not right(Length!=4)";
					goto L26;
				}
				if (!z_n.menu_check_b("JOB_PERMISSION=",0))
				{
					goto L26;
				}
				sql_permission_s =
				job_permission_s =
				job_permission_default_s = l_all_s;
				goto L17;
			// PROGRAM lines are counted to select the block for z_n.program_list_n.a.Count: with a
			// count of 2 and program_no starting at 0, the first PROGRAM only counts, the second
			// is processed, and the third ends parsing with sw_program_next 1.
			case "PROGRAM"://4
				if (z_n.program_c=='M')
				{
					z_n.err_s = "menu not use";
					goto L26;
				}
				if (program_no==z_n.program_list_n.a.Count)
				{
					sw_program_next = 1;
					goto L27;
				}
				if (++program_no < z_n.program_list_n.a.Count)
				{
					goto L17;
				}
				// Each selected program starts from the menu permission before any PERMISSION
				// line.
				sql_permission_s =
				job_permission_s =
				job_permission_default_s = z_n.menu_permission_s;
				// Arguments are kind[,alias,table]; an empty kind takes z_n.menu_kind_s, and the
				// kind must be OUTPUT, INPUT or NOT.
				sx = z_n.prog_s.Substring(z_n.prog).Split(',');
				program_s =sx[0].Trim().ToUpper();
				if (string.Empty == program_s) //from menu_z.exe
				{
					program_s = z_n.menu_kind_s;
				}
				if ("OUTPUT" != program_s && "INPUT"  != program_s && "NOT"!=program_s)
				{
					z_n.err_s = "Not in['OUTPUT','INPUT','NOT']";
					goto L26;
				}
				// For INPUT, data_start 0 makes the static layout loop include data_a[0].
				if ("INPUT"==program_s)
				{
					data_start = 0;
				}
				// Lines after PROGRAM go to the BEGIN section until another section keyword.
				sw_data                     = SW_ETC;
				section_data_n              =
					(data_l)etc_a[BEGIN];
				w_data_n                    = section_data_n;
				sel_s = z_n.inp_out_s;
				// Switch defaults for this program: OUTPUT turns Z_CANCEL_SELECT off and
				// Z_CANCEL_WHERE on, INPUT and NOT the reverse, and every ZZZZ_SQL_* switch starts
				// on. PLUS and MINUS lines change them and '%' prefixes test them.
				z_n.set_name_data_b(z_n.sw_a,"Z_CANCEL_SELECT",
					("OUTPUT" == program_s ?  "-" : "+"));
				z_n.set_name_data_b(z_n.sw_a,"Z_CANCEL_WHERE",
					("OUTPUT" == program_s ? "+" : "-"));
				z_n.set_name_data_b(z_n.sw_a,"ZZZZ_SQL_SELECT","+");
				z_n.set_name_data_b(z_n.sw_a,"ZZZZ_SQL_FROM","+");
				z_n.set_name_data_b(z_n.sw_a,"ZZZZ_SQL_LEFT","+");
				z_n.set_name_data_b(z_n.sw_a,"ZZZZ_SQL_WHERE","+");
				z_n.set_name_data_b(z_n.sw_a,"ZZZZ_SQL_GROUP","+");
				z_n.set_name_data_b(z_n.sw_a,"ZZZZ_SQL_HAVING","+");
				z_n.set_name_data_b(z_n.sw_a,"ZZZZ_SQL_ORDER","+");
				// With a table part, the alias becomes the first entry of join_alias_my_a with an
				// empty partner and the FROM entry of join_a, so TABLE joins default to it as
				// their other side. Aliases starting with S are refused. When set_table leaves "0"
				// in z_value_sx[0], Z_CANCEL_WHERE is switched off.
				if (2<sx.Length)
				{
					table_alias_s = z_n.alias_s(sx[1].Trim());
					table_s=sx[2].Trim();
					if (table_alias_s.StartsWith("S"))
					{
						z_n.err_s = "\"" + table_alias_s + "\" is not right(S...)";
						goto L26;
					}
					join_alias_my_a.Add(table_alias_s);
					join_alias_other_a.Add(string.Empty);
					join_a.Add("FROM "+table_s+ " "+ table_alias_s);
					keep_alias_a.Add(table_alias_s);
					keep_table_a.Add(table_s);
					if (0!=z_n.sql_n.set_table(table_a,
						"&"+table_alias_s,
						z_n.edit_s(table_s),
						usr_s))
					{
						goto L26;
					}
					if ("0"==z_n.sql_n.z_value_sx[0]) //not used
					{
						z_n.set_name_data_b(z_n.sw_a,"Z_CANCEL_WHERE",
							"-");
					}
				}
				goto L17;
			// REPEAT=max,start runs the following lines with ## from start to max, and a later
			// REPEAT line closes the loop; a REPEAT2 loop still running is continued first. For
			// REPEAT=3,1 the body runs with repeat_cnt 1, the next REPEAT jumps to L18 with 2,
			// then 3, and at 3 the counters are cleared and that line's argument may open a new
			// loop. Defaults are 0 and 1, and start above max opens nothing.
			case "REPEAT"://3
				if (repeat2_cnt<repeat2_max)
				{
					goto L20;
				}
				else
				{
					repeat2_start=repeat2_max=repeat2_cnt=0;
				}
				if (repeat_cnt<repeat_max)
				{
					goto L18;
				}
				else
				{
					repeat_start=repeat_max=repeat_cnt=0;
				}
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref l_all_s))
				{
					goto L26;
				}
				z_n.space_cut_v(ref l_all_s);
				sx = l_all_s.Split(',');
				i = 0;
				j = 1;
				if (0<sx.Length)
				{
					if (!compute_b(ref i,sx[0]))
					{
						goto L26;
					}
				}
				if (1<sx.Length)
				{
					if (!compute_b(ref j,sx[1]))
					{
						goto L26;
					}
				}
				if (i>=j)
				{
					repeat_max   = i;
					repeat_cnt   = j;
					repeat_start = program_cnt+3;
				}
				goto L17;
			// REPEAT0 is the outer level: a REPEAT0 line continues a running REPEAT2, then REPEAT,
			// then its own loop before it reads a new range, and its counter feeds $$ in place of
			// REPEAT2.
			case "REPEAT0"://3
				if (repeat2_cnt<repeat2_max)
				{
					goto L20;
				}
				else
				{
					repeat2_start=repeat2_max=repeat2_cnt=0;
				}
				if (repeat_cnt<repeat_max)
				{
					goto L18;
				}
				else
				{
					repeat_start=repeat_max=repeat_cnt=0;
				}
				if (repeat0_cnt<repeat0_max)
				{
					goto L19;
				}
				else
				{
					repeat0_start=repeat0_max=repeat0_cnt=0;
				}
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref l_all_s))
				{
					goto L26;
				}
				z_n.space_cut_v(ref l_all_s);
				sx = l_all_s.Split(',');
				i = 0;
				j = 1;
				if (0<sx.Length)
				{
					if (!compute_b(ref i,sx[0]))
					{
						goto L26;
					}
				}
				if (1<sx.Length)
				{
					if (!compute_b(ref j,sx[1]))
					{
						goto L26;
					}
				}
				if (i>=j)
				{
					repeat0_max   = i;
					repeat0_cnt   = j;
					repeat0_start = program_cnt+3;
				}
				goto L17;
			// REPEAT2 checks only its own loop, which makes it the innermost level.
			case "REPEAT2"://3
				if (repeat2_cnt<repeat2_max)
				{
					goto L20;
				}
				else
				{
					repeat2_start=repeat2_max=repeat2_cnt=0;
				}
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref l_all_s))
				{
					goto L26;
				}
				z_n.space_cut_v(ref l_all_s);
				sx = l_all_s.Split(',');
				i = 0;
				j = 1;
				if (0<sx.Length)
				{
					if (!compute_b(ref i,sx[0]))
					{
						goto L26;
					}
				}
				if (1<sx.Length)
				{
					if (!compute_b(ref j,sx[1]))
					{
						goto L26;
					}
				}
				if (i>=j)
				{
					repeat2_max   = i;
					repeat2_cnt   = j;
					repeat2_start = program_cnt+3;
				}
				goto L17;
			// A join type is stored in join_cmd_s and then parsed like TABLE; it needs the base
			// alias from PROGRAM=, and COMMA registers the table without an index lookup.
			case "INNER":
			case "INNER2":
			case "LEFT":
			case "LEFT2":
			case "RIGHT":
			case "RIGHT2":
			case "FULL":
			case "FULL2":
			case "COMMA":
				if (string.Empty == program_s)
				{
					goto L17;
				}
				join_cmd_s = cmd_s;
				if (string.Empty==table_alias_s)
				{
					z_n.err_s = "\"PROGRAM=...TABLE\" is not found";
					goto L26;
				}
				goto case "TABLE";
			// TABLE takes alias,table[,other alias[,index]]. The alias must not repeat any alias
			// from PROGRAM or earlier TABLE lines, and set_table registers it under '&alias'.
			case "TABLE":
				if (string.Empty == program_s)
				{
					goto L17;
				}
				sx = z_n.prog_s.Substring(z_n.prog).Split(',');
				if (2>sx.Length)
				{
					z_n.err_s = "\",\" is not found";
					goto L26;
				}
				l_data_s = z_n.alias_s(sx[0].Trim());
				if (l_data_s.StartsWith("S"))
				{
					z_n.err_s = "\"&S...\" is not right";
					goto L26;
				}
				i = 0;
				for (; i<keep_alias_a.Count; i++)
				{
					if (l_data_s==(string)keep_alias_a[i])
					{
						z_n.err_s = "Alias name\"&"+l_data_s+"\" is found";
						goto L26;
					}
				}
				keep_alias_a.Add(l_data_s);
				keep_table_a.Add(sx[1].Trim());
				if (0!=z_n.sql_n.set_table(table_a,
					"&"+l_data_s,
					z_n.edit_s(sx[1].Trim()),
					usr_s))
				{
					goto L26;
				}
				// For a join, the other alias defaults to the base alias join_alias_my_a[0] and
				// otherwise must already be joined; a repeated join alias aborts.
				if (string.Empty != join_cmd_s)
				{
					i = 0;
					for (; i<join_alias_my_a.Count; i++)
					{
						if (l_data_s==(string)join_alias_my_a[i])
						{
							z_n.err_s = "Alias name \"&"+l_data_s+"\" is found";
							goto L26;
						}
					}
					join_alias_my_a.Add(l_data_s);
					join_table_s = sx[1].Trim();
					l_data_s = 2>=sx.Length ? string.Empty :
						z_n.alias_s(sx[2].Trim());
					if (string.Empty == l_data_s)
					{
						l_data_s = (string)join_alias_my_a[0];
					}
					else
					{
						i = 0;
						for (; i<join_alias_my_a.Count; i++)
						{
							if (l_data_s==(string)join_alias_my_a[i])
							{
								break;
							}
						}
						if (i==join_alias_my_a.Count)
						{
							z_n.err_s = "Alias name \"&"+l_data_s+"\" is not found";
							goto L26;
						}
					}
					join_alias_other_a.Add(l_data_s);
					// The index number defaults to 0, '*' skips key lookup, and it must be a plus
					// number up to 9. z_n.sql_n.index_a is read in groups of three: the first
					// entry is compared with the index number and the third is added to both key
					// lists; no matching group aborts.
					l_data_s = 3>=sx.Length ? "0" : sx[3].Trim();
					if ("*"!= l_data_s && "COMMA"!=join_cmd_s)
					{
						if (string.Empty == l_data_s)
						{
							l_data_s = "0";
						}
						if (!z_n.to_int_b(ref i,l_data_s,'+'))
						{
							z_n.err_s = "Index\"" + l_data_s + "\" is not right(not plus)";
							goto L26;
						}
						if (9<i)
						{
							z_n.err_s = "INDEX(" + l_data_s + ")>9";
							goto L26;
						}
						i = 0;
						for (; i<z_n.sql_n.index_a.Count; i+=3)
						{
							if (l_data_s==(string)z_n.sql_n.index_a[i])
							{
								join_key_my_a.Add(z_n.sql_n.index_a[i+2]);
								join_key_othor_a.Add(z_n.sql_n.index_a[i+2]);
							}
						}
						if (0==join_key_my_a.Count)
						{
							z_n.err_s = "Index\"" + l_data_s + "\" is not found";
							goto L26;
						}
					}
				}
				goto L17;
			// MINUS and PLUS set the named switch in z_n.sw_a to '-' or '+'; the argument must be
			// '%' followed by a name, otherwise parsing aborts without a message of its own.
			case "MINUS":
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref l_all_s))
				{
					goto L26;
				}
				z_n.space_cut_v(ref l_all_s);
				if (2>l_all_s.Length || '%'!=l_all_s[0])
				{
					goto L26;
				}
				z_n.set_name_data_b(z_n.sw_a,l_all_s.Substring(1),"-");
				goto L17;
			case "PLUS":
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				if (!data_set_b(ref l_all_s))
				{
					goto L26;
				}
				z_n.space_cut_v(ref l_all_s);
				if (2>l_all_s.Length || '%'!=l_all_s[0])
				{
					goto L26;
				}
				z_n.set_name_data_b(z_n.sw_a,l_all_s.Substring(1),"+");
				goto L17;
			}
			// Commands below need a program kind; earlier lines are skipped.
			if (string.Empty == program_s)
			{
				goto L17;
			}
			switch (cmd_s)
			{
					//data
			case "WORK":
				// WORK builds an entry kept only in work_a: section_data_n is not changed and
				// sw_data is restored at the end of L10, so following section lines still fill the
				// last DATA or SET.
				sw_data_save=sw_data;
				sw_data=SW_WORK;
				work_a.Add(
					w_data_n=new data_l(z_n));
				goto L10;
			// CHECK1 and CHECK2 replace the section's text on first use after a DATA or SET
			// definition (flags x and y) and extend it afterwards. Each clears the other, so a
			// section holds only one. In OUTPUT programs they apply only to SET sections.
			case "CHECK1":
				if (sw_data != SW_DATA && sw_data != SW_SET && sw_data != SW_WORK)
				{
					z_n.err_s = "Not after DATA= or SET=";
						goto L26;
				}
				if (0==x)
				{
					x=1;
					section_data_n.check1_s=string.Empty;
				}
				if ("OUTPUT" != program_s || sw_data == SW_SET)
				{
					section_data_n.check1_s+= z_n.prog_s.Substring(z_n.prog);
					section_data_n.check2_s=string.Empty;
				}
				goto L17;
			case "CHECK2":
				if (!z_n.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
				{
					z_n.err_s = "Not after DATA= or SET=";
						goto L26;
				}
				if (0==y)
				{
					y=1;
					section_data_n.check2_s=string.Empty;
				}
				if ("OUTPUT" != program_s || sw_data == SW_SET)
				{
					// Pieces are joined with one space unless the new piece starts with ',': "A"
					// then "B" gives "A B", while "A" then ",B" gives "A,B".
					section_data_n.check2_s += (!z_n.prog_s.Substring(z_n.prog).StartsWith(",")
						&& string.Empty!=section_data_n.check2_s ? " " : string.Empty)
						+z_n.prog_s.Substring(z_n.prog);
					section_data_n.check1_s = string.Empty;
				}
				goto L17;
			case "CLICK":
				if (!z_n.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
				{
					z_n.err_s = "Not after DATA= or SET=";
						goto L26;
				}
				// CLICK text accumulates with no separator.
				section_data_n.click_s += z_n.prog_s.Substring(z_n.prog);
				goto L17;
			case "DATA":
				// DATA and SET make a new entry the target of both later section lines and the
				// definition parsed at L10.
				sw_data = SW_DATA;
				data_a.Add(
					w_data_n=
					(section_data_n=new data_l(z_n)));
				goto L10;
			case "INPUT":
				if (sw_data != SW_DATA && sw_data != SW_SET && sw_data != SW_WORK)
				{
					z_n.err_s = "Not after DATA= or SET=";
						goto L26;
				}
				section_data_n.input_s += z_n.prog_s.Substring(z_n.prog);
				goto L17;
			case "SET":
				sw_data = SW_SET;
				set_a.Add(
					w_data_n=
					(section_data_n=
					new data_l(z_n)));
				goto L10;
			case "SQL":
				if (z_n.program_c=='M')
				{
					z_n.err_s = "menu not use";
					goto L26;
				}
				// SQL text accumulates with newlines and selects the SQL section, so following "="
				// lines go into it as well.
				sql_s += z_n.prog_s.Substring(z_n.prog) + System.Environment.NewLine;
				sw_data     = SW_ETC;
				section_data_n =
					(data_l)etc_a[SQL];
				w_data_n    = section_data_n;
				goto L17;
			case "SQL_SELECT":
				if (z_n.program_c=='M')
				{
					z_n.err_s = "menu not use";
					goto L26;
				}
				sql_select_s +=
					(string.Empty!=sql_select_s ? System.Environment.NewLine : string.Empty)+
					z_n.prog_s.Substring(z_n.prog);
				goto L17;
			// CONTROL reads a comma list up to a tab; each keyword must be in CONTROL_SX and sets
			// its CONTROL_IX slot to 1. The four SQL target keywords also pass menu_check_b and
			// choose sel_s, or sel_test_s for the test target.
			case "CONTROL"://3
				z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
				z_n.prog_word_b(ref l_all_s,"\t");
				sx = l_all_s.ToUpper().Split(',');
				for (i=0; sx.Length>i; i++)
				{
					if (string.Empty == sx[i].Trim())
					{
						continue;
					}
					j = Array.IndexOf(CONTROL_SX,sx[i].Trim());
					if (-1 == j)
					{
						z_n.err_s = "CONTROL=\"" + sx[i].Trim() + "\" is not right";
						goto L26;
					}
					CONTROL_IX[j]=1;
					if (z_n.equal_b(j,C_SQL_DBO,C_SQL_OUT,C_SQL_LOGIN,C_SQL_TEST))
					{
						if (!z_n.menu_check_b("CONTROL=" + sx[i].Trim(),0))
						{
							goto L26;
						}
						if (j==C_SQL_DBO)
						{
							sel_s  = "DBO";
						}
						else if (j==C_SQL_OUT)
						{
							sel_s  = "OUT";
						}
						else if (j==C_SQL_LOGIN)
						{
							sel_s  = "LOGIN";
						}
						else if (j==C_SQL_TEST)
						{
							sel_test_s  = "TEST";
						}
					}
				}
				goto L17;
			case "MESSAGE":
				if (sw_data != SW_DATA && sw_data != SW_SET && sw_data != SW_WORK)
				{
					z_n.err_s = "Not after DATA=,SET=";
						goto L26;
				}
				// MESSAGE and TITLE likewise replace on first use after a definition (flags s and
				// t) and append afterwards; TITLE is passed through edit_b again after each piece.
				if (0==s)
				{
					s=1;
					section_data_n.message_s=string.Empty;
				}
				section_data_n.message_s+= z_n.prog_s.Substring(z_n.prog);
				goto L17;
			case "TITLE":
				if (sw_data != SW_DATA && sw_data != SW_SET && sw_data != SW_WORK)
				{
					z_n.err_s = "Not after DATA=,SET=";
						goto L26;
				}
				if (0==t)
				{
					t=1;
					section_data_n.title_s=string.Empty;
				}
				section_data_n.title_s+= z_n.prog_s.Substring(z_n.prog);
				z_n.edit_b(ref section_data_n.title_s,section_data_n.title_s);
				goto L17;
			case "SELECT":
				// SELECT accepts only DATA and SET sections and joins its pieces with newlines.
				if (!z_n.equal_b(sw_data,SW_DATA,SW_SET))
				{
					z_n.err_s = "Not after DATA=,SET=";
						goto L26;
				}
				section_data_n.select_s +=
					(string.Empty!=section_data_n.select_s ? System.Environment.NewLine : string.Empty)+
					z_n.prog_s.Substring(z_n.prog);
					goto L17;
			}
		}
		// Empty commands and those starting with a NUL character are ignored; any other word
		// aborts with COMMAND ERROR.
		if (string.Empty==cmd_s || (0 < cmd_s.Length && cmd_s[0]==0))
		{
			//rem ZERO data
			goto L17;
		}
		z_n.err_s = "COMMAND ERROR[" + cmd_s + "]";
		goto L26;
	// Definition syntax: {marks,alias,filler,color}name{length1,length2,type1,type2}, then
	// optional {check1}{check2}{message}{dictionary check}{dictionary table}{dictionary left} and
	// {{section1}}, then the title. The first group is optional, the length group is required, and
	// '{{' ends the single groups early.
	L10:
		if ("WORK" != cmd_s)
		{
			// DATA and SET reset the first-use flags of CHECK1, CHECK2, MESSAGE and TITLE; WORK
			// keeps them because the section target stays the same.
			x = y = s = t = 0;
		}
		z_n.edit_b(ref z_n.prog_s,z_n.prog_s);
		if (!z_n.prog_left_b("{"))
		{
			// Without a mark group sx holds one empty string, so no marks, alias, filler or colour
			// are set.
			sx = string.Empty.Split(',');
		}
		else
		{
			if (!z_n.prog_word_b(ref l_all_s,"}"))
			{
				goto L26;
			}
			if (!z_n.edit_b(ref l_all_s,l_all_s))
			{
				goto L26;
			}
			sx = l_all_s.Split(',');
		}
		// Each mark may appear once: K or * in mark1_c, O N / ! # in mark2_c (O also applies
		// colour "L"), a comparison in mark3_s, G in mark4_s and one digit 1-9 in mark5. '=' may
		// follow nothing, '<' or '>', and '>' may follow nothing or '<', so mark3_s is =, <, >,
		// <=, >=, <> or a single L I E A C D. "K<=" gives 'K' and "<="; "KK" or "X" ends at L24.
		l_all_s = sx[0].Trim().ToUpper();
		if (0 < sx.Length && string.Empty!=sx[0].Trim())
		{
			i = 0;
			for (; l_all_s.Length>i; i++)
			{
				if (z_n.equal_b(l_all_s[i],'K','*'))
				{
					if (w_data_n.mark1_c == ' ')
					{
						w_data_n.mark1_c = l_all_s[i];
					}
					else
					{
						goto L24;
					}
				}
				else if (z_n.equal_b(l_all_s[i],'O','N','/','!','#'))
				{
					if (w_data_n.mark2_c == ' ')
					{
						w_data_n.mark2_c = l_all_s[i];
						if (l_all_s[i]=='O')
						{
							w_data_n.org_color_v("L",z_n);
						}
					}
					else
					{
						goto L24;
					}
				}
				else if (l_all_s[i]=='=')
				{
					if (z_n.equal_b(w_data_n.mark3_s,string.Empty,"<",">"))
					{
						w_data_n.mark3_s += l_all_s[i];
					}
					else
					{
						goto L24;
					}
				}
				//< small,> big,=equal,<[blank],<>small/big,<=small/equal,>=big/equal
				else if (l_all_s[i]=='>')
				{
					//'[blank],another
					if (z_n.equal_b(w_data_n.mark3_s,string.Empty,"<"))
					{
						w_data_n.mark3_s += l_all_s[i];
					}
					else
					{
						goto L24;
					}
				}
				else if (z_n.equal_b(l_all_s[i],'<','L','I','E','A','C','D'))
				{
					if (string.Empty == w_data_n.mark3_s)
					{
						w_data_n.mark3_s += l_all_s[i];
					}
					else
					{
						goto L24;
					}
				}
				else if (l_all_s[i]=='G')
				{
					if (string.Empty == w_data_n.mark4_s)
					{
						w_data_n.mark4_s += l_all_s[i];
					}
					else
					{
						goto L24;
					}
				}
				else if ('1'<=l_all_s[i] && '9'>=l_all_s[i])
				{
					if (w_data_n.mark5 == 0)
					{
						w_data_n.mark5 = Convert.ToInt32(string.Empty+l_all_s[i]);
					}
					else
					{
						goto L24;
					}
				}
				else
				{
					goto L24;
				}
			}
		}
		// The last DATA that is a key without mark C, or that is marked A or D, sets order_count.
		if (SW_DATA == sw_data)
		{
			if ((w_data_n.mark1_c == 'K' && "C" != w_data_n.mark3_s) || z_n.equal_b(w_data_n.mark3_s,"A","D"))
			{
				order_count = data_a.Count-1;
			}
		}
		if (1 < sx.Length && string.Empty != sx[1].Trim())
		{
			w_data_n.alias_s = sx[1].Trim();
		}
		if (2 < sx.Length && string.Empty != sx[2].Trim())
		{
			// The filler must pass to_int_b with '+'; it adds columns after a SET field.
			if (!z_n.to_int_b(ref w_data_n.filler, sx[2].Trim(),'+'))
				goto L25;
		}
		if (3 < sx.Length && string.Empty != sx[3].Trim())
		{
			w_data_n.org_color_v(sx[3].Trim(), z_n);
		}
		// The name runs to the next '{' or, without one, to the end of the line.
		if (!z_n.prog_word_b(ref l_all_s,"{") && z_n.prog_s.Length > z_n.prog)
		{
			l_all_s = z_n.prog_s.Substring(z_n.prog);
			z_n.prog = z_n.prog_s.Length;
		}
		l_all_s = l_all_s.ToUpper();
		// Names with these leading characters are refused.
		if (l_all_s.StartsWith("_") || l_all_s.StartsWith("#")
			 || l_all_s.StartsWith("&") || l_all_s.StartsWith("@")
			 || l_all_s.StartsWith("!") || l_all_s.StartsWith("^"))
		{
			z_n.err_s = "Data name \""+l_all_s+"\" is not right(_,#,&,@,!,^...)";
			goto L26;
		}
		//dollar
		if (l_all_s.StartsWith("$"))
		{
			// '$name' copies a stored value through old_data_b and adds "SET{name=$name};" to the
			// BEGIN section. It is allowed for SET and WORK, and for DATA only in NOT programs;
			// otherwise, or when the lookup fails, parsing ends at L21.
			l_all_s = l_all_s.Substring(1).Trim();
			if ("NOT" == program_s && "DATA"==cmd_s || "DATA"!=cmd_s)
			{
				if (!old_data_b(ref w_dummy_n,ref w_data_n.data_s,ref old_mark_c,l_all_s))
				{
					goto L21;
				}
				((data_l)etc_a[BEGIN]).section1_s += "SET{"+l_all_s+"=$"+l_all_s+"};";
			}
			else
			{
				goto L21;
			}
		}
		// A name already known to find_name_b aborts, with its place reported from w_data_dummy_s.
		if (find_name_b(ref w_data_dummy_n,ref w_data_dummy_s,l_all_s))
		{
			z_n.err_s = "Same data name[" + l_all_s + "]" + w_data_dummy_s;
			goto L26;
		}
		w_data_n.name_s = l_all_s;
		l_split_s       = z_n.dot_string_s(w_data_n.name_s);
		// The default title is the dot_string_s form without the permission prefix: with
		// job_permission_s "AB01", "AB01_QTY" gives "QTY" and "AB01QTY" also gives "QTY". Names of
		// four characters or fewer keep their full text.
		if (l_split_s.Length>4 && l_split_s.StartsWith(job_permission_s))
		{
			j = l_split_s.IndexOf('_');
			if (-1==j)
			{
				j = 4;
			}
			else
			{
				j++;
			}
			w_data_n.title_s = l_split_s.Substring(j);
		}
		else
		{
			w_data_n.title_s = l_split_s;
		}
		if (!z_n.prog_word_b(ref l_all_s,"}"))
		{
			goto L26;
		}
		if (!z_n.edit_b(ref l_all_s,l_all_s))
		{
			goto L26;
		}
		// Entries starting with '$' are replaced in place by set_data_b before conversion.
		sx = l_all_s.Split(',');
		for (j=0; sx.Length>j; j++)
		{
			l_all_s = sx[j].Trim();
			if (string.Empty != l_all_s && '$' == l_all_s[0]) //dollar
			{
				if (!set_data_b(ref sx[j],ref set_mark_c,l_all_s))
				{
					goto L26;
				}
			}
		}
		// length1 and length2 must be plus numbers by to_int_b.
		if (0 < sx.Length && !z_n.to_int_b(ref w_data_n.length1,
			sx[0].Trim(),'+'))
		{
			goto L26;
		}
		if (1 < sx.Length && !z_n.to_int_b(ref w_data_n.length2,
			sx[1].Trim(),'+'))
		{
			goto L26;
		}
		// An empty type1 becomes a single space; a type of two or more characters may not contain
		// + - D F T or E, which are used only as one-character types.
		if (2 < sx.Length)
		{
			w_data_n.type1_s = (string.Empty!= sx[2].Trim()) ?
				sx[2].Trim() : " ";
			if (1 < w_data_n.type1_s.Length)
			{
				if (-1!=w_data_n.type1_s.IndexOf('+'))
				{
					goto L22;
				}
				if (-1!=w_data_n.type1_s.IndexOf('-'))
				{
					goto L22;
				}
				if (-1!=w_data_n.type1_s.IndexOf('D'))
				{
					goto L22;
				}
				if (-1!=w_data_n.type1_s.IndexOf('F'))
				{
					goto L22;
				}
				if (-1!=w_data_n.type1_s.IndexOf('T'))
				{
					goto L22;
				}
				if (-1!=w_data_n.type1_s.IndexOf('E'))
				{
					goto L22;
				}
			}
		}
		// type2 accepts C, Z or E for the '+' and '-' types and I, L, K, X or * for every other
		// type; anything else ends at L23.
		if (3 < sx.Length)
		{
			l_all_s = sx[3].Trim();
			if (string.Empty!=l_all_s)
			{
				if (z_n.equal_b(w_data_n.type1_s,"+","-"))
				{
					if (z_n.equal_b(l_all_s,"C","Z","E"))
					{
						w_data_n.type2_c = l_all_s[0];
					}
					else
					{
						goto L23;
					}
				}
				//type2_c   + - hozen
				else if (z_n.equal_b(l_all_s,"I","L","K","X","*"))
				{
					w_data_n.type2_c = l_all_s[0];
				}
				else
				{
					goto L23;
				}
			}
		}
		//length
		w_data_n.length1 += w_data_n.mark5;
		// length1 has grown by the mark digit; length0, the display width, starts from it and is
		// capped at 80 unless mark2_c is 'N'. A width of 0 is left for the SET or FORM layout to
		// fill.
		w_data_n.length0  = w_data_n.length1;
		if (w_data_n.length0 != 0)
		{
			if (w_data_n.mark2_c != 'N' && (80 < w_data_n.length1))
			{
				w_data_n.length0 = 80;
			}
			// '+' adds one column and falls into the '-' rules: one more when length2 > 0,
			// (length1-1-length2)/3 more unless type2 is C or E, and one more when length1 equals
			// length2. For '+', length1 7, length2 2, type2 Z: 7+1+1+(7-1-2)/3 = 10.
			switch (w_data_n.type1_s[0])
			{
			case '-':
				goto L11;
			case '+':
				w_data_n.length0++;
			L11:
				//-
				if (0 < w_data_n.length2)
				{
					w_data_n.length0 += 1;
				}
				if (!z_n.equal_b(w_data_n.type2_c,'C','E'))
				{
					w_data_n.length0 += (
						w_data_n.length1-1-w_data_n.length2)/3;
				}
				if (w_data_n.length1==w_data_n.length2)
				{
					w_data_n.length0 += 1;
				}
				break;
			case 'D':
				// Type D widens 8 or 9 to 10.
				if (7<w_data_n.length0 && 10>w_data_n.length0)
				{
					w_data_n.length0 = 10;
				}
				break;
			case 'E':
			case 'T':
				// Types E and T widen 8-9 to 10, 12-13 to 16, 14-16 to 19 and 17-22 to 23; other
				// widths stay.
				if (7<w_data_n.length0 && 10>w_data_n.length0)
				{
					w_data_n.length0 = 10;
				}
				if (11<w_data_n.length0 && 14>w_data_n.length0)
				{
					w_data_n.length0 = 16;
				}
				else if (13<w_data_n.length0 && 17>w_data_n.length0)
				{
					w_data_n.length0 = 19;
				}
				else if (16<w_data_n.length0 && 23>w_data_n.length0)
				{
					w_data_n.length0 = 23;
				}
				break;
			}
		}
		//start
		if (z_n.prog_left_b("{"))
		{
			// Each single-brace group fills the next of check1, check2, message, dictionary check,
			// dictionary table and dictionary left. A second '{' right after the first jumps to
			// L14 with the cursor past both; otherwise the cursor goes back to just after the
			// first brace.
			j = z_n.prog;
			if (z_n.prog_left_b("{"))
			{
				goto L14;
			}
			z_n.prog = j;
			if (!z_n.prog_word_b(ref l_all_s,"}"))
			{
				goto L26;
			}
			w_data_n.check1_s = l_all_s;
		}
		//end
		if (z_n.prog_left_b("{"))
		{
			j = z_n.prog;
			if (z_n.prog_left_b("{"))
			{
				goto L14;
			}
			z_n.prog = j;
			if (!z_n.prog_word_b(ref l_all_s,"}"))
			{
				goto L26;
			}
			w_data_n.check2_s = l_all_s;
		}
		if (z_n.prog_left_b("{"))
		{
			j = z_n.prog;
			if (z_n.prog_left_b("{"))
			{
				goto L14;
			}
			z_n.prog = j;
			if (!z_n.prog_word_b(ref l_all_s,"}"))
			{
				goto L26;
			}
			w_data_n.message_s = l_all_s;
		}
		if (z_n.prog_left_b("{"))
		{
			j = z_n.prog;
			if (z_n.prog_left_b("{"))
			{
				goto L14;
			}
			z_n.prog = j;
			if (!z_n.prog_word_b(ref l_all_s,"}"))
			{
				goto L26;
			}
			w_data_n.dictionary_check_s = l_all_s;
		}
		if (z_n.prog_left_b("{"))
		{
			j = z_n.prog;
			if (z_n.prog_left_b("{"))
			{
				goto L14;
			}
			z_n.prog = j;
			if (!z_n.prog_word_b(ref l_all_s,"}"))
			{
				goto L26;
			}
			w_data_n.dictionary_table_s = l_all_s;
		}
		if (z_n.prog_left_b("{"))
		{
			j = z_n.prog;
			if (z_n.prog_left_b("{"))
			{
				goto L14;
			}
			z_n.prog = j;
			if (!z_n.prog_word_b(ref l_all_s,"}"))
			{
				goto L26;
			}
			w_data_n.dictionary_left_s = l_all_s;
		}
		// After all six groups a remaining '{{' still opens section1; any other text is the title.
		j = z_n.prog;
		if (z_n.prog_left_b("{"))
		{
			if (z_n.prog_left_b("{"))
			{
				goto L14;
			}
		}
		z_n.prog = j;
		goto L16;
	// section1 runs to the first '}}': each pass reads up to a '}' and repeats until another '}'
	// follows. For "{{A{b}C}}X" the passes stop after "A{b}" and "C}", section1 becomes "A{b}C"
	// and "X" remains for the title.
	L14:
		j = z_n.prog;
	L15:
		if (!z_n.prog_word_b(ref l_all_s,"}"))
		{
			goto L26;
		}
		i = z_n.prog;
		if (!z_n.prog_left_b("}"))
		{
			goto L15;

		}
		w_data_n.section1_s = z_n.prog_s.Substring(j,i-j-1).Trim();
	// Text left on the line overrides the title derived from the name.
	L16:
		if (z_n.prog_s.Length>z_n.prog)
		{
			w_data_n.title_s = z_n.prog_s.Substring(z_n.prog);
		}
		// Names starting with Z_ default to mark '*' and, without another mark2, to 'O'.
		if (w_data_n.mark1_c == ' ')
		{
			if (l_split_s.StartsWith("Z_"))
			{
				w_data_n.mark1_c = '*';
				if (w_data_n.mark2_c == ' ')
				{
					w_data_n.mark2_c = 'O';
				}
			}
		}
		// Key fields outside WORK are joined into program_name_key_s with commas; data_key_cnt
		// keeps the index of the last DATA key.
		if (w_data_n.mark1_c == 'K' && "WORK"!=cmd_s)
		{
			if ("DATA"==cmd_s)
			{
				data_key_cnt=data_a.Count-1;
			}
			program_name_key_s+=program_name_key_sep_s+l_split_s;
			program_name_key_sep_s = ",";
		}
		else if (w_data_n.mark1_c == ' ' && "DATA"==cmd_s)
		{
			// Plain DATA names are joined into program_name_data_s, and a CONTROL_IX[C_3] value of
			// 2 is cleared once any exists.
			program_name_data_s = program_name_data_s + program_name_data_sep_s + l_split_s;
			program_name_data_sep_s = ",";
			if (CONTROL_IX[C_3] == 2)
			{
				CONTROL_IX[C_3] = 0;
			}
		}
		// Every DATA name, key or not, goes into data_name_all_s.
		if ("DATA"==cmd_s)
		{
			data_name_all_s = data_name_all_s + data_name_all_sep_s+ w_data_n.name_s;
			data_name_all_sep_s = ",";
		}
		// Blank, '/', '!' and '#' marks count as input fields; the last DATA and SET with such a
		// mark are remembered, and after parsing a still blank one becomes '/' or '#'.
		if (z_n.equal_b(w_data_n.mark2_c,' ','/','!','#'))
		{
			if ("DATA"==cmd_s)
			{
				data_input_end_cnt=data_a.Count-1;
			}
			else if ("SET"==cmd_s)
			{
				set_input_end_cnt=set_a.Count-1;
			}
		}

		// z_n.alias_s fills four flags and the alias text in z_n.x_s, which decide below which
		// check texts survive; i becomes 9 when section1 and every check text must be cleared.
		i = 0;
		alias1_i = alias2_i = alias3_i = alias4_i = 0;
		z_n.x_s = z_n.alias_s(ref alias1_i,ref alias2_i,ref alias3_i,ref alias4_i,w_data_n);
		name_s = string.Empty;
		table_name_s = string.Empty;
		alias_name_s = string.Empty;
		char alias_new_c = ' ';
		// For SECTION1, SECTION2 and LISTBOX checks, a dictionary table equal to the program
		// table, or alias4_i 0, drops section1 and later the check texts. Otherwise '&alias.TABLE'
		// must resolve to the same table name, and under alias1_i, alias3_i or mark O/N the
		// section is trimmed.
		if (z_n.equal_b(w_data_n.dictionary_check_s,"SECTION1","SECTION2") ||
		    w_data_n.dictionary_check_s.StartsWith("LISTBOX"))
		{
			z_n.edit_b(ref name_s,w_data_n.dictionary_table_s);
			z_n.edit_b(ref table_name_s,table_s);
			if (name_s == table_name_s || alias4_i == 0)
			{
				i = 9;
				w_data_n.section1_s = string.Empty;
			}
			else if (set_data_b(ref alias_name_s,ref alias_new_c, ("&"+z_n.x_s+".TABLE")))
			{
				z_n.edit_b(ref table_name_s,alias_name_s);
				if (name_s != table_name_s)
				{
					z_n.err_s = "(&" + z_n.x_s + ")!='" + z_n.dot_string_s(name_s) + "' Table name is not equal";
					goto L26;
				}
				if (0!=alias3_i ||
				    0!=alias1_i ||
				    z_n.equal_b(w_data_n.mark2_c,'O','N'))
				{
					if (w_data_n.dictionary_check_s.StartsWith("LISTBOX") ||
					    z_n.equal_b(w_data_n.mark2_c,'O','N'))
					{
						w_data_n.section1_s = string.Empty;
					}
					else if ("SECTION2"==w_data_n.dictionary_check_s && w_data_n.section1_s.StartsWith("SQL_SET{"))
					{
						// A SECTION2 text of the form SQL_SET{...} keeps its frame but loses the
						// contents: "SQL_SET{A=1}X" becomes "SQL_SET{}X". The '}' must be at index
						// 8 or later.
						if (7 < (pos1_i = w_data_n.section1_s.IndexOf('}')))
						{
							w_data_n.section1_s = w_data_n.section1_s.Substring(0,8)+
							                      w_data_n.section1_s.Substring(pos1_i);
						}
					}
				}
			}
		}
		else
		{
			//insert record is not check
			if (w_data_n.check2_s.ToUpper().Trim().StartsWith("SELECT "))
			{
				// Outside these checks a check2 starting with "SELECT " is dropped, and a nonzero
				// alias2_i drops check1, check2 and section1.
				w_data_n.check2_s=string.Empty;
			}
			if (0!=alias2_i)
			{
				w_data_n.check2_s = w_data_n.check1_s = w_data_n.section1_s = string.Empty;
			}
		}
		//not WHERE
		if (9==i)
		{
			w_data_n.section1_s = w_data_n.check2_s = w_data_n.check1_s = string.Empty;
		}
		// WORK hands sw_data back so the surrounding section stays active.
		if ("WORK" == cmd_s)
		{
				sw_data = sw_data_save;
		}
	// Advance to the next line, then return from every COPY whose end is reached; when a COPY is
	// the last line of a copied block, its return point equals the outer end and both are popped
	// in one pass.
	L17:
		program_cnt += 3;
		while (copy_end_a.Count>0 && (int)copy_end_a[copy_end_a.Count-1]==program_cnt)
		{
			program_cnt = (int)copy_save_a[copy_save_a.Count-1];
			copy_end_a.RemoveAt(copy_end_a.Count-1);
			copy_save_a.RemoveAt(copy_save_a.Count-1);
		}
		goto L0;
	// L18, L19 and L20 restart REPEAT, REPEAT0 and REPEAT2 with the next counter value at the line
	// after the opening line.
	L18:
		repeat_cnt++;
		program_cnt = repeat_start;
		goto L0;
	L19:
		repeat0_cnt++;
		program_cnt = repeat0_start;
		goto L0;
	L20:
		repeat2_cnt++;
		program_cnt = repeat2_start;
		goto L0;
	// L21 to L25 set the message for their case; L25 falls straight into L26.
	L21:
		z_n.err_s = "name[" + l_all_s + "] error";
		goto L26;
	L22:
		z_n.err_s = "type1[" + sx[2].Trim() + "] error";
		goto L26;
	L23:
		z_n.err_s = "type2[" + sx[3].Trim() + "] error";
		goto L26;
	L24:
		z_n.err_s = "mark["+sx[0][i]+"] error";
		goto L26;
	L25:
		z_n.err_s = "filler[" + sx[1].Trim()+ "] not numeric or < 1";

	// Common failure exit. err2_s names the program from start_cmd_s and the sequence padded to
	// six digits, so sequence "12" shows as [000012]. A start command that is not a number counts
	// as 9, and an index past program_name_a, as for copied @name lines, shows as copy=@....
	L26:
		if (string.Empty==start_cmd_s)
		{
			z_n.err2_s = string.Empty;
		}
		else
		{
			try
			{
				i = Convert.ToInt32(start_cmd_s);
			}
			catch (Exception)
			{
				i = 9;
			}
			z_n.err2_s = (z_n.program_name_a.Count<=i ?
				"copy=@..." : (string)z_n.program_name_a[i]) +
				" [" +seq_s.PadLeft(6,'0') + "] "+ z_n.prog_s;
		}
		z_n.err3_s = string.Empty;
		z_n.sw_err = z_n.SW_ABORT;
		return false;
	// End of script: loops still running are continued first, REPEAT2 before REPEAT before
	// REPEAT0, so a loop needs no closing line at the end of the script.
	L27:
		//to end ITEM_DATA
		if (repeat2_cnt<repeat2_max)
		{
			goto L20;
		}
		if (repeat_cnt<repeat_max)
		{
			goto L18;
		}
		if (repeat0_cnt<repeat0_max)
		{
			goto L19;
		}

		// When the script ran out before reaching the PROGRAM block the list asked for,
		// z_n.sw_program gets the last list index and true is returned without building a screen.
		if (program_no<z_n.program_list_n.a.Count)
		{
			z_n.sw_program = z_n.program_list_n.a.Count-1;
			return true;
		}

		// set data
		for (i=1; set_a.Count>i; i++)
		{
			w_data_n = (data_l)set_a[i];
			// sw_set_key_input_b is set when any key SET field is not marked O.
			if ( w_data_n.mark1_c == 'K' && w_data_n.mark2_c != 'O')
			{
				sw_set_key_input_b=
					true;
			}
			// The title gets '+' for keys and '*' otherwise, then '#' for input marks or '=' for
			// the rest; 'N' fields get no place and default to width 80. The first input field's
			// index is kept in set_input_start.
			if (w_data_n.mark1_c=='K')
			{
				type1_s="+";
			}
			else
			{
				type1_s="*";
			}
			if (z_n.equal_b(w_data_n.mark2_c,' ','!','/','#'))
			{
				//next time required
				sw_set_input_b = true;
				type2_c = '#';
				if (set_start==0)
				{
					set_input_start=i;
				}
				set_start = 1;
			}
			else
			{
				if (w_data_n.mark2_c == 'N')
				{
					if (w_data_n.length0==0)
					{
						w_data_n.length0=80;
					}
					continue;
				}
				type2_c = '=';
			}
			z_n.edit_b(ref w_data_n.title_s,w_data_n.title_s);
			end_cmd_s=w_data_n.title_s+type1_s+type2_c; //title
			z = z_n.form_length(end_cmd_s);
			// Numeric types default type2 to Z and map C to E.
			if (z_n.equal_b(w_data_n.type1_s,"+","-"))
			{
				if (w_data_n.type2_c==' ')
				{
					w_data_n.type2_c='Z';
				}
				else if (w_data_n.type2_c=='C')
				{
					w_data_n.type2_c='E';
				}
			}
			// A field with no width takes the rest of the 80-column line, or 79 minus the title
			// width when that would be less than 1.
			if (w_data_n.length0==0)
			{
				l_trim=80-(v+z);
				if (1>l_trim)
				{
					l_trim=79-z;
				}
				w_data_n.length0 =l_trim;
				w_data_n.length1 =l_trim;
			}
			if (click_set_top==-1)
			{
				click_set_top = w;
			}
			// Wrap before the title when title and field do not fit in 80 columns; when title plus
			// field reach 81 the field is left out of this test, and the field then wraps after
			// the title.
			if (80 < v + z + (81 <= z+w_data_n.length0 ? 0 : w_data_n.length0))
			{
				w++;
				v=1;
			}
			display_v(end_cmd_s,w,v,z,'N'); //set title
			v+=z;
			if (80 < v + w_data_n.length0)
			{
				w++;
				v=1;
			}
			if (13<w)
			{
				z_n.err_s = "[set=]Display 10 Line over";
				goto L26;
			}
			w_data_n.line   = w;
			// A field that starts a line is at column 1; otherwise one column is left after the
			// title.
			w_data_n.column = (v==1 ? 0 : 1)+v;
			v+=w_data_n.length0;
			v+=1+w_data_n.filler; //next position
			click_set_bottom = w;
		}
		if (click_set_top ==-1)
		{
			click_set_bottom = click_set_top = 2;
		}
		//ENTER/PF KEY button
		if (-1!=data_input_end_cnt &&
		    ((data_l)data_a[data_input_end_cnt]).mark2_c==' ')
		{
			((data_l)data_a[data_input_end_cnt]).mark2_c='/';
		}
		// The last input DATA and SET fields with a still blank mark2 get '/' and '#'.
		if (-1!=set_input_end_cnt &&
		    ((data_l)set_a[set_input_end_cnt]).mark2_c==' ')
		{
			((data_l)set_a[set_input_end_cnt]).mark2_c='#';
		}

		// form data
		bool l_first_b=true;
		// l_check is the left margin for the first line with a field: 13 for INPUT and 2 for
		// OUTPUT with CONTROL_IX[C_0] set.
		int l_check = 0;
		if ("INPUT" == program_s)
		{
			l_check = 13;
		}
		else if ("OUTPUT" == program_s && CONTROL_IX[C_0]==1)
		{
			l_check = 2;
		}
		for (l_y=0,pos2_i=0,l_trim=0; l_y<form_a.Count; l_y++)
		{
			l_x_uni = 1;
			// Tabs become spaces, then each run of '@' is replaced by a tab and a character whose
			// code is the run length, so "No @@@@" becomes "No " plus a tab and char 4.
			l_data_s = ((string)form_a[l_y]).Replace('\t',' ');
			str  = string.Empty;
			l_x  = l_tmp=0;
			for (l_x=0; l_x<l_data_s.Length; l_x=pos2_i)
			{
				if ((l_tmp = l_data_s.IndexOf('@',l_x))==-1)
				{
					str += l_data_s.Substring(l_x);
					break;
				}
				pos2_i = l_tmp;
				for (; pos2_i<l_data_s.Length; pos2_i++)
				{
					if (l_data_s[pos2_i]!='@')
					{
						break;
					}
				}
				str += l_data_s.Substring(l_x,l_tmp-l_x) +
					'\t' + (char)(pos2_i-l_tmp);
			}

			z_n.edit_b(ref str, str);
			l_x=l_tmp=0;

			// Text between placeholders becomes literal form_data_a items and each placeholder is
			// bound to the next DATA field; l_x indexes the string while l_x_uni counts display
			// columns from 1.
			while (l_x<str.Length)
			{
				if ((l_tmp = str.IndexOf('\t',l_x))==-1)
				{
					l_tmp = str.Length;
				}
				else
				{
					// The first line with a placeholder becomes form_occurs_start when no FORM0
					// line set it.
					if (form_occurs_start==-1) //formdata start
					{
						form_occurs_start = l_y; 
					}
					if (l_first_b)
					{
						l_first_b=false;
						// On that line data_a[0] takes the line number, and the text is indented
						// so its first nonblank character reaches the margin: with l_check 13 and
						// the first character at index 4, nine spaces are added and l_tmp moves
						// with them. The margin is used only once.
						if(0<l_check)
						{
							((data_l)data_a[0]).line = l_y;
							for (int l_xx=0; l_xx<str.Length; l_xx++)
							{
								if (str[l_xx]==' ')
								{
									continue;
								}
								if (l_xx < l_check)
								{
									l_xx = l_check - l_xx; //add number
									str = string.Empty.PadRight(l_xx,' ')+str; //add space header
									l_tmp += l_xx;
								}
								break;
							}
							l_check = 0;
						}
					}
				}
				while (str.Length > l_x && ' '==str[l_x])
				{
					l_x++;
					l_x_uni++; //line position
				}

				if (l_x<l_tmp)
				{
					data_l new_n = new data_l(z_n);
					new_n.data_s = str.Substring(l_x,l_tmp-l_x);
					new_n.line   = l_y;
					new_n.column = l_x_uni;
					// One more column is counted when the literal text runs right up to the
					// placeholder.
					if (0 < l_tmp && str[l_tmp-1] != ' ')
						l_x_uni++;
					l_x_uni += z_n.form_length(new_n.data_s);
					// Literal width is measured after trailing blanks are cut; empty items are not
					// kept.
					new_n.data_s = new_n.data_s.TrimEnd();
					new_n.length0 = z_n.form_length(new_n.data_s);
					new_n.length1 = z_n.form_length(new_n.data_s);
					new_n.org_color_v("N", z_n);
					if (0 < new_n.length0)
					{
						form_data_a.Add(new_n);
					}
					// form_width_v widens the form whenever a line passes form_x_max.
					if (form_x_max < l_x_uni)
					{
						form_width_v(l_x_uni);
					}
				}
				if (l_tmp==str.Length) //no @
				{
					break;
				}
				// l_trim walks data_a from 1, skipping 'N' fields; once all are bound the rest of
				// the line is dropped.
				l_trim++;
				for (; l_trim<data_a.Count && ((data_l)data_a[l_trim]).mark2_c == 'N'; l_trim++)
				{
				}
				if (l_trim >= data_a.Count)
				{
					break;
				}
				// A line or column already given by the definition keeps its value.
				if (((data_l)data_a[l_trim]).line==0)
				{
					((data_l)data_a[l_trim]).line=l_y;
				}
				if (((data_l)data_a[l_trim]).column==0)
				{
					((data_l)data_a[l_trim]).column=l_x_uni;
				}
				// w is the '@' run length stored after the tab.
				w = str[l_tmp+1];
				// A field with no width takes the run length; for '+' or '-' types length1 then
				// loses x columns: one for '-', one when length2 > 0 and (length1-x-length2)/4
				// more unless type2 is C or E. For '-', run 10, length2 2, type2 Z: x =
				// 1+1+(10-2-2)/4 = 3, so length1 is 7.
				if (((data_l)data_a[l_trim]).length0==0)
				{
					((data_l)data_a[l_trim]).length0=w;
					((data_l)data_a[l_trim]).length1=((data_l)data_a[l_trim]).length0;
					if (z_n.equal_b(((data_l)data_a[l_trim]).type1_s[0],'+','-'))
					{
						x=0;
						if (((data_l)data_a[l_trim]).type1_s[0]=='-')
						{
							x++;
						}
						if (0<((data_l)data_a[l_trim]).length2)
						{
							x++;
						}
						if (!z_n.equal_b(((data_l)data_a[l_trim]).type2_c,'C','E'))
						{
							x += (
								((data_l)data_a[l_trim]).length1-x-((data_l)data_a[l_trim]).length2)/4;
						}
						((data_l)data_a[l_trim]).length1=((data_l)data_a[l_trim]).length1-x;
					}
				}
				// l_x skips the tab and the length character.
				l_x = l_tmp+2;
				l_x_uni+=((data_l)data_a[l_trim]).length0;
				// A longer run adds its extra columns; a field wider than its run consumes up to
				// that many following spaces, and one column is added when text follows directly.
				if (w > ((data_l)data_a[l_trim]).length0)
				{
					l_x_uni += w - ((data_l)data_a[l_trim]).length0;
				}
				else
				{
					pos2_i = ((data_l)data_a[l_trim]).length0-w;//space length
					for (; 0<pos2_i && l_x<str.Length; pos2_i--,l_x++)
					{
						if (str[l_x]!=' ')
						{
							break;
						}
					}
					if (l_x<str.Length && str[l_x]!=' ')
					{
						l_x_uni++; //space next data
					}
				}
				if (form_x_max<l_x_uni)
				{
					form_width_v(l_x_uni);
				}
			}
		}

		//"00" add
		if (form_a.Count!=0)
		{
			// DATA fields not bound to a placeholder each get an empty form line of their own
			// below the last; the first of them gets column l_check+1 when no placeholder used the
			// margin, and later ones column 1.
			l_trim++;
			for (; l_trim<data_a.Count; l_trim++)
			{
				if (((data_l)data_a[l_trim]).mark2_c != 'N')
				{
					if (l_first_b)
					{
						l_first_b=false;
						((data_l)data_a[0]).line = l_y;
						if (form_occurs_start==-1) //displaydata start
						{
							form_occurs_start = l_y; 
						}
					}
					if (((data_l)data_a[l_trim]).line==0)
					{
						((data_l)data_a[l_trim]).line = l_y;
					}
					if (((data_l)data_a[l_trim]).column==0)
					{
						((data_l)data_a[l_trim]).column = l_check + 1;
					}
					l_check = 0;
					form_a.Add(string.Empty);
					l_y++;
				}
			}
		}
		// Without FORM lines format_l.format builds the layout; menu and NOT programs draw the
		// form once, and every other program uses the repeating list layout.
		if (form_a.Count==0)
		{
			format_l.format(z_n);
		}
		else if(z_n.program_c=='M' || "NOT"==program_s)
		{
			scroll_y_line_top = 4;
			for (l_y =0; form_data_a.Count>l_y; l_y++)
			{
				display_v(1, (data_l)form_data_a[l_y], line_offset + line_start - 1, column_offset);
			}
			line_max = line_start + form_a.Count - 1;
			if (line_max>form_y_max)
			{
				form_high_v(line_max);
			}
			else if (CONTROL_IX[C_HIGH]==0)
			{
				form_y_max = line_max;
				sw_resize_b = true;
			}
			for (l_tmp=data_start; data_a.Count>l_tmp; l_tmp++)
			{
				display_v(1,(data_l)data_a[l_tmp], line_offset + line_start - 1, column_offset);
			}
		}
		else
		{
			// List layout: lines before form_occurs_start are a header drawn once, and the lines
			// from it to the end are one record, repeated line_occurs times below the SET area.
			sw_y_scroll = 2;
			sw_resize_b = true;
			y_largechange = 1;
			y_maximum = 0;
			if (line_start==-1) //full control
			{
				line_offset = 1; //height
				line_start  = 3;
			}
			else
			{
				line_offset = form_a.Count-form_occurs_start;
				if (4 > click_set_bottom)
				{
					line_start = 5;
				}
				else
				{
					line_start = click_set_bottom+2;
				}

				click_data_top = line_start-1;
				if (0!=line_offset && "NOT"!=program_s)
				{
					line_occurs = (
					              (CONTROL_IX[C_HIGH]!=0 ? form_y_max : z_n.form_y_desktop)-
					                  click_data_top-1-form_occurs_start)/line_offset;
					if (line_default != 0 && line_occurs>line_default)
					{
						line_occurs = line_default;
					}
				}
				if (0<form_occurs_start)
				{
					form_display_v(0,form_occurs_start-1, line_start); //once display
				}
				if (line_occurs==0)
				{
					line_occurs=1; //too long
				}
				l_y=line_start;
				for (i=0; i<line_occurs; i++)
				{
					form_display_v(form_occurs_start,form_a.Count,l_y); //relative number
					l_y+=line_offset;
				}
				// Rows of '=' across z_n.X_MAX columns are painted at click_data_top and
				// click_data_bottom around the records.
				end_cmd_s = string.Empty.PadRight(z_n.X_MAX,'=');
				paint_list_n.add_v(end_cmd_s,click_data_top,1,
					z_n.X_MAX,
					z_n.font_s,z_n.Font_n,z_n.Brush_nx[z_n.BACKCOLOR],z_n);
				l_y += form_occurs_start; //line
				// form_y_max ends one line below the bottom separator, which sits
				// form_occurs_start lines past the last record block.
				form_y_max = l_y + 1; //last line add ---
				click_data_bottom = l_y;
				paint_list_n.add_v(end_cmd_s,click_data_bottom,1,
					z_n.X_MAX,
					z_n.font_s,z_n.Font_n,z_n.Brush_nx[z_n.BACKCOLOR],z_n);
				column_occurs = 1; //for large change
			}
		}

		// form_data_b(0) draws the data; a failure ends fetch_b with false.
		if (!form_data_b(0)) //all data
		{
			return false;
		}
		// Each placed SET field gets a blank painted box of its width in its own colour.
		for (i=1; set_a.Count>i; i++)
		{
			w_data_n = (data_l)set_a[i];
			if (w_data_n.mark2_c != 'N' && w_data_n.length0!=0)
			{
				paint_list_n.add_v(string.Empty,w_data_n.line,w_data_n.column,
					w_data_n.length0,
					w_data_n.font_s,w_data_n.Font_n,w_data_n.org_Brush_n,z_n);
			}
		}

		//sql start

		form_max = line_occurs * column_occurs;
		// form_max is the number of record slots. For INPUT, msg_a gets one -1 per slot and sql0_a
		// three empty strings per DATA field per slot, so 5 slots and 4 fields give 60 entries;
		// record_down_limit equals record_limit only when CONTROL_IX[C_2] and CONTROL_IX[C_MAX]
		// are both 0.
		record_limit = record_down_limit = 0;
		sql0_a.Clear(); //make new
		// data_a[0] becomes the one-column "_START" field, at column 12 for INPUT and column 1
		// otherwise.
		if ("INPUT" == program_s)
		{
			((data_l)data_a[0]).column=12;
			msg_a.Clear();
			record_limit = form_max;
			if (CONTROL_IX[C_2] == 0 && CONTROL_IX[C_MAX] == 0)
			{
				record_down_limit = record_limit;
			}
			for (l_y=0; form_max>l_y; l_y++)
			{
				msg_a.Add(-1);
				for (l_x=0; data_a.Count >l_x; l_x++)
				{
					sql0_a.Add(string.Empty);
					sql0_a.Add(string.Empty);
					sql0_a.Add(string.Empty);
				}
			}
		}
		else
		{
			((data_l)data_a[0]).column=1; //_start
		}
		((data_l)data_a[0]).length0     = 1;
		((data_l)data_a[0]).length1     = 1;
		((data_l)data_a[0]).title_s     = "_START";
		if (1 == sw_y_scroll)
		{
			sw_resize_b = true;
			scroll_y_line_top = 4;
			if (CONTROL_IX[C_HIGH]==0)
			{
				form_y_max = z_n.form_y_desktop;
			}
			form_max = y_largechange=form_y_max-scroll_y_line_top+1;
			y_maximum=line_max-scroll_y_line_top+1;
			y_maximum= ((y_maximum / y_largechange)+(y_maximum % y_largechange == 0 ? 0 : 1))
				* y_largechange-1;
			scroll_cnt_start = 0;
			scroll_cnt_max   = line_max - form_y_max;
		}

		// A resize requested by any layout path is applied once here.
		if (sw_resize_b)
		{
			z_n.sc_n.resize_v(1);
		}
		z_n.title_bar_v();

		//test
		if ("TEST"==z_n.test_s)
		{
			// The header shows a TEST banner with attribute 'R' or the person name with 'N' at
			// column 1, and the job or menu title at column 28; z_n.head_c keeps the attribute.
			display_v("****[ TEST ]****",1,1,16,'R');
			z_n.head_c = 'R';
		}
		else
		{
			display_v(z_n.person_name_s,1,1,16,'N'); //MENU
			z_n.head_c = 'N';
		}
		display_v(z_n.program_c!='M' ? "(" + z_n.job_name_s + ")" : "[" + z_n.title_s + "]",
			1,28,32,z_n.head_c);
		//security
		if ("X" != z_n.menu_security_s && z_n.program_c!='M' && z_n.program_c!='F' && 1==program_no)
		{
			// The password check applies to the first program of runs that are neither 'M' nor 'F'
			// unless menu security is "X"; a stored person security string counts only when
			// z_n.pass_date_s equals the first eight characters of z_n.datetime_s(DateTime.Now,0).
			if (string.Empty == z_n.pass_date_s || z_n.pass_date_s != z_n.datetime_s(DateTime.Now,0).Substring(0,8))
			{
				z_n.person_security_s = string.Empty;
			}
			// Security "A", no stored security string or a failed password_b(1) opens the person
			// and password prompt; password_b runs only when the first two tests pass.
			if ("A" != z_n.menu_security_s && string.Empty!=z_n.person_security_s && password_b(1))
			{
				//none
			}
			else
			{
				// The prompt clears the password, fills the person field with z_n.person_s, makes
				// the PERSON entry current and hands control to main_v; true is returned without
				// begin2_v.
				column = line = 0;
				display_v((string)z_n.lang_a[z_n.txt_person], 2, 4, z_n.txt_person_cnt, 'N');
				display_v((string)z_n.lang_a[z_n.txt_password], 2, 14 + z_n.txt_person_cnt, z_n.txt_password_cnt, 'N');
				now_a = z_n.security_a;
				now_kind_s = "PASSWORD";
				now_n = (data_l)z_n.security_a[PASSWORD];
				now_n.data_s = string.Empty;
				display_v(2);
				now_cnt = PERSON;
				now_n = (data_l)now_a[now_cnt];
				now_n.data_s = z_n.person_s;
				display_v(2);
				main_v(Keys.None, false, 0);
				return true;
			}
		}
		// Otherwise begin2_v continues with the program itself.
		begin2_v();
		//middle process
		return true;
	}
}
