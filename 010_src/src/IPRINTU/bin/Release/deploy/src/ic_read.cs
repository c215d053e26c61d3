/*
 * Reads a text file one line at a time. open picks a StreamReader with either its default encoding
 * or one resolved by z.encoding. Each read call then fills data_s and returns a status code.
 * Errors are described in the shared z.err_s, and read errors also close the file.
 */
using System ;
using System.IO ;
using System.Text ;

public class ic_read {
    private    ic_z            z ;
    private    int             sw ;
    private    FileStream      fs ;
    private    StreamReader    stream_reader_o ;
    public     string          file_s = string.Empty ;
    public     string          data_s = string.Empty ;

//--------------------------------
    public ic_read ( ic_z i_z ) {
        z = i_z ;
    }

    /// <summary>
    /// Returns 0 when data_s holds a line, 1 at end of file, and 5 when the file is not open or a
    /// read fails. Reaching the end does not close the file, so the caller still calls close.
    /// </summary>
    public int read ( ) {
        if ( sw == 0 ) {
            z.err_s = "read/Not Open" ;
            return 5 ;
        }
        for ( ; ; ) {
            try {
                data_s = stream_reader_o.ReadLine ( ) ;
            }
            catch ( Exception e ) {
                z.err_s = "read(" + file_s + ")" + e.Message ;
                close ( ) ;
                return 5 ;
            }
            if ( data_s == null ) {
                data_s = string.Empty ;
                z.err_s = "read(" + file_s + ")At End" ;
                return 1 ;
            }
            // A line that is only the 0x1A character, the DOS end-of-file marker, is skipped, and
            // the loop reads the next line.
            if ( data_s.Length == 1 && data_s [ 0 ] == 0x1A ) {
                continue ;
            }
            break ;
        }
        return 0 ;
    }

    public bool open ( string i_file_s , string i_encoding_s ) {
        // A second open without close is refused, so the current stream is not leaked.
        if ( sw == 1 ) {
            z.err_s = "read(" + file_s + ")/Already open" ;
            return false ;
        }
        file_s = i_file_s ;
        // "/" is passed to z.encoding as an empty name. A null result aborts before the file is
        // touched.
        Encoding e = z.encoding ( i_encoding_s != "/" ? i_encoding_s : string.Empty ) ;
        if ( e == null ) {
            return false ;
        }
        try {
            // FileShare.ReadWrite lets other processes keep writing the file while it is read.
            fs = File.Open ( file_s , FileMode.Open , FileAccess.Read , FileShare.ReadWrite ) ;
            // && binds tighter than ||, so the default reader is used for an empty encoding, or
            // for "/" when z.OS_S is "U"; every other case uses the resolved encoding.
            if ( string.Empty == i_encoding_s || "/" == i_encoding_s && "U" == z.OS_S ) {
                stream_reader_o = new StreamReader ( fs ) ;
            }
            else {
                stream_reader_o = new StreamReader ( fs , e ) ;
            }
        }
        catch ( Exception f ) {
            z.err_s = "read(" + file_s + ")" + f.Message ;
            close ( ) ;
            return false ;
        }
        sw = 1 ;
        return true ;
    }

    /// <summary>
    /// Swallows errors and nulls both objects, so it can run after a partial open or more than
    /// once.
    /// </summary>
    public void close ( ) {
        try {
            if ( stream_reader_o != null ) {
                stream_reader_o.Close ( ) ;
                stream_reader_o = null ;
            }
        }
        catch ( Exception ) {
        }
        try {
            if ( fs != null ) {
                fs.Close ( ) ;
                fs = null ;
            }
        }
        catch ( Exception ) {
        }
        sw = 0 ;
    }
}
