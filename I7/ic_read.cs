/*
 * Reads a text file line by line. open opens the file for shared reading with a named encoding.
 * Each read call then puts the next line in data_s and returns 0 for a line, 1 at end of file, or
 * 5 when the file is not open or reading fails; z.err_s holds the message for 1 and 5.
 */
using System;
using System.IO;

public class	ic_read
{
	ic_z	z;
	int		sw = 0;	//1:open

	FileStream	fs = null;
	StreamReader stream_reader_o = null;

	public string	file_s = "";
	public string	data_s = "";

	public ic_read(ic_z	i_z)
	{
		z = i_z;
	}

	public int	read()
	{
		int		result;
		if(0 == sw)	{
						z.err_s = "read/Not Open";
						result = 5;
					}
		else	while(true)	{

									try	{
											data_s = stream_reader_o.ReadLine();
										}
									catch(Exception err)
										{
											z.err_s = "read("+file_s+")" + err.Message;
											close();
											result = 5;
											break;
										}

									if(null == data_s)
										{
											data_s = "";
											z.err_s = "read("+file_s+")At End";
											result = 1;
										}
									else	{

												// A line consisting of the single character 0x1a is
												// skipped, and the loop reads the next line.
												if(1 == data_s.Length
												&& 0x1a == data_s[0])
													continue;

												result = 0;
											}
									break;
								}

		return	result;
	}

	public	bool	open(string	i_file_s,
						string i_encoding_s)
	{
		if(1 == sw)
			{
				z.err_s = "read(" + file_s + ")/Already open";
				return	false;
			}

		file_s = i_file_s;
		System.Text.Encoding	Encoding;

		Encoding = z.encoding("/" == i_encoding_s ? "" : i_encoding_s);

		if(null == Encoding)
			return	false;

		try	{
				// FileShare.ReadWrite lets other processes keep the file open for writing while it
				// is read.
				fs = File.Open(file_s,	FileMode.Open, 
										FileAccess.Read,
										FileShare.ReadWrite);

				// An empty name, or "/" when z.OS_S is "U", uses StreamReader's default UTF-8
				// reading. Even so, the looked-up Encoding must be non-null to reach this point.
				if("" == i_encoding_s
				|| ("/" == i_encoding_s && "U" == z.OS_S))
					stream_reader_o = new StreamReader(fs);
				else	stream_reader_o =new StreamReader(fs,Encoding);

			}
		catch(Exception err)
			{
				z.err_s = "read(" + file_s + ")" + err.Message;
				close();
				return	false;
			}

		sw = 1;
		return	true;
	}

	public	void	close()
	{
		// Each step swallows its own exception and nulls its field, so close can be repeated and
		// is used on every failure path.
		try	{
				if(null != stream_reader_o)
					{
						stream_reader_o.Close();
						stream_reader_o = null;
					}
			}
		catch(Exception)	{}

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
