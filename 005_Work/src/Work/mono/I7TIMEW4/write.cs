/*
 * Writes text records to a file, each followed by a Unix or Windows line ending. open_b reads an
 * encoding spec with an optional line-ending suffix after a comma, opens the file and sets sw.
 * write_b works only while sw is set, and it calls close_v when a write fails.
 */
using System;

public class write_l
{
  private string record_end_s;
  private z_l z_n;
  private readonly string UNIX_RECORD_END_S=""+'\n';
  private readonly string WINDOWS_RECORD_END_S=""+'\r'+'\n';

  private int sw=0;
  public string file_s="";
  private System.IO.FileStream FileStream_n=null;
  private System.IO.StreamWriter StreamWriter_n=null;

  public write_l(z_l z_ni) {
    z_n=z_ni;
  }

  public bool write_b(string data_si) {
    if(0==sw) {
      z_n.err_s="WRITE?_OPEN is not found";
      return false;
    }
    try {
      StreamWriter_n.Write(data_si+record_end_s);
    }
    catch(Exception e3) {
      z_n.err_s="WRITE?("+file_s+") is not right ("+e3.Message+")";
      close_v();
      return false;
    }
    return true;
  }

  public bool open_b(string file_si,string append_si,string encoding_si
   ) {
    string[] enc2_sx=encoding_si.Split(new char[1] { ',' });
    string down1_s="";
    if(1<enc2_sx.Length) { encoding_si=enc2_sx[0].Trim();
     down1_s=enc2_sx[1].ToUpper().Trim(); }

    if(1==sw) {
      z_n.err_s="WRITE?_OPEN{"+file_si+"} is not right (Already open)";
      return false;
    }
    // && binds before ||, so a Unix ending is used when there is no suffix and OS_S is "U", or
    // when the suffix is "U"; for example, "UTF-8,W" gives "\r\n".
    if(""==down1_s
     && "U"==z_n.OS_S || "U"==down1_s) record_end_s=UNIX_RECORD_END_S;
    else record_end_s=WINDOWS_RECORD_END_S;
    file_s=file_si;
    System.Text.Encoding enc1_t=z_n.Encoding_n
     ("/"==encoding_si ? "" : encoding_si);
    if(null==enc1_t) return false;
    try {
      // "ADD" appends, "OT" overwrites, and any other value uses CreateNew, which throws if the
      // file exists.
      FileStream_n=System.IO.File.Open(file_s,("ADD"==append_si ? System
       .IO.FileMode.Append : "OT"==append_si ? System.IO.FileMode.Create : System
       .IO.FileMode.CreateNew),System.IO.FileAccess.Write,System.IO.FileShare
       .Read);
      // An empty spec, or "/" when OS_S is "U", keeps StreamWriter's default encoding.
      if(""==encoding_si
       || "/"==encoding_si && "U"==z_n.OS_S) StreamWriter_n=new System
        .IO.StreamWriter(FileStream_n);
      else StreamWriter_n=new System.IO.StreamWriter(FileStream_n,
       enc1_t);
    }
    catch(Exception e1) {
      z_n.err_s="WRITE?_OPEN{"+file_s+"} is not right ("+e1.Message+")";
      close_v();
      return false;
    }
    sw=1;
    return true;
  }

  public void close_v() {
    // Closing the writer first flushes buffered text. The stream has its own try block, so it is
    // still released if the writer's close fails.
    try { if(null!=StreamWriter_n) { StreamWriter_n.Close();
     StreamWriter_n=null; } } catch(Exception e4) {
      z_n.err_s="WRITE?_CLOSE("+file_s+") is not right ("+e4.Message+")"; }
    try { if(null!=FileStream_n) { FileStream_n.Close(); FileStream_n=
     null; } } catch(Exception) {}
    sw=0;
  }
}
