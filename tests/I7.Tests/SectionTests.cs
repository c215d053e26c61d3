using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// the statement language (section_l) as the programs run it: values and flow, files, processes, serial ports, kind restrictions
public class SectionTests
{
	readonly string	dir = Path.Combine( Path.GetTempPath(), "section_" + Guid.NewGuid().ToString( "N" ) );

	z_l z_n( char program_ci )
	{
		Directory.CreateDirectory( dir );
		z_l z = new z_l();
		z.program_list_n = new program_list_l( z );
		z.common_counter_v();
		z.common_a.Add( new data_l( "!", z ) );
		z.program_c = program_ci;
		z.path_s = dir;
		return z;
	}

	[Fact]
	public void set_if_jump_back_compute_exit_and_error()
	{
		z_l z = z_n( 'F' );
		Assert.Equal( 0, test_l.run_i( z,
			"SET{WC='A'};SET{W0=0};",
			"LOOP:COMPUTE{W0=W0+1};",
			"IF{W0<3}BACK{LOOP};",
			"IF{WC='B'}SET{WC='X'};",
			"IF_NOT{WC='B'}JUMP{SKIP};",
			"SET{WC='Y'};",
			"SKIP:COMPUTE{W2=W0*2};",
			"EXIT{};",
			"SET{WC='Z'};" ) );
		Assert.Equal( "3|A|6", test_l.value_s( z, "W0" ) + "|" + test_l.value_s( z, "WC" ) + "|" + test_l.value_s( z, "W2" ) );
		// COMPUTE_CUT to more decimals than the result has; a divide by zero in a [from;length] part
		Assert.Equal( 0, test_l.run_i( z, "SET{W1A=3};SET{W1B=2};COMPUTE_CUT{W3X=W1A/W1B};" ) );
		Assert.Equal( "1.5", test_l.value_s( z, "W3X" ) );
		Assert.NotEqual( 0, test_l.run_i( z, "SET{WD=0};SET{WC='?WC[W0/WD;1]?'};" ) );
		Assert.Equal( "\"W0/WD\" is not right(divide by zero)", z.err_s );
		// a failing statement runs the next one of its group (its error handler)
		Assert.Equal( 0, test_l.run_i( z, "READ2_OPEN{" + Path.Combine( dir, "NO.TXT" ) + "}{}SET{WC='H'};" ) );
		Assert.Equal( "H", test_l.value_s( z, "WC" ) );
		Assert.NotEqual( 0, test_l.run_i( z, "ERROR{stopped here};" ) );
		Assert.Equal( "stopped here", z.err_s );
		Assert.Equal( z.SW_ERROR, z.sw_err );
		Assert.NotEqual( 0, test_l.run_i( z, "JUMP{NOWHERE};" ) );
		Assert.Equal( "TAG \"NOWHERE\" is not found", z.err_s );
		Assert.NotEqual( 0, test_l.run_i( z, "NOTHING{1};" ) );
		Assert.Equal( "COMMAND[NOTHING] is not found", z.err_s );
	}

	[Fact]
	public void files_write_read_dir_copy_erase_split()
	{
		z_l z = z_n( 'F' );
		string file_s = Path.Combine( dir, "A.CSV" );
		int rc = test_l.run_i( z,
			"WRITE1_OPEN{" + file_s + "}{}{UTF-8,U};",
			"WRITE1{'a b','c'};WRITE1{'d','e'};WRITE1_CLOSE{};",
			"READ1_OPEN{" + file_s + "}{UTF-8};",
			"READ1_NEXT{WCA,WCB};",
			"READ1_CLOSE{};",
			"MAKE_DIR{" + Path.Combine( dir, "SUB" ) + "};",
			"COPY_FILE{" + Path.Combine( dir, "SUB", "B.CSV" ) + "}{" + file_s + "};",
			"DIR{" + Path.Combine( dir, "SUB" ) + "};DIR_NEXT{WCD};",
			"SPLIT_CHAR{WS}{a-b-c}{-};",
			"ERASE_FILE{A.CSV};" );
		Assert.Equal( 0, rc );
		Assert.Equal( "a b\tc\nd\te\n", File.ReadAllText( Path.Combine( dir, "SUB", "B.CSV" ) ).Replace( ",", "\t" ).Replace( "\"", string.Empty ).TrimStart( '\uFEFF' ) );
		Assert.False( File.Exists( file_s ) );
		Assert.Equal( "a b|c|B.CSV|3", test_l.value_s( z, "WCA" ) + "|" + test_l.value_s( z, "WCB" ) + "|" + test_l.value_s( z, "WCD" ) + "|" + z.split_count );
	}

	[Fact]
	public void command_and_exe_wait_run_programs()
	{
		z_l z = z_n( 'F' );
		string file_s = Path.Combine( dir, "C.TXT" );
		int rc = test_l.run_i( z, "COMMAND{echo hello > " + file_s + "};", "EXE_WAIT{/bin/sh}{-c \"echo exe >> " + file_s + "\"};" );
		Assert.Equal( 0, rc );
		Assert.Equal( "hello\nexe\n", File.ReadAllText( file_s ) );
		Assert.NotEqual( 0, test_l.run_i( z, "COMMAND{exit 3};" ) );
	}

	[Fact]
	public void kind_restrictions_of_time_jobs_and_file_mode()
	{
		z_l z = z_n( 'T' );
		Assert.NotEqual( 0, test_l.run_i( z, "MAKE_DIR{" + Path.Combine( dir, "T" ) + "};" ) );
		Assert.Equal( "TIME JOB COMMAND \"MAKE_DIR\" is not right", z.err_s );
		Assert.False( Directory.Exists( Path.Combine( dir, "T" ) ) );
		Assert.NotEqual( 0, test_l.run_i( z, "SET{#A='1'};" ) );
		Assert.Equal( "TIME JOB Data name \"#A\" is not right(#...)", z.err_s );
		z = z_n( 'F' );
		Assert.NotEqual( 0, test_l.run_i( z, "BAT_SERVER{X}{Y};" ) );
		Assert.Equal( "FILE JOB COMMAND \"BAT_SERVER\" is not right", z.err_s );
	}

	// a wrong setting is refused before any port is opened (a port that opens, or does not exist: MenuTests serial_ports_talk_to_the_far_end_and_report_a_missing_port)
	[Fact]
	public void serial_port_statements_report_their_errors()
	{
		z_l z = z_n( 'F' );
		Assert.NotEqual( 0, test_l.run_i( z, "SERIALPORT2_OPEN{/dev/ttyS0,9600,WRONG}{};" ) );
		Assert.Equal( "serialport(Parity=WRONG)(EVEN,MARK,NONE,ODD,SPACE) No good", z.err_s );
	}
}
