using System;
using System.IO;
using System.Text;

using IBM.Data.DB2;
using Oracle.DataAccess.Client;
using Npgsql;
using System.Data.Odbc;

public class read_l
{
	private z_l z_n;
	private int  sw;
	private FileStream FileStream_n;
	private StreamReader StreamReader_n;

	public string file_s   = string.Empty;
	public string data_s   = string.Empty;

	public read_l( z_l z_ni )
	{
		z_n = z_ni;
	}

	public int read()
	{
		if( 0 == sw )
		{
			z_n.err_s = "READ?_OPEN is not found";
			return 5;
		}

		for(;;)
		{
			try
			{
				data_s = StreamReader_n.ReadLine();
			}
			catch( System.Exception e )
			{
				z_n.err_s = "READ?_NEXT(" + file_s + ") is not right (" + e.Message + ")";
				this.close_v();
				return 5;
			}
			if( null == data_s )
			{
				data_s = string.Empty;
				z_n.err_s = "READ?_NEXT(" + file_s + ") is not right (At end)";
				return 1;
			}
			if( 1 == data_s.Length && 0x1a == data_s[0] )
			{
				continue;
			}
			break;
		}

		return 0;
	}

	public bool open_b( string file_si, string encoding_si )
	{
		if( 1 == sw )
		{
			z_n.err_s = "READ?_OPEN{" + file_s + "} is not right (Already open)";
			return false;
		}

		file_s = file_si;
		System.Text.Encoding encoding_t = z_n.Encoding_n( "/" == encoding_si ? string.Empty : encoding_si );
		if( null == encoding_t )
		{
			return false;
		}
		try
		{
			FileStream_n = File.Open( file_s, FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
			if ( string.Empty == encoding_si || ( "/" == encoding_si && "U" == z_n.OS_S ) )
			{
				StreamReader_n = new StreamReader( FileStream_n );
			}
			else
			{
				StreamReader_n = new StreamReader( FileStream_n, encoding_t );
			}
		}
		catch( System.Exception e )
		{
			z_n.err_s = "READ?_OPEN{" + file_s + "} is not right (" + e.Message + ")";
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
			if( null != StreamReader_n )
			{
				StreamReader_n.Close();
				StreamReader_n = null;
			}
		}
		catch( System.Exception )
		{
		}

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
