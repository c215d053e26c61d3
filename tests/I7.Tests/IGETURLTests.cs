using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;

public class IGETURLTests
{
	static void run_v( params string[] arg_sx )
	{
		typeof( IGETURL ).GetMethod( "Main", BindingFlags.Static | BindingFlags.NonPublic ).Invoke( null, new object[] { arg_sx } );
	}

	static string dir_s()
	{
		string dir = Path.Combine( Path.GetTempPath(), "igeturl_" + Guid.NewGuid().ToString( "N" ) );
		Directory.CreateDirectory( dir );
		return dir;
	}

	[Fact]
	public void download_writes_the_body_and_ok_status()
	{
		int port = 18000 + new Random().Next( 1000 );
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add( "http://127.0.0.1:" + port + "/" );
		listener.Start();
		Thread thread = new Thread( () =>
		{
			HttpListenerContext context = listener.GetContext();
			byte[] body = Encoding.UTF8.GetBytes( "<html>I7 page</html>" );
			context.Response.OutputStream.Write( body, 0, body.Length );
			context.Response.Close();
		} );
		thread.Start();

		string dir = dir_s();
		run_v( Path.Combine( dir, "OUT.HTML" ), "http://127.0.0.1:" + port + "/page", Path.Combine( dir, "STATUS.TXT" ) );
		thread.Join();
		listener.Stop();

		Assert.Equal( "<html>I7 page</html>", File.ReadAllText( Path.Combine( dir, "OUT.HTML" ) ) );
		Assert.Equal( "!!!", File.ReadAllText( Path.Combine( dir, "STATUS.TXT" ) ).Trim( '\uFEFF', '\r', '\n' ) );
	}

	[Fact]
	public void refused_url_and_missing_arguments_write_the_failure()
	{
		string dir = dir_s();
		run_v( Path.Combine( dir, "OUT.HTML" ), "http://127.0.0.1:1/", Path.Combine( dir, "STATUS.TXT" ) );
		Assert.StartsWith( "??? GetResponse() ", File.ReadAllText( Path.Combine( dir, "STATUS.TXT" ) ).TrimStart( '\uFEFF' ) );
		Assert.False( File.Exists( Path.Combine( dir, "OUT.HTML" ) ) );

		string cwd = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory( dir );
		try
		{
			run_v( "OUT.HTML" );
		}
		finally
		{
			Directory.SetCurrentDirectory( cwd );
		}
		Assert.Contains( "OUTPUT_FILE INPUT_URL", File.ReadAllText( Path.Combine( dir, "IGETURL.TXT" ) ) );
	}
}
