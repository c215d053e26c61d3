/*
 * Reads a text file line by line and reports problems in the err_s of the shared z_l. open_b must
 * succeed first; read then returns 0 with the line in data_s, 1 at end of file and 5 on error.
 * close_v frees the streams and allows another open_b.
 */
using System;

public class read_l
{
  private z_l z_n;

  private int sw=0;
  private System.IO.FileStream FileStream_n=null;
  private System.IO.StreamReader StreamReader_n=null;
  public string file_s="";
  public string data_s="";

  public read_l(z_l z_ni) {
    z_n=z_ni;
  }

  public int read() {
    if(0==sw) {
      z_n.err_s="READ?_OPEN is not found";
      return 5;
    } 
    while(true) {
      try {
        data_s=StreamReader_n.ReadLine();
      }
      catch(Exception e2) {
        z_n.err_s="READ?_NEXT("+file_s+") is not right ("+e2.Message+")";
        close_v();
        return 5;
      }
      // Reaching the end does not close the streams, so close_v is still needed before reopening.
      if(null==data_s) { data_s=""; 
        z_n.err_s="READ?_NEXT("+file_s+") is not right (At end)";
        return 1;
      }
      // A line holding only character code 26 is skipped, and the next line is read.
      if(1==data_s.Length && 26==data_s[0]) continue;
      break;
    }
    return 0;
  }

  public bool open_b(string file_si,string encoding_si) {
    if(1==sw) {
      z_n.err_s="READ?_OPEN{"+file_s+"} is not right (Already open)";
      return false;
    }
    file_s=file_si;
    System.Text.Encoding enc1_t=z_n.Encoding_n
     ("/"==encoding_si ? "" : encoding_si);
    if(null==enc1_t) return false;
    try {
      FileStream_n = System.IO.File.Open(file_s,System.IO.FileMode.Open
       ,System.IO.FileAccess.Read,System.IO.FileShare.ReadWrite);
      // With no encoding, or / on a U system, StreamReader's default UTF-8 with byte-order-mark
      // detection applies; otherwise the Encoding_n result is used.
      if(""==encoding_si
       || "/"==encoding_si && "U"==z_n.OS_S) StreamReader_n = new System
        .IO.StreamReader(FileStream_n);
      else StreamReader_n = new System.IO.StreamReader(FileStream_n,
       enc1_t);
    }
    catch(Exception e1) {
      z_n.err_s="READ?_OPEN{"+file_s+"} is not right ("+e1.Message+")";
      close_v();
      return false;
    }
    sw=1;
    return true;
  }

  public void close_v() {
    // Close errors are ignored and sw is always reset, so this can be called again on a closed
    // reader.
    try { if(null!=StreamReader_n) { StreamReader_n.Close();
     StreamReader_n=null; } } catch(Exception) {}
    try { if(null!=FileStream_n) { FileStream_n.Close(); FileStream_n=
     null; } } catch(Exception) {}
    sw=0;
  }
}
