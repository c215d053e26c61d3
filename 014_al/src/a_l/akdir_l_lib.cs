/*
 * Provides stateful helpers that list a directory's files or subdirectories, read a text file line
 * by line, and write lines to a text file, all sharing one FileContext for the separator, encoding
 * lookup, OS setting and error text. Each class is used as open_b, then repeated next_b, ReadNext
 * or write_b calls, then close_v. The sw field is 1 while something is open, and calls made while
 * it is 0 fail. File system exceptions are caught here: the call returns false or a nonzero code
 * and puts a message in err_s on the context. Each listing class takes a snapshot array when it
 * opens and returns one name per call, with the opened directory prefix cut off.
 */
using System;

//##############################################################################
public class dir_l                                    //### ディレクトリ-FILE一覧
                                                      //############################################################################
{
  private FileContext     z_n;
  /// <summary>
  /// Full paths returned by GetFiles at open_b; files added or removed later are not seen by
  /// next_b.
  /// </summary>
  private string[] file_sx;
  /// <summary>
  /// 1 while a listing is open, 0 otherwise; next_b and close_v test it before touching file_sx.
  /// </summary>
  private int     sw   = 0;
  /// <summary>
  /// Index of the next entry in file_sx to hand out.
  /// </summary>
  private int     cnt  = 0;
  /// <summary>
  /// Length of the directory path including its trailing separator, used to strip that prefix from
  /// each entry.
  /// </summary>
  private int     dir  = 0;

  public  string  file_s            = "";//ファイル名（フルパス、ディレクトリ部はトリミング済）
  public  string  last_write_time_s = "";//最終更新日時

//##############################################################################
public dir_l( FileContext  z_ni )                     //### 初期化                                                       02/12/19
//##############################################################################
{
  z_n     = z_ni;
}
//##############################################################################
public bool next_b()                                  //### 次を取得
                                                      //############################################################################
{
  // Testing sw first keeps file_sx from being read before any open; an exhausted listing closes
  // itself, so later calls keep returning false until open_b is called again.
  if( 0 == sw || cnt >= file_sx.Length ) { close_v(); return false; }

  // Example: opening "data" with separator "/" gives "data/" and dir 5, so the entry "data/a.txt"
  // yields file_s "a.txt".
  file_s = file_sx[cnt].Substring( dir );
  // The last write time of the same full path, formatted by the context's datetime_s with 0 as its
  // second argument.
  last_write_time_s = z_n.datetime_s( System.IO.Directory.GetLastWriteTime( file_sx[cnt] ),0 );
  ++cnt;

  return true;
}
//##############################################################################
public bool open_b( string dir_si )                   //### 開く
                                                      //############################################################################
{
  // Opening again drops any earlier listing and restarts the index at 0.
  close_v();

  // Adds the separator when the path is empty or does not end with the first character of DIR_S,
  // so dir always covers the separator; an empty path becomes just DIR_S.
  if( 0 == dir_si.Length || z_n.DIR_S[0] != dir_si[dir_si.Length-1] )
  dir_si += z_n.DIR_S;

  dir = dir_si.Length;

  // The "*" pattern with no search option lists only files directly in this directory; on failure
  // sw stays 0, so next_b returns false at once.
  try                       { file_sx = System.IO.Directory.GetFiles( dir_si,"*" ); }
  catch( Exception e ) { z_n.err_s = "DIR{" + dir_si + "} is not right(" +
                                     e.Message + ")";return false; }
  sw = 1;

  return true;
}
//##############################################################################
public void close_v()                                 //### 閉じる
                                                      //############################################################################
{
  // An unopened object has nothing to reset, and returning here also avoids touching a file_sx
  // that was never assigned.
  if( 0 == sw ) return;

  cnt =       0;
  sw =        0;
  dir =       0;
  file_sx.Initialize();
  file_s =    "";
  last_write_time_s =    "";
}
}
//##############################################################################
public class dir_dir_l                                //### ディレクトリ-DIR一覧
                                                      //############################################################################
{
  private FileContext     z_n;
  /// <summary>
  /// Full subdirectory paths taken by GetDirectories at open_b, walked by cnt exactly as in dir_l.
  /// </summary>
  private string[] dir_sx;
  private int     sw   = 0;
  private int     cnt  = 0;
  private int     dir  = 0;

  public  string  dir_s = "";//ディレクトリ名（フルパス、ディレクトリ部はトリミング済）

//##############################################################################
public dir_dir_l( FileContext  z_ni )                 //### 初期化                                                       02/12/19
//##############################################################################
{
  z_n     = z_ni;
}
//##############################################################################
public bool next_b()                                  //### 次を取得
                                                      //############################################################################
{
  // Same end handling as dir_l: exhausting the array closes the listing and returns false.
  if( 0 == sw || cnt >= dir_sx.Length ) { close_v(); return false; }

  // Example: opening "src" with separator "/" sets dir to 4, so "src/lib" yields dir_s "lib".
  dir_s = dir_sx[cnt].Substring( dir );
  ++cnt;

  return true;
}
//##############################################################################
public bool open_b( string dir_si )                   //### 開く
                                                      //############################################################################
{
  close_v();

  // Same trailing separator rule as dir_l, so the Substring in next_b removes exactly the opened
  // path.
  if( 0 == dir_si.Length || z_n.DIR_S[0] != dir_si[dir_si.Length-1] )
  dir_si += z_n.DIR_S;

  dir = dir_si.Length;

  // Only immediate subdirectories are listed, not deeper levels.
  try                       { dir_sx = System.IO.Directory.GetDirectories( dir_si,"*" ); }
  catch( Exception e ) { z_n.err_s = "DIR_DIR{" + dir_si + "} is not right(" +
                                     e.Message + ")";return false; }
  sw = 1;

  return true;
}
//##############################################################################
public void close_v()                                 //### 閉じる
                                                      //############################################################################
{
  if( 0 == sw ) return;

  cnt =       0;
  sw =        0;
  dir =       0;
  dir_sx.Initialize();
  dir_s =    "";
}
}
//##############################################################################
public class read_l                                   //### READﾗｲﾌﾞﾗﾘ                                                    02/12/25
                                                      //############################################################################
{
  private FileContext     z_n;
  private int     sw   =  0;
  /// <summary>
  /// The reader owns both streams; close_v closes and nulls them.
  /// </summary>
  private System.IO.FileStream   FileStream_n = null;
  private System.IO.StreamReader StreamReader_n = null;

  public  string  file_s = "";
  public  string  data_s = "";
//###########################################################################
public read_l( FileContext  z_ni )                    //### 初期化                                                       02/12/25
//###########################################################################
{
  z_n     = z_ni;
}
//###########################################################################
public int  ReadNext()                                //### 次データ取得                                                 02/12/25
                                                      //############################################################################
{
  // Return codes: 0 means data_s holds a line, 1 means end of file, 5 means not open or a read
  // error.
  if( 0 == sw ) { z_n.err_s = "READ?_OPEN is not found";return 5; }

  while( true )
  {
    // A read exception closes the file, so a later ReadNext returns 5 with the not-open message.
    try                         { data_s = StreamReader_n.ReadLine(); }
    catch( Exception e ){ z_n.err_s = "READ?_NEXT(" + file_s +
                                      ") is not right (" + e.Message + ")";
                                      close_v() ;
                                      return 5; }
    // At end of file the stream is left open and data_s is set to "", so the caller still has to
    // call close_v.
    if( null == data_s ) { data_s = "";
                    z_n.err_s = "READ?_NEXT(" + file_s + ") is not right (At end)";
                    return 1; }
    // A line made up only of the character 0x1A is skipped and the loop reads the next line.
    if( 1 == data_s.Length && 0x1A == data_s[0] ) continue;
    break;
  }
  return 0;
}
//###########################################################################
public bool open_b( string file_si,                   //### 開く                                                         02/12/25
                    string encoding_si )              //### 08/11/21
                                                      //############################################################################
{
  // A second open is refused; file_s still names the file already open, so the message reports
  // that one.
  if( 1 == sw ) { z_n.err_s = "READ?_OPEN{" + file_s +
                              "} is not right (Already open)";return false; }

  file_s      = file_si;

  // "/" is looked up as an empty name; a null encoding ends the open with sw still 0.
  System.Text.Encoding  encoding_n = z_n.Encoding_n( "/" == encoding_si ? "" : encoding_si );
  if( null == encoding_n ) return false;

  try         {
              // FileShare.ReadWrite lets other handles keep writing to the file while it is read.
              FileStream_n =   System.IO.File.Open( file_s,
                               System.IO.FileMode.Open ,
                               System.IO.FileAccess.Read,
                               System.IO.FileShare.ReadWrite );
              // Because && binds tighter than ||, the reader without an explicit encoding is used
              // when the name is empty, or when it is "/" and OS_S is "U"; all other names use
              // encoding_n.
              if( ""==encoding_si || "/"==encoding_si && "U"==z_n.OS_S )
              StreamReader_n = new  System.IO.StreamReader( FileStream_n );
              else
              StreamReader_n = new  System.IO.StreamReader( FileStream_n,encoding_n );
              }
  catch( Exception e ){ z_n.err_s = "READ?_OPEN{" + file_s +
                                    "} is not right (" + e.Message + ")";
                                    // Releases the FileStream if it opened before the reader
                                    // constructor failed.
                                    close_v() ;
                                    return false; }
  sw = 1;

  return true;
}
//###########################################################################
public void close_v()                                 //### 閉じる                                                       02/12/25
                                                      //############################################################################
{
  // Each close has its own try so that a failure on the reader does not keep the FileStream from
  // being closed; both fields are nulled, so close_v can be called more than once.
  try                  { if( null != StreamReader_n )
                         { StreamReader_n.Close();StreamReader_n = null; } }
  catch( Exception ) { }
  try                  { if( null != FileStream_n )
                         {   FileStream_n.Close();  FileStream_n =  null; } }
  catch( Exception ) { }

  sw   = 0;
}
}
//##############################################################################
public class write_l                                  //### WRITEﾗｲﾌﾞﾗﾘ                                                   02/12/25
                                                      //############################################################################
{
  private  readonly
  string   UNIX_RECORD_END_S    = "\n";
  private  readonly
  string   WINDOWS_RECORD_END_S = "\r\n";
  /// <summary>
  /// Line ending appended by write_b, chosen again on every open_b.
  /// </summary>
  private  string record_end_s;
  private  FileContext   z_n;
  private int    sw   =  0;

  public  string file_s = "";
  private System.IO.FileStream   FileStream_n = null;
  private System.IO.StreamWriter StreamWriter_n = null;
//###########################################################################
public write_l( FileContext  z_ni )                   //### 初期化                                                       02/12/25
//###########################################################################
{
  z_n     = z_ni;
}
//###########################################################################
public bool write_b( string data_si )                 //### 改行付き書き込み
                                                      //############################################################################
{
  if( 0 == sw ) { z_n.err_s = "WRITE?_OPEN is not found";return false; }

  // Each call writes the text plus record_end_s; a failure closes the file and later writes return
  // false.
  try         { StreamWriter_n.Write( data_si + record_end_s ); }
  catch( Exception e ){ z_n.err_s = "WRITE?(" + file_s +
                                    ") is not right (" + e.Message + ")";
                                    close_v();
                                    return false; }

  return true;
}
//###########################################################################
public bool open_b( string file_si,                   //### 開く
                    string append_si,                 //### 08/11/22
                    string encoding_si )
                                                      //############################################################################
{
  // An optional ",X" suffix selects the line ending: "UTF-8,U" gives encoding "UTF-8" and os "U",
  // while a value with no comma keeps os "" and the whole string as the encoding.
  string[] encoding_sx = encoding_si.Split(','); 
  string os = "";
  if (encoding_sx.Length > 1) {
      encoding_si = encoding_sx[0].Trim();
      os = encoding_sx[1].ToUpper().Trim();
  }
  // The suffix is split off before this check, so a refused open still changes nothing that is in
  // use.
  if( 1 == sw ) { z_n.err_s = "WRITE?_OPEN{" + file_si +
                              "} is not right (Already open)";return false; }

  // "\n" is used when the suffix is "U", or when there is no suffix and OS_S is "U"; any other
  // suffix gives "\r\n".
  if((os == "" && "U" == z_n.OS_S) || (os == "U")) record_end_s = UNIX_RECORD_END_S;
  else record_end_s = WINDOWS_RECORD_END_S;
  file_s      = file_si;

  System.Text.Encoding  encoding_n = z_n.Encoding_n( "/" == encoding_si ? "" : encoding_si );
  if( null == encoding_n ) return false;

  try         {
              // "ADD" appends to the file or creates it, "OT" truncates or creates it, and any
              // other value uses CreateNew, which fails if the file exists.
              FileStream_n   =  System.IO.File.Open( file_s,
                               "ADD"==append_si ? System.IO.FileMode.Append : "OT"==append_si ? System.IO.FileMode.Create : System.IO.FileMode.CreateNew,
                               System.IO.FileAccess.Write,
                               System.IO.FileShare.Read );
              // Same precedence rule as the reader: an empty name, or "/" with OS_S "U", uses the
              // writer's default encoding.
              if( ""==encoding_si || "/"==encoding_si && "U"==z_n.OS_S )
              StreamWriter_n = new  System.IO.StreamWriter( FileStream_n        );
              else
              StreamWriter_n = new  System.IO.StreamWriter( FileStream_n,encoding_n );
              }
  catch( Exception e ){ z_n.err_s = "WRITE?_OPEN{" + file_s +
                                    "} is not right (" + e.Message + ")";
                                    close_v() ;
                                    return false; }
  sw = 1;

  return true;
}
//###########################################################################
public void close_v()                                 //### 閉じる                                                       02/12/25
                                                      //############################################################################
{
  // StreamWriter.Close flushes buffered text, so its failure is recorded in err_s because written
  // lines may not have reached the file.
  try                  { if( null != StreamWriter_n ) { StreamWriter_n.Close();
                                                        StreamWriter_n = null; } }
  catch( Exception e ) { z_n.err_s = "WRITE?_CLOSE(" + file_s +
                                     ") is not right (" + e.Message + ")"; }
  try                  { if( null != FileStream_n )   {   FileStream_n.Close();
                                                          FileStream_n = null; } }
  catch( Exception ) { }

  // sw returns to 0 even when a close failed, so the object can be opened again.
  sw   =  0;
}
}
