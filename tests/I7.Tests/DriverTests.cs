using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// the drivers sql_l picks by z_l.db_s, each through sql_l on this machine's PostgreSQL (database i_drv):
// P Npgsql, X ODBC (psqlODBC), O and I the Oracle and DB2 stand-ins of stubs/, M the SQL Server stand-in (started as README says). The tables and rows are made as
// a program makes them (section_l CREATE_TABLE, PROGRAM{}, INSERT{}), in the SQL sql_l and section_l write for each product
public class DriverTests : IClassFixture<DriverTests.pg_fixture>
{
	const string	PASSWORD_S = "drvPass7";

	// the database i_drv and the login of sql_dbo_zzzz, made anew for these tests and dropped after them; the SQL Server stand-in
	public class pg_fixture : IDisposable
	{
		Process	process_n;

		public pg_fixture()
		{
			Dispose();
			process_n = Process.Start( new ProcessStartInfo( "mono", "\"" + Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "SQLSERVER.exe" ) + "\"" ) { UseShellExecute = false } );
			for( int i = 0; ; i++ )
			{
				try
				{
					new TcpClient( "localhost", 1433 ).Close();
					break;
				}
				catch( SocketException ) when ( 100 > i )
				{
					Thread.Sleep( 200 );
				}
			}
			test_l.pg_v( "postgres", "CREATE ROLE i_drv_real_dbo_zzzz LOGIN PASSWORD '" + PASSWORD_S + "'" );
			test_l.pg_v( "postgres", "CREATE DATABASE i_drv" );
			// <M> is I_DRV_REAL_MAST_ZZZZ.ZZZZ (O names it I_DRV_REAL_DBO_ZZZZ.ZZZZ, which its stand-in takes there)
			test_l.pg_v( "i_drv", "CREATE SCHEMA i_drv_real_mast_zzzz AUTHORIZATION i_drv_real_dbo_zzzz" );
		}

		public void Dispose()
		{
			if( null != process_n )
			{
				process_n.Kill();
				process_n.WaitForExit();
			}
			test_l.pg_v( "postgres", "DROP DATABASE IF EXISTS i_drv WITH (FORCE)" );
			test_l.pg_v( "postgres", "DROP ROLE IF EXISTS i_drv_real_dbo_zzzz" );
		}
	}

	// a context as the option file leaves it (system DRV, driver db_si, the REAL password stored encoded) with a job's program
	static z_l z_n( string db_si )
	{
		z_l z = new z_l();
		z.program_list_n = new program_list_l( z );
		z.common_counter_v();
		z.common_a.Add( new data_l( "!", z ) );
		z.program_c = 'J';
		z.system_s = "DRV";
		z.set_db_soft_v( db_si );
		z.password_real_s = password_l.pwddb_s( PASSWORD_S, "_PASSWORD_REAL", z, "IN" );
		return z;
	}

	static string table_s( z_l z )
	{
		return z.sql_n.m_real_dbo_zzzz_s() + "_DRV_" + z.db_s;
	}

	[Theory]
	[InlineData( "P" )]
	[InlineData( "X" )]
	[InlineData( "O" )]
	[InlineData( "I" )]
	[InlineData( "M" )]
	public void connect_create_insert_select_dates_and_csv_file( string db_s )
	{
		z_l z = z_n( db_s );
		string t = table_s( z );
		ArrayList a = new ArrayList();
		z.path_s = Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), "drv_" + Guid.NewGuid().ToString( "N" ) ) ).FullName;
		// the table with the Z_ columns, a key, a timestamp and a date (NOT NULL, defaults now); a row with dates given, one with the
		// defaults and a quote in its key, cancelled
		Assert.True( 0 == test_l.run_i( z, "DBO_CREATE_TABLE{" + t + "}{WCK,C,4}{WED,T,WEE,DATE};",
			"SET{WCK='A001'};SET{WED='20240102030405670'};SET{WEE='20240102'};DBO_PROGRAM{" + t + "}{WCK}{WED,WEE}{2};",
			"SET{WCK='B\"02'};DBO_PROGRAM{" + t + "}{WCK}{}{2};DBO_PROGRAM{" + t + "}{WCK}{}{1};" ), z.err_s );
		Assert.Equal( 1, z.db_affected_cnt );
		string now8_s = z.sql_n.sql_date_s();

		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( a, "SELECT WCK,WED,WEE,Z_CANCEL FROM " + t + " ORDER BY WCK" ), z.err_s );
		Assert.Equal( new object[] { "A001", "20240102030405670", "20240102", "", "B\"02", now8_s, "*" }, new object[] { a[0], a[1], a[2], a[3], a[4], a[6], a[7] } );
		Assert.StartsWith( now8_s, (string)a[5] );
		Assert.Equal( 17, ( (string)a[5] ).Length );
		Assert.Equal( 2, z.db_record_cnt );
		Assert.Equal( 3, z.db_cancel );

		Assert.True( 0 == z.sql_n.sql( a, "FILE", "REAL", "DBO", "ZZZZ", "SELECT WCK,WED,WEE FROM " + t + " ORDER BY WCK", "DRV.CSV", "OT", "" ), z.err_s );
		Assert.Equal( new string[] { "A001,20240102030405670,20240102", "\"B\"\"02\"," + a[5] + "," + now8_s }, File.ReadAllLines( Path.Combine( z.path_s, "DRV.CSV" ) ) );
		// a binary column: three digits a byte (the SQL Server stand-in has no binary type)
		if( "M" != db_s )
		{
			Assert.True( 0 == z.sql_n.sql_dbo_zzzz( a, "SELECT CAST('\\x0117' AS BYTEA)" ), z.err_s );
			Assert.Equal( "001023", a[0] );
		}
		z.sql_n.sql_close_v( z.COMMIT, 0 );
		Directory.Delete( z.path_s, true );
	}

	// sql_x_l maps every error to ERROR, with db_error_s = "X" + the driver's native error number
	[Theory]
	[InlineData( "P", "DUPLICATE_KEY", "NOT_EXIST", "EXIST" )]
	[InlineData( "X", "ERROR", "ERROR", "ERROR" )]
	[InlineData( "O", "DUPLICATE_KEY", "NOT_EXIST", "EXIST" )]
	[InlineData( "I", "DUPLICATE_KEY", "NOT_EXIST", "EXIST" )]
	[InlineData( "M", "DUPLICATE_KEY", "NOT_EXIST", "EXIST" )]
	public void errors_mapped_and_transactions_rolled_back_or_committed( string db_s, string duplicate_s, string not_exist_s, string exist_s )
	{
		z_l z = z_n( db_s );
		string t = table_s( z ) + "T";
		ArrayList a = new ArrayList();
		Assert.True( 0 == test_l.run_i( z, "DBO_CREATE_TABLE{" + t + "}{WCK,C,4}{};" ), z.err_s );

		Assert.NotEqual( 0, test_l.run_i( z, "DBO_CREATE_TABLE{" + t + "}{WCK,C,4}{};" ) );
		Assert.Equal( exist_s, z.db_i_error_s );
		// a missing table: the drop of it is no error where the driver says NOT_EXIST
		Assert.True( 0 == test_l.run_i( z, "DBO_DROP_TABLE{" + t + "_NONE}NOP{};SET{WCN='?_DB_I_ERROR?'};" ), z.err_s );
		Assert.Equal( not_exist_s, test_l.value_s( z, "WCN" ) );
		Assert.True( 0 == test_l.run_i( z, "SET{WCK='A001'};DBO_INSERT{" + t + "}{WCK};" ), z.err_s );
		// the duplicate key as a statement's error handler (the next statement) sees it
		Assert.True( 0 == test_l.run_i( z, "DBO_INSERT{" + t + "}{WCK}SET{WCE='?_DB_I_ERROR? ?_DB_ERROR?'};" ), z.err_s );
		Assert.StartsWith( duplicate_s + " " + db_s, test_l.value_s( z, "WCE" ) );
		// a batch whose second result fails leaves the connection to the next statement
		Assert.NotEqual( 0, z.sql_n.sql_dbo_zzzz( a, "SELECT WCK FROM " + t + ";SELECT 1/0" ) );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( a, "SELECT WCK FROM " + t ), z.err_s );

		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "BEGIN TRAN" ), z.err_s );
		Assert.True( 0 == test_l.run_i( z, "SET{WCK='B001'};DBO_PROGRAM{" + t + "}{WCK}{}{2};" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "ROLLBACK TRAN" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "BEGIN TRAN" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "BEGIN TRAN" ), z.err_s );
		Assert.True( 0 == test_l.run_i( z, "SET{WCK='C001'};DBO_PROGRAM{" + t + "}{WCK}{}{2};" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "COMMIT TRAN" ), z.err_s );
		z.sql_n.sql_close_v( z.COMMIT, 0 );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( a, "SELECT WCK FROM " + t + " ORDER BY WCK" ), z.err_s );
		Assert.Equal( new object[] { "A001", "C001" }, a.ToArray() );
		// a commit that fails (a deferred unique key) is an error
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "CREATE TABLE " + t + "D(K INT UNIQUE DEFERRABLE INITIALLY DEFERRED)" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "BEGIN TRAN" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "INSERT INTO " + t + "D(K) VALUES(1);INSERT INTO " + t + "D(K) VALUES(1)" ), z.err_s );
		Assert.NotEqual( 0, z.sql_n.sql_dbo_zzzz( "COMMIT TRAN" ) );
		z.sql_n.sql_close_v( z.COMMIT, 0 );
	}
}
