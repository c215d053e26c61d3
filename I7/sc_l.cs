/*
 * Hosts a character-cell screen inside a form and runs its program loop. When the form's Load
 * event fires, the code builds z_n, reads the language and program text files, handles the
 * command-line arguments and calls main_v. main_v steps z_n.program_n until the program list
 * empties or an error stops it. Key, mouse-click and timer events end up in key_down_v,
 * key_press_v or main_v, then restore the caret and call fin_v on an abort. fin_v sends a pending
 * error through err_v, which traces it and then relaunches the job, shows a repeating message box,
 * or appends it to an abort file. resize_v sizes the form and scrollbars from the program's screen
 * and caches the result in z_n.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Timers;
/// <summary>
/// Most of the data used here lives on z_n, which exists only after on_load_v; caret_set_v catches
/// exceptions and OnResize waits for sw_load_b so that handlers running earlier do no harm.
/// </summary>
public class sc_l : ScrollableControl
{
/// <summary>
/// Created in on_load_v; resize_v adds each bar to Controls or removes it according to sw_y_scroll
/// and sw_x_scroll, and ybar_v and xbar_v pass on its Value.
/// </summary>
public ybar_l       ybar_n;
public xbar_l       xbar_n;
    /// <summary>
    /// Scratch values for mouse_up_v: the clicked line within a record block, the clicked column
    /// block, and the record slot line_cnt + (column_cnt - 1) * line_occurs.
    /// </summary>
    private int         line_cnt,column_cnt,cnt;
    /// <summary>
    /// Drag-copy state. The down values are cells from x_mouse and y_mouse at the press, start and
    /// stop are character indexes into z_n.mouse_paint_n.data_s, and the offsets come from
    /// offset_x_i and offset_y_i.
    /// </summary>
    private int         x_mouse_down,x_mouse_start,x_mouse_stop,x_offset;
    private int         y_mouse_down,y_offset;
    /// <summary>
    /// Working copy of the form's desktop location, adjusted and written back by form_move_v and
    /// resize_v.
    /// </summary>
    private Point       point;

    private System.ComponentModel.Container Container_n;
    /// <summary>
    /// Set once z_n exists, so that OnResize stops ignoring resizes.
    /// </summary>
    private bool        sw_load_b;
    /// <summary>
    /// Re-entry guard set while err_v is reporting; err_v and fin_v return at once while it is set,
    /// so a paint or timer during the message box cannot report the same error again.
    /// </summary>
    private bool        sw_err_msg_b;
    /// <summary>
    /// True while key_down_single_v is inside key_down_v; other calls to key_down_single_v wait on
    /// it.
    /// </summary>
    private bool        sw_key_down_single_b;
    /// <summary>
    /// Control state from the latest PreviewKeyDown; key_press_v uses it to read the next character
    /// as a Ctrl shortcut instead of input.
    /// </summary>
    private bool        control_b;
    /// <summary>
    /// Starts true; any argument equal to ZZZZ_ABORT=NO, in any case, clears it, and err_v then
    /// appends errors to ZZZZ_ABORT.TXT instead of retrying or showing a message box.
    /// </summary>
    private bool        sw_abort = true;
    private string[]    arg_sx;
    private form_l      form_n;
    private z_l         z_n;
    private read_l      read_n;
    /// <summary>
    /// Auto-reset timer started by timer_v; a tick that finds sw_keyboard at 1 stops it and feeds a
    /// Return key. System.Timers.Timer raises Elapsed on a thread-pool thread.
    /// </summary>
    private System.Timers.Timer Timer_n = new System.Timers.Timer();
    /// <summary>
    /// Auto-reset timer started at 1 ms by timer_udp_v; its tick cancels the socket receive and
    /// feeds a Return key.
    /// </summary>
    private System.Timers.Timer Timer_udp_n = new System.Timers.Timer();
    /// <summary>
    /// Retry delay in seconds and remaining retry count, taken from ZZZZ_ARG_SLEEP and
    /// ZZZZ_ARG_RETRY. A value of "0" is stored as empty, and an empty retry count turns off the
    /// relaunch in err_v.
    /// </summary>
    public string zzzz_arg_sleep_s = String.Empty;
    public string zzzz_arg_retry_s = String.Empty;
    public string path_s = String.Empty;

/// <summary>
/// Only records the arguments and the abort switch; all other setup is deferred to on_load_v, which
/// runs on the form's Load event.
/// </summary>
public sc_l(string[] arg_sxi,form_l form_ni)
{
    arg_sx = arg_sxi;

    for(int cnt=0;cnt<arg_sx.Length;cnt++)
    {
        if("ZZZZ_ABORT=NO" == arg_sx[cnt].ToUpper())
        {
            sw_abort = false;
        }
    }
    form_n = form_ni;
    form_n.Load += new System.EventHandler(on_load_v);
}
/// <summary>
/// Builds z_n and the helpers, loads the language, sizes the form and wires the input events. It
/// then reads the program text, handles arguments 1 onward and starts main_v. A failure in argument
/// handling jumps to L1, which marks an abort with sw_program -9 so that fin_v reports it and
/// closes the form. A failed window_begin_b jumps to L0, which only sets the caret.
/// </summary>
public void on_load_v(object o_i, System.EventArgs e_i)
{
    int     cnt;

    // z_n must come first, because every later step reads or writes its fields.
    z_n = new z_l(this, form_n);
    sw_load_b = true;
//  initial SETUP
    z_n.program_list_n = new program_list_l(z_n);
    // The timer handlers are subscribed only here; timer_v and timer_udp_v just set intervals and
    // start or stop the timers.
    Timer_n.Elapsed += new System.Timers.ElapsedEventHandler(on_timer_v);
    Timer_udp_n.Elapsed += new System.Timers.ElapsedEventHandler(on_timer_udp_v);

    ybar_n = new ybar_l();
    xbar_n = new xbar_l();
    ybar_n.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right);
    xbar_n.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);

    read_n = new read_l(z_n);
    // For example, with os_drive_s "C:" and DIR_S "\" this gives C:\I\, and z_n.path_s becomes
    // C:\I\TMP.
    path_s = z_n.os_drive_s + z_n.DIR_S + "I" + z_n.DIR_S;
    z_n.path_s = path_s + "TMP";

    z_n.listbox_n = new listbox_l(z_n);
//  1.check arg_sx[0]  SET_I.TXT? or SET.TXT
    if(1 < arg_sx.Length && 2 == arg_sx[0].Length)
    {
        // With two or more arguments and a first argument of exactly two characters, that argument
        // is the language code and program_c is left unchanged. Otherwise the run uses file mode
        // 'F', and the first argument, if any, names a program text file.
        z_n.lang_s = arg_sx[0].ToUpper();
    }
    else
    {
    z_n.program_c = 'F';
    z_n.server_name_s = System.Environment.MachineName.ToUpper();
    if(0 < arg_sx.Length)
    {
    // The language may also come from the file name: the two characters before the last dot, when
    // an underscore precedes them. For SET_EN.TXT the dot is at 6 and index 3 is '_', so lang_s
    // becomes EN; with no dot the end of the name is used, so SET_EN works too.
    cnt = arg_sx[0].LastIndexOf('.');
    if(-1 == cnt)
    {
        cnt = arg_sx[0].Length;
    }
    // 2 < cnt keeps index cnt-3 inside the string.
    if(2 < cnt && '_' == arg_sx[0][cnt-3])
    {
        z_n.lang_s = arg_sx[0].Substring(cnt-2,2).ToUpper();
    }
   
    // A first argument starting with TRACE_, in any case, also turns tracing on.
    if(arg_sx[0].ToUpper().StartsWith("TRACE_"))
    {
        z_n.sw_trace_s = "1";
    }
    }
    }
    // A failed language load marks an abort. The font and event setup below still runs, but the
    // argument block is skipped and control falls to L1.
    if(!z_n.lang_b(path_s))
    {
        z_n.sw_err = z_n.SW_ABORT;
    }
    z_n.program_n.msg_data_n.Font_n = new Font(z_n.font_org_s,z_n.font_org_i);
    z_n.program_n.msg_data_n.font_s = z_n.font_org_s;
    // Kept on z_n for text measuring and for the selection highlight that mouse_copy_v draws.
    z_n.Graphics_n = CreateGraphics();

    // If W and i both measure exactly X_WIDTH, the font is treated as fixed-pitch.
    if(z_n.X_WIDTH == z_n.font_width("W") && z_n.X_WIDTH == z_n.font_width("i"))
    {
        z_n.sw_font_fix = true;
    }
    z_n.x_font2 = TextRenderer.MeasureText(z_n.Graphics_n,"X",z_n.Font_n).Width;
    // Screen capacity in cells, less margins of 10 columns and 5 rows, but never below X_MAX by
    // Y_MAX. A 1920-pixel maximized width with X_WIDTH 8 gives 240 - 10 = 230 columns.
    z_n.form_x_desktop = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width/z_n.X_WIDTH-10;
    if(z_n.X_MAX > z_n.form_x_desktop)
    {
        z_n.form_x_desktop = z_n.X_MAX;
    }
    z_n.form_y_desktop = SystemInformation.PrimaryMonitorMaximizedWindowSize.Height/z_n.Y_HIGH-5;
    if(z_n.Y_MAX > z_n.form_y_desktop)
    {
        z_n.form_y_desktop = z_n.Y_MAX;
    }
    // Initial client area of X_MAX + 1 columns by Y_MAX rows; resize_v later sizes the form from
    // the running program.
    z_n.form_n.ClientSize = new System.Drawing.Size(z_n.X_WIDTH *(z_n.X_MAX+1),z_n.Y_HIGH*z_n.Y_MAX);

    ybar_n.Scroll += new System.Windows.Forms.ScrollEventHandler(ybar_v);
    xbar_n.Scroll += new System.Windows.Forms.ScrollEventHandler(xbar_v);
    MouseDown += new MouseEventHandler(mouse_down_v);
    MouseMove += new MouseEventHandler(mouse_move_v);
    MouseUp += new MouseEventHandler(mouse_up_v);
    MouseWheel += new MouseEventHandler(mouse_wheel_v);
    // These are declared outside the argument loop, so a ZZZZ_ARG_SECURITY argument still applies
    // when a later ZZZZ_ARG_PASS argument is checked. If PASS comes first, the check uses the
    // empty security value.
    String  name_s = string.Empty;
    String  value_s = string.Empty;
    String  security_s = string.Empty;
    // Keys are taken from PreviewKeyDown, and the Control state saved there decides how the
    // following KeyPress is read.
    PreviewKeyDown += new PreviewKeyDownEventHandler(key_down_v);
    KeyPress +=  new KeyPressEventHandler(key_press_v);

    // Program loading and argument handling run only when nothing has failed so far.
    if(z_n.SW_OFF == z_n.sw_err)
    {
    z_n.common_counter_v();
    z_n.common_a.Add(new data_l("!",z_n));
    // In file mode the first argument is read as program text, or I.TXT when there are no
    // arguments.
    if(z_n.program_c == 'F')
    {
        String  txt_s;
        if(arg_sx.Length!=0)
        {
            txt_s = arg_sx[0];
        }
        else
        {
            txt_s = "I.TXT";
        }
        if(!program_b(txt_s)) goto L1;
    }

    // Outside file mode, arguments 1 to 4 have fixed meanings and end with continue. In file mode,
    // and from argument 5 on, break leads to the generic handling after the switch.
    for(cnt=1;cnt<arg_sx.Length;cnt++)
    {
    switch(cnt)
    {
    case 1:
    if(z_n.program_c != 'F')
    {
        // Argument 1 holds slash-separated settings: connect timeout, SQL timeout and an optional
        // TRACE. For example 45/900/TRACE gives 45, 900 and tracing; a number to_int_b cannot read
        // falls back to 30 or 600.
        z_n.exe_param_s = arg_sx[1].ToUpper();
        z_n.parameter_sx = arg_sx[1].ToUpper().Split(new char[]{'/'});
// 30+600
        if(0 < z_n.parameter_sx.Length)
        {
        if(!z_n.to_int_b(ref z_n.timeout_connect,z_n.parameter_sx[0],'+'))
        {
            z_n.timeout_connect = 30;
        }
        }
        if(1 < z_n.parameter_sx.Length)
        {
        if(!z_n.to_int_b(ref z_n.timeout_sql,z_n.parameter_sx[1],'+'))
        {
            z_n.timeout_sql = 600;
        }
        }
        if(2 < z_n.parameter_sx.Length && "TRACE" == z_n.parameter_sx[2])
        {
            z_n.sw_trace_s = "1";
        }
        continue;
    }
    break;

    case 2:
    if(z_n.program_c != 'F')
    {
        // An argument 2 longer than two characters that does not end in .I switches to file mode
        // and loads that file; any other value goes to option_b with the BIN folder. Once file
        // mode is on, arguments 3 and 4 also take the generic path.
        if(2 < arg_sx[cnt].Length && ".I" != arg_sx[cnt].Substring(arg_sx[cnt].Length-2).ToUpper())
        {
            // The I_SERVER setup file, while sw_setup is still 0, sets sw_setup to -1, so
            // program_b turns setup mode on if the file's first line is the setup header.
            if("I_SERVER"+z_n.DIR_S+"SET_I.TXT" 
                == arg_sx[cnt].ToUpper() && 0==z_n.sw_setup)
            {
                z_n.sw_setup = -1;
            }
            z_n.program_c = 'F';
            z_n.server_name_s = System.Environment.MachineName.ToUpper();
            if(!program_b(arg_sx[cnt])) goto L1;
        }
        else
        {
            if(!z_n.option_b(path_s+"BIN"+z_n.DIR_S,arg_sx[cnt])) goto L1;
        }
        continue;
    }
    break;

    case 3:
    if(z_n.program_c != 'F')
    {
        // Argument 3 is the job code. Its first four characters, left-padded with Z, form menu0_s
        // (AB becomes ZZAB), and all four must be A-Z. An empty argument leaves every part as it
        // was.
        if(0 < arg_sx[3].Length)
        {
        if(3 < arg_sx[cnt].Length)
        {
            z_n.menu0_s = arg_sx[cnt].Substring(0,4).ToUpper();
        }
        else if(3 == arg_sx[cnt].Length)
        {
            z_n.menu0_s = "Z" + arg_sx[cnt].ToUpper();
        }
        else if(2 == arg_sx[cnt].Length)
        {
            z_n.menu0_s = "ZZ" + arg_sx[cnt].ToUpper();
        }
        else if(1 == arg_sx[cnt].Length)
        {
            z_n.menu0_s = "ZZZ" + arg_sx[cnt].ToUpper();
        }
        if('A' > z_n.menu0_s[0] || 'Z' < z_n.menu0_s[0]
        || 'A' > z_n.menu0_s[1] || 'Z' < z_n.menu0_s[1]
        || 'A' > z_n.menu0_s[2] || 'Z' < z_n.menu0_s[2]
        || 'A' > z_n.menu0_s[3] || 'Z' < z_n.menu0_s[3])
        {
            z_n.err_s = "MENU0(" + z_n.menu0_s + ")";
            goto L1;
        }
        }
        // Characters 4-5, 6-7 and 8-9, when present, are two-digit levels from 00 to 40: first
        // digit 0-4, second digit 0-9, and 40 is the only value allowed in the forties. ABCD0512
        // sets menu1_s to 05 and menu2_s to 12, and a shorter argument leaves the remaining parts
        // unchanged.
        if(5 < arg_sx[cnt].Length)
        {
            z_n.menu1_s = arg_sx[cnt].Substring(4,2);
            if('0' > z_n.menu1_s[0] || '4' < z_n.menu1_s[0]
            || '0' > z_n.menu1_s[1] || '9' < z_n.menu1_s[1]
            || ('4' == z_n.menu1_s[0] && '0' != z_n.menu1_s[1]))
            {
                z_n.err_s = "MENU1(" + z_n.menu1_s + ")";
                goto L1;
            }
        }
        if(7 < arg_sx[cnt].Length)
        {
            z_n.menu2_s = arg_sx[cnt].Substring(6,2);
            if('0' > z_n.menu2_s[0] || '4' < z_n.menu2_s[0]
            || '0' > z_n.menu2_s[1] || '9' < z_n.menu2_s[1]
            || ('4' == z_n.menu2_s[0] && '0' != z_n.menu2_s[1]))
            {
                z_n.err_s = "menu2(" + z_n.menu2_s + ")";
                goto L1;
            }
        }
        if(9 < arg_sx[cnt].Length)
        {
            z_n.menu3_s = arg_sx[cnt].Substring(8,2);
            if('0' > z_n.menu3_s[0] || '4' < z_n.menu3_s[0]
            || '0' > z_n.menu3_s[1] || '9' < z_n.menu3_s[1]
            || ('4' == z_n.menu3_s[0] && '0' != z_n.menu3_s[1]))
            {
                z_n.err_s = "menu3(" + z_n.menu3_s + ")";
                goto L1;
            }
        }
        // After the loop, job_s is read with Substring(8,2), so the four parts together must reach
        // ten characters.
        z_n.job_s = z_n.menu0_s + z_n.menu1_s + z_n.menu2_s + z_n.menu3_s;
        continue;
    }
    break;

    case 4:
    if(z_n.program_c != 'F')
    {
        // Argument 4: a value starting with TEST sets both test fields, and one ending with TRACE
        // turns on tracing, so TESTTRACE does both.
        String  str_s = arg_sx[cnt].ToUpper();
        if(str_s.StartsWith("TEST")) z_n.test_s = z_n.real_test_s = "TEST";
        if(str_s.EndsWith("TRACE")) z_n.sw_trace_s = "1";
        continue;
    }
    break;

    default:
    break;
    }
    // Generic handling. NAME=VALUE arguments, and any argument outside file mode, are split by
    // name_value_b; a plain argument in file mode is another program file to append.
    if(arg_sx[cnt].IndexOf('=') > -1 || z_n.program_c != 'F')
    {
       name_s = value_s = string.Empty;
       z_n.name_value_b(ref name_s,ref value_s,arg_sx[cnt]);
       value_s = z_n.arg_get_s(value_s);
       switch(name_s)
       {
       case "ZZZZ_ARG_PASS":
           // Password check. The first 14 characters of the current date-time string split into an
           // 8-character date and a 6-character time. The value is compared with
           // pass_menu_s(security_s, time) plus argument 3, first for the current second and then
           // for each of the 9 seconds before it. On a match the security level is taken and the
           // person's name is displayed.
           String  pass_s = z_n.datetime_s(DateTime.Now,0).Substring(0,14);
           z_n.pass_date_s = pass_s.Substring(0,8);
           pass_s = pass_s.Substring(8);
           for(int retry_ii=0;10>retry_ii;retry_ii++)
           {
           if(value_s == z_n.pass_menu_s(security_s,pass_s)+arg_sx[3])
           {
               z_n.person_security_s = security_s;
               z_n.program_n.display_v(z_n.person_name_s,1,1,16,'N');
               break;
           }
           pass_s = z_n.before_one_sec_s(pass_s);
           }
       // continue skips common_set_data_n, so the password value is not stored with the other
       // arguments.
       continue;
       // Sets both the PERSON entry of security_a and person_s to the value.
       case "ZZZZ_ARG_PERSON":
           ((data_l)z_n.security_a[z_n.program_n.PERSON]).data_s 
               = z_n.person_s = value_s;
       break;
       case "ZZZZ_ARG_PERSON_NAME":
           z_n.person_name_s = value_s;
       break;
       case "ZZZZ_ARG_PERMISSION":
           z_n.person_permission_s = value_s;
       break;
       case "ZZZZ_ARG_SECURITY":
           security_s = value_s;
       break;

       case "ZZZZ_ARG_RETRY":
           zzzz_arg_retry_s = "0"==value_s ? String.Empty : value_s;
       break;
       case "ZZZZ_ARG_SLEEP":
           zzzz_arg_sleep_s = "0"==value_s ? String.Empty : value_s;
       break;

       }
       // Every name except ZZZZ_ARG_PASS, known or not, also goes to common_set_data_n.
       z_n.common_set_data_n(name_s,value_s);
    }
    else
    {
       if(!program_b(arg_sx[cnt])) goto L1;
    }
    }

    // A nonzero result from change_dir aborts.
    if(z_n.change_dir(z_n.path_s) != 0)
    {
        goto L1;
    }
    // Built after the arguments, because the job menu items depend on the final program_c.
    context_menu_v();

    // A job code whose positions 8-9 are not 00 runs in mode 'J' with sw_exe 9 and must pass the
    // version checks in read_etc_b. sw_exe 9 also makes main_v close the form once the program
    // list empties.
    if("00" != z_n.job_s.Substring(8,2))
    {
        z_n.program_c = 'J';
        z_n.sw_exe = 9;
        if(!read_etc_b()) goto L1;
    }

    // Outside file mode, a failed window_begin_b goes to L0 without marking an error. Mode J skips
    // init_fix_b because read_etc_b has already run it.
    if(z_n.program_c != 'F')
    {
    if(!z_n.window_begin_b()) goto L0;
    if(z_n.program_c != 'J' && !z_n.init_fix_b()) goto L1;
    if(!z_n.read_program_b()) goto L1;
    }
    // sw_ii -1 makes main_v start with a fetch instead of handling a key.
    main_v(Keys.None,false,-1);
    return;
    L0:
    caret_set_v();
    return;
    }
    // sw_program -9 makes fin_v close the form even after err_v has reset sw_err.
    L1:
    z_n.sw_err = z_n.SW_ABORT;
    z_n.sw_program = -9;
    fin_v();
}
/// <summary>
/// Appends each line read from a program text file to z_n.program_a as three entries: the file's
/// index in program_name_a, the line number counted from 0, and the text. The second file's third
/// line, for example, adds 1, 2 and the text. If the file cannot be opened, it marks an abort and
/// returns false.
/// </summary>
public bool program_b(string s_si)
{
    int j;
    z_n.program_name_a.Add(s_si);
    String  i = (z_n.program_name_a.Count-1).ToString();

    if(!read_n.open_b(s_si,"/"))
    {
        z_n.sw_err = z_n.SW_ABORT;
        return false;
    }
    for(j=0; 0==read_n.read(); j++)
    {
        // Only the first line is compared, and only after on_load_v has set sw_setup to -1; it
        // must match the setup header exactly.
        if(0==j && "* SET_I.TXT TALVONOR" == read_n.data_s && -1 == z_n.sw_setup)
        {
            z_n.sw_setup = 1;
            z_n.person_s = " (SETUP)";
        }
        z_n.program_a.Add(i);
        z_n.program_a.Add(j.ToString());
        z_n.program_a.Add(read_n.data_s);
    }
    // program_a_max counts the three entries per line across all files read so far, not lines.
    z_n.program_a_max = z_n.program_a.Count;
    read_n.close_v();
    return true;
}
/// <summary>
/// Drives the program through a goto loop controlled by z_n.sw_program, which z_n.program_n
/// changes. -1 means the program waits for input, and the loop ends at L6. -2 pushes a new program
/// list entry and fetches. A value of 0 or more is how many list entries to keep; the rest are
/// ended and popped. When the list empties, mode S moves to J and J to M, reloading programs; modes
/// F and M, or sw_exe 9, close the form instead.
/// </summary>
public void main_v
    (Keys Keys_ni,bool shift_bi,int sw_ii)
{
    // The first call, from on_load_v, passes -1 and begins at the fetch.
    if(-1 == sw_ii) goto L3;
    L0:
    if(z_n.SW_ABORT != z_n.sw_err)
    {
        z_n.program_n.display_msg_v((string)z_n.lang_a[z_n.txt_run]);
        z_n.program_n.main_v(Keys_ni,shift_bi,sw_ii);
    }
    L1:
    if(z_n.SW_OFF != z_n.sw_err)
    {
        fin_v();
        z_n.sw_program = 0;
    }
    if(-1 == z_n.sw_program) goto L6;
    z_n.real_test_s = z_n.test_s;
    // Only -2 takes this path: it resets sw_program to 0, pushes an entry and fetches its data.
    L2:
    if(-2 != z_n.sw_program)
    {
        goto L4;
    }
    z_n.sw_program = 0;
    z_n.program_list_n.add_last_v();
    Refresh();
    L3:
    z_n.program_n.fetch_b();
    if(z_n.SW_OFF != z_n.sw_err) goto L1;
    if(-2 == z_n.sw_program) goto L2;
    resize_v(1);

    if(-1 == z_n.sw_program) goto L6;
    L4:
    if(z_n.program_c == 'M' && 1 == z_n.sw_program)
    {
        z_n.program_c = 'S';
        z_n.sw_program = 0;
    }

    // Pops entries until only sw_program of them remain, ending each program, stopping the timer
    // and refreshing the title. For example, sw_program 1 with three entries pops two.
    int i = z_n.sw_program;
    bool j = false;
    while(z_n.program_list_n.a.Count > i)
    {
        z_n.program_n.end_b();
        z_n.program_list_n.del_last_v();
        if(!j)
        {
            j = true;
            if(z_n.program_list_n.a.Count > z_n.sw_program)
            {
                i = z_n.sw_program;
            }
        }
        timer_v(0);
        z_n.title_bar_v();
    }
    z_n.sw_program = i;

    // An empty list ends the run in modes F and M, or when sw_exe is 9: SQL is closed with
    // ROLLBACK,0 and the form closes.
    if(0 == z_n.program_list_n.a.Count)
    {
        z_n.use_job(0);
        if(z_n.equal_b(z_n.program_c,'F','M') || 9 == z_n.sw_exe)
        {
            z_n.sql_n.sql_close_v(z_n.ROLLBACK,0);
            z_n.form_n.Close();
            z_n.sw_program = i;
            return;
        }
        z_n.title_bar_v();
    }
    resize_v(1);

    // With entries left, the top one continues, and a pending sw_return_sql of 1 moves to 2.
    if(0 < z_n.program_list_n.a.Count)
    {
        z_n.sw_program = 0;
        if(1 == z_n.sw_return_sql)
        {
            z_n.sw_return_sql = 2;
        }
    }
    else
    {
        z_n.sw_program = 1;
        // An empty list in mode S or J loads the next stage. S goes to J, and J goes to M with the
        // last two characters of the job code set to 00; the loop then fetches from L3. A failed
        // load goes to L5.
        if(z_n.equal_b(z_n.program_c,'S','J'))
        {
            if('S' == z_n.program_c)
            {
                z_n.program_c = 'J';
            }
            else
            {
                z_n.program_c = 'M';
                z_n.job_s = z_n.job_s.Substring(0,8) + "00";
            }
            z_n.sw_program = 0;
            z_n.program_list_n.add_last_v();
            Refresh();
            if(!read_etc_b()) goto L5;
    
            if(!z_n.read_program_b()) goto L5;
            z_n.title_bar_v();
            goto L3;
        }
    }
    // The next program step runs with no key and sw_ii 0, after a repaint. Unless program_n.main_v
    // changes the -1 set here, the loop ends after that step.
    z_n.sw_program=-1;

    Keys_ni = Keys.None;
    sw_ii = 0;
    if(1 == z_n.sw_return_sql) // FETCH IN OUTPUTLOAD PROGRAM
    {
        z_n.sw_return_sql = 0;
    }
    z_n.program_n.paint_list_n.on_paint_v(z_n);
    goto L0;
    L5:
    z_n.sw_err = z_n.SW_ERROR;
    goto L1;

    L6:
    z_n.sql_n.sql_close_v(z_n.ROLLBACK,1);
}
/// <summary>
/// Ignores any exception from placing the caret, such as one raised before z_n or its program
/// exists.
/// </summary>
private  void caret_set_v()
{
    try
    {
    z_n.program_n.keyboard_n.caret_set_v();
    }
    catch(Exception) {}
}
 //     ON KEY DOWN
private  void key_down_v(object o_i,PreviewKeyDownEventArgs e_i)
{
    if(0 == z_n.sw_keyboard)
    {
    z_n.beep_v();
    return;
    }
    z_n.sw_keyboard = 2;
    z_n.program_n.keyboard_n.caret_v(z_n.SW_OFF);
    control_b = e_i.Control;
    key_down_v(e_i.KeyCode,e_i.Shift,control_b,e_i.Alt);
    caret_set_v();
}
/// <summary>
/// Routes one key. Ctrl+arrows move the window (one cell with Shift, otherwise ten), F1-F4 start
/// other jobs, F5-F8 scroll, Shift+Insert pastes and Shift+Delete acts as Backspace. Keys outside
/// the handled set return and are left to KeyPress. main_sw_b marks keys that an open list box sees
/// first; the rest go to keyboard_n, and only keys it does not absorb, plus Up, reach main_v.
/// </summary>
private  void key_down_v(Keys Keys_ni,bool shift_bi,bool control_bi,bool alt_bi)
{
    bool    main_sw_b=false;
    switch(Keys_ni)
    {
    case Keys.Escape:
    // Escape is passed on only when the program allows it or while entering DATA in an INPUT
    // program; otherwise it only beeps.
    if(z_n.program_n.sw_esc_b || ("DATA" == z_n.program_n.now_kind_s && "INPUT" == z_n.program_n.program_s))
    {
    break;
    }
    z_n.beep_v();
    return;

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
        form_move_v(0,1,shift_bi);
        return;
    }
    if("START" != z_n.program_n.now_kind_s) main_sw_b = true;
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
    // Right at the end of a field, without Shift, becomes Tab.
    if("START" != z_n.program_n.now_kind_s 
        && z_n.program_n.keyboard_n.end_position_b() && !shift_bi)
    {
        main_sw_b = true;
        Keys_ni = Keys.Tab;
    }
    break;
    case Keys.Insert:
    if(shift_bi)
    {
        paste_v();
        return;
    }
    break;
    case Keys.Delete:
    if(shift_bi) Keys_ni = Keys.Back;
    break;
    case Keys.PageDown:
    main_sw_b = true;
    break;
    case Keys.PageUp:
    main_sw_b = true;
    break;
    case Keys.Home:
    break;
    case Keys.End:
    break;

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
    // Alt+F4 returns without starting the menu list job.
    if(alt_bi)
    {
        return;
    }
    job_v();
    return;

    case Keys.F5:
    if(shift_bi)
    z_n.program_n.scroll_y_line_up_v(2);
    else
    z_n.program_n.scroll_y_page_up_v(2);
    // Scrolling may fail, so an abort is reported at once.
    if(z_n.SW_ABORT == z_n.sw_err) fin_v();
    return;

    case Keys.F6:
    if(shift_bi)
    z_n.program_n.scroll_y_line_down_v(2);
    else
    z_n.program_n.scroll_y_page_down_v(2);
    if(z_n.SW_ABORT == z_n.sw_err) fin_v();
    return;

    case Keys.F7:
    if(shift_bi)
    z_n.program_n.scroll_x_line_up_v();
    else
    z_n.program_n.scroll_x_page_up_v();
    return;
    case Keys.F8:
    if(shift_bi)
    z_n.program_n.scroll_x_line_down_v();
    else
    z_n.program_n.scroll_x_page_down_v();
    return;

    default:
    // Back, Tab, Return and None continue; Return, and unshifted Tab outside START, also count for
    // the list box.
    switch(Keys_ni)
    {
    case Keys.Back:
    case Keys.Tab:
    case Keys.Return:
    if(Keys_ni == Keys.Return)
    {
        main_sw_b = true;
    }
    if(Keys_ni == Keys.Tab && "START" != z_n.program_n.now_kind_s 
      && !shift_bi)
    {
        main_sw_b = true;
    }
    break;

    case Keys.None:
    break;

    default:
    return;
    }
    break;
    }
    // An open list box gets these keys first, and a false result from key_down_b ends handling.
    if(main_sw_b && (z_n.listbox_n.sw != 0) && !z_n.listbox_n.key_down_b(Keys_ni))
    {
        return;
    }

    // A nonzero result means keyboard_n handled the key itself. The list box is repositioned, and
    // main_v runs only for Up.
    if(0 != z_n.program_n.keyboard_n.key_down_v(Keys_ni,shift_bi,control_bi))
    {
        if(z_n.listbox_n.sw != 0)
        {
            z_n.listbox_n.position_b();
        }
        if(Keys.Up != Keys_ni)
        {
            return;
        }
    }

    // The key advances the program, and then the view scrolls to keep the caret visible.
    main_v(Keys_ni,shift_bi,1);
    keyboard_scroll_v();
}
//   SKIP CNT
private void key_down_single_v(Keys Keys_ni,bool shift_bi,bool control_bi,bool alt_bi)
{
    while((sw_key_down_single_b || 1 != z_n.sw_keyboard) && 10 > z_n.sleep_count)
    {
        z_n.sleep_count++;
        System.Threading.Thread.Sleep(1000);
    }
    // sleep_count is shared on z_n and reset here, so the next wait gets its full 10 sleeps.
    z_n.sleep_count = 0;
    sw_key_down_single_b = true;
    key_down_v(Keys_ni,shift_bi,control_bi,alt_bi);
    sw_key_down_single_b = false;
}
/// <summary>
/// With Ctrl held, the character's hash code selects paste, copy all, print or ctrl_c_v, and any
/// other Ctrl character is dropped. Plain characters go to the program and are marked handled.
/// Scrolling and caret placement are skipped while half of a surrogate pair is pending.
/// </summary>
private  void key_press_v(object o_i,KeyPressEventArgs e_i)
{
    if(z_n.sw_keyboard == 0) return;

    if(control_b)
    {
    if(0x160016 == e_i.KeyChar.GetHashCode())
    {
        paste_v();
    }
    else if(0x10001 == e_i.KeyChar.GetHashCode())
    {
        copy_v();
    }
    else if(0x100010 == e_i.KeyChar.GetHashCode())
    {
        print_v();
    }
    else if(0x30003 == e_i.KeyChar.GetHashCode())
    {
        z_n.program_n.keyboard_n.ctrl_c_v();
    }
    else
    {
        return;
    }
    }
    else
    {
    key_press_v(e_i.KeyChar);
    e_i.Handled = true;
    try
    {
    if(1 == z_n.program_n.keyboard_n.sw_surrogate)
    {
        return;
    }
    }
    catch(Exception) {}
    keyboard_scroll_v();
    }
    caret_set_v();
}
/// <summary>
/// Return, Tab, Backspace and Escape are ignored here because key_down_v handles them. A result of
/// 0 from keyboard_n.key_press_v advances the program through key_press_v().
/// </summary>
private  void key_press_v(char c_ci)
{
    if(z_n.equal_b(c_ci,'\r','\t','\b','\x1B')) 
    {
        return;
    }

    int i = z_n.program_n.keyboard_n.key_press_v(c_ci);
    if(1 == z_n.program_n.keyboard_n.sw_surrogate)
    {
        return;
    }
    // With a list box open, if repositioning fails while the keyboard is off, sw_on_keyboard is
    // set and caret_v runs instead of advancing.
    if(0!=z_n.listbox_n.sw)
    {
        if(!z_n.listbox_n.position_b() && 0 == z_n.sw_keyboard)
        {
            z_n.sw_on_keyboard = z_n.SW_ON;
            z_n.program_n.keyboard_n.caret_v();
            return;
        }
    }

    if(0==i)
    {
        key_press_v();
    }
}
public void keyboard_scroll_v()
{
    int     i_top=0;
    int     sw_load=0;
    if(null == z_n.program_n ||
       !z_n.equal_b(z_n.program_n.now_kind_s,"DATA","START"))
    {
        return;
    }

    if(1 == z_n.program_n.sw_y_scroll)
    {
    i_top = z_n.program_n.keyboard_n.caret_line() - z_n.program_n.scroll_y_line_top;
    if(0 > i_top) i_top = 0;
    if(z_n.program_n.scroll_y_offset > i_top
    || z_n.program_n.scroll_y_offset
      < (i_top = z_n.program_n.keyboard_n.caret_line() - z_n.program_n.form_y_max))
    {
        sw_load = 1;
        z_n.program_n.scroll_y_offset = ybar_n.Value = i_top;
        // record_start_cnt follows the vertical offset.
        z_n.program_n.record_start_cnt = i_top;
    }
    }
    if(1 == z_n.program_n.sw_x_scroll)
    {
    i_top = z_n.program_n.keyboard_n.caret_column()-1;
    if(z_n.program_n.scroll_x_offset > i_top
    || z_n.program_n.scroll_x_offset
       < (i_top = z_n.program_n.keyboard_n.caret_column_end_b()-1 - z_n.program_n.form_x_max))
    {
       if("START" == z_n.program_n.now_kind_s) i_top = 0;
       sw_load = 1;
       z_n.program_n.scroll_x_offset = xbar_n.Value = i_top;
    }
    }
    // One repaint covers a change in either direction.
    if(1 == sw_load)
    {
    z_n.program_n.paint_list_n.on_paint_v(z_n);
    }
}
/// <summary>
/// Loads the switches and fixed values, then requires ZZZZ_VERSION1 to equal version_l.VERSION1.
/// Except for four listed job codes and any job ending in 00, ZZZZ_VERSION2 must also be present,
/// numeric and not above version_l.VERSION2; a stored 6 against 5 fails, while 4 passes. A failure
/// returns false with err_s set.
/// </summary>
public bool read_etc_b()
{
    int         cnt=0;
    int         version1_i=0;
    int         version2_i=0;
    data_l      i_n = new data_l();
    if(!z_n.init_sw_b()) return false;
    if(!z_n.init_fix_b()) return false;
    if(!z_n.program_n.find_name_b(ref cnt,ref i_n,"ZZZZ_VERSION1",z_n.fix_a))
    {
        z_n.err_s = "@ZZZZ_VERSION1 NOT FOUND";
        return false;
    }
    if(!z_n.to_int_b(ref version1_i,i_n.data_s,'+'))
    {
        z_n.err_s = "@ZZZZ_VERSION1 NOT NUMERIC";
        return false;
    }
    if(version1_i != version_l.VERSION1)
    {
        z_n.err_s = "@ZZZZ_VERSION1(" + version1_i + ") != " + version_l.VERSION1 + " UNMATCH";
        return false;
    }
    if("ZZZZ010511" != z_n.job_s && "ZZZZ010531" != z_n.job_s 
     && "ZZZZ010121" != z_n.job_s && "ZZZZ010137" != z_n.job_s
     && !z_n.job_s.EndsWith("00"))
    {
    if(!z_n.program_n.find_name_b(ref cnt,ref i_n,"ZZZZ_VERSION2",z_n.fix_a))
    {
        z_n.err_s = "@ZZZZ_VERSION2 NOT FOUND(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 SKIP)";
        return false;
    }
    if(!z_n.to_int_b(ref version2_i,i_n.data_s,'+'))
    {
        z_n.err_s = "@ZZZZ_VERSION2 NOT NUMERIC(RUN ZZZZ010531)";
        return false;
    }
    if(version2_i >  version_l.VERSION2)
    {
        z_n.err_s = "@ZZZZ_VERSION2(" + version2_i + ") > " + version_l.VERSION2 + " UNMATCH(RUN ZZZZ010511)";
        return false;
    }
    }
    return true;
}
/// <summary>
/// Moves the form by ten cells per press, or one with Shift, and clamps it so part of it stays on
/// screen. X runs from 2*X_WIDTH minus the width up to the screen width minus 5*X_WIDTH, and Y from
/// 2*Y_HIGH minus the height up to the screen height minus 2*Y_HIGH. The upper limit is checked
/// only when the lower one did not apply. With X_WIDTH 8, Ctrl+Right moves 80 pixels.
/// </summary>
public void form_move_v(int x_ii,int y_ii,bool shift_bi)
{
    point = z_n.form_n.DesktopLocation;

    Size    size = SystemInformation.PrimaryMonitorMaximizedWindowSize;
    Size    form_size = z_n.form_n.ClientSize;
    int     i;

    if(0 != x_ii)
    {
    point.X += x_ii * z_n.X_WIDTH * (shift_bi?1:10);
    i = z_n.X_WIDTH + z_n.X_WIDTH - form_size.Width;
    if(point.X < i)
    {
        point.X = i;
    }
    else
    {
        i = size.Width - z_n.X_WIDTH*3 - z_n.X_WIDTH*2;
        if(point.X > i)
        {
            point.X = i;
        }
    }
    }
    if(0 != y_ii)
    {
    point.Y += y_ii * z_n.Y_HIGH * (shift_bi?1:10);
    i = z_n.Y_HIGH + z_n.Y_HIGH - form_size.Height;
    if(point.Y < i) 
    {
        point.Y = i;
    }
    else
    {
        i = size.Height - z_n.Y_HIGH - z_n.Y_HIGH;
        if(point.Y > i)
        {
            point.Y = i;
        }
    }
    }
    z_n.form_n.SetDesktopLocation(point.X,point.Y);
}
/// <summary>
/// Advances the program as if a field were complete: with no key on the START screen or at the
/// first SET item, otherwise with Tab.
/// </summary>
public void key_press_v()
{
    Keys    keys;
    if("START" == z_n.program_n.now_kind_s
    || ("SET" == z_n.program_n.now_kind_s && 0 == z_n.program_n.now_cnt))
    {
        keys = Keys.None;
    }
    else
    {
        keys = Keys.Tab;
    }
    main_v(keys,false,1);
}
//     ON ERROR MESSAGE
private void err_v()
{
    if(String.Empty != z_n.db_error_s)
    {
    z_n.trace_v(1,"(DB_ERROR);" + z_n.db_error_s);
    z_n.trace_v(1,"(SQL_ERROR);" + z_n.sql_s);
    }
    z_n.trace_v(1,"(ERROR);" + z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s);

    if(sw_err_msg_b)
    {
    return;
    }
    sw_err_msg_b = true;
    if(512 < z_n.err_s.Length)
    {
        z_n.err_s = z_n.set_form_length_s(z_n.err_s,512);
    }
    if(128 < z_n.err2_s.Length)
    {
        z_n.err2_s = z_n.set_form_length_s(z_n.err2_s,128);
    }
    if(128 < z_n.err3_s.Length)
    {
        z_n.err3_s = z_n.set_form_length_s(z_n.err3_s,128);
    }
    timer_v(0);
    if("REAL" == z_n.test_s && z_n.job_s != "ZZZZ000000")
    {
        z_n.error_log(((String.Empty==z_n.db_error_s) ? "" : "DB[" + z_n.db_error_s + "]") + z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s);
    }
    // Retry path: the count is decremented and the job relaunched in REAL mode after sleeping the
    // given seconds; a count or delay that cannot be read counts as 0. Starting from RETRY=3, the
    // relaunches get 2, 1 and 0, and 0 is stored as empty, so the last run shows the message box.
    // This path returns before the texts and sw_err_msg_b are cleared.
    if(sw_abort)
    {
        if(String.Empty != zzzz_arg_retry_s)
        {
            int sleep_i=0;
            int retry_i=0;

            try
            {
                retry_i = Convert.ToInt32(zzzz_arg_retry_s);
                retry_i--;
            }  
            catch(Exception){}
            try
            {
                sleep_i = Convert.ToInt32(zzzz_arg_sleep_s);
                System.Threading.Thread.Sleep(sleep_i*1000);
            }  
            catch(Exception){}
            z_n.process_i(z_n.job_s,
               ((String.Empty==zzzz_arg_sleep_s) ? "" : "ZZZZ_ARG_SLEEP=" + zzzz_arg_sleep_s) 
                 + " ZZZZ_ARG_RETRY=" + retry_i + " " ,"REAL");
            return;
        }
        // Cancel is the default button and brings the box back; only OK leaves it. sw_err is then
        // cleared, so fin_v closes the form only if sw_program is -9.
        while(System.Windows.Forms.MessageBox.Show(((String.Empty==z_n.db_error_s) ? "" : "DB[" + z_n.db_error_s + "]") + z_n.err_s 
            + Environment.NewLine + z_n.err2_s
            + Environment.NewLine + z_n.err3_s
            , this.Text
            ,System.Windows.Forms.MessageBoxButtons.OKCancel
            , System.Windows.Forms.MessageBoxIcon.Error
            ,System.Windows.Forms.MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.OK)
        {
        }
        z_n.sw_err = z_n.SW_OFF;
    }
    else
    {
       // With aborts disabled, the error is appended as UTF-8 to ZZZZ_ABORT.TXT in the TMP folder,
       // and sw_err stays set.
       write_l write_n = new write_l(z_n);
       if(write_n.open_b(z_n.os_drive_s + z_n.DIR_S + "I" + z_n.DIR_S + "TMP" + z_n.DIR_S + "ZZZZ_ABORT.TXT"
                         ,"ADD","UTF-8,W"))
       {
       write_n.write_b(z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s);
       write_n.close_v();
       }
    }
    z_n.err_s = z_n.err2_s = z_n.err3_s = string.Empty;
    sw_err_msg_b = false;
    z_n.sw_mouse = 2;
}
//     ON CONTROL BUTTON EVENT
private void help_v()
{
    if(z_n.program_c != 'F')
    {
    z_n.process_i(
        "ZZZZ010101",
        "ZZZZ_ARG_BEGIN_ENTER=" + "BEGIN_ENTER"
        + " ZZZZ_ARG_JOB=" + z_n.job_s + " ","REAL" );
    }
}
private void menu_v()
{
    if(z_n.program_c != 'F')
    {
    z_n.process_i( z_n.job_s.Substring(0,8),string.Empty,"REAL" );
    }
}
private void prog_v()
{
    if(z_n.program_c != 'F')
    {
    z_n.process_i( 
        "ZZZZ010201",
        "ZZZZ_ARG_BEGIN_ENTER=" + "BEGIN_ENTER"
        + " ZZZZ_ARG_JOB=" + z_n.job_s + " " ,"REAL");
    }
}
private void job_v()
{
    if(z_n.program_c != 'F')
    {
    z_n.process_i(
        "ZZZZ010111",string.Empty,
        "REAL");
    }
}
/// <summary>
/// Rebuilds the screen as plain text for the clipboard: the title line, then each paint item, with
/// newlines up to its row and spaces up to its column, advancing by its display width. It never
/// moves back, so items must be ordered by row and then column. With single-width text, items
/// (1,1,AB), (1,5,C) and (3,2,D) give "AB  C", an empty line and " D".
/// </summary>
private void copy_v()
{
    String  s_s = z_n.text_s + Environment.NewLine;
    int     i;
    int     j = 1;
    int     x = 1;
    paint_l paint_n;

    for(i=0;i<z_n.program_n.paint_list_n.paint_a.Count;i++)
    {
    paint_n = (paint_l) z_n.program_n.paint_list_n.paint_a[i];
    if(paint_n.y > j)
    {
        for(;paint_n.y>j;j++)
        {
            s_s += Environment.NewLine;
        }
        x = 1;
    }
    if(paint_n.x > x)
    {
        s_s += string.Empty.PadRight(paint_n.x-x);
    }
    x = paint_n.x;
    s_s += paint_n.data_s;
    x += z_n.form_length(paint_n.data_s);
    }
    try
    {
    // true keeps the text on the clipboard after the process exits; clipboard errors are ignored.
    Clipboard.SetDataObject(s_s + Environment.NewLine,true);
    }
    catch(Exception) {}
}
/// <summary>
/// Pastes Unicode text only. The second test reads sw_keyboard again after auto_v, so a paste that
/// leaves the keyboard off also advances the program.
/// </summary>
private void paste_v()
{
    IDataObject  idata_n = Clipboard.GetDataObject();
    if(!idata_n.GetDataPresent(DataFormats.UnicodeText)) return;

    if(0 != z_n.sw_keyboard)
    {
        z_n.program_n.keyboard_n.auto_v(0,(string)idata_n.GetData(DataFormats.UnicodeText));
    }
    if(0 == z_n.sw_keyboard)
    {
    key_press_v();
    }
}
/// <summary>
/// Prints the screen scaled to the page. The cell size is the smaller of margin width over
/// form_x_max and margin height over twice the row count, since each row takes two cells of height.
/// A 700 by 1000 margin with 80 columns and 25 rows gives min(8.75, 20) = 8.75, so an 8.75-point
/// font and 8 by 16 cells after truncation. The title goes on the top row, with the screen one row
/// below it.
/// </summary>
private void print_v(object o_i,System.Drawing.Printing.PrintPageEventArgs e_i)
{
    float       size_f;

    size_f = e_i.MarginBounds.Width / (float)z_n.program_n.form_x_max ;
    // Programs whose program_s is NOT print line_max rows instead of the window height.
    int     i = ("NOT"!=z_n.program_n.program_s) ? z_n.program_n.form_y_max : z_n.program_n.line_max;
    float       j = e_i.MarginBounds.Height / (2f*i) ;
    if(j < size_f)
    {
        size_f = j;
    }
    Font    font_n = new Font(z_n.font_org_s,size_f);
    try
    {
    // A failure to fill the background is ignored, and printing goes on.
    e_i.Graphics.FillRectangle(z_n.Brush_nx[z_n.BACKCOLOR],
        (float)e_i.MarginBounds.Left,
        (float)e_i.MarginBounds.Top,
        size_f*z_n.program_n.form_x_max,
        size_f*2*i);
    }
    catch(Exception) {}
//PRINT/PAINT_n

    z_n.program_n.paint_list_n.on_paint_v(z_n,e_i.Graphics,1,
        (int)size_f,(int)size_f*2,font_n,
        (float)e_i.MarginBounds.Left,
        (float)e_i.MarginBounds.Top + (int)size_f*2,
        e_i.MarginBounds.Left + size_f*z_n.program_n.form_x_max);
    z_n.draw_string_v(e_i.Graphics,(int)size_f,z_n.text_s,font_n,Brushes.Black,
        e_i.MarginBounds.Left,
        e_i.MarginBounds.Top);
}
/// <summary>
/// A positive wheel delta scrolls up one line; zero or negative scrolls down.
/// </summary>
private void mouse_wheel_v(object o_i,MouseEventArgs e_i)
{
    if(0 < e_i.Delta)
    {
       z_n.program_n.scroll_y_line_up_v(2);
    }
    else
    {
       z_n.program_n.scroll_y_line_down_v(2);
    }
    caret_set_v();
}
/// <summary>
/// Pixel row to 1-based screen row, at least 1: with Y_HIGH 16, y 40 gives 3.
/// </summary>
private int y_mouse(int y_ii)
{
    int i = y_ii / z_n.Y_HIGH +1;
    if(1 > i) i = 1;
    return i;
}
/// <summary>
/// Pixel x rounded to the nearest cell boundary, at least 1: with X_WIDTH 8, x 13 gives (13 + 4) /
/// 8 = 2, and x 3 gives 0, raised to 1.
/// </summary>
private int x_mouse(int x_ii)
{
    int i = ( x_ii + z_n.X_WIDTH / 2 ) / z_n.X_WIDTH;
    if(1 > i) i = 1;
    return i;
}
/// <summary>
/// Records the press cell. While focus is below FOCUS_ON_TO_ON, the press only completes the focus
/// change and shows the caret, without arming a click; a left press sets sw_mouse to 1.
/// </summary>
private void mouse_down_v(object o_i,MouseEventArgs e_i)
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
        return;
    }
    if(MouseButtons.Left != e_i.Button)
        return;
    z_n.sw_mouse = 1;
}
/// <summary>
/// sw_mouse is 1 after a press, 2 once the pointer leaves the press column, and 3 once a text item
/// under the press point is found. The search runs only while the pointer is right of the press
/// point. It clears the previous highlight, then scans the paint items in row order for one
/// covering the press cell, converting cells to character positions. mouse_paint_n is set on each
/// item scanned, so after a miss it holds the last one.
/// </summary>
private void mouse_move_v(object o_i,MouseEventArgs e_i)
{
    if(MouseButtons.Left != e_i.Button)
        return;
    if((0==z_n.sw_mouse || 1==z_n.sw_mouse)
        && x_mouse_down != x_mouse(e_i.X))
    {
        z_n.sw_mouse = 2;
    }
    if(2==z_n.sw_mouse && x_mouse_down < x_mouse(e_i.X))
    {
    if(null != z_n.mouse_paint_n)
    {
        z_n.mouse_paint_n.on_paint_v(z_n);  // PAINT OFF
        z_n.mouse_paint_n = null;
    }
    y_offset = z_n.program_n.offset_y_i(y_mouse_down,x_mouse_down);
    x_offset = z_n.program_n.offset_x_i(y_mouse_down);
    paint_l paint_n;
    for(int cnt=0;cnt<z_n.program_n.paint_list_n.paint_a.Count;cnt++)
    {
    z_n.mouse_paint_n = paint_n = (paint_l) z_n.program_n.paint_list_n.paint_a[cnt];
    if(paint_n.y - y_offset > y_mouse_down )
    {
        break;
    }
    if(paint_n.y - y_offset == y_mouse_down 
    && paint_n.x - x_offset <= x_mouse_down
    && paint_n.x + paint_n.length - x_offset > x_mouse_down) 
    {
        z_n.sw_mouse = 3;
        int i = x_mouse_down - z_n.mouse_paint_n.x + x_offset;
        x_mouse_down -= z_n.form_position_code(z_n.mouse_paint_n.data_s,i);
        i = x_mouse_down - z_n.mouse_paint_n.x + x_offset;
        x_mouse_stop =  x_mouse_start = z_n.form_position(z_n.mouse_paint_n.data_s,i);
        break;
    }
    }
    }
    if(3 == z_n.sw_mouse)
    {
    mouse_copy_v(x_mouse(e_i.X));
    }
}
/// <summary>
/// Extends the selection to the pointer, clamped to the item's right edge, and copies it.
/// x_mouse_stop only grows, so moving back left does not shrink the selection. On every move the
/// text from x_mouse_start to the stop position is highlighted at the press point and put on the
/// clipboard; nothing happens for an empty range or a failed draw.
/// </summary>
private void mouse_copy_v(int x_ii)
{
    if(null == z_n.mouse_paint_n)
    {
        return;
    }
    y_offset = z_n.program_n.offset_y_i(y_mouse_down,x_mouse_down);
    x_offset = z_n.program_n.offset_x_i(y_mouse_down);

    int     i = z_n.mouse_paint_n.x + z_n.mouse_paint_n.length - x_offset;
    if(i < x_ii)
    {
        x_ii = i;
    }
    i = x_ii - z_n.mouse_paint_n.x + x_offset;
    x_ii += z_n.form_position_code(z_n.mouse_paint_n.data_s,i);

    if(x_mouse_stop < x_ii)
    {
        x_mouse_stop = x_ii;
    }

    int position_i = z_n.form_position(z_n.mouse_paint_n.data_s,x_mouse_stop - z_n.mouse_paint_n.x + x_offset);
    if(x_mouse_start >= position_i)
    {
        return;
    }
    String  s_s = z_n.mouse_paint_n.data_s.Substring(x_mouse_start,position_i-x_mouse_start);
    if(!z_n.text_renderer_b(z_n.Graphics_n,s_s,x_mouse_down,y_mouse_down,z_n.mouse_paint_n.Font_n,Color.Black,
                    z_n.Brush_n('D'),0,0,0))
    {
        return;
    }
     try
    {
    Clipboard.SetDataObject(s_s,true);
    }
    catch(Exception) {}
}
/// <summary>
/// Handles a click that did not become a drag. Row 1 sends Escape, and a click on the caret cell,
/// or on the second cell of a two-cell caret, pastes. On START and SET screens the data top and
/// bottom rows page up and down, and other rows map to a record slot. Anything left unhandled goes
/// to L3, which hit-tests single items; L4 restores the caret and reports an abort.
/// </summary>
private void mouse_up_v(object o_i,MouseEventArgs e_i)
{
    if(MouseButtons.Left != e_i.Button)
        goto L4;
    if(3 == z_n.sw_mouse)
    {
        z_n.sw_mouse = 0;
        mouse_copy_v(x_mouse(e_i.X));
        return;
    }
    if(2 == z_n.sw_mouse || 0 == z_n.sw_keyboard)
    {
        z_n.sw_mouse = 0;
        return;
    }
    y_offset = z_n.program_n.offset_y_i(y_mouse_down,x_mouse_down);
    x_offset = z_n.program_n.offset_x_i(y_mouse_down);
    // Only a plain press, state 1, goes on to click handling.
    if(1 != z_n.sw_mouse)
        return;
    z_n.sw_mouse = 0;
    if(1 == y_mouse_down)
    {
    key_down_single_v(Keys.Escape,false,false,false);
    }
    else if(y_mouse_down == z_n.program_n.keyboard_n.caret_line() - y_offset
        && (x_mouse_down == z_n.program_n.keyboard_n.caret_column_form() - x_offset
           || (x_mouse_down == z_n.program_n.keyboard_n.caret_column_form() - x_offset + 1
               && z_n.program_n.keyboard_n.caret_length() == 2)))
    {
    paste_v();
    }
    else if(z_n.equal_b(z_n.program_n.now_kind_s,"START","SET"))
    {
    if(z_n.program_n.click_data_top == y_mouse_down)
    {
        z_n.program_n.scroll_y_page_up_v(1);
    }
    else if(z_n.program_n.click_data_bottom == y_mouse_down)
    {
        // Paging down is refused when line_now + page_now * form_max + 1 exceeds record_max, for
        // an OUTPUT program with CONTROL_IX[C_0] set or an INPUT program with CONTROL_IX[C_2] set.
        if(("OUTPUT" == z_n.program_n.program_s 
       && 0 != z_n.program_n.CONTROL_IX[z_n.program_n.C_0]
           || ("INPUT" == z_n.program_n.program_s 
       && 0 != z_n.program_n.CONTROL_IX[z_n.program_n.C_2]))
           && z_n.program_n.line_now
              + z_n.program_n.page_now * z_n.program_n.form_max + 1
            > z_n.program_n.record_max)
        {
           goto L4;
        }
        z_n.program_n.scroll_y_page_down_v(1);
    }
    else
    {
    // Row to slot, for example: with line_start 5, line_offset 2 and row 10, line_cnt is 6 and
    // then (6 + 2) / 2 = 4. With column_offset 20 and x 45, column_cnt is 45 / 20 + 1 = 3, capped
    // to 2 by column_occurs 2. With line_occurs 10, cnt is 4 + 10 = 14.
    line_cnt = y_mouse_down - z_n.program_n.line_start + 1;
    if(1 < z_n.program_n.line_offset)
    {
        line_cnt = (line_cnt + z_n.program_n.line_offset) 
             / (1  <= z_n.program_n.line_offset ? z_n.program_n.line_offset : 1);
    }
    column_cnt = x_mouse_down 
           / (1  <= z_n.program_n.column_offset ? z_n.program_n.column_offset : 1)+1;
    if(column_cnt > z_n.program_n.column_occurs)
    {  
        column_cnt = z_n.program_n.column_occurs;
    }
    cnt = line_cnt + (column_cnt - 1) *z_n.program_n.line_occurs;
    // Slots past the last record, and rows outside the block, go to the item hit test.
    if(("OUTPUT" == z_n.program_n.program_s 
         && 0 != z_n.program_n.CONTROL_IX[z_n.program_n.C_0] 
     || ("INPUT" == z_n.program_n.program_s 
         && 0 != z_n.program_n.CONTROL_IX[z_n.program_n.C_2])
        ) 
        && cnt + (z_n.program_n.page_now-1) * z_n.program_n.form_max
           > z_n.program_n.record_max)
    {
        goto L3;
    }
    if(1 > line_cnt || z_n.program_n.line_occurs < line_cnt)
    {
        goto L3;
    }
    z_n.program_n.click_line_cnt = line_cnt;
    z_n.program_n.click_column_cnt = column_cnt;
    // On a SET screen a slot click acts only at the input start item, and for OUTPUT only with
    // CONTROL_IX[C_0] set. It steps back with Left, sets sw_click_program_b and runs the program
    // with no key.
    if("SET" == z_n.program_n.now_kind_s)
    {
       if(z_n.program_n.set_input_start != z_n.program_n.now_cnt
         || ("OUTPUT" == z_n.program_n.program_s
          && 0 == z_n.program_n.CONTROL_IX[z_n.program_n.C_0]))
       {
           goto L4;
       }
       key_down_single_v(Keys.Left,false,false,false);
       z_n.program_n.sw_click_program_b = true;
       key_down_single_v(Keys.None,false,false,false);
    }
    else if(z_n.program_n.line_cnt != z_n.program_n.click_line_cnt
        || z_n.program_n.column_cnt != z_n.program_n.click_column_cnt)
    {
        // A slot other than the current one is selected by setting sw_click_program_b and running
        // with no key. Clicking the current slot in an INPUT program with CONTROL_IX[C_0] types 0.
        z_n.program_n.sw_click_program_b = true;
        key_down_single_v(Keys.None,false,false,false);
    }
    else if("INPUT" == z_n.program_n.program_s
        && 0 != z_n.program_n.CONTROL_IX[z_n.program_n.C_0])
    {
        key_press_v('0');
        goto L4;
    }

    // Outside OUTPUT programs the click also goes to the hit test at L3; OUTPUT programs type 0
    // instead.
    if("OUTPUT" != z_n.program_n.program_s)
    {
        goto L3;
    }
    key_press_v('0');
    }
    }
    else 
    {
    goto L3;
    }
    goto L4;
// Item hit test: START rows from 2 up to the data top step back with Left, SET rows search set_a,
// and DATA searches data_a with the row shifted by the current line block and the scroll top.
L3:
    if("START" == z_n.program_n.now_kind_s
    && 1 < y_mouse_down && z_n.program_n.click_data_top > y_mouse_down)
    {
    key_down_single_v(Keys.Left,false,false,false);
    }
    else if("SET" == z_n.program_n.now_kind_s 
        && z_n.program_n.click_set_top <= y_mouse_down
        && z_n.program_n.click_set_bottom >= y_mouse_down)
    {
    mouse_move_v(z_n.program_n.set_a,e_i.X,0,0);
    }
    else if("DATA" == z_n.program_n.now_kind_s)
    {
    mouse_move_v(z_n.program_n.data_a,e_i.X,x_offset,y_offset + 
        ("NOT" == z_n.program_n.program_s ? 0 : 1) 
        - (z_n.program_n.line_cnt-1) * z_n.program_n.line_offset
        - 1 - z_n.program_n.scroll_y_line_top);
    }
    L4:
    caret_set_v();

    if(z_n.SW_ABORT == z_n.sw_err) fin_v();
}
/// <summary>
/// Looks for the item under the click in three passes: along the left_cnt chain from now_cnt until
/// -1, then from now_cnt to the end, then items 1 to now_cnt - 1 with sw_ii 0, so no cursor move.
/// The first hit ends the search.
/// </summary>
private  void mouse_move_v(System.Collections.ArrayList a_ai,int x_ii,int x_offset_ii,int y_offset_ii)
{
    int     i=z_n.program_n.now_cnt;
    while(-1 != i)
    {
        if(0 < i && a_ai.Count > i 
        && mouse_move2_b(i,1,(data_l)a_ai[i],x_ii,x_offset_ii,y_offset_ii))
        {
        return;
        }
        i = ((data_l)a_ai[i]).left_cnt;
    } 
    i = z_n.program_n.now_cnt;
    while(i < a_ai.Count)
    {
    if(mouse_move2_b(i,1,(data_l) a_ai[i],x_ii,x_offset_ii,y_offset_ii))
    {
        return;
    }
    i++;
    }
    i = 1;
    while(i < z_n.program_n.now_cnt)
    {
    if(mouse_move2_b(i,0,(data_l) a_ai[i],x_ii,x_offset_ii,y_offset_ii))
    {
        return;
    }
    i++;
    }
}
/// <summary>
/// Items marked N are never hit. A hit on an O item runs its CLICK section in NOT programs or on
/// SET screens, and advances when that sets sw_click_b or an error. A hit on the current SET item
/// sends Return. The last branch, taken only when sw_ii is nonzero, makes an earlier item now_cnt
/// or a later one skip_cnt and runs with no key. Any hit returns true, even when nothing was done.
/// </summary>
private  bool mouse_move2_b(int i_ii,int sw_ii,data_l data_ni,int x_ii,int x_offset_ii,int y_offset_ii)
{
    if(data_ni.mark2_c == 'N')
    {
        return false;
    }
    if(mouse_point_b(x_ii,data_ni,x_offset_ii,y_offset_ii))
    {
    if(data_ni.mark2_c == 'O')
    {
    if("NOT" == z_n.program_n.program_s
    || "SET" == z_n.program_n.now_kind_s)
    {
        z_n.program_n.section_n.section("CLICK",data_ni);
        if(z_n.sw_click_b || z_n.SW_OFF != z_n.sw_err)
        {
        z_n.sw_click_b=false;
        key_press_v();
        }
    }
    }
    else if(i_ii == z_n.program_n.now_cnt && "SET" == z_n.program_n.now_kind_s)
    {
        key_down_single_v(Keys.Return,false,false,false);
    }
    else if(x_ii != z_n.program_n.now_cnt && 0 != sw_ii)
    {
    if(i_ii < z_n.program_n.now_cnt)
    {
        z_n.program_n.now_cnt = i_ii;
    }
    else
    {
        z_n.program_n.skip_cnt = i_ii;
    }
    key_down_single_v(Keys.None,false,false,false);
    }
    return true;
    }
    return false;
}
/// <summary>
/// True when the press row equals the item's row and pixel x lies from (column - offset - 1) *
/// X_WIDTH - 1 up to, but not including, (column - offset + length0) * X_WIDTH - 1. Column 5,
/// offset 0, length0 3 and X_WIDTH 8 accept x from 31 to 62.
/// </summary>
private  bool mouse_point_b(int x_ii,data_l data_ni,int x_offset_ii,int y_offset_ii)
{
    if(y_mouse_down == data_ni.line - y_offset_ii
    && x_ii >= (data_ni.column - x_offset_ii - 1)*z_n.X_WIDTH - 1
    && x_ii < (data_ni.column - x_offset_ii + data_ni.length0)*z_n.X_WIDTH - 1)
    {
        return true;
    }
    return false;
}
/// <summary>
/// Sizes the form to the program's screen: form_x_max + 1 columns, plus one Y_HIGH of width for a
/// vertical bar, and form_y_max rows, plus one Y_HIGH of height for a horizontal bar. Sizes and bar
/// states are cached on z_n, so with sw_ii other than 1 nothing happens unless one of them changed.
/// A form too near the right or bottom edge of the screen moves to X_WIDTH or Y_HIGH.
/// </summary>
public void resize_v(int sw_ii)
{
    if(null == z_n.program_n) 
    {
        return;
    }
    int         x_wide = z_n.X_WIDTH * (z_n.program_n.form_x_max + 1);
    int         y_wide = (0==z_n.program_n.sw_y_scroll)? 0 :1;
    int         x_now = x_wide + y_wide * z_n.Y_HIGH;
    int         y_now = z_n.Y_HIGH * z_n.program_n.form_y_max + z_n.program_n.sw_x_scroll * z_n.Y_HIGH;
    point = z_n.form_n.DesktopLocation;
    Size        size = SystemInformation.PrimaryMonitorSize;

    if(1==sw_ii || z_n.program_n.sw_x_scroll != z_n.scroll_x_now || z_n.program_n.sw_y_scroll != z_n.scroll_y_now
     || x_now != z_n.x_now || y_now != z_n.y_now)
    {
        if(y_now != z_n.y_now || x_now != z_n.x_now)
        {
            z_n.form_n.ClientSize = new Size(x_now,y_now);
        }
//X-BAR
        if(1==sw_ii || z_n.program_n.sw_x_scroll != z_n.scroll_x_now
         ||                               x_now != z_n.x_now)
        {
            if(size.Width - point.X - (z_n.Y_HIGH * 5) < x_now)
            {
                point.X = z_n.X_WIDTH;
            }
            if(0 == z_n.program_n.sw_x_scroll)
            {
                Controls.Remove(xbar_n);
            }
            else
            {
                // Rebuilding a bar resets its Value and program_n.scroll_cnt to 0.
                z_n.program_n.scroll_cnt = 0;
                xbar_n.Value = 0;
                xbar_n.SmallChange = 1;
                xbar_n.LargeChange = z_n.program_n.form_x_max+1;
                // Rounds form_right_max up to whole pages of LargeChange and subtracts 1. With
                // form_x_max 79 and form_right_max 200, LargeChange is 80, giving 3 * 80 - 1 =
                // 239, so the bar's Value can reach 239 - 80 + 1 = 160.
                xbar_n.Maximum =
                    ((z_n.program_n.form_right_max / xbar_n.LargeChange)
                     + ((0==z_n.program_n.form_right_max % xbar_n.LargeChange) ? 0 : 1)) *
                      xbar_n.LargeChange - 1;
                xbar_n.Size = new Size(z_n.X_WIDTH*z_n.program_n.form_x_max
                         ,z_n.Y_HIGH);
                xbar_n.Dock = DockStyle.Bottom;
                Controls.Add(xbar_n);
            }
            z_n.scroll_x_now = z_n.program_n.sw_x_scroll;
        }
//Y-BAR
        if(1==sw_ii || z_n.program_n.sw_y_scroll != z_n.scroll_y_now
         ||                              y_now != z_n.y_now)
        {
            if(size.Height - point.Y - (z_n.Y_HIGH * 5) < y_now)
            {
                point.Y = z_n.Y_HIGH;
            }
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
                ybar_n.Size = new Size(z_n.Y_HIGH
                     ,z_n.Y_HIGH*z_n.program_n.form_y_max);
                ybar_n.Dock = DockStyle.Right;
                Controls.Add(ybar_n);
            }
            z_n.scroll_y_now = z_n.program_n.sw_y_scroll;
        }
        z_n.y_now = y_now;
        z_n.x_now = x_now;
    // The location, possibly moved, is applied whenever anything was rebuilt.
    z_n.form_n.SetDesktopLocation(point.X,point.Y);
    }
}
/// <summary>
/// Passes the zero-based bar value plus one, then reports an abort if scrolling failed.
/// </summary>
private void ybar_v(object o_i,ScrollEventArgs e_i)
{
    z_n.program_n.scroll_y_v(ybar_n.Value+1,2);
    if(z_n.SW_ABORT == z_n.sw_err)
    {
        fin_v();
    }
}
private void xbar_v(object o_i,ScrollEventArgs e_i)
{
    z_n.program_n.scroll_x_v(xbar_n.Value);
}
/// <summary>
/// Ignored until on_load_v has created z_n.
/// </summary>
protected override void OnResize(EventArgs e_i)
{
    if(sw_load_b) resize_v(1);
}
/// <summary>
/// A paint completes the FOCUS_OFF_TO_ON change. Each paint ends with fin_v, so an error left
/// behind by a handler is reported at the next repaint.
/// </summary>
protected override void OnPaint(PaintEventArgs e_i)
{
    if(z_n.FOCUS_OFF_TO_ON == z_n.sw_focus)
    {
        z_n.sw_focus = z_n.FOCUS_ON_TO_ON;
    }
    try
    {
    z_n.program_n.paint_list_n.on_paint_v(z_n);
    }
    catch(Exception) {}
    fin_v();
    caret_set_v();
}
/// <summary>
/// Reports a pending error once, then closes the form on an abort outside mode J, or when
/// sw_program is -9. The message-box path in err_v clears sw_err, so after it only -9 closes the
/// form.
/// </summary>
public void fin_v()
{
    if(sw_err_msg_b)
    {
    return;
    }
    if(z_n.SW_OFF != z_n.sw_err) err_v();
    if((z_n.SW_ABORT == z_n.sw_err && z_n.program_c != 'J') || -9 == z_n.sw_program)
    {
        z_n.form_n.Close();
    }
}
/// <summary>
/// Sets FOCUS_OFF and calls caret_v while the keyboard is on; failures are ignored.
/// </summary>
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
    catch(Exception) {}
}
/// <summary>
/// From FOCUS_START or FOCUS_OFF the state becomes FOCUS_OFF_TO_ON, which OnPaint then promotes to
/// FOCUS_ON_TO_ON.
/// </summary>
protected override void OnGotFocus(EventArgs e_i)
{
    if(z_n.equal_b(z_n.sw_focus,z_n.FOCUS_START,z_n.FOCUS_OFF))
    {
        z_n.sw_focus = z_n.FOCUS_OFF_TO_ON;
    }
    caret_set_v();
}

/// <summary>
/// Context-menu handlers that run the same actions as F1 to F4.
/// </summary>
private void help_v(object o_i,System.EventArgs e_i)
{
    help_v();
}
private void menu_v(object o_i,System.EventArgs e_i)
{
    menu_v();
}
private void prog_v(object o_i,System.EventArgs e_i)
{
    prog_v();
}
private void job_v(object o_i,System.EventArgs e_i)
{
    job_v();
}
/// <summary>
/// The vertical scroll items report an abort and reset the caret afterwards; the horizontal items
/// only scroll.
/// </summary>
private void scroll_y_page_up_v(object o_i,System.EventArgs e_i)
{
    z_n.program_n.scroll_y_page_up_v(2);
    if(z_n.SW_ABORT == z_n.sw_err) fin_v();
    caret_set_v();
}
private void scroll_y_page_down_v(object o_i,System.EventArgs e_i)
{
    z_n.program_n.scroll_y_page_down_v(2);
    if(z_n.SW_ABORT == z_n.sw_err) fin_v();
    caret_set_v();
}
private void scroll_y_line_up_v(object o_i,System.EventArgs e_i)
{
    z_n.program_n.scroll_y_line_up_v(2);
    if(z_n.SW_ABORT == z_n.sw_err) fin_v();
    caret_set_v();
}
private void scroll_y_line_down_v(object o_i,System.EventArgs e_i)
{
    z_n.program_n.scroll_y_line_down_v(2);
    if(z_n.SW_ABORT == z_n.sw_err) fin_v();
    caret_set_v();
}
private void scroll_x_page_up_v(object o_i,System.EventArgs e_i)
{
    z_n.program_n.scroll_x_page_up_v();
}
private void scroll_x_page_down_v(object o_i,System.EventArgs e_i)
{
    z_n.program_n.scroll_x_page_down_v();
}
private void scroll_x_line_up_v(object o_i,System.EventArgs e_i)
{
    z_n.program_n.scroll_x_line_up_v();
}
private void scroll_x_line_down_v(object o_i,System.EventArgs e_i)
{
    z_n.program_n.scroll_x_line_down_v();
}
private void copy_v(object o_i,System.EventArgs e_i)
{
    copy_v();
}
private void paste_v(object o_i,System.EventArgs e_i)
{
    paste_v();
    caret_set_v();
}
private void print_v(object o_i,System.EventArgs e_i)
{
    print_v();
}
/// <summary>
/// Turn the input method editor of z_n.sc_n on or off.
/// </summary>
private void ime_on_v(object o_i,System.EventArgs e_i)
{
    z_n.sc_n.ImeMode = System.Windows.Forms.ImeMode.On;
}
private void ime_off_v(object o_i,System.EventArgs e_i)
{
    z_n.sc_n.ImeMode = System.Windows.Forms.ImeMode.Off;
}
/// <summary>
/// Shows the print dialog and, on OK, prints a single page through the page handler; any exception
/// is shown in a box titled Print.
/// </summary>
private void print_v()
{
    try
    {
    System.Drawing.Printing.PrintDocument       document_n = new System.Drawing.Printing.PrintDocument();
    System.Windows.Forms.PrintDialog            dialog_n = new System.Windows.Forms.PrintDialog();
    dialog_n.Document = document_n;
    if(dialog_n.ShowDialog() == DialogResult.OK)
    {
        document_n.PrintPage += new PrintPageEventHandler(print_v);
        document_n.Print();
    }
    }
    catch(System.Exception e)
    {
        System.Windows.Forms.MessageBox.Show(e.Message,"Print",
        System.Windows.Forms.MessageBoxButtons.OK);
    }
}
/// <summary>
/// 0 stops and closes the timer and clears a sw_beep of 1; any other value is the repeat interval
/// in milliseconds.
/// </summary>
public void timer_v(int i_ii)
{
  z_n.timer = i_ii;

  if(0 == z_n.timer)
  { 
      if(1 == z_n.sw_beep)
      {
         z_n.sw_beep = 0;
      }
      Timer_n.Stop();
      Timer_n.Close();
  }
  else
  {
      Timer_n.Interval = z_n.timer;
      Timer_n.AutoReset = true;
      Timer_n.Start();
  }
}
/// <summary>
/// Starts the receive timer at 1 ms; its tick handler stops it.
/// </summary>
public void timer_udp_v()
{
  Timer_udp_n.Interval = 1;
  Timer_udp_n.AutoReset = true;
  Timer_udp_n.Start();
}
/// <summary>
/// Runs on a thread-pool thread. While sw_keyboard is not 1 the tick does nothing and the
/// auto-reset timer fires again next interval, so the Return waits until the keyboard is ready.
/// Otherwise the timer is stopped, it beeps if sw_beep is set, sends Return and repaints.
/// </summary>
private void on_timer_v(object o_i,System.Timers.ElapsedEventArgs e_i)
{
    if(1 != z_n.sw_keyboard)
    {
        return;
    }
  Timer_n.Stop();
  Timer_n.Close();
  if(0 != z_n.sw_beep)
  {
    z_n.beep_v();
  }
  key_down_single_v(Keys.Return,false,false,false);
  this.Refresh();
}
/// <summary>
/// Works like on_timer_v, but also cancels the pending socket receive and beeps on sw_beep_udp.
/// </summary>
private void on_timer_udp_v(object o_i,System.Timers.ElapsedEventArgs e_i)
{
    if(1 != z_n.sw_keyboard)
    {
        return;
    }
  Timer_udp_n.Stop();
  Timer_udp_n.Close();
  z_n.socket_n.receive_cancel();
  if(0 != z_n.sw_beep_udp)
  {
    z_n.beep_v();
  }
  key_down_single_v(Keys.Return,false,false,false);
  
  this.Refresh();
}
/// <summary>
/// Builds the right-click menu; the help, menu, source and menu-list items exist only outside file
/// mode. The shortcut texts are labels only, and the keys themselves are handled in key_down_v and
/// key_press_v.
/// </summary>
private void context_menu_v()
{
    System.Windows.Forms.ContextMenu context_n =  new System.Windows.Forms.ContextMenu();
    if(z_n.program_c != 'F')
    {
    System.Windows.Forms.MenuItem  help_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem  menu_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem  prog_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem  job_n
        = new System.Windows.Forms.MenuItem();

    help_n.Text = "       (F1)=Help";
    menu_n.Text = "       (F2)=Menu";
    prog_n.Text = "       (F3)=Program Source";
    job_n.Text =  "       (F4)=Menu List";
//         ON MENU SELECT NEXT

        help_n.Click += new System.EventHandler(help_v);
        menu_n.Click += new System.EventHandler(menu_v);
        prog_n.Click += new System.EventHandler(prog_v);
        job_n.Click += new System.EventHandler(job_v);

context_n.MenuItems.Add(help_n);
context_n.MenuItems.Add(menu_n);
context_n.MenuItems.Add(prog_n);
context_n.MenuItems.Add(job_n);
    }
    System.Windows.Forms.MenuItem scroll_y_page_up_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem scroll_y_line_up_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem scroll_y_page_down_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem scroll_y_line_down_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem scroll_x_page_up_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem scroll_x_line_up_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem scroll_x_page_down_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem scroll_x_line_down_n
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem print_n 
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem copy_n  
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem paste_n 
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem ime_on_n 
        = new System.Windows.Forms.MenuItem();
    System.Windows.Forms.MenuItem ime_off_n 
        = new System.Windows.Forms.MenuItem();
    scroll_y_page_up_n.Text = "       (F5)=Scroll Up Page";
    scroll_y_line_up_n.Text = "(Shift+F5)=Scroll Up";
    scroll_y_page_down_n.Text = "       (F6)=Scroll Down Page";
    scroll_y_line_down_n.Text = "(Shift+F6)=Scroll Down";
    scroll_x_page_up_n.Text = "       (F7)=Scroll Rigth Page";
    scroll_x_line_up_n.Text = "(Shift+F7)=Scroll Rigth";
    scroll_x_page_down_n.Text = "       (F8)=Scroll Left Page";
    scroll_x_line_down_n.Text = "(Shift+F8)=Scroll Left";
    print_n.Text = "  (Ctrl+P)=Print";
    copy_n.Text  = "  (Ctrl+A)=All Copy";
    paste_n.Text = "  (Ctrl+V)=Paste";
    ime_on_n.Text = "IME On";
    ime_off_n.Text = "IME Off";
//         ON MENU SELECT NEXT
        scroll_y_page_up_n.Click
            += new System.EventHandler(scroll_y_page_up_v);
        scroll_y_line_up_n.Click
            += new System.EventHandler(scroll_y_line_up_v);
        scroll_y_page_down_n.Click
            += new System.EventHandler(scroll_y_page_down_v);
        scroll_y_line_down_n.Click
            += new System.EventHandler(scroll_y_line_down_v);
        scroll_x_page_up_n.Click
            += new System.EventHandler(scroll_x_page_up_v);
        scroll_x_line_up_n.Click
            += new System.EventHandler(scroll_x_line_up_v);
        scroll_x_page_down_n.Click
            += new System.EventHandler(scroll_x_page_down_v);
        scroll_x_line_down_n.Click
            += new System.EventHandler(scroll_x_line_down_v);
        print_n.Click
            += new System.EventHandler(print_v);
        copy_n.Click
            += new System.EventHandler(copy_v);
        paste_n.Click
            += new System.EventHandler(paste_v);
        ime_on_n.Click
            += new System.EventHandler(ime_on_v);
        ime_off_n.Click
            += new System.EventHandler(ime_off_v);

context_n.MenuItems.Add(scroll_y_page_up_n);
context_n.MenuItems.Add(scroll_y_line_up_n);
context_n.MenuItems.Add(scroll_y_page_down_n);
context_n.MenuItems.Add(scroll_y_line_down_n);
context_n.MenuItems.Add(scroll_x_page_up_n);
context_n.MenuItems.Add(scroll_x_line_up_n);
context_n.MenuItems.Add(scroll_x_page_down_n);
context_n.MenuItems.Add(scroll_x_line_down_n);
context_n.MenuItems.Add(print_n);
context_n.MenuItems.Add(copy_n);
context_n.MenuItems.Add(paste_n);
context_n.MenuItems.Add(paste_n);
context_n.MenuItems.Add(ime_on_n);
context_n.MenuItems.Add(ime_off_n);

ContextMenu = context_n;
}
/// <summary>
/// Ends and pops each remaining program list entry, stopping the timer after each, then releases
/// the job and window and disposes the components.
/// </summary>
protected override void Dispose( bool disposing )
{
    while(0 < z_n.program_list_n.a.Count)
    {
       z_n.program_n.end_b();
       z_n.program_list_n.del_last_v() ;
       timer_v(0);
    }
    z_n.use_job(0);
    z_n.window_end_v();
    if ( disposing )
    {
    if ( Container_n != null )
    {
    Container_n.Dispose();
    Container_n = null;
    }
    }
    base.Dispose( disposing );
}
}
