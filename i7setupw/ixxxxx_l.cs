/*
 * Takes four command-line arguments, each passed through z.arg_get_s. If the first matches
 * PASSWORD_S, one record is written to backupdir/server_setup.TXT, joined with DIR_S. The record
 * is built by password_l.pwd64_s from the server name and setup value. Any failure prints the
 * error and waits for Enter.
 */
using System;

class ixxxxx_l
{
    static readonly string PASSWORD_S = "CHANGE_ME";
    
    static void Main(string[] arg_sxi)
    {
        z_l z = new z_l();
        write_l write = new write_l(z);
        if (4 != arg_sxi.Length)  {
            z.err_s = "4!=arg_sxi.Length";
        }
        else {
            string password_s = z.arg_get_s(arg_sxi[0]);
            string backupdir_s = z.arg_get_s(arg_sxi[1]);
            string server_name_s = z.arg_get_s(arg_sxi[2]);
            string setup_s = z.arg_get_s(arg_sxi[3]);
            if (password_s != PASSWORD_S) {
                z.err_s = "PASSWORD";
            }
            else if (!write.open_b(backupdir_s + z.DIR_S + server_name_s + "_" + setup_s + ".TXT",
                "OT",",W")) {
                z.err_s = "OPEN FILE(" + write.file_s + ")";
            }
            else if (!write.write_b(password_l.pwd64_s("",server_name_s,setup_s))) {
                z.err_s = "WRITE FILE(" + write.file_s + ")";
            }
            else {
                // Closing flushes the record before success is printed.
                write.close_v();
                Console.WriteLine("CREATE "+write.file_s+")");
                return;
            }
        }
        Console.WriteLine("ERROR "+z.err_s);
        Console.WriteLine("PAUSE ");   
        Console.ReadLine();
    }
}
