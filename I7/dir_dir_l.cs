/*
 * Lists the subdirectories of one directory, one per call, as names relative to it. open_b makes
 * sure the path ends with the first character of z_n.DIR_S, fetches every subdirectory path at
 * once and keeps the length of that prefix. next_b then cuts the prefix off each path in turn into
 * dir_s, and closes itself once the list is used up. Failures are returned as false, with the
 * message in z_n.err_s.
 */
using System;
using System.IO;
/***************************************/
/*      DIR_DIR CLASS                  */
/*      TIME/ver1.0                    */
/***************************************/
public class dir_dir_l
{
    private z_l z_n;

    private int sw = 0;
    private int cnt = 0;
    private int dir = 0;

    public string dir_s = string.Empty;    /* NAME + EXION */
    private string[] dir_sx;

    //
    public dir_dir_l(z_l z_ni)
    {
        z_n = z_ni;
    }

    /***********/
    /* NEXT    */
    /***********/
    public bool next_b()
    {
        // sw stays 0 until an open succeeds, so the short-circuit stops dir_sx from being read
        // before that.
        if (0 == sw || cnt >= dir_sx.Length)
        {
            close_v();
            return false;
        }
        /* dir_s */
        dir_s = dir_sx[cnt].Substring(dir);
        cnt++;
        return true;
    }
    /***********/
    /* OPEN    */
    /***********/
    public bool open_b(string dir_si)
    {
        close_v();
        // An empty path also gets the suffix added.
        if (0 == dir_si.Length || z_n.DIR_S[0] != dir_si[dir_si.Length - 1]) dir_si += z_n.DIR_S;
        dir = dir_si.Length;
        try
        {
            dir_sx = Directory.GetDirectories(dir_si, "*");
        }
        catch (System.Exception ex_si)
        {
            z_n.err_s = "DIR_DIR{" + dir_si + "} is not right(" + ex_si.Message + ")";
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
        if (0 != sw)
        {
            cnt = 0;
            sw = 0;
            dir = 0;
            dir_sx.Initialize();
            dir_s = string.Empty;
        }
    }
}
