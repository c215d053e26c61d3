/*
 * Wraps one System.IO.Ports serial connection whose settings come from a comma-separated string.
 * open_b must succeed before write_b or read; any failure puts a message in z_n.err_s and closes
 * the port, so open_b must be called again before further use.
 */
using System;
using System.IO.Ports;

public class serialport_l {
	private z_l z_n;
	private SerialPort SerialPort_n = null;
	/// <summary>
	/// Port name from the last open_b call, used in error messages.
	/// </summary>
	public string file_s = string.Empty;
	/// <summary>
	/// Text from the most recent successful read.
	/// </summary>
	public string data_s = string.Empty;

	public serialport_l(z_l z_ni) {
		z_n = z_ni;
	}

	public bool write_b(string data_si) {
		if (SerialPort_n == null) {
			z_n.err_s = "Write/Not Open";
			return false;
		}
		try {
			SerialPort_n.Write(data_si);
		} catch (Exception e_si) {
			z_n.err_s = "write_b(" + file_s + ")" + e_si.Message;
			close_v();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reads up to i_ii characters into data_s, returning 0 on success and 5 when the port is not
	/// open or the read throws.
	/// </summary>
	public int read(int i_ii) {
		if (SerialPort_n == null) {
			z_n.err_s = "serialport/Not Open";
			return 5;
		}
		try {
			char[] ca = new char[i_ii];
			int n_i = SerialPort_n.Read(ca, 0, i_ii);
			data_s = new string(ca, 0, n_i);
		} catch (Exception e_si) {
			z_n.err_s = "serialport(" + file_s + ")" + e_si.Message;
			close_v();
			return 5;
		}
		return 0;
	}

	/// <summary>
	/// s1_si is "port,baud,parity,dataBits,stopBits" with trailing fields optional. For example
	/// "COM3,19200,even" gives 19200 baud, Even parity, 8 data bits and one stop bit. Parity and
	/// stop-bit names are case-insensitive.
	/// </summary>
	public bool open_b(string s1_si, string s2_si) {
		if (SerialPort_n != null) {
			z_n.err_s = "serialport(" + file_s + ")/serialporty open";
			return false;
		}
		string[] sa = s1_si.Split(',');
		file_s = sa[0];
		int baudRate = 9600;
		if (1 < sa.Length && !z_n.to_int_b(ref baudRate, sa[1], '-')) {
			return false;
		}
		Parity parity;
		switch (2 >= sa.Length ? "NONE" : sa[2].ToUpper()) {
		case "EVEN": parity = Parity.Even; break;
		case "MARK": parity = Parity.Mark; break;
		case "NONE": parity = Parity.None; break;
		case "ODD": parity = Parity.Odd; break;
		case "SPACE": parity = Parity.Space; break;
		default:
			z_n.err_s = "serialport(Parity=" + sa[2] + ")(EVEN,MARK,NONE,ODD,SPACE) No good";
			return false;
		}
		int dataBits = 8;
		if (3 < sa.Length && !z_n.to_int_b(ref dataBits, sa[3], '-')) {
			return false;
		}
		StopBits stopBits;
		switch (4 >= sa.Length ? "ONE" : sa[4].ToUpper()) {
		case "NONE": stopBits = StopBits.None; break;
		case "ONE": stopBits = StopBits.One; break;
		case "ONEPOINTFIVE": stopBits = StopBits.OnePointFive; break;
		case "TWO": stopBits = StopBits.Two; break;
		default:
			z_n.err_s = "serialport(StopBits=" + sa[4] + ")(NONE,ONE,ONEPOINTFIVE,TWO) No good";
			return false;
		}
		try {
			SerialPort_n = new SerialPort(file_s, baudRate, parity, dataBits, stopBits);
			// An empty s2_si keeps the SerialPort default encoding.
			if (String.Empty != s2_si) {
				SerialPort_n.Encoding = z_n.Encoding_n(s2_si);
			}
			SerialPort_n.Open();
			SerialPort_n.DtrEnable = true;
			SerialPort_n.RtsEnable = true;
		} catch (Exception e_si) {
			z_n.err_s = "serialport(" + file_s + ")" + e_si.Message;
			close_v();
			SerialPort_n = null;
			return false;
		}
		return true;
	}

	/// <summary>
	/// Swallows close errors and clears the field so open_b can run again.
	/// </summary>
	public void close_v() {
		try {
			if (SerialPort_n != null) {
				SerialPort_n.Close();
				SerialPort_n.Dispose();
				SerialPort_n = null;
			}
		} catch (Exception) {
		}
	}
}
