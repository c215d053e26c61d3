using System;
using System.IO;
using Npgsql;

// what the tests share: the I7 tree of this OS (/home/I) and the PostgreSQL administrator login of .ci/run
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
}
