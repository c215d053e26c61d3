using System;
using System.Collections;
using System.IO;
using Xunit;

// the drivers sql_l picks by z_l.db_s, each through sql_l on this machine's PostgreSQL (database i_drv):
// P Npgsql, X ODBC (psqlODBC), O and I the Oracle and DB2 stand-ins of stubs/
public class DriverTests : IClassFixture<DriverTests.pg_fixture>
{
	const string	PASSWORD_S = "drvPass7";

	// the database i_drv and the login of sql_dbo_zzzz, made anew for these tests and dropped after them
	public class pg_fixture : IDisposable
	{
		public pg_fixture()
		{
			Dispose();
			test_l.pg_v( "postgres", "CREATE ROLE i_drv_real_dbo_zzzz LOGIN PASSWORD '" + PASSWORD_S + "'" );
			test_l.pg_v( "postgres", "CREATE DATABASE i_drv" );
			// <M> of P, X, I is I_DRV_REAL_MAST_ZZZZ.ZZZZ; of O the login's own schema I_DRV_REAL_DBO_ZZZZ.ZZZZ
			test_l.pg_v( "i_drv", "CREATE SCHEMA i_drv_real_mast_zzzz AUTHORIZATION i_drv_real_dbo_zzzz;"
				+ "CREATE SCHEMA i_drv_real_dbo_zzzz AUTHORIZATION i_drv_real_dbo_zzzz" );
		}

		public void Dispose()
		{
			test_l.pg_v( "postgres", "DROP DATABASE IF EXISTS i_drv WITH (FORCE)" );
			test_l.pg_v( "postgres", "DROP ROLE IF EXISTS i_drv_real_dbo_zzzz" );
		}
	}

	// a context as the option file leaves it: system DRV, driver db_si, the REAL password stored encoded
	static z_l z_v( string db_si )
	{
		z_l z = new z_l();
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
	public void D1_connect_create_insert_select_dates_and_csv_file( string db_s )
	{
		z_l z = z_v( db_s );
		string t = table_s( z );
		ArrayList a = new ArrayList();
		z.path_s = Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), "drv_" + Guid.NewGuid().ToString( "N" ) ) ).FullName;
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "CREATE TABLE " + t + "(K CHAR(4) PRIMARY KEY,D TIMESTAMP,E DATE,Z_CANCEL CHAR(1))" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "INSERT INTO " + t + " VALUES('A001','2024-01-02 03:04:05.678','2024-01-02',' '),('B,02',NULL,NULL,'*')" ), z.err_s );
		Assert.Equal( 2, z.db_affected_cnt );

		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( a, "SELECT K,D,E,Z_CANCEL FROM " + t + " ORDER BY K" ), z.err_s );
		Assert.Equal( new object[] { "A001", "20240102030405678", "20240102", "", "B,02", "", "", "*" }, a.ToArray() );
		Assert.Equal( 2, z.db_record_cnt );
		Assert.Equal( 3, z.db_cancel );

		Assert.True( 0 == z.sql_n.sql( a, "FILE", "REAL", "DBO", "ZZZZ", "SELECT K,D,E FROM " + t + " ORDER BY K", "DRV.CSV", "OT", "" ), z.err_s );
		Assert.Equal( new string[] { "A001,20240102030405678,20240102", "\"B,02\",," }, File.ReadAllLines( Path.Combine( z.path_s, "DRV.CSV" ) ) );
		z.sql_n.sql_close_v( z.COMMIT, 0 );
		Directory.Delete( z.path_s, true );
	}

	// sql_x_l maps every error to ERROR, with db_error_s = "X" + the driver's native error number
	[Theory]
	[InlineData( "P", "DUPLICATE_KEY", "NOT_EXIST", "EXIST" )]
	[InlineData( "X", "ERROR", "ERROR", "ERROR" )]
	[InlineData( "O", "DUPLICATE_KEY", "NOT_EXIST", "EXIST" )]
	[InlineData( "I", "DUPLICATE_KEY", "NOT_EXIST", "EXIST" )]
	public void D2_errors_mapped_and_transactions_rolled_back_or_committed( string db_s, string duplicate_s, string not_exist_s, string exist_s )
	{
		z_l z = z_v( db_s );
		string t = table_s( z ) + "T";
		ArrayList a = new ArrayList();
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "CREATE TABLE " + t + "(K CHAR(4) PRIMARY KEY)" ), z.err_s );

		Assert.Equal( 5, z.sql_n.sql_dbo_zzzz( "CREATE TABLE " + t + "(K CHAR(4))" ) );
		Assert.Equal( exist_s, z.db_i_error_s );
		Assert.Equal( 5, z.sql_n.sql_dbo_zzzz( "SELECT K FROM " + t + "_NONE" ) );
		Assert.Equal( not_exist_s, z.db_i_error_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "INSERT INTO " + t + " VALUES('A001')" ), z.err_s );
		Assert.Equal( 5, z.sql_n.sql_dbo_zzzz( "INSERT INTO " + t + " VALUES('A001')" ) );
		Assert.Equal( duplicate_s, z.db_i_error_s );
		Assert.StartsWith( db_s, z.db_error_s );

		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "BEGIN TRAN" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "INSERT INTO " + t + " VALUES('B001')" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "ROLLBACK TRAN" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "BEGIN TRAN" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "INSERT INTO " + t + " VALUES('C001')" ), z.err_s );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( "COMMIT TRAN" ), z.err_s );
		z.sql_n.sql_close_v( z.COMMIT, 0 );
		Assert.True( 0 == z.sql_n.sql_dbo_zzzz( a, "SELECT K FROM " + t + " ORDER BY K" ), z.err_s );
		Assert.Equal( new object[] { "A001", "C001" }, a.ToArray() );
		z.sql_n.sql_close_v( z.COMMIT, 0 );
	}
}
