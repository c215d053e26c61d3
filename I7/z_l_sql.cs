using System;
using System.Collections;
using System.Diagnostics;

//*--------------------------------*
//* z_l : option file (.I), DB settings, SQL helpers, Z_ columns,
//*       program texts, login state, time status and log
//*--------------------------------*
public partial class z_l
{
//  DB settings (option file <SERVER>_<SYSTEM>.I)
	public string	db_s              = string.Empty;
	public string	db_soft_s         = string.Empty;
	public string	instance_s        = string.Empty;
	public string	system_s          = string.Empty;
	public string	system_name_s     = string.Empty;
	public string	setup_s           = string.Empty;
	public string	lang_s            = "EN";
	public string	lang_system_s     = "EN";
	public string	password_real_s   = string.Empty;
	public string	password_test_s   = string.Empty;
	public string	password_link_s   = string.Empty;
	public string	password64_check_s = string.Empty;

//  SQL result state
	public readonly int	COMMIT   = 0;
	public readonly int	ROLLBACK = 1;
	public int	db_record_cnt;
	public int	db_column_cnt;
	public int	db_affected_cnt;
	public int	db_cancel = -1;
	public string	db_error_s   = string.Empty;
	public string	db_i_error_s = string.Empty;
	public string	sql_s        = string.Empty;
	public int	sql_limit;
	public int	sql_count_123;
	public int	timeout_connect = 30;
	public int	timeout_sql     = 600;
	public string	inp_out_s = "INP";

//  type1/type2 lists of the dictionary programs
	public readonly string	TYPE1_NCHAR_S           = "J/";
	public readonly string	CHECK2_TYPE1_CHAR_S     = " ,S,9,:,N,M,A,Z,B,C,H,I,U,V,D,T";
	public readonly string	CHECK2_TYPE1_NCHAR_S    = "J,/";
	public readonly string	CHECK2_TYPE1_DECIMAL_S  = "+,-";
	public readonly string	CHECK2_TYPE1_DATETIME_S = "E,T";
	public readonly string	CHECK2_TYPE1_FLOAT_S    = "F";
	public readonly string	CHECK2_TYPE1_INT_S      = "+,-";
	public readonly string	CHECK2_TYPE2_CHAR_S     = " ,I,L,K,X,*";
	public readonly string	CHECK2_TYPE2_NCHAR_S    = " ,I,L,K,X,*";
	public readonly string	CHECK2_TYPE2_DECIMAL_S  = " ,C,Z,E";

	private readonly string[]	Z_NAME_SX = { "Z_CANCEL", "Z_CANCEL_PERSON", "Z_CHANGE", "Z_CHANGE_PERSON", "Z_ADD", "Z_ADD_PERSON", "Z_LAST_COMPUTER", "Z_LAST_JOB" };

//*--------------------------------*
//* option file: lang server system db setup instance name real test link licence
//*--------------------------------*
	public bool option_b( string dir_si, string file_si )
	{
		read_l read_n = new read_l( this );
		if( !read_n.open_b( dir_si + file_si, "UTF-8" ) )
		{
			return false;
		}
		int rc = read_n.read();
		read_n.close_v();
		string[] field_sx = read_n.data_s.Split( '\t' );
		if( 0 != rc || 11 != field_sx.Length )
		{
			err_s = "OPTION FILE(" + dir_si + file_si + ") is not right";
			return false;
		}
		lang_system_s   = field_sx[0];
		if( string.Empty == lang_s )
		{
			lang_s = field_sx[0];
		}
		server_name_s   = field_sx[1];
		system_s        = field_sx[2];
		setup_s         = field_sx[4];
		instance_s      = field_sx[5];
		system_name_s   = field_sx[6];
		password_real_s = field_sx[7];
		password_test_s = field_sx[8];
		password_link_s = field_sx[9];
		if( !password_l.pwd32check_b( field_sx[10], this ) )
		{
			err_s = "OPTION FILE(" + file_si + ") LICENCE is not right";
			return false;
		}
		set_db_soft_v( field_sx[3] );
		exe_option_s = exe_param_s + " " + server_name_s + "_" + system_s + ".I";
		return true;
	}

	public void set_db_soft_v( string s_si )
	{
		db_soft_s = s_si;
		db_s = ( string.Empty == s_si ? string.Empty : s_si.Substring( 0, 1 ).ToUpper() );
		set_db_v();
	}

	public void set_db_v()
	{
		sql_n.sql_close_v( COMMIT, 0 );
		db_n.set_b( db_s, system_s, db_soft_s );
	}

//*--------------------------------*
//* SQL literals and names
//*--------------------------------*
	public string sql_char_s( string s_si )
	{
		return "'" + s_si.Replace( "'", "''" ) + "'";
	}

	public string sql_nchar_s( string s_si )
	{
		return db_n.n_s + sql_char_s( s_si );
	}

	// an item's value as an SQL literal: numbers (+ - F) bare (empty = 0), date-times (E T) 'yyyy-MM-dd HH:mm:ss.fff' (empty = NULL),
	// text quoted (empty = ' ', the blank the tables keep), N'..' for full-width types; like_si L/I/E puts the % of LIKE around the text
	public string sql_data_s( data_l data_ni, string like_si )
	{
		string s_s = data_ni.data_s;
		char type1_c = ( string.Empty == data_ni.type1_s ? ' ' : data_ni.type1_s[0] );
		if( equal_b( type1_c, '+', '-', 'F' ) )
		{
			return ( string.Empty == s_s.Trim() ? "0" : s_s.Trim() );
		}
		if( equal_b( type1_c, 'E', 'T' ) )
		{
			return ( string.Empty == s_s.Trim() ? "NULL" : sql_char_s( datetime_edit_s( s_s, 2 ) ) );
		}
		s_s = ( "L" == like_si ? s_s.Trim() + "%" : "I" == like_si ? "%" + s_s.Trim() + "%" : "E" == like_si ? "%" + s_s.Trim() : string.Empty == s_s ? " " : s_s );
		return ( -1 != TYPE1_NCHAR_S.IndexOf( type1_c ) ? sql_nchar_s( s_s ) : sql_char_s( s_s ) );
	}

	public string alias_s( string s_si )
	{
		return s_si.TrimStart( '&' ).Trim().ToUpper();
	}

	// an item's alias as its scripts and dictionary checks use it (?_X?): its own {marks,alias} (the alias of the table its SECTION/LISTBOX
	// check looks in), else the alias of its name. The flags: bool_ir 1 = grouped (mark4 G); table_ir 1 = a column of another table than
	// the program's (the alias of its name, search prefix S dropped, is not the program's table alias); index_ir 1 = an ordering mark
	// (A, D, C) and no condition, so no WHERE; end_ir 1 = it has an alias of its own
	public string alias_s( ref int bool_ir, ref int table_ir, ref int index_ir, ref int end_ir, data_l data_ni )
	{
		string own_s = alias_s( data_ni.alias_s ), name_s = set_alias_s( data_ni.name_s );
		string table_s = ( name_s.StartsWith( "S" ) ? name_s.Substring( 1 ) : name_s );
		end_ir = ( string.Empty == own_s ? 0 : 1 );
		table_ir = ( string.Empty != table_s && ( null == program_n || table_s != program_n.table_alias_s ) ? 1 : 0 );
		index_ir = ( equal_b( data_ni.mark3_s, "A", "D", "C" ) ? 1 : 0 );
		bool_ir = ( "G" == data_ni.mark4_s ? 1 : 0 );
		return ( string.Empty == own_s ? name_s : own_s );
	}

	// the alias of an item name: A of A.CODE (a leading & is allowed), empty without a dot
	public string set_alias_s( string name_si )
	{
		int i = name_si.LastIndexOf( '.' );
		return ( -1 == i ? string.Empty : name_si.Substring( 0, i ).TrimStart( '&' ).Trim().ToUpper() );
	}

	// the column an item name stands for in SQL: A.CODE, CODE; a search item SA.CODE (or S.CODE) stands for A.CODE (CODE), as tables may
	// not have aliases starting with S
	public string set_alias_column_name_s( string name_si )
	{
		string alias_s = set_alias_s( name_si );
		if( alias_s.StartsWith( "S" ) )
		{
			alias_s = alias_s.Substring( 1 );
		}
		return ( string.Empty == alias_s ? string.Empty : alias_s + "." ) + dot_string_s( name_si ).Trim();
	}

	public string set_column_names_s( string s_si )
	{
		string[] name_sx = s_si.Split( ',' );
		for( int i = 0; i < name_sx.Length; i++ )
		{
			name_sx[i] = dot_string_s( name_sx[i].Trim() );
		}
		return string.Join( ",", name_sx );
	}

	// the condition of a search item (main_v, for _WHEREn): column <mark3> value; L, I, E are LIKE 'v%', '%v%', '%v'; no mark3 is =
	public string set_where_s( data_l data_ni )
	{
		string mark3_s = data_ni.mark3_s.Trim();
		string column_s = set_alias_column_name_s( data_ni.name_s );
		if( equal_b( mark3_s, "L", "I", "E" ) )
		{
			return column_s + " LIKE " + sql_data_s( data_ni, mark3_s );
		}
		if( !equal_b( mark3_s, "=", "<", ">", "<=", ">=", "<>" ) )
		{
			mark3_s = "=";
		}
		return column_s + mark3_s + sql_data_s( data_ni, string.Empty );
	}

	public string check_and_s( string check_si, string c63_si, string c64_si, string c65_si, string c66_si )
	{
		string s_s = string.Empty;
		foreach( string c_s in new string[] { c63_si, c64_si, c65_si, c66_si } )
		{
			if( string.Empty != c_s.Trim() )
			{
				s_s += " AND " + c_s.Trim();
			}
		}
		return s_s;
	}

	public string type_s( string type_si )
	{
		string type_s = type_si.ToUpper();
		if( -1 != type_s.IndexOf( "DATE" ) || -1 != type_s.IndexOf( "TIME" ) )
		{
			return "E";
		}
		if( type_s.StartsWith( "N" ) && -1 != type_s.IndexOf( "CHAR" ) )
		{
			return "/";
		}
		if( -1 != type_s.IndexOf( "CHAR" ) || -1 != type_s.IndexOf( "TEXT" ) )
		{
			return " ";
		}
		return "-";
	}

	public string sql_permission_s()
	{
		return ( null == program_n || string.Empty == program_n.sql_permission_s ? "ZZZZ" : program_n.sql_permission_s );
	}

	public void set_password_v( ref string s_sr )
	{
		s_sr = s_sr.Replace( "%PASSWORD%", password_s );
	}

//*--------------------------------*
//* Z_ columns
//*--------------------------------*
	public string z_all_name_s( string quote_si )
	{
		return quote_si + string.Join( quote_si + "," + quote_si, Z_NAME_SX ) + quote_si;
	}

	public string z_create_s()
	{
		return "Z_CANCEL CHAR(1),Z_CANCEL_PERSON " + db_n.sql_nchar_s + "(8),Z_CHANGE CHAR(17),Z_CHANGE_PERSON " + db_n.sql_nchar_s + "(8)," +
			"Z_ADD CHAR(17),Z_ADD_PERSON " + db_n.sql_nchar_s + "(8),Z_LAST_COMPUTER CHAR(15),Z_LAST_JOB CHAR(10)";
	}

	public string z_insert_name_s()
	{
		return z_all_name_s( string.Empty );
	}

	public string z_insert_value_s()
	{
		return "' ',' ',' ',' '," + db_n.now17_s + "," + z_person_s() + "," + z_computer_job_s( "," );
	}

	private string z_person_s()
	{
		return sql_nchar_s( string.Empty == person_s ? " " : person_s );
	}

	private string z_computer_job_s( string sep_si )
	{
		return ( "," == sep_si ? string.Empty : "Z_LAST_COMPUTER=" ) + sql_char_s( string.Empty == computer_s ? " " : computer_s ) + ","
			+ ( "," == sep_si ? string.Empty : "Z_LAST_JOB=" ) + sql_char_s( string.Empty == job_s ? " " : job_s );
	}

	// the Z_ part of an UPDATE's SET list (ADD revives, CHANGE, CANCEL, ADD_CHANGE) with its targets qualified by alias_si (REPLACE passes
	// "O." or the table), except on PostgreSQL, whose SET targets take no qualifier; ADD_CHANGE1/2 are the column and value lists of
	// "SET(columns)=(SELECT values ...)" (Oracle, DB2)
	public string z_update_s( string kind_si, string alias_si )
	{
		string a = ( "P" == db_s && "ADD_CHANGE1" != kind_si ? string.Empty : alias_si );
		switch( kind_si )
		{
		case "ADD":
			return a + "Z_CANCEL=' '," + a + "Z_ADD=" + db_n.now17_s + "," + a + "Z_ADD_PERSON=" + z_person_s() + "," + a + z_computer_job_s( "=" ).Replace( ",Z_LAST_JOB", "," + a + "Z_LAST_JOB" );
		case "CHANGE":
			return a + "Z_CHANGE=" + db_n.now17_s + "," + a + "Z_CHANGE_PERSON=" + z_person_s() + "," + a + z_computer_job_s( "=" ).Replace( ",Z_LAST_JOB", "," + a + "Z_LAST_JOB" );
		case "CANCEL":
			return a + "Z_CANCEL='*'," + a + "Z_CANCEL_PERSON=" + z_person_s() + "," + a + z_computer_job_s( "=" ).Replace( ",Z_LAST_JOB", "," + a + "Z_LAST_JOB" );
		case "ADD_CHANGE":
		case "ADD_CHANGE_PROGRAM":
			return a + "Z_CANCEL=' '," + a + "Z_CHANGE=" + db_n.now17_s + "," + a + "Z_CHANGE_PERSON=" + z_person_s() + "," + a + z_computer_job_s( "=" ).Replace( ",Z_LAST_JOB", "," + a + "Z_LAST_JOB" );
		case "ADD_CHANGE1":
			return a + "Z_CANCEL," + a + "Z_CHANGE," + a + "Z_CHANGE_PERSON," + a + "Z_LAST_COMPUTER," + a + "Z_LAST_JOB";
		case "ADD_CHANGE2":
			return "' '," + db_n.now17_s + "," + z_person_s() + "," + z_computer_job_s( "," );
		}
		return string.Empty;
	}

//*--------------------------------*
//* fixed values, switches, program texts
//*--------------------------------*
	public bool init_fix_b()
	{
		return 0 == sql_n.select_etc( fix_a, "@" );
	}

	public bool init_sw_b()
	{
		return 0 == sql_n.select_etc( sw_a, "%" );
	}

	public bool read_program_b()
	{
		ArrayList a = new ArrayList();
		if( 0 != sql_n.sql_dbo_zzzz( a, "SELECT ZZZZ_MENU,ZZZZ_SECURITY,ZZZZ_PERMISSION,ZZZZ_KIND FROM " + sql_n.m_real_dbo_zzzz_s() + "_I_MENU_TABLE WHERE ZZZZ_LANG="
			+ sql_char_s( lang_system_s ) + " AND ZZZZ_MENU0=" + sql_char_s( job_s.Substring( 0, 4 ) ) + " AND ZZZZ_MENU1=" + sql_char_s( job_s.Substring( 4, 2 ) )
			+ " AND ZZZZ_MENU2=" + sql_char_s( job_s.Substring( 6, 2 ) ) + " AND ZZZZ_MENU3=" + sql_char_s( job_s.Substring( 8, 2 ) ) + " AND Z_CANCEL=' '" ) )
		{
			return false;
		}
		if( 0 == a.Count )
		{
			err_s = "JOB(" + job_s + ") is not found";
			return false;
		}
		job_name_s        = ( (string)a[0] ).Trim();
		menu_security_s   = ( (string)a[1] ).Trim();
		menu_permission_s = ( (string)a[2] ).Trim();
		menu_kind_s       = ( (string)a[3] ).Trim();
		if( "00" == job_s.Substring( 8, 2 ) )
		{
			title_s = job_name_s;
		}
		if( 0 != sql_n.select_etc( a, job_s ) )
		{
			return false;
		}
		if( 0 == a.Count )
		{
			err_s = "PROGRAM(" + job_s + ") is not found";
			return false;
		}
		foreach( ArrayList old_a in new ArrayList[] { program_a, program_name_a, copy_etc_name_a, copy_etc_start_a, copy_etc_end_a } )
		{
			old_a.Clear();
		}
		program_name_a.Add( job_s );
		string no_s = ( program_name_a.Count - 1 ).ToString();
		foreach( data_l data_n in a )
		{
			program_a.Add( no_s );
			program_a.Add( data_n.name_s );
			program_a.Add( data_n.data_s );
		}
		program_a_max = program_a.Count;
		return true;
	}

	public bool menu_check_b( string s_si, int mode_ii )
	{
		if( "ZZZZ" == menu_permission_s || 1 == sw_setup )
		{
			return true;
		}
		err_s = s_si + " is not right (PERMISSION " + menu_permission_s + ")";
		return false;
	}

//*--------------------------------*
//* run records: time status, log (time, use, window, error)
//*--------------------------------*
	public void update_time( string status_si, string s_si )
	{
		if( 8 > job_s.Length )
		{
			return;
		}
		sql_n.sql_dbo_zzzz( "UPDATE " + sql_n.m_real_dbo_zzzz_s() + "_I_TIME_TABLE SET ZZZZ_STATUS=" + sql_char_s( status_si ) + ",ZZZZ_MESSAGE=" + sql_nchar_s( set_form_length_s( s_si, 200 ) )
			+ ",ZZZZ_STATUS_DATE17=" + db_n.now17_s + " WHERE ZZZZ_MENU0=" + sql_char_s( job_s.Substring( 0, 4 ) ) + " AND ZZZZ_MENU1=" + sql_char_s( job_s.Substring( 4, 2 ) )
			+ " AND ZZZZ_MENU2=" + sql_char_s( job_s.Substring( 6, 2 ) ) + " AND ZZZZ_HH=" + sql_char_s( hh_s ) + " AND ZZZZ_MIN=" + sql_char_s( mm_s ) + " AND Z_CANCEL=' '" );
	}

	public void insert_time_log( string begin_si, string job_si, string kind_si, string s_si )
	{
		string err_save_s = err_s;
		sql_n.sql_dbo_zzzz( "INSERT INTO " + sql_n.m_real_dbo_zzzz_s() + "_I_LOG_TABLE(ZZZZ_DATE17,ZZZZ_BEGIN,ZZZZ_JOB,ZZZZ_KIND,ZZZZ_TEXT,ZZZZ_PERSON,ZZZZ_COMPUTER) VALUES("
			+ db_n.now17_s + "," + sql_char_s( string.Empty == begin_si ? " " : begin_si ) + "," + sql_char_s( job_si ) + "," + sql_char_s( string.Empty == kind_si ? " " : kind_si ) + ","
			+ sql_nchar_s( set_form_length_s( string.Empty == s_si ? " " : s_si, 200 ) ) + "," + z_person_s() + "," + sql_char_s( computer_s ) + ")" );
		err_s = err_save_s;
	}

	public void time_send_v( string begin_si, string job_si, string kind_si, string s_si )
	{
		insert_time_log( begin_si, job_si, kind_si, s_si );
	}

	public void use_job( int mode_ii )
	{
		if( 1 == mode_ii || 1 == sw_use_job )
		{
			insert_time_log( string.Empty, job_s, "USE", job_name_s );
		}
		sw_use_job = 0;
	}

	public bool window_begin_b()
	{
		window_s = ( Process.GetCurrentProcess().Id % 1000 ).ToString();
		insert_time_log( string.Empty, job_s, "WINDOW", window_s );
		return true;
	}

	public void window_end_v()
	{
		if( 'F' != program_c )
		{
			insert_time_log( string.Empty, job_s, "WINDOW_END", window_s );
		}
	}

	public void error_log( string s_si )
	{
		insert_time_log( string.Empty, job_s, "ERROR", s_si );
	}
}
