using System;
using System.IO;
using System.Net.Sockets;
using Microsoft.Win32;
public class socket_l
{
  public socket_l() // Initialize
  {
  } // public socket_l()

  /// <summary>
  /// Sends the file in chunks of up to 1024 bytes, each led by the byte 48, and waits for a reply
  /// after each one. A chunk with no data marks the end. Returns 0 on success, -1 on a file error,
  /// 1 on a socket or peer error.
  /// </summary>
  public int read(Socket Socket_ni,string file_si,z_l z_ni)
  {
    FileStream FileStream_o = null;
    BinaryReader BinaryReader_o = null;
    // One status byte, then up to 1024 data bytes.
    byte[] get_yx = new byte[1 + 1024 + 1];
    byte[] put_yx = new byte[1 + 1024 + 1];
    byte zero_y = 48;
    put_yx[0] = zero_y;
    int get_length;
    int put_length = 1;
    int ret = 0;
    try
    {
      FileStream_o = File.Open(file_si,FileMode.Open,FileAccess.Read,FileShare.Read);
      BinaryReader_o = new BinaryReader(FileStream_o);
    }
    catch (Exception e)
    {
      z_ni.err_s = e.Message;
      ret = -1;
    }
    while (0 == ret)
    {
      try
      {
        put_length = BinaryReader_o.Read(put_yx,1,1024) + 1;
      }
      catch (Exception e)
      {
        z_ni.err_s = e.Message;
        ret = -1;
        break;
      }
      try
      {
        Socket_ni.Send(put_yx,put_length,SocketFlags.None);
        get_length = Socket_ni.Receive(get_yx,1024 + 1,SocketFlags.None);
      }
      catch (Exception e)
      {
        z_ni.err_s = e.Message;
        ret = 1;
        break;
      }
      // Any other first byte is a rejection, and the rest of the reply is the peer's error text in
      // UTF-8.
      if (zero_y != get_yx[0])
      {
        if (1 < get_length)
        {
          z_ni.err_s = System.Text.Encoding.UTF8.GetString(get_yx,1,get_length - 1);
        }
        else
        {
          z_ni.err_s = String.Empty;
        }
        ret = 1;
        break;
      }
      // The data-less end chunk has been sent and acknowledged.
      if (1 == put_length)
        break;
    }
    if (null != BinaryReader_o)
      BinaryReader_o.Close();
    if (null != FileStream_o)
      FileStream_o.Close();
    return ret;
  }
  /// <summary>
  /// Receives what read sends, with the same return codes. A message holding only the status byte
  /// ends the transfer. Each data chunk is acknowledged with a single byte 48.
  /// </summary>
  public int write(Socket Socket_ni,string file_si,z_l z_ni)
  {
    FileStream FileStream_o = null;
    BinaryWriter BinaryWriter_o = null;
    byte[] get_yx = new byte[1 + 1024 + 1];
    byte[] put_yx = new byte[1 + 1024 + 1];
    byte zero_y = 48;
    put_yx[0] = zero_y;
    int get_length;
    int put_length = 1;
    int ret = 0;
    bool file_open_b = false;
    for (;;)
    {
      try
      {
        get_length = Socket_ni.Receive(get_yx,1024 + 1,SocketFlags.None);
        // TCP may split one message. Keep reading until 1025 bytes are held or nothing more is
        // waiting.
        while (1 < get_length && get_length < 1024 + 1 && 0 < Socket_ni.Available)
        {
          int more_length = Socket_ni.Receive(get_yx,get_length,1024 + 1 - get_length,SocketFlags.None);
          if (0 >= more_length)
            break;
          get_length += more_length;
        }
      }
      catch (Exception e)
      {
        z_ni.err_s = e.Message;
        ret = 1;
        break;
      }
      // Zero bytes means the peer closed the connection.
      if (0 == get_length || zero_y != get_yx[0])
      {
        if (1 < get_length)
        {
          z_ni.err_s = System.Text.Encoding.UTF8.GetString(get_yx,1,get_length - 1);
        }
        else
        {
          z_ni.err_s = String.Empty;
        }
        ret = 1;
        break;
      }
      // The file is created on the first accepted message, so an immediate end message still
      // leaves an empty file.
      if (null == FileStream_o)
      {
        try
        {
          FileStream_o = new FileStream(file_si,FileMode.Create,FileAccess.Write,FileShare.Read);
          BinaryWriter_o = new BinaryWriter(FileStream_o);
        }
        catch (Exception e)
        {
          z_ni.err_s = e.Message;
          ret = -1;
          break;
        }
        file_open_b = true;
      }
      if (1 >= get_length)
        break;
      try
      {
        BinaryWriter_o.Write(get_yx,1,get_length - 1);
      }
      catch (Exception e)
      {
        z_ni.err_s = e.Message;
        ret = -1;
        break;
      }
      try
      {
        Socket_ni.Send(put_yx,put_length,SocketFlags.None);
      }
      catch (Exception e)
      {
        z_ni.err_s = e.Message;
        ret = 1;
        break;
      }
    }
    if (null != BinaryWriter_o)
      BinaryWriter_o.Close();
    if (null != FileStream_o)
      FileStream_o.Close();
    // On any failure after creation, the partial file is removed.
    if (0 != ret)
    {
      if (file_open_b)
        File.Delete(file_si);
    }
    return ret;
  }
}
