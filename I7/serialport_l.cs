/*
 * Wraps one serial port opened from a comma-separated spec string, then writes text to it and
 * reads text from it, reporting each failure by setting z_n.err_s and returning a failure value.
 * SerialPort_n is the only state that marks the port open. open_b must succeed before write_b or
 * read can work. A write or read that throws closes the port, so any later call fails with a Not
 * Open message until open_b runs again.
 */
using System;

public class serialport_l
{ z_l   z_n;

      /// <summary>
      /// Null means closed; open_b sets it, and close_v clears it.
      /// </summary>
      System.IO.Ports.SerialPort   SerialPort_n;
    
  /// <summary>
  /// file_s holds the port name from the first spec field and tags error messages; data_s holds the
  /// text from the last successful read.
  /// </summary>
  public string file_s = string .Empty ,
                data_s = string .Empty ;
  public serialport_l (z_l z_ni)
        { z_n = z_ni ;
        }
  public bool write_b(string data_si)
         {if (SerialPort_n == null)
              { z_n.err_s = "Write/Not Open";
                return false ;
              }
          try { SerialPort_n.Write(data_si);
              }
          catch (Exception Exception_u)
              { z_n.err_s  ="write_b("+file_s+")"+Exception_u .Message ; 
                 close_v ();
                return false ;
              }
          return true ;
         }
  /// <summary>
  /// Returns 0 on success and 5 on failure. Reads up to i_ii chars, and data_s keeps only the n_i
  /// chars actually read: asking for 64 with 10 waiting gives a 10-char string.
  /// </summary>
  public int read(int i_ii)
         {if (SerialPort_n == null)
              { z_n.err_s = "serialport/Not Open";
                return 5 ;
              }
          try 
              { char[] data_cx = new Char[i_ii] ;
                int n_i = SerialPort_n.Read (data_cx,0,i_ii);
                data_s = new String (data_cx,0,n_i );
              }
          catch (Exception Exception_u)
              { z_n.err_s  ="serialport("+file_s+")"+Exception_u .Message ; 
                 close_v ();
                return 5 ;
              }
          return 0 ;
         }
   /// <summary>
   /// s1_si is "name,baud,parity,databits,stopbits", and missing trailing fields default to 9600,
   /// NONE, 8 and ONE, so "COM3,115200" opens COM3 at 115200, no parity, 8 data bits, one stop bit.
   /// A non-empty s2_si picks the text encoding.
   /// </summary>
   public bool open_b(string s1_si,string s2_si)
        {
          if(SerialPort_n!=null)
            { z_n .err_s ="serialport("+file_s+")/serialporty open";
              return false;
            }
          string[] arg_sx = s1_si.Split (',');
          file_s =arg_sx [0] ;
          int baud_rate_i = 9600 ;
          if( 1 < arg_sx .Length && ! z_n.to_int_b(ref baud_rate_i ,arg_sx [1],'-'))
            { return false ;
            }
          System.IO.Ports .Parity Parity_x;
          // ToUpper makes the parity and stop-bit names case-insensitive.
          string option_s =2>=arg_sx .Length ? "NONE":arg_sx[2].ToUpper ();
          switch(option_s)
            { case "EVEN":Parity_x =System.IO.Ports.Parity.Even ; break;
              case "MARK":Parity_x =System.IO.Ports.Parity.Mark ; break;
              case "NONE":Parity_x =System.IO.Ports.Parity.None ; break;
              case "ODD": Parity_x =System.IO.Ports.Parity.Odd  ; break;
              case "SPACE":Parity_x =System.IO.Ports.Parity.Space ; break;
              default:
                    { z_n .err_s ="serialport(Parity="+arg_sx [2]+")(EVEN,MARK,NONE,ODD,SPACE) No good";
                      return false;
                    }
            } 
          int data_bits_i = 8 ;
          if(3 < arg_sx .Length && ! z_n.to_int_b(ref data_bits_i ,arg_sx [3],'-'))
            { return false ;
            }
          option_s =4>=arg_sx .Length ? "ONE":arg_sx [4].ToUpper ();
          
          System.IO.Ports .StopBits StopBits_x;
          switch(option_s)
            { case "NONE":StopBits_x =System.IO.Ports.StopBits.None ; break;
              case "ONE":StopBits_x =System.IO.Ports.StopBits.One ; break;
              case "ONEPOINTFIVE":StopBits_x =System.IO.Ports.StopBits.OnePointFive ; break;
              case "TWO":StopBits_x =System.IO.Ports.StopBits.Two ; break;
              default:
                    { z_n .err_s ="serialport(StopBits="+arg_sx [4]+")(NONE,ONE,ONEPOINTFIVE,TWO) No good";
                      return false ;
                    }
            } ;

          try
             { SerialPort_n =new System.IO.Ports.SerialPort (file_s,baud_rate_i,Parity_x ,data_bits_i,StopBits_x );
               // The encoding is set before Open, and DTR and RTS are raised only after the port
               // is open.
               if (string.Empty !=s2_si)
                   { SerialPort_n.Encoding =z_n.Encoding_n(s2_si);
                   }
               SerialPort_n.Open ();
               SerialPort_n.DtrEnable = true;
               SerialPort_n.RtsEnable = true;
             }
          catch (Exception Exception_u )
             { z_n.err_s  ="serialport("+file_s+")"+Exception_u .Message ; 
                close_v ();
                SerialPort_n =null;
                return false ;
             }
          return true ;
        }
  /// <summary>
  /// Does nothing when already closed and ignores any exception from Close or Dispose; the field
  /// becomes null only when both calls return.
  /// </summary>
  public void close_v()
        {try { if (SerialPort_n != null)
                      { SerialPort_n.Close ();
                        SerialPort_n.Dispose ();
                        SerialPort_n =null;
                        }
             }
         catch (Exception){}
        }
 }
