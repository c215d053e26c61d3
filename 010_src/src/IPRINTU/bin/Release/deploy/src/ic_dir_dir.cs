/*
 * Walks the immediate subdirectories of one directory as a cursor. open reads all their paths up
 * front, and each next call exposes one name with the parent prefix removed. Failures are reported
 * through z.err_s.
 */
using System ;
using System.IO ;

public class ic_dir_dir {
    private    ic_z         z ;
    private    int          sw ;
    private    int          cnt ;
    private    int          dir ;
    private    string []    dir_sx ;
    public     string       dir_s = string.Empty ;

//--------------------------------
    public ic_dir_dir ( ic_z i_z ) {
        z = i_z ;
    }

    public bool next ( ) {
        // An exhausted or unopened cursor resets itself and returns false.
        if ( sw == 0 || cnt >= dir_sx.Length ) {
            close ( ) ;
            return false ;
        }
        dir_s       = dir_sx [ cnt ].Substring ( dir ) ;
        cnt ++ ;
        return true ;
    }

    public bool open ( string i_dir_s ) {
        close ( ) ;
        // Appending the separator first makes dir the exact prefix length that Substring removes
        // from each returned path.
        if ( i_dir_s.Length == 0 || (  z.DIR_S [ 0 ] != i_dir_s [ i_dir_s.Length - 1 ] ) ) {
            i_dir_s += z.DIR_S ;
        }
        dir = i_dir_s.Length ;
        try {
            dir_sx = Directory.GetDirectories ( i_dir_s , "*" ) ;
        }
        catch ( Exception e ) {
            z.err_s = "dir_dir(" + i_dir_s + ")" + e.Message ;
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
            dir_sx.Initialize ( ) ;
            dir_s = string.Empty ;
        }
    }
}
