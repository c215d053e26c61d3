using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

public class ScreenControl : ScrollableControl
{
	public ybar_l ybar_n;
	public xbar_l xbar_n;

	private System.ComponentModel.Container Container_n = null;
	int line_cnt, column_cnt, cnt;
	bool sw_load_b = false;
	string[] arg_sx;
	Point point;
	bool sw_err_msg_b = false;
	bool sw_key_down_single_b = false;
	int x_mouse_down=0,x_mouse_start=0,x_mouse_stop=0,x_offset=0,y_mouse_down=0,y_offset=0;
	public string zzzz_arg_sleep_s = "", zzzz_arg_retry_s = "";
	bool sw_abort = true;
	form_l form_n;
	AppContext z_n;
	read_l read_n;
	bool control_b = false;
	System.Timers.Timer Timer_n= new System.Timers.Timer();
	System.Timers.Timer Timer_udp_n= new System.Timers.Timer();
	public string path_s = "";

	public ScreenControl(string[] arg_sxi,form_l form_ni)
	{
		arg_sx = arg_sxi;
		for(int a = 0;a<arg_sx.Length;a++)
			if("ZZZZ_ABORT=NO"==arg_sx[a].ToUpper())
				sw_abort = false;
		form_n = form_ni;
		form_n.Load += new EventHandler(on_load_v);
	}
	public void on_load_v(Object o_i,EventArgs e_i)
	{
		z_n = new AppContext(this,form_n);
		sw_load_b = true;
		z_n.program_list_n = new program_list_l(z_n);

		Timer_n.Elapsed += new System.Timers.ElapsedEventHandler(On_timer_v);
		Timer_udp_n.Elapsed += new System.Timers.ElapsedEventHandler(On_timer_udp_v);
		ybar_n = new ybar_l();
		xbar_n = new xbar_l();
		ybar_n.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Right;
		xbar_n.Anchor = AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
		read_n = new read_l(z_n);

		path_s  = z_n.os_drive_s+z_n.DIR_S+"I"+z_n.DIR_S;
		z_n.path_s = path_s+"TMP";
		z_n.listbox_n = new listbox_l(z_n);
// LANG
		if(1 < arg_sx.Length && 2 == arg_sx[0].Length)
		{
			z_n.lang_s = arg_sx[0].ToUpper();
		}
		else
		{
			z_n.program_c = 'F'; // FIRST
			z_n.server_name_s = System.Environment.MachineName.ToUpper();
			if(0 < arg_sx.Length)
			{
				int a=arg_sx[0].LastIndexOf('.');if(-1==a) a=arg_sx[0].Length;  
				if(2 < a && '_' == arg_sx[0][a-3]) z_n.lang_s = arg_sx[0].Substring(a-2,2).ToUpper();
				if(arg_sx[0].ToUpper().StartsWith("TRACE_")) z_n.sw_trace_s = "1";
			}
		}
		if(!z_n.lang_b(path_s)) z_n.sw_err = z_n.SW_ABORT;

		z_n.program_n.msg_data_n.Font_n = new Font(z_n.font_org_s,z_n.font_org_i);
		z_n.program_n.msg_data_n.font_s = z_n.font_org_s;
		z_n.Graphics_n = this.CreateGraphics();
		if(z_n.X_WIDTH == z_n.font_width("W") && z_n.X_WIDTH == z_n.font_width("i"))
			z_n.sw_font_fix = true;
		z_n.x_font2 = TextRenderer.MeasureText( z_n.Graphics_n, "X", z_n.Font_n).Width;

		z_n.form_x_desktop =
			SystemInformation.PrimaryMonitorMaximizedWindowSize.Width
			/ z_n.X_WIDTH - 10;
		if(z_n.X_MAX>z_n.form_x_desktop) z_n.form_x_desktop = z_n.X_MAX;

		z_n.form_y_desktop =
			SystemInformation.PrimaryMonitorMaximizedWindowSize.Height
			/ z_n.Y_HIGH - 5;
		if(z_n.Y_MAX>z_n.form_y_desktop) z_n.form_y_desktop = z_n.Y_MAX;

		z_n.form_n.ClientSize = new Size(z_n.X_WIDTH*(z_n.X_MAX+1),z_n.Y_HIGH*z_n.Y_MAX);

		ybar_n.Scroll += new ScrollEventHandler(Ybar_v);
		xbar_n.Scroll += new ScrollEventHandler(Xbar_v);
		this.MouseDown += new MouseEventHandler(Mouse_down_v);
		this.MouseMove += new MouseEventHandler(Mouse_move_v);
		this.MouseUp += new MouseEventHandler(Mouse_up_v);
		this.MouseWheel += new MouseEventHandler(Mouse_wheel_v);
		string jobSSS_, securitySSS_ = "", SSS_;
		this.PreviewKeyDown+= new PreviewKeyDownEventHandler(Key_down_v);
		this.KeyPress+= new KeyPressEventHandler(Key_press_v);

		if(z_n.SW_OFF != z_n.sw_err) goto LABEL_ABORT;
		z_n.common_counter_v();
		z_n.common_a.Add(new data_l("!",z_n));
		if('F' == z_n.program_c)
		{
			jobSSS_ = 0 == arg_sx.Length ? "I.TXT" : arg_sx[0];
			if(!program_b(jobSSS_)) goto LABEL_ABORT;
		}
		for(int i=1;i<arg_sx.Length;i++)
		{
			if(!('F' == z_n.program_c))
			{
				if(1 == i)
				{
					z_n.exe_param_s = arg_sx[1].ToUpper();
					z_n.parameter_sx = arg_sx[1].ToUpper().Split('/');
					if(0 < z_n.parameter_sx.Length)
						if(!z_n.to_int_b(ref z_n.timeout_connect,z_n.parameter_sx[0],'+'))
							z_n.timeout_connect = 30;
					if(1 < z_n.parameter_sx.Length)
						if(!z_n.to_int_b(ref z_n.timeout_sql,z_n.parameter_sx[1],'+'))
							z_n.timeout_sql = 600;
					if(2 < z_n.parameter_sx.Length)
						if("TRACE" == z_n.parameter_sx[2]) z_n.sw_trace_s = "1";
					continue;
				}
				else if(2 == i)
				{
					if(arg_sx[i].Length > 2 && ".I" != arg_sx[i].Substring(arg_sx[i].Length-2).ToUpper())
					{
						if("I_SERVER" + z_n.DIR_S + "SET_I.TXT" == arg_sx[i].ToUpper())
						{
							if(0 == z_n.sw_setup) z_n.sw_setup = -1;
						}
						z_n.program_c = 'F';
						z_n.server_name_s = System.Environment.MachineName.ToUpper();
						if(!program_b(arg_sx[i])) goto LABEL_ABORT;
						continue;
					}
					else
					{
						if(!z_n.option_b(path_s + "BIN" + z_n.DIR_S,arg_sx[i])) goto LABEL_ABORT;
						continue;
					}
				}
				else if(3 == i)
				{
					if(0 < arg_sx[i].Length)
					{
						if(3 < arg_sx[i].Length)
							z_n.menu0_s = arg_sx[i].Substring(0,4).ToUpper();
						else if(3 == arg_sx[i].Length)
							z_n.menu0_s = "Z"+arg_sx[i].ToUpper();
						else if(2 == arg_sx[i].Length)
							z_n.menu0_s = "ZZ"+arg_sx[i].ToUpper();
						else if(1 == arg_sx[i].Length)
							z_n.menu0_s = "ZZZ"+arg_sx[i].ToUpper();
						if('A' > z_n.menu0_s[0] || 'Z' < z_n.menu0_s[0]
						||'A' > z_n.menu0_s[1] || 'Z' < z_n.menu0_s[1]
						||'A' > z_n.menu0_s[2] || 'Z' < z_n.menu0_s[2]
						||'A' > z_n.menu0_s[3] || 'Z' < z_n.menu0_s[3])
						{
							z_n.err_s = "MENU0("+z_n.menu0_s+")";
							goto LABEL_ABORT;
						}
					}
					if(5 < arg_sx[i].Length)
					{
						z_n.menu1_s = arg_sx[i].Substring(4,2);
						if('0' > z_n.menu1_s[0] || '4' < z_n.menu1_s[0]
						||'0' > z_n.menu1_s[1] || '9' < z_n.menu1_s[1]
						|| '4' ==  z_n.menu1_s[0] && '0' !=  z_n.menu1_s[1])
						{
							z_n.err_s = "MENU1("+z_n.menu1_s+")";
							goto LABEL_ABORT;
						}
					}
					if(7 < arg_sx[i].Length)
					{
						z_n.menu2_s = arg_sx[i].Substring(6,2);
						if('0' > z_n.menu2_s[0] || '4' < z_n.menu2_s[0]
						||'0' > z_n.menu2_s[1] || '9' < z_n.menu2_s[1]
						|| '4' ==  z_n.menu2_s[0] && '0' !=  z_n.menu2_s[1])
						{
							z_n.err_s = "menu2("+z_n.menu2_s+")";
							goto LABEL_ABORT;
						}
					}
					if(9 < arg_sx[i].Length)
					{
						z_n.menu3_s = arg_sx[i].Substring(8,2);
						if('0' > z_n.menu3_s[0] || '4' < z_n.menu3_s[0]
						||'0' > z_n.menu3_s[1] || '9' < z_n.menu3_s[1]
						|| '4' ==  z_n.menu3_s[0] && '0' !=  z_n.menu3_s[1])
						{
							z_n.err_s = "menu3("+z_n.menu3_s+")";
							goto LABEL_ABORT;
						}
					}
					z_n.job_s = z_n.menu0_s+z_n.menu1_s+z_n.menu2_s+z_n.menu3_s;
					continue;
				}
				else if(4 == i)
				{
					jobSSS_ = arg_sx[i].ToUpper();
					if(jobSSS_.StartsWith("TEST")) z_n.real_test_s = z_n.test_s = "TEST";
					if(jobSSS_.EndsWith("TRACE")) z_n.sw_trace_s = "1";
					continue;
				}
			}
			if(-1 != arg_sx[i].IndexOf('=') || 'F' != z_n.program_c)
			{
				string SSS_1 = "";
				jobSSS_ = "";
				z_n.name_value_b(ref SSS_1,ref jobSSS_,arg_sx[i]);
				jobSSS_ = z_n.arg_get_s(jobSSS_);
				if("ZZZZ_ARG_PASS" == SSS_1)
				{
					SSS_ = z_n.datetime_s(DateTime.Now,0).Substring(0,14);
					z_n.pass_date_s = SSS_.Substring(0,8);
					SSS_ = SSS_.Substring(8);
					for(int a=0;a< 10;a++)
					{
						if(jobSSS_ == z_n.pass_menu_s(securitySSS_,SSS_)+arg_sx[3])
						{
							z_n.person_security_s = securitySSS_;
							z_n.program_n.display_v(z_n.person_name_s,1,1,16,'N');
							break;
						}
						SSS_ = z_n.before_one_sec_s(SSS_);
					}
				}
				else
				{
					// COMMON ARG
					if("ZZZZ_ARG_PERSON" == SSS_1)
					{
						((data_l)z_n.security_a[z_n.program_n.PERSON]).data_s = z_n.person_s = jobSSS_;
					}
					else
					if("ZZZZ_ARG_PERSON_NAME" == SSS_1)
					{
						z_n.person_name_s = jobSSS_;
					}
					else
					if("ZZZZ_ARG_PERMISSION" == SSS_1)
					{
						z_n.person_permission_s = jobSSS_;
					}
					else
					if("ZZZZ_ARG_SECURITY" == SSS_1)
					{
						securitySSS_ = jobSSS_;
					}
					else
					if("ZZZZ_ARG_RETRY" == SSS_1)
					{
						zzzz_arg_retry_s = "0" == jobSSS_ ? "" : jobSSS_;
					}
					else
					if("ZZZZ_ARG_SLEEP" == SSS_1)
					{
						zzzz_arg_sleep_s = "0" == jobSSS_ ? "" : jobSSS_;
					}
					z_n.common_set_data_n(SSS_1,jobSSS_);
				}
			}
			else
			{
				if(!program_b(arg_sx[i])) goto LABEL_ABORT;
			}
		}
		if(!(0 == z_n.change_dir(z_n.path_s))) goto LABEL_ABORT;

		// Context Menu
		Context_menu_v();

		if("00" != z_n.job_s.Substring(8,2))
		{
			z_n.program_c = 'J';
			z_n.sw_exe = 9;
			if(!read_etc_b()) goto LABEL_ABORT;
		}
		if(!('F' == z_n.program_c))
		{
			if(!z_n.window_begin_b())
			{
				Caret_set_v();
				return;
			}
			if(!('J' == z_n.program_c) && !z_n.init_fix_b())
			{
				goto LABEL_ABORT;
			}
			if(!z_n.read_program_b()) goto LABEL_ABORT;
		}
		main_v(Keys.None,false,-1);
		return;
LABEL_ABORT:
		z_n.sw_err = z_n.SW_ABORT;
		z_n.sw_program = -9;
		FinishAndCheckAbort();
	}
	public bool program_b(string insertSSS_)
	{
		z_n.program_name_a.Add(insertSSS_);
		string locationSS_=(z_n.program_name_a.Count-1).ToString();
		if(!read_n.open_b(insertSSS_,"/"))
		{
			z_n.sw_err = z_n.SW_ABORT;
			return false;
		}
		for(int i=0;0==read_n.read();i++)
		{
			if(0 == i
			&& "* SET_I.TXT TALVONOR" == read_n.data_s
			&& -1 == z_n.sw_setup)
			{
				z_n.sw_setup = 1;
				z_n.person_s = " (SETUP)";
			}
			z_n.program_a.Add(locationSS_);
			z_n.program_a.Add(i.ToString());
			z_n.program_a.Add(read_n.data_s);
		}
		z_n.program_a_max = z_n.program_a.Count;
		read_n.close_v();
		return true;
	}
	public void main_v(Keys Keys_ni,bool shift_bi,int sw_ii)
	{
		if(-1 == sw_ii) goto LABEL_FETCH;
LABEL_LOOP1:;
		if(z_n.SW_ABORT != z_n.sw_err)
		{
			z_n.program_n.display_msg_v((string)z_n.lang_a[z_n.txt_run]);
			z_n.program_n.main_v(Keys_ni,shift_bi,sw_ii);
		}
LABEL_CHECK:;
		if(z_n.SW_OFF != z_n.sw_err)
		{
			FinishAndCheckAbort();
			z_n.sw_program = 0;
		}
		if(-1 == z_n.sw_program) goto LABEL_SKIPEND;
		z_n.real_test_s = z_n.test_s;
LABEL_LOOP2:;
		if(-2 != z_n.sw_program) goto LABEL_NOLOOPEND;
		z_n.sw_program = 0;
		z_n.program_list_n.add_last_v();
		Refresh();
LABEL_FETCH:;
		z_n.program_n.fetch_b();
		if(z_n.SW_OFF != z_n.sw_err) goto LABEL_CHECK;
		if(-2 == z_n.sw_program) goto LABEL_LOOP2;
		resize_v(1);
		if(-1 == z_n.sw_program) goto LABEL_SKIPEND;
LABEL_NOLOOPEND:;
		if('M' == z_n.program_c && 1==z_n.sw_program)
		{
			z_n.program_c = 'S';
			z_n.sw_program = 0;
		}
		int sw_lineno = z_n.sw_program;
		bool sw1_b = false;
		while(z_n.program_list_n.Programs.Count > sw_lineno)
		{
			z_n.program_n.end_b();
			z_n.program_list_n.del_last_v();
			if(!sw1_b)
			{
				sw1_b = true;
				if(z_n.program_list_n.Programs.Count > z_n.sw_program)
					sw_lineno = z_n.sw_program;
			}
			timer_v(0);
			z_n.title_bar_v();
		}
		z_n.sw_program = sw_lineno;
		if(0 == z_n.program_list_n.Programs.Count)
		{
			z_n.use_job(0);
			if(z_n.equal_b(z_n.program_c,'F','M') || 9 == z_n.sw_exe) // 9 == NON PRINTER
			{
				z_n.sql_n.sql_close_v(z_n.ROLLBACK,0);
				z_n.form_n.Close();
				z_n.sw_program = sw_lineno;
				return;
			}
			z_n.title_bar_v();
		}
		resize_v(1);
		if(0 < z_n.program_list_n.Programs.Count)
		{
			z_n.sw_program = 0;
			if(1 == z_n.sw_return_sql)
				z_n.sw_return_sql = 2;
		}
		else
		{
			z_n.sw_program = 1;
			if(z_n.equal_b(z_n.program_c,'S','J'))
			{
				if('S' == z_n.program_c)
					z_n.program_c = 'J';
				else
				{
					z_n.program_c = 'M';
					z_n.job_s = z_n.job_s.Substring(0,8) + "00";
				}
				z_n.sw_program = 0;
				z_n.program_list_n.add_last_v();
				Refresh();
				if(!read_etc_b()) goto LABEL_ERROR;
				if(!z_n.read_program_b()) goto LABEL_ERROR;
				z_n.title_bar_v();
				goto LABEL_FETCH;
			}
		}
		z_n.sw_program = -1;
		Keys_ni = Keys.None; sw_ii = 0;
		if(1 == z_n.sw_return_sql)
			z_n.sw_return_sql = 0;
		z_n.program_n.paint_list_n.on_paint_v(z_n);
		goto LABEL_LOOP1;
LABEL_ERROR:;
		z_n.sw_err = z_n.SW_ERROR;
		goto LABEL_CHECK;
LABEL_SKIPEND:;
		z_n.sql_n.sql_close_v(z_n.ROLLBACK,1);
	}
	void Caret_set_v()
	{
		try
		{
			z_n.program_n.keyboard_n.caret_set_v();
		}
		catch(Exception)
		{}
	}
	void Key_down_v(Object o_i,PreviewKeyDownEventArgs e_i)
	{
		if(0 == z_n.sw_keyboard)
		{
			z_n.beep_v();
		}
		else
		{
			z_n.sw_keyboard = 2;
			z_n.program_n.keyboard_n.caret_v(0);
			control_b = e_i.Control;
			Key_down_v(e_i.KeyCode,e_i.Shift,control_b,e_i.Alt);
			Caret_set_v();
		}
	}
	void Key_down_v(Keys Keys_ni,bool shift_bi,bool control_bi,bool alt_bi)
	{
		bool sw_cr_b = false;
		switch(Keys_ni)
		{
		case Keys.None:break;
		case Keys.Back:break;
		case Keys.Tab:
			if("START" != z_n.program_n.now_kind_s)	if(!shift_bi) sw_cr_b = true;
			break;
		case Keys.Return:sw_cr_b = true;break;
		case Keys.Escape:
			if(!z_n.program_n.sw_esc_b)
			if("DATA" != z_n.program_n.now_kind_s
			|| "INPUT" != z_n.program_n.program_s)
			{
				z_n.beep_v();
				return;
			}
			break;
		case Keys.Up:
			if(control_bi)
			{
				form_move_v(0,-1,shift_bi);
				return;
			}
			break;
		case Keys.Down:
			if(control_bi)
			{
				form_move_v(0, 1,shift_bi);
				return;
			}
			if("START" != z_n.program_n.now_kind_s) sw_cr_b = true;
			break;
		case Keys.Left:
			if(control_bi)
			{
				form_move_v(-1,0,shift_bi);
				return;
			}
			break;
		case Keys.Right:
			if(control_bi)
			{
				form_move_v(1,0,shift_bi);
				return;
			}
			if("START" != z_n.program_n.now_kind_s
			&& z_n.program_n.keyboard_n.end_position_b() && !shift_bi)
			{
				sw_cr_b = true;
				Keys_ni = Keys.Tab;
			}
			break;
		case Keys.Insert :
			if(shift_bi)
			{
				paste_v();
				return;
			}
			break;
		case Keys.Delete :
			if(shift_bi)
				Keys_ni = Keys.Back;
			break;
		case Keys.Next:sw_cr_b = true;break;
		case Keys.Prior :sw_cr_b = true;break;
		case Keys.Home :break;
		case Keys.End :break;
		case Keys.F1:
			help_v();
			return;
		case Keys.F2:
			menu_v();
			return;
		case Keys.F3:
			prog_v();
			return;
		case Keys.F4:
			if(alt_bi) return;
			job_v();
			return;
		case Keys.F5:
			if(shift_bi) z_n.program_n.scroll_y_line_up_v(2);else z_n.program_n.scroll_y_page_up_v(2);
			if(z_n.SW_ABORT == z_n.sw_err)	FinishAndCheckAbort();
			return;
		case Keys.F6:
			if(shift_bi) z_n.program_n.scroll_y_line_down_v(2);else z_n.program_n.scroll_y_page_down_v(2);
			if(z_n.SW_ABORT == z_n.sw_err)	FinishAndCheckAbort();
			return;
		case Keys.F7:
			if(shift_bi) z_n.program_n.scroll_x_line_up_v();else z_n.program_n.scroll_x_page_up_v();
			return;
		case Keys.F8:
			if(shift_bi) z_n.program_n.scroll_x_line_down_v();else z_n.program_n.scroll_x_page_down_v();
			return;
		default:
			return;
		}
		if(sw_cr_b)
		if(0 != z_n.listbox_n.PopupState)
		{
			if(!z_n.listbox_n.key_down_b(Keys_ni)) return;
		}
		if(0 != z_n.program_n.keyboard_n.key_down_v(Keys_ni,shift_bi,control_bi))
		{
			if(0 != z_n.listbox_n.PopupState)
				z_n.listbox_n.position_b();
			if(Keys.Up != Keys_ni) return;
		}
		main_v(Keys_ni,shift_bi,1);
		keyboard_scroll_v();
	}
	void Key_down_single_v(Keys Keys_ni,bool shift_bi,bool control_bi,bool alt_bi)
	{
		while(true)
		{
			if(sw_key_down_single_b || 1 != z_n.sw_keyboard)
			if(10 > z_n.sleep_count)
			{
				z_n.sleep_count++;
				System.Threading.Thread.Sleep(1000);
				continue;
			}
			z_n.sleep_count = 0;
			break;
		}
		sw_key_down_single_b = true;
		Key_down_v(Keys_ni,shift_bi,control_bi,alt_bi);
		sw_key_down_single_b = false;
	}
	void Key_press_v(Object o_i,KeyPressEventArgs e_i)
	{
		if(0 == z_n.sw_keyboard) return;
		if(control_b)
		{
			if(1441814 == e_i.KeyChar.GetHashCode()) { paste_v(); goto LABEL_CARET; }
			else if(65537 == e_i.KeyChar.GetHashCode()) { copy_v(); goto LABEL_CARET; }
			else if(1048592 == e_i.KeyChar.GetHashCode()) { print_v(); goto LABEL_CARET; }
			else if(196611 == e_i.KeyChar.GetHashCode())
			{
				z_n.program_n.keyboard_n.ctrl_c_v();
				goto LABEL_CARET;
			}
			return;
		}
		Key_press_v(e_i.KeyChar);
		e_i.Handled = true;
		try{
			if(1 == z_n.program_n.keyboard_n.sw_surrogate)
				return;
		}catch(Exception ){};
		keyboard_scroll_v();
LABEL_CARET:;
		Caret_set_v();
	}
	void Key_press_v(char c_ci)
	{
		if(z_n.equal_b(c_ci,'\r','\t','\b','\u001b')) return;
		int sw_x = z_n.program_n.keyboard_n.key_press_v(c_ci);
		if(1 == z_n.program_n.keyboard_n.sw_surrogate)
		{
			return;
		}
		if(0 != z_n.listbox_n.PopupState)
			if(!z_n.listbox_n.position_b())
			{
				if(0 == z_n.sw_keyboard)
				{
					z_n.sw_on_keyboard = 1;
					z_n.program_n.keyboard_n.caret_v();
					return;
				}
			}
		if(0 == sw_x) key_press_v();
	}
	public void keyboard_scroll_v()
	{
		int x = 0, sw_y=0;

		if(z_n.program_n == null
		|| !z_n.equal_b(z_n.program_n.now_kind_s,"DATA","START")) return;
		if(1 == z_n.program_n.sw_y_scroll)
		{
			x = z_n.program_n.keyboard_n.caret_line() - z_n.program_n.scroll_y_line_top;
			if(0 > x) x = 0;
			if(z_n.program_n.scroll_y_offset > x
			|| z_n.program_n.scroll_y_offset < (x = z_n.program_n.keyboard_n.caret_line() - z_n.program_n.form_y_max))
			{
				sw_y = 1;
				z_n.program_n.scroll_y_offset = x;
				ybar_n.Value = x;
				z_n.program_n.record_start_cnt = x;
			}
		}
		if(1 == z_n.program_n.sw_x_scroll)
		{
			x = z_n.program_n.keyboard_n.caret_column()-1;
			if(z_n.program_n.scroll_x_offset > x
			|| z_n.program_n.scroll_x_offset < (x = z_n.program_n.keyboard_n.caret_column_end_b() - 1 - z_n.program_n.form_x_max))
			{
				if("START" == z_n.program_n.now_kind_s) x = 0;
				sw_y = 1;
				xbar_n.Value = z_n.program_n.scroll_x_offset = x;
			}
		}
		if(1 == sw_y) z_n.program_n.paint_list_n.on_paint_v(z_n);
	}
	public bool read_etc_b()
	{
		int cnt1=0,i=0;
		data_l data_n = new data_l();

		if(!z_n.init_sw_b()) return false;
		if(!z_n.init_fix_b()) return false;
		if(!z_n.program_n.find_name_b(ref cnt1,ref data_n,"ZZZZ_VERSION1",z_n.fix_a))
		{
			z_n.err_s = "@ZZZZ_VERSION1 NOT FOUND";
			return false;
		}
		if(!z_n.to_int_b(ref i,data_n.data_s,'+'))
		{
			z_n.err_s = "@ZZZZ_VERSION1 NOT NUMERIC";
			return false;
		}
		if(i != version_l.VERSION1)
		{
			z_n.err_s = "@ZZZZ_VERSION1(" + i + ") != " + version_l.VERSION1 + " UNMATCH";
			return false;
		}

		if("ZZZZ010511" != z_n.job_s
		&& "ZZZZ010531" != z_n.job_s
		&& "ZZZZ010121" != z_n.job_s
		&& "ZZZZ010137" != z_n.job_s
		&& !z_n.job_s.EndsWith("00"))
		{
			if(!z_n.program_n.find_name_b(ref cnt1,ref data_n,"ZZZZ_VERSION2",z_n.fix_a))
			{
				z_n.err_s = "@ZZZZ_VERSION2 NOT FOUND(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 SKIP)";
				return false;
			}
			if(!z_n.to_int_b(ref i,data_n.data_s,'+'))
			{
				z_n.err_s = "@ZZZZ_VERSION2 NOT NUMERIC(RUN ZZZZ010531)";
				return false;
			}
			if(i > version_l.VERSION2)
			{
				z_n.err_s = "@ZZZZ_VERSION2(" + i + ") > " + version_l.VERSION2 + " UNMATCH(RUN ZZZZ010511)";
				return false;
			}
		}
		return true;
	}
	public void form_move_v(int x_ii,int y_ii,bool shift_bi)
	{
		point = z_n.form_n.DesktopLocation;
		Size size1=SystemInformation.PrimaryMonitorMaximizedWindowSize;
		Size size2=z_n.form_n.ClientSize;
		int i;
		if(0 != x_ii)
		{
			point.X += x_ii * z_n.X_WIDTH * (shift_bi ? 1 : 10);
			i = z_n.X_WIDTH+z_n.X_WIDTH - size2.Width;
			if(point.X < i) point.X = i;
			else
			{
				i = size1.Width-z_n.X_WIDTH-z_n.X_WIDTH-z_n.X_WIDTH-z_n.X_WIDTH-z_n.X_WIDTH;
				if(point.X > i) point.X = i;
			}
		}
		if(0 != y_ii)
		{
			point.Y += y_ii * z_n.Y_HIGH * (shift_bi ? 1 : 10);
			i = z_n.Y_HIGH+z_n.Y_HIGH - size2.Height;
			if(point.Y < i) point.Y = i;
			else
			{
				i = size1.Height - z_n.Y_HIGH - z_n.Y_HIGH;
				if(point.Y > i ) point.Y = i;
			}
		}
		z_n.form_n.SetDesktopLocation(point.X,point.Y);
	}
	public void key_press_v()
	{
		main_v(("START" == z_n.program_n.now_kind_s
		|| "SET" == z_n.program_n.now_kind_s && 0 == z_n.program_n.now_cnt)
		? Keys.None : Keys.Tab,false,1);
	}
	void err_v()
	{
		if(""!=z_n.db_error_s)
		{
			z_n.trace_v(1,"(DB_ERROR);" + z_n.db_error_s);
			z_n.trace_v(1,"(SQL_ERROR);" + z_n.sql_s);
		}
		z_n.trace_v(1,"(ERROR);" + z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s);
		if(sw_err_msg_b) return;
		sw_err_msg_b = true;
		if(z_n.err_s.Length > 512) z_n.err_s = z_n.set_form_length_s(z_n.err_s,512);
		if(z_n.err2_s.Length > 128) z_n.err2_s = z_n.set_form_length_s(z_n.err2_s,128);
		if(z_n.err3_s.Length > 128) z_n.err3_s = z_n.set_form_length_s(z_n.err3_s,128);
		timer_v(0);
		if("REAL" == z_n.test_s && z_n.job_s != "ZZZZ000000")
			z_n.error_log(("" == z_n.db_error_s ? ""
			: "DB[" + z_n.db_error_s + "]") + z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s);

		if(sw_abort)
		{
			if("" != zzzz_arg_retry_s)
			{
				int i1 = 0;
				int i2 = 0;
				try
				{
				 	i2 = Convert.ToInt32(zzzz_arg_retry_s);
			 		--i2;
				}
				catch(Exception ){}
				try
				{
					i1 = Convert.ToInt32(zzzz_arg_sleep_s);
					System.Threading.Thread.Sleep(i1*1000);
				}
				catch(Exception ){}
			 	z_n.process_i(z_n.job_s,("" == zzzz_arg_sleep_s ? "" : "ZZZZ_ARG_SLEEP="+zzzz_arg_sleep_s)
			 	+ " ZZZZ_ARG_RETRY=" + i2 + " ","REAL");
				return;
			}
			while(DialogResult.OK != MessageBox.Show(("" == z_n.db_error_s ? ""
			:"DB[" + z_n.db_error_s + "]")
			+ z_n.err_s + Environment.NewLine + z_n.err2_s + Environment.NewLine + z_n.err3_s
			,Text,MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2)) ;
			z_n.sw_err = z_n.SW_OFF;
		}
		else
		{
			write_l write_n = new write_l(z_n);
			if(write_n.open_b(z_n.os_drive_s+z_n.DIR_S+"I"+z_n.DIR_S+"TMP"+z_n.DIR_S+"ZZZZ_ABORT.TXT","ADD","UTF-8,W"))
			{
				write_n.write_b(z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s);
				write_n.close_v();
			}
		}
		z_n.err_s = z_n.err2_s = z_n.err3_s = "";
		sw_err_msg_b = false;
		z_n.sw_mouse = 2;
	}
	void help_v()
	{
		if(!('F' == z_n.program_c))
		z_n.process_i("ZZZZ010101","ZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER"
		+ " ZZZZ_ARG_JOB=" + z_n.job_s + " ","REAL");
	}
	void menu_v()
	{
		if(!('F' == z_n.program_c))
		z_n.process_i(z_n.job_s.Substring(0,8),"","REAL");
	}
	void prog_v()
	{
		if(!('F' == z_n.program_c))
		z_n.process_i("ZZZZ010201","ZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER"
		+ " ZZZZ_ARG_JOB=" + z_n.job_s + " ","REAL");
	}
	void job_v()
	{
		if(!('F' == z_n.program_c))
		z_n.process_i("ZZZZ010111","","REAL");
	}
	void copy_v()
	{
		string s = z_n.text_s + Environment.NewLine;
		int int1,y=1,x=1;
		for(int1=0;int1<z_n.program_n.paint_list_n.paint_a.Count;int1++)
		{
			paint_l paint_n = (paint_l)z_n.program_n.paint_list_n.paint_a[int1];
			if (paint_n.Row > y)
			{
				for(;paint_n.Row>y;y++) s = s + Environment.NewLine;
				x = 1;
			}
			if(paint_n.Column > x) s = s + "".PadRight(paint_n.Column-x);
			x = paint_n.Column;
			s = s + paint_n.data_s;
			x = x + z_n.form_length(paint_n.data_s);
		}
		try
		{
			Clipboard.SetDataObject(s + Environment.NewLine, true);
		}
		catch (Exception ){ }
	}
	void paste_v()
	{
		IDataObject iData;iData = Clipboard.GetDataObject();
		if(!iData.GetDataPresent(DataFormats.UnicodeText)) return;
		if(0 != z_n.sw_keyboard)
		z_n.program_n.keyboard_n.auto_v(0,(string)iData.GetData(DataFormats.UnicodeText));
		if(0 == z_n.sw_keyboard) key_press_v();
	}
	void print_v(Object o_i,System.Drawing.Printing.PrintPageEventArgs e_i)
	{
		float x_now = (float)e_i.MarginBounds.Width/(float)z_n.program_n.form_x_max;
		int y_now = "NOT" == z_n.program_n.program_s ? z_n.program_n.line_max
		: z_n.program_n.form_y_max;
		float y_big = (float)e_i.MarginBounds.Height / (2*y_now);
		float every = x_now < y_big ? x_now : y_big;
		Font font_now = new Font(z_n.font_org_s,every);
		try
		{
			e_i.Graphics.FillRectangle(z_n.Brush_nx[z_n.BACKCOLOR]
			,e_i.MarginBounds.Left,e_i.MarginBounds.Top
			,every*z_n.program_n.form_x_max,every*2*y_now);
		}
		catch (Exception ){}
		z_n.program_n.paint_list_n.on_paint_v(z_n,e_i.Graphics,1,(int)every,(int)every*2,font_now,e_i.MarginBounds.Left
		,e_i.MarginBounds.Top + (int)every*2,e_i.MarginBounds.Left+every*z_n.program_n.form_x_max);
		z_n.draw_string_v(e_i.Graphics,(int)every,z_n.text_s,font_now,Brushes.Black,e_i.MarginBounds.Left
		,e_i.MarginBounds.Top);
	}
	void Mouse_wheel_v(Object o_i,MouseEventArgs e_i)
	{
		if(0 < e_i.Delta)
			z_n.program_n.scroll_y_line_up_v(2);
		else
			z_n.program_n.scroll_y_line_down_v(2);
		Caret_set_v();
	}
	int y_mouse(int y_ii)
	{
		int y = y_ii / z_n.Y_HIGH + 1;
		if(1 > y) y = 1;
		return y;
	}
	int x_mouse(int x_ii)
	{
		int x = (x_ii + z_n.X_WIDTH/2)/z_n.X_WIDTH;
		if(1 > x) x = 1;
		return x;
	}
	void Mouse_down_v(Object o_i,MouseEventArgs e_i)
	{
		x_mouse_down = x_mouse(e_i.X);
		y_mouse_down = y_mouse(e_i.Y);

		if(z_n.FOCUS_ON_TO_ON > z_n.sw_focus)
		{
			z_n.sw_focus = z_n.FOCUS_ON_TO_ON;
			if(0 != z_n.sw_keyboard)
			{
				z_n.program_n.keyboard_n.caret_v();
			}
		}
		else if(MouseButtons.Left == e_i.Button) z_n.sw_mouse = 1;
	}
	void Mouse_move_v(Object o_i,MouseEventArgs e_i)
	{
		if(MouseButtons.Left != e_i.Button)	return;
		if(z_n.equal_b(z_n.sw_mouse,0,1))
			if(x_mouse_down != x_mouse(e_i.X)) z_n.sw_mouse = 2;

		if(2 == z_n.sw_mouse && x_mouse_down < x_mouse(e_i.X))
		{
			if(null != z_n.mouse_paint_n)
			{
				z_n.mouse_paint_n.on_paint_v(z_n);
				z_n.mouse_paint_n = null;
			}
			y_offset = z_n.program_n.offset_y_i(y_mouse_down,x_mouse_down);
			x_offset = z_n.program_n.offset_x_i(y_mouse_down);
			int x;
			for(int i=0;i<z_n.program_n.paint_list_n.paint_a.Count;i++)
			{
				z_n.mouse_paint_n = (paint_l)z_n.program_n.paint_list_n.paint_a[i];
				if(z_n.mouse_paint_n.Row-y_offset > y_mouse_down)
					{ break; }
				else if(z_n.mouse_paint_n.Row-y_offset == y_mouse_down
				&& z_n.mouse_paint_n.Column-x_offset <= x_mouse_down
				&& z_n.mouse_paint_n.Column+ z_n.mouse_paint_n.length-x_offset> x_mouse_down)
				{
					z_n.sw_mouse = 3;
					x = x_mouse_down - z_n.mouse_paint_n.Column + x_offset;
					x_mouse_down -= z_n.form_position_code(z_n.mouse_paint_n.data_s,x);

					x = x_mouse_down-z_n.mouse_paint_n.Column+x_offset;
					x_mouse_stop = x_mouse_start = z_n.form_position(z_n.mouse_paint_n.data_s,x);
					break;
				}
			}
		}
		if(3 == z_n.sw_mouse) Mouse_copy_v(x_mouse(e_i.X));
	}
	void Mouse_copy_v(int x_ii)
	{
		if(null == z_n.mouse_paint_n) return;
		y_offset = z_n.program_n.offset_y_i(y_mouse_down,x_mouse_down);
		x_offset = z_n.program_n.offset_x_i(y_mouse_down);

		int x = z_n.mouse_paint_n.Column+z_n.mouse_paint_n.length-x_offset;
		if(x < x_ii) x_ii = x;

		x = x_ii - z_n.mouse_paint_n.Column + x_offset;
		x_ii += z_n.form_position_code(z_n.mouse_paint_n.data_s,x);
		if (x_mouse_stop < x_ii) x_mouse_stop = x_ii;
		int y = z_n.form_position(z_n.mouse_paint_n.data_s,x_mouse_stop-z_n.mouse_paint_n.Column+x_offset);
		if(y <= x_mouse_start) return;
		string s = z_n.mouse_paint_n.data_s.Substring(x_mouse_start,y-x_mouse_start);
		if(z_n.text_renderer_b(
		z_n.Graphics_n, s,
			x_mouse_down,
			y_mouse_down,
		z_n.mouse_paint_n.Font_n, Color.Black, z_n.Brush_n('D'), 0f, 0f, 0))
		{
			try
			{
				Clipboard.SetDataObject(s, true);
			}
			catch (Exception ){ }
		}
	}
	void Mouse_up_v(Object o_i,MouseEventArgs e_i)
	{
		if(MouseButtons.Left != e_i.Button) goto LABEL_ERR;
		if(3 == z_n.sw_mouse)
		{
			z_n.sw_mouse = 0;
			Mouse_copy_v(x_mouse(e_i.X));
			return;
		}
		if(2 == z_n.sw_mouse || 0 == z_n.sw_keyboard)
		{
			z_n.sw_mouse = 0;
			return;
		}
		y_offset = z_n.program_n.offset_y_i(y_mouse_down,x_mouse_down);
		x_offset = z_n.program_n.offset_x_i(y_mouse_down);
		if(1 != z_n.sw_mouse) return;
		z_n.sw_mouse = 0;
		if(1 == y_mouse_down)
		{
			Key_down_single_v(Keys.Escape,false,false,false);
			goto LABEL_ERR;
		}
		else if(y_mouse_down == z_n.program_n.keyboard_n.caret_line() - y_offset
		&& (x_mouse_down == z_n.program_n.keyboard_n.caret_column_form() - x_offset
		|| (x_mouse_down == z_n.program_n.keyboard_n.caret_column_form() - x_offset +1 && 2 == z_n.program_n.keyboard_n.caret_length())))
		{
			paste_v();
			goto LABEL_ERR;
		}
		else
		if(z_n.equal_b(z_n.program_n.now_kind_s,"START","SET"))
		{
			if(z_n.program_n.click_data_top == y_mouse_down)
			{
				z_n.program_n.scroll_y_page_up_v(1);
				goto LABEL_ERR;
			}
			if(z_n.program_n.click_data_bottom == y_mouse_down)
			{
				if("OUTPUT" == z_n.program_n.program_s
				&& z_n.program_n.CONTROL_IX[z_n.program_n.C_0] != 0
				|| "INPUT" == z_n.program_n.program_s
				&& 0 != z_n.program_n.CONTROL_IX[z_n.program_n.C_2])
					if(z_n.program_n.line_now + z_n.program_n.page_now * z_n.program_n.form_max + 1 > z_n.program_n.record_max)
						goto LABEL_ERR;
				z_n.program_n.scroll_y_page_down_v(1);
				goto LABEL_ERR;
			}
			line_cnt = y_mouse_down - z_n.program_n.line_start + 1;
			if( 1 < z_n.program_n.line_offset)
				line_cnt = ( line_cnt + z_n.program_n.line_offset) / (1 > z_n.program_n.line_offset ? 1 : z_n.program_n.line_offset);
			column_cnt = x_mouse_down/(1 > z_n.program_n.column_offset ? 1 : z_n.program_n.column_offset) + 1;
			if(column_cnt > z_n.program_n.column_occurs) column_cnt = z_n.program_n.column_occurs;
			cnt = line_cnt+(column_cnt-1)* z_n.program_n.line_occurs;
			if( "OUTPUT" == z_n.program_n.program_s
			&& z_n.program_n.CONTROL_IX[z_n.program_n.C_0] != 0
			|| "INPUT" == z_n.program_n.program_s
			&& 0 != z_n.program_n.CONTROL_IX[z_n.program_n.C_2])
				if(cnt+(z_n.program_n.page_now-1) * z_n.program_n.form_max > z_n.program_n.record_max) goto LABEL_SKIP4;
			if(1 > line_cnt || z_n.program_n.line_occurs < line_cnt) goto LABEL_SKIP4;
			z_n.program_n.click_line_cnt = line_cnt;
			z_n.program_n.click_column_cnt = column_cnt;
			if("SET" == z_n.program_n.now_kind_s)
			{
				if(z_n.program_n.set_input_start == z_n.program_n.now_cnt
				&& ("OUTPUT"!=z_n.program_n.program_s
				|| 0 != z_n.program_n.CONTROL_IX[z_n.program_n.C_0]))
				{
					Key_down_single_v(Keys.Left,false,false,false);
				}
				else goto LABEL_ERR;
			}
			else if(z_n.program_n.line_cnt == z_n.program_n.click_line_cnt
			&& z_n.program_n.column_cnt == z_n.program_n.click_column_cnt)
			{
				if("INPUT" == z_n.program_n.program_s
				&& 0 != z_n.program_n.CONTROL_IX[z_n.program_n.C_0])
					goto LABEL_SKIP3;
				goto LABEL_SKIP;
			}
			z_n.program_n.sw_click_program_b = true;
			Key_down_single_v(Keys.None,false,false,false);
LABEL_SKIP:;
			if("OUTPUT"!=z_n.program_n.program_s) goto LABEL_SKIP4;
LABEL_SKIP3:;
			Key_press_v('0');
			goto LABEL_ERR;
		}
LABEL_SKIP4:;
		if("START" == z_n.program_n.now_kind_s
		&& 1 < y_mouse_down && z_n.program_n.click_data_top > y_mouse_down)
		{
			Key_down_single_v(Keys.Left,false,false,false);
			goto LABEL_ERR;
		}
		if("SET" == z_n.program_n.now_kind_s)
		{
			if(z_n.program_n.click_set_top <= y_mouse_down
			&& z_n.program_n.click_set_bottom >= y_mouse_down )
			{
				Mouse_move_v(z_n.program_n.set_a,e_i.X,0,0);
				goto LABEL_ERR;
			}
		}
		if("DATA" == z_n.program_n.now_kind_s)
		{
			Mouse_move_v(
			z_n.program_n.data_a,e_i.X,x_offset,y_offset
			+ ("NOT"==z_n.program_n.program_s ? 0 : 1)
			-(z_n.program_n.line_cnt-1)*z_n.program_n.line_offset
			-1-z_n.program_n.scroll_y_line_top);
		}
LABEL_ERR:;
		Caret_set_v();
		if(z_n.SW_ABORT == z_n.sw_err)	FinishAndCheckAbort();
	}
	void Mouse_move_v(System.Collections.ArrayList a_ai,int x_ii,int x_offset_ii,int y_offset_ii)
	{
		int i;
		for(i=z_n.program_n.now_cnt;!(-1==i);i=((data_l)a_ai[i]).left_cnt)
		{
			if(0 < i && a_ai.Count > i)
				if(Mouse_move2_b(i,1,(data_l)a_ai[i],x_ii,x_offset_ii,y_offset_ii))
					return;
		}
		for(i=z_n.program_n.now_cnt;i< a_ai.Count;i++)
		{
			if(Mouse_move2_b(i,1,(data_l)a_ai[i],x_ii,x_offset_ii,y_offset_ii))
				return;
		}
		for(i=1;i<z_n.program_n.now_cnt;i++)
		{
			if(Mouse_move2_b(i,0,(data_l)a_ai[i],x_ii,x_offset_ii,y_offset_ii))
				return;
		}
	}
	bool Mouse_move2_b(int i_ii,int sw_ii,data_l data_ni,int x_ii,int x_offset_ii,int y_offset_ii)
	{
		if('N' == data_ni.mark2_c) return false;
		if(Mouse_point_b(x_ii,data_ni,x_offset_ii,y_offset_ii))
		{
			if('O' == data_ni.mark2_c)
			{
				// CLICK
				if("NOT" == z_n.program_n.program_s
				|| "SET" == z_n.program_n.now_kind_s)
				{
					z_n.program_n.section_n.section("CLICK",data_ni);
					if(z_n.sw_click_b || z_n.SW_OFF != z_n.sw_err)
					{
						z_n.sw_click_b = false;
						key_press_v();
					}
				}
				return true;
			}
			else
			if(i_ii == z_n.program_n.now_cnt
			&& "SET" == z_n.program_n.now_kind_s)
			{
				Key_down_single_v(Keys.Return,false,false,false);
				return true;
			}
			else
			if(x_ii == z_n.program_n.now_cnt || 0 == sw_ii)
			{ return true; }
			else
			{
				if(i_ii < z_n.program_n.now_cnt)
					z_n.program_n.now_cnt = i_ii;
				else z_n.program_n.skip_cnt = i_ii;
				Key_down_single_v(Keys.None,false,false,false);
				return true;
			}
		}
		return false;
	}
	bool Mouse_point_b(int x_ii,data_l data_ni,int x_offset_ii,int y_offset_ii)
	{
		if(y_mouse_down == data_ni.line - y_offset_ii
		&& x_ii >= (data_ni.column - x_offset_ii - 1) * z_n.X_WIDTH - 1
		&& x_ii < (data_ni.column - x_offset_ii + data_ni.length0) * z_n.X_WIDTH - 1)
		return true;
		else return false;
	}
	public void resize_v(int sw_ii)
	{
		if(null == z_n.program_n) return;
		int x = z_n.X_WIDTH*(z_n.program_n.form_x_max+1)
		+ (0 == z_n.program_n.sw_y_scroll ? 0 : 1) * z_n.Y_HIGH;
		int y = z_n.Y_HIGH * z_n.program_n.form_y_max
		+ z_n.program_n.sw_x_scroll * z_n.Y_HIGH;
		point = z_n.form_n.DesktopLocation;
		Size size1 = SystemInformation.PrimaryMonitorSize;

		if(1 == sw_ii
		|| z_n.program_n.sw_x_scroll != z_n.scroll_x_now
		|| z_n.program_n.sw_y_scroll != z_n.scroll_y_now
		|| x != z_n.x_now || y != z_n.y_now)
		{
			if(y != z_n.y_now || x != z_n.x_now)
				z_n.form_n.ClientSize = new Size(x,y);
			if(1 == sw_ii || z_n.program_n.sw_x_scroll != z_n.scroll_x_now || x != z_n.x_now)
			{
				if(size1.Width - point.X - z_n.Y_HIGH*5 < x) point.X =z_n.X_WIDTH;
				if(0 == z_n.program_n.sw_x_scroll)
					Controls.Remove(xbar_n);
				else
				{
					z_n.program_n.scroll_cnt = 0;
					xbar_n.Value = 0;
					xbar_n.SmallChange = 1;
					xbar_n.LargeChange = z_n.program_n.form_x_max+1;
					xbar_n.Maximum = (z_n.program_n.form_right_max / xbar_n.LargeChange
						+ (z_n.program_n.form_right_max % xbar_n.LargeChange == 0 ? 0 : 1))
						* xbar_n.LargeChange - 1;
					xbar_n.Size = new Size(z_n.X_WIDTH*z_n.program_n.form_x_max,z_n.Y_HIGH);
					xbar_n.Dock = DockStyle.Bottom;
					Controls.Add(xbar_n);
				}
				z_n.scroll_x_now = z_n.program_n.sw_x_scroll;
			}

			if(1 == sw_ii || z_n.program_n.sw_y_scroll != z_n.scroll_y_now || y != z_n.y_now)
			{
				if(size1.Height - point.Y - z_n.Y_HIGH*5 < y) point.Y =z_n.Y_HIGH;
				if(0 == z_n.program_n.sw_y_scroll)
				{
					Controls.Remove(ybar_n);
				}
				else
				{
					z_n.program_n.scroll_cnt = 0;
					ybar_n.Value = 0;
					ybar_n.SmallChange = 1;
					ybar_n.LargeChange = z_n.program_n.y_largechange;
					ybar_n.Maximum = z_n.program_n.y_maximum;
					ybar_n.Size = new Size(z_n.Y_HIGH,z_n.Y_HIGH*z_n.program_n.form_y_max);
					ybar_n.Dock = DockStyle.Right;
					Controls.Add(ybar_n);
				}
				z_n.scroll_y_now = z_n.program_n.sw_y_scroll;
			}
			z_n.y_now = y; z_n.x_now = x;
			z_n.form_n.SetDesktopLocation(point.X,point.Y);
		}
	}
	void Ybar_v(Object o_i,ScrollEventArgs e_i)
	{
		z_n.program_n.scroll_y_v(ybar_n.Value+1,2);
		if(z_n.SW_ABORT == z_n.sw_err) FinishAndCheckAbort();
	}
	void Xbar_v(Object o_i,ScrollEventArgs e_i)
	{
		z_n.program_n.scroll_x_v(xbar_n.Value);
	}
	protected override void OnResize(EventArgs e_i)
	{
		if(sw_load_b)
			resize_v(1);
	}
	protected override void OnPaint(PaintEventArgs e_i)
	{
		if(z_n.FOCUS_OFF_TO_ON == z_n.sw_focus)	z_n.sw_focus = z_n.FOCUS_ON_TO_ON;
		try{
			z_n.program_n.paint_list_n.on_paint_v(z_n);
		}catch (Exception ){}
		FinishAndCheckAbort();
		Caret_set_v();
	}

	public void FinishAndCheckAbort()
	{
		if(sw_err_msg_b) return;
		if(!(z_n.SW_OFF == z_n.sw_err)) err_v();
		if(z_n.SW_ABORT == z_n.sw_err
		&& 'J' != z_n.program_c
		|| -9 == z_n.sw_program)
			z_n.form_n.Close();
	}
	protected override void OnLostFocus(EventArgs e_i)
	{
		try
		{
			z_n.sw_focus = z_n.FOCUS_OFF;
			if(0 != z_n.sw_keyboard)
			{
				z_n.program_n.keyboard_n.caret_v();
			}
		}
		catch(Exception ){}
	}
	protected override void OnGotFocus(EventArgs e_i)
	{
		if(z_n.equal_b(z_n.sw_focus,z_n.FOCUS_START,z_n.FOCUS_OFF))
			z_n.sw_focus = z_n.FOCUS_OFF_TO_ON;
		Caret_set_v();
	}
	void help_v(Object o_i,EventArgs e_i) { help_v(); }		
	void menu_v(Object o_i,EventArgs e_i) { menu_v(); }		
	void prog_v(Object o_i,EventArgs e_i) { prog_v(); }		
	void job_v(Object o_i,EventArgs e_i) { job_v(); }
	void scroll_y_page_up_v(Object o_i,EventArgs e_i)
	{
		z_n.program_n.scroll_y_page_up_v(2);
		if(z_n.SW_ABORT == z_n.sw_err)	FinishAndCheckAbort();
		Caret_set_v();
	}
	void scroll_y_page_down_v(Object o_i,EventArgs e_i)
	{ 
		z_n.program_n.scroll_y_page_down_v(2);
		if(z_n.SW_ABORT == z_n.sw_err)	FinishAndCheckAbort();
		Caret_set_v();
	}
	void scroll_y_line_up_v(Object o_i,EventArgs e_i)
	{
		z_n.program_n.scroll_y_line_up_v(2);
		if(z_n.SW_ABORT == z_n.sw_err)	FinishAndCheckAbort();
		Caret_set_v();
	}
	void scroll_y_line_down_v(Object o_i,EventArgs e_i)
	{ 
		z_n.program_n.scroll_y_line_down_v(2);
		if(z_n.SW_ABORT == z_n.sw_err)	FinishAndCheckAbort();
		Caret_set_v();
	}
	void scroll_x_page_up_v(Object o_i,EventArgs e_i) { z_n.program_n.scroll_x_page_up_v(); }		
	void scroll_x_page_down_v(Object o_i,EventArgs e_i)
	{
		z_n.program_n.scroll_x_page_down_v();
	}
	void scroll_x_line_up_v(Object o_i,EventArgs e_i) { z_n.program_n.scroll_x_line_up_v(); }		
	void scroll_x_line_down_v(Object o_i,EventArgs e_i) { z_n.program_n.scroll_x_line_down_v(); }		
	void copy_v(Object o_i,EventArgs e_i) { copy_v(); }		
	void paste_v(Object o_i,EventArgs e_i)
	{
		paste_v();
		Caret_set_v();
	}
	void print_v(Object o_i,EventArgs e_i) { print_v(); }
	void ime_on_v(Object o_i,EventArgs e_i)
	{
		z_n.sc_n.ImeMode = ImeMode.On;
	}
	void ime_off_v(Object o_i,EventArgs e_i)
	{
		z_n.sc_n.ImeMode = ImeMode.Off;
	}
	void print_v()
	{
		try
		{
			System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
			PrintDialog pdl = new PrintDialog();
			pdl.Document = pd;
			DialogResult result = pdl.ShowDialog();
			if (result == DialogResult.OK)
			{
				pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(print_v);
				pd.Print();
			}
		}
		catch (System.Exception ex)
		{
			MessageBox.Show(ex.Message, "Print",MessageBoxButtons.OK);
		}
	}
	public void timer_v(int i_ii)
	{
		z_n.timer = i_ii;
		if(0 == z_n.timer)
		{
			if(1 == z_n.sw_beep) z_n.sw_beep = 0;
			Timer_n.Stop();
			Timer_n.Close();
			return;
		}
		Timer_n.Interval = z_n.timer;
		Timer_n.AutoReset = true;
		Timer_n.Start();
	}
	public void timer_udp_v()
	{
		Timer_udp_n.Interval = 1;
		Timer_udp_n.AutoReset = true;
		Timer_udp_n.Start();
	}
	void On_timer_v(Object o_i,System.Timers.ElapsedEventArgs e_i)
	{
		if(1 != z_n.sw_keyboard) return;
		Timer_n.Stop();
		Timer_n.Close();
		if(0 != z_n.sw_beep)	z_n.beep_v();
		Key_down_single_v(Keys.Return,false,false,false);
		Refresh();
	}
	void On_timer_udp_v(Object o_i,System.Timers.ElapsedEventArgs e_i)
	{
		if(1 != z_n.sw_keyboard) return;
		Timer_udp_n.Stop();
		Timer_udp_n.Close();
		z_n.socket_n.receive_cancel();
		if(0 != z_n.sw_beep_udp)	z_n.beep_v();
		Key_down_single_v(Keys.Return,false,false,false);
		Refresh();
	}
	void Context_menu_v()
	{
		ContextMenu cm=new ContextMenu();
		if('F' == z_n.program_c)
		{}else
		{
			MenuItem item_n1=new MenuItem();
			MenuItem item_n2=new MenuItem();
			MenuItem item_n3=new MenuItem();
			MenuItem item_n4=new MenuItem();
			item_n1.Text = "       (F1)=Help";
			item_n2.Text = "       (F2)=Menu";
			item_n3.Text = "       (F3)=Program Source";
			item_n4.Text = "       (F4)=Menu List";
			item_n1.Click+=new EventHandler(help_v);
			item_n2.Click+=new EventHandler(menu_v);
			item_n3.Click+=new EventHandler(prog_v);
			item_n4.Click+=new EventHandler(job_v);
			cm.MenuItems.Add(item_n1);
			cm.MenuItems.Add(item_n2);
			cm.MenuItems.Add(item_n3);
			cm.MenuItems.Add(item_n4);
		}
			MenuItem item_n5=new MenuItem();
			MenuItem item_n6=new MenuItem();
			MenuItem item_n7=new MenuItem();
			MenuItem item_n8=new MenuItem();
			MenuItem item_n9=new MenuItem();
			MenuItem item_n10=new MenuItem();
			MenuItem item_n11=new MenuItem();
			MenuItem item_n12=new MenuItem();
			MenuItem item_n13=new MenuItem();
			MenuItem item_n14=new MenuItem();
			MenuItem item_n15=new MenuItem();
			MenuItem item_n16=new MenuItem();
			MenuItem item_n17=new MenuItem();
			item_n5.Text = "       (F5)=Scroll Up Page";
			item_n6.Text = "(Shift+F5)=Scroll Up";
			item_n7.Text = "       (F6)=Scroll Down Page";
			item_n8.Text = "(Shift+F6)=Scroll Down";
			item_n9.Text = "       (F7)=Scroll Rigth Page";
			item_n10.Text = "(Shift+F7)=Scroll Rigth";
			item_n11.Text = "       (F8)=Scroll Left Page";
			item_n12.Text = "(Shift+F8)=Scroll Left";
			item_n13.Text = "  (Ctrl+P)=Print";
			item_n14.Text = "  (Ctrl+A)=All Copy";
			item_n15.Text = "  (Ctrl+V)=Paste";
			item_n16.Text = "IME On";
			item_n17.Text = "IME Off";
			item_n5.Click+=new EventHandler(scroll_y_page_up_v);
			item_n6.Click+=new EventHandler(scroll_y_line_up_v);
			item_n7.Click+=new EventHandler(scroll_y_page_down_v);
			item_n8.Click+=new EventHandler(scroll_y_line_down_v);
			item_n9.Click+=new EventHandler(scroll_x_page_up_v);
			item_n10.Click+=new EventHandler(scroll_x_line_up_v);
			item_n11.Click+=new EventHandler(scroll_x_page_down_v);
			item_n12.Click+=new EventHandler(scroll_x_line_down_v);
			item_n13.Click+=new EventHandler(print_v);
			item_n14.Click+=new EventHandler(copy_v);
			item_n15.Click+=new EventHandler(paste_v);
			item_n16.Click+=new EventHandler(ime_on_v);
			item_n17.Click+=new EventHandler(ime_off_v);
			cm.MenuItems.Add(item_n5);
			cm.MenuItems.Add(item_n6);
			cm.MenuItems.Add(item_n7);
			cm.MenuItems.Add(item_n8);
			cm.MenuItems.Add(item_n9);
			cm.MenuItems.Add(item_n10);
			cm.MenuItems.Add(item_n11);
			cm.MenuItems.Add(item_n12);
			cm.MenuItems.Add(item_n13);
			cm.MenuItems.Add(item_n14);
			cm.MenuItems.Add(item_n15);
			cm.MenuItems.Add(item_n15);
			cm.MenuItems.Add(item_n16);
			cm.MenuItems.Add(item_n17);
		ContextMenu = cm;
	}
	protected override void Dispose(bool disposing)
	{
		while(0 < z_n.program_list_n.Programs.Count)
		{
			z_n.program_n.end_b();
			z_n.program_list_n.del_last_v();
			timer_v(0);
		}
		z_n.use_job(0);
		z_n.window_end_v();
		if(disposing)
		if(Container_n != null)
		{
			Container_n.Dispose();
			Container_n = null;
		}
		base.Dispose(disposing);
	}
}
