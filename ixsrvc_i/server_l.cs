public class server_l
{
  public server_l()
  {
  } // public server_l()

  /// <summary>
  /// Code 9 marks the entry as an error. The log file is service_name_s + ".TXT".
  /// </summary>
  public void log_file(int i_ii,string error_si,z_l z_ni)
  {
    z_ni.log_file_v(i_ii,z_ni.service_name_s + (9 != i_ii ? " " : " Error ") + error_si,z_ni.service_name_s + ".TXT");
  } // public void log_file(int i_ii,string error_si,z_l z_ni)
} // public class server_l
