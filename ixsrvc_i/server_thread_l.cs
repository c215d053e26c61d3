using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using Microsoft.Win32;
class server_thread_l
{
  private Socket Socket_n;
  private byte zero_y = 48;
  private byte[] get_yx;
  private byte[] put_yx;
  private int get_length;
  private int put_length = 1;
  private z_l z_n;
  private server_l server_n;
  private socket_l socket_o;

  public server_thread_l(Socket Socket_ni,z_l z_ni,server_l server_ni)
  {
    Socket_n = Socket_ni;
    z_n = z_ni;
    server_n = server_ni;
    get_yx = new byte[1 + 1024 + 1];
    put_yx = new byte[1 + 1024 + 1];
    put_yx[0] = zero_y;
    socket_o = new socket_l();
  } // public server_thread_l(Socket Socket_ni,z_l z_ni,server_l server_ni)

  public void go()
  {
    string command_s = String.Empty;
    string file_s;
    string batch_s;
    string dir_s;
    string server_send_get_data_s;
    int ret = 0;
    Environment.SetEnvironmentVariable("I_FRAMEWORK",z_n.FRAMEWORK_S);
    do
    {
      try
      {
        get_length = Socket_n.Receive(get_yx,1024 + 1,SocketFlags.None);
      }
      catch (Exception e)
      {
        z_n.err_s = e.Message;
        ret = 1;
        break;
      }
      server_send_get_data_s = System.Text.Encoding.UTF8.GetString(get_yx,1,Math.Max(get_length - 1,0));
      if (server_send_get_data_s.Length < 15)
      {
        z_n.err_s = "Password No good(Length)";
        ret = -1;
        break;
      }
      bool password_b = false;
      {
        string setup_s = z_n.datetime_s(DateTime.Now,0).Substring(8,6);
        for (int i = 0;i < 10;i++)
        {
          if (server_send_get_data_s.Substring(0,15) == password_l.pwd15_server_name_s(z_n,server_send_get_data_s.Substring(15) + setup_s))
          {
            password_b = true;
            break;
          }
          setup_s = z_n.before_one_sec_s(setup_s);
        }
      }
      if (! password_b)
      {
        z_n.err_s = "password No good";
        ret = -1;
        break;
      }
      server_send_get_data_s = server_send_get_data_s.Substring(16);
      if (! z_n.dot_dot_check_b(server_send_get_data_s))
      {
        z_n.err_s = "../ found";
        ret = -1;
        break;
      }
      if (zero_y != get_yx[0])
      {
        z_n.err_s = server_send_get_data_s.Substring(1);
        ret = -1;
        break;
      }
      {
        string[] server_send_get_data_sx = server_send_get_data_s.Split(' ');
        if (8 > server_send_get_data_sx.Length)
        {
          z_n.err_s = server_send_get_data_s.Substring(1);
          ret = -1;
          break;
        }
        command_s = server_send_get_data_sx[0];
        dir_s = server_send_get_data_sx[1];
        z_n.lang_system_s = server_send_get_data_sx[3];
        z_n.test_s = z_n.real_test_s = server_send_get_data_sx[4];
        z_n.system_s = server_send_get_data_sx[5];
        z_n.job_s = server_send_get_data_sx[6];
        batch_s = server_send_get_data_sx[7];
        if ("SERVER_BAT" != command_s)
        {
          file_s = z_n.server_tmp_path_s() + z_n.DIR_S + batch_s;
          if ("SERVER_GET" == command_s && "TMP" != dir_s)
          {
            if (dir_s.StartsWith("SHARE"))
            {
              file_s = z_n.server_i_file_path_s() + z_n.DIR_S + dir_s + z_n.DIR_S + batch_s;
            }
            else
            {
              file_s = z_n.server_file_path_s() + z_n.DIR_S + z_n.test_s + z_n.DIR_S + dir_s + z_n.DIR_S + batch_s;
            }
          }
          file_s = file_s.Replace('\\','/');
          if ("SERVER_PUT" == command_s)
          {
            try
            {
              Socket_n.Send(put_yx,put_length,SocketFlags.None);
            }
            catch (Exception e)
            {
              z_n.err_s = e.Message;
              ret = 1;
              break;
            }
            ret = socket_o.write(Socket_n,file_s,z_n);
            break;
          }
          ret = socket_o.read(Socket_n,file_s,z_n);
          break;
        } // ("SERVER_BAT" != command_s)
        try
        {
          Directory.SetCurrentDirectory(z_n.server_tmp_path_s());
        }
        catch (Exception)
        {
          z_n.err_s = "Directory (" + z_n.server_tmp_path_s() + ")";
          ret = -1;
          break;
        }
        dir_s = z_n.server_file_path_s() + z_n.DIR_S + "BAT" + z_n.DIR_S + dir_s;
        int cnt;int i;
        for (cnt = i = 0;server_send_get_data_s.Length > cnt && 2 > i;cnt++)
        {
          if (server_send_get_data_s[cnt] == ' ')
            i++;
        }
        Process Process_o;
        try
        {
          string[] arg_sx = server_send_get_data_s.Substring(cnt).Replace("\\","\\\\").Replace("\"","\\\"").Split(new char[] {' '},StringSplitOptions.RemoveEmptyEntries);
          Process_o = Process.Start(new ProcessStartInfo(dir_s,"\"" + String.Join("\" \"",arg_sx) + "\"") { UseShellExecute = false,WorkingDirectory = z_n.server_tmp_path_s() });
          Process_o.WaitForExit();
        }
        catch (Exception)
        {
          z_n.err_s = "Command error " + dir_s + " " + server_send_get_data_s.Substring(cnt);
          ret = -1;
          break;
        }
        try
        {
          Directory.SetCurrentDirectory(z_n.os_drive_s + z_n.DIR_S);
        }
        catch (Exception)
        {
        }
      }
    } while (false);
    if (ret == -1 || "SERVER_PUT" == command_s || "SERVER_BAT" == command_s)
    {
      if (ret == -1)
      {
        string work_s = "9" + z_n.err_s;
        put_length = System.Text.Encoding.UTF8.GetByteCount(work_s);
        Array.Copy(System.Text.Encoding.UTF8.GetBytes(work_s),put_yx,put_length);
      }
      try
      {
        Socket_n.Send(put_yx,put_length,SocketFlags.None);
      }
      catch (Exception e)
      {
        z_n.err_s = e.Message;
        ret = 1;
      }
    }
    Socket_n.Shutdown(SocketShutdown.Both);
    Socket_n.Close();
    if (ret == 1 && String.Empty != z_n.err_s)
    {
      server_n.log_file(9,z_n.err_s,z_n);
    }
  } // go
}
