using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

// I7TIME. The version file and the licence refusal from time_l.Main itself; the runs from just behind the licence check: a z_l given
// what option_b sets from the option file, then the steps time_l.Main takes after option_b (I7TIME/time_l.cs:68-227,
// transcribed in after_option_s) through the program's own classes, on this machine's PostgreSQL (database i_tim,
// made by I7/schema.sql and dropped at the end)
public class TimeTests : IClassFixture<TimeTests.pg_fixture>, IDisposable
{
	const string	REAL_PW = "timReal7", TEST_PW = "timTest7", M = "I_TIM_REAL_MAST_ZZZZ.ZZZZ";
	readonly string	cwd_s = Directory.GetCurrentDirectory(), tmp_s = Path.Combine( test_l.tree_s(), "TMP" );

	public class pg_fixture : IDisposable
	{
		public pg_fixture()
		{
			Dispose();
			test_l.schema_v( "tim", REAL_PW, TEST_PW );
			// time jobs (MENU1 >= 50): group TIMA5001 of two steps at 05:30, TIMA5002 failing at 06:00, TIMA5003 refused; a CGI page
			job_v( "TIMA500101", "list the versions", "=SQL_FILE{.CSV}{OT}{UTF-8}{SELECT ZZZZ_KEY2,ZZZZ_ETC FROM " + M + "_ETC_TABLE",
				"=  WHERE ZZZZ_KEY1='ZZZZ_@' AND ZZZZ_KEY2 LIKE 'ZZZZ_VERSION%' ORDER BY 1};", "=MESSAGE{step one};" );
			job_v( "TIMA500102", "second step", "* a comment line", "=SET{W1=12};", "=MESSAGE{step two ?W1?};", "=BAT_SERVER{TIME_TEST}{?W1?};" );
			job_v( "TIMA800001", "a page", "=HEAD{<title>?#NAME?</title>};", "=SET{#NAME='?#NAME?!'};", "=BODY{<P>Hello ?#NAME? from ?#CITY?</P>};" );
			job_v( "TIMA500201", "fails", "=SQL{SELECT X FROM NO_TABLE};" );
			job_v( "TIMA500301", "not in time jobs", "=COMMAND{ls};" );
			File.WriteAllText( Path.Combine( test_l.tree_s(), "BAT", "TIME_TEST" ), "#!/bin/sh\necho \"$@\" > " + Path.Combine( test_l.root_s, "TMP", "TIME_TEST.TXT" ) + "\n" );
			Process.Start( "chmod", "+x " + Path.Combine( test_l.root_s, "BAT", "TIME_TEST" ) ).WaitForExit();
			test_l.pg_v( "i_tim", "INSERT INTO " + M + "_I_TIME_TABLE(ZZZZ_MENU0,ZZZZ_MENU1,ZZZZ_MENU2,ZZZZ_HH,ZZZZ_MIN) VALUES('TIMA','50','01','05','30'),"
				+ "('TIMA','50','02','06','00'),('TIMA','50','01','07','00'),('TIMA','50','03','07','00')" );
		}

		static void job_v( string job_s, string name_s, params string[] line_sx )
		{
			string sql_s = "INSERT INTO " + M + "_I_MENU_TABLE(ZZZZ_LANG,ZZZZ_MENU0,ZZZZ_MENU1,ZZZZ_MENU2,ZZZZ_MENU3,ZZZZ_MENU) VALUES('EN','"
				+ job_s.Substring( 0, 4 ) + "','" + job_s.Substring( 4, 2 ) + "','" + job_s.Substring( 6, 2 ) + "','" + job_s.Substring( 8, 2 ) + "','" + name_s + "');";
			for( int i = 0; i < line_sx.Length; i++ )
			{
				sql_s += "INSERT INTO " + M + "_ETC_TABLE(ZZZZ_KEY1,ZZZZ_KEY2,ZZZZ_ETC) VALUES('ZZZZ_" + job_s + "','" + ( i + 1 ).ToString( "00000" ) + "','" + line_sx[i].Replace( "'", "''" ) + "');";
			}
			test_l.pg_v( "i_tim", sql_s );
		}

		public void Dispose()
		{
			test_l.pg_v( "postgres", "DROP DATABASE IF EXISTS i_tim WITH (FORCE)" );
			foreach( string s in new string[] { "real", "test" } )
			{
				test_l.pg_v( "postgres", "DROP ROLE IF EXISTS i_tim_" + s + "_dbo_zzzz,i_tim_" + s + "_inp_zzzz,i_tim_" + s + "_out_zzzz,i_tim_" + s + "_lnk_zzzz" );
			}
		}
	}

	public TimeTests()
	{
		test_l.pg_v( "i_tim", "DELETE FROM " + M + "_I_LOG_TABLE" );
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory( cwd_s );
	}

	// time_l.Main as users start it, with a new z_n (time_l's statics are made once per process)
	static void main_v( params string[] arg_sx )
	{
		typeof( time_l ).GetField( "z_n", BindingFlags.Static | BindingFlags.NonPublic ).SetValue( null, new z_l() );
		typeof( time_l ).GetMethod( "Main", BindingFlags.Static | BindingFlags.NonPublic ).Invoke( null, new object[] { arg_sx } );
	}

	// time_l.Main up to option_b (lines 25-31, 54-61; CGI 34-36), then what option_b sets from a good option file
	static z_l z_n( string lang_s, string test_s )
	{
		z_l z = new z_l();
		z.jobg_begin_time_s = z.datetime_s( DateTime.Now, 0 );
		z.person_s = " (TIME)";
		z.common_counter_v();
		z.program_list_n = new program_list_l( z );
		z.program_c = 'T';
		z.lang_system_s = z.lang_s = lang_s;
		z.test_s = test_s;
		z.system_s = "TIM";
		z.lang_system_s = "EN";
		z.setup_s = "SETUP1";
		z.system_name_s = "Time tests";
		z.password_real_s = password_l.pwddb_s( REAL_PW, "_PASSWORD_REAL", z, "IN" );
		z.password_test_s = password_l.pwddb_s( TEST_PW, "_PASSWORD_TEST", z, "IN" );
		z.set_db_soft_v( "P" );
		return z;
	}

	// time_l.Main from behind option_b: I7TIME/time_l.cs:68-227 (arg_sx as Main gets them), with the same branches and texts
	static string after_option_s( z_l z, params string[] arg_sx )
	{
		ArrayList menu_a = new ArrayList(), time_a = new ArrayList();
		string menu0_s = "????", menu1_s = "??", menu2_s = "??", menu3_s = "  ", opt_s = "ALL", step_s = "", jobg_s = "", error_s = "";
		string end_s = " ", client_s = "", net_send_s = "End", time_job_s = "??-??", work_s;
		bool sw_menu3_b = false, first_b = true;
		if( 6 < arg_sx.Length ) z.hh_s = arg_sx[6].ToUpper();
		if( 7 < arg_sx.Length ) z.mm_s = arg_sx[7].ToUpper();
		if( 8 < arg_sx.Length )
		{
			if( "/" == arg_sx[8] )
			{
				work_s = "SELECT ZZZZ_MENU0" + z.db_n.c_s + "ZZZZ_MENU1" + z.db_n.c_s + "ZZZZ_MENU2 FROM " + z.sql_n.m_real_dbo_zzzz_s() + "_I_TIME_TABLE WHERE ZZZZ_HH='"
					+ z.hh_s + "' AND  ZZZZ_MIN='" + z.mm_s + "' AND ZZZZ_TEST IN(' '" + ( "TEST" == z.test_s ? ",'TEST')" : ")" ) + " AND Z_CANCEL=' '";
				if( 0 != z.sql_n.sql_dbo_zzzz( time_a, work_s ) ) { z.job_s = "????????"; goto err; }
				if( 1 != z.db_record_cnt ) { z.job_s = "????????"; z.err_s = "TIME (" + z.hh_s + ":" + z.mm_s + ") No good"; goto err; }
				arg_sx[8] = (string)time_a[0];
			}
			int i = arg_sx[8].Length;
			if( 3 < i ) menu0_s = arg_sx[8].Substring( 0, 4 ).ToUpper();
			else if( 0 < i ) menu0_s = "ZZZZ".Substring( i ) + arg_sx[8].ToUpper();
			if( 5 < i ) menu1_s = arg_sx[8].Substring( 4, 2 ).ToUpper();
			if( 7 < i ) menu2_s = arg_sx[8].Substring( 6, 2 ).ToUpper();
			if( 9 < i ) { menu3_s = arg_sx[8].Substring( 8, 2 ).ToUpper(); sw_menu3_b = true; }
			z.jobg_job_s = arg_sx[8];
		}
		if( 9 < arg_sx.Length ) opt_s = arg_sx[9].ToUpper();
		if( 10 < arg_sx.Length && "-" != arg_sx[10] ) { client_s = arg_sx[10].Substring( 1 ).ToUpper(); z.trace_file_s = "_TRACE_" + client_s + ".TXT"; }
		z.path_s = z.server_tmp_path_s();
		Assert.Equal( 0, z.change_dir( z.path_s ) );
		if( 0 == z.sw_cgi ) { z.job_s = jobg_s = menu0_s + menu1_s + menu2_s + menu3_s; time_job_s = z.hh_s + "-" + z.mm_s; }
		else
		{
			menu0_s = z.job_s.Substring( 0, 4 ); menu1_s = z.job_s.Substring( 4, 2 ); menu2_s = z.job_s.Substring( 6, 2 ); menu3_s = z.job_s.Substring( 8, 2 );
			sw_menu3_b = true;
			opt_s = ( "TEST" == z.test_s ) ? "TRACE" : "ONE";
		}
		if( !z.program_n.read_etc_b() ) return z.err_s;
		if( "TRACE" == opt_s || "TEST" == z.test_s ) { z.sw_trace_s = "1"; z.trace_v( 0, "TIME_TRACE(" + z.job_s + ")" ); }
		if( z.equal_b( opt_s, "ALL", "AT" ) ) step_s = ">";
		else if( !z.equal_b( opt_s, "ONE", "TRACE" ) )
		{
			z.err_s = z.equal_b( opt_s, "TIME", "RUN" ) ? "STATUS(" + opt_s + ") No good" : "START_TIME" == opt_s ? "[START TIME < NOW+2]" : "OPTION(" + opt_s + ") No good";
			goto err;
		}
		if( menu1_s[0] < '5' ) { z.err_s = "menu1<'50'"; goto err; }
		work_s = "SELECT ZZZZ_MENU3,ZZZZ_MENU FROM " + z.sql_n.m_real_dbo_zzzz_s() + "_I_MENU_TABLE WHERE ZZZZ_LANG='" + z.lang_system_s + "' AND ZZZZ_MENU0='" + menu0_s
			+ "' AND  ZZZZ_MENU1='" + menu1_s + "' AND  ZZZZ_MENU2='" + menu2_s + "' AND  ZZZZ_MENU3" + ( sw_menu3_b ? step_s + "='" + menu3_s + "' " : ">'00'" )
			+ ( "TRACE" == opt_s ? "" : " AND ZZZZ_TEST IN(' '" + ( ( "TEST" == z.test_s ) ? ",'TEST')" : ")" ) ) + " AND Z_CANCEL=' '";
		if( 0 != z.sql_n.sql_dbo_zzzz( menu_a, work_s ) ) goto err;
		if( 0 == z.db_record_cnt ) { z.err_s = "JOB NOT FOUND(" + z.job_s + ")"; goto err; }
		z.program_list_n.add_last_v();
		for( int i = 0; i < menu_a.Count; i += 2 )
		{
			z.begin_time_s = z.datetime_s( DateTime.Now, 0 );
			z.program_list_n.del_last_v();
			z.program_list_n.add_last_v();
			z.real_test_s = z.test_s;
			z.job_s = menu0_s + menu1_s + menu2_s + menu_a[i];
			z.job_name_s = (string)menu_a[i + 1];
			if( "" == z.jobg_begin_job_s ) { z.jobg_begin_job_s = z.job_s; z.jobg_begin_menu_s = z.job_name_s; }
			z.update_time( "RUN", "" );
			if( first_b ) { first_b = false; z.time_send_v( "", z.jobg_job_s, "BEGIN", opt_s ); }
			z.insert_time_log( "", z.job_s, "START", z.job_name_s );
			if( !z.read_program_b() ) goto err;
			if( !z.program_n.fetch_b() ) goto err;
			if( 0 != z.program_n.section( "BEGIN", z.program_n.BEGIN ) ) goto err;
			z.use_job( 1 );
			z.insert_time_log( z.begin_time_s, z.job_s, "STOP", z.job_name_s );
			if( "ALL" != opt_s && "AT" != opt_s ) break;
		}
		z.job_s = jobg_s;
		z.update_time( "", "" );
		z.time_send_v( z.jobg_begin_time_s, z.job_s, "END", opt_s );
		z.err_s = "";
		goto send;
	err:
		z.end_time_s = z.datetime_s( DateTime.Now, 0 );
		error_s = z.set_form_length_s( z.err_s + " " + z.err2_s + " " + z.err3_s, 200 );
		z.update_time( "ERROR", error_s );
		end_s = net_send_s = "ERROR";
		z.trace_v( 1, "(ERROR):" + error_s );
		z.time_send_v( z.jobg_begin_time_s, z.job_s, "ERROR", error_s );
	send:
		if( "" != client_s )
		{
			if( "ERROR" != end_s ) z.err_s = z.err2_s = z.err3_s = "";
			work_s = "MSG * /SERVER:" + client_s + " /TIME:0 (I) " + net_send_s + " " + z.server_name_s + "/" + z.system_s + " " + time_job_s + "/" + z.job_s + " " + error_s;
			work_s = work_s.Replace( '>', '?' ).Replace( '<', '?' ).Replace( '|', '?' ).Replace( '&', '?' );
			if( 120 < work_s.Length ) work_s = work_s.Substring( 0, 120 );
			if( "U" == z.OS_S ) work_s = "MSG '" + work_s.Substring( 4 ).Replace( '\'', '?' ) + "'";
			Assert.Equal( 0, z.command( work_s ) );
		}
		z.cgi_end_v();
		return error_s;
	}

	static ArrayList log_a( string job_s )
	{
		z_l z = z_n( "EN", "REAL" );
		ArrayList a = new ArrayList();
		Assert.Equal( 0, z.sql_n.sql_dbo_zzzz( a, "SELECT ZZZZ_KIND,ZZZZ_TEXT FROM " + M + "_I_LOG_TABLE WHERE ZZZZ_JOB LIKE '" + job_s + "%' ORDER BY ZZZZ_DATE17" ) );
		z.sql_n.sql_close_v( z.COMMIT, 0 );
		return a;
	}

	static string[] status_sx( string hh_s, string mm_s )
	{
		z_l z = z_n( "EN", "REAL" );
		Assert.Equal( 0, z.sql_n.sql_dbo_zzzz( "SELECT ZZZZ_STATUS,ZZZZ_MESSAGE,ZZZZ_STATUS_DATE17 FROM " + M + "_I_TIME_TABLE WHERE ZZZZ_HH='" + hh_s + "' AND ZZZZ_MIN='" + mm_s + "'" ) );
		z.sql_n.sql_close_v( z.COMMIT, 0 );
		return (string[])z.sql_n.sql_a.ToArray( typeof( string ) );
	}

	[Fact]
	public void version_and_the_licence_refusal_from_the_start()
	{
		File.Delete( Path.Combine( tmp_s, "VERSION_TIME.TXT" ) );
		main_v( "VERSION", "VERSION" );
		Assert.Equal( "7\t38", File.ReadAllText( Path.Combine( tmp_s, "VERSION_TIME.TXT" ) ).Trim( '\uFEFF', '\n' ) );

		// the runs from the start end at the licence check: an option file whose field 11 is no licence, or none at all
		string dir = Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), "time_" + Guid.NewGuid().ToString( "N" ) ) ).FullName;
		Directory.SetCurrentDirectory( dir );
		string host_s = Environment.MachineName.ToUpper(), option_s = Path.Combine( test_l.root_s, "BIN", host_s + "_TLC.I" );
		File.WriteAllText( option_s, "EN\t" + host_s + "\tTLC\tP\tSETUP1\t\tLicence\tx\tx\tx\t" + new string( 'A', 32 ) + "\r\n" );
		main_v( "EN", "30", "600", "REAL", "TLC", "x", "05", "30", "TIMA5001", "ALL", "?CLIENT1" );
		Environment.SetEnvironmentVariable( "PATH_INFO", "/cgi-bin/real_EN_TIMA800001.html" );
		main_v( "TLC" );
		Environment.SetEnvironmentVariable( "PATH_INFO", null );
		File.Delete( option_s );
		main_v( "EN", "30", "600", "REAL", "TLC", "x", "05", "30", "/", "ALL", "-" );
		string[] line_sx = File.ReadAllLines( Path.Combine( dir, "ERROR_ZZZZ000000.TXT" ) );
		Assert.EndsWith( "\t0\tERROR(ZZZZ000000)OPTION FILE(" + host_s + "_TLC.I) LICENCE is not right  ", line_sx[0] );
		Assert.Contains( "\t0\tERROR(ZZZZ000000)READ?_OPEN{" + option_s + "} is not right", line_sx[1] );
		Assert.EndsWith( "\t0\tERROR(CGI)OPTION FILE(" + host_s + "_TLC.I) LICENCE is not right  ", File.ReadAllLines( Path.Combine( dir, "ERROR_CGI.TXT" ) )[0] );
		Assert.Equal( new string[] { "ERROR_CGI.TXT", "ERROR_ZZZZ000000.TXT" }, Array.ConvertAll( Directory.GetFiles( dir ), Path.GetFileName ) );
	}

	static string[] batch_sx( string hh_s, string mm_s, string job_s, string opt_s, string client_s )
	{
		return new string[] { "EN", "30", "600", "REAL", "TIM", "x", hh_s, mm_s, job_s, opt_s, client_s };
	}

	[Fact]
	public void batch_run_of_a_job_group_logs_each_step_and_sets_the_status()
	{
		string file_s = Path.Combine( tmp_s, "TIMA5001010530.CSV" );
		File.Delete( file_s );
		Assert.Equal( "", after_option_s( z_n( "EN", "REAL" ), batch_sx( "05", "30", "TIMA5001", "ALL", "-" ) ) );
		Assert.Equal( new string[] { "ZZZZ_VERSION1,7", "ZZZZ_VERSION2,38" }, File.ReadAllLines( file_s ) );
		Assert.Equal( new object[] { "BEGIN", "ALL", "START", "list the versions", "", "step one", "USE", "list the versions", "STOP", "list the versions",
			"START", "second step", "", "step two 12", "USE", "second step", "STOP", "second step", "END", "ALL" }, log_a( "TIMA5001" ).ToArray() );
		Assert.Equal( Environment.MachineName.ToUpper() + " EN REAL TIM TIMA500102 12", File.ReadAllText( Path.Combine( tmp_s, "TIME_TEST.TXT" ) ).Trim() );
		string[] row_sx = status_sx( "05", "30" );
		Assert.Equal( new string[] { "", "" }, new string[] { row_sx[0], row_sx[1] } );
		Assert.Equal( 17, row_sx[2].Length );
	}

	[Fact]
	public void time_slot_finds_the_group_of_HH_MM_and_runs_one_step()
	{
		Assert.Equal( "", after_option_s( z_n( "EN", "REAL" ), batch_sx( "05", "30", "/", "ONE", "-" ) ) );
		Assert.Equal( new object[] { "BEGIN", "ONE", "START", "list the versions" }, log_a( "TIMA5001" ).GetRange( 0, 4 ).ToArray() );
		Assert.Equal( "STOP", log_a( "TIMA5001" )[8] );
		Assert.Equal( "", status_sx( "05", "30" )[0] );
	}

	[Fact]
	public void cgi_page_with_get_and_post_parameters()
	{
		TextWriter out_save = Console.Out;
		TextReader in_save = Console.In;
		StringWriter page_n = new StringWriter();
		try
		{
			foreach( string method_s in new string[] { "POST", "GET" } )
			{
				// POST: the page named by PATH_INFO; GET: another one, and _JOB names the page
				// time_l.Main with one argument: option_b, then cgi_l.begin_b reads PATH_INFO and the parameters
				z_l z = z_n( "EN", "REAL" );
				z.job_s = "CGI";
				Environment.SetEnvironmentVariable( "REQUEST_METHOD", method_s );
				Environment.SetEnvironmentVariable( "QUERY_STRING", "NAME=Bo+Ek&CITY=%C3%85s&_JOB=tima800001" );
				Environment.SetEnvironmentVariable( "CONTENT_LENGTH", "22" );
				Console.SetIn( new StringReader( "NAME=Ann+Lee&CITY=Oslo" ) );
				Assert.True( new cgi_l( z ).begin_b( "/cgi-bin/i7time/real_EN_TIMA80000" + ( "GET" == method_s ? "9" : "1" ) + ".html", new string[] { "TIM" } ) );
				Console.SetOut( page_n );
				Assert.Equal( "", after_option_s( z, "TIM" ) );
				Console.SetOut( out_save );
			}
		}
		finally
		{
			Console.SetOut( out_save );
			Console.SetIn( in_save );
			Environment.SetEnvironmentVariable( "REQUEST_METHOD", null );
			Environment.SetEnvironmentVariable( "QUERY_STRING", null );
			Environment.SetEnvironmentVariable( "CONTENT_LENGTH", null );
		}
		string nl = Environment.NewLine;
		Assert.Equal( "<title>Ann Lee</title>" + nl + "</head><body><p>hello Ann Lee! from Oslo</p>" + nl + "</body></html>"
			+ "<title>Bo Ek</title>" + nl + "</head><body><p>hello Bo Ek! from \u00c5s</p>" + nl + "</body></html>", page_n.ToString() );
	}

	[Fact]
	public void client_notice_goes_to_MSG()
	{
		string msg_s = Path.Combine( tmp_s, "MSG_" + Guid.NewGuid().ToString( "N" ) + ".TXT" ), path_s = Environment.GetEnvironmentVariable( "PATH" );
		string stubs_s = Path.GetFullPath( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "stubs" ) );
		Environment.SetEnvironmentVariable( "PATH", stubs_s + ":" + path_s );
		Environment.SetEnvironmentVariable( "I7_MSG_FILE", msg_s );
		try
		{
			Assert.Equal( "", after_option_s( z_n( "EN", "REAL" ), batch_sx( "05", "30", "TIMA500102", "TRACE", "?client7" ) ) );
			after_option_s( z_n( "EN", "REAL" ), batch_sx( "05", "30", "TIMA500102", "NEVER", "/CLIENT7" ) );
		}
		finally
		{
			Environment.SetEnvironmentVariable( "PATH", path_s );
			Environment.SetEnvironmentVariable( "I7_MSG_FILE", null );
		}
		string host_s = Environment.MachineName.ToUpper();
		Assert.Equal( new string[] { "MSG * /SERVER:CLIENT7 /TIME:0 (I) End " + host_s + "/TIM 05-30/TIMA500102 ",
			"MSG * /SERVER:CLIENT7 /TIME:0 (I) ERROR " + host_s + "/TIM 05-30/TIMA500102 OPTION(NEVER) No good  " }, File.ReadAllLines( msg_s ) );
		Assert.Contains( "TIME_TRACE(TIMA500102)", File.ReadAllText( Path.Combine( tmp_s, "_TRACE_CLIENT7.TXT" ) ) );
		File.Delete( msg_s );
	}

	[Fact]
	public void refusals_end_with_the_error_and_the_status()
	{
		Assert.Equal( "OPTION(NEVER) No good  ", after_option_s( z_n( "EN", "REAL" ), batch_sx( "05", "30", "TIMA5001", "NEVER", "-" ) ) );
		Assert.Equal( new string[] { "ERROR", "OPTION(NEVER) No good" }, new string[] { status_sx( "05", "30" )[0], status_sx( "05", "30" )[1] } );
		Assert.Equal( "STATUS(RUN) No good  ", after_option_s( z_n( "EN", "REAL" ), batch_sx( "05", "30", "TIMA5001", "RUN", "-" ) ) );
		Assert.Equal( "TIME (07:00) No good  ", after_option_s( z_n( "EN", "REAL" ), batch_sx( "07", "00", "/", "ALL", "-" ) ) );
		Assert.Equal( "TIME (08:15) No good  ", after_option_s( z_n( "EN", "REAL" ), batch_sx( "08", "15", "/", "ALL", "-" ) ) );
		Assert.Equal( "JOB NOT FOUND(TIMA5009  )  ", after_option_s( z_n( "EN", "REAL" ), batch_sx( "05", "30", "TIMA5009", "ALL", "-" ) ) );
		Assert.StartsWith( "TIME JOB COMMAND \"COMMAND\" is not right", after_option_s( z_n( "EN", "REAL" ), batch_sx( "05", "30", "TIMA5003", "ALL", "-" ) ) );
		Assert.Equal( "menu1<'50'  ", after_option_s( z_n( "EN", "REAL" ), batch_sx( "05", "30", "TIMA4001", "ALL", "-" ) ) );
		// a step that fails: its SQL error is the status of its time slot (06:00) and an ERROR row of the log
		string error_s = after_option_s( z_n( "EN", "REAL" ), batch_sx( "06", "00", "/", "ALL", "-" ) );
		Assert.Contains( "no_table", error_s );
		Assert.Equal( new string[] { "ERROR", error_s.Trim() }, new string[] { status_sx( "06", "00" )[0], status_sx( "06", "00" )[1] } );
		Assert.Equal( new object[] { "ERROR", error_s.Trim() }, log_a( "TIMA5002" ).GetRange( 4, 2 ).ToArray() );
		// the version rows of the ETC table (TEST master in a TEST run) out of range
		test_l.pg_v( "i_tim", "UPDATE I_TIM_TEST_MAST_ZZZZ.ZZZZ_ETC_TABLE SET ZZZZ_ETC='39' WHERE ZZZZ_KEY2='ZZZZ_VERSION2'" );
		Assert.Equal( "@ZZZZ_VERSION2(39) > 38OLD VERSION(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 OK)", after_option_s( z_n( "EN", "TEST" ), batch_sx( "05", "30", "TIMA5001", "ALL", "-" ) ) );
		test_l.pg_v( "i_tim", "UPDATE I_TIM_TEST_MAST_ZZZZ.ZZZZ_ETC_TABLE SET ZZZZ_ETC='6' WHERE ZZZZ_KEY2='ZZZZ_VERSION1'" );
		Assert.Equal( "@ZZZZ_VERSION1(6) != 7 UNMATCH", after_option_s( z_n( "EN", "TEST" ), batch_sx( "05", "30", "TIMA5001", "ALL", "-" ) ) );
	}
}
