/*
 * Downloads the URL in the second argument into the file named by the first, optionally through a
 * proxy, then writes a one-line status log. err_s names the step underway, so a caught exception
 * logs that step plus its message.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

class IGETURL{
 private static string err_s="??? ";
 static void Main(string[] arg_sxi){
  string err_log_name="IGETURL.TXT";
  byte[] buf = new byte[2048];
  int i;
  // With fewer than two arguments, the usage text goes to the default log.
  if(2>arg_sxi.Length){
   err_s+=" OUTPUT_FILE INPUT_URL [ERROR_FILE(!!!=OK) [PROXY_SERVER(ADDRESS:PORT)]]";
  }else{
   if(2<arg_sxi.Length)err_log_name=arg_sxi[2];
   try{
    err_s="??? WebRequest.Create("+arg_sxi[1]+")";
    HttpWebRequest req=(HttpWebRequest)WebRequest.Create(arg_sxi[1]);
    if(3<arg_sxi.Length){
     err_s="??? WebProxy("+arg_sxi[3]+")";
     // True bypasses the proxy for local addresses.
     var proxy=new WebProxy(arg_sxi[3],true);
     req.Proxy=proxy;
    }
    err_s="??? GetResponse()";
    HttpWebResponse res=(HttpWebResponse)req.GetResponse();
    err_s="??? GetResponseStream()";
    Stream st=res.GetResponseStream();
    err_s="??? FileStream("+arg_sxi[0]+")";
    FileStream fs=new FileStream(arg_sxi[0],FileMode.Create);
    err_s="??? Read & Write";
    while(true){
     // Only i bytes are written, since reads may be partial.
     i=st.Read(buf,0,2048);
     if(0==i)break;
     fs.Write(buf,0,i);
    }
    err_s="??? Colse()";
    st.Close();
    res.Close();
    fs.Close();
    err_s="!!!";
   }catch(Exception e){err_s+=" "+e.Message;}
  }
  FileStream err_fs=new FileStream(err_log_name,FileMode.Create);
  // Code page 65001 is UTF-8.
  StreamWriter sw=new StreamWriter(err_fs,Encoding.GetEncoding(65001));
  sw.WriteLine(err_s);
  sw.Close();
  err_fs.Close();
 }
}
