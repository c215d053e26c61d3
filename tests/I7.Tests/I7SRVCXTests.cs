using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

public class I7SRVCXTests
{
	const string PROGRAM_S = "/home/I/FILE/SERVICE/I7SRVCW.EXE";

	static string dir_s()
	{
		string dir = Path.Combine( Path.GetTempPath(), "i7srvcx_" + Guid.NewGuid().ToString( "N" ) );
		Directory.CreateDirectory( dir );
		return dir;
	}

	// the ADVAPI32 stand-in keeps its services in $I7_SCM_FILE
	static string scm_s()
	{
		string file = Path.Combine( dir_s(), "SCM.TXT" );
		Environment.SetEnvironmentVariable( "I7_SCM_FILE", file );
		return file;
	}

	static string services_s( string scm )
	{
		return File.Exists( scm ) ? File.ReadAllText( scm ) : "";
	}

	// I7srvcx.Main with the given stdin; returns the exit code, out = what it printed
	static int run_i( string input, out string output, params string[] arg_sx )
	{
		TextWriter old_out = Console.Out;
		TextReader old_in = Console.In;
		StringWriter sw = new StringWriter();
		Console.SetOut( sw );
		Console.SetIn( new StringReader( input ) );
		try
		{
			return (int)typeof( I7srvcx ).GetMethod( "Main", BindingFlags.Static | BindingFlags.NonPublic ).Invoke( null, new object[] { arg_sx } );
		}
		finally
		{
			Console.SetOut( old_out );
			Console.SetIn( old_in );
			output = sw.ToString().Replace( "\r", "" );
		}
	}

	[Fact]
	public void add_creates_and_starts_the_service()
	{
		string scm = scm_s(), output;
		Assert.Equal( 0, run_i( "", out output, "ADD" ) );
		Assert.Equal( "StartService(I7SRVC)[" + PROGRAM_S + "] OK\n", output );
		Assert.Equal( "I7SRVC\tRUNNING\t2\t" + PROGRAM_S + "\n", services_s( scm ) );

		// program and service name given: the program path is taken in upper case
		Assert.Equal( 0, run_i( "", out output, "add", "/home/I/bin/srv.exe", "I7X" ) );
		Assert.Equal( "StartService(I7X)[/HOME/I/BIN/SRV.EXE] OK\n", output );
		Assert.Contains( "I7X\tRUNNING\t2\t/HOME/I/BIN/SRV.EXE\n", services_s( scm ) );
	}

	[Fact]
	public void remove_stops_and_deletes_the_service()
	{
		string scm = scm_s(), output;
		run_i( "", out output, "ADD" );
		Assert.Equal( 0, run_i( "", out output, "REMOVE" ) );
		Assert.Equal( "DeleteService(I7SRVC) OK\n", output );
		Assert.Equal( "", services_s( scm ) );

		// a stopped service: the stop is refused (1062, not read), the delete goes through
		File.WriteAllText( scm, "I7SRVC\tSTOPPED\t2\t" + PROGRAM_S + "\n" );
		Assert.Equal( 0, run_i( "", out output, "REMOVE" ) );
		Assert.Equal( "DeleteService(I7SRVC) OK\n", output );
		Assert.Equal( "", services_s( scm ) );
	}

	[Fact]
	public void no_argument_reads_the_mode_from_standard_input()
	{
		string scm = scm_s(), output;
		string head = "I7SRVCXW service=(I7SRVC) program=[" + PROGRAM_S + "]\n[ADD,REMOVE]\n";
		Assert.Equal( 0, run_i( "add\n\n", out output ) );
		Assert.Equal( head + "StartService(I7SRVC)[" + PROGRAM_S + "] OK\nPAUSE\n", output );
		Assert.StartsWith( "I7SRVC\tRUNNING", services_s( scm ) );

		Assert.Equal( 0, run_i( "Remove\n\n", out output ) );
		Assert.Equal( head + "DeleteService(I7SRVC) OK\nPAUSE\n", output );

		// any other answer: nothing done, 9
		Assert.Equal( 9, run_i( "LIST\n\n", out output ) );
		Assert.Equal( head + "PAUSE\n", output );
	}

	[Fact]
	public void errors_are_reported_by_their_windows_code()
	{
		string scm = scm_s(), output;
		run_i( "", out output, "ADD" );
		// 1073 ERROR_SERVICE_EXISTS and 1056 ERROR_SERVICE_ALREADY_RUNNING: "Allready", not an error
		Assert.Equal( 0, run_i( "", out output, "ADD" ) );
		Assert.Equal( "CreateService(I7SRVC) Allready\nStartService(I7SRVC) Allready\n", output );

		// 1060 ERROR_SERVICE_DOES_NOT_EXIST
		Assert.Equal( 9, run_i( "", out output, "REMOVE", "", "NONE" ) );
		Assert.Equal( "StartService(NONE) Not Found\n", output );

		// create refused (state file not writable): OpenService's code is printed
		Environment.SetEnvironmentVariable( "I7_SCM_FILE", Path.Combine( scm, "NO", "SCM.TXT" ) );
		Assert.Equal( 9, run_i( "", out output, "ADD" ) );
		Assert.Equal( "Error OpenService(I7SRVC)==1060\n", output );
	}

	[Fact]
	public void ic_write_modes_record_ends_and_encodings()
	{
		ic_z z = new ic_z();
		ic_write w = new ic_write( z );
		string file = Path.Combine( dir_s(), "W.TXT" );

		Assert.True( w.open( file, "", "/" ) );		// new file, Unix: LF
		Assert.True( w.write( "A" ) );
		w.close();
		Assert.False( w.open( file, "", "/" ) );	// "" = create new only
		Assert.StartsWith( "write(" + file + ")", z.err_s );

		Assert.True( w.open( file, "ADD", "/,W" ) );	// append, CRLF
		w.write( "B" );
		w.close();
		Assert.Equal( "A\nB\r\n", File.ReadAllText( file ) );

		Assert.True( w.open( file, "OT", "SHIFT_JIS" ) );	// overwrite
		w.write( "日本" );
		w.close();
		Assert.Equal( Encoding.GetEncoding( "SHIFT_JIS" ).GetBytes( "日本\n" ), File.ReadAllBytes( file ) );

		Assert.False( w.open( file, "OT", "NO-SUCH-CODE" ) );
		Assert.StartsWith( "encoding(NO-SUCH-CODE)", z.err_s );
		Assert.False( w.write( "C" ) );
		Assert.Equal( "Write/Not Open", z.err_s );
	}

	[Fact]
	public void ic_read_lines_end_and_missing_file()
	{
		ic_z z = new ic_z();
		ic_read r = new ic_read( z );
		string file = Path.Combine( dir_s(), "R.TXT" );
		File.WriteAllBytes( file, Encoding.GetEncoding( "EUC-JP" ).GetBytes( "日本\r\n\u001a\nB" ) );

		Assert.True( r.open( file, "EUC-JP" ) );
		Assert.Equal( 0, r.read() );
		Assert.Equal( "日本", r.data_s );
		Assert.Equal( 0, r.read() );	// the EOF mark line is skipped
		Assert.Equal( "B", r.data_s );
		Assert.Equal( 1, r.read() );
		Assert.Equal( "read(" + file + ")At End", z.err_s );
		Assert.False( r.open( file, "/" ) );	// still open
		r.close();
		Assert.Equal( 5, r.read() );
		Assert.Equal( "read/Not Open", z.err_s );

		Assert.False( r.open( file + ".NO", "/" ) );
		Assert.StartsWith( "read(" + file + ".NO)", z.err_s );
	}

	[Fact]
	public void ic_dir_and_ic_dir_dir_list_names_in_a_folder()
	{
		ic_z z = new ic_z();
		string dir = dir_s();
		File.WriteAllText( Path.Combine( dir, "A.TXT" ), "" );
		File.WriteAllText( Path.Combine( dir, "B.TXT" ), "" );
		Directory.CreateDirectory( Path.Combine( dir, "SUB" ) );

		ic_dir d = new ic_dir( z );
		List<string> names = new List<string>();
		Assert.True( d.open( dir ) );		// no separator at the end: added
		while( d.next() )
		{
			names.Add( d.file_s );
			Assert.Matches( "^[0-9]{17}$", d.last_write_time_s );
		}
		names.Sort();
		Assert.Equal( new[] { "A.TXT", "B.TXT" }, names );

		ic_dir_dir dd = new ic_dir_dir( z );
		Assert.True( dd.open( dir + "/" ) );
		Assert.True( dd.next() );
		Assert.Equal( "SUB", dd.dir_s );
		Assert.False( dd.next() );

		Assert.False( d.open( Path.Combine( dir, "NO" ) ) );
		Assert.StartsWith( "dir(" + Path.Combine( dir, "NO" ) + "/)", z.err_s );
		Assert.False( dd.open( Path.Combine( dir, "NO" ) ) );
		Assert.StartsWith( "dir_dir(", z.err_s );
	}
}
