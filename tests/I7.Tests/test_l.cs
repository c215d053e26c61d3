using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;
using Xunit;

// what the tests share: the I7 tree of this OS (/home/I), the PostgreSQL administrator login of .ci/run, I7MENU started in-process
static class test_l
{
	public static readonly string	root_s = "/home/I";

	public static string tree_s()
	{
		foreach( string dir_s in new string[] { "TMP", "BIN", "BAT", "FILE" } )
		{
			Directory.CreateDirectory( Path.Combine( root_s, dir_s ) );
		}
		File.Copy( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "LANG.TXT" ), Path.Combine( root_s, "LANG.TXT" ), true );
		return root_s;
	}

	public static void pg_v( string database_s, string sql_s )
	{
		using( NpgsqlConnection connection_n = new NpgsqlConnection( "Host=localhost;Username=postgres;Password=postgres;Database=" + database_s ) )
		{
			connection_n.Open();
			using( NpgsqlCommand command_n = new NpgsqlCommand( sql_s, connection_n ) )
			{
				command_n.ExecuteNonQuery();
			}
		}
	}

	// the system schema of system sys_s (database i_<sys>) made by I7/schema.sql as an administrator runs it
	public static void schema_v( string sys_s, string real_pw_s, string test_pw_s )
	{
		ProcessStartInfo info_n = new ProcessStartInfo( "psql", "-X -h localhost -U postgres -d postgres -q -v sys=" + sys_s + " -v real_pw=" + real_pw_s
			+ " -v test_pw=" + test_pw_s + " -f \"" + Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "schema.sql" ) + "\"" );
		info_n.UseShellExecute = false;
		info_n.EnvironmentVariables["PGPASSWORD"] = "postgres";
		Process process_n = Process.Start( info_n );
		process_n.WaitForExit();
		Assert.Equal( 0, process_n.ExitCode );
	}

	// statements as the program runs them (section_l); its return code
	public static int run_i( z_l z, params string[] line_sx )
	{
		data_l data_n = new data_l( "SECTION", z );
		data_n.section1_s = string.Join( Environment.NewLine, line_sx );
		return z.program_n.section_n.section( "START", data_n );
	}

	// a variable's value
	public static string value_s( z_l z, string name_si )
	{
		string s = string.Empty;
		char c = ' ';
		Assert.True( z.program_n.set_data_b( ref s, ref c, name_si ) );
		return s;
	}

	// I7MENU as `mono I7MENU.exe arg ...` started in the folder dir
	public static sc_l start_n( out z_l z, string dir, params string[] arg_sx )
	{
		string cwd = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory( dir );
		form_l form_n = new form_l( arg_sx );
		sc_l sc_n = (sc_l)form_n.Controls[0];
		form_n.Show();
		Directory.SetCurrentDirectory( cwd );
		z = (z_l)typeof( sc_l ).GetField( "z_n", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( sc_n );
		return sc_n;
	}

	// a key and typed characters, through the screen's own handlers
	public static void key_v( sc_l sc_n, Keys Keys_ni )
	{
		typeof( sc_l ).GetMethod( "key_down_v", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof( object ), typeof( PreviewKeyDownEventArgs ) }, null )
			.Invoke( sc_n, new object[] { sc_n, new PreviewKeyDownEventArgs( Keys_ni ) } );
	}

	public static void type_v( sc_l sc_n, string s_si )
	{
		foreach( char c in s_si )
		{
			typeof( sc_l ).GetMethod( "key_press_v", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof( object ), typeof( KeyPressEventArgs ) }, null )
				.Invoke( sc_n, new object[] { sc_n, new KeyPressEventArgs( c ) } );
		}
	}
}
