// Stand-in for the Oracle ODP.NET client (Oracle.DataAccess.Client), which cannot be had here.
// It hands every call on to PostgreSQL through Npgsql and holds only the members that
// 002 sql_o_l.cs calls. Of the SQL text it translates only what the code writes for O (db_l's Oracle
// branch, sql_l, section_l, z_l: see sql_s), nothing else: a script's own SQL is passed on as it is.
// Names: db_l.db_s puts O's master objects in I_<SYS>_<REAL|TEST>_DBO_<perm> and its work objects in
// ..._INP_<perm>/..._OUT_<perm>; they are taken to the schemas of I7/schema.sql, ..._MAST_<perm> and ..._WORK_<perm>.
// Connection string: HOST= of the DESCRIPTION -> Host, port 5432; User ID (lower case, as sql_p_l.cs
// does) and Password as they are; Connect Timeout -> Timeout. The string has no database name: it is
// i_<sys> (the database of sql_p_l.cs) taken from the login id I_<SYS>_<REAL|TEST>_..., or else the
// SERVICE_NAME (xe/orcl). Errors come as OracleException with the text "ORA-nnnnn: ..." that
// sql_o_l.oracle_error_v reads: 23505 -> ORA-00001 (DUPLICATE_KEY), 42P01 -> ORA-00942 and
// 42704 (e.g. no such index) -> ORA-01418 (NOT_EXIST), 42P07 -> ORA-00955 (EXIST), other PostgreSQL
// errors -> ORA-20000, errors without a SQLSTATE (no server, lost connection) -> ORA-03113 (ERROR).
using System;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace Oracle.DataAccess.Client
{
	public class OracleConnection
	{
		internal NpgsqlConnection Connection_n = new NpgsqlConnection();
		internal NpgsqlDataReader DataReader_n;

		// The driver leaves the last reader open after some errors, and Npgsql then refuses every
		// command: the next command or transaction closes it first. A late error of the last
		// statement is dropped there: the next statement shows its own.
		internal void reader_close_v()
		{
			try { if( null != DataReader_n ) DataReader_n.Close(); } catch( NpgsqlException ) { }
		}

		public string ConnectionString
		{
			set
			{
				var in_n = new DbConnectionStringBuilder();
				in_n.ConnectionString = value;
				string user_s = in_n["User ID"].ToString(), source_s = in_n["Data Source"].ToString();
				Match sys_n = Regex.Match( user_s, "^I_(.+)_(REAL|TEST)_", RegexOptions.IgnoreCase );
				var out_n = new NpgsqlConnectionStringBuilder();
				out_n.Host = Regex.Match( source_s, @"HOST\s*=\s*([^)\s]+)" ).Groups[1].Value;
				out_n.Port = NpgsqlConnection.DefaultPort;
				out_n.Database = sys_n.Success ? "i_" + sys_n.Groups[1].Value.ToLower()
					: Regex.Match( source_s, @"SERVICE_NAME\s*=\s*([^)\s]+)" ).Groups[1].Value;
				out_n.Username = user_s.ToLower();
				out_n.Password = in_n["Password"].ToString();
				out_n.Timeout = Math.Min( int.Parse( in_n["Connect Timeout"].ToString() ), 1024 );	// Npgsql's limit
				Connection_n.ConnectionString = out_n.ConnectionString;
			}
		}
		public void Open()
		{
			try { Connection_n.Open(); } catch( NpgsqlException e_ti ) { throw new OracleException( e_ti ); }
		}
		public void Close() { Connection_n.Close(); }
		public OracleTransaction BeginTransaction()
		{
			reader_close_v();
			return new OracleTransaction( Connection_n.BeginTransaction() );
		}
	}

	public class OracleCommand
	{
		NpgsqlCommand Command_n = new NpgsqlCommand { CommandTimeout = 0 };	// ODP.NET waits without limit
		OracleConnection Connection_n;

		// the Oracle forms the code writes, each a pattern and its PostgreSQL form
		static readonly string[] SQL_SX = {
			@"\bSYSDATE\b", "DATE_TRUNC('SECOND',LOCALTIMESTAMP)",	// db_l now_date_s/now0_s, also in now8_s, now17_s, sql_yyyymm_s TO_CHAR(SYSDATE,'...')
			@"\s+FROM\s+DUAL\b", "",	// db_l from_dual_s: PostgreSQL selects without FROM
			@"\bN?VARCHAR2\(", "VARCHAR(",	// db_l sql_varchar_s, sql_nvarchar_s in sql_l create_table
			@"(?<=\bSET\s*\([^()]*)\b\w+\.(?=[^()]*\)\s*=\s*\(\s*SELECT\b)", "",	// section_l UPDATE{}, REPLACE_*: UPDATE t O SET(O.c,..)=(SELECT ..), PostgreSQL's SET list takes no table
			@"\b(I_\w+_(?:REAL|TEST))_DBO_(\w{4})\.", "$1_MAST_$2.",	// db_l.db_s master objects
			@"\b(I_\w+_(?:REAL|TEST))_(?:INP|OUT)_(\w{4})\.", "$1_WORK_$2." };	// db_l.db_s work objects

		// the text with SQL_SX applied to the parts outside its string literals ('..''..')
		static string sql_s( string s_si )
		{
			string[] s_sx = Regex.Split( s_si, "('(?:[^']|'')*')" );
			for( int i = 0; i < s_sx.Length; i += 2 )
			{
				for( int j = 0; j < SQL_SX.Length; j += 2 )
					s_sx[i] = Regex.Replace( s_sx[i], SQL_SX[j], SQL_SX[j + 1], RegexOptions.IgnoreCase );
			}
			return string.Concat( s_sx );
		}

		public string CommandText
		{
			set
			{
				if( null != Connection_n )
					Connection_n.reader_close_v();	// Npgsql refuses a new text while the reader is open
				Command_n.CommandText = sql_s( value );
			}
		}
		public OracleConnection Connection { set { Connection_n = value; Command_n.Connection = value.Connection_n; } }
		public OracleDataReader ExecuteReader()
		{
			try { return new OracleDataReader( Connection_n.DataReader_n = Command_n.ExecuteReader() ); }
			catch( NpgsqlException e_ti ) { throw new OracleException( e_ti ); }
		}
	}

	public class OracleDataReader
	{
		NpgsqlDataReader DataReader_n;

		internal OracleDataReader( NpgsqlDataReader DataReader_ni ) { DataReader_n = DataReader_ni; }
		public int FieldCount { get { return DataReader_n.FieldCount; } }
		public int RecordsAffected { get { return DataReader_n.RecordsAffected; } }
		public string GetName( int i ) { return DataReader_n.GetName( i ).ToUpper(); }	// Oracle folds names to upper case
		public bool Read()
		{
			try { return DataReader_n.Read(); } catch( NpgsqlException e_ti ) { throw new OracleException( e_ti ); }
		}
		public bool NextResult()
		{
			try { return DataReader_n.NextResult(); } catch( NpgsqlException e_ti ) { throw new OracleException( e_ti ); }
		}
		public void Close() { DataReader_n.Close(); }
		public bool IsDBNull( int i ) { return DataReader_n.IsDBNull( i ); }
		public string GetDataTypeName( int i )
		{
			string type_s = DataReader_n.GetDataTypeName( i );
			return "date" == type_s ? "DATE" : type_s.StartsWith( "timestamp" ) ? "TIMESTAMP" : type_s;
		}
		public DateTime GetDateTime( int i ) { return DataReader_n.GetDateTime( i ); }
		public object GetValue( int i ) { return DataReader_n.GetValue( i ); }
	}

	public class OracleTransaction
	{
		NpgsqlTransaction Transaction_n;

		internal OracleTransaction( NpgsqlTransaction Transaction_ni ) { Transaction_n = Transaction_ni; }
		public void Commit()
		{
			try { Transaction_n.Commit(); } catch( NpgsqlException e_ti ) { throw new OracleException( e_ti ); }
		}
		public void Rollback()
		{
			try { Transaction_n.Rollback(); } catch( NpgsqlException e_ti ) { throw new OracleException( e_ti ); }
		}
	}

	public class OracleException : Exception
	{
		internal OracleException( NpgsqlException e_ni )
			: base( "ORA-" + code_s( e_ni as PostgresException ) + ": " + e_ni.Message, e_ni ) { }
		static string code_s( PostgresException e_ni )
		{
			switch( null == e_ni ? null : e_ni.SqlState )
			{
				case null: return "03113";
				case "23505": return "00001";
				case "42P01": return "00942";
				case "42704": return "01418";
				case "42P07": return "00955";
				default: return "20000";
			}
		}
	}
}
