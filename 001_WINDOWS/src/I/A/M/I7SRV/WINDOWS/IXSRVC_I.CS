using System;using System.Net;using System.Net.Sockets; // IPEndPoint,Socket,AddressFamily,SocketType,ProtocolType,SocketShutdown
using System.Text;using System.ServiceProcess;using System.IO;
using System.Threading; // Thread

public class ixsrvc_i : ServiceBase {private z_l z_n;private server_l server_n;
  // Thread
  private Thread Thread_4_n,Thread_6_n;
  private s0_l s0_4_n,s0_6_n;
  private System.ComponentModel.Container components=null;
  public ixsrvc_i(){z_n=new z_l();server_n=new server_l();components=new System.
  ComponentModel.Container();// コンテナのサポートが必要
  AutoLog=false;ServiceName=z_n.service_name_s;server_n.log_file(
  0
  ,"Begin"
  ,z_n);
  Exception exception_i /*ERROR*/;
  // Thread
  try{
      s0_4_n=new s0_l(z_n,server_n,4/*ip46*/);
      Thread_4_n=new Thread(new ThreadStart(s0_4_n.go));
      }
  catch(Exception ex){exception_i=ex;server_n.log_file(9,"Thread(4)"+exception_i.Message,z_n);}
  try{
      s0_6_n=new s0_l(z_n,server_n,6/*ip46*/);
      Thread_6_n=new Thread(new ThreadStart(s0_6_n.go));
      }
  catch(Exception ex){exception_i=ex;server_n.log_file(9,"Thread(6)"+exception_i.Message,z_n);}
  }

  private static void Main(){
      //Contains the ServiceBase instances to be run by a process
      ServiceBase[]ServiceBaseX; ServiceBaseX=new ServiceBase[]{new ixsrvc_i()};ServiceBase.Run(ServiceBaseX);
      }
  protected override void Dispose(bool disposing_bi){if(disposing_bi)if(components!=null)components.Dispose();base.Dispose(disposing_bi);}
  protected override void OnStop(){
      server_n.log_file(1,"Stop"
              ,z_n);
      Exception exception_i /*ERROR*/;
      try{
          s0_4_n.abort();Thread_4_n.Abort();
          }
      catch(Exception ex){exception_i=ex;server_n.log_file(9,"Abort(4)"+exception_i.Message,z_n);}
      try{
          s0_6_n.abort();Thread_6_n.Abort();
          }
      catch(Exception ex){exception_i=ex;server_n.log_file(9,"Abort(6)"+exception_i.Message,z_n);}
      }
  protected override void OnStart(string [] args){
      // Service が*起動したらすぐ終了すると、サービスリストに登録されない
      Thread.Sleep(3000);
      server_n.log_file(1,"Start"
              ,z_n);
      Exception exception_i /*ERROR*/;
      // Thread
      try{Thread_4_n.Start();}
      catch(Exception ex){exception_i=ex;server_n.log_file(9,"Start(4)"+exception_i.Message,z_n);}
      try{Thread_6_n.Start();}
      catch(Exception ex){exception_i=ex;server_n.log_file(9,"Start(6)"+exception_i.Message,z_n);}
      }
}
class s0_l {
  z_l z_n;
  server_l server_n;
  int ip46;
  Thread t;

  public s0_l(z_l z_ni,server_l server_ni,int ip46_i){z_n=z_ni;server_n=server_ni;ip46=ip46_i;}

  Socket Socket_n=null;
  public void go(){
      IPEndPoint IPEndPoint_i; // IPEndPoint
      Exception exception_i;
      Socket Socket_i; // Socket
      server_thread_l server_thread_l_i;
      try{IPEndPoint_i=new IPEndPoint(4==ip46?IPAddress.Any:IPAddress.IPv6Any,z_n.SERVICE_PORT_NO);
          Socket_n=new Socket(IPEndPoint_i.Address.AddressFamily,SocketType.Stream,ProtocolType.Tcp);
          //一度バインドされたポート番号が開放されるまで時間がか+る事がその対策
          Socket_n.ExclusiveAddressUse=false;
          // 待ち受けアドレスポートの設定
          Socket_n.Bind(IPEndPoint_i);
          // 接続待ち。バックログ上限を最大数に指定
          Socket_n.Listen(Int32.MaxValue);
          }
      catch(Exception e){exception_i=e;server_n.log_file(9,"Socket("+ip46+")"+exception_i.Message,z_n);return;}
      while(true)
      try{
          // 接続があったら、接続を受ける
          Socket_i=Socket_n.Accept();
          // スレッド作成。渡すのは接続したソケット
          server_thread_l_i=new server_thread_l(Socket_i,new z_l(),server_n);
          // スレッド起動
          t=new Thread(new ThreadStart(server_thread_l_i.go));t.Start();
          }
      catch(Exception e){exception_i=e;server_n.log_file(9,"Socket("+ip46+")"+exception_i.Message,z_n);}
      }
  public void abort(){try{Socket_n.Shutdown(SocketShutdown.Both);}catch(SocketException){}Socket_n.Close();if(null!=t)t.Abort();}
  }
public class server_l {
  public server_l(){}
  public void log_file(int i_ii,string error_si,z_l z_ni){z_ni.log_file_v(i_ii,z_ni.service_name_s+(9==i_ii?" Error ":" ")+error_si,z_ni.service_name_s+".TXT");}
  }
public class dir_l {
  z_l z_n;
  string [] file_sx;
  int sw=0,cnt=0,dir=0;
  public string file_s="";public string last_write_time_s="";
  public dir_l(z_l z_ni){z_n=z_ni;}
  public bool next_b(){if(0==sw||cnt>=file_sx.Length){close_v();return false;}
      file_s=file_sx[cnt].Substring(dir);
      last_write_time_s=z_n.datetime_s(Directory.GetLastWriteTime(file_sx[cnt]),0);cnt++;return true;}
  public bool open_b(string dir_si){close_v();
      if(0==dir_si.Length||z_n.DIR_S[0]!=dir_si[dir_si.Length-1])dir_si+=z_n.DIR_S;dir=dir_si.Length;
      try{file_sx=Directory.GetFiles(dir_si,"*");}catch(Exception er_i){z_n.err_s="DIR{"+dir_si+"} is not right("+er_i.Message+")";return false;}
      sw=1;return true;}
  public void close_v(){if(!(0==sw)){cnt=0;sw=0;dir=0;
      file_sx.Initialize();file_s="";last_write_time_s="";}}
  }
public class dir_dir_l {
  z_l z_n;
  string [] dir_sx;
  int sw=0,cnt=0,dir=0;
  public string dir_s="";
  public dir_dir_l(z_l z_ni){z_n=z_ni;}
  public bool next_b(){
      if(0==sw||cnt>=dir_sx.Length){close_v();return false;}
      dir_s=dir_sx[cnt].Substring(dir);cnt++;return true;
      }
  public bool open_b(string dir_si){close_v();
      if(0==dir_si.Length||z_n.DIR_S[0]!=dir_si[dir_si.Length-1])dir_si+=z_n.DIR_S;dir=dir_si.Length;
      try{dir_sx=Directory.GetDirectories(dir_si,"*");}catch(Exception er_i){z_n.err_s="DIR_DIR{"+dir_si+"} is not right("+er_i.Message+")";return false;}
      sw=1;return true;}
  public void close_v(){if(!(0==sw)){cnt=0;sw=0;dir=0;
      dir_sx.Initialize();dir_s="";}}
  }
public class read_l {
  z_l z_n;
  int sw=0;
  FileStream FileStream_n=null;
  StreamReader StreamReader_n=null;
  public string file_s="",data_s="";
  public read_l(z_l z_ni){z_n=z_ni;}
  public int read(){
      if(0==sw){z_n.err_s="READ?_OPEN is not found";return 5;}

      while(true){
          try{data_s=StreamReader_n.ReadLine();}
          catch(Exception er_i){z_n.err_s="READ?_NEXT("+file_s+") is not right ("+er_i.Message+")";
              close_v();return 5;}

          if(null==data_s){data_s="";z_n.err_s="READ?_NEXT("+file_s+") is not right (At end)";return 1;}

          if(1==data_s.Length&&26==data_s[0])continue;
          break;}

      return 0;}
  //(file_si,encoding)
  public bool open_b(string file_si,string encoding_si){
      if(1==sw){z_n.err_s="READ?_OPEN{"+file_s+"} is not right (Already open)";return false;}
      file_s=file_si;
      Encoding Encoding_i;
      if(null==(Encoding_i=z_n.Encoding_n("/"==encoding_si?"":encoding_si)))return false;
      try{FileStream_n=File.Open(file_s,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
          //空文字は非推奨
          if("".Equals(encoding_si)||"/".Equals(encoding_si)&&"U".Equals(z_n.OS_S))StreamReader_n=new StreamReader(FileStream_n);
          else StreamReader_n=new StreamReader(FileStream_n,Encoding_i);
          }catch(Exception er_i){z_n.err_s="READ?_OPEN{"+file_s+"} is not right ("+er_i.Message+")";close_v();return false;}
      sw=1;return true;
      }
  public void close_v(){try{if(!(null==StreamReader_n)){StreamReader_n.Close();StreamReader_n=null;}}catch(Exception){}
      try{if(!(null==FileStream_n)){FileStream_n.Close();FileStream_n=null;}}catch(Exception){}
      sw=0;}
  }
public class write_l {
    string record_end_s;
    readonly string UNIX_RECORD_END_S=""+'\n',WINDOWS_RECORD_END_S=""+'\r'+'\n';
  z_l z_n;
  int sw=0;
  public string file_s="";
  FileStream FileStream_n=null;
  StreamWriter StreamWriter_n=null;
  public write_l(z_l z_ni){z_n=z_ni;}
  public bool write_b(string data_si){
      if(0==sw){z_n.err_s="WRITE?_OPEN is not found";return false;}
      try{StreamWriter_n.Write(data_si+record_end_s);
          }catch(Exception er_i){z_n.err_s="WRITE?("+file_s+") is not right ("+er_i.Message+")";close_v();return false;}
      return true;}

  //(file_si,append)
  public bool open_b(string file_si,string append_si,string encoding_si){
      string [] xx;
      string x_s;
      Encoding Encoding_i;
      xx=encoding_si.Split(',');x_s="";
      if(1<xx.Length){encoding_si=xx[0].Trim();x_s=xx[1].ToUpper().Trim();}
      if(1==sw){z_n.err_s="WRITE?_OPEN{"+file_si+"} is not right (Already open)";return false;}
      if("".Equals(x_s)&&"U".Equals(z_n.OS_S)||"U".Equals(x_s))record_end_s=UNIX_RECORD_END_S;
      else record_end_s=WINDOWS_RECORD_END_S;
      file_s=file_si;
      if(null==(Encoding_i=z_n.Encoding_n("/"==encoding_si?"":encoding_si)))return false;
      try{FileStream_n=File.Open(file_s,("ADD".Equals(append_si)?FileMode.Append:("OT".Equals(append_si)?FileMode.Create:FileMode.CreateNew)),FileAccess.Write,FileShare.Read);
          //空文字は非推奨
          if("".Equals(encoding_si)||"/".Equals(encoding_si)&&"U".Equals(z_n.OS_S))StreamWriter_n=new StreamWriter(FileStream_n);
          else StreamWriter_n=new StreamWriter(FileStream_n,Encoding_i);
          }catch(Exception er_i){z_n.err_s="WRITE?_OPEN{"+file_s+"} is not right ("+er_i.Message+")";
              close_v();return false;}
      sw=1;return true;}
  public void close_v(){try{if(!(null==StreamWriter_n)){StreamWriter_n.Close();StreamWriter_n=null;}}catch(Exception er_i){z_n.err_s="WRITE?_CLOSE("+file_s+") is not right ("+er_i.Message+")";}
      try{if(!(null==FileStream_n)){FileStream_n.Close();FileStream_n=null;}}catch(Exception){}
      sw=0;}
  }
class password_l {
  public static string pwd15_setup_s(z_l z_ni,string i_s){return pwd15_s("Z0"+z_ni.setup_s+"9A",z_ni.setup_s+"A90Z",i_s);}
  public static string pwd15_server_name_s(z_l z_ni,string i_s){return pwd15_s("SERVER_NAME_SALT",z_ni.server_name_s,i_s);}
  
  public static string pwd15_s(string work1_si,string work2_si,string s_si) {
      int[] i,n,m,r;int x,y,z;int base_i=9;
      int base1_i=15,base2_i=5,base3_i=0;
      i=new int[15];n=new int[15];m=new int[15];r=new int[15];
      char[] out_xx;
      work1_si+="WORK1_SALT";
      s_si+="INPUT_SALT";
      work2_si+="WORK2_SALT";
      x=0;z=x;y=x;base3_i=x;
      for(;s_si.Length>z;y++,z++){
          if(9<y){y=0;base3_i=1;}
          n[y]=s_si[z]*(y+1)*(z+2)*(0==base3_i?y:n[y]+2);
          base_i+=n[y]*(z+3);
          }
      y=z=0;
      for(;15>y;y++,z++){
          if(!(work1_si.Length>z))z=0;
          m[y]=work1_si[z]*(y+4)*(z+5);
          base1_i+=m[y]*(z+6);
          }
      y=z=0;
      for(;15>y;y++,z++){
          if(!(work2_si.Length>z))z=0;
          r[y]+=work2_si[z]*(y+7)*(z+8);
          base2_i+=r[z]-y-z;
          }
      y=0;
      while(15>y){
          for(z=0;15>z;z++){i[y]=(int)(m[z]*(base_i+z)/5
                                      -n[z]*(base1_i+y)/6
                                      +r[z]*(base2_i+y+z)/7);
              base_i+=n[z]*(-y-z+3);
              base2_i+=r[z]*(y-z+4);
              base1_i+=m[z]*(y+z+5);
              }
          y++;
          }
      y=0;
      while(15>y){i[y]=(i[y]&255)>>1;
          if(32>i[y])i[y]+=32;
          if(127==i[y])i[y]=(0<y?i[y-1]:126);
          ++y;}
      out_xx=new char[15];y=0;
      while(15>y){out_xx[y]=(char)i[y];if('\\'==out_xx[y])out_xx[y]='y';++y;}
      return new string(out_xx);
  }
  }
public class socket_l {

    //ソケットに書いてファイルから読む
  public int read(Socket Socket_ni,string file_si,z_l z_ni){
      FileStream FileStream_i=null;
      BinaryReader BinaryReader_i=null;
      byte[] b0_bx=new byte[1026],bb0_bx=new byte[1026];
      byte eot=48;
      bb0_bx[0]=eot;
      int s_i;
      int ss_i=1;
      int rc_i=0;
      Exception e;
      try{FileStream_i=File.Open(file_si,FileMode.Open,FileAccess.Read,FileShare.Read);
          BinaryReader_i=new BinaryReader(FileStream_i);
          }catch(Exception ex){e=ex;z_ni.err_s=e.Message;rc_i=-1;}
      if(0==rc_i)while(true){
          //読む
          try{ss_i=BinaryReader_i.Read(bb0_bx,1,1024)+1;}
          catch(Exception ex){e=ex;z_ni.err_s=e.Message;rc_i=-1;break;}
          //書く
          try{Socket_ni.Send(bb0_bx,ss_i,SocketFlags.None);s_i=Socket_ni.Receive(b0_bx,1026,SocketFlags.None);}
          catch(Exception ex){e=ex;z_ni.err_s=e.Message;rc_i=1;break;}
          if(!eot.Equals(b0_bx[0])){if(1<s_i)z_ni.err_s=Encoding.UTF8.GetString(b0_bx,1,s_i-1);
              else z_ni.err_s="";rc_i=1;break;}
          if(1==ss_i){break;}
          }
      if(!(null==BinaryReader_i))BinaryReader_i.Close();if(!(null==FileStream_i))FileStream_i.Close();
      return rc_i;}

  //ファイルに書いてソケットから読む
  public int write(Socket Socket_ni,string file_si,z_l z_ni){
      FileStream FileStream_i=null;
      BinaryWriter BinaryWriter_i=null;
      byte[] b0_bx=new byte[1026],bb0_bx=new byte[1026];
      byte eot=48;
      bb0_bx[0]=eot;
      int s_i;
      int ss_i=1;
      int rc_i=0;
      bool writable_b=false;
      while(true){
          //読む
          try{s_i=Socket_ni.Receive(b0_bx,1026,SocketFlags.None);
              while(1<s_i&&s_i<1025&&0<Socket_ni.Available){int m_i=Socket_ni.Receive(b0_bx,s_i,1025-s_i,SocketFlags.None);if(0>=m_i)break;s_i+=m_i;}}
          catch(Exception ex){z_ni.err_s=ex.Message;rc_i=1;break;}
          if(0==s_i||!eot.Equals(b0_bx[0])){if(1<s_i)z_ni.err_s=Encoding.UTF8.GetString(b0_bx,1,s_i-1)
                  ;else z_ni.err_s="";rc_i=1;break;}
          //ファイルをオープン
          if(null==FileStream_i){
              try{FileStream_i=new FileStream(file_si,FileMode.Create,FileAccess.Write,FileShare.Read);
                  BinaryWriter_i=new BinaryWriter(FileStream_i);
                  }catch(Exception ex){z_ni.err_s=ex.Message;rc_i=-1;break;}
              writable_b=true;
              }
          if(!(1<s_i)){
              break;
              }
          //書く
          try{BinaryWriter_i.Write(b0_bx,1,s_i-1);}catch(Exception ex){z_ni.err_s=ex.Message;rc_i=-1;break;}
          try{Socket_ni.Send(bb0_bx,ss_i,SocketFlags.None);}catch(Exception ex){z_ni.err_s=ex.Message;rc_i=1;break;}
          }
      if(!(null==BinaryWriter_i))BinaryWriter_i.Close();if(!(null==FileStream_i))FileStream_i.Close();
      if(0!=rc_i&&writable_b)File.Delete(file_si);
      return rc_i;}
  }
public static class version_l{
public static readonly int VERSION2=38,VERSION1=7;
  public static bool version_b(string s_si,string [] arg_sxi){return true;}

  }
