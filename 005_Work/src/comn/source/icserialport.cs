/*
 * Opens a serial port from a comma-separated spec, then writes strings to it and reads text into
 * data_s. Failures store a message in z.err_s and return false or 5; a failed write, read or open
 * closes the port, so it must be reopened before further use.
 */
using System;
using System. IO;
using System.IO.Ports;

public class ic_serialport
{
	private	ic_z z;

//#define
	private	SerialPort sp_o = null;
	public string file_s = "";
	public string data_s = "";

// メソッド
	public ic_serialport(ic_z i_z)
	{
		z = i_z;
	}

	public bool write(string i_data_s)
	{
		if (null == sp_o)
		{
			z.err_s = "Write/Not Open";
			return false;
		}

		try
		{
			sp_o.Write(i_data_s);
		}catch(Exception e)
		{
			z.err_s = "write(" + file_s + ")" + e.Message;
			close();
			return false;
		}

		return true;
	}
	/// <summary>
	/// Returns 0 on success and 5 on any failure; reads at most i_i characters.
	/// </summary>
	public int read(int i_i)
	{
		if (null == sp_o)
		{
			z.err_s = "serialport/Not Open";
			return 5;
		}

		try
		{
			char[] chars_sx = new char[i_i];
			int n = sp_o.Read(chars_sx, 0, i_i);
			// Read can return fewer characters than requested, so only the first n are kept in
			// data_s.
			data_s = new string(chars_sx, 0, n);
		}catch(Exception e)
		{
			z.err_s = "serialport(" + file_s + ")" + e.Message;
			close();
			return 5;
		}

		return 0;
	}	

	public bool open(string i1_s, string i2_s)
	{
		// A second open without close is refused.
		if (null != sp_o)
		{
			z.err_s = "serialport(" + file_s + ")/serialporty open";
			return false;
		}
		// Fields are port, baud, parity, data bits and stop bits; missing ones default to 9600,
		// NONE, 8 and ONE, so "COM3,19200,EVEN" gives 19200 baud, even parity, 8 data bits and one
		// stop bit.
		string[] s_sx = i1_s.Split(new char[]{','});
		file_s = s_sx[0];
		int i = 9600;
		if (1 < s_sx.Length)  if (!z.to_int(out i, s_sx[1], '-')) return false;

		Parity parity;
		switch (2 < s_sx.Length ? s_sx[2].ToUpper() : "NONE")
		{
			case "EVEN" : parity = Parity.Even; break;
			case "MARK" : parity = Parity.Mark; break;
			case "NONE" : parity = Parity.None; break;
			case "ODD"  : parity = Parity.Odd; break;
			case "SPACE": parity = Parity.Space; break;
			default:
				z.err_s = "serialport(Parity=" + s_sx[2] + ")NG(EVEN,MARK,NONE,ODD,SPACE)";
				return false;
		}

		int j = 8;
		if (3 < s_sx.Length)  if (!z.to_int(out j, s_sx[3], '-')) return false;

		StopBits stopbits;
		switch (4 < s_sx.Length ? s_sx[4].ToUpper() : "ONE")
		{
			case "NONE" :        stopbits = StopBits.None; break;
			case "ONE" :         stopbits = StopBits.One; break;
			case "ONEPOINTFIVE": stopbits = StopBits.OnePointFive; break;
			case "TWO" :         stopbits = StopBits.Two; break;
			default:
				z.err_s = "serialport(StopBits=" + s_sx[4] + ")NG(NONE,ONE,ONEPOINTFIVE,TWO)";
				return false;
		}
		try
		{
			sp_o = new SerialPort(file_s, i, parity, j, stopbits);
			// An empty i2_s keeps the port's default encoding.
			if ("" != i2_s) sp_o.Encoding = z.encoding(i2_s);
			sp_o.Open();
			sp_o.DtrEnable = true;
			sp_o.RtsEnable = true;
		}catch(Exception e)
		{
			z.err_s = "serialport(" + file_s + ")" + e.Message;
			close();
			sp_o = null;
			return false;
		}

		return true;
	}

	public void close()
	{
		try
		{
			if (null != sp_o)
			{
				sp_o.Close();
				sp_o.Dispose();
				sp_o = null;
			}
		}catch(Exception)
		{}
	}

}
