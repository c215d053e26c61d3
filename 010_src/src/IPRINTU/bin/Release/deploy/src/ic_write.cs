/*
 * Writes text records to a file. open sets the file mode, the encoding and the line ending. Each
 * write call then adds that ending to its data. A failed write closes the file, and errors are
 * reported through z.err_s.
 */
using System ;
using System.IO ;
using System.Text ;

public class ic_write {
    private readonly string UNIX_RECORD_END_S = Convert.ToChar ( 0x0A ) + string.Empty ;
    private readonly string WINDOWS_RECORD_END_S = Convert.ToChar ( 0x0D ) + string.Empty + Convert.ToChar ( 0x0A ) ;
    private    ic_z              z ;
    private    int               sw ;
    private    FileStream        fs ;
    private    StreamWriter      stream_writer_o ;
    private    string            record_end_s ;
    public     string            file_s = string.Empty ;

//--------------------------------
    public ic_write ( ic_z i_z ) {
        z = i_z ;
    }

    public bool write ( string i_data_s ) {
        if ( sw == 0 ) {
            z.err_s = "Write/Not Open" ;
            return false ;
        }
        try {
            // Every call is written as one record; for example, "abc" with CRLF endings writes
            // five characters.
            stream_writer_o.Write ( i_data_s + record_end_s ) ;
        }
        catch ( Exception e ) {
            z.err_s = "write(" + file_s + ")" + e.Message ;
            // After a write failure the writer is closed, so later writes fail with "Not Open"
            // until the file is reopened.
            close ( ) ;
            return false ;
        }
        return true ;
    }

    public bool open ( string i_file_s , string i_append_s , string i_encoding_s ) {
        // The encoding argument may carry a line-ending choice after a comma. For example, "UTF-8,
        // u" gives the encoding "UTF-8" and eol_s "U". Without a comma the value is used
        // untrimmed.
        string [ ] part_sx = i_encoding_s.Split ( new char [ ] { ',' } ) ;
        string eol_s = string.Empty ;
        if ( 1 < part_sx.Length ) {
            i_encoding_s = part_sx [ 0 ].Trim ( ) ;
            eol_s = part_sx [ 1 ].ToUpper ( ).Trim ( ) ;
        }
        if ( sw == 1 ) {
            z.err_s = "write(" + i_file_s + ")/Already open" ;
            return false ;
        }
        // LF is chosen when eol_s is "U", or when it is empty on OS "U". Any other eol_s, such as
        // "W", gives CRLF.
        if ( ( string.Empty == eol_s && "U" == z.OS_S ) || "U" == eol_s ) {
            record_end_s = UNIX_RECORD_END_S ;
        }
        else {
            record_end_s = WINDOWS_RECORD_END_S ;
        }
        file_s = i_file_s ;
        Encoding enc = z.encoding ( i_encoding_s != "/" ? i_encoding_s : string.Empty ) ;
        if ( enc == null ) {
            return false ;
        }
        try {
            // "ADD" appends and "OT" overwrites. Any other value uses CreateNew, which throws if
            // the file already exists, and the catch below reports it.
            fs = File.Open ( file_s , i_append_s == "ADD" ? FileMode.Append : i_append_s == "OT" ? FileMode.Create : FileMode.CreateNew , FileAccess.Write , FileShare.Read ) ;
            // Same default-versus-explicit encoding rule as the reader.
            if ( string.Empty == i_encoding_s || "/" == i_encoding_s && "U" == z.OS_S ) {
                stream_writer_o = new StreamWriter ( fs ) ;
            }
            else {
                stream_writer_o = new StreamWriter ( fs , enc ) ;
            }
        }
        catch ( Exception e ) {
            z.err_s = "write(" + file_s + ")" + e.Message ;
            close ( ) ;
            return false ;
        }
        sw = 1 ;
        return true ;
    }

    public void close ( ) {
        try {
            if ( stream_writer_o != null ) {
                // Close flushes buffered text, so a write failure may only show up here and is
                // recorded in z.err_s.
                stream_writer_o.Close ( ) ;
                stream_writer_o = null ;
            }
        }
        catch ( Exception e ) {
            z.err_s = "write(" + file_s + ")" + e.Message ;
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
