using System;
using System.IO;

public class	ic_write
{
	ic_z	z;
	/// <summary>
	/// Open flag: 0 means closed and 1 means open; write refuses to run while it is 0.
	/// </summary>
	int		sw = 0;	//1:open

	readonly string UNIX_RECORD_END_S = "" + (char)0x0a;
	readonly string WINDOWS_RECORD_END_S = "" + (char)0x0d + (char)0x0a;
	
	string	record_end_s;

	FileStream	fs = null;
	StreamWriter stream_writer_o = null;

	public string	file_s = "";

	public ic_write(ic_z	i_z)
	{
		z = i_z;
	}

	/// <summary>
	/// Appends record_end_s after each call's data, so each call writes one record. A failed write
	/// closes the file, so later writes fail with "Write/Not Open".
	/// </summary>
	public	bool	write(string	i_data_s)
	{
		if(0 == sw)
			{
				z.err_s = "Write/Not Open";
				return	false;
			}

		try	{
				stream_writer_o.Write(i_data_s + record_end_s);
			}
		catch(Exception err)
			{
				z.err_s = "write(" + file_s + ")" + err.Message;
				close();
				return	false;
			}

		return	true;
	}

	public	bool	open(	string i_file_s,
							string i_append_s,
							string i_encoding_s)
	{
		string	[]encoding_sx = i_encoding_s.Split(',');
		string	record_end_mode_s = "";

		// An encoding argument such as "utf-8,U" is split into the encoding name and a line-end
		// mode.
		if(1 < encoding_sx.Length)
			{
				i_encoding_s = encoding_sx[0].Trim();
				record_end_mode_s = encoding_sx[1].ToUpper().Trim();
			}

		if(1 == sw)
			{
				z.err_s = "write(" + i_file_s + ")/Already open";
				return	false;
			}

		// A mode of "U" gives LF. With no mode, z.OS_S of "U" gives LF. Anything else, such as
		// "utf-8,W", gives CRLF.
		if(("" == record_end_mode_s && "U" == z.OS_S)
		|| "U" == record_end_mode_s)
			record_end_s = UNIX_RECORD_END_S;
		else	record_end_s = WINDOWS_RECORD_END_S;

		file_s = i_file_s;

		System.Text.Encoding	Encoding;

				Encoding = z.encoding( "/" == i_encoding_s ? "" : i_encoding_s);
		if(null == Encoding)
			return	false;

		try	{
				// "ADD" appends and "OT" overwrites; any other value uses CreateNew, which fails
				// if the file already exists.
				fs = File.Open(	file_s,
								"ADD" == i_append_s ? FileMode.Append :
								"OT" == i_append_s ? FileMode.Create :
													 FileMode.CreateNew,
								FileAccess.Write,
								FileShare.Read);

				// An empty encoding, or "/" when z.OS_S is "U", uses StreamWriter's default
				// encoding.
				if("" == i_encoding_s
				|| ("/" == i_encoding_s && "U" == z.OS_S))
					stream_writer_o = new StreamWriter(fs);
				else	stream_writer_o =new StreamWriter(fs,Encoding);
			}
		catch(Exception err)
			{
				z.err_s = "write(" + file_s + ")" + err.Message;
				close();
				return	false;
			}
		// Set only after the file and writer are created, so a failed open leaves the object
		// closed.
		sw = 1;

		return	true;
	}

	public	void	close()
	{
		try	{
				// The writer is closed before the stream so that its buffered text is flushed
				// first.
				if(null != stream_writer_o)
					{
						stream_writer_o.Close();
						stream_writer_o = null;
					}
			}
		catch(Exception err)	{z.err_s = "write(" + file_s + ")" + err.Message;}

		try	{
				if(null != fs)
					{
						fs.Close();
						fs = null;
					}
			}
		catch(Exception)	{}

		sw = 0;
	}
}
