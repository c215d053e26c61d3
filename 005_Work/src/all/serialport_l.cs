/*
 * Wraps one serial port that is opened from a comma-separated settings string, then written to or
 * read from, with every failure reported as text in z_n.err_s rather than thrown. open_b must
 * succeed before write_b or read can do anything, and it refuses to run while a port is already
 * open. Any I/O or open failure calls close_v, so after an error the object is back in the closed
 * state and can be opened again.
 */
using System;
using System.IO.Ports;

public class serialport_l {
  private z_l z_n;
  /// <summary>
  /// Null means closed: open_b sets it, and close_v clears it.
  /// </summary>
  private SerialPort SerialPort_n=null;

  public string
        file_s="",
        data_s="";

  public serialport_l(z_l z_ni) {
    z_n=z_ni;
  }

  /// <summary>
  /// Returns false when the port is not open or the write throws, and in the second case the port
  /// is also closed.
  /// </summary>
  public bool write_b(string data_si) {

    if(null==SerialPort_n){
      z_n.err_s="Write/Not Open";
      return false;
    }

    try {
      SerialPort_n.Write(data_si);
    }
    catch(Exception e){
      z_n.err_s="write_b("+file_s+")"+e.Message;
      this.close_v();
      return false;
    }

    return true;
  }

  /// <summary>
  /// Returns 0 on success and 5 on failure, leaving the received text in data_s; Read may return
  /// fewer than i_ii characters, and data_s holds only those.
  /// </summary>
  public int read(int i_ii) {
    if(null==SerialPort_n){
      z_n.err_s="serialport/Not Open";
      return 5;
    }

    try {
      char[] arr=new char[i_ii];
      int n_i=SerialPort_n.Read(arr,0,i_ii);
      data_s=new string(arr,0,n_i);
    }
    catch(Exception e){
      z_n.err_s="serialport("+file_s+")"+e.Message;
      this.close_v();
      return 5;
    }

    return 0;
  }

  public bool open_b(string s1_si,string s2_si) {
    string[] parm;

    if(null!=SerialPort_n){
      z_n.err_s="serialport("+file_s+")/serialporty open";
      return false;
    }

    // Fields are name, baud, parity, data bits and stop bits, and missing trailing fields fall
    // back to 9600, NONE, 8 and ONE; for example "COM3" alone opens COM3 at 9600 with 8 data bits,
    // no parity and one stop bit.
    parm=s1_si.Split(',');
    file_s=parm[0];

    int baud_rate_i=9600;
    if(1<parm.Length)
    {if(!z_n.to_int_b(ref baud_rate_i,parm[1],'-')) return false;}

    Parity parity_i;
    switch(2<parm.Length?parm[2].ToUpper():"NONE")
    {
      case "EVEN": parity_i=Parity.Even; break;
      case "MARK": parity_i=Parity.Mark; break;
      case "NONE": parity_i=Parity.None; break;
      case "ODD": parity_i=Parity.Odd; break;
      case "SPACE": parity_i=Parity.Space; break;
      default:
        z_n.err_s="serialport(Parity="+parm[2]+")(EVEN,MARK,NONE,ODD,SPACE) No good";
        return false;
    }

    int data_bits_i=8;
    if(3<parm.Length)
    {if(!z_n.to_int_b(ref data_bits_i,parm[3],'-')) return false;}

    StopBits stop_bits_i;
    switch(4<parm.Length?parm[4].ToUpper():"ONE")
    {
      case "NONE": stop_bits_i=StopBits.None; break;
      case "ONE": stop_bits_i=StopBits.One; break;
      case "ONEPOINTFIVE": stop_bits_i=StopBits.OnePointFive; break;
      case "TWO": stop_bits_i=StopBits.Two; break;
      default:
        z_n.err_s="serialport(StopBits="+parm[4]+")(NONE,ONE,ONEPOINTFIVE,TWO) No good";
        return false;
    }

    try {
      SerialPort_n=new SerialPort(file_s,baud_rate_i,
        parity_i,data_bits_i,stop_bits_i);
      // An empty s2_si keeps the SerialPort default encoding.
      if(""!=s2_si)
        SerialPort_n.Encoding=z_n.Encoding_n(s2_si);
      SerialPort_n.Open();

      // DTR and RTS are raised only after Open has succeeded.
      SerialPort_n.DtrEnable=true;
      SerialPort_n.RtsEnable=true;
    }
    catch(Exception e){
      z_n.err_s="serialport("+file_s+")"+e.Message;
      this.close_v();
      SerialPort_n=null;
      return false;
    }

    return true;
  }

  public void close_v() {
    try {
      if(null!=SerialPort_n){
        SerialPort_n.Close();
        SerialPort_n.Dispose();
        SerialPort_n=null;
      }
    }
    catch(Exception){}
  }
}
