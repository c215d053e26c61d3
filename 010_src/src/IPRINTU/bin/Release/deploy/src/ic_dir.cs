/*
 * Lists the files of one directory as a cursor: open fetches every file path at once, and each
 * later next call moves one entry forward. It exposes the entry's name relative to the directory
 * and its last-write time formatted by z. A failed open leaves its message in the shared z.err_s.
 */
using System ;
using System.IO ;

public class ic_dir {
    private    ic_z         z ;
    private    int          sw ;
    private    int          cnt ;
    private    int          dir ;
    private    string []    file_sx ;
    public     string       file_s = string.Empty ;
    public     string       last_write_time_s = string.Empty ;

//--------------------------------
    public ic_dir ( ic_z i_z ) {
        z = i_z ;
    }

    public bool next ( ) {
        // Running past the last entry, or calling next before a successful open, closes the cursor
        // and returns false, so a while loop over next ends with the cursor already reset.
        if ( sw == 0 || cnt >= file_sx.Length ) {
            close ( ) ;
            return false ;
        }
        file_s       = file_sx [ cnt ].Substring ( dir ) ;
        last_write_time_s = z.datetime ( Directory.GetLastWriteTime ( file_sx [ cnt ] ) , 0 )  ;
        cnt ++ ;
        return true ;
    }

    public bool open ( string i_dir_s ) {
        close ( ) ;
        // The path is made to end with the first character of z.DIR_S, so its length is the prefix
        // to strip; for example, "logs" plus a one-character separator gives dir = 5, and
        // "logs/a.txt" becomes "a.txt".
        if ( i_dir_s.Length == 0 || (  z.DIR_S [ 0 ] != i_dir_s [ i_dir_s.Length - 1 ] ) ) {
            i_dir_s += z.DIR_S ;
        }
        dir = i_dir_s.Length ;
        try {
            file_sx = Directory.GetFiles ( i_dir_s , "*" ) ;
        }
        catch ( Exception e ) {
            z.err_s = "dir(" + i_dir_s + ")" + e.Message ;
            return false ;
        }
        sw = 1 ;
        return true ;
    }

    public void close ( ) {
        if ( sw != 0 ) {
            cnt = 0 ;
            sw  = 0 ;
            dir = 0 ;
            file_sx.Initialize ( ) ;
            file_s = string.Empty ;
            last_write_time_s = string.Empty ;
        }
    }
}
