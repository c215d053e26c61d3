using System;
using System.IO;
public class read_l{
  private z_l z_n;

  private int sw;
  private FileStream FileStream_n;
  private StreamReader StreamReader_n;

  public string file_s   =string.Empty;
  public string data_s=string.Empty;

  public read_l(z_l z_ni){ z_n=z_ni;}

  public int read(){
    if(0==sw){ z_n.err_s="READ?_OPEN is not found"; return 5;}
    // 同じ処理を繰り返し行う
    while(true){
      try{
        data_s=StreamReader_n.ReadLine();
      }catch(Exception e){
        z_n.err_s="READ?_NEXT("+file_s+") is not right ("+e.Message+")";
        close_v();
        return 5;
      }
      if(data_s==null){ data_s=string.Empty; z_n.err_s="READ?_NEXT("+file_s+") is not right (At end)"; return 1;}
      //CTRL-Z(CHR(26))だけの行は読み飛ばす
      if(   1==data_s.Length
        && (char)26==data_s[0]){ continue;}
      break;
    }
    return 0;
  }
  public bool open_b(string file_si,string encoding_si){
    if(1==sw){ z_n.err_s="READ?_OPEN{"+file_s+"} is not right (Already open)"; return false;}

    file_s=file_si;
    System.Text.Encoding e=z_n.Encoding_n(("/"==encoding_si)?string.Empty:encoding_si);
    if(null==e){ return false;}
    try{
      FileStream_n=File.Open(file_s,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
      //エンコード指定がない場合は既定のエンコードを使う
      if(string.Empty==encoding_si||("/"==encoding_si&&"U"==z_n.OS_S)){
        StreamReader_n=new StreamReader(FileStream_n);
      }else{
        StreamReader_n=new StreamReader(FileStream_n,e);
      }
    }catch(Exception e1){
      z_n.err_s="READ?_OPEN{"+file_s+"} is not right ("+e1.Message+")";
      close_v();
      return false;
    }
    sw=1;
    return true;
  }
  public void close_v(){
    try{
      if(null!=StreamReader_n){
        StreamReader_n.Close();
        StreamReader_n=null;
      }
    }catch(Exception){;}
    try{
      if(null!=FileStream_n){
        FileStream_n.Close();
        FileStream_n=null;
      }
    }catch(Exception){;}
    sw=0;
  }
}
