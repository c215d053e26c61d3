/*
 * Reads the script in z.program_a, which holds triples of source index, sequence number and text,
 * and turns it into field definitions (data_a, set_a, work_a), section texts, table and join
 * settings and FORM lines. Each line first passes through counter substitution and conditional
 * prefixes, then is treated as a section keyword, a command or a field definition. COPY and NAME
 * blocks and three nested REPEAT loops move program_cnt around the same array. After the last
 * line, set fields are placed on the screen, FORM lines are bound to data fields and the list area
 * is sized. The title is then drawn, followed by either a password prompt or begin2.
 */
using System;
using System.Windows.Forms;
public partial class ic_program
{
	/// <summary>
	/// Returns false after a script or layout error, with z.err_s and z.err2_s filled and z.sw_err
	/// set to SW_ABORT. Returns true once the screen is built, or early when fewer PROGRAM=
	/// sections exist than z.program_list_o expects.
	/// </summary>
	public bool fetch() {
		string dot_name_s=string.Empty,key_mark_s=string.Empty,input_mark_s=string.Empty,set_title_s=string.Empty;
		char set_kind_c=' ',old_kind_c=' ';
		int cond_state=0;
		int data_ix=0,set_ix,pos=0,pos_end=0,title_len,set_column=1,set_line=4,check1_flag=0,check2_flag=0,title_flag=0,message_flag=0;
		sw_resize_b=false;
		sw_form=0;
		sw_caret_keep=0;
		// -1 means the first repeating FORM line is not yet known; FORM0 or the first @
		// placeholder fixes it.
		form_occurs_start=-1;
		// 1 skips the _START pseudo field data_a[0] when data fields are displayed; an INPUT
		// program changes it to 0.
		data_start=1;
		set_start=0;
		char[] sign_chars={'+','-'};
		string work_s=string.Empty,source_s=string.Empty,text_s=string.Empty;
		int ix=0,ix2=0;
		z.prog_save_s="";
		sw_data=SW_NON;
		sw_comment=0;
		column=0;
		line=begin_line;
		name_start=0;
		name2_start=0;
		repeat_start=0;
		repeat_max=0;
		repeat_cnt=0;
		repeat2_start=0;
		repeat2_max=0;
		repeat2_cnt=0;
		repeat0_start=0;
		repeat0_max=0;
		repeat0_cnt=0;
		program_cnt=0;
		set_input_start=0;
		keyboard_start_cnt=keyboard_cnt=-1;
		now_cnt=0;
		sw_program_next=0;
		data_key_cnt=data_input_end_cnt=set_input_end_cnt=-1;
		set_input_start=0;
		click_set_top=-1;
		click_set_bottom=-1;
		click_data_top=-1;
		click_data_bottom=-1;
		sw_x_scroll=0;
		line_start=4;
		line_occurs=0;
		line_offset=1;
		column_max=0;
		column_occurs=0;
		form_column_offset=0;
		column_offset=0;
		scroll_cnt_start=0;
		// int.MaxValue stands for no scroll top until a display branch assigns one.
		scroll_x_line_top=int.MaxValue;
		scroll_y_line_top=int.MaxValue;
		record_max=sw_y_scroll=0;
		record_start_cnt=record_cnt=1;
		sw_set_input_b=false;
		sw_set_key_input_b=false;
		page_now=0;
		page_max=0;
		line_now=1;
		form_y_max=line_max=z.Y_MAX;
		form_right_max=form_x_max=column_max=scroll_cnt_max=z.X_MAX;
		program_s=w_data_dummy_s=wmi_s=code39_s=digit11_s=jan_s=full_size_s=page_s="";
		z.sw_program=-1;
		// Menus and 'T' programs start with program_no 1 and program_s "NOT", so their commands
		// take effect without a PROGRAM= line. Other programs ignore most lines until their
		// PROGRAM= line sets program_s.
		if(z.equal(z.program_c,'M','T'))
		{
			program_no=1;
			program_s="NOT";
		}
		else
		{
			program_no=0;
		}
		// 'T' programs take their permissions from the menu and start collecting text in the BEGIN
		// section.
		if(z.program_c=='T')
		{
			job_permission_default_s=z.menu_permission_s;
			sql_permission_s=job_permission_s=job_permission_default_s;
			sw_data=SW_ETC;
			w_data_o=section_data_o=(ic_data)etc_a[BEGIN];
			program_s="NOT";
		}
	L0:
		cond_state=0;
		// The script ends only when no COPY frame is open and program_cnt has passed the last
		// triple. A pending join is flushed first, and source_s is emptied so L27 runs.
		if(copy_end_a.Count==0&&program_cnt>=z.program_a_max)
		{
			if(string.Empty!=join_cmd_s)
			{
				join_after();
			}
			z.prog_s=seq_s=string.Empty;
			source_s=string.Empty;
			goto L27;
		}
		// Each script line takes three slots: source index, sequence and text. Hence program_cnt
		// always moves in steps of 3.
		source_s=(string)z.program_a[program_cnt];
		seq_s=((string)z.program_a[program_cnt+1]).Trim();
		z.prog_s=((string)z.program_a[program_cnt+2]).Trim();
		// $$, $- and $+ take the REPEAT0 counter when it is running, otherwise the REPEAT2
		// counter. For example, with repeat0_cnt 3, "A$-" becomes "A2".
		if (repeat0_cnt != 0) {
			z.prog_s=z.prog_s.Replace ("$$", "" + repeat0_cnt).Replace ("$-", "" + (repeat0_cnt - 1)).Replace ("$+", "" + (repeat0_cnt + 1));
		} else if (repeat2_cnt != 0) {
			z.prog_s=z.prog_s.Replace ("$$", "" + repeat2_cnt).Replace ("$-", "" + (repeat2_cnt - 1)).Replace ("$+", "" + (repeat2_cnt + 1));
		}
		if (repeat_cnt != 0) {
			// ## uses the REPEAT counter. With repeat_cnt 5, "X#+" becomes "X6".
			z.prog_s=z.prog_s.Replace ("##", "" + repeat_cnt).Replace ("#-", "" + (repeat_cnt - 1)).Replace ("#+", "" + (repeat_cnt + 1));
		}
		z.prog_s=z.prog_s.Replace("~~",z.menu_permission_s);
		z.prog=0;
		// Consumes condition prefixes one after another. L1 is the matched path and L2 the
		// unmatched path, and a "|" after a test joins it to the next test as an OR. The loop ends
		// either by skipping the line (break) or by reaching text that is no prefix.
		for(;;)
		{
			// A line beginning with * is a comment and is skipped whole.
			if(z.prog_left("*"))
			{
				goto L17;
			}
			if(z.prog_left("COMMENT_BEGIN"))
			{
				sw_comment=1;
				goto L17;
			}
			if(z.prog_left("COMMENT_END"))
			{
				sw_comment=0;
				goto L17;
			}
			// Inside a COMMENT_BEGIN block the continuation check is passed over, and the line is
			// dropped at the sw_comment test after the condition tests.
			if(1==sw_comment)
			{
			}
			else if(z.prog_left("="))
			{
				// Before a PROGRAM= line sets program_s, continuation lines are ignored.
				if(string.Empty==program_s)
				{
					goto L17;
				}
				if(SW_NON==sw_data)
				{
					z.err_s="Not after DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END";
					goto L26;
				}
				// A line starting with = continues the current section's text. Under BEGIN_END,
				// the same text also goes into the END section.
				section_data_o.section2_s+=z.prog_s.Substring(z.prog)+Environment.NewLine;
				if(SW_BEGIN_END==sw_data)
				{
					((ic_data)etc_a[END]).section2_s+=z.prog_s.Substring(z.prog)+Environment.NewLine;
				}
				goto L17;
			}
			// %NAME+ or %NAME- compares the sign after the name with the switch value in z.sw_a.
			// For example, %ABC- matches only when ABC was set to "-".
			if(z.prog_left("%"))
			{
				ic_data name_o=null;
				ix=z.prog_s.IndexOfAny(sign_chars,z.prog);
				// A missing sign, or a sign right after the %, is an error.
				if(z.equal(ix,-1,z.prog))
				{
					goto L26;
				}
				text_s=z.prog_s.Substring(z.prog,ix-z.prog);
				// An unknown switch, or any value other than "-", counts as "+".
				if(z.get_name(ref name_o,z.sw_a,text_s))
				{
					text_s=name_o.data_s;
					if("-"!=text_s)
					{
						text_s="+";
					}
				}
				else
				{
					text_s="+";
				}
				z.prog=ix+1;
				if(z.prog_s[ix]==text_s[0])
				{
					goto L1;
				}
				goto L2;
			}
			// Leading digits test the REPEAT counter, zero-padded to the digit count. For example,
			// "007" with repeat_cnt 7 passes "007" to sw_check.
			ix=z.prog;
			for(;z.prog_s.Length>ix&&('0'<=z.prog_s[ix]&&'9'>=z.prog_s[ix]);ix++)
			{
			}
			if(ix!=z.prog)
			{
				// A return of 2 means matched and 1 means not matched. Any other result means the
				// text is not this kind of test, and the next kind is tried.
				ix=sw_check(ix-z.prog,""+repeat_cnt.ToString("D"+(ix-z.prog)),string.Empty);
				if(2==ix)
				{
					goto L1;
				}
				if(1==ix)
				{
					goto L2;
				}
			}
			// $ plus digits tests the REPEAT0 counter when it is running, otherwise the REPEAT2
			// counter, padded the same way.
			if(z.prog_left("$"))
			{
				ix=z.prog;
				for(;z.prog_s.Length>ix&&('0'<=z.prog_s[ix]&&'9'>=z.prog_s[ix]);ix++)
				{
				}
				if(ix!=z.prog)
				{
					if(repeat0_cnt!=0)
					{
						ix=sw_check(ix-z.prog,""+repeat0_cnt.ToString("D"+(ix-z.prog)),string.Empty);
					}
					else
					{
						ix=sw_check(ix-z.prog,""+repeat2_cnt.ToString("D"+(ix-z.prog)),string.Empty);
					}
					if(2==ix)
					{
						goto L1;
					}
					if(1==ix)
					{
						goto L2;
					}
				}
			}
			// The fixed tests use kinds 1 to 6, 10 and 11 against OS and database, language,
			// program kind, test mode and menu kind. They are tried in this order and the first
			// one that recognizes the prefix decides.
			ix=sw_check(1,z.OS_S,z.db_s);
			if(2==ix)
			{
				goto L1;
			}
			if(1==ix)
			{
				goto L2;
			}
			ix=sw_check(2,z.lang_s,string.Empty);
			if(2==ix)
			{
				goto L1;
			}
			if(1==ix)
			{
				goto L2;
			}
			ix=sw_check(3,program_s,string.Empty);
			if(2==ix)
			{
				goto L1;
			}
			if(1==ix)
			{
				goto L2;
			}
			ix=sw_check(4,z.test_s,string.Empty);
			if(2==ix)
			{
				goto L1;
			}
			if(1==ix)
			{
				goto L2;
			}
			ix=sw_check(5,program_s,string.Empty);
			if(2==ix)
			{
				goto L1;
			}
			if(1==ix)
			{
				goto L2;
			}
			ix=sw_check(6,program_s,string.Empty);
			if(2==ix)
			{
				goto L1;
			}
			if(1==ix)
			{
				goto L2;
			}
			ix=sw_check(10,"MENU_"+z.menu_kind_s,string.Empty);
			if(2==ix)
			{
				goto L1;
			}
			if(1==ix)
			{
				goto L2;
			}
			ix=sw_check(11,"MENU_"+z.menu_kind_s,string.Empty);
			if(2==ix)
			{
				goto L1;
			}
			if(1==ix)
			{
				goto L2;
			}
			// cond_state 1 means a failed test ended with "|" and nothing after it matched, so the
			// line is skipped.
			if(1==sw_comment||1==cond_state)
			{
				goto L17;
			}
			goto L3;
		// Matched: a following "|" records that the OR group is already satisfied (state 2).
		// Otherwise the state resets so the next test stands alone.
		L1:
			if(z.prog_left("|"))
			{
				cond_state=2;
			}
			else
			{
				cond_state=0;
			}
			continue;
		// Not matched: a following "|" marks a pending failure only if nothing in the group
		// matched yet. Without "|", the line is skipped unless an earlier OR member matched. For
		// example, in A|B with A false and B true, the state goes 1 then 0 and the line is
		// processed.
		L2:
			if(z.prog_left("|"))
			{
				if(0==cond_state)
				{
					cond_state=1;
				}
			}
			else
			{
				if(cond_state!=2)
				{
					break;
				}
				cond_state=0;
			}
		}
		// Reached only by the break above: the line's conditions failed.
		goto L17;
	// Section keywords change which ic_data collects later = lines. They apply only once a program
	// kind is set.
	L3:
		if(string.Empty!=program_s)
		{
			if(z.prog_left("START"))
			{
				sw_data=SW_START;
				w_data_o=section_data_o=(ic_data)data_a[START];
				goto L17;
			}
			if(z.prog_left("STOP_BEFORE"))
			{
				sw_data=SW_ETC;
				w_data_o=section_data_o=(ic_data)etc_a[STOP_BEFORE];
				goto L17;
			}
			if(z.prog_left("STOP_AFTER")||z.prog_left("STOP"))
			{
				sw_data=SW_ETC;
				w_data_o=section_data_o=(ic_data)etc_a[STOP_AFTER];
				goto L17;
			}
			// BEGIN_END is tried before BEGIN, and STOP_BEFORE and STOP_AFTER before STOP, so the
			// longer keywords come first.
			if(z.prog_left("BEGIN_END"))
			{
				sw_data=SW_BEGIN_END;
				w_data_o=section_data_o=(ic_data)etc_a[BEGIN];
				goto L17;
			}
			if(z.prog_left("BEGIN"))
			{
				sw_data=SW_ETC;
				w_data_o=section_data_o=(ic_data)etc_a[BEGIN];
				goto L17;
			}
			if(z.prog_left("END"))
			{
				sw_data=SW_ETC;
				w_data_o=section_data_o=(ic_data)etc_a[END];
				goto L17;
			}
			if(z.prog_left("COLOR"))
			{
				sw_data=SW_ETC;
				w_data_o=section_data_o=(ic_data)etc_a[COLOR];
				goto L17;
			}
		}
		// Commands are written as NAME=value. JOIN_KEY and JOIN_ON/JOIN_WHERE extend the pending
		// join, and every other command closes that join first via join_after.
		if(z.prog_word(ref cmd_s,"="))
		{
			cmd_s=cmd_s.ToUpper();
			if("JOIN_KEY"==cmd_s)
			{
				if(string.Empty==program_s)
				{
					goto L17;
				}
				if(string.Empty==join_cmd_s)
				{
					z.err_s="INNER,LEFT,RIGHT,FULL NOT FOUND";
					goto L26;
				}
				join_key_s+=z.prog_s.Substring(z.prog).Trim();
				// The number of comma-separated key columns may not exceed the key columns that
				// the join's index supplied.
				sx=join_key_s.Split(',');
				if(sx.Length>join_key_my_a.Count)
				{
					z.err_s="INDEX COUNT("+join_key_my_a.Count+") OVER";
					goto L26;
				}
				goto L17;
			}
			if("JOIN_ON"==cmd_s||"JOIN_WHERE"==cmd_s)
			{
				if(string.Empty==program_s)
				{
					goto L17;
				}
				if(string.Empty==join_cmd_s)
				{
					z.err_s="INNER,LEFT,RIGHT,FULL NOT FOUND";
					goto L26;
				}
				join_on_s+=(string.Empty==join_on_s?string.Empty:Environment.NewLine)+z.prog_s.Substring(z.prog);
				goto L17;
			}
			if(string.Empty!=join_cmd_s)
			{
				join_after();
			}
			switch(cmd_s)
			{
			// COPY runs the lines of a NAME block, or of an @name block loaded from the database,
			// and then resumes after the COPY line.
			case "COPY":
				{
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref name_copy_s))
					{
						goto L26;
					}
					z.space_cut(ref name_copy_s);
					if((ix=name_a.IndexOf(name_copy_s))==-1)
					{
						// An @name not already cached is read from ZZZZ_ETC_TABLE. It is appended
						// to the end of z.program_a and recorded in the copy_etc lists, so later
						// COPY lines reuse it.
						if(name_copy_s.StartsWith("@"))
						{
							if((ix=z.copy_etc_name_a.IndexOf(name_copy_s))==-1)
							{
								// Three columns are selected per row in key order, and they are
								// appended in order to fill the source, sequence and text slots of
								// each triple. A database failure and zero rows are separate
								// errors.
								if(z.sql_o.sql_dbo_zzzz("SELECT '9',"+z.db_o.substr_s+"(ZZZZ_KEY2,26,5),ZZZZ_ETC FROM "+z.sql_o.m_real_dbo_zzzz()+"_ETC_TABLE WHERE ZZZZ_KEY1='ZZZZ_COPY' AND RTRIM("+z.db_o.substr_s+"(ZZZZ_KEY2,1,25))='"+name_copy_s.Substring(1).Replace("'","''")+"' AND Z_CANCEL=' ' ORDER BY 2")!=0)
								{
									z.err_s="REAL ZZZZ_ETC_TABLE(ZZZZ_COPY)["+name_copy_s.Substring(1)+"] program error";
									goto L26;
								}
								if(z.sql_o.sql_a.Count==0)
								{
									z.err_s="REAL ZZZZ_ETC_TABLE(ZZZZ_COPY)["+name_copy_s.Substring(1)+"] not found";
									goto L26;
								}
								z.copy_etc_name_a.Add(name_copy_s);
								z.copy_etc_start_a.Add(z.program_a.Count);
								for(ix=0;ix<z.sql_o.sql_a.Count;ix++)
								{
									z.program_a.Add(z.sql_o.sql_a[ix]);
								}
								z.sql_o.sql_a.Clear();
								z.copy_etc_end_a.Add(z.program_a.Count);
								ix=z.copy_etc_end_a.Count-1;
							}
							// Registers the loaded range as an ordinary name so the jump below
							// treats both kinds alike.
							name_a.Add(z.copy_etc_name_a[ix]);
							name_start_a.Add(z.copy_etc_start_a[ix]);
							name_end_a.Add(z.copy_etc_end_a[ix]);
							ix=name_end_a.Count-1;
						}
						else
						{
							z.err_s="NAME=["+name_copy_s+"] not found";
							goto L26;
						}
					}
					// An empty block is skipped without opening a frame.
					if((int)name_end_a[ix]<=(int)name_start_a[ix])
					{
						goto L17;
					}
					// Pushes the return position, which is the line after COPY, and the block end.
					// L17 pops these when program_cnt reaches the end, which allows nested COPY.
					copy_save_a.Add(program_cnt+3);
					copy_end_a.Add((int)name_end_a[ix]);
					program_cnt=(int)name_start_a[ix];
					goto L0;
				}
			case "DICTIONARY":
				{
					if(string.Empty==program_s)
					{
						goto L17;
					}
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref work_s))
					{
						goto L26;
					}
					if(z.sql_o.set_dictionary(table_a,work_s)!=0)
					{
						goto L26;
					}
					goto L17;
				}
			// The first FORM0 line marks where the repeating part of the form starts; after that
			// it behaves like FORM1.
			case "FORM0":
				{
					if(string.Empty==program_s)
					{
						goto L17;
					}
					if(form_occurs_start==-1)
					{
						form_occurs_start=form_a.Count;
					}
					goto case "FORM1";
				} 
			case "FORM1":
				{
					if(string.Empty==program_s)
					{
						goto L17;
					}
					form_a.Add(z.prog_s.Substring(z.prog));
					sw_form=1;
					goto L17;
				}
			// FORM2 joins its text onto the previous FORM0 or FORM1 line, and only directly after
			// one of them.
			case "FORM2":
				{
					if(string.Empty==program_s)
					{
						goto L17;
					}
					if(1!=sw_form)
					{
						z.err_s="Not after FORM0,FORM1 =";
						goto L26;
					}
					form_a[form_a.Count-1]=(string)form_a[form_a.Count-1]+z.prog_s.Substring(z.prog);
					sw_form=0;
					goto L17;
				}
			case "LINE":
				{
					if(string.Empty==program_s)
					{
						goto L17;
					}
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref work_s))
					{
						goto L26;
					}
					if(!z.to_int(ref ix,work_s,'0'))
					{
						goto L26;
					}
					line_default=ix;
					goto L17;
				}
			// NAME closes any open NAME2 and NAME blocks, each ending just before this line. It
			// then opens a new block starting at the next triple. An empty name only closes
			// blocks.
			case "NAME":
				{
					if(0!=name2_start)
					{
						// A block whose start equals this line has no lines in it and is rejected.
						if(name2_start==program_cnt)
						{
							z.err_s="NAME="+name2_name_s+" is Space";
							goto L26;
						}
						name_a.Add(name2_name_s);
						name_start_a.Add(name2_start);
						name_end_a.Add(program_cnt);
						name2_start=0;
					}
					if(0!=name_start)
					{
						if(name_start==program_cnt)
						{
							z.err_s="NAME="+name_name_s+" is Space";
							goto L26;
						}
						name_a.Add(name_name_s);
						name_start_a.Add(name_start);
						name_end_a.Add(program_cnt);
						name_start=0;
					}
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref name_name_s))
					{
						goto L26;
					}
					z.space_cut(ref name_name_s);
					if(name_a.IndexOf(name_name_s)!=-1)
					{
						z.err_s="Same NAME="+name_name_s+" found";
						goto L26;
					}
					if(string.Empty!=name_name_s)
					{
						name_start=program_cnt+3;
					}
					goto L17;
				}
			case "NAME2":
				{
					// NAME2 is ignored while running inside a COPY block. It closes only a
					// previous NAME2, so it can overlap a NAME block.
					if(copy_save_a.Count>0)
					{
						goto L17;
					}
					if(0!=name2_start)
					{
						if(name2_start==program_cnt)
						{
							z.err_s="NAME="+name2_name_s+" is Space";
							goto L26;
						}
						name_a.Add(name2_name_s);
						name_start_a.Add(name2_start);
						name_end_a.Add(program_cnt);
						name2_start=0;
					}
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref name2_name_s))
					{
						goto L26;
					}
					z.space_cut(ref name2_name_s);
					// A NAME2 may not reuse a registered name or the currently open NAME.
					if(name_a.IndexOf(name2_name_s)!=-1||string.Empty!=name2_name_s&&name_name_s==name2_name_s)
					{
						z.err_s="Same name="+name2_name_s+" found";
						goto L26;
					}
					if(string.Empty!=name2_name_s)
					{
						name2_start=program_cnt+3;
					}
					goto L17;
				}
			case "PERMISSION":
			case "JOB_PERMISSION":
				{
					if(string.Empty==program_s)
					{
						goto L17;
					}
					if(z.program_c=='M')
					{
						z.err_s="menu not use";
						goto L26;
					}
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref work_s))
					{
						goto L26;
					}
					// The permission code must be exactly four characters.
					if(4!=work_s.Length)
					{
						z.err_s="JOB_PERMISSION= LENGTH(4) NG("+work_s+")";
						goto L26;
					}
					if(!z.menu_check("JOB_PERMISSION=",0))
					{
						goto L26;
					}
					sql_permission_s=job_permission_s=job_permission_default_s=work_s;
					goto L17;
				}
			// program_no counts PROGRAM= lines, and only the one that brings it up to the list
			// count is used. For example, with a count of 2 and a start of 0, the first line is
			// skipped, the second is parsed and the third ends reading.
			case "PROGRAM":
				{
					if(z.program_c=='M')
					{
						z.err_s="menu not use";
						goto L26;
					}
					if(program_no==z.program_list_o.a.Count)
					{
						sw_program_next=1;
						goto L27;
					}
					program_no++;
					if(program_no<z.program_list_o.a.Count)
					{
						goto L17;
					}
					// Each accepted PROGRAM= line resets the permissions to the menu's.
					sql_permission_s=job_permission_s=job_permission_default_s=z.menu_permission_s;

					// Program --------
					sx=z.prog_s.Substring(z.prog).Split(',');
					// The first field is the program kind. If it is empty, the menu kind is used;
					// the result must be OUTPUT, INPUT or NOT.
					program_s=sx[0].Trim().ToUpper();
					if(string.Empty==program_s)
					{
						program_s=z.menu_kind_s;
					}
					if("OUTPUT"!=program_s&&"INPUT"!=program_s&&"NOT"!=program_s)
					{
						z.err_s="Not in['OUTPUT','INPUT','NOT']";
						goto L26;
					}
					if("INPUT"==program_s)
					{
						data_start=0;
					}
					sw_data=SW_ETC;
					w_data_o=section_data_o=(ic_data)etc_a[BEGIN];
					sel_s=z.inp_out_s;
					// OUTPUT sets Z_CANCEL_SELECT off and Z_CANCEL_WHERE on, and other kinds the
					// reverse. All ZZZZ_SQL_* switches start on.
					z.set_name_data(z.sw_a,"Z_CANCEL_SELECT",("OUTPUT"==program_s?"-":"+"));
					z.set_name_data(z.sw_a,"Z_CANCEL_WHERE" ,("OUTPUT"==program_s?"+":"-"));
					z.set_name_data(z.sw_a,"ZZZZ_SQL_SELECT","+");
					z.set_name_data(z.sw_a,"ZZZZ_SQL_FROM"  ,"+");
					z.set_name_data(z.sw_a,"ZZZZ_SQL_LEFT"  ,"+");
					z.set_name_data(z.sw_a,"ZZZZ_SQL_WHERE" ,"+");
					z.set_name_data(z.sw_a,"ZZZZ_SQL_GROUP" ,"+");
					z.set_name_data(z.sw_a,"ZZZZ_SQL_HAVING","+");
					z.set_name_data(z.sw_a,"ZZZZ_SQL_ORDER" ,"+");

					// Table --------
					if(2<sx.Length)
					{
						// Optional alias,table fields register the main table. Its alias becomes
						// join alias 0, whose partner is empty, and it produces the FROM clause.
						table_alias_s=z.alias(sx[1].Trim());
						table_s=sx[2].Trim();
						if(table_alias_s.StartsWith("S")) {
							z.err_s="NG &S...";
							goto L26;
						}
						join_alias_my_a.Add(table_alias_s);
						join_alias_other_a.Add(string.Empty);
						join_a.Add("FROM "+table_s+" "+table_alias_s);
						keep_alias_a.Add(table_alias_s);
						keep_table_a.Add(table_s);
						if(z.sql_o.set_table(table_a,"&"+table_alias_s,z.edit(table_s),usr_s)!=0)
						{
							goto L26;
						}
					}
					goto L17;
				}
			// REPEAT2 is the innermost loop, REPEAT the middle one and REPEAT0 the outer one. A
			// REPEAT line first loops back any inner or same-level loop still running, and only
			// then starts a new one.
			case "REPEAT":
				{
					if(repeat2_cnt<repeat2_max)
					{
						goto L20;
					}
					repeat2_start=repeat2_max=repeat2_cnt=0;
					if(repeat_cnt<repeat_max)
					{
						goto L18;
					}
					repeat_start=repeat_max=repeat_cnt=0;
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref work_s))
					{
						goto L26;
					}
					z.space_cut(ref work_s);
					sx=work_s.Split(',');
					ix=0;
					ix2=1;
					if(0<sx.Length)
					{
						if((ix=repeat(sx[0]))==-1)
						{
							goto L26;
						}
					}
					if(1<sx.Length)
					{
						if((ix2=repeat(sx[1]))==-1)
						{
							goto L26;
						}
					}
					// Arguments are max,start, and start defaults to 1. For example, REPEAT=3 runs
					// the block with counts 1, 2 and 3. A start above max starts no loop.
					if(ix>=ix2)
					{
						repeat_max=ix;
						repeat_cnt=ix2;
						repeat_start=program_cnt+3;
					}
					goto L17;
				}
			// REPEAT0 also finishes the REPEAT and REPEAT2 loops before its own.
			case "REPEAT0":
				{
					if(repeat2_cnt<repeat2_max)
					{
						goto L20;
					}
					repeat2_start=repeat2_max=repeat2_cnt=0;
					if(repeat_cnt<repeat_max)
					{
						goto L18;
					}
					repeat_start=repeat_max=repeat_cnt=0;
					if(repeat0_cnt<repeat0_max)
					{
						goto L19;
					}
					repeat0_start=repeat0_max=repeat0_cnt=0;
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref work_s))
					{
						goto L26;
					}
					z.space_cut(ref work_s);
					sx=work_s.Split(',');
					ix=0;
					ix2=1;
					if(0<sx.Length)
					{
						if((ix=repeat(sx[0]))==-1)
						{
							goto L26;
						}
					}
					if(1<sx.Length)
					{
						if((ix2=repeat(sx[1]))==-1)
						{
							goto L26;
						}
					}
					if(ix>=ix2)
					{
						repeat0_max=ix;
						repeat0_cnt=ix2;
						repeat0_start=program_cnt+3;
					}
					goto L17;
				}
			case "REPEAT2":
				{
					if(repeat2_cnt<repeat2_max)
					{
						goto L20;
					}
					repeat2_start=repeat2_max=repeat2_cnt=0;
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref work_s))
					{
						goto L26;
					}
					z.space_cut(ref work_s);
					sx=work_s.Split(',');
					ix=0;
					ix2=1;
					if(0<sx.Length)
					{
						if((ix=repeat(sx[0]))==-1)
						{
							goto L26;
						}
					}
					if(1<sx.Length)
					{
						if((ix2=repeat(sx[1]))==-1)
						{
							goto L26;
						}
					}
					if(ix>=ix2)
					{
						repeat2_max=ix;
						repeat2_cnt=ix2;
						repeat2_start=program_cnt+3;
					}
					goto L17;
				}
			// A join keyword needs the PROGRAM= table and then continues as TABLE with join
			// handling turned on.
			case "FULL":
			case "FULL2":
			case "LEFT":
			case "LEFT2":
			case "RIGHT":
			case "RIGHT2":
			case "INNER2":
			case "INNER":
				{
					if(string.Empty==program_s)
					{
						goto L17;
					}
					join_cmd_s=cmd_s;
					if(string.Empty==table_alias_s)
					{
						z.err_s="PROGRAM= TABLE not found";
						goto L26;
					}
				}goto case "TABLE";
			case "TABLE":
				{
					if(string.Empty==program_s)
					{
						goto L17;
					}
					// TABLE=alias,table[,other alias[,index]]. At least two fields are required,
					// and the alias must be new and must not start with S after z.alias.
					sx=z.prog_s.Substring(z.prog).Split(',');
					if(2>sx.Length)
					{
						z.err_s="Comma Not Found";
						goto L26;
					}
					work_s=z.alias(sx[0].Trim());
					if(work_s.StartsWith("S")) {
						z.err_s="NG &S...";
						goto L26;
					}
					for(ix=0;ix<keep_alias_a.Count;ix++)
					{
						if(work_s==(string)keep_alias_a[ix])
						{
							z.err_s="alias name(&"+work_s+") FOUND";
							goto L26;
						}
					}

					// Table ----------
					keep_alias_a.Add(work_s);
					keep_table_a.Add(sx[1].Trim());
					if(z.sql_o.set_table(table_a,"&"+work_s,z.edit(sx[1].Trim()),usr_s)!=0)
					{
						goto L26;
					}

					// Join -----------
					if(string.Empty!=join_cmd_s)
					{
						// A joined alias may appear only once in the join list. A missing other
						// alias defaults to join alias 0.
						for(ix=0;ix<join_alias_my_a.Count;ix++)
						{
							if(work_s==(string)join_alias_my_a[ix])
							{
								z.err_s="ALIAS ("+work_s+") FOUND";
								goto L26;
							}
						}
						join_alias_my_a.Add(work_s);
						join_table_s=sx[1].Trim();
						work_s=(2>=sx.Length?string.Empty:z.alias(sx[2].Trim()));
						if(string.Empty==work_s)
						{
							work_s=(string)join_alias_my_a[0];
						}
						else
						{
							for(ix=0;ix<join_alias_my_a.Count;ix++)
							{
								if(work_s==(string)join_alias_my_a[ix])
								{
									break;
								}
							}
							if(ix==join_alias_my_a.Count)
							{
								z.err_s="ALIAS ("+work_s+") NOT FOUND";
								goto L26;
							}
						}
						join_alias_other_a.Add(work_s);
						// The index defaults to 0, and "*" skips the key lookup. A number from 0
						// to 9 picks the entries of z.sql_o.index_a whose first slot equals the
						// text; the third slot of each such entry becomes a key column.
						work_s=(3>=sx.Length?"0":sx[3].Trim());
						if("*"!=work_s)
						{
							if(string.Empty==work_s)
							{
								work_s="0";
							}
							if(!z.to_int(ref ix,work_s,'+'))
							{
								z.err_s="INDEX("+work_s+") NOT NUMERIC";
								goto L26;
							}
							if(9<ix)
							{
								z.err_s="INDEX("+work_s+")>9";
								goto L26;
							}
							for(ix=0;ix<z.sql_o.index_a.Count;ix+=3)
							{
								if(work_s==(string)z.sql_o.index_a[ix])
								{
									join_key_my_a.Add(z.sql_o.index_a[ix+2]);
									join_key_othor_a.Add(z.sql_o.index_a[ix+2]);
								}
							}
							// A numeric index that yields no key columns is an error.
							if(0==join_key_my_a.Count)
							{
								z.err_s="INDEX("+work_s+") NOT FOUND";
								goto L26;
							}
						}
					}
					goto L17;
				}
			// MINUS=%NAME and PLUS=%NAME set the switch that % conditions test. The % and at least
			// one name character are required.
			case "MINUS":
				{
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref work_s))
					{
						goto L26;
					}
					z.space_cut(ref work_s);
					if(work_s.Length<2||'%'!=work_s[0])
					{
						goto L26;
					}
					z.set_name_data(z.sw_a,work_s.Substring(1),"-");
					goto L17;
				}
			case "PLUS":
				{
					z.edit(ref z.prog_s,z.prog_s);
					if(!data_set(ref work_s))
					{
						goto L26;
					}
					z.space_cut(ref work_s);
					if(work_s.Length<2||'%'!=work_s[0])
					{
						goto L26;
					}
					z.set_name_data(z.sw_a,work_s.Substring(1),"+");
					goto L17;
				}
			default:
				{
					break;
				}
			}
		}
		else
		{
			if(string.Empty==program_s)
			{
				goto L17;
			}
			goto L9;
		}
		// Commands below here need a program kind; before that they are ignored.
		if(string.Empty==program_s)
		{
			goto L17;
		}
		switch(cmd_s)
		{
		// WORK adds a working field without changing the current section. sw_data is saved here
		// and restored at the end of the definition.
		case "WORK":
			{
				sw_data_save=sw_data;
				sw_data=SW_WORK;
				work_a.Add(w_data_o=new ic_data(z));
				goto L10;
			} 
		case "DATA":
			{
				sw_data=SW_DATA;
				data_a.Add(w_data_o=section_data_o=new ic_data(z));
				goto L10;
			} 
		case "SET":
			{
				sw_data=SW_SET;
				set_a.Add(w_data_o=section_data_o=new ic_data(z));
				goto L10;
			} 
		case "SQL":
			{
				if(z.program_c=='M')
				{
					z.err_s="menu not use";
					goto L26;
				}
				// SQL lines are collected with line breaks. Later = lines then go to the SQL
				// section.
				sql_s+=z.prog_s.Substring(z.prog)+System.Environment.NewLine;
				sw_data=SW_ETC;				
				w_data_o=section_data_o=(ic_data)etc_a[SQL];
				goto L17;
			}
		case "SQL_SELECT":
			{
				if(z.program_c=='M')
				{
					z.err_s="menu not use";
					goto L26;
				}
				sql_select_s+=(string.Empty==sql_select_s?string.Empty:Environment.NewLine)+z.prog_s.Substring(z.prog);
				goto L17;
			}
		default:
			{
				goto L9;
			}
		// CONTROL takes a comma list of names that must all appear in control_sx, and each one
		// found turns its control_ix flag on. The SQL choices also pass a menu check and select
		// the connection kind.
		case "CONTROL":
			{
				z.edit(ref z.prog_s,z.prog_s);
				z.prog_word(ref work_s,"\t");
				sx=work_s.Split(',');
				for(ix=0;sx.Length>ix;ix++)
				{
					if(string.Empty==sx[ix].Trim())
					{
						continue;
					}
					if((ix2=Array.IndexOf(control_sx,sx[ix].Trim()))==-1)
					{
						z.err_s="NG["+sx[ix].Trim()+"]";
						goto L26;
					}
					control_ix[ix2]=1;
					if(z.equal(ix2,C_SQL_DBO,C_SQL_OUT,C_SQL_LOGIN,C_SQL_TEST))
					{
						if(!z.menu_check("CONTROL="+sx[ix].Trim(),0))
						{
							goto L26;
						}
						if(ix2==C_SQL_DBO)
						{
							sel_s="DBO";
						}
						else if(ix2==C_SQL_OUT)
						{
							sel_s="OUT";
						}
						else if(ix2==C_SQL_LOGIN)
						{
							sel_s="LOGIN";
						}
						else if(ix2==C_SQL_TEST)
						{
							sel_test_s="TEST";
						}
					}
				}
				goto L17;
			}
		case "CHECK1":
			{
				if(!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
				{
					z.err_s="Not after DATA= or SET=";
					goto L26;
				}
				// The first CHECK1 after a DATA or SET definition replaces that field's check, and
				// later lines append to it. An OUTPUT program keeps it only for SET fields.
				if(0==check1_flag)
				{
					check1_flag=1;
					section_data_o.check1_s=string.Empty;
				}
				if("OUTPUT"!=program_s||SW_SET==sw_data)
				{
					section_data_o.check1_s+=z.prog_s.Substring(z.prog);
					// CHECK1 and CHECK2 exclude each other, so the last one given wins.
					section_data_o.check2_s=string.Empty;
				}
				goto L17;
			}
		case "CHECK2":
			{
				if(!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
				{
					z.err_s="Not after DATA= or SET=";
					goto L26;
				}
				if(0==check2_flag)
				{
					check2_flag=1;
					section_data_o.check2_s=string.Empty;
				}
				if("OUTPUT"!=program_s||SW_SET==sw_data)
				{
					// Pieces are joined with a space unless the new piece starts with a comma.
					section_data_o.check2_s+=(!z.prog_s.Substring(z.prog).StartsWith(",")&&string.Empty!=section_data_o.check2_s?" ":string.Empty)+z.prog_s.Substring(z.prog);
					section_data_o.check1_s=string.Empty;
				}
				goto L17;
			}
		case "CLICK":
			{
				if(!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
				{
					z.err_s="Not after DATA= or SET=";
					goto L26;
				}
				section_data_o.click_s+=z.prog_s.Substring(z.prog);
				goto L17;
			}
		case "MESSAGE":
			{
				if(!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
				{
					z.err_s="Not after DATA=,SET=";
					goto L26;
				}
				if(0==message_flag)
				{
					message_flag=1;
					section_data_o.message_s=string.Empty;
				}
				section_data_o.message_s+=z.prog_s.Substring(z.prog);
				goto L17;
			}
		case "TITLE":
			{
				if(!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
				{
					z.err_s="Not after DATA=,SET=";
					goto L26;
				}
				if(0==title_flag)
				{
					title_flag=1;
					section_data_o.title_s=string.Empty;
				}
				section_data_o.title_s+=z.prog_s.Substring(z.prog);
				// The title is passed through z.edit again after each added piece.
				z.edit(ref section_data_o.title_s,section_data_o.title_s);
				goto L17;
			}
		case "SELECT":
			{
				if(SW_DATA!=sw_data)
				{
					z.err_s="Not after DATA=";
					goto L26;
				}
				// SELECT lines belong only to DATA fields and are joined with line breaks.
				section_data_o.select_s+=(string.Empty==section_data_o.select_s?string.Empty:Environment.NewLine)+z.prog_s.Substring(z.prog);
				goto L17;
			}
		}
	// An empty command, or one starting with a NUL, is ignored silently.
	L9:
		if(string.Empty==cmd_s||(0<cmd_s.Length&&'\0'==cmd_s[0]))
		{
			goto L17;
		}
		z.err_s="COMMAND ERROR["+cmd_s+"]";
		goto L26;

		// Data -------
	L10:
		if("WORK"!=cmd_s)
		{
			// A new DATA or SET field resets the first-line flags, so its own CHECK1, CHECK2,
			// MESSAGE and TITLE replace the inline values. WORK leaves them alone.
			message_flag=title_flag=check2_flag=check1_flag=0;
		}
		z.edit(ref z.prog_s,z.prog_s);

		// mark --------
		if(!z.prog_left("{"))
		{
			// Splitting an empty string still gives one empty element, so sx[0] is safe without a
			// mark block.
			sx=string.Empty.Split(',');
		}
		else
		{
			if(!z.prog_word(ref work_s,"}"))
			{
				goto L26;
			}
			if(!z.edit(ref work_s,work_s))
			{
				goto L26;
			}
			sx=work_s.Split(',');
		}
		work_s=sx[0].Trim();
		if(0<sx.Length&&string.Empty!=sx[0].Trim())
		{
			// Marks: K or * fill mark1; O, N, /, ! and # fill mark2; G fills mark4. The comparison
			// characters build mark3 as <, <=, <>, >, >=, = or one of L, I, E, A, C, D. Each slot
			// may be filled once, otherwise it is a mark error; for example, "K<=" gives K and
			// "<=".
			for(ix=0;work_s.Length>ix;ix++)
			{
				if(z.equal(work_s[ix],'K','*'))
				{
					if(w_data_o.mark1_c==' ')
					{
						w_data_o.mark1_c=work_s[ix];
					}
					else
					{
						goto L24;
					}
				}
				else if(z.equal(work_s[ix],'O','N','/','!','#'))
				{
					if(w_data_o.mark2_c==' ')
					{
						w_data_o.mark2_c=work_s[ix];
						if('O'==work_s[ix])
						{
							// An O mark also sets the field's colour to "L".
							w_data_o.org_color("L",z);
						}
					}
					else
					{
						goto L24;
					}
				}
				else if('='==work_s[ix])
				{
					if(z.equal(w_data_o.mark3_s,string.Empty,"<",">"))
					{
						w_data_o.mark3_s+=work_s[ix];
					}
					else
					{
						goto L24;
					}
				}
				else if('>'==work_s[ix])
				{
					if(z.equal(w_data_o.mark3_s,string.Empty,"<"))
					{
						w_data_o.mark3_s+=work_s[ix];
					}
					else
					{
						goto L24;
					}
				}
				else if(z.equal(work_s[ix],'<','L','I','E','A','C','D'))
				{
					if(string.Empty==w_data_o.mark3_s)
					{
						w_data_o.mark3_s+=work_s[ix];
					}
					else
					{
						goto L24;
					}
				}
				else if('G'==work_s[ix])
				{
					if(string.Empty==w_data_o.mark4_s)
					{
						w_data_o.mark4_s+=work_s[ix];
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
		if(SW_DATA==sw_data)
		{
			// The last DATA field that is a key without mark3 C, or that carries A or D, becomes
			// order_count.
			if(w_data_o.mark1_c=='K'&&"C"!=w_data_o.mark3_s||z.equal(w_data_o.mark3_s,"A","D"))
			{
				order_count=data_a.Count-1;
			}
		}

		// alias -------
		if(1<sx.Length&&string.Empty!=sx[1].Trim())
		{
			w_data_o.alias_s=sx[1].Trim();
		}

		// space -------
		if(2<sx.Length&&string.Empty!=sx[2].Trim()&&!z.to_int(ref w_data_o.filler,sx[2].Trim(),'+'))
		{
			// The third mark item is the filler width and must convert as a positive number.
			goto L25;
		}

		// color --------
		if(3<sx.Length&&string.Empty!=sx[3].Trim())
		{
			w_data_o.org_color(sx[3].Trim(),z);
		}

		// name -------
		if(!z.prog_word(ref work_s,"{")&&z.prog_s.Length>z.prog)
		{
			// Without a following type block, the rest of the line is the name.
			work_s=z.prog_s.Substring(z.prog);
			z.prog=z.prog_s.Length;
		}
		work_s=work_s.ToUpper();
		// Names may not start with _, #, &, @, ! or ^.
		if(work_s.StartsWith("_")||work_s.StartsWith("#")||work_s.StartsWith("&")||work_s.StartsWith("@")||work_s.StartsWith("!")||work_s.StartsWith("^"))
		{
			z.err_s="Data name ("+work_s+") NG(_,#,&,@,!,^)";
			goto L26;
		}
		// A $ name loads its previous value through old_data and adds a SET{name=$name}; step to
		// BEGIN. This is allowed for NOT programs' DATA fields and for SET and WORK fields.
		if(work_s.StartsWith("$"))
		{
			work_s=work_s.Substring(1).Trim();
			if(("NOT"==program_s&&"DATA"==cmd_s)||"DATA"!=cmd_s)
			{
				if(!old_data(ref w_dummy_o,ref w_data_o.data_s,ref old_kind_c,work_s))
				{
					goto L21;
				}
				((ic_data)etc_a[BEGIN]).section1_s+="SET{"+work_s+"=$"+work_s+"};";
			} 
			else
			{
				goto L21;
			}
		}
		// Names must be unique across all field lists. w_data_dummy_s supplies detail for the
		// message.
		if(find_name(ref w_data_dummy_o,ref w_data_dummy_s,work_s))
		{
			z.err_s="Same data name["+work_s+"]"+w_data_dummy_s;
			goto L26;
		} 
		w_data_o.name_s=work_s;
		dot_name_s=z.dot_string(w_data_o.name_s);
		// If the dotted name starts with the job permission, the default title drops it up to the
		// first underscore, or the first four characters if there is none. For example, with ABCD,
		// ABCD_QTY gives QTY.
		if(dot_name_s.Length>4&&dot_name_s.StartsWith(job_permission_s))
		{
			ix=dot_name_s.IndexOf('_');
			if(-1==ix)
			{
				ix=4;
			}
			else
			{
				ix++;
			}
			w_data_o.title_s=dot_name_s.Substring(ix);
		}
		else
		{
			w_data_o.title_s=dot_name_s;
		}

		// type -------
		if(!z.prog_word(ref work_s,"}"))
		{
			goto L26;
		}
		if(!z.edit(ref work_s,work_s))
		{
			goto L26;
		}
		sx=work_s.Split(',');
		// Entries starting with $ are replaced by values fetched through set_data before
		// conversion.
		for(ix=0;sx.Length>ix;ix++)
		{
			work_s=sx[ix].Trim();
			if(string.Empty!=work_s&&'$'==work_s[0])
			{
				if(!set_data(ref sx[ix],ref set_kind_c,work_s))
				{
					goto L26;
				}
			}
		}
		if(0<sx.Length&&!z.to_int(ref w_data_o.length1,sx[0].Trim(),'+'))
		{
			goto L26;
		}
		if(1<sx.Length&&!z.to_int(ref w_data_o.length2,sx[1].Trim(),'+'))
		{
			goto L26;
		}
		if(2<sx.Length)
		{
			w_data_o.type1_s=(string.Empty==sx[2].Trim()?" ":sx[2].Trim());
			// A multi-character type1 may not contain the single-letter kinds +, -, D, F, T or E.
			if(1<w_data_o.type1_s.Length)
			{
				if(-1!=w_data_o.type1_s.IndexOf('+'))
				{
					goto L22;
				}
				if(-1!=w_data_o.type1_s.IndexOf('-'))
				{
					goto L22;
				}
				if(-1!=w_data_o.type1_s.IndexOf('D'))
				{
					goto L22;
				}
				if(-1!=w_data_o.type1_s.IndexOf('F'))
				{
					goto L22;
				}
				if(-1!=w_data_o.type1_s.IndexOf('T'))
				{
					goto L22;
				}
				if(-1!=w_data_o.type1_s.IndexOf('E'))
				{
					goto L22;
				}
			}
		}
		if(3<sx.Length)
		{
			work_s=sx[3].Trim();
			if(string.Empty!=work_s)
			{
				// Numeric types accept C, Z or E as type2; other types accept I, L, K, X or *.
				if(z.equal(w_data_o.type1_s,"+","-"))
				{
					if(z.equal(work_s,"C","Z","E"))
					{
						w_data_o.type2_c=work_s[0];
					}
					else
					{
						goto L23;
					}
				}
				else if(z.equal(work_s,"I","L","K","X","*"))
				{
					w_data_o.type2_c=work_s[0];
				}
				else
				{
					goto L23;
				}
			}
		}
		// length0 is the display width. It is limited to 80 unless the mark is N, and it is
		// widened for the formatting. For example, +, 7,2 with Z gives 7, plus 1 for decimals,
		// plus (7-1-2)/3=1, for 9; with - it gives 10.
		w_data_o.length0=w_data_o.length1;
		if(0!=w_data_o.length0)
		{
			if('N'!=w_data_o.mark2_c&&80<w_data_o.length1)
			{
				w_data_o.length0=80;
			}
			switch(w_data_o.type1_s[0])
			{
			case '-':
				{
					w_data_o.length0++;
					goto case '+';
				}
			case '+':
				{
					if(0<w_data_o.length2)
					{
						w_data_o.length0+=1;
					}
					if(!z.equal(w_data_o.type2_c,'C','E'))
					{
						w_data_o.length0+=(w_data_o.length1-1-w_data_o.length2)/3;
					}
					if(w_data_o.length1==w_data_o.length2)
					{
						// When all digits are decimals, one more column is added.
						w_data_o.length0+=1;
					}
					break;
				}
			case 'D':
				{
					if(7<w_data_o.length0&&10>w_data_o.length0)
					{
						w_data_o.length0=10;
					}
					break;
				}
			case 'E':
			case 'T':
				{
					// Date-time widths snap upward: 8 to 9 become 10, 12 to 13 become 16, 14 to 16
					// become 19 and 17 to 22 become 23.
					if(7<w_data_o.length0&&10>w_data_o.length0)
					{
						w_data_o.length0=10;
					}
					if(11<w_data_o.length0&&14>w_data_o.length0)
					{
						w_data_o.length0=16;
					}
					else if(13<w_data_o.length0&&17>w_data_o.length0)
					{
						w_data_o.length0=19;
					}
					else if(16<w_data_o.length0&&23>w_data_o.length0)
					{
						w_data_o.length0=23;
					}
					break;
				}
			default:
				{
					break;
				}
			}
		}

		// check -------
		if(z.prog_left("{"))
		{
			// Each optional single-brace block fills the next of check1, check2, message and the
			// three dictionary items. A double brace jumps straight to the section body and leaves
			// the rest unset.
			int l=z.prog;
			if(z.prog_left("{"))
			{
				goto L14;
			}
			z.prog=l;
			if(!z.prog_word(ref work_s,"}"))
			{
				goto L26;
			}
			w_data_o.check1_s=work_s;
		}
		if(z.prog_left("{"))
		{
			int l=z.prog;
			if(z.prog_left("{"))
			{
				goto L14;
			}
			z.prog=l;
			if(!z.prog_word(ref work_s,"}"))
			{
				goto L26;
			}
			w_data_o.check2_s=work_s;
		}
		if(z.prog_left("{"))
		{
			int l=z.prog;
			if(z.prog_left("{"))
			{
				goto L14;
			}
			z.prog=l;
			if(!z.prog_word(ref work_s,"}"))
			{
				goto L26;
			}
			w_data_o.message_s=work_s;
		}
		if(z.prog_left("{"))
		{
			int l=z.prog;
			if(z.prog_left("{"))
			{
				goto L14;
			}
			z.prog=l;
			if(!z.prog_word(ref work_s,"}"))
			{
				goto L26;
			}
			w_data_o.dictionary_check_s=work_s;
		}
		if(z.prog_left("{"))
		{
			int l=z.prog;
			if(z.prog_left("{"))
			{
				goto L14;
			}
			z.prog=l;
			if(!z.prog_word(ref work_s,"}"))
			{
				goto L26;
			}
			w_data_o.dictionary_table_s=work_s;
		}
		if(z.prog_left("{"))
		{
			int l=z.prog;
			if(z.prog_left("{"))
			{
				goto L14;
			}
			z.prog=l;
			if(!z.prog_word(ref work_s,"}"))
			{
				goto L26;
			}
			w_data_o.dictionary_left_s=work_s;
		}

		// section -------
		int section_start=z.prog;
		// {{ starts the section body. Anything else rewinds and goes on to the title.
		if(z.prog_left("{")&&z.prog_left("{"))
		{
		}
		else
		{
			z.prog=section_start;
			goto L16;
		}
	L14:
		section_start=z.prog;
	// Keeps reading until a } is followed at once by a second }, so single braces inside stay in
	// the text. For example, {{A}B}} yields A}B.
	L15:
		if(!z.prog_word(ref work_s,"}"))
		{
			goto L26;
		}
		int section_end=z.prog;
		if(!z.prog_left("}"))
		{
			goto L15;
		}
		w_data_o.section1_s=z.prog_s.Substring(section_start,section_end-section_start-1).Trim();
	// Any text after the blocks replaces the default title.
	L16:
		if(z.prog_s.Length>z.prog)
		{
			w_data_o.title_s=z.prog_s.Substring(z.prog);
		}
		// An unmarked field whose name starts with Z_ becomes *, and O if it has no second mark.
		if(' '==w_data_o.mark1_c)
		{
			if(dot_name_s.StartsWith("Z_"))
			{
				w_data_o.mark1_c='*';
				if(' '==w_data_o.mark2_c)
				{
					w_data_o.mark2_c='O';
				}
			}
		}
		// Key fields are added to the key name list, and the last key DATA field is remembered.
		// Plain DATA fields are added to the data name list instead.
		if('K'==w_data_o.mark1_c&&"WORK"!=cmd_s)
		{
			if("DATA"==cmd_s)
			{
				data_key_cnt=data_a.Count-1;
			}
			program_name_key_s+=program_name_key_sep_s+dot_name_s;
			program_name_key_sep_s=",";
		}
		else if(' '==w_data_o.mark1_c&&"DATA"==cmd_s)
		{
			program_name_data_s+=program_name_data_sep_s+dot_name_s;
			program_name_data_sep_s=",";
			if(2==control_ix[C_3])
			{
				control_ix[C_3]=0;
			}
		}
		if("DATA"==cmd_s)
		{
			data_name_all_s+=data_name_all_sep_s+w_data_o.name_s;
			data_name_all_sep_s=",";
		}
		// The last DATA and the last SET field that accept input are remembered; they later
		// receive the / or # mark.
		if(z.equal(w_data_o.mark2_c,' ','/','!','#'))
		{
			if("DATA"==cmd_s)
			{
				data_input_end_cnt=data_a.Count-1;
			}
			else if("SET"==cmd_s)
			{
				set_input_end_cnt=set_a.Count-1;
			}
		}
		{
			int l0,l1,l2,l3,l4,l5;
			l0=l1=l2=l3=l4=l5=0;
			z.x_s=z.alias(ref l1,ref l2,ref l3,ref l4,w_data_o);
			String s1,s2,s3;
			char c1;
			s1=s2=s3=string.Empty;
			c1=' ';
			// For dictionary-driven fields, a dictionary table equal to the program table, or l4
			// of zero, clears section, check1 and check2. Otherwise the alias's TABLE value must
			// name the same table.
			if(z.equal(w_data_o.dictionary_check_s,"SECTION1","SECTION2","LISTBOX1","LISTBOX21","LISTBOX22"))
			{
				z.edit(ref s1,w_data_o.dictionary_table_s);
				z.edit(ref s2,table_s);
				if(s1==s2||0==l4)
				{
					l0=9;
					w_data_o.section1_s=string.Empty;
				}
				else if(set_data(ref s3,ref c1,"&"+z.x_s+".TABLE"))
				{
					z.edit(ref s2,s3);
					if(s1!=s2)
					{
						z.err_s="(&"+z.x_s+")!='"+z.dot_string(s1)+"' TABLE NAME NG";
						goto L26;
					}
					if(0!=l3||0!=l1||z.equal(w_data_o.mark2_c,'O','N'))
					{
						if(w_data_o.dictionary_check_s.StartsWith("LISTBOX")||z.equal(w_data_o.mark2_c,'O','N'))
						{
							w_data_o.section1_s=string.Empty;
						}
						else if("SECTION2"==w_data_o.dictionary_check_s&&w_data_o.section1_s.StartsWith("SQL_SET{"))
						{
							// Keeps "SQL_SET{" and the text from the first } on. For example,
							// SQL_SET{X=1}rest becomes SQL_SET{}rest.
							if(7<(l5=w_data_o.section1_s.IndexOf('}')))
							{
								w_data_o.section1_s=w_data_o.section1_s.Substring(0,8)+w_data_o.section1_s.Substring(l5);
							}
						}
					}
				}
			}
			else
			{
				// Without a dictionary check the section body is always dropped, and a check2
				// starting with SELECT is dropped too.
				if(w_data_o.check2_s.ToUpper().StartsWith("SELECT ")) {
					w_data_o.check2_s=string.Empty;
				}
				w_data_o.section1_s=string.Empty;
			}
			if(9==l0)
			{
				w_data_o.section1_s=w_data_o.check2_s=w_data_o.check1_s=string.Empty;
			}
		}
		if("WORK"==cmd_s)
		{
			sw_data=sw_data_save;
		}

		// Next -------
	L17:
		program_cnt+=3;
		// Pops every COPY frame whose end is reached, so nested blocks that end together all
		// return.
		while(copy_end_a.Count>0&&(int)copy_end_a[copy_end_a.Count-1]==program_cnt)
		{
			program_cnt=(int)copy_save_a[copy_save_a.Count-1];
			copy_end_a.RemoveAt(copy_end_a.Count-1);
			copy_save_a.RemoveAt(copy_save_a.Count-1);
		}
		goto L0;

		// Repeat -------
	L18:
		repeat_cnt++;
		// Back to the loop's first line with the counter raised. L19 and L20 do the same for
		// REPEAT0 and REPEAT2.
		program_cnt=repeat_start;
		goto L0;
	L19:
		repeat0_cnt++;
		program_cnt=repeat0_start;
		goto L0;
	L20:
		repeat2_cnt++;
		program_cnt=repeat2_start;
		goto L0;

		// Error -------
	L21:
		z.err_s="name["+work_s+"] error";
		goto L26;
	L22:
		z.err_s="type1["+sx[2].Trim()+"] error";
		goto L26;
	L23:
		z.err_s="type2["+sx[3].Trim()+"] error";
		goto L26;
	L24:
		z.err_s="mark["+sx[0][ix]+"] error";
		goto L26;
	L25:
		z.err_s="filler["+sx[2].Trim()+"] not numeric or < 1";
		goto L26;

		// Error 2 --------
	L26:
		if(string.Empty==source_s)
		{
			z.err2_s=string.Empty;
		}
		else
		{
			try
			{
				// A source index that is not numeric falls back to 9. An index beyond
				// z.program_name_a is shown as copy=@....
				ix=Convert.ToInt32(source_s);
			}
			catch(Exception)
			{
				ix=9;
			}
			// The message shows the program name, the sequence padded to six digits and the line
			// text after substitution.
			z.err2_s=(z.program_name_a.Count<=ix?"copy=@...":(string)z.program_name_a[ix])+" ["+seq_s.PadLeft(6,'0')+"] "+z.prog_s;
		}
		z.err3_s=string.Empty;
		z.sw_err=z.SW_ABORT;
		return false;

	// Loops still running at the end are completed before the layout starts.
	L27:
		if(repeat2_cnt<repeat2_max)
		{
			goto L20;
		}
		if(repeat_cnt<repeat_max)
		{
			goto L18;
		}
		if(repeat0_cnt<repeat0_max)
		{
			goto L19;
		}
		// A program list longer than the PROGRAM= sections found returns with z.sw_program set and
		// no layout.
		if(program_no<z.program_list_o.a.Count)
		{
			z.sw_program=z.program_list_o.a.Count-1;
			return true;
		}

		// Set ----------
		for(ix=1;ix<set_a.Count;ix++)
		{
			// data_a and set_a slot 0 are not user fields, so the loop starts at 1.
			w_data_o=(ic_data)set_a[ix];
			if('K'==w_data_o.mark1_c&&'O'!=w_data_o.mark2_c)
			{
				sw_set_key_input_b=true;
			}
			if('K'==w_data_o.mark1_c)
			{
				// The title gets + for a key and * otherwise, then # for input and = for
				// display-only.
				key_mark_s="+";
			}
			else
			{
				key_mark_s="*";
			}

			// mask -------
			if(z.equal(w_data_o.mark2_c,' ','!','/','#'))
			{
				sw_set_input_b=true;
				input_mark_s="#";
				if(0==set_start)
				{
					set_input_start=ix;
				}
				set_start=1;
			}
			else
			{
				// N fields take no place on the screen but get width 80 if they had none.
				if('N'==w_data_o.mark2_c)
				{
					if(0==w_data_o.length0)
					{
						w_data_o.length0=80;
					}
					continue;
				}
				input_mark_s="=";
			}
			z.edit(ref w_data_o.title_s,w_data_o.title_s);
			set_title_s=w_data_o.title_s+key_mark_s+input_mark_s;
			title_len=z.form_length(set_title_s);

			// type -------
			if(z.equal(w_data_o.type1_s,"+","-"))
			{
				// Numeric set fields default to Z, and C becomes E.
				if(' '==w_data_o.type2_c)
				{
					w_data_o.type2_c='Z';
				}
				else if('C'==w_data_o.type2_c)
				{
					w_data_o.type2_c='E';
				}
			}

			// length -------
			if(0==w_data_o.length0)
			{
				// A zero width fills the rest of the 80-column line. For example, column 1 with a
				// title of 10 gives 69; if nothing is left, 79 minus the title is used.
				ix2=80-(set_column+title_len);
				if(1>ix2)
				{
					ix2=79-title_len;
				}
				w_data_o.length0=ix2;
				w_data_o.length1=ix2;
			}
			if(-1==click_set_top)
			{
				click_set_top=set_line;
			}

			// next line -------
			if(80<set_column+title_len+(81<=title_len+w_data_o.length0?0:w_data_o.length0))
			{
				// Moves to a new line when title plus field would pass column 80. The field counts
				// only if title plus field fit within 80. For example, column 70, title 6 and
				// field 10 give 86, so the field wraps.
				set_line++;
				set_column=1;
			}

			// display -----------
			display(set_title_s,set_line,set_column,title_len,'N');
			set_column+=title_len;
			// After the title, a field that no longer fits is moved alone to the next line.
			if(80<set_column+w_data_o.length0)
			{
				set_line++;
				set_column=1;
			}
			if(13<set_line)
			{
				z.err_s="[set=]Display 10 Line over";
				goto L26;
			}
			w_data_o.line=set_line;
			// The field starts one column after its title unless it begins a line. The next item
			// follows after the field, one space and the filler.
			w_data_o.column=set_column+(1==set_column?0:1);
			set_column+=w_data_o.length0;

			// filler --------
			set_column+=1+w_data_o.filler;
			click_set_bottom=set_line;
		}
		if(-1==click_set_top)
		{
			click_set_top=click_set_bottom=2;
		}
		// The last input DATA field still unmarked gets /, and the last input SET field gets #.
		if(-1!=data_input_end_cnt&&' '==((ic_data)data_a[data_input_end_cnt]).mark2_c)
		{
			((ic_data)data_a[data_input_end_cnt]).mark2_c='/';
		}
		if(-1!=set_input_end_cnt&&' '==((ic_data)set_a[set_input_end_cnt]).mark2_c)
		{
			((ic_data)set_a[set_input_end_cnt]).mark2_c='#';
		}

		// form ------
		bool first_b=true;
		int i=0;
		// The first placeholder is indented to column 13 for INPUT and 2 for OUTPUT with control
		// C_0.
		if("INPUT"==program_s)
		{
			i=13;
		}
		else if("OUTPUT"==program_s&&1==control_ix[C_0])
		{
			i=2;
		}
		for(ix=ix2=data_ix=0;ix<form_a.Count;ix++)
		{
			int l=1;
			pos=0;
			// Each run of @ becomes a tab followed by a character whose code is the run length.
			// For example, "Qty @@@@" gives "Qty ", a tab and char 4.
			String s=((string)form_a[ix]).Replace('\t',' ');
			text_s=string.Empty;
			for(pos=pos_end=0;pos<s.Length;pos=ix2)
			{
				if(-1==(pos_end=s.IndexOf('@',pos)))
				{
					text_s+=s.Substring(pos);
					break;
				}
				ix2=pos_end;
				for(;ix2<s.Length;ix2++)
				{
					if('@'!=s[ix2])
					{
						break;
					}
				}
				text_s=text_s+s.Substring(pos,pos_end-pos)+'\t'+(char)(ix2-pos_end);
			}
			z.edit(ref text_s,text_s);
			pos=pos_end=0;
			while(pos<text_s.Length)
			{
				if(-1==(pos_end=text_s.IndexOf('\t',pos)))
				{
					pos_end=text_s.Length;
				}
				else
				{
					// Without FORM0, the first form line that has a placeholder starts the
					// repeating part.
					if(-1==form_occurs_start)
					{
						form_occurs_start=ix;
					}
					if(first_b)
					{
						first_b=false;
						// The first placeholder fixes data_a[0]'s line. Spaces are prefixed when
						// the line's first character sits left of the indent.
						if(0<i)
						{
							((ic_data)data_a[0]).line=ix;
							for(int lead=0;lead<text_s.Length;lead++)
							{
								if(' '==text_s[lead])
								{
									continue;
								}
								if(lead<i)
								{
									lead=i-lead;
									text_s=string.Empty.PadRight(lead,' ')+text_s;
									pos_end+=lead;
								}
								break;
							}
							i=0;
						}
					}
				}
				// Spaces before text are skipped, and each one moves the column counter l.
				while(text_s.Length>pos&&' '==text_s[pos])
				{
					pos++;
					l++;
				}
				if(pos<pos_end)
				{
					// Literal text between placeholders becomes a form_data_a item at its column.
					// Items that trim to zero width are dropped.
					ic_data form_o=new ic_data(z);
					form_o.data_s=text_s.Substring(pos,pos_end-pos);
					form_o.line=ix;
					form_o.column=l;
					if(0<pos_end&&' '!=text_s[pos_end-1])
					{
						l++;
					}
					l+=z.form_length(form_o.data_s);
					form_o.data_s=form_o.data_s.TrimEnd(new char[]{});
					form_o.length0=z.form_length(form_o.data_s);
					form_o.length1=z.form_length(form_o.data_s);
					form_o.org_color("N",z);
					if(0<form_o.length0)
					{
						form_data_a.Add(form_o);
					}
					if(form_x_max<l)
					{
						form_width(l);
					}
				}
				if(pos_end==text_s.Length)
				{
					break;
				}
				// Each placeholder binds the next DATA field that is not an N field. Field 0 is
				// never bound because data_ix is raised first.
				for(data_ix++;data_ix<data_a.Count&&'N'==((ic_data)data_a[data_ix]).mark2_c;data_ix++)
				{
				}
				if(data_ix>=data_a.Count)
				{
					break;
				}
				if(0==((ic_data)data_a[data_ix]).line)
				{
					((ic_data)data_a[data_ix]).line=ix;
				}
				if(0==((ic_data)data_a[data_ix]).column)
				{
					((ic_data)data_a[data_ix]).column=l;
				}
				// k is the placeholder's @ count, read from the character after the tab. It
				// becomes the width when the field defined none.
				int k=text_s[pos_end+1];
				if(0==((ic_data)data_a[data_ix]).length0)
				{
					((ic_data)data_a[data_ix]).length0=k;
					((ic_data)data_a[data_ix]).length1=((ic_data)data_a[data_ix]).length0;
					// For numbers, the digit count leaves room for the sign, decimal point and
					// (rest)/4 extra columns. For example, 9 @ for +,?,2 with Z gives 9-1-1=7.
					if(z.equal(((ic_data)data_a[data_ix]).type1_s[0],'+','-'))
					{
						int l1=0;
						if('-'==((ic_data)data_a[data_ix]).type1_s[0])
						{
							l1++;
						}
						if(0<((ic_data)data_a[data_ix]).length2)
						{
							l1++;
						}
						if(!z.equal(((ic_data)data_a[data_ix]).type2_c,'C','E'))
						{
							l1+=(((ic_data)data_a[data_ix]).length1-l1-((ic_data)data_a[data_ix]).length2)/4;
						}
						((ic_data)data_a[data_ix]).length1=((ic_data)data_a[data_ix]).length1-l1;
					}
				}
				pos=pos_end+2;
				l+=((ic_data)data_a[data_ix]).length0;
				// A placeholder longer than the field leaves its extra columns blank. A shorter
				// one eats up to the difference in following spaces, plus one gap if text follows.
				if(k>((ic_data)data_a[data_ix]).length0)
				{
					l+=k-((ic_data)data_a[data_ix]).length0;
				}
				else
				{
					for(ix2=((ic_data)data_a[data_ix]).length0-k;0<ix2&&pos<text_s.Length;ix2--,pos++)
					{
						if(' '!=text_s[pos])
						{
							break;
						}
					}
					if(pos<text_s.Length&&' '!=text_s[pos])
					{
						l++;
					}
				}
				if(form_x_max<l)
				{
					form_width(l);
				}
			}
		}
		if(0!=form_a.Count)
		{
			// DATA fields left unbound each get an empty form line of their own, at column i+1 on
			// the first one and column 1 after it.
			for(data_ix++;data_ix<data_a.Count;data_ix++)
			{
				if('N'!=((ic_data)data_a[data_ix]).mark2_c)
				{
					if(first_b)
					{
						first_b=false;
						((ic_data)data_a[0]).line=ix;
						if(-1==form_occurs_start)
						{
							form_occurs_start=ix;
						}
					}
					if(0==((ic_data)data_a[data_ix]).line)
					{
						((ic_data)data_a[data_ix]).line=ix;
					}
					if(0==((ic_data)data_a[data_ix]).column)
					{
						((ic_data)data_a[data_ix]).column=i+1;
					}
					i=0;
					form_a.Add(string.Empty);
					ix++;
				}
			}
		}

		// Display --------
		if(0==form_a.Count)
		{
			// Without FORM lines the layout comes from ic_format.format.
			ic_format.format(z);
		}
		else if('M'==z.program_c||"NOT"==program_s)
		{
			scroll_y_line_top=4;
			for(ix=0;ix<form_data_a.Count;ix++)
			{
				display(1,(ic_data)form_data_a[ix],line_offset+line_start-1,column_offset);
			}
			if((line_max=line_start+form_a.Count-1)>form_y_max)
			{
				form_high(line_max);
			}
			else if(0==control_ix[C_HIGH])
			{
				form_y_max=line_max;
				sw_resize_b=true;
			}
			for(ix=data_start;ix<data_a.Count;ix++)
			{
				display(1,(ic_data)data_a[ix],line_offset+line_start-1,column_offset);
			}
		}
		else
		{

			// Y scroll --------
			sw_y_scroll=2;
			// Lists repeat the form lines from form_occurs_start once per record below the set
			// area, framed by rows of =.
			sw_resize_b=true;
			y_largechange=1;
			y_maximum=0;
			if(-1==line_start)
			{
				line_offset=1;
				line_start=3;
			} 
			else
			{
				line_offset=form_a.Count-form_occurs_start;
				if(4>click_set_bottom)
				{
					line_start=5;
				}
				else
				{
					line_start=click_set_bottom+2;
				}
				click_data_top=line_start-1;
				if(0!=line_offset&&"NOT"!=program_s)
				{
					// Records fit into the window height. For example, height 40, top 5, occurs
					// start 0 and 2 lines per record give (40-5-1-0)/2=17. LINE= can lower this.
					line_occurs=((0!=control_ix[C_HIGH]?form_y_max:z.form_y_desktop)-click_data_top-1-form_occurs_start)/line_offset;
					if(0!=line_default&&line_occurs>line_default)
					{
						line_occurs=line_default;
					}
				}
				// Form lines before the repeating part are drawn once as a header.
				if(0<form_occurs_start)
				{
					form_display(0,form_occurs_start-1,line_start);
				}
				if(0==line_occurs)
				{
					line_occurs=1;
				}
				int l=line_start;
				for(ix=0;ix<line_occurs;ix++)
				{
					form_display(form_occurs_start,form_a.Count,l);
					l+=line_offset;
				}

				// Data -------
				work_s=string.Empty.PadRight(z.X_MAX,'=');
				// Separator rows go above and below the record area, and the window height ends
				// one line below them.
				paint_list_o.add(work_s,click_data_top,1,z.X_MAX,z.font_s,z.font_o,z.brush_ox[z.BACKCOLOR],z);
				l+=form_occurs_start;
				form_y_max=l+1;
				click_data_bottom=l;
				paint_list_o.add(work_s,click_data_bottom,1,z.X_MAX,z.font_s,z.font_o,z.brush_ox[z.BACKCOLOR],z);
				column_occurs=1;
			}
		}

		// data ------
		if(!form_data(0))
		{
			// A failure in form_data ends the method without drawing the title.
			return false;
		}

		// set -------
		for(set_ix=1;set_ix<set_a.Count;set_ix++)
		{
			w_data_o=(ic_data)set_a[set_ix];
			// Set fields get an empty painted slot at their position, except N fields and zero
			// widths.
			if('N'==w_data_o.mark2_c||0==w_data_o.length0)
			{
				continue;
			}
			paint_list_o.add(string.Empty,w_data_o.line,w_data_o.column,w_data_o.length0,w_data_o.font_s,w_data_o.font_o,w_data_o.org_brush_o,z);
		}

		// Keyboard -----
		form_max=line_occurs*column_occurs;
		// form_max is the number of visible records.
		record_limit=record_down_limit=0;
		sql0_a.Clear();
		if("INPUT"==program_s)
		{
			((ic_data)data_a[0]).column=12;
			msg_a.Clear();
			record_limit=form_max;
			if(0==control_ix[C_2]&&0==control_ix[C_MAX])
			{
				record_down_limit=record_limit;
			}
			// INPUT keeps one message slot per record and three strings per DATA field per record.
			// For example, 17 records with 5 fields give 255 entries.
			for(ix=0;form_max>ix;ix++)
			{
				msg_a.Add(-1);
				for(int j=0;data_a.Count>j;j++)
				{
					sql0_a.Add(string.Empty);
					sql0_a.Add(string.Empty);
					sql0_a.Add(string.Empty);
				}
			}
		}
		else
		{
			((ic_data)data_a[0]).column=1;
		}
		((ic_data)data_a[0]).length0=1;
		((ic_data)data_a[0]).length1=1;
		((ic_data)data_a[0]).title_s="_START";
		if(1==sw_y_scroll)
		{
			sw_resize_b=true;
			scroll_y_line_top=4;
			if(0==control_ix[C_HIGH])
			{
				form_y_max=z.form_y_desktop;
			}
			form_max=y_largechange=form_y_max-scroll_y_line_top+1;
			y_maximum=line_max-scroll_y_line_top+1;
			y_maximum=(y_maximum/y_largechange+(y_maximum%y_largechange==0?0:1))*y_largechange-1;
			scroll_cnt_start=0;
			scroll_cnt_max=line_max-form_y_max;
		}
		if(sw_resize_b)
		{
			z.sc_o.resize(1);
		}
		z.title_bar();

		// Title ---------
		if("TEST"==z.test_s)
		{
			// Test mode shows a red banner in place of the person name, and the same colour goes
			// to the job title at column 28.
			display("****[ TEST ]****",1,1,16,'R');
			z.head_c='R';
		}
		else
		{
			display(z.person_name_s,1,1,16,'N');
			z.head_c='N';
		}
		display((z.program_c!='M'?"("+z.job_name_s+")":"["+z.title_s+"]"),1,28,32,z.head_c);

		// Password ------
		if("X"!=z.menu_security_s&&'M'!=z.program_c&&'F'!=z.program_c&&1==program_no)
		{
			// A stored security value lapses when the password date differs from the first eight
			// characters of today's date string.
			if(string.Empty==z.pass_date_s||z.pass_date_s!=z.datetime(DateTime.Now,0).Substring(0,8))
			{
				z.person_security_s=string.Empty;
			}
			// When security is not X or A and a stored value passes password(1), the prompt is
			// skipped.
			if("A"!=z.menu_security_s&&string.Empty!=z.person_security_s&&password(1))
			{
				begin2();
				return true;
			}
			column=line=0;
			display((string)z.lang_a[z.txt_person  ],2, 4,z.txt_person_cnt,'N');
			display((string)z.lang_a[z.txt_password],2,14+z.txt_person_cnt,z.txt_password_cnt,'N');
			// The prompt takes the person and password fields from z.security_a, clears the
			// password and prefills the person before entering main.
			now_a=z.security_a;
			now_kind_s="PASSWORD";
			now_o=(ic_data)z.security_a[PASSWORD];
			now_o.data_s=string.Empty;
			display(2);
			now_cnt=PERSON;
			now_o=(ic_data)now_a[now_cnt];
			now_o.data_s=z.person_s;
			display(2);
			main(Keys.None,false,0);
			return true;
		}
		begin2();
		return true;
	}
}
