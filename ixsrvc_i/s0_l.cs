using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
class s0_l
{
  private z_l z_n;
  private server_l server_n;
  private int ip46 = 4;
  private Thread t;
  private Socket Socket_n;

  public s0_l(z_l z_ni,server_l server_ni,int ip46_i)
  {
    z_n = z_ni;
    server_n = server_ni;
    ip46 = ip46_i;
  } // public s0_l(z_l z_ni,server_l server_ni,int ip46_i)

  public void go()
  {
    try
    {
      IPEndPoint IPEndPoint_o;
      IPEndPoint_o = new IPEndPoint(4 != ip46 ? IPAddress.IPv6Any : IPAddress.Any,z_n.SERVICE_PORT_NO);
      Socket_n = new Socket(IPEndPoint_o.Address.AddressFamily,SocketType.Stream,ProtocolType.Tcp);
      Socket_n.ExclusiveAddressUse = false;
      Socket_n.Bind(IPEndPoint_o);
      Socket_n.Listen(Int32.MaxValue);
    }
    catch (Exception e)
    {
      server_n.log_file(9,"Socket(" + ip46 + ")" + e.Message,z_n);
      return;
    }
    for (;;)
    {
      try
      {
        Socket Socket_o = Socket_n.Accept();
        server_thread_l server_thread_o = new server_thread_l(Socket_o,new z_l(),server_n);
        t = new Thread(new ThreadStart(server_thread_o.go));
        t.Start();
      }
      catch (Exception e)
      {
        server_n.log_file(9,"Socket(" + ip46 + ")" + e.Message,z_n);
      }
    }
  }
  public void abort()
  {
    Socket_n.Shutdown(SocketShutdown.Both);
    Socket_n.Close();
    t.Abort();
  } // public void abort()
} // class s0_l
