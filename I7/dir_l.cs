/*
 * Lists the files directly inside one directory, one per call, as names relative to it together
 * with a last-write timestamp. open_b makes sure the path ends with the first character of
 * z_n.DIR_S, fetches every file path at once and keeps the length of that prefix. next_b then cuts
 * the prefix off each path in turn into file_s, fills last_write_time_s through z_n.datetime_s,
 * and closes itself once the list is used up. Failures are returned as false, with the message in
 * z_n.err_s.
 */
using System;
using System.IO;
/***************************************/
/*      DIR CLASS                      */
/*      TIME/ver1.0                    */
/***************************************/
public class dir_l
{
    private z_l z_n;

    private int sw = 0;
    private int cnt = 0;
    private int dir = 0;

    public string file_s = string.Empty;    /* NAME+EXION */
    public string last_write_time_s = string.Empty;
    private string[] file_sx;

    //
    public dir_l(z_l z_ni)
    {
        z_n = z_ni;
    }

    /***********/
    /* NEXT    */
    /***********/
    public bool next_b()
    {
        // sw is 0 before a successful open, so the short-circuit stops file_sx from being read
        // then; closing at the end makes every later call return false as well.
        if (0 == sw || cnt >= file_sx.Length)
        {
            close_v();
            return false;
        }
        /* file_s */
        file_s = file_sx[cnt].Substring(dir);
        /* last_write_time_s YYYYMMDDhhmmss */
        last_write_time_s = z_n.datetime_s(Directory.GetLastWriteTime(file_sx[cnt]), 0);
        cnt++;
        return true;
    }
    /***********/
    /* OPEN    */
    /***********/
    public bool open_b(string dir_si)
    {
        close_v();
        if (0 == dir_si.Length || z_n.DIR_S[0] != dir_si[dir_si.Length - 1]) dir_si += z_n.DIR_S;
        // The prefix length is taken after the suffix is added, so a returned path made of the
        // directory, z_n.DIR_S and a name is cut down to just the name.
        dir = dir_si.Length;
        try
        {
            file_sx = Directory.GetFiles(dir_si, "*");
        }
        catch (System.Exception ex_si)
        {
            z_n.err_s = "DIR{" + dir_si + "} is not right(" + ex_si.Message + ")";
            return false;
        }
        sw = 1;
        return true;
    }
    /***********/
    /* CLOSE   */
    /***********/
    public void close_v()
    {
        // Close only resets state after a successful open.
        if (0 != sw)
        {
            cnt = 0;
            sw = 0;
            dir = 0;
            file_sx.Initialize();
            file_s = string.Empty;
            last_write_time_s = string.Empty;
        }
    }
}
