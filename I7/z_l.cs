using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

//*--------------------------------*
//* z_l : the context of every program (MENU, TIME, SERVER, SETUP)
//*       paths, texts, numbers, dates, processes, logs
//*       z_l_sql.cs : option file, SQL helpers, program texts, time log
//*       z_l_screen.cs : fonts, brushes, language texts, painting
//*--------------------------------*
public partial class z_l
{
//  paths, environment
	public readonly string	DIR_S       = Path.DirectorySeparatorChar.ToString();
	public readonly string	OS_S        = ( '/' == Path.DirectorySeparatorChar ? "U" : "W" );
	public readonly string	FRAMEWORK_S = string.Empty;
	public string	os_drive_s      = string.Empty;
	public string	os_ver_s        = Environment.OSVersion.ToString();
	public string	path_s          = string.Empty;
	public string	exe_name_s      = string.Empty;
	public string	exe_path_s      = string.Empty;
	public string	exe_param_s     = string.Empty;
	public string	exe_option_s    = string.Empty;
	public string[]	parameter_sx    = new string[0];
	public string	registry_s      = string.Empty;
	public string	iv_s            = string.Empty;
	public string	computer_s      = string.Empty;
	public string	window_s        = "0";
	public string	server_name_s   = string.Empty;
	public string	service_name_s  = "ixsrvc_i";
	public readonly int	SERVICE_PORT_NO = 65400;

//  dates and times
	public string	date_ymd_s        = "Y";
	public string	date_sep_s        = "-";
	public string	time_s            = string.Empty;
	public string	begin_time_s      = string.Empty;
	public string	end_time_s        = string.Empty;
	public string	jobg_begin_time_s = string.Empty;
	public string	pass_date_s       = string.Empty;
	public string	hh_s              = string.Empty;
	public string	mm_s              = string.Empty;

//  character kinds (kind_code)
	public readonly int	HALF      = 1;
	public readonly int	FULL      = 2;
	public readonly int	KANA      = 3;
	public readonly int	UNION     = 4;
	public readonly int	SURROGATE = 5;

	public int	split_count;
	public string	trim_s = string.Empty;

//  names and variables
	public ArrayList	common_a = new ArrayList();
	public ArrayList	fix_a    = new ArrayList();
	public ArrayList	sw_a     = new ArrayList();
	public string	x_s   = string.Empty;
	public string	set_s = string.Empty;

//  program text and run state
	public ArrayList	program_a        = new ArrayList();
	public int	program_a_max;
	public ArrayList	program_name_a   = new ArrayList();
	public ArrayList	copy_etc_name_a  = new ArrayList();
	public ArrayList	copy_etc_start_a = new ArrayList();
	public ArrayList	copy_etc_end_a   = new ArrayList();
	public string	prog_s      = string.Empty;
	public int	prog;
	public char	prog_c;
	public string	prog_save_s = string.Empty;
	public char	program_c   = 'M';
	public program_l	program_n;
	public program_list_l	program_list_n;
	public sql_l	sql_n;
	public db_l	db_n;
	public socket_l	socket_n;

	public string	job_s       = "ZZZZ000000";
	public string	job_name_s  = string.Empty;
	public string	title_s     = string.Empty;
	public string	menu0_s     = "ZZZZ";
	public string	menu1_s     = "00";
	public string	menu2_s     = "00";
	public string	menu3_s     = "00";
	public string	menu_kind_s        = string.Empty;
	public string	menu_permission_s  = "ZZZZ";
	public string	menu_security_s    = string.Empty;
	public string	jobg_job_s         = string.Empty;
	public string	jobg_begin_job_s   = string.Empty;
	public string	jobg_begin_menu_s  = string.Empty;
	public int	sw_use_job;

//  person
	public string	test_s              = "REAL";
	public string	real_test_s         = "REAL";
	public string	person_s            = string.Empty;
	public string	person_name_s       = string.Empty;
	public string	person_permission_s = string.Empty;
	public string	person_security_s   = string.Empty;
	public ArrayList	security_a      = new ArrayList();
	public string	password_s          = string.Empty;

//  errors, trace, switches
	public string	err_s  = string.Empty;
	public string	err2_s = string.Empty;
	public string	err3_s = string.Empty;
	public int	sw_err;
	public readonly int	SW_OFF   = 0;
	public readonly int	SW_ON    = 1;
	public readonly int	SW_ERROR = 2;
	public readonly int	SW_ABORT = 9;
	public string	trace_file_s = string.Empty;
	public string	sw_trace_s   = "0";
	public int	sw_program = -1;
	public int	sw_exit;
	public int	sw_return_sql;
	public int	sw_setup;
	public int	sw_exe;
	public readonly string[]	COMMAND_SX = {
		"SET", "IF", "IF_NOT", "JUMP", "BACK", "COMPUTE", "COMPUTE_CUT", "EXIT", "EXIT2", "EXIT3", "ERROR", "NOP", "SLEEP", "MESSAGE", "BEEP",
		"SQL", "SQL_REAL_TEST", "SQL1", "SQL1_FIRST", "SQL1_NEXT", "SQL1_MENU", "SQL2", "SQL2_FIRST", "SQL2_NEXT", "SQL_SET", "SQL_REPEAT",
		"OUTPUT", "OUTPUT_CLEAR", "SQL_FILE", "SQL_FILE2", "INSERT", "INSERT_FILE", "UPDATE", "PROGRAM", "PROGRAM2",
		"REPLACE_ALL", "REPLACE_ALL2", "REPLACE_PART", "REPLACE_PART2", "REPLACE_PART_ADD", "REPLACE_PART_ADD2",
		"REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2", "REPLACE_PART_CANCEL",
		"CREATE_TABLE", "CREATE_TABLE2", "COPY_TABLE", "DROP_TABLE", "CREATE_INDEX", "DROP_INDEX", "CREATE_OBJECT", "DROP_OBJECT",
		"GRANT", "GRANT_PERMISSION", "REVOKE_PERMISSION", "SET_TABLE", "SET_DICTIONARY", "LINK_SET",
		"IF_TABLE", "IF_TABLE_NOT", "IF_FILE", "IF_FILE_NOT", "IF_NAME", "IF_NAME_NOT",
		"READ1_OPEN", "READ1_NEXT", "READ1_CLOSE", "READ2_OPEN", "READ2_NEXT", "READ2_CLOSE",
		"WRITE1_OPEN", "WRITE1", "WRITE1_CLOSE", "WRITE2_OPEN", "WRITE2", "WRITE2_CLOSE", "WRITE_SYSTEM",
		"DIR", "DIR_NEXT", "DIR_DIR", "DIR_DIR_NEXT", "MAKE_DIR", "ERASE_FILE", "COPY_FILE", "CHANGE_DIR", "SPLIT_CHAR", "SPLIT_FORM",
		"COMMAND", "EXE", "EXE_I", "EXE_WAIT", "BAT_SERVER", "SERVER_GET", "SERVER_PUT", "SERVER_BAT", "SEND", "RECEIVE", "RECEIVE_BEEP", "SMTP",
		"SERIALPORT1_OPEN", "SERIALPORT1_READ", "SERIALPORT1_WRITE", "SERIALPORT1_CLOSE",
		"SERIALPORT2_OPEN", "SERIALPORT2_READ", "SERIALPORT2_WRITE", "SERIALPORT2_CLOSE", "HEAD", "BODY" };

//  CGI
	public int	sw_cgi;
	public string	cgi_info_s       = string.Empty;
	public string	cgi_info_begin_s = string.Empty;
	public string	cgi_info_job_s   = string.Empty;
	public string	cgi_info_end_s   = string.Empty;
	private bool	sw_cgi_body_b;

//  UDP messages
	public string	receive_s               = string.Empty;
	public string	receive_sw_s            = string.Empty;
	public string	receive_lang_s          = string.Empty;
	public string	receive_system_s        = string.Empty;
	public string	receive_job_s           = string.Empty;
	public string	receive_person_s        = string.Empty;
	public string	receive_computer_name_s = string.Empty;
	public int	sw_beep_udp;

//*--------------------------------*
//* constructor (TIME, SERVER, SETUP)
//*--------------------------------*
	public z_l()
	{
		init_v();
	}
//*--------------------------------*
//* constructor (MENU)
//*--------------------------------*
	public z_l( sc_l sc_ni, form_l form_ni )
	{
		sc_n   = sc_ni;
		form_n = form_ni;
		init_v();
		security_a.Add( new data_l( "PERSON", this ) );
		security_a.Add( new data_l( "PASSWORD", this ) );
	}

	private void init_v()
	{
		os_drive_s    = ( "U" == OS_S ? "/home" : Path.GetPathRoot( Environment.SystemDirectory ).TrimEnd( '\\' ) );
		server_name_s = Environment.MachineName.ToUpper();
		computer_s    = server_name_s.Replace( '-', '_' );
		string location_s = System.Reflection.Assembly.GetEntryAssembly() == null ? typeof( z_l ).Assembly.Location : System.Reflection.Assembly.GetEntryAssembly().Location;
		exe_name_s    = Path.GetFileName( location_s );
		exe_path_s    = Path.GetDirectoryName( location_s );
		init_screen_v();
		sql_n         = new sql_l( this );
		db_n          = new db_l();
		socket_n      = new socket_l();
	}

//*--------------------------------*
//* paths
//*--------------------------------*
	public string server_file_path_s()
	{
		return os_drive_s + DIR_S + "I";
	}

	public string server_tmp_path_s()
	{
		return server_file_path_s() + DIR_S + "TMP";
	}

	public string server_i_file_path_s()
	{
		return server_file_path_s() + DIR_S + "FILE";
	}

	public int change_dir( string dir_si )
	{
		try
		{
			Directory.SetCurrentDirectory( dir_si );
		}
		catch( Exception e )
		{
			err_s = "CHANGE_DIR{" + dir_si + "} is not right (" + e.Message + ")";
			return 9;
		}
		return 0;
	}

	public bool dot_dot_check_b( string s_si )
	{
		if( -1 != s_si.IndexOf( ".." ) )
		{
			err_s = "\"..\" is not right (" + s_si + ")";
			return false;
		}
		return true;
	}

	public Encoding Encoding_n( string name_si )
	{
		if( string.Empty == name_si || "/" == name_si )
		{
			return Encoding.Default;
		}
		try
		{
			return Encoding.GetEncoding( name_si );
		}
		catch( Exception e )
		{
			err_s = "ENCODING(" + name_si + ") is not right (" + e.Message + ")";
			return null;
		}
	}

//  request words of SERVER_GET/PUT/BAT and BAT_SERVER: computer lang test system job
	public string bat_param_s()
	{
		return " " + computer_s + " " + lang_system_s + " " + test_s + " " + system_s + " " + job_s + " ";
	}

//*--------------------------------*
//* dates and times
//*--------------------------------*
	public string datetime_s( DateTime DateTime_ni, int mode_ii )
	{
		return DateTime_ni.ToString( "yyyyMMddHHmmssfff" );
	}

	public string datetime_edit_s( string s_si, int mode_ii )
	{
		string s_s = s_si.Trim();
		if( 8 > s_s.Length )
		{
			return s_s;
		}
		s_s = s_s.PadRight( 17, '0' ).Substring( 0, 17 );
		string y_s = s_s.Substring( 0, 4 ), m_s = s_s.Substring( 4, 2 ), d_s = s_s.Substring( 6, 2 );
		if( 2 == mode_ii )
		{
			return y_s + "-" + m_s + "-" + d_s + ( 8 == s_si.Trim().Length ? string.Empty :
				" " + s_s.Substring( 8, 2 ) + ":" + s_s.Substring( 10, 2 ) + ":" + s_s.Substring( 12, 2 ) + "." + s_s.Substring( 14, 3 ) );
		}
		string date_s = ( "M" == date_ymd_s ? m_s + date_sep_s + d_s + date_sep_s + y_s
			: "D" == date_ymd_s ? d_s + date_sep_s + m_s + date_sep_s + y_s
			: y_s + date_sep_s + m_s + date_sep_s + d_s );
		if( 8 == s_si.Trim().Length )
		{
			return date_s;
		}
		return date_s + " " + s_s.Substring( 8, 2 ) + ":" + s_s.Substring( 10, 2 ) + ":" + s_s.Substring( 12, 2 );
	}

	public string date_good_s( string s_si, int mode_ii )
	{
		DateTime d;
		if( 8 != s_si.Length || !DateTime.TryParseExact( s_si, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d ) )
		{
			return string.Empty;
		}
		return s_si;
	}

	public string datetime_good_s( string s_si )
	{
		DateTime d;
		string format_s = ( 8 == s_si.Length ? "yyyyMMdd" : 14 == s_si.Length ? "yyyyMMddHHmmss" : "yyyyMMddHHmmssfff" );
		if( !DateTime.TryParseExact( s_si, format_s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d ) )
		{
			return string.Empty;
		}
		return s_si;
	}

	public string before_one_sec_s( string hhmmss_si )
	{
		int i = 0;
		if( 6 != hhmmss_si.Length || !int.TryParse( hhmmss_si, out i ) )
		{
			return hhmmss_si;
		}
		i = ( i / 10000 ) * 3600 + ( i / 100 % 100 ) * 60 + i % 100 - 1;
		if( 0 > i )
		{
			i += 24 * 3600;
		}
		return ( i / 3600 ).ToString( "00" ) + ( i / 60 % 60 ).ToString( "00" ) + ( i % 60 ).ToString( "00" );
	}

//*--------------------------------*
//* texts
//*--------------------------------*
	public bool equal_b( string s_si, params string[] s_sxi )
	{
		return -1 != Array.IndexOf( s_sxi, s_si );
	}

	public bool equal_b( int i_ii, params int[] i_ixi )
	{
		return -1 != Array.IndexOf( i_ixi, i_ii );
	}

	public bool equal_b( char c_ci, params char[] c_cxi )
	{
		return -1 != Array.IndexOf( c_cxi, c_ci );
	}

	public bool equal_left_b( string left_si, string s_si )
	{
		return s_si.StartsWith( left_si, StringComparison.Ordinal );
	}

	public bool equal_left_b( ref int i_ir, string left_si, string s_si )
	{
		if( i_ir > s_si.Length || 0 != string.CompareOrdinal( s_si, i_ir, left_si, 0, left_si.Length ) || s_si.Length - i_ir < left_si.Length )
		{
			return false;
		}
		i_ir += left_si.Length;
		return true;
	}

	public bool find_char_b( char c_ci, string s_si )
	{
		return -1 != s_si.IndexOf( c_ci );
	}

	public bool to_int_b( ref int i_ir, string s_si, char mode_ci )
	{
		int i;
		string s_s = ( null == s_si ? string.Empty : s_si.Trim() );
		if( string.Empty == s_s && '0' != mode_ci )
		{
			i_ir = 0;
			return true;
		}
		if( string.Empty == s_s || ( '-' != mode_ci && !char.IsDigit( s_s[0] ) ) || !int.TryParse( s_s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i ) )
		{
			err_s = "(" + s_si + ") is not digit";
			return false;
		}
		if( '0' == mode_ci && 0 == i )
		{
			err_s = "(" + s_si + ") is not digit or zero";
			return false;
		}
		i_ir = i;
		return true;
	}

	public bool to_decimal_b( ref decimal d_dr, string s_si, char sign_ci, int mode_ii )
	{
		decimal d;
		string s_s = ( null == s_si ? string.Empty : s_si.Trim() );
		if( string.Empty == s_s || !decimal.TryParse( s_s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d ) )
		{
			err_s = ( 0 == mode_ii ? err_s : "(" + s_si + ") is not numeric" );
			return false;
		}
		if( '+' == sign_ci && 0 > d )
		{
			err_s = "(" + s_si + ") is minus";
			return false;
		}
		d_dr = d;
		return true;
	}

	public bool to_double_b( ref double d_dr, string s_si, int mode_ii )
	{
		double d;
		string s_s = ( null == s_si ? string.Empty : s_si.Trim() );
		if( string.Empty == s_s || !double.TryParse( s_s, NumberStyles.Float, CultureInfo.InvariantCulture, out d ) )
		{
			err_s = ( 0 == mode_ii ? err_s : "(" + s_si + ") is not numeric" );
			return false;
		}
		d_dr = d;
		return true;
	}

	public string numeric_revision_s( string s_si )
	{
		if( -1 == s_si.IndexOf( '.' ) )
		{
			return s_si;
		}
		return s_si.TrimEnd( '0' ).TrimEnd( '.' );
	}

	public int compare( ref string work_sr, string a_si, char type1_ci, int gt_ii, int eq_ii, int lt_ii, string b_si )
	{
		int r;
		work_sr = ( 1 == gt_ii ? ">" : string.Empty ) + ( 1 == lt_ii ? "<" : string.Empty ) + ( 1 == eq_ii ? "=" : string.Empty );
		if( equal_b( type1_ci, '+', '-', 'F' ) )
		{
			double a = 0, b = 0;
			if( !to_double_b( ref a, a_si, 0 ) || !to_double_b( ref b, b_si, 0 ) )
			{
				return 9;
			}
			r = a.CompareTo( b );
		}
		else
		{
			r = string.CompareOrdinal( a_si, b_si );
		}
		if( ( 0 < r && 1 == gt_ii ) || ( 0 == r && 1 == eq_ii ) || ( 0 > r && 1 == lt_ii ) )
		{
			return 0;
		}
		return 1;
	}

	public int hex( char c_ci )
	{
		return "0123456789ABCDEF".IndexOf( c_ci );
	}

	public int kind_code( char c_ci )
	{
		if( char.IsSurrogate( c_ci ) )
		{
			return SURROGATE;
		}
		if( '\u3099' == c_ci || '\u309a' == c_ci )
		{
			return UNION;
		}
		if( '\uff61' <= c_ci && '\uff9f' >= c_ci )
		{
			return KANA;
		}
		if( '\u1100' <= c_ci && !( '\uff61' <= c_ci && '\uffdc' >= c_ci ) && !( '\uffe8' <= c_ci && '\uffee' >= c_ci ) )
		{
			return FULL;
		}
		return HALF;
	}

	public int form_length( char c_ci )
	{
		int kind_i = kind_code( c_ci );
		return ( UNION == kind_i ? 0 : FULL == kind_i || SURROGATE == kind_i ? 2 : 1 );
	}

	public int form_length( string s_si )
	{
		return form_length( s_si, s_si.Length );
	}

	public int form_length( string s_si, int n_ii )
	{
		int length_i = 0;
		for( int i = 0; i < n_ii && i < s_si.Length; i++ )
		{
			if( char.IsLowSurrogate( s_si[i] ) )
			{
				continue;
			}
			length_i += form_length( s_si[i] );
		}
		return length_i;
	}

	public int form_position( string s_si, int column_ii )
	{
		int length_i = 0, i;
		for( i = 0; i < s_si.Length; i++ )
		{
			if( char.IsLowSurrogate( s_si[i] ) )
			{
				continue;
			}
			length_i += form_length( s_si[i] );
			if( length_i > column_ii )
			{
				break;
			}
		}
		return i;
	}

	public int form_position_code( string s_si, int column_ii )
	{
		int i = form_position( s_si, column_ii );
		return ( i < s_si.Length && form_length( s_si, i ) < column_ii ? 1 : 0 );
	}

	public string set_form_length_s( string s_si, int n_ii )
	{
		int length_i = 0, i;
		for( i = 0; i < s_si.Length; i++ )
		{
			int l = ( char.IsLowSurrogate( s_si[i] ) ? 0 : form_length( s_si[i] ) );
			if( length_i + l > n_ii )
			{
				break;
			}
			length_i += l;
		}
		if( 0 < i && i < s_si.Length && char.IsHighSurrogate( s_si[i - 1] ) )
		{
			i--;
		}
		return s_si.Substring( 0, i );
	}

	public string fix_form_length_s( string s_si, int n_ii )
	{
		return ( s_si.Length > n_ii ? s_si.Substring( 0, n_ii ) : s_si.PadRight( n_ii ) );
	}

	public int unicode_length( string s_si )
	{
		int length_i = 0;
		for( int i = 0; i < s_si.Length; i++ )
		{
			if( !char.IsLowSurrogate( s_si[i] ) && UNION != kind_code( s_si[i] ) )
			{
				length_i++;
			}
		}
		return length_i;
	}

	public string set_unicode_s( string s_si, int from_ii, int length_ii, int mode_ii )
	{
		ArrayList a = new ArrayList();
		for( int i = 0; i < s_si.Length; i++ )
		{
			if( 0 < a.Count && 1 == mode_ii && ( char.IsLowSurrogate( s_si[i] ) || UNION == kind_code( s_si[i] ) ) )
			{
				a[a.Count - 1] = (string)a[a.Count - 1] + s_si[i];
			}
			else
			{
				a.Add( s_si[i].ToString() );
			}
		}
		string s_s = string.Empty;
		for( int i = from_ii - 1; i < a.Count && ( -1 == length_ii || i < from_ii - 1 + length_ii ); i++ )
		{
			if( 0 <= i )
			{
				s_s += a[i];
			}
		}
		return s_s;
	}

	public string set_display_s( char type2_ci, string s_si )
	{
		return ( '*' == type2_ci ? new string( '*', s_si.Length ) : s_si );
	}

	public string full_size_s( string s_si )
	{
		const string HALF_KANA_S = "｡｢｣､･ｦｧｨｩｪｫｬｭｮｯｰｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝﾞﾟ";
		const string FULL_KANA_S = "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン゛゜";
		StringBuilder s_n = new StringBuilder();
		for( int i = 0; i < s_si.Length; i++ )
		{
			char c = s_si[i];
			int k = HALF_KANA_S.IndexOf( c );
			if( ' ' == c )
			{
				s_n.Append( '\u3000' );
			}
			else if( '!' <= c && '~' >= c )
			{
				s_n.Append( (char)( c - '!' + '\uff01' ) );
			}
			else if( -1 != k )
			{
				s_n.Append( FULL_KANA_S[k] );
			}
			else
			{
				s_n.Append( c );
			}
		}
		return s_n.ToString();
	}

	public string to_string_s( ArrayList a_ai )
	{
		StringBuilder s_n = new StringBuilder();
		foreach( object o in a_ai )
		{
			s_n.Append( o );
		}
		return s_n.ToString();
	}

	public void space_cut_v( ref string s_sr )
	{
		s_sr = s_sr.Replace( " ", string.Empty ).Replace( "\t", string.Empty );
	}

	public string dot_string_s( string s_si )
	{
		return s_si.Substring( s_si.LastIndexOf( '.' ) + 1 );
	}

	public string code39_s( string s_si )
	{
		const string CODE39_S = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
		int sum_i = 0;
		foreach( char c in s_si )
		{
			int i = CODE39_S.IndexOf( c );
			if( -1 == i )
			{
				return string.Empty;
			}
			sum_i += i;
		}
		return "*" + s_si + CODE39_S[sum_i % CODE39_S.Length] + "*";
	}

	public string digit11_s( string s_si )
	{
		int sum_i = 0, weight_i = 2;
		for( int i = s_si.Length - 1; 0 <= i; i-- )
		{
			if( !char.IsDigit( s_si[i] ) )
			{
				return string.Empty;
			}
			sum_i += ( s_si[i] - '0' ) * weight_i++;
		}
		int check_i = 11 - sum_i % 11;
		return s_si + ( 10 <= check_i ? "0" : check_i.ToString() );
	}

	public string jan_s( string s_si )
	{
		int sum_i = 0;
		for( int i = 0; i < s_si.Length; i++ )
		{
			if( !char.IsDigit( s_si[i] ) )
			{
				return string.Empty;
			}
			sum_i += ( s_si[s_si.Length - 1 - i] - '0' ) * ( 0 == i % 2 ? 3 : 1 );
		}
		return s_si + ( ( 10 - sum_i % 10 ) % 10 ).ToString();
	}

	public string next_s( string s_si )
	{
		char[] c_cx = s_si.ToCharArray();
		for( int i = c_cx.Length - 1; 0 <= i; i-- )
		{
			if( '9' == c_cx[i] )
			{
				c_cx[i] = '0';
			}
			else if( 'Z' == c_cx[i] )
			{
				c_cx[i] = 'A';
			}
			else if( 'z' == c_cx[i] )
			{
				c_cx[i] = 'a';
			}
			else if( char.IsLetterOrDigit( c_cx[i] ) )
			{
				c_cx[i]++;
				return new string( c_cx );
			}
			else
			{
				continue;
			}
		}
		return new string( c_cx );
	}

	public string arg_set_s( string s_si )
	{
		return s_si.Replace( "%", "%25" ).Replace( " ", "%20" ).Replace( "\"", "%22" ).Replace( "'", "%27" ).Replace( "\\", "%5C" );
	}

	public string arg_get_s( string s_si )
	{
		return s_si.Replace( "%20", " " ).Replace( "%22", "\"" ).Replace( "%27", "'" ).Replace( "%5C", "\\" ).Replace( "%25", "%" );
	}

	public bool name_value_b( ref string name_sr, ref string value_sr, string s_si )
	{
		int i = s_si.IndexOf( '=' );
		if( -1 == i )
		{
			name_sr = s_si.ToUpper();
			value_sr = string.Empty;
			err_s = "NAME=VALUE (" + s_si + ") is not right";
			return false;
		}
		name_sr = s_si.Substring( 0, i ).ToUpper();
		value_sr = s_si.Substring( i + 1 );
		return true;
	}

	public ArrayList split_comma_a( string s_si )
	{
		ArrayList a = new ArrayList();
		int level_i = 0, start_i = 0;
		bool quote_b = false;
		for( int i = 0; i < s_si.Length; i++ )
		{
			char c = s_si[i];
			if( '\'' == c )
			{
				quote_b = !quote_b;
			}
			else if( !quote_b && '(' == c )
			{
				level_i++;
			}
			else if( !quote_b && ')' == c )
			{
				level_i--;
			}
			else if( !quote_b && 0 == level_i && ',' == c )
			{
				a.Add( s_si.Substring( start_i, i - start_i ) );
				start_i = i + 1;
			}
		}
		a.Add( s_si.Substring( start_i ) );
		return a;
	}

//*--------------------------------*
//* scanning of program lines
//*--------------------------------*
	public bool prog_left_b( string s_si )
	{
		return equal_left_b( ref prog, s_si, prog_s );
	}

	public bool prog_word_b( ref string word_sr, string delimiter_si )
	{
		while( prog < prog_s.Length && ' ' > prog_s[prog] && -1 == delimiter_si.IndexOf( prog_s[prog] ) )
		{
			prog++;
		}
		return word_b( ref word_sr, ref prog, ref prog_c, prog_s, delimiter_si, 1 );
	}

	public bool word_b( ref string word_sr, ref int i_ir, ref char c_cr, string s_si, string delimiter_si, int mode_ii )
	{
		int i = ( i_ir > s_si.Length ? -1 : s_si.IndexOfAny( delimiter_si.ToCharArray(), i_ir ) );
		if( -1 == i )
		{
			word_sr = ( i_ir < s_si.Length ? s_si.Substring( i_ir ) : string.Empty );
			i_ir = s_si.Length;
			err_s = "'" + delimiter_si + "' is not found";
			return false;
		}
		word_sr = s_si.Substring( i_ir, i - i_ir );
		c_cr = s_si[i];
		i_ir = i + 1;
		return true;
	}

	public bool edit_b( ref string s_sr, string s_si )
	{
		StringBuilder s_n = new StringBuilder();
		string value_s = string.Empty;
		char type_c = ' ';
		int i = 0, j;
		while( -1 != ( j = s_si.IndexOf( '?', i ) ) )
		{
			s_n.Append( s_si, i, j - i );
			i = s_si.IndexOf( '?', j + 1 );
			if( -1 == i )
			{
				err_s = "'?' is not found (" + s_si + ")";
				s_sr = s_n.ToString() + s_si.Substring( j );
				return false;
			}
			if( !program_n.set_data_b( ref value_s, ref type_c, s_si.Substring( j + 1, i - j - 1 ) ) )
			{
				s_sr = s_n.ToString() + s_si.Substring( j );
				return false;
			}
			s_n.Append( value_s );
			i++;
		}
		s_n.Append( s_si.Substring( i ) );
		s_sr = s_n.ToString();
		return true;
	}

	public string edit_s( string s_si )
	{
		string s_s = string.Empty;
		edit_b( ref s_s, s_si );
		return s_s;
	}

//*--------------------------------*
//* CSV
//*--------------------------------*
	private char csv_sep_c( string file_si )
	{
		return ( file_si.ToUpper().EndsWith( ".CSV" ) ? ',' : '\t' );
	}

	public string csv_out_s( ref string sep_sr, string s_si, string file_si )
	{
		char sep_c = csv_sep_c( file_si );
		sep_sr = sep_c.ToString();
		if( ',' == sep_c && -1 != s_si.IndexOfAny( new char[] { ',', '"', '\r', '\n' } ) )
		{
			return "\"" + s_si.Replace( "\"", "\"\"" ) + "\"";
		}
		return s_si;
	}

	public void csv_in_v( ArrayList a_ai, string s_si, string file_si )
	{
		char sep_c = csv_sep_c( file_si );
		StringBuilder s_n = new StringBuilder();
		bool quote_b = false;
		a_ai.Clear();
		for( int i = 0; i < s_si.Length; i++ )
		{
			char c = s_si[i];
			if( ',' == sep_c && '"' == c )
			{
				if( quote_b && i + 1 < s_si.Length && '"' == s_si[i + 1] )
				{
					s_n.Append( c );
					i++;
				}
				else
				{
					quote_b = !quote_b;
				}
			}
			else if( !quote_b && sep_c == c )
			{
				a_ai.Add( s_n.ToString() );
				s_n.Length = 0;
			}
			else
			{
				s_n.Append( c );
			}
		}
		a_ai.Add( s_n.ToString() );
	}

//*--------------------------------*
//* names and variables
//*--------------------------------*
	public bool get_name_b( ref data_l data_nr, ArrayList a_ai, string name_si )
	{
		foreach( data_l data_n in a_ai )
		{
			if( name_si == data_n.name_s )
			{
				data_nr = data_n;
				return true;
			}
		}
		return false;
	}

	public bool get_name_add_b( ref data_l data_nr, ArrayList a_ai, string name_si )
	{
		if( get_name_b( ref data_nr, a_ai, name_si ) )
		{
			return true;
		}
		data_nr = new data_l( name_si, this );
		data_nr.data_s = "+";
		a_ai.Add( data_nr );
		return false;
	}

	public bool set_name_data_b( ArrayList a_ai, string name_si, string s_si )
	{
		data_l data_n = null;
		bool found_b = get_name_add_b( ref data_n, a_ai, name_si );
		data_n.data_s = s_si;
		return found_b;
	}

	public void common_counter_v()
	{
		data_l data_n = new data_l( "_COUNTER", this );
		data_n.type1_s = "+";
		data_n.data_s = "0";
		if( 0 == common_a.Count )
		{
			common_a.Add( data_n );
		}
		else
		{
			common_a[0] = data_n;
		}
	}

	public data_l common_set_data_n( string name_si, string s_si )
	{
		data_l data_n = null;
		for( int i = 1; i < common_a.Count; i++ )
		{
			if( name_si == ( (data_l)common_a[i] ).name_s )
			{
				data_n = (data_l)common_a[i];
			}
		}
		if( null == data_n )
		{
			data_n = new data_l( name_si, this );
			common_a.Add( data_n );
		}
		data_n.data_s = s_si;
		return data_n;
	}

//*--------------------------------*
//* processes
//*--------------------------------*
	private int start_i( string file_si, string arg_si, bool wait_bi )
	{
		try
		{
			ProcessStartInfo start_n = new ProcessStartInfo( file_si, arg_si );
			start_n.UseShellExecute = false;
			Process process_n = Process.Start( start_n );
			if( !wait_bi )
			{
				return 0;
			}
			process_n.WaitForExit();
			return process_n.ExitCode;
		}
		catch( Exception e )
		{
			err_s = "PROCESS(" + file_si + " " + arg_si + ") is not right (" + e.Message + ")";
			return 9;
		}
	}

	public int command( string s_si )
	{
		set_password_v( ref s_si );
		if( "U" == OS_S )
		{
			return start_i( "/bin/sh", "-c \"" + s_si.Replace( "\\", "\\\\" ).Replace( "\"", "\\\"" ) + "\"", true );
		}
		return start_i( "cmd.exe", "/c " + s_si, true );
	}

	public int process( string file_si, string arg_si, bool wait_bi )
	{
		return start_i( file_si, arg_si, wait_bi );
	}

	public int process_i( string job_si, string arg_si, string real_test_si )
	{
		string arg_s = lang_s + " " + ( string.Empty == exe_option_s ? exe_param_s + " " + server_name_s + "_" + system_s + ".I" : exe_option_s )
			+ " " + job_si + " " + real_test_si
			+ " ZZZZ_ARG_SECURITY=" + arg_set_s( person_security_s )
			+ " ZZZZ_ARG_PERSON=" + arg_set_s( person_s )
			+ " ZZZZ_ARG_PERSON_NAME=" + arg_set_s( person_name_s )
			+ " ZZZZ_ARG_PERMISSION=" + arg_set_s( person_permission_s )
			+ " ZZZZ_ARG_PASS=" + arg_set_s( pass_menu_s( person_security_s, datetime_s( DateTime.Now, 0 ).Substring( 8, 6 ) ) ) + job_si
			+ " " + arg_si;
		string exe_s = exe_path_s + DIR_S + exe_name_s;
		if( null != Type.GetType( "Mono.Runtime" ) )
		{
			return start_i( "mono", "\"" + exe_s + "\" " + arg_s, false );
		}
		return start_i( exe_s, arg_s, false );
	}

	public string pass_menu_s( string security_si, string hhmmss_si )
	{
		return password_l.pwd15_s( security_si + setup_s, server_name_s + system_s, hhmmss_si );
	}

//*--------------------------------*
//* logs and trace
//*--------------------------------*
	public void log_file_v( int level_ii, string s_si, string file_si )
	{
		try
		{
			File.AppendAllText( file_si, datetime_s( DateTime.Now, 0 ) + "\t" + level_ii + "\t" + s_si + Environment.NewLine );
		}
		catch( Exception )
		{
		}
	}

	public void trace_v( int level_ii, string s_si )
	{
		if( "1" != sw_trace_s )
		{
			return;
		}
		log_file_v( level_ii, s_si, string.Empty == trace_file_s ? "_TRACE_" + computer_s + ".TXT" : trace_file_s );
	}

//*--------------------------------*
//* CGI
//*--------------------------------*
	public void cgi_abort_v( string s_si )
	{
		Console.Write( "<p class=\"red\">" + System.Net.WebUtility.HtmlEncode( s_si ) + "</p>" );
	}

	public void cgi_body_v()
	{
		if( !sw_cgi_body_b )
		{
			sw_cgi_body_b = true;
			Console.Write( "</head><body>" );
		}
	}

	public void cgi_end_v()
	{
		if( 1 == sw_cgi )
		{
			cgi_body_v();
			Console.Write( "</body></html>" );
		}
		sql_n.sql_close_v( COMMIT, 0 );
	}
}
