using System;
using System.IO;
public class dir_dir_l
{
  private z_l z_n;
  private int sw;
  private string[] dir_sx;
  private int cnt;
  private int dir;
  public string dir_s = string.Empty;
  public dir_dir_l(z_l z_ni)
  {
    z_n = z_ni;
  }
  public bool next_b()
  {
    if (0 == sw || cnt >= dir_sx.Length)
    {
      close_v();
      return false;
    }
    dir_s = dir_sx[cnt].Substring(dir);
    cnt++;
    return true;
  }
  public bool open_b(string dir_si)
  {
    close_v();
    if (dir_si.Length == 0 || z_n.DIR_S[0] != dir_si[dir_si.Length - 1])
      dir_si += z_n.DIR_S;
    dir = dir_si.Length;
    try
    {
      dir_sx = Directory.GetDirectories(dir_si,"*");
    }
    catch (Exception e)
    {
      z_n.err_s = "DIR_DIR{" + dir_si + "} is not right(" + e.Message + ")";
      return false;
    }
    sw = 1;
    return true;
  }
  public void close_v()
  {
    if (1 == sw)
    {
      cnt = 0;
      sw = 0;
      dir = 0;
      dir_sx.Initialize();
      dir_s = string.Empty;
    }
  }
}
