/*
 * Sends short UDP notices to one or more hosts, and moves files over TCP using a chunked protocol
 * where every frame starts with marker byte 48. In client, the command header is sent first, and
 * then read (upload), write (download) or a single acknowledgement wait takes over the same
 * socket. read and write each pass one frame and wait for the peer's reply before sending the
 * next, and both sides treat a frame holding only the marker as end of file. Results come back as
 * ints: 0 for success, 1 for a network failure or a peer refusal, and -1 for a local file failure,
 * with the details left in z_ni.err_s.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Net;
using System.Net.Sockets;

public class socket_l {

  /// <summary>
  /// Tries every ';'-separated host even after a failure; it returns 1 if any host failed and
  /// appends "(name)message" to err_s for each failure.
  /// </summary>
  public int send(string no2_si,string name_si,string message_si,
      z_l z_ni) {

    int rtn_i=0;
    z_l z=z_ni;
    Socket Socket_i=null;
    string name_s;
    string[] name_arr;
    byte[] send_bytes_i=new byte[1026];
    byte end_i=48;
    string send_s="";
    int bytes_i;
    int service_port_no_i=0;

    send_bytes_i[0]=end_i;

    // A blank entry in the list is replaced by the local host name.
    name_arr=name_si.Split(';');

    z.err_s="";
    for(int loop_i=0;loop_i<name_arr.Length;loop_i++){
      name_s=name_arr[loop_i].Trim();

      IPEndPoint point=null;
      try
      {
        // The port number is built by text concatenation, so no2_si "1" gives port 6541.
        service_port_no_i=Convert.ToInt32("654"+no2_si);

        IPHostEntry host=Dns.GetHostEntry(""==name_s?Dns.GetHostName():name_s);

        // Addresses are tried from last to first. A UDP Connect only fixes the default remote
        // address, so the first address that does not throw is used.
        for(int i=host.AddressList.Length-1;0<=i;i--){

          point=new IPEndPoint(host.AddressList[i],service_port_no_i);
          Socket Socket2_i=new Socket(point.AddressFamily,
              SocketType.Dgram,ProtocolType.Udp);
          Socket2_i.Connect(point);

          if(Socket2_i.Connected) {
            Socket_i=Socket2_i;
            break;
          }
        }
      }
      catch(Exception e)
      {
        z.err_s+="("+name_s+")"+e.Message;
        rtn_i=1;
        if(null!=Socket_i) {
          Socket_i.Close();
          Socket_i=null;
        }
        continue;
      }

      if(null==Socket_i || !Socket_i.Connected){
        z.err_s+="("+name_s+")send{} Connect()";
        rtn_i=1;
      }
      else {
        // send 
        send_s=z.fix_form_length_s(z.lang_s,2)
              +z.fix_form_length_s(z.test_s,4)
              +z.fix_form_length_s(z.system_s,8)
              +z.fix_form_length_s(z.job_s,10)
              +z.fix_form_length_s(z.person_s,8)
              +z.fix_form_length_s(Environment.MachineName.ToUpper(),15)
              +z.set_form_length_s(message_si,128);
        // The value from pwd15_setup_s is computed over the fixed-width body and placed in front
        // of it.
        send_s=password_l.pwd15_setup_s(z,send_s)+send_s;

        // The byte count is used instead of the character count because UTF-8 characters can take
        // several bytes.
        bytes_i=System.Text.Encoding.UTF8.GetByteCount(send_s);
        Array.Copy(System.Text.Encoding.UTF8.GetBytes(send_s),send_bytes_i,bytes_i);

        try {
          Socket_i.Send(send_bytes_i,bytes_i,SocketFlags.None);
        }
        catch(Exception e){
          z.err_s+="("+name_s+")"+e.Message;
          rtn_i=1;
        }
      }

      // The socket is released for each host, so the next iteration starts again with Socket_i
      // null.
      if(null!=Socket_i) Socket_i.Shutdown(SocketShutdown.Both);
      if(null!=Socket_i) {
        Socket_i.Close();
        Socket_i=null;
      }
    }

    return rtn_i;
  }

  /// <summary>
  /// Uploads a file: each frame is the marker followed by up to 1024 file bytes, and the peer must
  /// answer with a frame starting with the marker before the next one is sent.
  /// </summary>
  public int read(Socket Socket_ni,string file_si,z_l z_ni) {

    FileStream FileStream_i=null;
    BinaryReader BinaryReader_i=null;
    byte[] receive_bytes_i=new byte[1026],
        send_bytes_i=new byte[1026];
    byte end_i=48;
    int bytes_i;
    int send_bytes_length_i=1;
    int rtn_i=0;

    send_bytes_i[0]=end_i;

    try {
      FileStream_i=System.IO.File.Open(file_si,
            FileMode.Open,FileAccess.Read,FileShare.Read);
      BinaryReader_i=new BinaryReader(FileStream_i);
    }
    catch(Exception e){
      z_ni.err_s=e.Message;
      rtn_i=-1;
    }

    // If opening the file failed, rtn_i is already -1, so no frame is sent.
    while(0==rtn_i){
      try {
        // The +1 accounts for the marker at index 0. A 300-byte file sends a 301-byte frame and
        // then a 1-byte frame; the loop stops once that 1-byte frame is acknowledged.
        send_bytes_length_i=BinaryReader_i.Read(send_bytes_i,1,1024)+1;
      }
      catch(Exception e){
        z_ni.err_s=e.Message;
        rtn_i=-1;
        break;
      }
      try {
        Socket_ni.Send(send_bytes_i,send_bytes_length_i,SocketFlags.None);
        bytes_i=Socket_ni.Receive(receive_bytes_i,1026,SocketFlags.None);
      }
      catch(Exception e){
        z_ni.err_s=e.Message;
        rtn_i=1;
        break;
      }
      // A refusal may carry the peer's message after its first byte.
      if(end_i!=receive_bytes_i[0]){
        if(1<bytes_i)
          z_ni.err_s=System.Text.Encoding.UTF8.GetString(receive_bytes_i,1,bytes_i-1);
        else
          z_ni.err_s="";
        rtn_i=1;
        break;
      }
      if(1==send_bytes_length_i){
        break;
      }
    }

    if(null!=BinaryReader_i) BinaryReader_i.Close();
    if(null!=FileStream_i) FileStream_i.Close();

    return rtn_i;
  }

  /// <summary>
  /// Downloads a file, the mirror of read: it accepts frames, stores their bytes after the marker,
  /// and acknowledges each one with the single marker byte.
  /// </summary>
  public int write(Socket Socket_ni,string file_si,z_l z_ni) {

    FileStream FileStream_i=null;
    BinaryWriter BinaryWriter_i=null;
    byte[] receive_bytes_i=new byte[1026],
        send_bytes_i=new byte[1026];
    byte end_i=48;
    int bytes_i;
    int send_bytes_length_i=1;
    int rtn_i=0;
    bool send_b=false;

    send_bytes_i[0]=end_i;

    for(;;){
      try {
        bytes_i=Socket_ni.Receive(receive_bytes_i,1026,SocketFlags.None);
        // A single TCP Receive may deliver only part of a frame, so it keeps reading whatever is
        // already available until the frame reaches 1025 bytes.
        while(1<bytes_i && bytes_i<1025 && 0<Socket_ni.Available){
          int more_i=Socket_ni.Receive(receive_bytes_i,bytes_i,1025-bytes_i,SocketFlags.None);
          if(0>=more_i) break;
          bytes_i+=more_i;
        }
      }
      catch(Exception e){
        z_ni.err_s=e.Message;
        rtn_i=1;
        break;
      }

      // Zero bytes means the peer closed the connection.
      if(0==bytes_i || end_i!=receive_bytes_i[0]){
        if(1<bytes_i)
          z_ni.err_s=System.Text.Encoding.UTF8.GetString(receive_bytes_i,1,bytes_i-1);
        else
          z_ni.err_s="";
        rtn_i=1;
        break;
      }

      // The file is created only after the first valid frame, so a refusal arriving first leaves
      // no file behind. send_b records that the file was created, so a later failure deletes the
      // partial file.
      if(null==FileStream_i){
        try {
          FileStream_i=new FileStream(file_si,
                FileMode.Create,FileAccess.Write,FileShare.Read);
          BinaryWriter_i=new BinaryWriter(FileStream_i);
        }
        catch(Exception e){
          z_ni.err_s=e.Message;
          rtn_i=-1;
          break;
        }
        send_b=true;
      }
      // A frame holding only the marker ends the transfer and keeps the file, which may be empty.
      if(1>=bytes_i){
        break;
      }
      try {
          BinaryWriter_i.Write(receive_bytes_i,1,bytes_i-1);
      }
      catch(Exception e){
        z_ni.err_s=e.Message;
        rtn_i=-1; 
        break;
      }
      try {
        Socket_ni.Send(send_bytes_i,send_bytes_length_i,SocketFlags.None);
      }
      catch(Exception e){
        z_ni.err_s=e.Message;
        rtn_i=1;
        break;
      }
    }

    if(null!=BinaryWriter_i) BinaryWriter_i.Close();
    if(null!=FileStream_i) FileStream_i.Close();
    if(0!=rtn_i && send_b) System.IO.File.Delete(file_si);

    return rtn_i;
  }

  /// <summary>
  /// Connects over TCP to z_ni.server_name_s on SERVICE_PORT_NO and sends the command header.
  /// SERVER_PUT then uploads with read, SERVER_BAT only waits for one acknowledgement, and any
  /// other command downloads with write.
  /// </summary>
  public int client(string cmd_si,string path_si,string file_si,z_l z_ni) {

    Socket Socket_i=null;
    byte[] receive_bytes_i=new byte[1026],
        send_bytes_i=new byte[1026];
    byte end_i=48;
    int send_bytes_length_i=0;
    int rtn_i=0;

    send_bytes_i[0]=end_i;

    string
      send_file_s="",
      send_s="";

    int bytes_i=0;
    int loop_i=0;

    IPHostEntry host=null;

    try{
      host=Dns.GetHostEntry(z_ni.server_name_s);

      // An address whose Connect fails is skipped, and loop_i below 0 afterwards means that no
      // address connected.
      for(loop_i=host.AddressList.Length-1;0<=loop_i;loop_i--){
        IPEndPoint point=new IPEndPoint(host.AddressList[loop_i],
              z_ni.SERVICE_PORT_NO);

        Socket Socket2_i=new Socket(point.AddressFamily,
              SocketType.Stream,ProtocolType.Tcp);
        try {
          Socket2_i.Connect(point);
        }
        catch(Exception){
          continue;
        }

        if(Socket2_i.Connected) {
          Socket_i=Socket2_i;
          break;
        }
      }

      if(0>loop_i) {
        z_ni.err_s="Connect("+z_ni.server_name_s+")";
        rtn_i=1;
      }
    }
    catch(Exception e)
    {
      z_ni.err_s=e.Message;
      rtn_i=1;
    }

    if(0==rtn_i && (null==Socket_i || !Socket_i.Connected)){
      z_ni.err_s="Connected("+host.AddressList[loop_i]+")";
      rtn_i=1;
    }

    if(0==rtn_i){
      // send 
      send_file_s=z_ni.path_s+z_ni.DIR_S+file_si;
      send_s="0"+cmd_si+" "+path_si+z_ni.bat_param_s()+file_si;
      // The value from pwd15_server_name_s is computed over the command text plus six characters
      // taken from position 8 of sql_time_s, and it sits between a leading "0" and the command.
      send_s="0"
            +password_l.pwd15_server_name_s(z_ni,
            send_s+z_ni.sql_n.sql_time_s().Substring(8,6))
            +send_s;

      send_bytes_length_i=System.Text.Encoding.UTF8.GetByteCount(send_s);
      Array.Copy(System.Text.Encoding.UTF8.GetBytes(send_s),send_bytes_i,
          send_bytes_length_i);
      try {
        Socket_i.Send(send_bytes_i,send_bytes_length_i,SocketFlags.None);
      }
      catch(Exception e){
        z_ni.err_s=e.Message;
        rtn_i=1;
      }

      // Only these two commands wait for an acknowledgement here; for downloads, the server's
      // first reply is the first data frame, which write consumes.
      if(0==rtn_i && z_ni.equal_b(cmd_si,"SERVER_PUT","SERVER_BAT")){
      try {
        bytes_i=Socket_i.Receive(receive_bytes_i,1026,SocketFlags.None);
      }
      catch(Exception e){
        z_ni.err_s=e.Message;
        rtn_i=1;
      }
      if(0==rtn_i && end_i!=receive_bytes_i[0]){
        if(1<bytes_i)
          z_ni.err_s=System.Text.Encoding.UTF8.GetString(receive_bytes_i,1,bytes_i-1);
        else
          z_ni.err_s="";
        rtn_i=1;
      }
      }
    }

    if(0==rtn_i && "SERVER_BAT"!=cmd_si){
      if("SERVER_PUT"!=cmd_si) rtn_i=write(Socket_i,send_file_s,z_ni);
      else                     rtn_i=read(Socket_i,send_file_s,z_ni);

      // A -1 means a local file failure, so the server is told with a frame of "9" followed by the
      // error text.
      if(-1==rtn_i){
        send_s="9"+z_ni.err_s;

        send_bytes_length_i=System.Text.Encoding.UTF8.GetByteCount(send_s);
        Array.Copy(System.Text.Encoding.UTF8.GetBytes(send_s),send_bytes_i,
            send_bytes_length_i);

        try {
          Socket_i.Send(send_bytes_i,send_bytes_length_i,SocketFlags.None);
        }
        catch(Exception e){
          z_ni.err_s=e.Message;
          rtn_i=1;
        }
      }
      else if("SERVER_PUT"==cmd_si){
      // After an upload, the server sends one final acknowledgement or refusal.
      bool receive_b=true;
      try {
        bytes_i=Socket_i.Receive(receive_bytes_i,1026,SocketFlags.None);
      }
      catch(Exception e){
        z_ni.err_s=e.Message;
        rtn_i=1;
        receive_b=false;
      }
      if(receive_b && end_i!=receive_bytes_i[0]){
        if(1<bytes_i)
          z_ni.err_s=System.Text.Encoding.UTF8.GetString(receive_bytes_i,1,bytes_i-1);
        else
          z_ni.err_s="";
        rtn_i=1;
      }
      }
    }

    // Shutdown is wrapped because Socket_i may be null or not connected here, and the resulting
    // exception is ignored.
    try{
      Socket_i.Shutdown(SocketShutdown.Both);
    }
    catch(Exception){}

    if(null!=Socket_i) {
      Socket_i.Close();
      Socket_i=null;
    }

    return rtn_i;
  }
}
