/*
 * When the arguments are exactly VERSION VERSION in any case, writes the version pair as "7", a
 * tab and "38" to a file named from s_si.
 */
using System;
using System.IO;
using System.Text;
public static class version_l
{
	public  readonly static int    VERSION2             = 38;
	public  readonly static int    VERSION1             = 7;

	public static bool version_b(string s_si, string[] arg_sxi)
	{
		if ((2 != arg_sxi.Length) || ("VERSION" != arg_sxi[0].ToUpper()) || ("VERSION" != arg_sxi[1].ToUpper()))
			return false;
		string	path_s       = "/home/I/TMP/VERSION_" + s_si + ".TXT";
		try
		{
			// Overwrites any existing file; write errors are ignored and the method still returns
			// true.
			FileStream    fs_x       = File.Open(path_s, FileMode.Create, FileAccess.Write, FileShare.Read);
			StreamWriter  ws_x       = new StreamWriter(fs_x, Encoding.Default);
			ws_x.WriteLine("" + VERSION1 +"\t"+ VERSION2);
			ws_x.Close();
		}
		catch (Exception)
		{
		}
		return true;
	}
}
