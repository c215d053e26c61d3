using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;
using Xunit;

// I7MENU's three program kinds against this machine's PostgreSQL (database i_prg made by I7/schema.sql, dropped at the end):
// the three program kinds as jobs from just behind the licence check (start_n), the statement language in setup mode (setup_n)
public class ProgramDbTests : IClassFixture<ProgramDbTests.pg_fixture>
{
	const string	REAL_PW = "prgReal7", TEST_PW = "prgTest7", M = "I_PRG_REAL_MAST_ZZZZ.", PERSON = "PRG1";
	const string	ITEM = M + "ZZZZ_ITEM_TABLE", Z_COLUMNS = "Z_CANCEL CHAR(1) NOT NULL DEFAULT ' ',Z_CANCEL_PERSON CHAR(8),Z_CHANGE CHAR(17),"
		+ "Z_CHANGE_PERSON CHAR(8),Z_ADD CHAR(17),Z_ADD_PERSON CHAR(8),Z_LAST_COMPUTER VARCHAR(63),Z_LAST_JOB CHAR(10),";

	public class pg_fixture : IDisposable
	{
		public pg_fixture()
		{
			test_l.tree_s();
			Dispose();
			test_l.schema_v( "prg", REAL_PW, TEST_PW );
			// the roles of permission ABCD the code names: its link login and logins
			test_l.pg_v( "postgres", "CREATE ROLE i_prg_real_lnk_abcd;CREATE ROLE i_prg_real_dbo_abcd;CREATE ROLE i_prg_real_inp_abcd;"
				+ "CREATE ROLE i_prg_real_out_abcd" );
			// application tables with the 8 Z_ columns: items, orders that name an item (the reference check), a log without one
			test_l.pg_v( "i_prg", "SET ROLE i_prg_real_dbo_zzzz;"
				+ "CREATE TABLE " + ITEM + "(" + Z_COLUMNS + "ITEM_CODE VARCHAR(4) PRIMARY KEY,ITEM_NAME VARCHAR(20),ITEM_PRICE DECIMAL(7,0));"
				+ "CREATE TABLE " + M + "ZZZZ_ORDER_TABLE(" + Z_COLUMNS + "ORDER_NO INT PRIMARY KEY,ITEM_CODE VARCHAR(4));"
				+ "CREATE TABLE " + M + "ZZZZ_LOG_TABLE(" + Z_COLUMNS + "LOG_CODE VARCHAR(4),LOG_KIND CHAR(1),LOG_TEXT VARCHAR(40));"
				+ "GRANT SELECT,INSERT,UPDATE ON ALL TABLES IN SCHEMA i_prg_real_mast_zzzz TO i_prg_real_inp_zzzz;"
				+ "INSERT INTO " + ITEM + "(ITEM_CODE,ITEM_NAME,ITEM_PRICE) VALUES('A001','Apple',120),('A002','Apricot',300),('A003','Avocado',250),"
				+ "('B001','Banana',80),('I001','IRIS',10),('I002','IVY',20),('K001','KIWI',50),('R001','ROSE',1),('R002','RUE',2);"
				+ "INSERT INTO " + M + "ZZZZ_ORDER_TABLE(Z_CANCEL,ORDER_NO,ITEM_CODE) VALUES(' ',1,'R001'),('*',2,'R002')" );
			// the person of the tests (the menu's ZZZZ_ARG_PERSON and ZZZZ_ARG_PASS stand for the login)
			test_l.pg_v( "i_prg", "INSERT INTO " + M + "ZZZZ_I_SECURITY_TABLE(ZZZZ_PERSON,ZZZZ_PASSWORD,ZZZZ_SECURITY_MARK,ZZZZ_PERSON_NAME) VALUES('"
				+ PERSON + "','x','PERSON','Program tests')" );
		}

		public void Dispose()
		{
			test_l.pg_v( "postgres", "DROP DATABASE IF EXISTS i_prg WITH (FORCE)" );
			foreach( string s in new string[] { "real", "test" } )
			{
				test_l.pg_v( "postgres", "DROP ROLE IF EXISTS i_prg_" + s + "_dbo_zzzz,i_prg_" + s + "_inp_zzzz,i_prg_" + s + "_out_zzzz,i_prg_" + s + "_lnk_zzzz,i_prg_"
					+ s + "_lnk_abcd,i_prg_" + s + "_dbo_abcd,i_prg_" + s + "_inp_abcd,i_prg_" + s + "_out_abcd" );
			}
		}
	}

	// the rows of a query as the administrator sees them: columns split by ',', rows by '|'
	static string q_s( string sql_s )
	{
		using( NpgsqlConnection connection_n = new NpgsqlConnection( "Host=localhost;Username=postgres;Password=postgres;Database=i_prg" ) )
		{
			connection_n.Open();
			using( NpgsqlCommand command_n = new NpgsqlCommand( sql_s, connection_n ) )
			using( NpgsqlDataReader reader_n = command_n.ExecuteReader() )
			{
				ArrayList row_a = new ArrayList();
				while( reader_n.Read() )
				{
					string[] s_sx = new string[reader_n.FieldCount];
					for( int i = 0; i < s_sx.Length; i++ ) s_sx[i] = reader_n.IsDBNull( i ) ? "" : reader_n.GetValue( i ).ToString().TrimEnd();
					row_a.Add( string.Join( ",", s_sx ) );
				}
				return string.Join( "|", (string[])row_a.ToArray( typeof( string ) ) );
			}
		}
	}

	// a job: its menu row (name, kind, security P), its text as ETC rows 'ZZZZ_'+job, and the right of the test person to run it
	static void job_v( string job_s, string kind_s, params string[] line_sx )
	{
		string sql_s = "INSERT INTO " + M + "ZZZZ_I_MENU_TABLE(ZZZZ_LANG,ZZZZ_MENU0,ZZZZ_MENU1,ZZZZ_MENU2,ZZZZ_MENU3,ZZZZ_MENU,ZZZZ_SECURITY,ZZZZ_KIND) VALUES('EN','"
			+ job_s.Substring( 0, 4 ) + "','" + job_s.Substring( 4, 2 ) + "','" + job_s.Substring( 6, 2 ) + "','" + job_s.Substring( 8, 2 ) + "','" + kind_s + " job','P','" + kind_s + "');"
			+ "INSERT INTO " + M + "ZZZZ_I_SECURITY_JOB_TABLE(ZZZZ_PERSON,ZZZZ_JOB) VALUES('" + PERSON + "','" + job_s + "');";
		for( int i = 0; i < line_sx.Length; i++ )
		{
			sql_s += "INSERT INTO " + M + "ZZZZ_ETC_TABLE(ZZZZ_KEY1,ZZZZ_KEY2,ZZZZ_ETC) VALUES('ZZZZ_" + job_s + "','" + ( i + 1 ).ToString( "00000" ) + "','" + line_sx[i].Replace( "'", "''" ) + "');";
		}
		test_l.pg_v( "i_prg", sql_s );
	}

	static string dir_s()
	{
		return Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), "prg_" + Guid.NewGuid().ToString( "N" ) ) ).FullName;
	}

	// a job run from just behind the licence check: I7MENU started in file mode on a placeholder text, then what option_b sets from a good
	// option file, the job and the person of the arguments, and on_load_v's lines after them
	static sc_l start_n( out z_l z, string job_s )
	{
		string dir = dir_s();
		File.WriteAllLines( Path.Combine( dir, "P.TXT" ), new string[] { "PROGRAM=NOT", "DATA=X{1}X" } );
		sc_l sc_n = test_l.start_n( out z, dir, "P.TXT", "ZZZZ_ABORT=NO" );
		z.program_list_n = new program_list_l( z );	// sc_l.cs:51, a program list of the job's own
		// z_l_sql.cs option_b: EN <server> PRG P SETUP1 - name REAL TEST ... (its licence field checked)
		z.lang_system_s = "EN";
		z.system_s = "PRG";
		z.setup_s = "SETUP1";
		z.system_name_s = "Program tests";
		z.password_real_s = password_l.pwddb_s( REAL_PW, "_PASSWORD_REAL", z, "IN" );
		z.password_test_s = password_l.pwddb_s( TEST_PW, "_PASSWORD_TEST", z, "IN" );
		z.set_db_soft_v( "P" );
		// sc_l.cs:212-262 argument 3, the job; 268-299 ZZZZ_ARG_PERSON and a ZZZZ_ARG_PASS token that matches
		z.menu0_s = job_s.Substring( 0, 4 );
		z.menu1_s = job_s.Substring( 4, 2 );
		z.menu2_s = job_s.Substring( 6, 2 );
		z.menu3_s = job_s.Substring( 8, 2 );
		z.job_s = job_s;
		( (data_l)z.security_a[z.program_n.PERSON] ).data_s = z.person_s = PERSON;
		z.person_name_s = "Program tests";
		z.person_security_s = "PERSON";
		z.pass_date_s = z.datetime_s( DateTime.Now, 0 ).Substring( 0, 8 );
		// sc_l.cs:340-354
		z.program_c = 'J';
		z.sw_exe = 9;
		Assert.True( sc_n.read_etc_b(), z.err_s );
		Assert.True( z.window_begin_b(), z.err_s );
		Assert.True( z.read_program_b(), z.err_s );
		sc_n.main_v( Keys.None, false, -1 );
		return sc_n;
	}

	// I7MENU in setup mode (`I7MENU EN 30/600 I_SERVER/SET_I.TXT`): a program of the given kind and items whose BEGIN takes the DB settings
	// with its own SET statements, opens OUT.TXT of its folder and runs the given statements
	static sc_l setup_n( out z_l z, out string out_s, string kind_s, string[] item_sx, params string[] line_sx )
	{
		string dir = dir_s();
		Directory.CreateDirectory( Path.Combine( dir, "I_SERVER" ) );
		out_s = Path.Combine( dir, "OUT.TXT" );
		ArrayList a = new ArrayList( new string[] { "* SET_I.TXT TALVONOR", "PROGRAM=" + kind_s } );
		a.AddRange( item_sx );
		a.AddRange( new string[] { "BEGIN", "=SET{_DB_SOFT='P'};SET{_SYSTEM='PRG'};SET{_PASSWORD_REAL='" + REAL_PW + "'};SET{_PASSWORD_TEST='" + TEST_PW + "'};",
			"=WRITE1_OPEN{" + out_s + "}{}{UTF-8,U};" } );
		foreach( string s in line_sx ) a.Add( "=" + s );
		a.Add( "=WRITE1_CLOSE{};" );
		File.WriteAllLines( Path.Combine( dir, "I_SERVER", "SET_I.TXT" ), (string[])a.ToArray( typeof( string ) ) );
		return test_l.start_n( out z, dir, "EN", "30/600", "I_SERVER/SET_I.TXT", "ZZZZ_ABORT=NO" );
	}

	static string setup_s( params string[] line_sx )
	{
		z_l z;
		string out_s;
		setup_n( out z, out out_s, "NOT", new string[0], line_sx );
		no_abort_v( z );
		return File.ReadAllText( out_s ).TrimStart( '\uFEFF' ).Replace( "\t", "," );
	}

	// no error stopped the program (ZZZZ_ABORT=NO would have written it to the abort file)
	static void no_abort_v( z_l z )
	{
		Assert.True( z.SW_OFF == z.sw_err, z.err_s + " " + z.err2_s );
	}

	// typing; a field typed full ends by itself (not one marked '/', the last of the input fields, nor JUDGE), a shorter one takes Enter
	static void type_v( sc_l sc_n, z_l z, string s_si )
	{
		data_l now_n = (data_l)z.program_n.now_a[z.program_n.now_cnt];
		bool enter_b = ( s_si.Length < now_n.length0 || '/' == now_n.mark2_c || "JUDGE" == z.program_n.now_kind_s );
		test_l.type_v( sc_n, s_si );
		if( enter_b )
		{
			test_l.key_v( sc_n, Keys.Return );
		}
	}

	static void clear_v( sc_l sc_n, z_l z )
	{
		for( int i = ( (data_l)z.program_n.now_a[z.program_n.now_cnt] ).length0; 0 < i; i-- ) test_l.key_v( sc_n, Keys.Back );
	}

	static string now_s( z_l z )
	{
		return z.program_n.now_kind_s + ":" + ( (data_l)z.program_n.now_a[z.program_n.now_cnt] ).name_s.Trim();
	}

	// the list part of the screen: the painted texts of lines from_i to to_i, a line's texts joined by '|'
	static string lines_s( z_l z, int from_i, int to_i )
	{
		SortedList line_a = new SortedList();
		foreach( paint_l paint_n in z.program_n.paint_list_n.paint_a )
		{
			if( from_i <= paint_n.y && to_i >= paint_n.y && string.Empty != paint_n.data_s.Trim() )
			{
				line_a[paint_n.y * 1000 + paint_n.x] = paint_n.data_s.Trim();
			}
		}
		string s = string.Empty;
		int line_i = -1;
		foreach( DictionaryEntry e in line_a )
		{
			s += ( -1 == line_i ? "" : (int)e.Key / 1000 == line_i ? "|" : "\n" ) + e.Value;
			line_i = (int)e.Key / 1000;
		}
		return s;
	}

	const string	SQL_S = "SQL=?_SELECT1??_SELECT2??_SELECT3? ?_FROM1??_WHERE1??_WHERE_AND? A.Z_CANCEL=' ' ?_ORDER1?";

	[Fact]
	public void output_program_lists_its_search_in_pages()
	{
		job_v( "PRGA010101", "OUTPUT", "PROGRAM=OUTPUT,&A," + ITEM, "LINE=2",
			"SET={L}SA.ITEM_CODE{4}Code", "SET={>=}SA.ITEM_PRICE{7,0,+}Price from",
			"DATA={K}ITEM_CODE{4}Code", "DATA=ITEM_NAME{20}Name", "DATA=ITEM_PRICE{7,0,+}Price", SQL_S.Replace( "?_WHERE1?", "?_WHERE1??_WHERE2?" ) );
		z_l z;
		sc_l sc_n = start_n( out z, "PRGA010101" );
		Assert.Equal( "SET:SA.ITEM_CODE", now_s( z ) );
		type_v( sc_n, z, "A" );
		type_v( sc_n, z, "" );
		Assert.Equal( "SELECT ITEM_CODE,ITEM_NAME,ITEM_PRICE FROM " + ITEM + " A WHERE(A.ITEM_CODE LIKE 'A%')AND A.Z_CANCEL=' ' ORDER BY 1" + Environment.NewLine, z.sql_s );
		Assert.Equal( "Code|Name|Price\nA001|Apple|120\nA002|Apricot|300", lines_s( z, 6, 8 ) );
		Assert.Equal( "{PAGE 1(1)/2 1/3}", lines_s( z, 3, 3 ).Substring( 0, 17 ) );
		test_l.key_v( sc_n, Keys.Down );
		Assert.Equal( "A003|Avocado|250", lines_s( z, 7, 8 ) );
		Assert.Equal( "{PAGE 2(1)/2 3/3}", lines_s( z, 3, 3 ).Substring( 0, 17 ) );
		// a second search: the code kept (Tab to the next field; Enter in any field runs the search), a price from 260
		test_l.key_v( sc_n, Keys.Tab );
		type_v( sc_n, z, "260" );
		Assert.Contains( "WHERE(A.ITEM_CODE LIKE 'A%') AND  (A.ITEM_PRICE>=260)AND A.Z_CANCEL=' '", z.sql_s );
		Assert.Equal( "A002|Apricot|300", lines_s( z, 7, 8 ) );
		no_abort_v( z );
	}

	[Fact]
	public void input_program_adds_changes_and_cancels_rows_of_its_list()
	{
		job_v( "PRGA010201", "INPUT", "PROGRAM=INPUT,&A," + ITEM, "LINE=4", "SET={L}SA.ITEM_CODE{4}Code",
			"DATA={K}ITEM_CODE{4}Code", "DATA=ITEM_NAME{20}Name", "DATA=ITEM_PRICE{7,0,+}Price", SQL_S );
		z_l z;
		sc_l sc_n = start_n( out z, "PRGA010201" );
		type_v( sc_n, z, "I" );
		Assert.Equal( "IRIS|10", lines_s( z, 7, 7 ).Substring( 5 ) );
		test_l.key_v( sc_n, Keys.Left );
		Assert.Equal( "START:_START", now_s( z ) );
		// add on the first empty row
		test_l.key_v( sc_n, Keys.Down );
		test_l.key_v( sc_n, Keys.Down );
		type_v( sc_n, z, "2" );
		Assert.Equal( "DATA:ITEM_CODE", now_s( z ) );
		type_v( sc_n, z, "I003" );
		type_v( sc_n, z, "IXIA" );
		type_v( sc_n, z, "30" );
		Assert.Equal( "START:_START", now_s( z ) );
		// change the name of the second row, cancel the first
		test_l.key_v( sc_n, Keys.Up );
		type_v( sc_n, z, "3" );
		Assert.Equal( "DATA:ITEM_NAME", now_s( z ) );
		clear_v( sc_n, z );
		type_v( sc_n, z, "IVY2" );
		type_v( sc_n, z, "" );
		test_l.key_v( sc_n, Keys.Up );
		type_v( sc_n, z, "1" );
		Assert.Equal( "JUDGE:JUDGE", now_s( z ) );
		type_v( sc_n, z, "1" );
		Assert.Equal( "START:_START", now_s( z ) );
		Assert.Equal( "Cancelled|1|I001|IRIS|10\nChanged|I002|IVY2|20\nAdded|I003|IXIA|30", lines_s( z, 7, 9 ) );
		Assert.Equal( "*,I001,IRIS,PRG1,,|,I002,IVY2,,PRG1,|,I003,IXIA,,,PRG1", q_s( "SELECT Z_CANCEL,ITEM_CODE,ITEM_NAME,Z_CANCEL_PERSON,Z_CHANGE_PERSON,Z_ADD_PERSON FROM " + ITEM
			+ " WHERE ITEM_CODE LIKE 'I%' ORDER BY 2" ) );
		Assert.Equal( "PRGA010201," + z.computer_s, q_s( "SELECT Z_LAST_JOB,Z_LAST_COMPUTER FROM " + ITEM + " WHERE ITEM_CODE='I003'" ) );
		no_abort_v( z );
	}

	static string[] not_sx( string control_s )
	{
		return new string[] { "PROGRAM=NOT,&A," + ITEM, "CONTROL=ERROR" + control_s,
			"DATA={K}ITEM_CODE{4}Code",
			"=IF{_START<>'2'}SQL_SET{ITEM_NAME,ITEM_PRICE}{SELECT ITEM_NAME,ITEM_PRICE FROM " + ITEM + " WHERE ITEM_CODE='?ITEM_CODE?' AND Z_CANCEL=' '};",
			"DATA=ITEM_NAME{20}Name", "DATA=ITEM_PRICE{7,0,+}Price",
			"STOP_BEFORE", "=IF{ITEM_PRICE>900}ERROR{too dear};",
			"STOP_AFTER", "=SQL{INSERT INTO " + M + "ZZZZ_LOG_TABLE(Z_CANCEL,LOG_CODE,LOG_KIND,LOG_TEXT) VALUES(' ','?ITEM_CODE?','?_START?','?ITEM_NAME?')};" };
	}

	[Fact]
	public void not_program_judges_add_change_and_cancel_in_a_transaction()
	{
		job_v( "PRGA010301", "NOT", not_sx( "" ) );
		job_v( "PRGA010302", "NOT", not_sx( ",2" ) );
		job_v( "PRGA010303", "NOT", not_sx( ",2,3" ) );
		z_l z;
		sc_l sc_n = start_n( out z, "PRGA010301" );
		type_v( sc_n, z, "N001" );
		type_v( sc_n, z, "NUT" );
		type_v( sc_n, z, "40" );
		Assert.Equal( "JUDGE:JUDGE", now_s( z ) );
		Assert.Equal( "2,Add", ( (data_l)z.program_n.now_a[z.program_n.now_cnt] ).check2_s );
		type_v( sc_n, z, "2" );
		Assert.Equal( "DATA:ITEM_CODE", now_s( z ) );
		Assert.Equal( "Added", lines_s( z, 2, 2 ) );
		// STOP_BEFORE refuses (ERROR{too dear}): the add is rolled back, the message is the one of a failed write
		sc_n = start_n( out z, "PRGA010301" );
		type_v( sc_n, z, "N002" );
		type_v( sc_n, z, "PEAR" );
		type_v( sc_n, z, "950" );
		type_v( sc_n, z, "2" );
		Assert.Equal( "SQL error", lines_s( z, 2, 2 ) );
		Assert.Equal( "DATA:ITEM_CODE", now_s( z ) );
		// change: the key's script reads the row (shown at once), JUDGE 3 writes it
		sc_n = start_n( out z, "PRGA010302" );
		type_v( sc_n, z, "N001" );
		Assert.Equal( "Code|N001\nName|NUT\nPrice|40", lines_s( z, 4, 6 ) );
		clear_v( sc_n, z );
		type_v( sc_n, z, "NUTS" );
		type_v( sc_n, z, "" );
		type_v( sc_n, z, "3" );
		Assert.Equal( "Changed", lines_s( z, 2, 2 ) );
		// cancel: JUDGE 1 marks the row
		sc_n = start_n( out z, "PRGA010303" );
		type_v( sc_n, z, "N001" );
		type_v( sc_n, z, "" );
		type_v( sc_n, z, "" );
		type_v( sc_n, z, "1" );
		Assert.Equal( "Cancelled", lines_s( z, 2, 2 ) );
		Assert.Equal( "*,N001,NUTS,40,PRG1", q_s( "SELECT Z_CANCEL,ITEM_CODE,ITEM_NAME,ITEM_PRICE,Z_CANCEL_PERSON FROM " + ITEM + " WHERE ITEM_CODE LIKE 'N%'" ) );
		// an add over the cancelled row revives it
		sc_n = start_n( out z, "PRGA010301" );
		type_v( sc_n, z, "N001" );
		clear_v( sc_n, z );
		type_v( sc_n, z, "NUT" );
		clear_v( sc_n, z );
		type_v( sc_n, z, "41" );
		type_v( sc_n, z, "2" );
		Assert.Equal( ",N001,NUT,41", q_s( "SELECT Z_CANCEL,ITEM_CODE,ITEM_NAME,ITEM_PRICE FROM " + ITEM + " WHERE ITEM_CODE LIKE 'N%'" ) );
		Assert.Equal( "N001,2,NUT|N001,3,NUTS|N001,1,NUTS|N001,2,NUT", q_s( "SELECT LOG_CODE,LOG_KIND,LOG_TEXT FROM " + M + "ZZZZ_LOG_TABLE WHERE LOG_CODE LIKE 'N%' ORDER BY CTID" ) );
		no_abort_v( z );
	}

	[Fact]
	public void program_chain_takes_the_parent_values_and_exits_up_and_down()
	{
		job_v( "PRGA010401", "OUTPUT", "PROGRAM=OUTPUT,&A," + ITEM, "CONTROL=0", "SET={L}SA.ITEM_CODE{4}Code",
			"DATA={K}ITEM_CODE{4}Code", "DATA=ITEM_NAME{20}Name", "SQL=?_SELECT1??_SELECT2? ?_FROM1??_WHERE1? ?_ORDER1?",
			"PROGRAM=NOT", "DATA={O}$ITEM_CODE{4}Code", "DATA={O}NOTE{20}Note", "DATA=ANSWER{4}Answer",
			"=IF{ANSWER='NEXT'}EXIT{+1};IF{ANSWER='BACK'}EXIT{-1};",
			"BEGIN", "=SET{NOTE='?$ITEM_NAME?'};",
			"PROGRAM=OUTPUT,&A," + ITEM, "SET={O}$ITEM_CODE{4}Code", "DATA=ITEM_NAME{20}Name", "DATA=ITEM_PRICE{7,0,+}Price", "SQL=?_SELECT1??_SELECT2? ?_FROM1??_WHERE1? ?_ORDER1?" );
		z_l z;
		sc_l sc_n = start_n( out z, "PRGA010401" );
		type_v( sc_n, z, "A" );
		test_l.key_v( sc_n, Keys.Left );
		test_l.key_v( sc_n, Keys.Down );
		type_v( sc_n, z, "0" );
		Assert.Equal( 2, z.program_list_n.a.Count );
		Assert.Equal( "Code|A002\nNote|Apricot\nAnswer", lines_s( z, 4, 6 ) );
		type_v( sc_n, z, "NEXT" );
		Assert.Equal( 3, z.program_list_n.a.Count );
		// the next level's search item takes the parent's value: searched and shown
		Assert.Equal( "Code*=|A002", lines_s( z, 4, 4 ) );
		Assert.Equal( "Name|Price\nApricot|300", lines_s( z, 6, 7 ) );
		test_l.key_v( sc_n, Keys.Escape );
		Assert.Equal( 2, z.program_list_n.a.Count );
		Assert.Equal( "DATA:ANSWER", now_s( z ) );
		clear_v( sc_n, z );
		type_v( sc_n, z, "BACK" );
		Assert.Equal( 1, z.program_list_n.a.Count );
		Assert.Equal( "OUTPUT", z.program_n.program_s );
		no_abort_v( z );
	}

	static string[] reference_sx( string control_s )
	{
		return new string[] { "PROGRAM=INPUT,&A," + ITEM, control_s, "SET={L}SA.ITEM_CODE{4}Code",
			"DATA={K}ITEM_CODE{4}Code", "DATA=ITEM_NAME{20}Name", "DATA=ITEM_PRICE{7,0,+}Price", SQL_S };
	}

	[Fact]
	public void reference_check_refuses_to_cancel_a_row_other_tables_use()
	{
		job_v( "PRGA010501", "INPUT", reference_sx( "CONTROL=1_TABLE" ) );
		z_l z;
		sc_l sc_n = start_n( out z, "PRGA010501" );
		type_v( sc_n, z, "R" );
		test_l.key_v( sc_n, Keys.Left );
		type_v( sc_n, z, "1" );
		Assert.Equal( "1_TABLE(ZZZZ_ORDER_TABLE) COUNT(1)", z.err_s );
		Assert.Equal( "START:_START", now_s( z ) );
		// R002's only order is cancelled
		test_l.key_v( sc_n, Keys.Down );
		type_v( sc_n, z, "1" );
		type_v( sc_n, z, "1" );
		Assert.Equal( ",R001|*,R002", q_s( "SELECT Z_CANCEL,ITEM_CODE FROM " + ITEM + " WHERE ITEM_CODE LIKE 'R%' ORDER BY 2" ) );
		no_abort_v( z );
	}

	[Fact]
	public void queries_cursors_and_output_rows_in_setup_mode()
	{
		Assert.Equal( "A001,Apple\nA002,Apricot\nA003,Avocado\nFIRST,A001\nCOUNT,2\nBanana,80\nA001,A002\nTEST,1\n", setup_s(
			"SQL{INSERT INTO " + ITEM + "(ITEM_CODE,ITEM_NAME,ITEM_PRICE) VALUES('L201','Lemon',60),('L202','Lime',70)};",
			"SQL1{SELECT ITEM_CODE,ITEM_NAME FROM " + ITEM + " WHERE ITEM_CODE LIKE 'A%' ORDER BY 1};",
			"LOOP:SQL1_NEXT{WCA,WCB}JUMP{DONE};",
			"WRITE1{WCA,WCB};BACK{LOOP};",
			"DONE:SQL1_FIRST{};SQL1_NEXT{WCA};WRITE1{'FIRST',WCA};",
			"SQL2{SELECT COUNT(*) FROM " + ITEM + " WHERE ITEM_CODE LIKE 'L2%'};SQL2_NEXT{W0};WRITE1{'COUNT',W0};",
			"SQL_SET{WCC,W1}{SELECT ITEM_NAME,ITEM_PRICE FROM " + ITEM + " WHERE ITEM_CODE='B001'};WRITE1{WCC,W1};",
			"SQL_REPEAT{WR}{SELECT ITEM_CODE FROM " + ITEM + " WHERE ITEM_CODE<'A003' ORDER BY 1};WRITE1{WR1,WR2};",
			"SQL_REAL_TEST{INSERT INTO ?_M?_ETC_TABLE(ZZZZ_KEY1,ZZZZ_KEY2,ZZZZ_ETC) VALUES('L2','?_REAL_TEST?','x')};",
			"DBO_SQL1{SELECT COUNT(*) FROM I_PRG_TEST_MAST_ZZZZ.ZZZZ_ETC_TABLE WHERE ZZZZ_KEY1='L2'};SQL1_NEXT{W0};WRITE1{'TEST',W0};" ) );
		Assert.Equal( "L2,REAL", q_s( "SELECT ZZZZ_KEY1,ZZZZ_KEY2 FROM " + M + "ZZZZ_ETC_TABLE WHERE ZZZZ_KEY1='L2'" ) );
		// OUTPUT: the rows of a list program from a script, shown when the search runs
		z_l z;
		string out_s;
		sc_l sc_n = setup_n( out z, out out_s, "OUTPUT", new string[] { "DATA=L_CODE{4}Code", "DATA=L_NAME{10}Name" },
			"SQL1{SELECT ITEM_CODE,ITEM_NAME FROM " + ITEM + " WHERE ITEM_CODE LIKE 'L2%' ORDER BY 1};",
			"LOOP:SQL1_NEXT{WCA,WCB}JUMP{DONE};OUTPUT{WCA,WCB};BACK{LOOP};DONE:NOP{};" );
		test_l.key_v( sc_n, Keys.Return );
		no_abort_v( z );
		Assert.Equal( "Code|Name\nL201|Lemon\nL202|Lime", lines_s( z, 5, 7 ) );
	}

	[Fact]
	public void tables_indexes_objects_and_grants_in_setup_mode()
	{
		string t = M + "ZZZZ_L3_TABLE", c = M + "ZZZZ_L3_COPY", a = M + "ABCD_L3_TABLE";
		Assert.Equal( "VIEW,one\nCOPY,X1,2\n", setup_s(
			"DBO_CREATE_TABLE{" + t + "}{L3_CODE,C,4}{L3_NAME,V,20,L3_PRICE,D,7,0,L3_QTY,I};",
			"DBO_CREATE_INDEX{" + t + "}{1}{L3_NAME}{};",
			"DBO_GRANT{" + t + "}{}{};",
			"SQL{INSERT INTO " + t + "(Z_CANCEL,L3_CODE,L3_NAME,L3_PRICE,L3_QTY) VALUES(' ','X1','one',5,2)};",
			"DBO_CREATE_OBJECT{" + M + "ZZZZ_L3_VIEW}{VIEW}{AS SELECT L3_CODE,L3_NAME FROM " + t + "};DBO_GRANT{" + M + "ZZZZ_L3_VIEW}{VIEW}{};",
			"SQL1{SELECT L3_NAME FROM " + M + "ZZZZ_L3_VIEW};SQL1_NEXT{WCA};WRITE1{'VIEW',WCA};",
			"DBO_COPY_TABLE{" + c + "}{" + t + "}{};DBO_GRANT{" + c + "}{}{};",
			"SQL1{SELECT L3_CODE,L3_QTY FROM " + c + "};SQL1_NEXT{WCA,W0};WRITE1{'COPY',WCA,W0};",
			"DBO_CREATE_TABLE2{" + a + "}{A_CODE,C,4}{};",
			"DBO_GRANT_PERMISSION{" + a + "}{}{ABCD}{};" ) );
		Assert.Equal( "l3_code,character,4|l3_name,character varying,20|l3_price,numeric,7|l3_qty,integer,", q_s( "SELECT COLUMN_NAME,DATA_TYPE,"
			+ "COALESCE(CHARACTER_MAXIMUM_LENGTH,NUMERIC_PRECISION::INT*(DATA_TYPE='numeric')::INT) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='zzzz_l3_table' AND COLUMN_NAME LIKE 'l3%' ORDER BY ORDINAL_POSITION" ).Replace( ",0|", ",|" ).Replace( "integer,0", "integer," ) );
		Assert.Equal( "zzzz_l3_table0|zzzz_l3_table1", q_s( "SELECT INDEXNAME FROM PG_INDEXES WHERE TABLENAME='zzzz_l3_table' ORDER BY 1" ) );
		Assert.Equal( "True,True,False,True", q_s( "SELECT HAS_TABLE_PRIVILEGE('i_prg_real_inp_zzzz','" + t + "','UPDATE'),HAS_TABLE_PRIVILEGE('i_prg_real_out_zzzz','"
			+ t + "','SELECT'),HAS_TABLE_PRIVILEGE('i_prg_real_out_zzzz','" + t + "','INSERT'),HAS_TABLE_PRIVILEGE('i_prg_real_inp_abcd','" + a + "','SELECT')" ) );
		Assert.Equal( "", setup_s( "DBO_REVOKE_PERMISSION{" + a + "}{}{ABCD}{};", "DBO_DROP_INDEX{" + t + "}{1};", "DBO_DROP_OBJECT{" + M + "ZZZZ_L3_VIEW}{VIEW};",
			"DBO_DROP_TABLE{" + c + "};", "IF_TABLE{" + c + "}WRITE1{'COPY STILL THERE'};" ) );
		Assert.Equal( "zzzz_l3_table0,False", q_s( "SELECT INDEXNAME,HAS_TABLE_PRIVILEGE('i_prg_real_inp_abcd','" + a + "','SELECT') FROM PG_INDEXES WHERE TABLENAME='zzzz_l3_table'" ) );
		Assert.Equal( "zzzz_l3_table", q_s( "SELECT STRING_AGG(TABLE_NAME,',') FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME LIKE 'zzzz_l3%'" ) );
	}

	[Fact]
	public void table_maintenance_in_setup_mode()
	{
		string s = M + "ZZZZ_L4_SRC", d = M + "ZZZZ_L4_DST", p2 = M + "ZZZZ_L4_P2";
		string csv_s = Path.Combine( Path.GetTempPath(), "l4_" + Guid.NewGuid().ToString( "N" ) + ".CSV" );
		File.WriteAllText( csv_s, "F1,file one,3\nF2,file two,4\n" );
		test_l.pg_v( "i_prg", "INSERT INTO " + M + "ZZZZ_I_DICTIONARY_TABLE(ZZZZ_LANG,ZZZZ_DATA_NAME,ZZZZ_DEFAULT_TYPE,ZZZZ_DEFAULT_LENGTH1,ZZZZ_TYPE1,ZZZZ_LENGTH1,ZZZZ_TITLE) "
			+ "VALUES('EN','L4_CODE','CHAR',4,' ',4,'L4 code')" );
		z_l z;
		string out_s;
		setup_n( out z, out out_s, "NOT", new string[] { "WORK=ITEM_CODE{4}", "WORK=ITEM_NAME{20}", "WORK=ITEM_PRICE{7,0,+}", "WORK=L4_CODE{4}", "WORK=L4_NAME{20}" },
			// PROGRAM modes 2 add, 3 change, 0 read, 1 cancel; INSERT; UPDATE from another table
			"SET{ITEM_CODE='L401'};SET{ITEM_NAME='Lime'};SET{ITEM_PRICE=70};PROGRAM{" + ITEM + "}{ITEM_CODE}{ITEM_NAME,ITEM_PRICE}{2};",
			"SET{ITEM_NAME='Lime2'};PROGRAM{" + ITEM + "}{ITEM_CODE}{ITEM_NAME,ITEM_PRICE}{3};",
			"SET{ITEM_NAME=''};PROGRAM{" + ITEM + "}{ITEM_CODE}{ITEM_NAME,ITEM_PRICE}{0};WRITE1{'P0',ITEM_NAME,ITEM_PRICE};",
			"PROGRAM{" + ITEM + "}{ITEM_CODE}{}{1};",
			"SET{ITEM_CODE='L402'};INSERT{" + ITEM + "}{ITEM_CODE,ITEM_NAME,ITEM_PRICE};",
			"UPDATE{" + ITEM + "}{ITEM_PRICE}{S.ITEM_PRICE+1}{" + ITEM + " S WHERE S.ITEM_CODE=O.ITEM_CODE AND O.ITEM_CODE='L402'};",
			// REPLACE_ALL: the destination becomes the source (changed, added, the rest cancelled)
			"DBO_CREATE_TABLE{" + s + "}{L4_CODE,C,4}{L4_NAME,V,20,L4_QTY,I};DBO_GRANT{" + s + "}{}{};",
			"DBO_CREATE_TABLE{" + d + "}{L4_CODE,C,4}{L4_NAME,V,20,L4_QTY,I};DBO_GRANT{" + d + "}{}{};",
			"SQL{INSERT INTO " + s + " SELECT ?_Z_INSERT_VALUE?,'S1','src one',1 UNION ALL SELECT ?_Z_INSERT_VALUE?,'S2','src two',2};",
			"SQL{INSERT INTO " + d + " SELECT ?_Z_INSERT_VALUE?,'S1','old one',9 UNION ALL SELECT ?_Z_INSERT_VALUE?,'D9','gone',0};",
			"REPLACE_ALL{" + d + "}{" + s + "}{L4_CODE}{L4_NAME,L4_QTY}{}{};",
			// REPLACE_PART: rows cancelled in the source are cancelled in the destination, the others kept
			"SQL{UPDATE " + s + " SET Z_CANCEL='*' WHERE L4_CODE='S2'};REPLACE_PART{" + d + "}{" + s + "}{L4_CODE}{L4_NAME,L4_QTY}{}{};",
			"INSERT_FILE{" + s + "}{L4_CODE,L4_NAME,L4_QTY}{" + csv_s + "}{UTF-8};",
			// PROGRAM2 on a table without the Z_ columns (its delete needs the DBO login)
			"DBO_CREATE_TABLE2{" + p2 + "}{L4_CODE,C,4}{L4_NAME,V,20};DBO_GRANT{" + p2 + "}{}{};",
			"SET{L4_CODE='P1'};SET{L4_NAME='two'};PROGRAM2{" + p2 + "}{L4_CODE}{L4_NAME}{2};SET{L4_CODE='P2'};PROGRAM2{" + p2 + "}{L4_CODE}{L4_NAME}{2};",
			"SET{L4_NAME='two b'};PROGRAM2{" + p2 + "}{L4_CODE}{L4_NAME}{3};DBO_PROGRAM2{" + p2 + "}{L4_CODE}{}{1};",
			// the names SET_TABLE, SET_DICTIONARY and LINK_SET make
			"SET_TABLE{&A}{" + ITEM + "};WRITE1{&A.KEY,&A.DATA,&A.Z_CANCEL,&A.KEY_COUNT};",
			"SET_DICTIONARY{L4_CODE};WRITE1{&DATA&L4_CODE};",
			"LINK_SET{WCL}{SELECT * FROM}{" + ITEM + "}{X}{WHERE 1=0};WRITE1{WCL};" );
		no_abort_v( z );
		Assert.Equal( "P0,Lime2,70\nITEM_CODE,ITEM_NAME,ITEM_PRICE,1,1\nL4_CODE{4,0,,}{}{}{}{}{}{}{{}}L4 code\nSELECT * FROM " + ITEM + " X WHERE 1=0\n",
			File.ReadAllText( out_s ).TrimStart( '\uFEFF' ).Replace( "\t", "," ) );
		Assert.Equal( "*,L401,Lime2,70,PRG1|,L402,Lime2,71,", q_s( "SELECT Z_CANCEL,ITEM_CODE,ITEM_NAME,ITEM_PRICE,Z_CANCEL_PERSON FROM " + ITEM
			+ " WHERE ITEM_CODE LIKE 'L4%' ORDER BY 2" ).Replace( " (SETUP)", "PRG1" ).Replace( "(SETUP)", "PRG1" ) );
		Assert.Equal( "*,D9,gone,0|,S1,src one,1|*,S2,src two,2", q_s( "SELECT Z_CANCEL,L4_CODE,L4_NAME,L4_QTY FROM " + d + " ORDER BY 2" ) );
		Assert.Equal( "F1,file one,3,(SETUP)|F2,file two,4,(SETUP)", q_s( "SELECT L4_CODE,L4_NAME,L4_QTY,TRIM(Z_ADD_PERSON) FROM " + s + " WHERE L4_CODE LIKE 'F%' ORDER BY 1" ) );
		Assert.Equal( "P1,two", q_s( "SELECT * FROM " + p2 ) );
	}

	// the rules the programs rest on
	[Fact]
	public void duplicate_key_on_add_is_refused()
	{
		job_v( "PRGA010601", "NOT", not_sx( "" ) );
		job_v( "PRGA010602", "INPUT", reference_sx( "LINE=3" ) );
		z_l z;
		// NOT: at the key
		sc_l sc_n = start_n( out z, "PRGA010601" );
		type_v( sc_n, z, "A001" );
		Assert.Equal( "Already exists", z.err_s );
		Assert.Equal( "DATA:ITEM_CODE", now_s( z ) );
		// INPUT: at the key, and when the row is written if another person added the key meanwhile
		sc_n = start_n( out z, "PRGA010602" );
		type_v( sc_n, z, "K" );
		test_l.key_v( sc_n, Keys.Left );
		test_l.key_v( sc_n, Keys.Down );
		type_v( sc_n, z, "2" );
		type_v( sc_n, z, "K001" );
		Assert.Equal( "Already exists", z.err_s );
		Assert.Equal( "DATA:ITEM_CODE", now_s( z ) );
		clear_v( sc_n, z );
		type_v( sc_n, z, "K002" );
		type_v( sc_n, z, "KALE" );
		test_l.pg_v( "i_prg", "INSERT INTO " + ITEM + "(ITEM_CODE,ITEM_NAME,ITEM_PRICE) VALUES('K002','KELP',6)" );
		type_v( sc_n, z, "5" );
		Assert.Equal( "Already exists", z.err_s );
		Assert.Equal( "KELP,6", q_s( "SELECT ITEM_NAME,ITEM_PRICE FROM " + ITEM + " WHERE ITEM_CODE='K002'" ) );
		// PROGRAM{}{}{}{2} of a script
		string out_s;
		setup_n( out z, out out_s, "NOT", new string[] { "WORK=ITEM_CODE{4}", "WORK=ITEM_NAME{20}" }, "SET{ITEM_CODE='K001'};SET{ITEM_NAME='KALE'};",
			"PROGRAM{" + ITEM + "}{ITEM_CODE}{ITEM_NAME}{2}WRITE1{'REFUSED','?_ERROR?'};" );
		Assert.Equal( "REFUSED,DATA COUNT[1]\n", File.ReadAllText( out_s ).TrimStart( '\uFEFF' ).Replace( "\t", "," ) );
		Assert.Equal( "KIWI,50", q_s( "SELECT ITEM_NAME,ITEM_PRICE FROM " + ITEM + " WHERE ITEM_CODE='K001'" ) );
	}

	[Fact]
	public void change_of_a_row_changed_by_another_is_refused()
	{
		test_l.pg_v( "i_prg", "INSERT INTO " + ITEM + "(ITEM_CODE,ITEM_NAME,ITEM_PRICE) VALUES('H001','HOP',7)" );
		job_v( "PRGA010701", "INPUT", reference_sx( "LINE=3" ) );
		z_l z;
		sc_l sc_n = start_n( out z, "PRGA010701" );
		type_v( sc_n, z, "H" );
		test_l.key_v( sc_n, Keys.Left );
		test_l.pg_v( "i_prg", "UPDATE " + ITEM + " SET ITEM_NAME='HOPS' WHERE ITEM_CODE='H001'" );
		type_v( sc_n, z, "3" );
		type_v( sc_n, z, "" );
		clear_v( sc_n, z );
		type_v( sc_n, z, "8" );
		Assert.Equal( "Changed by another person", z.err_s );
		Assert.Equal( "HOPS,7", q_s( "SELECT ITEM_NAME,ITEM_PRICE FROM " + ITEM + " WHERE ITEM_CODE='H001'" ) );
	}

	[Fact]
	public void delete_is_refused_by_the_reference_check_only_when_asked()
	{
		test_l.pg_v( "i_prg", "INSERT INTO " + ITEM + "(ITEM_CODE,ITEM_NAME,ITEM_PRICE) VALUES('G001','GORSE',3);"
			+ "INSERT INTO " + M + "ZZZZ_ORDER_TABLE(Z_CANCEL,ORDER_NO,ITEM_CODE) VALUES(' ',7,'G001')" );
		job_v( "PRGA010801", "INPUT", reference_sx( "CONTROL=1_TABLE" ) );
		job_v( "PRGA010802", "INPUT", reference_sx( "LINE=3" ) );
		z_l z;
		sc_l sc_n = start_n( out z, "PRGA010801" );
		type_v( sc_n, z, "G" );
		test_l.key_v( sc_n, Keys.Left );
		type_v( sc_n, z, "1" );
		Assert.Equal( "1_TABLE(ZZZZ_ORDER_TABLE) COUNT(1)", z.err_s );
		Assert.Equal( "", q_s( "SELECT Z_CANCEL FROM " + ITEM + " WHERE ITEM_CODE='G001'" ) );
		sc_n = start_n( out z, "PRGA010802" );
		type_v( sc_n, z, "G" );
		test_l.key_v( sc_n, Keys.Left );
		type_v( sc_n, z, "1" );
		type_v( sc_n, z, "1" );
		Assert.Equal( "*", q_s( "SELECT Z_CANCEL FROM " + ITEM + " WHERE ITEM_CODE='G001'" ) );
	}

	static data_l item_n( z_l z, string name_s, string mark3_s, string type1_s, string data_s )
	{
		data_l data_n = new data_l( name_s, z );
		data_n.mark3_s = mark3_s;
		data_n.type1_s = type1_s;
		data_n.data_s = data_s;
		return data_n;
	}

	[Fact]
	public void generated_where_of_the_mark3_kinds()
	{
		z_l z = new z_l();
		z.set_db_soft_v( "P" );
		string[] s_sx = new string[12];
		int i = 0;
		foreach( string mark3_s in new string[] { "", "=", "<", ">", "<=", ">=", "<>" } )
		{
			s_sx[i++] = z.set_where_s( item_n( z, "SA.ITEM_PRICE", mark3_s, "+", "120" ) );
		}
		s_sx[i++] = z.set_where_s( item_n( z, "SA.ITEM_NAME", "L", " ", "Ap" ) );
		s_sx[i++] = z.set_where_s( item_n( z, "SB.ITEM_NAME", "I", " ", "pri" ) );
		s_sx[i++] = z.set_where_s( item_n( z, "S.ITEM_NAME", "E", " ", "cot" ) );
		s_sx[i++] = z.set_where_s( item_n( z, "ITEM_NAME", "=", " ", "O'Neil" ) );
		s_sx[i++] = z.set_where_s( item_n( z, "SA.Z_ADD", "<", "E", "20240102" ) );
		Assert.Equal( new string[] { "A.ITEM_PRICE=120", "A.ITEM_PRICE=120", "A.ITEM_PRICE<120", "A.ITEM_PRICE>120", "A.ITEM_PRICE<=120", "A.ITEM_PRICE>=120",
			"A.ITEM_PRICE<>120", "A.ITEM_NAME LIKE 'Ap%'", "B.ITEM_NAME LIKE '%pri%'", "ITEM_NAME LIKE '%cot'", "ITEM_NAME='O''Neil'", "A.Z_ADD<'2024-01-02'" }, s_sx );
		// the flags of alias_s: grouped, another table's column, no WHERE (an order mark), an alias of its own
		int bool_i = 0, table_i = 0, index_i = 0, end_i = 0;
		data_l data_n = item_n( z, "B.ITEM_NAME", "A", " ", "" );
		data_n.alias_s = "&c";
		data_n.mark4_s = "G";
		Assert.Equal( "C", z.alias_s( ref bool_i, ref table_i, ref index_i, ref end_i, data_n ) );
		Assert.Equal( "1111", "" + bool_i + table_i + index_i + end_i );
		Assert.Equal( "", z.alias_s( ref bool_i, ref table_i, ref index_i, ref end_i, item_n( z, "ITEM_NAME", "L", " ", "" ) ) );
		Assert.Equal( "0000", "" + bool_i + table_i + index_i + end_i );
	}
}
