using System;
using System.Threading;
using System.Net.Sockets;
using Microsoft.Win32;
public class ixsrvc_i
{
  public ixsrvc_i()
  {
  }

  static void Main()
  {
    z_l z = new z_l();
    server_l server = new server_l();
    server.log_file(0,"Begin",z);
    server.log_file(1,"Start",z);
    Thread t4,t6;
    try
    {
      s0_l s0_4_n = (new s0_l(z,server,4));
      t4 = new Thread(new ThreadStart(s0_4_n.go));
      t4.Start();
    }
    catch (Exception e)
    {
      server.log_file(9,"Thread(4)" + e.Message,z);
    }
    try
    {
      s0_l s0_6_n = (new s0_l(z,server,6));
      t6 = new Thread(new ThreadStart(s0_6_n.go));
      t6.Start();
    }
    catch (Exception e)
    {
      server.log_file(9,"Thread(6)" + e.Message,z);
    }
  } // static void Main()
} // public class ixsrvc_i
