/*
 * Moves short messages and files over sockets, with each reply or block led by a status byte where
 * the character '0' means success and any other first byte carries error text. send fires one
 * fixed-layout UDP datagram to each host in a semicolon list. client opens a TCP connection, sends
 * a signed command, then hands the same socket to write to receive a file or to read to stream a
 * local file out. read and write exchange blocks of one marker byte plus up to 1024 data bytes.
 * All methods report failure through z_l.err_s and an integer code.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;

public class socket_l
{ public socket_l ()
        {
        }
  /// <summary>
  /// Returns 0 only when every listed host got its datagram. rc_i is never reset, so one failing
  /// host makes the result 1 while the loop still tries the rest, and err_s collects each failure
  /// tagged with its host in parentheses.
  /// </summary>
  public int send(string no2_si, string name_si, string  message_si, z_l z_ni)
        { int k_i= 0 ;
          z_l z_i = z_ni ;
          Socket  sock_x = null ;
          string s_s ;
          Byte[] buffer_ai = new Byte [1026];
          const Byte SOH = (Byte)'0';
          buffer_ai[0] = SOH;
          string send_s  = string .Empty ;
          int size_i;
          int rc_i = 0 ;
          int port_i = 0;
          // An empty name_si still splits into one empty entry, which the lookup below turns into
          // the local machine's name.
          string[] s_sai = name_si.Split(';');
          z_i.err_s =string .Empty ;
          do
            { s_s =s_sai[k_i].Trim ();
              // The port is the text "654" followed by no2_si, parsed as a number, so no2_si "1"
              // gives 6541; text that does not parse throws and is recorded like a connection
              // failure.
              try  
                 {     port_i = System.Convert.ToInt32(
                            "654" +no2_si );
                       IPHostEntry hostinfo;
                       hostinfo = Dns.GetHostEntry(
                            string .Empty==s_s ?Dns.GetHostName ():s_s);
                       // Addresses are tried from last to first. For UDP, Connect only fixes the
                       // default destination, so the first socket reporting Connected is kept.
                       for(int i_i=hostinfo.AddressList.Length -1;0<=i_i;i_i--)
                       { IPEndPoint serve = new
                                 IPEndPoint(hostinfo.AddressList[i_i],port_i);
                         Socket s1 = new Socket(serve.AddressFamily,
                                 SocketType.Dgram,ProtocolType.Udp );
                         s1.Connect(serve );
                         if(s1.Connected )
                              { sock_x = s1 ;
                                break ;
                              }
                       }
                 }
              catch (Exception Exception_u)
                 { z_i.err_s  +="("+s_s+")"+Exception_u .Message ; 
                    rc_i = 1 ;
                    // The jump to the cleanup label still reaches the loop condition, so the next
                    // host is tried.
                    goto mark1 ;
                 }

              if ( null ==  sock_x  || ! sock_x.Connected)
                 { z_i.err_s +="("+s_s +")send{} Connect()";
                   rc_i = 1 ;
                   goto mark1 ;
                 }
              // The padded fields are 2, 4, 8, 10, 8 and 15 characters wide, a 47-character header
              // before the 128-wide message.
              send_s = z_i.fix_form_length_s(z_i.lang_s, 2) +
                       z_i.fix_form_length_s(z_i.test_s, 4) +
                       z_i.fix_form_length_s(z_i.system_s, 8) +
                       z_i.fix_form_length_s(z_i.job_s, 10) +
                       z_i.fix_form_length_s(z_i.person_s, 8) +
                       z_i.fix_form_length_s (Environment.MachineName.ToUpper(), 15) +
                       z_i.set_form_length_s(message_si, 128);
              // The value password_l.pwd15_setup_s computes from the packed text is put in front
              // of it.
              send_s =password_l.pwd15_setup_s(z_i,send_s )+send_s ;
              // The length is the UTF-8 byte count, which exceeds the character count when
              // non-ASCII characters are present.
              size_i = Encoding.UTF8.GetByteCount(send_s);
              Array.Copy(Encoding.UTF8.GetBytes(send_s),buffer_ai,size_i);
              try { sock_x.Send(buffer_ai, size_i, SocketFlags.None);
                  }
              catch (Exception Exception_u)
                  { z_i.err_s +="("+s_s +")"+Exception_u .Message ; 
                    rc_i = 1 ;
                  }
              // Both the jumps and normal flow land here, and nulling sock_x lets the next host
              // start without a socket.
              mark1:
              if ( sock_x != null)
                 { sock_x.Shutdown(SocketShutdown.Both);
                 }
              if (sock_x != null)
                 { sock_x.Close();
                   sock_x = null;
                  }
            }
        while (  ++k_i< s_sai.Length );
          return rc_i ;
        }


  /// <summary>
  /// Streams the local file out over the socket, waiting for a reply after each block before
  /// reading more. A reply whose first byte is not '0' stops the transfer, with the rest of that
  /// reply as err_s. Returns -1 for a local file error, 1 for a socket or peer error, and 0 once
  /// the final marker-only block is acknowledged.
  /// </summary>
  public int read(Socket Socket_ni, string file_si,z_l z_ni)
  {
    FileStream fileStream = null;
    BinaryReader binaryReader = null;
    Byte[] buffer_ai = new Byte[1026];
    Byte[] sbuf_ai = new Byte[1026];
    // Despite its name, the marker is the character '0', byte 48.
    const Byte SOH = (Byte)'0';
    sbuf_ai[0] = SOH;
    int rc_i;
    int len_i = 1 ;
    int rtncode_i = 0;

    try
      { fileStream = File.Open(file_si, FileMode.Open,
                FileAccess.Read, FileShare.Read);
        binaryReader = new BinaryReader(fileStream);
        }
    catch (Exception Exception_u)
      { z_ni.err_s = Exception_u.Message;
        rtncode_i = -1;
        goto mark1;
    }
    // Data goes in at offset 1, after the marker. At end of file Read returns 0, so len_i becomes
    // 1 and a marker-only block signals the end; for example, a 1500-byte file goes as blocks of
    // 1025, 477 and 1 bytes.
    do
      { try { len_i = 1 + binaryReader.Read(sbuf_ai, 1, 1024);
            }
        catch (Exception Exception_u)
          { z_ni.err_s = Exception_u.Message;
            rtncode_i = -1;
            goto mark1;
        }

        try
            { Socket_ni.Send(sbuf_ai, len_i, SocketFlags.None);
              rc_i = Socket_ni.Receive(buffer_ai, 1026, SocketFlags.None);
            }
        catch (Exception Exception_u)
          { z_ni.err_s = Exception_u.Message;
            rtncode_i = 1;
            goto mark1;
        }

        // Error text starts after the status byte; a one-byte reply leaves err_s empty.
        if (SOH != buffer_ai[0])
          { if (1 < rc_i)
              { z_ni.err_s = Encoding.UTF8.GetString(buffer_ai, 1, rc_i - 1);
              }
            else
              { z_ni.err_s = string.Empty;
            }

            rtncode_i = 1;
            goto mark1;
        }

        // The loop ends only after the end block has been acknowledged.
        if (1 == len_i)
            break;

      }
    while (true);

    mark1:
    if (binaryReader != null)
        binaryReader.Close();

    if (fileStream != null)
        fileStream.Close();

    return rtncode_i;
}

  /// <summary>
  /// Receives blocks into file_si until a marker-only block arrives. The file is created only after
  /// the first valid block, so a transfer refused at once leaves no file. Returns -1 for a local
  /// file error, 1 for a socket or peer error, and 0 on the end block; on any failure it deletes a
  /// file it created.
  /// </summary>
  public int write(Socket Socket_ni, string file_si, z_l z_ni)
  {
    FileStream fileStream = null;
    BinaryWriter binaryWriter = null;
    Byte[] buffer_ai = new Byte[1026];
    Byte[] sbuf_ai = new Byte[1026];
    const Byte SOH = (Byte)'0';
    sbuf_ai[0] = SOH;
    int rc_i;
    int len_i = 1;
    int rtncode_i = 0;
    bool file_b = false;

    do
      {
        try
          { rc_i = Socket_ni.Receive(buffer_ai, 1026, SocketFlags.None);
            // TCP may deliver a block in pieces, so while data is waiting the receive tops up to
            // 1025 bytes, one marker plus 1024 data bytes. For example, 600 bytes first leaves
            // room for 425 more, while a 1-byte block is not topped up.
            while (1 < rc_i && rc_i < 1025 && 0 < Socket_ni.Available)
              { int more_i = Socket_ni.Receive(buffer_ai, rc_i, 1025 - rc_i, SocketFlags.None);
                if (0 >= more_i)
                    break;
                rc_i += more_i;
              }
            }
        catch (Exception Exception_u)
          { z_ni.err_s = Exception_u.Message;
            rtncode_i = 1;
            goto mark1;
        }

        // Zero bytes means the peer closed the connection, which is treated like an error reply.
        if (0 == rc_i || SOH != buffer_ai[0])
          { if (1 < rc_i)
              { z_ni.err_s = Encoding.UTF8.GetString(buffer_ai, 1, rc_i - 1);
              }
            else
              { z_ni.err_s = string.Empty;
            }
            rtncode_i = 1;
            goto mark1;
        }

        // The file is created even when the first valid block is the end block, so an empty
        // transfer still leaves an empty file.
        if ( null == fileStream )
          { try
              { fileStream = new FileStream(file_si,
                    FileMode.Create, FileAccess.Write, FileShare.Read);
                binaryWriter = new BinaryWriter(fileStream);
                }
            catch (Exception Exception_u)
              { z_ni.err_s = Exception_u.Message;
                rtncode_i = -1;
                goto mark1;
            }
            file_b = true;

        }

        // The end block is not acknowledged here.
        if (1 >= rc_i)
            break;

        try
          { binaryWriter.Write(buffer_ai, 1, rc_i - 1);
            }
        catch (Exception Exception_u)
          { z_ni.err_s = Exception_u.Message;
            rtncode_i = -1;
            goto mark1;
        }

        // The acknowledgement is the single byte '0', since len_i stays 1.
        try
          { Socket_ni.Send(sbuf_ai, len_i, SocketFlags.None);
            }
        catch (Exception Exception_u)
          { z_ni.err_s = Exception_u.Message;
            rtncode_i = 1;
            goto mark1;
        }

      }
    while (true);

    mark1:
    if (binaryWriter != null)
        binaryWriter.Close();

    if (fileStream != null)
        fileStream.Close();

    // file_b limits the delete to a file this call created.
    if (0 != rtncode_i)
      { if (file_b)
            File.Delete(file_si);
      }

    return rtncode_i;
}

/// <summary>
/// Connects to z_ni.server_name_s on SERVICE_PORT_NO, sends the signed command, then runs the
/// transfer matching cmd_si. SERVER_BAT ends after the server's first reply. SERVER_PUT streams the
/// local file with read and waits for a final reply, and other commands receive into the local file
/// with write.
/// </summary>
public int client(string cmd_si,string path_si, string file_si,z_l z_ni)
   {
        Socket sock_x = null;
        Byte[] buffer_ai = new Byte[1026];
        Byte[] sbuf_ai = new Byte[1026];
        const Byte SOH = (Byte)'0';
        sbuf_ai[0] = SOH;
        string dirname_s = string.Empty;
        string send_s= string.Empty ;
        int size_i;
        int rc_i;
        int rtncode_i = 0;
        IPHostEntry hostinfo = null;
        int i_i;

        try
              {hostinfo =Dns.GetHostEntry (z_ni .server_name_s);
               // Addresses are tried from last to first. A failed Connect moves on to the next
               // address, and running out leaves i_i at -1.
               for (i_i=hostinfo.AddressList.Length-1;0<=i_i;i_i--) 
               {IPEndPoint serve = new
                       IPEndPoint(hostinfo.AddressList[i_i],z_ni.SERVICE_PORT_NO );
                Socket s1 = new
                     Socket(serve.AddressFamily,SocketType.Stream ,ProtocolType.Tcp );
                try { s1.Connect (serve );
                 }
                catch (Exception Exception_u)
                 { if(0 <= i_i)  continue ;
                   z_ni .err_s =Exception_u .Message ;
                   rtncode_i = 1;
                   goto mark1 ;
                 }
                 if (s1.Connected )
                 { sock_x = s1 ;
                     break ;
                 }
               }
               if ( i_i < 0)
                 { z_ni.err_s ="Connect("+z_ni.server_name_s +")";
                   rtncode_i = 1;
                   goto mark1 ;
                 }
              }
          catch (Exception Exception_u )
           {z_ni.err_s =Exception_u .Message ;
            rtncode_i = 1;
            goto mark1 ;
           }

          if ( null ==  sock_x  || ! sock_x.Connected)
              { z_ni.err_s ="Connected("+hostinfo .AddressList [i_i]+")";
                rtncode_i = 1;
                goto mark1 ;
              }
          // No separator is added between the bat_param_s text and file_si.
          send_s = "0" + cmd_si + " " + path_si 
                    + z_ni.bat_param_s ()+ file_si;
          // Six characters from position 8 of sql_time_s go into pwd15_server_name_s together with
          // the request but are not sent. The message becomes '0', that result, then the request
          // with its own leading '0'.
          send_s = "0" + password_l.pwd15_server_name_s(z_ni ,send_s 
                    +z_ni.sql_n .sql_time_s ().Substring (8,6)) +send_s ;
          size_i = Encoding.UTF8.GetByteCount(send_s);
          Array.Copy(Encoding.UTF8.GetBytes(send_s),buffer_ai,size_i);
          try { sock_x.Send(buffer_ai, size_i, SocketFlags.None);
               }
          catch (Exception Exception_u)
              { z_ni.err_s = Exception_u.Message;
                rtncode_i = 1 ;
                goto mark1 ;
              }
          // Only for commands accepted by equal_b here is the server's first reply read, and its
          // status byte decides whether to go on.
          if (z_ni.equal_b (cmd_si,"SERVER_PUT","SERVER_BAT"))
              {try
                   { rc_i = sock_x.Receive(buffer_ai, 1026, SocketFlags.None);
                     }
               catch (Exception Exception_u)
                   { z_ni.err_s = Exception_u.Message;
                     rtncode_i = 1;
                     goto mark1;
                     }

               if (SOH != buffer_ai[0])
                   { if (1 < rc_i)
                         { z_ni.err_s = Encoding.UTF8.GetString(buffer_ai, 1, rc_i - 1);
                           }
                     else
                         { z_ni.err_s = string .Empty ;
                        }

                     rtncode_i = 1;
                     goto mark1;
                     }
               if ("SERVER_BAT"==cmd_si )
                  { goto mark1 ;}
               }
          // The local file is path_s, DIR_S and file_si joined.
          dirname_s = z_ni.path_s + z_ni.DIR_S + file_si ;
          if ("SERVER_PUT" != cmd_si)
          {rtncode_i =write (sock_x ,dirname_s ,z_ni );
          }
       else
         {rtncode_i = read (sock_x ,dirname_s,z_ni );
         }
        // A local file error (-1) is reported to the server as '9' plus the error text; socket
        // errors (1) are not sent back.
        if (- 1 == rtncode_i)
          { send_s = "9"+z_ni.err_s ;
            size_i = Encoding.UTF8.GetByteCount(send_s);
            Array.Copy(Encoding.UTF8.GetBytes(send_s),buffer_ai,size_i);
            try { sock_x.Send(buffer_ai, size_i, SocketFlags.None);
           }
          catch (Exception Exception_u)
              { z_ni.err_s = Exception_u.Message;
                rtncode_i = 1;
              }
          }
        else if ("SERVER_PUT" ==cmd_si )
          {
            // After an upload, the server's final status reply decides success.
            try
              { rc_i = sock_x.Receive(buffer_ai, 1026, SocketFlags.None);
                }
            catch (Exception Exception_u)
              { z_ni.err_s = Exception_u.Message;
                rtncode_i = 1;
                goto mark1;
            } ;

            if (SOH != buffer_ai[0])
              {  if (1 < rc_i)
                     { z_ni.err_s = Encoding.UTF8.GetString(buffer_ai, 1, rc_i - 1);
                    }
                 else
                    { z_ni.err_s = string.Empty;
                    }
                 rtncode_i = 1;
            }
          }
       // sock_x is still null when no address connected, and the empty catch absorbs the exception
       // that Shutdown then raises.
       mark1:
        try
              { sock_x.Shutdown(SocketShutdown.Both);
                }
        catch (Exception )
            { }

        if (sock_x != null)
           { sock_x.Close();
              sock_x = null;
          }

        return rtncode_i;
}
  }
