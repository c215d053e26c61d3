/*
 * Wraps one SerialPort held in sp_o: open parses a comma-separated spec into port name, baud rate,
 * parity, data bits and stop bits, then opens the port with DTR and RTS raised, and write, read
 * and close all act on that port. Errors are reported by setting z.err_s instead of throwing. Any
 * exception in write, read or open closes the port, so the caller must open it again before
 * further use.
 */
using System;
using System.IO.Ports;
using System.Text;

public class ic_serialport {
    private ic_z                z;
    private SerialPort          sp_o  = null;
    public string               file_s = "";
    public string               data_s = "";
//
    public ic_serialport(ic_z i_z) {
        z = i_z;
    }
    // ---------------------------
    // 01 write
    // ---------------------------
    public bool write(string i_data_s) {
		if (null == sp_o) {
			z.err_s = "Write/Not Open";
			return false;
		}
		try {
            sp_o.Write(i_data_s);
		}
        catch (Exception e) {
            z.err_s = "write(" + file_s + ")" + e.Message;
            close();
            return false;
        }
        return true;
	}
    // ---------------------------
    // 02 read
    // ---------------------------
    public int read(int i_i) {
		if (null == sp_o) {
			z.err_s = "serialport/Not Open";
			return 5;
		}
		try {
            char[] a_c = new char[i_i];
            // Read can return fewer than i_i characters, so only the first n_i become data_s; for
            // example, i_i 10 with 3 characters received gives a 3-character string.
            int n_i = sp_o.Read(a_c, 0, i_i);
            data_s = new String(a_c, 0, n_i);
		}
        catch (Exception e) {
            z.err_s = "serialport(" + file_s + ")" + e.Message;
            close();
            return 5;
        }
        return 0;
	}
    // ---------------------------
    // 03 open
    // ---------------------------
    public bool open(string i1_s, string i2_s) {	// "port,bps,parity,bit,stop","encoding"
        // A second open without close fails and leaves the existing port untouched.
        if (null != sp_o) {
            z.err_s = "serialport(" + file_s + ")/serialporty open";
            return false;
        }
        string[]    a_s = i1_s.Split(new char[]{','});
        file_s = a_s[0];			// com1
        int         bps = 9600;		// bps(9600)
        // Missing fields keep their defaults, so "COM1" alone opens at 9600 baud, no parity, 8
        // data bits and one stop bit; a field that to_int rejects aborts before anything is
        // opened.
        if (1 < a_s.Length) if (!z.to_int(ref bps, a_s[1], '-')) return false;
        Parity      p;				//,Parity(NONE)
        // Matching is case-insensitive through ToUpper.
        switch ((2 < a_s.Length ? a_s[2].ToUpper() : "NONE")) {
        case "EVEN":
            p = Parity.Even; break;
        case "MARK":
            p = Parity.Mark; break;
        case "NONE":
            p = Parity.None; break;
        case "ODD":
            p = Parity.Odd; break;
        case "SPACE":
            p = Parity.Space; break;
        default:
            z.err_s = "serialport(Parity=" + a_s[2] + ")NG(EVEN,MARK,NONE,ODD,SPACE)";
            return false;
        }
        //					// bit,DataBits(8)
        int         bit = 8;
        if (3 < a_s.Length) if (!z.to_int(ref bit, a_s[3], '-')) return false;
        //					// stop,StopBits(ONE)
        StopBits    s;
        switch ((4 < a_s.Length ? a_s[4].ToUpper() : "ONE")) {
        case "NONE":
            s = StopBits.None; break;
        case "ONE":
            s = StopBits.One; break;
        case "ONEPOINTFIVE":
            s = StopBits.OnePointFive; break;
        case "TWO":
            s = StopBits.Two; break;
        default:
            z.err_s = "serialport(StopBits=" + a_s[4] + ")NG(NONE,ONE,ONEPOINTFIVE,TWO)";
            return false;
        }
        try {
            sp_o = new SerialPort(file_s, bps, p, bit, s);
            // An empty encoding name keeps the SerialPort default encoding.
            if ("" != i2_s) sp_o.Encoding = z.encoding(i2_s);
            sp_o.Open();
            sp_o.DtrEnable = true;
            sp_o.RtsEnable = true;
        }
        catch (Exception e) {
            z.err_s = "serialport(" + file_s + ")" + e.Message;
            close();
            sp_o = null;
            return false;
        }
        return true;
	}
    // ---------------------------
    // 09 close
    // ---------------------------
    public void close() {
        try {
            if (null != sp_o) {
                sp_o.Close();
                sp_o.Dispose();
                sp_o = null;
            }
        }
		catch (Exception)	{	// __IGNORE__
        }
    }
}
