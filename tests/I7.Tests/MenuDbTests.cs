using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// I7MENU against the database: menu mode, job mode, login, ZZZZ_ARG_PASS, keep values, F1-F4 and retry.
// Menu and job mode from form_l's start end at the licence check. Everything else from just behind it (behind_n): I7MENU started in
// file mode with a one-line definition, given what option_b sets from a good option file, then the rest of sc_l.cs
// on_load_v. Database i_mnu, made by I7/schema.sql and dropped at the end. The programs I7MENU starts (z_l.process_i:
// `mono I7MENU.exe ...`) meet a stand-in `mono` on PATH that writes down their arguments.
public class MenuDbTests : IClassFixture<MenuDbTests.pg_fixture>, IDisposable
{
	const string	REAL_PW = "mnuReal7", TEST_PW = "mnuTest7", M = "I_MNU_REAL_MAST_ZZZZ.ZZZZ", SETUP = "SETUP1";
	static readonly string	HOST = Environment.MachineName.ToUpper();
	readonly string	cwd_s = Directory.GetCurrentDirectory(), path_s = Environment.GetEnvironmentVariable( "PATH" );
	readonly string	abort_s = Path.Combine( test_l.tree_s(), "TMP", "ZZZZ_ABORT.TXT" ), stub_s = dir_s();

	// the menu text (the plainest the statements allow): SQL1_MENU lists the rows of the menu table for this menu
	// (MENU1..MENU3, name, security, right mark); SQL1_NEXT puts one row's number, mark and name into a line; the
	// number typed runs the job <first 8 characters of the menu> + number (SET{_JOB}, EXIT{1}: sc_l main_v runs it in
	// this window and comes back to the menu); 00 (what Escape types in a menu) ends
	static readonly string[]	MENU_SX = {
		"* a menu: its entries; the number of one runs it, 00 ends",
		"DATA={O}E1{40}",
		"DATA={O}E2{40}",
		"DATA={O}E3{40}",
		"DATA={O}E4{40}",
		"DATA={O}E5{40}",
		"DATA=NO{2}Number",
		"=IF{NO='00'}EXIT{_END};",
		"=SET{_JOB='?_JOB[1;8]??NO?'};EXIT{1};",
		"BEGIN",
		"=SQL1_MENU{40};",
		"=SQL1_NEXT{,,,WK,WN,,WM}EXIT{};SET{E1='?WK? ?WM? ?WN?'};",
		"=SQL1_NEXT{,,,WK,WN,,WM}EXIT{};SET{E2='?WK? ?WM? ?WN?'};",
		"=SQL1_NEXT{,,,WK,WN,,WM}EXIT{};SET{E3='?WK? ?WM? ?WN?'};",
		"=SQL1_NEXT{,,,WK,WN,,WM}EXIT{};SET{E4='?WK? ?WM? ?WN?'};",
		"=SQL1_NEXT{,,,WK,WN,,WM}EXIT{};SET{E5='?WK? ?WM? ?WN?'};" };

	public class pg_fixture : IDisposable
	{
		public pg_fixture()
		{
			Dispose();
			test_l.schema_v( "mnu", REAL_PW, TEST_PW );
			job_v( "MNUA000000", "Main menu", " ", "ZZZZ", MENU_SX );
			job_v( "MNUA000001", "Hello", "X", "ZZZZ", "PROGRAM=NOT", "DATA=GREETING{20}Greeting", "BEGIN", "=SET{GREETING='Hello'};" );
			job_v( "MNUA000002", "Person job", "P", "ZZZZ", "PROGRAM=NOT", "DATA=GREETING{20}Greeting", "BEGIN", "=SET{GREETING='Hello ?_PERSON?'};" );
			job_v( "MNUA000003", "Keep", "X", "ZZZZ", "PROGRAM=NOT", "DATA=CITY{20}City", "BEGIN", "=SET{CITY=!CITY};" );
			job_v( "MNUA000004", "Fails", "X", "ZZZZ", "PROGRAM=NOT", "DATA=X{1}X", "BEGIN", "=ERROR{no good};" );
			job_v( "MNUB000001", "Rights", "P", "ABCD", "PROGRAM=NOT", "DATA=GREETING{20}Greeting", "BEGIN", "=SET{GREETING='Rights'};" );
			job_v( "MNUB000002", "Admin only", "A", "ZZZZ", "PROGRAM=NOT", "DATA=GREETING{20}Greeting", "BEGIN", "=SET{GREETING='Admin'};" );
			job_v( "ZZZZ010101", "Help", "X", "ZZZZ", "PROGRAM=NOT", "DATA=TOPIC{10}Help on", "BEGIN", "=SET{TOPIC='?#ZZZZ_ARG_JOB?'};" );
		}

		static void job_v( string job_s, string name_s, string security_s, string permission_s, params string[] line_sx )
		{
			string sql_s = "INSERT INTO " + M + "_I_MENU_TABLE(ZZZZ_LANG,ZZZZ_MENU0,ZZZZ_MENU1,ZZZZ_MENU2,ZZZZ_MENU3,ZZZZ_MENU,ZZZZ_SECURITY,ZZZZ_PERMISSION) VALUES('EN','"
				+ job_s.Substring( 0, 4 ) + "','" + job_s.Substring( 4, 2 ) + "','" + job_s.Substring( 6, 2 ) + "','" + job_s.Substring( 8, 2 ) + "','"
				+ name_s + "','" + security_s + "','" + permission_s + "');";
			for( int i = 0; i < line_sx.Length; i++ )
			{
				sql_s += "INSERT INTO " + M + "_ETC_TABLE(ZZZZ_KEY1,ZZZZ_KEY2,ZZZZ_ETC) VALUES('ZZZZ_" + job_s + "','" + ( i + 1 ).ToString( "00000" ) + "','" + line_sx[i].Replace( "'", "''" ) + "');";
			}
			// TEST runs read the texts from the TEST master
			sql_s += "INSERT INTO I_MNU_TEST_MAST_ZZZZ.ZZZZ_ETC_TABLE SELECT * FROM " + M + "_ETC_TABLE WHERE ZZZZ_KEY1='ZZZZ_" + job_s + "';";
			test_l.pg_v( "i_mnu", sql_s );
		}

		public void Dispose()
		{
			test_l.pg_v( "postgres", "DROP DATABASE IF EXISTS i_mnu WITH (FORCE)" );
			foreach( string s in new string[] { "real", "test" } )
			{
				test_l.pg_v( "postgres", "DROP ROLE IF EXISTS i_mnu_" + s + "_dbo_zzzz,i_mnu_" + s + "_inp_zzzz,i_mnu_" + s + "_out_zzzz,i_mnu_" + s + "_lnk_zzzz" );
			}
		}
	}

	public MenuDbTests()
	{
		File.Delete( abort_s );
		File.WriteAllText( Path.Combine( stub_s, "mono" ), "#!/bin/sh\n{ printf '%s\\n' \"$@\"; echo --; } >> " + Path.Combine( stub_s, "MONO.TXT" ) + "\n" );
		Process.Start( "chmod", "+x " + Path.Combine( stub_s, "mono" ) ).WaitForExit();
		Environment.SetEnvironmentVariable( "PATH", stub_s + ":" + path_s );
		sql_v( "DELETE FROM " + M + "_I_SECURITY_TABLE;DELETE FROM " + M + "_I_SECURITY_JOB_TABLE;DELETE FROM " + M + "_I_SECURITY_G_TABLE;DELETE FROM " + M + "_I_SECURITY_G_JOB_TABLE;"
			+ "DELETE FROM " + M + "_KEEP_TABLE;DELETE FROM " + M + "_I_LOG_TABLE;INSERT INTO " + M + "_I_SECURITY_TABLE(ZZZZ_PERSON,ZZZZ_PASSWORD,ZZZZ_SECURITY_MARK,ZZZZ_PERSON_NAME) VALUES('P1',"
			+ quote_s( password_l.pwd_s( "P1", SETUP, "secret" ) ) + ",'PERSON','Per O''Son')" );
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable( "PATH", path_s );
		Directory.SetCurrentDirectory( cwd_s );
	}

	static void sql_v( string sql_s )
	{
		test_l.pg_v( "i_mnu", sql_s );
	}

	static string quote_s( string s )
	{
		return "'" + s.Replace( "'", "''" ) + "'";
	}

	static string dir_s()
	{
		return Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), "menudb_" + Guid.NewGuid().ToString( "N" ) ) ).FullName;
	}

	// I7MENU from just behind the licence check, for `I7MENU LANG 30/600 <SERVER>_MNU.I JOB REAL|TEST NAME=VALUE ...`
	// (arg_sx as Main gets them): started in file mode with a one-line definition, so that on_load_v does not reach
	// option_b (its window, language texts, context menu and ZZZZ_ABORT=NO are those of the run); then, transcribed from
	// sc_l.cs on_load_v: a new program stack (52), the language and argument 1 (69, 155), what option_b (z_l_sql.cs)
	// sets from a good option file, arguments 3 and 4 (202-275, without the checks of the job code), the NAME=VALUE
	// arguments (283-327), then 335-354 and L1 (360-363). Program folder and name as init_v takes them from I7MENU.exe
	static sc_l behind_n( out z_l z, params string[] arg_sx )
	{
		string dir = dir_s(), security_s = string.Empty, name_s = string.Empty, value_s = string.Empty;
		File.WriteAllLines( Path.Combine( dir, "T.TXT" ), new string[] { "PROGRAM=NOT", "DATA=X{1}X" } );
		sc_l sc_n = test_l.start_n( out z, dir, -1 == Array.IndexOf( arg_sx, "ZZZZ_ABORT=NO" ) ? new string[] { "T.TXT" } : new string[] { "T.TXT", "ZZZZ_ABORT=NO" } );
		z.exe_path_s = AppDomain.CurrentDomain.BaseDirectory.TrimEnd( '/' );
		z.exe_name_s = "I7MENU.exe";
		z.program_list_n = new program_list_l( z );
		z.program_c = 'M';
		z.lang_s = arg_sx[0];
		z.exe_param_s = arg_sx[1].ToUpper();
		// option_b
		z.lang_system_s = "EN";
		z.server_name_s = HOST;
		z.system_s = "MNU";
		z.setup_s = SETUP;
		z.system_name_s = "Menu tests";
		z.password_real_s = password_l.pwddb_s( REAL_PW, "_PASSWORD_REAL", z, "IN" );
		z.password_test_s = password_l.pwddb_s( TEST_PW, "_PASSWORD_TEST", z, "IN" );
		z.set_db_soft_v( "P" );
		z.exe_option_s = z.exe_param_s + " " + z.server_name_s + "_" + z.system_s + ".I";
		Assert.Equal( z.server_name_s + "_" + z.system_s + ".I", arg_sx[2] );
		// arguments 3, 4 and NAME=VALUE
		z.menu0_s = arg_sx[3].Substring( 0, 4 ).ToUpper();
		if( 5 < arg_sx[3].Length ) z.menu1_s = arg_sx[3].Substring( 4, 2 );
		if( 7 < arg_sx[3].Length ) z.menu2_s = arg_sx[3].Substring( 6, 2 );
		if( 9 < arg_sx[3].Length ) z.menu3_s = arg_sx[3].Substring( 8, 2 );
		z.job_s = z.menu0_s + z.menu1_s + z.menu2_s + z.menu3_s;
		if( 4 < arg_sx.Length && arg_sx[4].ToUpper().StartsWith( "TEST" ) ) z.test_s = z.real_test_s = "TEST";
		for( int cnt = 5; cnt < arg_sx.Length; cnt++ )
		{
			z.name_value_b( ref name_s, ref value_s, arg_sx[cnt] );
			value_s = z.arg_get_s( value_s );
			switch( name_s )
			{
			case "ZZZZ_ARG_PASS":
				string pass_s = z.datetime_s( DateTime.Now, 0 ).Substring( 0, 14 );
				z.pass_date_s = pass_s.Substring( 0, 8 );
				pass_s = pass_s.Substring( 8 );
				for( int retry_ii = 0; 10 > retry_ii; retry_ii++ )
				{
					if( value_s == z.pass_menu_s( security_s, pass_s ) + arg_sx[3] ) { z.person_security_s = security_s; z.program_n.display_v( z.person_name_s, 1, 1, 16, 'N' ); break; }
					pass_s = z.before_one_sec_s( pass_s );
				}
				continue;
			case "ZZZZ_ARG_PERSON": ( (data_l)z.security_a[z.program_n.PERSON] ).data_s = z.person_s = value_s; break;
			case "ZZZZ_ARG_PERSON_NAME": z.person_name_s = value_s; break;
			case "ZZZZ_ARG_PERMISSION": z.person_permission_s = value_s; break;
			case "ZZZZ_ARG_SECURITY": security_s = value_s; break;
			case "ZZZZ_ARG_RETRY": sc_n.zzzz_arg_retry_s = "0" == value_s ? string.Empty : value_s; break;
			case "ZZZZ_ARG_SLEEP": sc_n.zzzz_arg_sleep_s = "0" == value_s ? string.Empty : value_s; break;
			}
			z.common_set_data_n( name_s, value_s );
		}
		// 334-356
		Assert.Equal( 0, z.change_dir( z.path_s ) );
		if( "00" != z.job_s.Substring( 8, 2 ) )
		{
			z.program_c = 'J';
			z.sw_exe = 9;
			if( !sc_n.read_etc_b() ) return l1_n( sc_n, z );
		}
		if( !z.window_begin_b() ) return sc_n;
		if( 'J' != z.program_c && !z.init_fix_b() ) return l1_n( sc_n, z );
		if( !z.read_program_b() ) return l1_n( sc_n, z );
		sc_n.main_v( Keys.None, false, -1 );
		return sc_n;
	}

	static sc_l l1_n( sc_l sc_n, z_l z )
	{
		z.sw_err = z.SW_ABORT;
		z.sw_program = -9;
		sc_n.fin_v();
		return sc_n;
	}

	static string[] arg_sx( string job_s, params string[] more_sx )
	{
		string[] arg_sx = { "EN", "30/600", HOST + "_MNU.I", job_s, "REAL", "ZZZZ_ABORT=NO" };
		Array.Resize( ref arg_sx, 6 + more_sx.Length );
		more_sx.CopyTo( arg_sx, 6 );
		return arg_sx;
	}

	// the login line: person (kept from the last try when empty), password
	static void login_v( sc_l sc_n, string person_s, string password_s )
	{
		test_l.type_v( sc_n, person_s );
		test_l.key_v( sc_n, Keys.Return );
		for( int i = 0; i < 12; i++ ) test_l.key_v( sc_n, Keys.Back );
		test_l.type_v( sc_n, password_s );
		test_l.key_v( sc_n, Keys.Return );
	}

	static string screen_s( z_l z )
	{
		string s = string.Empty;
		foreach( paint_l paint_n in z.program_n.paint_list_n.paint_a )
		{
			s += paint_n.y + "," + paint_n.x + ":" + paint_n.data_s + "\n";
		}
		return s;
	}

	static string[] row_sx( string sql_s )
	{
		z_l z = new z_l();
		z.system_s = "MNU";
		z.password_real_s = password_l.pwddb_s( REAL_PW, "_PASSWORD_REAL", z, "IN" );
		z.set_db_soft_v( "P" );
		Assert.Equal( 0, z.sql_n.sql_dbo_zzzz( sql_s ) );
		z.sql_n.sql_close_v( z.COMMIT, 0 );
		return (string[])z.sql_n.sql_a.ToArray( typeof( string ) );
	}

	// the arguments of the programs started through the stand-in mono since the last call: one array a start, in the
	// order they reached the file (process_i does not wait for them)
	string[][] started_sxx( int count_ii )
	{
		string file_s = Path.Combine( stub_s, "MONO.TXT" );
		for( int i = 0; i < 50 && 0 < count_ii && ( !File.Exists( file_s ) || count_ii > File.ReadAllText( file_s ).Split( new string[] { "--\n" }, StringSplitOptions.None ).Length - 1 ); i++ )
		{
			Thread.Sleep( 100 );
		}
		string[] start_sx = File.Exists( file_s ) ? File.ReadAllText( file_s ).Split( new string[] { "--\n" }, StringSplitOptions.RemoveEmptyEntries ) : new string[0];
		File.Delete( file_s );
		return Array.ConvertAll( start_sx, s => s.TrimEnd( '\n' ).Split( '\n' ) );
	}

	string abort_text_s()
	{
		return File.Exists( abort_s ) ? File.ReadAllText( abort_s ).TrimStart( '\uFEFF' ) : string.Empty;
	}

	[Fact]
	public void menu_and_job_mode_from_the_start_end_at_the_licence_check()
	{
		string option_s = Path.Combine( test_l.root_s, "BIN", HOST + "_MNL.I" );
		File.WriteAllText( option_s, "EN\t" + HOST + "\tMNL\tP\t" + SETUP + "\t\tLicence\tx\tx\tx\t" + new string( 'A', 32 ) + "\r\n" );
		z_l z;
		foreach( string job_s in new string[] { "MNUA000000", "MNUA000001" } )
		{
			test_l.start_n( out z, dir_s(), "EN", "30/600", HOST + "_MNL.I", job_s, "REAL", "ZZZZ_ABORT=NO" );
			Assert.Equal( z.SW_ABORT, z.sw_err );
			Assert.False( z.form_n.Visible );
			Assert.Equal( "ZZZZ000000", z.job_s );
		}
		File.Delete( option_s );
		Assert.Equal( "OPTION FILE(" + HOST + "_MNL.I) LICENCE is not right  \r\nOPTION FILE(" + HOST + "_MNL.I) LICENCE is not right  \r\n", abort_text_s() );
	}

	[Fact]
	public void menu_lists_its_entries_and_a_number_runs_that_job()
	{
		z_l z;
		sc_l sc_n = behind_n( out z, arg_sx( "MNUA000000" ) );
		Assert.Equal( 'M', z.program_c );
		Assert.Contains( "1,28:[Main menu]\n", screen_s( z ) );
		Assert.Contains( ":00 = Main menu\n", screen_s( z ) );
		Assert.Contains( ":01 = Hello\n", screen_s( z ) );
		Assert.Contains( ":03 = Keep\n", screen_s( z ) );
		Assert.Contains( ":04 = Fails\n", screen_s( z ) );
		test_l.type_v( sc_n, "01" );
		test_l.key_v( sc_n, Keys.Return );
		Assert.Equal( "J|MNUA000001|0", z.program_c + "|" + z.job_s + "|" + z.sw_exe );
		Assert.Contains( "1,28:(Hello)\n", screen_s( z ) );
		Assert.Contains( ":Hello\n", screen_s( z ) );
		test_l.key_v( sc_n, Keys.Escape );
		Assert.Equal( "M|MNUA000000", z.program_c + "|" + z.job_s );
		Assert.Contains( ":01 = Hello\n", screen_s( z ) );
		test_l.type_v( sc_n, "00" );
		test_l.key_v( sc_n, Keys.Return );
		Assert.Null( z.program_n );
		Assert.False( z.form_n.Visible );
		Assert.Equal( string.Empty, abort_text_s() );
		Assert.Equal( new string[] { "WINDOW", "MNUA000000", "WINDOW_END", "MNUA000000" }, row_sx( "SELECT ZZZZ_KIND,ZZZZ_JOB FROM " + M + "_I_LOG_TABLE ORDER BY ZZZZ_DATE17" ) );
	}

	[Fact]
	public void job_mode_runs_the_job_after_the_version_check()
	{
		z_l z;
		sc_l sc_n = behind_n( out z, arg_sx( "MNUA000001" ) );
		Assert.Equal( "J|MNUA000001|9", z.program_c + "|" + z.job_s + "|" + z.sw_exe );
		Assert.Contains( "1,28:(Hello)\n", screen_s( z ) );
		Assert.Contains( ":Hello\n", screen_s( z ) );
		test_l.key_v( sc_n, Keys.Escape );
		Assert.Null( z.program_n );
		Assert.False( z.form_n.Visible );
		Assert.Equal( string.Empty, abort_text_s() );
	}

	[Fact]
	public void login_with_person_and_password()
	{
		z_l z;
		sc_l sc_n = behind_n( out z, arg_sx( "MNUA000002" ) );
		Assert.Equal( "PASSWORD", z.program_n.now_kind_s );
		Assert.Contains( "2,4:Person\n2,11:\n2,20:Password\n2,29:\n", screen_s( z ) );
		login_v( sc_n, "P1", "secret" );
		Assert.Equal( "P1|PERSON|Per O'Son|ZZZZ", z.person_s + "|" + z.person_security_s + "|" + z.person_name_s + "|" + z.person_permission_s );
		Assert.Equal( "DATA", z.program_n.now_kind_s );
		Assert.Contains( "1,1:Per O'Son\n", screen_s( z ) );
		Assert.Contains( ":Hello P1\n", screen_s( z ) );
		string[] row_sx = MenuDbTests.row_sx( "SELECT ZZZZ_ERROR_COUNT,ZZZZ_USE_COMPUTER,ZZZZ_USE_DATE17 FROM " + M + "_I_SECURITY_TABLE WHERE ZZZZ_PERSON='P1'" );
		Assert.Equal( "0|" + z.computer_s + "|17", row_sx[0] + "|" + row_sx[1] + "|" + row_sx[2].Length );
		Assert.Empty( started_sxx( 0 ) );
	}

	// the child's arguments as `mono` got them, without the program (I7MENU.exe beside the test)
	static string[] child_sx( string[] start_sx )
	{
		Assert.Equal( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "I7MENU.exe" ), start_sx[0] );
		string[] arg_sx = new string[start_sx.Length - 1];
		Array.Copy( start_sx, 1, arg_sx, 0, arg_sx.Length );
		return arg_sx;
	}

	[Fact]
	public void the_pass_token_logs_the_started_program_in()
	{
		z_l z;
		sc_l sc_n = behind_n( out z, arg_sx( "MNUA000002" ) );
		login_v( sc_n, "P1", "secret" );
		test_l.key_v( sc_n, Keys.F2 );
		string[] child_sx = MenuDbTests.child_sx( started_sxx( 1 )[0] );
		Assert.Equal( new string[] { "EN", "30/600", HOST + "_MNU.I", "MNUA0000", "REAL", "ZZZZ_ARG_SECURITY=PERSON", "ZZZZ_ARG_PERSON=P1",
			"ZZZZ_ARG_PERSON_NAME=Per%20O%27Son", "ZZZZ_ARG_PERMISSION=ZZZZ" }, new ArraySegment<string>( child_sx, 0, 9 ) );
		Assert.StartsWith( "ZZZZ_ARG_PASS=", child_sx[9] );
		Assert.Equal( 10, child_sx.Length );
		string[] a_sx = child_sx;
		// the child: its menu with the rights of P1 ('-'), and P1's job without a login
		Array.Resize( ref a_sx, 11 );
		a_sx[10] = "ZZZZ_ABORT=NO";
		z_l child_n;
		sc_l child_sc_n = behind_n( out child_n, a_sx );
		Assert.Equal( "M|MNUA000000|PERSON|P1", child_n.program_c + "|" + child_n.job_s + "|" + child_n.person_security_s + "|" + child_n.person_s );
		Assert.Contains( ":02 - Person job\n", screen_s( child_n ) );
		test_l.type_v( child_sc_n, "02" );
		test_l.key_v( child_sc_n, Keys.Return );
		Assert.Equal( "J|MNUA000002|DATA", child_n.program_c + "|" + child_n.job_s + "|" + child_n.program_n.now_kind_s );
		Assert.Contains( ":Hello P1\n", screen_s( child_n ) );
		// a token of another job, or of another security, logs nobody in: the login line is asked
		a_sx[3] = "MNUA000002";
		behind_n( out child_n, a_sx );
		Assert.Equal( "|PASSWORD", child_n.person_security_s + "|" + child_n.program_n.now_kind_s );
		a_sx[3] = "MNUA0000";
		a_sx[5] = "ZZZZ_ARG_SECURITY=ADMIN";
		behind_n( out child_n, a_sx );
		Assert.Equal( string.Empty, child_n.person_security_s );
		Assert.Contains( ":02 = Person job\n", screen_s( child_n ) );
	}

	[Fact]
	public void keep_values_per_computer()
	{
		sql_v( "INSERT INTO " + M + "_KEEP_TABLE(ZZZZ_COMPUTER,ZZZZ_NAME,ZZZZ_KEEP) VALUES(" + quote_s( new z_l().computer_s ) + ",'CITY','Oslo'),('OTHER_PC','CITY','Rome')" );
		z_l z;
		behind_n( out z, arg_sx( "MNUA000003" ) );
		Assert.Contains( ":Oslo\n", screen_s( z ) );
		// SET{!name} keeps the value (program_l set_keep_b): a changed value, a new name, a cancelled row revived
		data_l data_n = new data_l( "KEEP", z );
		data_n.section1_s = "SET{!CITY='Bergen'};SET{!TOWN='Turku'};";
		Assert.Equal( 0, z.program_n.section_n.section( "START", data_n ) );
		sql_v( "UPDATE " + M + "_KEEP_TABLE SET Z_CANCEL='*' WHERE ZZZZ_NAME='TOWN'" );
		Assert.Equal( 0, z.program_n.get_keep( "TOWN" ) );
		Assert.Equal( new object[] { "Turku", "*" }, z.sql_n.sql_a.ToArray() );
		Assert.True( z.program_n.set_keep_b( "TOWN", "Tampere" ) );
		Assert.False( z.program_n.set_keep_b( "TOWN", new string( 'x', 81 ) ) );
		Assert.Equal( "from length(VALUE)>80 (!TOWN)", z.err_s );
		Assert.Equal( new string[] { z.computer_s, "CITY", "Bergen", "OTHER_PC", "CITY", "Rome", z.computer_s, "TOWN", "Tampere" },
			row_sx( "SELECT ZZZZ_COMPUTER,ZZZZ_NAME,ZZZZ_KEEP FROM " + M + "_KEEP_TABLE WHERE Z_CANCEL=' ' ORDER BY 3" ) );
		// a TEST run keeps its values in the same table
		string[] test_sx = arg_sx( "MNUA000003" );
		test_sx[4] = "TEST";
		behind_n( out z, test_sx );
		Assert.Contains( ":Bergen\n", screen_s( z ) );
	}

	[Fact]
	public void F1_to_F4_and_the_retry_start_this_program_with_a_command_line_it_parses()
	{
		z_l z;
		sc_l sc_n = behind_n( out z, arg_sx( "MNUA000002" ) );
		login_v( sc_n, "P1", "secret" );
		foreach( Keys Keys_n in new Keys[] { Keys.F1, Keys.F2, Keys.F3, Keys.F4 } )
		{
			test_l.key_v( sc_n, Keys_n );
		}
		string[][] start_sxx = started_sxx( 4 );
		Assert.Equal( 4, start_sxx.Length );
		string[] job_sx = { "ZZZZ010101", "MNUA0000", "ZZZZ010201", "ZZZZ010111" };
		string[] more_sx = { "ZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER|ZZZZ_ARG_JOB=MNUA000002", "", "ZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER|ZZZZ_ARG_JOB=MNUA000002", "" };
		Array.Sort( start_sxx, ( a_sx, b_sx ) => Array.IndexOf( job_sx, a_sx[4] ).CompareTo( Array.IndexOf( job_sx, b_sx[4] ) ) );
		for( int i = 0; i < 4; i++ )
		{
			string[] child_sx = MenuDbTests.child_sx( start_sxx[i] );
			Assert.Equal( "EN|30/600|" + HOST + "_MNU.I|" + job_sx[i] + "|REAL|ZZZZ_ARG_SECURITY=PERSON|ZZZZ_ARG_PERSON=P1|ZZZZ_ARG_PERSON_NAME=Per%20O%27Son|ZZZZ_ARG_PERMISSION=ZZZZ",
				string.Join( "|", child_sx, 0, 9 ) );
			Assert.StartsWith( "ZZZZ_ARG_PASS=", child_sx[9] );
			Assert.EndsWith( job_sx[i], child_sx[9] );
			Assert.Equal( more_sx[i], string.Join( "|", child_sx, 10, child_sx.Length - 10 ) );
		}
		// the help job (F1) as it starts: logged in as P1, the job it helps with in #ZZZZ_ARG_JOB
		string[] help_sx = child_sx( start_sxx[0] );
		Array.Resize( ref help_sx, help_sx.Length + 1 );
		help_sx[help_sx.Length - 1] = "ZZZZ_ABORT=NO";
		z_l help_n;
		behind_n( out help_n, help_sx );
		Assert.Equal( "J|ZZZZ010101|PERSON|P1|Per O'Son", help_n.program_c + "|" + help_n.job_s + "|" + help_n.person_security_s + "|" + help_n.person_s + "|" + help_n.person_name_s );
		Assert.Contains( "1,28:(Help)\n", screen_s( help_n ) );
		Assert.Contains( ":MNUA000002\n", screen_s( help_n ) );
		// retry: a job that fails, started with ZZZZ_ARG_RETRY=2 (and no ZZZZ_ABORT=NO), starts itself again with 1 and ends
		behind_n( out z, "EN", "30/600", HOST + "_MNU.I", "MNUA000004", "REAL", "ZZZZ_ARG_RETRY=2" );
		Assert.False( z.form_n.Visible );
		string[] retry_sx = child_sx( started_sxx( 1 )[0] );
		Assert.Equal( "EN|30/600|" + HOST + "_MNU.I|MNUA000004|REAL|ZZZZ_ARG_SECURITY=|ZZZZ_ARG_PERSON=|ZZZZ_ARG_PERSON_NAME=|ZZZZ_ARG_PERMISSION=", string.Join( "|", retry_sx, 0, 9 ) );
		Assert.Equal( "ZZZZ_ARG_RETRY=1", retry_sx[10] );
		Assert.Equal( 11, retry_sx.Length );
		Assert.Equal( new string[] { "ERROR", "no good" },
			row_sx( "SELECT ZZZZ_KIND,TRIM(ZZZZ_TEXT) FROM " + M + "_I_LOG_TABLE WHERE ZZZZ_JOB='MNUA000004' AND ZZZZ_KIND='ERROR'" ) );
	}

	[Fact]
	public void wrong_passwords_count_up_to_the_lock_at_5()
	{
		z_l z;
		sc_l sc_n = behind_n( out z, arg_sx( "MNUA000002" ) );
		for( int i = 1; i <= 5; i++ )
		{
			login_v( sc_n, 1 == i ? "P1" : string.Empty, "wrong" );
			Assert.Contains( "2,43:" + i + "/5\n", screen_s( z ) );
			Assert.Equal( i.ToString(), row_sx( "SELECT ZZZZ_ERROR_COUNT FROM " + M + "_I_SECURITY_TABLE WHERE ZZZZ_PERSON='P1'" )[0] );
		}
		Assert.Empty( started_sxx( 0 ) );
		// locked: the right password is refused too, and the password change job is started for the person
		login_v( sc_n, string.Empty, "secret" );
		Assert.Equal( "|PASSWORD", z.person_security_s + "|" + z.program_n.now_kind_s );
		Assert.Contains( "2,43:5/5\n", screen_s( z ) );
		string[] child_sx = MenuDbTests.child_sx( started_sxx( 1 )[0] );
		Assert.Equal( "ZZZZ010121|ZZZZ_ARG_PERSON=P1", child_sx[3] + "|" + child_sx[child_sx.Length - 1] );
		Assert.Equal( "5", row_sx( "SELECT ZZZZ_ERROR_COUNT FROM " + M + "_I_SECURITY_TABLE WHERE ZZZZ_PERSON='P1'" )[0] );
	}

	[Fact]
	public void date_windows_and_the_forced_change_refuse_the_login()
	{
		string yesterday_s = DateTime.Now.AddDays( -1 ).ToString( "yyyyMMdd" ), tomorrow_s = DateTime.Now.AddDays( 1 ).ToString( "yyyyMMdd" );
		foreach( string set_s in new string[] { "ZZZZ_END_DATE='" + yesterday_s + "'", "ZZZZ_BEGIN_DATE='" + tomorrow_s + "'", "ZZZZ_PASSWORD_LIMIT_DATE='" + yesterday_s + "'" } )
		{
			sql_v( "UPDATE " + M + "_I_SECURITY_TABLE SET ZZZZ_BEGIN_DATE=' ',ZZZZ_END_DATE=' ',ZZZZ_PASSWORD_LIMIT_DATE=' ';UPDATE " + M + "_I_SECURITY_TABLE SET " + set_s );
			z_l z;
			sc_l sc_n = behind_n( out z, arg_sx( "MNUA000002" ) );
			login_v( sc_n, "P1", "secret" );
			Assert.Equal( "|PASSWORD", z.person_security_s + "|" + z.program_n.now_kind_s );
			string date_s = set_s.Substring( set_s.Length - 9, 8 );
			Assert.Contains( "2,47:" + ( set_s.StartsWith( "ZZZZ_PASSWORD" ) ? "Change Password" : "Person " + date_s.Substring( 0, 4 ) + "-" + date_s.Substring( 4, 2 ) + "-" + date_s.Substring( 6 ) ) + "\n", screen_s( z ) );
			string[][] start_sxx = started_sxx( set_s.StartsWith( "ZZZZ_PASSWORD" ) ? 1 : 0 );
			Assert.Equal( set_s.StartsWith( "ZZZZ_PASSWORD" ) ? "ZZZZ010121" : "", 0 == start_sxx.Length ? "" : start_sxx[0][4] );
		}
	}

	[Fact]
	public void job_rights_of_the_person_the_job_table_and_the_groups()
	{
		string yesterday_s = DateTime.Now.AddDays( -1 ).ToString( "yyyyMMdd" );
		z_l z = null;
		Func<string, string> login_s = ( job_s ) => {
			sc_l sc_n = behind_n( out z, arg_sx( job_s ) );
			login_v( sc_n, "P1", "secret" );
			return z.program_n.now_kind_s + "|" + ( screen_s( z ).Contains( ":Rights\n" ) || screen_s( z ).Contains( ":Admin\n" ) );
		};
		// MNUB000001: security P, permission ABCD; P1 has ZZZZ: only a job or group right lets P1 in
		Assert.Equal( "PASSWORD|False", login_s( "MNUB000001" ) );
		sql_v( "INSERT INTO " + M + "_I_SECURITY_JOB_TABLE(ZZZZ_PERSON,ZZZZ_JOB) VALUES('P1','MNUB000001')" );
		Assert.Equal( "DATA|True", login_s( "MNUB000001" ) );
		Assert.Equal( 17, row_sx( "SELECT ZZZZ_USE_DATE17 FROM " + M + "_I_SECURITY_JOB_TABLE" )[0].Length );
		sql_v( "UPDATE " + M + "_I_SECURITY_JOB_TABLE SET ZZZZ_END_DATE='" + yesterday_s + "'" );
		Assert.Equal( "PASSWORD|False", login_s( "MNUB000001" ) );
		Assert.Contains( "2,47:Job " + DateTime.Now.AddDays( -1 ).ToString( "yyyy-MM-dd" ) + "\n", screen_s( z ) );
		sql_v( "DELETE FROM " + M + "_I_SECURITY_JOB_TABLE;INSERT INTO " + M + "_I_SECURITY_G_TABLE(ZZZZ_GROUP,ZZZZ_PERSON) VALUES('G1','P1');"
			+ "INSERT INTO " + M + "_I_SECURITY_G_JOB_TABLE(ZZZZ_GROUP,ZZZZ_JOB) VALUES('G1','MNUB000001')" );
		Assert.Equal( "DATA|True", login_s( "MNUB000001" ) );
		sql_v( "UPDATE " + M + "_I_SECURITY_G_TABLE SET ZZZZ_END_DATE='" + yesterday_s + "'" );
		Assert.Equal( "PASSWORD|False", login_s( "MNUB000001" ) );
		Assert.Contains( "2,47:Group " + DateTime.Now.AddDays( -1 ).ToString( "yyyy-MM-dd" ) + "\n", screen_s( z ) );
		// MNUB000002: security A, for administrators
		Assert.Equal( "PASSWORD|False", login_s( "MNUB000002" ) );
		sql_v( "UPDATE " + M + "_I_SECURITY_TABLE SET ZZZZ_SECURITY_MARK='ADMIN'" );
		Assert.Equal( "DATA|True", login_s( "MNUB000002" ) );
	}

	[Fact]
	public void version_rows_out_of_range_refuse_the_job()
	{
		z_l z;
		try
		{
			sql_v( "UPDATE " + M + "_ETC_TABLE SET ZZZZ_ETC='39' WHERE ZZZZ_KEY2='ZZZZ_VERSION2'" );
			behind_n( out z, arg_sx( "MNUA000001" ) );
			Assert.False( z.form_n.Visible );
			behind_n( out z, arg_sx( "MNUA000000" ) );
			Assert.Contains( ":01 = Hello\n", screen_s( z ) );
			sql_v( "UPDATE " + M + "_ETC_TABLE SET ZZZZ_ETC='38' WHERE ZZZZ_KEY2='ZZZZ_VERSION2';UPDATE " + M + "_ETC_TABLE SET ZZZZ_ETC='6' WHERE ZZZZ_KEY2='ZZZZ_VERSION1'" );
			behind_n( out z, arg_sx( "MNUA000001" ) );
			Assert.False( z.form_n.Visible );
		}
		finally
		{
			sql_v( "UPDATE " + M + "_ETC_TABLE SET ZZZZ_ETC=CASE ZZZZ_KEY2 WHEN 'ZZZZ_VERSION1' THEN '7' ELSE '38' END WHERE ZZZZ_KEY2 IN('ZZZZ_VERSION1','ZZZZ_VERSION2')" );
		}
		Assert.Equal( "@ZZZZ_VERSION2(39) > 38 UNMATCH(RUN ZZZZ010511)  \r\n@ZZZZ_VERSION1(6) != 7 UNMATCH  \r\n", abort_text_s() );
	}
}
