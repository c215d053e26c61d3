// Stand-in for the IBM DB2 .NET client (IBM.Data.DB2), which cannot be had here.
// It hands every call on to PostgreSQL through Npgsql and holds only the members that
// 002 sql_i_l.cs calls. Of the SQL text it translates only what the code writes for I (db_l's DB2
// branch, sql_l, section_l, z_l: see sql_s), nothing else: a script's own SQL is passed on as it is.
// Connection string: Server -> Host, port 5432; Database IA<SYS> -> i_<sys> (the database of
// sql_p_l.cs); User ID in lower case (as sql_p_l.cs does); Password given as a quoted SQL literal
// ('..''..') -> unquoted; Connect Timeout -> Timeout. Errors come as DB2Exception whose
// Errors[0].NativeError is the SQLCODE that sql_i_l.db2_error_v reads: 23505 -> -803 (DUPLICATE_KEY),
// 42P01 and 42704 -> -204 (NOT_EXIST), 42P07 -> -601 (EXIST), other PostgreSQL errors -> -438,
// errors without a SQLSTATE (no server, lost connection) -> -30081 (ERROR).
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace IBM.Data.DB2
{
	public class DB2Connection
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
				in_n.ConnectionString = value;	// also takes the quotes off 'pass''word'
				string db_s = in_n["Database"].ToString();
				var out_n = new NpgsqlConnectionStringBuilder();
				out_n.Host = in_n["Server"].ToString();
				out_n.Port = NpgsqlConnection.DefaultPort;
				out_n.Database = "i_" + ( db_s.StartsWith( "IA" ) ? db_s.Substring( 2 ) : db_s ).ToLower();
				out_n.Username = in_n["User ID"].ToString().ToLower();
				out_n.Password = in_n["Password"].ToString();
				out_n.Timeout = Math.Min( int.Parse( in_n["Connect Timeout"].ToString() ), 1024 );	// Npgsql's limit
				Connection_n.ConnectionString = out_n.ConnectionString;
			}
		}
		public void Open()
		{
			try { Connection_n.Open(); } catch( NpgsqlException e_ti ) { throw new DB2Exception( e_ti ); }
		}
		public void Close() { Connection_n.Close(); }
		public DB2Transaction BeginTransaction()
		{
			reader_close_v();
			return new DB2Transaction( Connection_n.BeginTransaction() );
		}
	}

	public class DB2Command
	{
		NpgsqlCommand Command_n = new NpgsqlCommand();
		DB2Connection Connection_n;

		// the DB2 forms the code writes, each a pattern and its PostgreSQL form
		static readonly string[] SQL_SX = {
			@"\bCHAR\(CURRENT\s+DATE\)", "TO_CHAR(CURRENT_DATE,'YYYY-MM-DD')",	// db_l now8_s, sql_yyyymm_s: CHAR() of a date (ISO)
			@"\bCHAR\(CURRENT\s+TIMESTAMP\)", "TO_CHAR(LOCALTIMESTAMP,'YYYY-MM-DD-HH24.MI.SS.US')",	// db_l now17_s: CHAR() of a timestamp
			@"\bCURRENT\s+DATE\b", "CURRENT_DATE",	// db_l now_date_s (sql_l define_s DEFAULT of DATE)
			@"\bCURRENT\s+TIMESTAMP\b", "LOCALTIMESTAMP",	// db_l now0_s (DEFAULT of T/E, TIMESTAMP)
			@"\s+FROM\s+SYSIBM\.SYSDUMMY1\b", "",	// db_l from_dual_s: PostgreSQL selects without FROM
			@"\bFOR\s+UPDATE\s+WITH\s+RS\b", "FOR UPDATE",	// db_l lock2_s (section_l PROGRAM{}, program_l)
			@"\bSYSIBM\.SYSINDEXES\b", "(SELECT UPPER(INDEXNAME) NAME,UPPER(TABLENAME) TBNAME,UPPER(SCHEMANAME) TBCREATOR FROM PG_INDEXES) X",	// sql_l create_index, drop_index: index names
			@"^\s*DROP\s+INDEX\s+(\w+)\s*$", "DO $$$$BEGIN EXECUTE(SELECT 'DROP INDEX '||SCHEMANAME||'.'||INDEXNAME FROM PG_INDEXES WHERE INDEXNAME=LOWER('$1'));END$$$$",	// sql_l drop_index: DB2 finds the unqualified name in its schema
			@"(?<=\bSET\s*\([^()]*)\b\w+\.(?=[^()]*\)\s*=\s*\(\s*SELECT\b)", "" };	// section_l UPDATE{}, REPLACE_*: UPDATE t O SET(O.c,..)=(SELECT ..), PostgreSQL's SET list takes no table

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

		public int CommandTimeout { set { Command_n.CommandTimeout = value; } }
		public string CommandText
		{
			set
			{
				if( null != Connection_n )
					Connection_n.reader_close_v();	// Npgsql refuses a new text while the reader is open
				Command_n.CommandText = sql_s( value );
			}
		}
		public DB2Connection Connection { set { Connection_n = value; Command_n.Connection = value.Connection_n; } }
		public DB2Transaction Transaction { set { Command_n.Transaction = value.Transaction_n; } }
		public DB2DataReader ExecuteReader()
		{
			try { return new DB2DataReader( Connection_n.DataReader_n = Command_n.ExecuteReader() ); }
			catch( NpgsqlException e_ti ) { throw new DB2Exception( e_ti ); }
		}
	}

	public class DB2DataReader
	{
		NpgsqlDataReader DataReader_n;

		internal DB2DataReader( NpgsqlDataReader DataReader_ni ) { DataReader_n = DataReader_ni; }
		public int FieldCount { get { return DataReader_n.FieldCount; } }
		public int RecordsAffected { get { return DataReader_n.RecordsAffected; } }
		public string GetName( int i ) { return DataReader_n.GetName( i ).ToUpper(); }	// DB2 folds names to upper case
		public bool Read()
		{
			try { return DataReader_n.Read(); } catch( NpgsqlException e_ti ) { throw new DB2Exception( e_ti ); }
		}
		public bool NextResult()
		{
			try { return DataReader_n.NextResult(); } catch( NpgsqlException e_ti ) { throw new DB2Exception( e_ti ); }
		}
		public void Close() { DataReader_n.Close(); }
		public bool IsClosed { get { return DataReader_n.IsClosed; } }
		public bool IsDBNull( int i ) { return DataReader_n.IsDBNull( i ); }
		public string GetDataTypeName( int i )
		{
			string type_s = DataReader_n.GetDataTypeName( i );
			return "date" == type_s ? "DATE" : type_s.StartsWith( "timestamp" ) ? "TIMESTAMP" : type_s;
		}
		public DateTime GetDateTime( int i ) { return DataReader_n.GetDateTime( i ); }
		public object GetValue( int i ) { return DataReader_n.GetValue( i ); }
	}

	public class DB2Transaction
	{
		internal NpgsqlTransaction Transaction_n;

		internal DB2Transaction( NpgsqlTransaction Transaction_ni ) { Transaction_n = Transaction_ni; }
		public void Commit()
		{
			try { Transaction_n.Commit(); } catch( NpgsqlException e_ti ) { throw new DB2Exception( e_ti ); }
		}
		public void Rollback()
		{
			try { Transaction_n.Rollback(); } catch( NpgsqlException e_ti ) { throw new DB2Exception( e_ti ); }
		}
	}

	public class DB2Error
	{
		public int NativeError;
	}

	public class DB2Exception : Exception
	{
		public List<DB2Error> Errors = new List<DB2Error>();

		internal DB2Exception( NpgsqlException e_ni ) : base( e_ni.Message, e_ni )
		{
			Errors.Add( new DB2Error { NativeError = code( e_ni as PostgresException ) } );
		}
		static int code( PostgresException e_ni )
		{
			switch( null == e_ni ? null : e_ni.SqlState )
			{
				case null: return -30081;
				case "23505": return -803;
				case "42P01": case "42704": return -204;
				case "42P07": return -601;
				default: return -438;
			}
		}
	}
}
