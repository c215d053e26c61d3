using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// ixsrvc_i started as users start it (mono ixsrvc_i.exe, its own folder), killed at the end: its threads never end
public class server_fixture : IDisposable
{
	public readonly string	dir_s = Path.Combine( Path.GetTempPath(), "ixsrvc_" + Guid.NewGuid().ToString( "N" ) );
	public readonly string	log_s;
	readonly Process	process_n;

	public server_fixture()
	{
		test_l.tree_s();
		Directory.CreateDirectory( dir_s );
		log_s = Path.Combine( dir_s, "ixsrvc_i.TXT" );
		ProcessStartInfo info_n = new ProcessStartInfo( "mono", "\"" + Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "ixsrvc_i.exe" ) + "\"" );
		info_n.WorkingDirectory = dir_s;
		info_n.UseShellExecute = false;
		process_n = Process.Start( info_n );
		// ready when it answers a short request
		for( int i = 0; ; i++ )
		{
			try
			{
				ServerTests.raw_s( "127.0.0.1", "0SHORT" );
				break;
			}
			catch( SocketException ) when ( 100 > i )
			{
				Thread.Sleep( 200 );
			}
		}
	}

	public void Dispose()
	{
		process_n.Kill();
		process_n.WaitForExit();
		Directory.Delete( dir_s, true );
	}
}

// ixsrvc_i through the client socket_l.client; SERVER_GET run by a section_l statement
public class ServerTests : IClassFixture<server_fixture>, IDisposable
{
	readonly server_fixture	server_n;
	readonly string	client_dir_s = Path.Combine( Path.GetTempPath(), "ixsrvc_client_" + Guid.NewGuid().ToString( "N" ) );
	readonly string	name_s = "T" + Guid.NewGuid().ToString( "N" ).Substring( 0, 12 ).ToUpper();
	static readonly Random	random_n = new Random();

	public ServerTests( server_fixture server_ni )
	{
		server_n = server_ni;
		Directory.CreateDirectory( client_dir_s );
	}

	// what a test left in the I7 tree: every name there begins with name_s
	public void Dispose()
	{
		foreach( string dir_s in new string[] { "/home/I/TMP", "/home/I/BAT", "/home/I/REAL", "/home/I/FILE" } )
		{
			if( !Directory.Exists( dir_s ) )
			{
				continue;
			}
			foreach( string file_s in Directory.GetFiles( dir_s, name_s + "*" ) )
			{
				File.Delete( file_s );
			}
			foreach( string sub_s in Directory.GetDirectories( dir_s, "*" + name_s ) )
			{
				Directory.Delete( sub_s, true );
			}
		}
		Directory.Delete( client_dir_s, true );
	}

	// the client's context: server_name_s is this machine's name (z_l's own), files come and go in path_s
	z_l client_z()
	{
		z_l z = new z_l();
		z.path_s = client_dir_s;
		z.system_s = "SYS";
		return z;
	}

	static byte[] bytes_y( int length_i )
	{
		byte[] y = new byte[length_i];
		random_n.NextBytes( y );
		return y;
	}

	// one request frame, one answer frame, as the protocol has them
	public static string raw_s( string host_s, string request_s )
	{
		using( TcpClient client_n = new TcpClient( host_s.Contains( ":" ) ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork ) )
		{
			client_n.Connect( host_s, 65400 );
			client_n.Client.Send( Encoding.UTF8.GetBytes( request_s ) );
			byte[] y = new byte[1025];
			int length_i = client_n.Client.Receive( y );
			return Encoding.UTF8.GetString( y, 0, length_i );
		}
	}

	static string password_s( z_l z, string b_s )
	{
		return password_l.pwd15_server_name_s( z, b_s + DateTime.Now.ToString( "HHmmss" ) );
	}

	[Fact]
	public void listens_on_IPv4_and_IPv6_and_logs_begin_and_start()
	{
		Assert.Equal( 65400, new z_l().SERVICE_PORT_NO );
		Assert.Equal( "9Password No good(Length)", raw_s( "127.0.0.1", "0SHORT" ) );
		Assert.Equal( "9Password No good(Length)", raw_s( "::1", "0SHORT" ) );
		string[] line_sx = File.ReadAllText( server_n.log_s ).TrimStart( '\uFEFF' ).Split( new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries );
		Assert.Matches( "^[0-9]{17}\t0\tixsrvc_i Begin$", line_sx[0] );
		Assert.Matches( "^[0-9]{17}\t1\tixsrvc_i Start$", line_sx[1] );
		// both listeners bound: no "Socket(4)" / "Socket(6)" error line
		Assert.DoesNotContain( line_sx, line_s => line_s.Contains( "Error Socket(" ) );
	}

	[Fact]
	public void get_sends_a_file_from_TMP_REAL_and_SHARE()
	{
		z_l z = client_z();
		// TMP: three frames and a short one; a multiple of 1024 still ends with the lone '0'; an empty file
		foreach( int length_i in new int[] { 3 * 1024 + 100, 2 * 1024, 0 } )
		{
			byte[] y = bytes_y( length_i );
			File.WriteAllBytes( Path.Combine( "/home/I/TMP", name_s ), y );
			Assert.Equal( 0, z.socket_n.client( "SERVER_GET", "TMP", name_s, z ) );
			Assert.Equal( y, File.ReadAllBytes( Path.Combine( client_dir_s, name_s ) ) );
		}
		// any other folder: /home/I/<REAL|TEST>/<dir>; SHARE...: /home/I/FILE/<dir>
		Directory.CreateDirectory( "/home/I/REAL/" + name_s );
		File.WriteAllText( "/home/I/REAL/" + name_s + "/R.TXT", "real" );
		Assert.Equal( 0, z.socket_n.client( "SERVER_GET", name_s, "R.TXT", z ) );
		Assert.Equal( "real", File.ReadAllText( Path.Combine( client_dir_s, "R.TXT" ) ) );
		Directory.CreateDirectory( "/home/I/FILE/SHARE" + name_s );
		File.WriteAllText( "/home/I/FILE/SHARE" + name_s + "/S.TXT", "share" );
		Assert.Equal( 0, z.socket_n.client( "SERVER_GET", "SHARE" + name_s, "S.TXT", z ) );
		Assert.Equal( "share", File.ReadAllText( Path.Combine( client_dir_s, "S.TXT" ) ) );
		// a file that is not there: the server's message
		Assert.Equal( 1, z.socket_n.client( "SERVER_GET", "TMP", name_s + "_NO", z ) );
		Assert.Contains( "/home/I/TMP/" + name_s + "_NO", z.err_s );
	}

	[Fact]
	public void put_receives_a_file_into_TMP()
	{
		z_l z = client_z();
		byte[] y = bytes_y( 2 * 1024 + 500 );
		File.WriteAllBytes( Path.Combine( client_dir_s, name_s ), y );
		Assert.Equal( 0, z.socket_n.client( "SERVER_PUT", "TMP", name_s, z ) );
		Assert.Equal( y, File.ReadAllBytes( Path.Combine( "/home/I/TMP", name_s ) ) );
		// a client that ends the connection after one frame leaves no file
		string b_s = "0SERVER_PUT TMP " + z.computer_s + " EN REAL SYS ZZZZ000000 " + name_s + "_HALF";
		using( TcpClient client_n = new TcpClient( "127.0.0.1", z.SERVICE_PORT_NO ) )
		{
			client_n.Client.Send( Encoding.UTF8.GetBytes( "0" + password_s( z, b_s ) + b_s ) );
			Assert.Equal( 1, client_n.Client.Receive( y ) );
			y[0] = (byte)'0';
			client_n.Client.Send( y, 1025, SocketFlags.None );
			Assert.Equal( 1, client_n.Client.Receive( y ) );
			client_n.Client.Shutdown( SocketShutdown.Send );
			while( 0 < client_n.Client.Receive( y ) );
		}
		Assert.False( File.Exists( Path.Combine( "/home/I/TMP", name_s + "_HALF" ) ) );
	}

	[Fact]
	public void bat_runs_the_program_and_answers_when_it_ends()
	{
		z_l z = client_z();
		string bat_s = Path.Combine( "/home/I/BAT", name_s + ".SH" ), out_s = Path.Combine( "/home/I/TMP", name_s + ".TXT" );
		File.WriteAllText( bat_s, "#!/bin/sh\nsleep 1\necho \"$@\" > " + name_s + ".TXT\npwd >> " + name_s + ".TXT\n" );
		Process.Start( "chmod", "+x " + bat_s ).WaitForExit();
		Assert.Equal( 0, z.socket_n.client( "SERVER_BAT", name_s + ".SH", "ARG1", z ) );
		Assert.Equal( z.computer_s + " EN REAL SYS ZZZZ000000 ARG1\n/home/I/TMP\n", File.ReadAllText( out_s ) );
		// each word reaches the program as it was sent, a quote in it too
		Assert.Equal( 0, z.socket_n.client( "SERVER_BAT", name_s + ".SH", "O'NEIL \"A", z ) );
		Assert.Equal( z.computer_s + " EN REAL SYS ZZZZ000000 O'NEIL \"A\n/home/I/TMP\n", File.ReadAllText( out_s ) );
		// no x bit: it cannot start
		File.WriteAllText( bat_s + ".BAT", "echo no\n" );
		Assert.Equal( 1, z.socket_n.client( "SERVER_BAT", name_s + ".SH.BAT", "ARG1", z ) );
		Assert.Equal( "Command error /home/I/BAT/" + name_s + ".SH.BAT " + z.computer_s + " EN REAL SYS ZZZZ000000 ARG1", z.err_s );
	}

	[Fact]
	public void refusals_answer_9_and_the_reason()
	{
		z_l z = client_z();
		File.WriteAllText( Path.Combine( "/home/I/TMP", name_s ), "x" );
		// wrong password: a client that keys it with another name
		z.server_name_s = "localhost";
		Assert.Equal( 1, z.socket_n.client( "SERVER_GET", "TMP", name_s, z ) );
		Assert.Equal( "password No good", z.err_s );
		z.server_name_s = new z_l().server_name_s;
		// ".." in the folder or the file
		Assert.Equal( 1, z.socket_n.client( "SERVER_GET", "..", name_s, z ) );
		Assert.Equal( "../ found", z.err_s );
		Assert.Equal( 1, z.socket_n.client( "SERVER_PUT", "TMP", "../" + name_s, z ) );
		Assert.Equal( "../ found", z.err_s );
		Assert.False( File.Exists( "/home/I/" + name_s ) );
		// short, wrong, old (10 s) password; a request of fewer than 8 words; a status byte that is not '0'
		string b_s = "0SERVER_GET TMP " + z.computer_s + " EN REAL SYS ZZZZ000000 " + name_s;
		Assert.Equal( "9Password No good(Length)", raw_s( "127.0.0.1", "0" + "ABCDEFGHIJKLMN" ) );
		Assert.Equal( "9password No good", raw_s( "127.0.0.1", "0" + "ABCDEFGHIJKLMNO" + b_s ) );
		Assert.Equal( "9password No good", raw_s( "127.0.0.1", "0" + password_l.pwd15_server_name_s( z, b_s + DateTime.Now.AddSeconds( -11 ).ToString( "HHmmss" ) ) + b_s ) );
		string short_s = "0SERVER_GET TMP " + z.computer_s + " EN REAL SYS " + name_s;
		Assert.Equal( "9" + short_s.Substring( 2 ), raw_s( "127.0.0.1", "0" + password_s( z, short_s ) + short_s ) );
		Assert.Equal( "9" + b_s.Substring( 2 ), raw_s( "127.0.0.1", "9" + password_s( z, b_s ) + b_s ) );
		// a client that sends nothing
		using( TcpClient client_n = new TcpClient( "127.0.0.1", z.SERVICE_PORT_NO ) )
		{
			client_n.Client.Shutdown( SocketShutdown.Send );
			byte[] y = new byte[1025];
			Assert.Equal( "9Password No good(Length)", Encoding.UTF8.GetString( y, 0, client_n.Client.Receive( y ) ) );
		}
		// the server is still there: a right request of the same text
		Assert.Equal( "0x", raw_s( "127.0.0.1", "0" + password_s( z, b_s ) + b_s ) );
	}

	[Fact]
	public void SERVER_GET_statement_of_a_time_job_fetches_the_file()
	{
		z_l z = client_z();
		z.program_list_n = new program_list_l( z );
		z.common_counter_v();
		byte[] y = bytes_y( 1024 + 1 );
		File.WriteAllBytes( Path.Combine( "/home/I/TMP", name_s ), y );
		data_l data_n = new data_l( "SECTION", z );
		data_n.section1_s = "SERVER_GET{TMP}{" + name_s + "};";
		// time job (T): the statement runs
		z.program_c = 'T';
		Assert.Equal( 0, z.program_n.section_n.section( "START", data_n ) );
		Assert.Equal( y, File.ReadAllBytes( Path.Combine( client_dir_s, name_s ) ) );
		// file mode (F): SERVER_GET is not one of its statements (section_l.cs:2073)
		z.program_c = 'F';
		Assert.Equal( 1, z.program_n.section_n.section( "START", data_n ) );
		Assert.Equal( "FILE JOB COMMAND \"SERVER_GET\" is not right", z.err_s );
	}
}
