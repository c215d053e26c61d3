using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

// i7setupw and the file classes it and every program rest on: read_l, write_l, dir_l, dir_dir_l
public class SetupTests
{
	static string run_s( string input_s, params string[] arg_sx )
	{
		TextWriter out_save = Console.Out;
		TextReader in_save = Console.In;
		StringWriter out_n = new StringWriter();
		Console.SetOut( out_n );
		Console.SetIn( new StringReader( input_s ) );
		try
		{
			typeof( ixxxxx_l ).GetMethod( "Main", BindingFlags.Static | BindingFlags.NonPublic ).Invoke( null, new object[] { arg_sx } );
		}
		finally
		{
			Console.SetOut( out_save );
			Console.SetIn( in_save );
		}
		return out_n.ToString();
	}

	static string dir_s()
	{
		string dir = Path.Combine( Path.GetTempPath(), "i7_" + Guid.NewGuid().ToString( "N" ) );
		Directory.CreateDirectory( dir );
		return dir;
	}

	[Fact]
	public void setup_key_file_is_written()
	{
		string dir = dir_s();
		string out_s = run_s( string.Empty, "CHANGE_ME", dir, "SRV", "SET" );
		string file_s = Path.Combine( dir, "SRV_SET.TXT" );
		Assert.Equal( "CREATE " + file_s + ")" + Environment.NewLine, out_s );
		string text_s = File.ReadAllText( file_s );
		Assert.EndsWith( "\r\n", text_s );
		Assert.Equal( password_l.pwd64_s( string.Empty, "SRV", "SET" ), text_s.TrimEnd( '\r', '\n' ) );
		Assert.Equal( 64, text_s.TrimEnd( '\r', '\n' ).Length );
	}

	[Fact]
	public void refusals_print_the_error_and_wait_for_a_line()
	{
		string dir = dir_s();
		Assert.Equal( "ERROR 4!=arg_sxi.Length" + Environment.NewLine + "PAUSE " + Environment.NewLine, run_s( "\n", "CHANGE_ME", dir ) );
		Assert.StartsWith( "ERROR PASSWORD", run_s( "\n", "WRONG", dir, "SRV", "SET" ) );
		Assert.StartsWith( "ERROR OPEN FILE(" + Path.Combine( dir, "NO", "SRV_SET.TXT" ) + ")", run_s( "\n", "CHANGE_ME", Path.Combine( dir, "NO" ), "SRV", "SET" ) );
		Assert.Empty( Directory.GetFiles( dir ) );
	}

	[Fact]
	public void write_modes_and_record_ends()
	{
		z_l z = new z_l();
		string file_s = Path.Combine( dir_s(), "A.TXT" );
		write_l write_n = new write_l( z );
		Assert.True( write_n.open_b( file_s, string.Empty, "UTF-8,U" ) );
		Assert.True( write_n.write_b( "1" ) );
		write_n.close_v();
		Assert.False( write_n.open_b( file_s, string.Empty, "UTF-8" ) );
		Assert.Contains( "A.TXT} is not right", z.err_s );
		Assert.True( write_n.open_b( file_s, "ADD", ",W" ) );
		Assert.True( write_n.write_b( "2" ) );
		write_n.close_v();
		Assert.Equal( new byte[] { 0xEF, 0xBB, 0xBF, (byte)'1', (byte)'\n', (byte)'2', (byte)'\r', (byte)'\n' }, File.ReadAllBytes( file_s ) );
		Assert.True( write_n.open_b( file_s, "OT", string.Empty ) );
		Assert.True( write_n.write_b( "3" ) );
		write_n.close_v();
		Assert.Equal( "3\n", File.ReadAllText( file_s ) );
		Assert.False( write_n.write_b( "4" ) );
		Assert.Equal( "WRITE?_OPEN is not found", z.err_s );
		Assert.False( write_n.open_b( file_s, "OT", "NO-SUCH-CODE" ) );
	}

	[Fact]
	public void read_lines_in_a_named_encoding_to_the_end()
	{
		z_l z = new z_l();
		string file_s = Path.Combine( dir_s(), "SJIS.TXT" );
		File.WriteAllBytes( file_s, Encoding.GetEncoding( "SHIFT_JIS" ).GetBytes( "日本\r\n\u001a\r\nEND\r\n" ) );
		read_l read_n = new read_l( z );
		Assert.True( read_n.open_b( file_s, "SHIFT_JIS" ) );
		Assert.Equal( 0, read_n.read() );
		Assert.Equal( "日本", read_n.data_s );
		Assert.Equal( 0, read_n.read() );
		Assert.Equal( "END", read_n.data_s );
		Assert.Equal( 1, read_n.read() );
		Assert.Contains( "(At end)", z.err_s );
		read_n.close_v();
		Assert.Equal( 5, read_n.read() );
		Assert.False( read_n.open_b( file_s + ".NO", "/" ) );
		Assert.StartsWith( "READ?_OPEN{", z.err_s );
	}

	[Fact]
	public void dir_lists_files_and_folders_with_their_times()
	{
		z_l z = new z_l();
		string dir = dir_s();
		File.WriteAllText( Path.Combine( dir, "F.TXT" ), "x" );
		Directory.CreateDirectory( Path.Combine( dir, "SUB" ) );
		dir_l dir_n = new dir_l( z );
		Assert.True( dir_n.open_b( dir ) );
		Assert.True( dir_n.next_b() );
		Assert.Equal( "F.TXT", dir_n.file_s );
		Assert.Equal( 17, dir_n.last_write_time_s.Length );
		Assert.False( dir_n.next_b() );
		dir_dir_l dir_dir_n = new dir_dir_l( z );
		Assert.True( dir_dir_n.open_b( dir + "/" ) );
		Assert.True( dir_dir_n.next_b() );
		Assert.Equal( "SUB", dir_dir_n.dir_s );
		Assert.False( dir_dir_n.next_b() );
		Assert.False( dir_n.open_b( Path.Combine( dir, "NO" ) ) );
		Assert.StartsWith( "DIR{", z.err_s );
	}
}
