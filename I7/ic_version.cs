/*
 * Only when exactly two arguments are given, both "VERSION" ignoring case, does it write version1
 * and version2, tab-separated, to a file under \I\TMP named from i_s. It then returns true even if
 * writing failed, because file errors are ignored.
 */
using System;
using System.IO;
using System.Text;

public static class ic_version {
    public static readonly int version1 = 7;				// integer
    public static readonly int version2 = 28;				// character
    public static bool version(string i_s, string[] i_arg_sx) {		// host+os
        if (2 != i_arg_sx.Length || "VERSION" != i_arg_sx[0].ToUpper() || "VERSION" != i_arg_sx[1].ToUpper()) return false;
        string  file_s  = "\\I\\TMP\\VERSION_" + i_s + ".TXT";
        try {
            FileStream  o_file_o = File.Open(file_s, FileMode.Create, FileAccess.Write, FileShare.Read);
            StreamWriter o_stream_o = new StreamWriter(o_file_o, System.Text.Encoding.Default);
            o_stream_o.WriteLine("" + version1 + "\t" + version2);
            o_stream_o.Close();
        }
        catch (Exception) {	// __IGNORE__
        }
        return true;
    }
}
