/*
 * Writes text records to one file at a time, each followed by a line terminator chosen at open
 * time. open_b must succeed before write_b; it sets sw to 1, and write_b refuses while sw is 0.
 * Any open or write error stores a message in z_n.err_s and calls close_v, which releases writer
 * and stream and resets sw so the object can be opened again.
 */
using System;
using System.IO;
using System.Text;

using IBM.Data.DB2;
using Oracle.DataAccess.Client;
using Npgsql;
using System.Data.Odbc;

public class write_l
{
	private readonly string UNIX_RECORD_END_S    = string.Empty + '\n';
	private readonly string WINDOWS_RECORD_END_S = '\r' + "\n";

	private z_l z_n;
	/// <summary>
	/// 1 while a file is open, 0 otherwise.
	/// </summary>
	private int  sw;
	private FileStream FileStream_n;
	private StreamWriter StreamWriter_n;
	private string record_end_s;

	public string file_s   = string.Empty;

	public write_l( z_l z_ni )
	{
		z_n = z_ni;
	}

	public bool write_b( string data_si )
	{
		if( 0 == sw )
		{
			z_n.err_s = "WRITE?_OPEN is not found";
			return false;
		}

		try
		{
			StreamWriter_n.Write( data_si + record_end_s );
		}
		catch( System.Exception e )
		{
			z_n.err_s = "WRITE?(" + file_s + ") is not right (" + e.Message + ")";
			this.close_v();
			return false;
		}

		return true;
	}

	public bool open_b( string file_si, string append_si, string encoding_si )
	{
		// A value such as "UTF-8,U" names the encoding before the comma and the terminator after
		// it; without a comma the terminator follows z_n.OS_S.
		string[] encoding_sx = encoding_si.Split( ','  );
		string record_end_s = string.Empty;
		if( 1 < encoding_sx.Length )
		{
			encoding_si = encoding_sx[ 0 ].Trim();
			record_end_s = encoding_sx[ 1 ].ToUpper().Trim();
		}

		if( 1 == sw )
		{
			z_n.err_s = "WRITE?_OPEN{" + file_si + "} is not right (Already open)";
			return false;
		}

		// && binds tighter than ||, so LF is used when "U" is given, or when nothing is given and
		// OS_S is "U"; any other letter gives CRLF.
		if ( string.Empty == record_end_s && "U" == z_n.OS_S || "U" == record_end_s )
		{
			this.record_end_s = UNIX_RECORD_END_S;
		}
		else
		{
			this.record_end_s = WINDOWS_RECORD_END_S;
		}

		file_s = file_si;

		System.Text.Encoding encoding_t = z_n.Encoding_n( "/" == encoding_si ? string.Empty : encoding_si );
		if( null == encoding_t )
		{
			return false;
		}
		try
		{
			// "ADD" appends, "OT" overwrites, and any other value creates a new file, failing if
			// it exists; other processes may read meanwhile.
			FileStream_n = File.Open( file_s,
			                          "ADD" == append_si ?
			                                FileMode.Append : "OT" == append_si ?
			                                                  FileMode.Create : FileMode.CreateNew,
			                          FileAccess.Write,
			                          FileShare.Read );
			// In these cases StreamWriter's default encoding is used instead of encoding_t.
			if ( string.Empty == encoding_si || ( "/" == encoding_si && "U" == z_n.OS_S ) )
			{
				StreamWriter_n = new StreamWriter( FileStream_n );
			}
			else
			{
				StreamWriter_n = new StreamWriter( FileStream_n, encoding_t );
			}
		}
		catch( System.Exception e )
		{
			z_n.err_s = "WRITE?_OPEN{" + file_s + "} is not right (" + e.Message + ")";
			this.close_v();
			return false;
		}
		sw = 1;

		return true;
	}

	public void close_v()
	{
		try
		{
			if( null != StreamWriter_n )
			{
				StreamWriter_n.Close();
				StreamWriter_n = null;
			}
		}
		catch( System.Exception e )
		{
			z_n.err_s = "WRITE?_CLOSE(" + file_s + ") is not right (" + e.Message + ")";
		}

		// Stream close errors are ignored and sw is reset regardless, so close_v can always be
		// called again.
		try
		{
			if( null != FileStream_n )
			{
				FileStream_n.Close();
				FileStream_n = null;
			}
		}
		catch( System.Exception )
		{
		}

		sw = 0;
	}
}
