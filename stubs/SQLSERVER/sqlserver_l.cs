// Stand-in for Microsoft SQL Server, which cannot be had here: a small server that speaks the part of
// the TDS 7.4 protocol that Mono's System.Data.SqlClient uses as 002 sql_m_l.cs calls it (driver M),
// and hands every batch on to PostgreSQL through Npgsql.
// Start: mono bin/SQLSERVER.exe (runs until killed). It listens on TCP 1433 of this machine (IPv4 and
// IPv6), the port SqlConnection takes for Data Source=<server>.
// Protocol: PRELOGIN (answers that it does no encryption), LOGIN7 (user and password), SQL batches,
// the transaction requests of SqlTransaction (begin, commit, rollback), attention, and the reset of a
// pooled connection. Rows come back as COLMETADATA/ROW/DONE: integers as INTN, timestamps as DATETIME
// and dates as DATE (the dbtype_sx of sql_m_l), everything else as NVARCHAR text; column names in
// upper case. The affected-row count comes in DONE.
// Login: database i_<sys> from the login I_<SYS>_<REAL|TEST>_..., user in lower case, its password
// (as the Oracle and DB2 stand-ins do), PostgreSQL on localhost:5432.
// Errors: PostgreSQL's come back as ERROR tokens with the SQL Server numbers that sql_m_l.sql_error
// maps: 23505 -> 2627 (DUPLICATE_KEY), 42P07/42710 -> 2714 (EXIST), 42P01/42704 -> 3701 on a DROP
// (NOT_EXIST) and 208 (invalid object name) otherwise; others -> 50000; a refused login -> 18456.
// SQL: sql_s translates only what db_l.cs (its M branch), sql_l.cs, section_l.cs and time_l.cs write
// for SQL Server; what a user writes in a script is passed on as it is.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;

class sqlserver_l
{
	static readonly byte[]	COLLATION_A = { 0x09, 0x04, 0xD0, 0x00, 0x34 };	// SQL_Latin1_General_CP1_CI_AS
	static readonly DateTime	DATE1900_N = new DateTime( 1900, 1, 1 );
	static long	transaction_l = 0;

	NetworkStream	Stream_n;
	MemoryStream	out_n = new MemoryStream();
	BinaryWriter	Writer_n;
	NpgsqlConnection	Connection_n;
	NpgsqlTransaction	Transaction_n;
	long	transaction_id_l;
	char[]	kind_ca;
	int[]	size_ia;
	int	packet_size_i = 4096;

	static void Main( string[] args_sx )
	{
		TcpListener Listener_n = new TcpListener( IPAddress.IPv6Any, 1433 );
		Listener_n.Server.DualMode = true;
		Listener_n.Start();
		Console.WriteLine( "Start 1433" );
		while( true )
		{
			sqlserver_l server_n = new sqlserver_l();
			server_n.Stream_n = Listener_n.AcceptTcpClient().GetStream();
			new Thread( server_n.run_v ) { IsBackground = true }.Start();
		}
	}

	void run_v()
	{
		byte[] in_a;
		int type_i, status_i;
		Writer_n = new BinaryWriter( out_n, Encoding.Unicode );
		try
		{
			while( null != ( in_a = read_a( out type_i, out status_i ) ) )
			{
				if( 0 != ( status_i & 0x08 ) && null != Connection_n )
				{
					// a pooled connection used again: what the last user left is undone
					if( null != Transaction_n )
						Transaction_n.Rollback();
					Transaction_n = null;
					new NpgsqlCommand( "RESET ALL", Connection_n ).ExecuteNonQuery();
				}
				switch( type_i )
				{
				case 0x12:	// PRELOGIN: VERSION 11.0, ENCRYPTION not supported, INSTOPT 0, MARS off
					Writer_n.Write( new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
						11, 0, 0, 0, 0, 0, 2, 0, 0 } );
					break;
				case 0x10:
					login_v( in_a );
					break;
				case 0x01:	// SQL batch: ALL_HEADERS, then the text
					execute_v( Encoding.Unicode.GetString( in_a, BitConverter.ToInt32( in_a, 0 ), in_a.Length - BitConverter.ToInt32( in_a, 0 ) ) );
					break;
				case 0x0E:
					transaction_v( BitConverter.ToUInt16( in_a, BitConverter.ToInt32( in_a, 0 ) ) );
					break;
				case 0x06:	// attention: the answer was sent whole already
					done_v( 0x20, 0, 0 );
					break;
				}
				send_v();
			}
		}
		catch( Exception )	// the client went, or PostgreSQL ended the session: the connection ends
		{
		}
		finally
		{
			Stream_n.Close();
			if( null != Connection_n )
				Connection_n.Close();
		}
	}

	// one message: the packets up to the one marked last (status 0x01)
	byte[] read_a( out int type_i, out int status_i )
	{
		MemoryStream in_n = new MemoryStream();
		byte[] head_a = new byte[8];
		type_i = status_i = 0;
		do
		{
			if( !fill_b( head_a ) )
				return null;
			type_i = head_a[0];
			status_i |= head_a[1];
			byte[] data_a = new byte[( head_a[2] << 8 | head_a[3] ) - 8];
			if( !fill_b( data_a ) )
				return null;
			in_n.Write( data_a, 0, data_a.Length );
		}
		while( 0 == ( head_a[1] & 0x01 ) );
		return in_n.ToArray();
	}

	bool fill_b( byte[] a )
	{
		int n;
		for( int i = 0; a.Length > i; i += n )
		{
			if( 0 == ( n = Stream_n.Read( a, i, a.Length - i ) ) )
				return false;
		}
		return true;
	}

	// the tokens written so far, as tabular-result packets (type 0x04) of the agreed size
	void send_v()
	{
		byte[] a = out_n.ToArray();
		int i = 0, n;
		do
		{
			n = Math.Min( packet_size_i - 8, a.Length - i );
			Stream_n.Write( new byte[] { 4, (byte)( a.Length == i + n ? 1 : 0 ), (byte)( ( n + 8 ) >> 8 ), (byte)( n + 8 ), 0, 0, 1, 0 }, 0, 8 );
			Stream_n.Write( a, i, n );
			i += n;
		}
		while( a.Length > i );
		out_n.SetLength( 0 );
	}

	void login_v( byte[] a )
	{
		string user_s = text_s( a, 40 ), database_s = text_s( a, 68 );
		byte[] password_a = new byte[2 * BitConverter.ToUInt16( a, 46 )];
		for( int i = 0; password_a.Length > i; i++ )
		{
			int b = a[BitConverter.ToUInt16( a, 44 ) + i] ^ 0xA5;	// the client swaps the halves of each byte and XORs 0xA5
			password_a[i] = (byte)( ( b << 4 | b >> 4 ) & 0xFF );
		}
		packet_size_i = BitConverter.ToInt32( a, 8 );
		Match sys_n = Regex.Match( user_s, "^I_(.+)_(REAL|TEST)_", RegexOptions.IgnoreCase );
		var pg_n = new NpgsqlConnectionStringBuilder();
		pg_n.Host = "localhost";
		pg_n.Database = sys_n.Success ? "i_" + sys_n.Groups[1].Value.ToLower() : "" != database_s ? database_s : "postgres";
		pg_n.Username = user_s.ToLower();
		pg_n.Password = Encoding.Unicode.GetString( password_a );
		pg_n.Pooling = false;	// one session a connection: SqlClient keeps the pool
		Connection_n = new NpgsqlConnection( pg_n.ConnectionString );
		try
		{
			Connection_n.Open();
		}
		catch( Exception e_ti )
		{
			error_v( 18456, 14, "Login failed for user '" + user_s + "'. " + e_ti.Message );
			done_v( 2, 0, 0 );
			Connection_n = null;
			return;
		}
		env_v( 1, pg_n.Database, "master" );
		Writer_n.Write( new byte[] { 0xE3, 8, 0, 7, 5 } );	// ENVCHANGE collation
		Writer_n.Write( COLLATION_A );
		Writer_n.Write( (byte)0 );
		Writer_n.Write( (byte)0xAD );	// LOGINACK: T-SQL, TDS 7.4, program name, version 11.0
		Writer_n.Write( (short)( 10 + 2 * "Microsoft SQL Server".Length + 1 ) );
		Writer_n.Write( new byte[] { 1, 0x74, 0, 0, 4 } );
		b_varchar_v( "Microsoft SQL Server" );
		Writer_n.Write( new byte[] { 11, 0, 0, 0 } );
		env_v( 4, packet_size_i.ToString(), "4096" );
		done_v( 0, 0, 0 );
	}

	static string text_s( byte[] a, int i )
	{
		return Encoding.Unicode.GetString( a, BitConverter.ToUInt16( a, i ), 2 * BitConverter.ToUInt16( a, i + 2 ) );
	}

	// TM_BEGIN_XACT 5, TM_COMMIT_XACT 7, TM_ROLLBACK_XACT 8, answered by ENVCHANGE 8, 9, 10
	void transaction_v( int request_i )
	{
		try
		{
			if( 5 == request_i )
			{
				Transaction_n = Connection_n.BeginTransaction();
				transaction_id_l = Interlocked.Increment( ref transaction_l );
				Writer_n.Write( new byte[] { 0xE3, 11, 0, 8, 8 } );
				Writer_n.Write( transaction_id_l );
				Writer_n.Write( (byte)0 );
			}
			else if( null != Transaction_n )
			{
				if( 7 == request_i )
					Transaction_n.Commit();
				else
					Transaction_n.Rollback();
				Transaction_n = null;
				Writer_n.Write( new byte[] { 0xE3, 11, 0, (byte)( 7 == request_i ? 9 : 10 ), 0, 8 } );
				Writer_n.Write( transaction_id_l );
			}
			done_v( 0, 0, 0 );
		}
		catch( NpgsqlException e_ti )
		{
			if( 5 != request_i )	// a commit that fails has ended the transaction, as a rollback does
			{
				Transaction_n = null;
				Writer_n.Write( new byte[] { 0xE3, 11, 0, 10, 0, 8 } );
				Writer_n.Write( transaction_id_l );
			}
			pg_error_v( e_ti, string.Empty );
		}
	}

	void execute_v( string sql_si )
	{
		try
		{
			using( NpgsqlCommand Command_n = new NpgsqlCommand( sql_s( sql_si ), Connection_n, Transaction_n ) )
			{
				Command_n.CommandTimeout = 0;	// the client keeps its own time limit
				using( NpgsqlDataReader Reader_n = Command_n.ExecuteReader() )
				{
					do
					{
						if( 0 < Reader_n.FieldCount )
						{
							long row_l = 0;
							metadata_v( Reader_n );
							for( ; Reader_n.Read(); row_l++ )
								row_v( Reader_n );
							done_v( 0x11, 0xC1, row_l );	// MORE, COUNT, SELECT
						}
					}
					while( Reader_n.NextResult() );
					Reader_n.Close();
					if( 0 <= Reader_n.RecordsAffected )
						done_v( 0x10, 0xC3, Reader_n.RecordsAffected );	// COUNT of an INSERT/UPDATE/DELETE
					else
						done_v( 0, 0, 0 );
				}
			}
		}
		catch( NpgsqlException e_ti )
		{
			pg_error_v( e_ti, sql_si );
		}
	}

	void pg_error_v( NpgsqlException e_ti, string sql_si )
	{
		int number_i = 50000;
		switch( e_ti is PostgresException ? ( (PostgresException)e_ti ).SqlState : string.Empty )
		{
		case "23505":
			number_i = 2627;
			break;
		case "42P07":
		case "42710":
			number_i = 2714;
			break;
		case "42P01":
		case "42704":
			number_i = sql_si.TrimStart().ToUpper().StartsWith( "DROP" ) ? 3701 : 208;
			break;
		}
		error_v( number_i, 16, e_ti.Message );
		done_v( 2, 0, 0 );
	}

	// the columns of a result, each of a kind kept in kind_ca for its rows: 'I' INTN of size_ia bytes, 'T' DATETIME, 'D' DATE,
	// 'N' NVARCHAR(MAX)
	void metadata_v( NpgsqlDataReader Reader_ni )
	{
		kind_ca = new char[Reader_ni.FieldCount];
		size_ia = new int[Reader_ni.FieldCount];
		Writer_n.Write( (byte)0x81 );
		Writer_n.Write( (short)Reader_ni.FieldCount );
		for( int i = 0; Reader_ni.FieldCount > i; i++ )
		{
			Type Type_n = Reader_ni.GetFieldType( i );
			kind_ca[i] = typeof( short ) == Type_n || typeof( int ) == Type_n || typeof( long ) == Type_n ? 'I'
				: typeof( DateTime ) != Type_n ? 'N' : "date" == Reader_ni.GetDataTypeName( i ) ? 'D' : 'T';
			Writer_n.Write( 0 );	// user type
			Writer_n.Write( (short)1 );	// nullable
			switch( kind_ca[i] )
			{
			case 'I':
				size_ia[i] = Marshal.SizeOf( Type_n );
				Writer_n.Write( new byte[] { 0x26, (byte)size_ia[i] } );
				break;
			case 'T':
				Writer_n.Write( new byte[] { 0x6F, 8 } );
				break;
			case 'D':
				Writer_n.Write( (byte)0x28 );
				break;
			default:
				Writer_n.Write( new byte[] { 0xE7, 0xFF, 0xFF } );
				Writer_n.Write( COLLATION_A );
				break;
			}
			b_varchar_v( Reader_ni.GetName( i ).ToUpper() );	// the code writes its names in upper case
		}
	}

	void row_v( NpgsqlDataReader Reader_ni )
	{
		Writer_n.Write( (byte)0xD1 );
		for( int i = 0; Reader_ni.FieldCount > i; i++ )
		{
			char c = kind_ca[i];
			if( Reader_ni.IsDBNull( i ) )
			{
				if( 'N' == c )
					Writer_n.Write( -1L );
				else
					Writer_n.Write( (byte)0 );
			}
			else if( 'I' == c )
			{
				byte[] a = BitConverter.GetBytes( Convert.ToInt64( Reader_ni.GetValue( i ) ) );
				Writer_n.Write( (byte)size_ia[i] );
				Writer_n.Write( a, 0, size_ia[i] );
			}
			else if( 'T' == c )
			{
				// days since 1900-01-01 and three-hundredths of a second since midnight
				DateTime DateTime_n = Reader_ni.GetDateTime( i );
				Writer_n.Write( (byte)8 );
				Writer_n.Write( ( DateTime_n.Date - DATE1900_N ).Days );
				Writer_n.Write( (int)Math.Min( Math.Round( DateTime_n.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond ), 300 * 86400 - 1 ) );
			}
			else if( 'D' == c )
			{
				int day_i = ( Reader_ni.GetDateTime( i ) - DateTime.MinValue ).Days;
				Writer_n.Write( new byte[] { 3, (byte)day_i, (byte)( day_i >> 8 ), (byte)( day_i >> 16 ) } );
			}
			else
			{
				// NVARCHAR(MAX): total length, one chunk, end
				byte[] a = Encoding.Unicode.GetBytes( Convert.ToString( Reader_ni.GetValue( i ), CultureInfo.InvariantCulture ) );
				Writer_n.Write( (long)a.Length );
				if( 0 < a.Length )
				{
					Writer_n.Write( a.Length );
					Writer_n.Write( a );
				}
				Writer_n.Write( 0 );
			}
		}
	}

	void done_v( int status_i, int command_i, long count_l )
	{
		Writer_n.Write( (byte)0xFD );
		Writer_n.Write( (short)status_i );
		Writer_n.Write( (short)command_i );
		Writer_n.Write( count_l );
	}

	void error_v( int number_i, int class_i, string message_s )
	{
		Writer_n.Write( (byte)0xAA );
		Writer_n.Write( (short)( 14 + 2 * ( message_s.Length + Environment.MachineName.Length ) ) );
		Writer_n.Write( number_i );
		Writer_n.Write( (byte)1 );	// state
		Writer_n.Write( (byte)class_i );
		Writer_n.Write( (short)message_s.Length );
		Writer_n.Write( Encoding.Unicode.GetBytes( message_s ) );
		b_varchar_v( Environment.MachineName );
		b_varchar_v( string.Empty );	// procedure
		Writer_n.Write( 1 );	// line
	}

	void env_v( int type_i, string new_s, string old_s )
	{
		Writer_n.Write( (byte)0xE3 );
		Writer_n.Write( (short)( 3 + 2 * ( new_s.Length + old_s.Length ) ) );
		Writer_n.Write( (byte)type_i );
		b_varchar_v( new_s );
		b_varchar_v( old_s );
	}

	void b_varchar_v( string s_si )
	{
		Writer_n.Write( (byte)s_si.Length );
		Writer_n.Write( Encoding.Unicode.GetBytes( s_si ) );
	}

	// pattern replaced outside the SQL's '...' literals only
	static string replace_s( string sql_si, string pattern_si, string replace_si )
	{
		return Regex.Replace( sql_si, "'(?:[^']|'')*'|" + pattern_si, m_ni => '\'' == m_ni.Value[0] ? m_ni.Value : m_ni.Result( replace_si ), RegexOptions.IgnoreCase );
	}

	// SQL Server's forms of what the code writes for M, as PostgreSQL takes them
	static string sql_s( string sql_si )
	{
		string s = sql_si.Trim();
		Match Match_n = Regex.Match( s, @"^USE\s+(\w+)$", RegexOptions.IgnoreCase );
		if( Match_n.Success )	// sql_l use_on/use_off: the database of the following names -> their schema
			return "SET search_path TO " + Match_n.Groups[1].Value;
		s = replace_s( s, @"\.DBO\.", "." );	// db_l: <DB>.DBO.<table> -> the schema <DB> of I7/schema.sql
		s = replace_s( s, @"\bDBO\.", "" );	// grant_v after USE: DBO.<table>
		s = replace_s( s, @"\bVIEW DEFINITION,", "" );	// grant_add_s
		s = replace_s( s, @"\bCONVERT\(CHAR\((\d+)\),GETDATE\(\),112\)", "CAST(TO_CHAR(LOCALTIMESTAMP,'YYYYMMDD') AS CHAR($1))" );	// now8_s, sql_yyyymm_s
		s = replace_s( s, @"\bCONVERT\(CHAR\(23\),GETDATE\(\),121\)", "TO_CHAR(LOCALTIMESTAMP,'YYYY-MM-DD HH24:MI:SS.MS')" );	// now17_s
		s = replace_s( s, @"\bGETDATE\(\)", "LOCALTIMESTAMP" );	// now_date_s, now0_s
		s = replace_s( s, @"\bDATETIME\b", "TIMESTAMP(3)" );	// sql_datetime_s
		s = replace_s( s, @"\bNVARCHAR\b", "VARCHAR" );	// sql_nvarchar_s
		s = replace_s( s, @"\b(ZZZZ_MENU\d)\+", "$1||" );	// c_s between the menu columns (time_l.cs)
		s = Regex.Replace( s, @"^(DROP\s+INDEX\s+)\w+\.(\w+)$", "$1$2", RegexOptions.IgnoreCase );	// drop_index: <table>.<index>
		if( -1 != s.IndexOf( "(UPDLOCK)", StringComparison.OrdinalIgnoreCase ) )	// lock1_s: the row is locked as lock2_s does elsewhere
			s = replace_s( s, @"\(UPDLOCK\)", "" ) + " FOR UPDATE";
		// UPDATE{}, REPLACE_*: UPDATE O SET O.<column>=... FROM <table> O[,<table> I] WHERE ...
		Match_n = Regex.Match( s, @"^UPDATE\s+O\s+SET\s+(.*?)\s+FROM\s+([\w.]+)\s+O\b\s*(,?)(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline );
		if( Match_n.Success )
			s = "UPDATE " + Match_n.Groups[2].Value + " O SET " + Regex.Replace( Match_n.Groups[1].Value, @"(^|,)\s*O\.(\w+)\s*=", "$1$2=" )
				+ ( "," == Match_n.Groups[3].Value ? " FROM " : " " ) + Match_n.Groups[4].Value;
		return s;
	}
}
