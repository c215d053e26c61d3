/*
 * Answers a command-line version request. Only when there are exactly two arguments, both reading
 * VERSION in any case, does it write version1 and version2, tab-separated, to
 * \I\TMP\VERSION_<i_s>.TXT and return true, even if the write fails.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public static class ic_version
{
  public static readonly int version1 = 7;
  public static readonly int version2 = 28;

	public static bool version(string i_s, string[] i_arg_sx)
	{
		if (2 != i_arg_sx.Length) return false;
		if ("VERSION" != i_arg_sx[0].ToUpper()) return false;
		if ("VERSION" != i_arg_sx[1].ToUpper()) return false;
		string s = "\\I\\TMP\\VERSION_" + i_s +".TXT";
		try
		{
			FileStream fs_o = File.Open(s, FileMode.Create, FileAccess.Write, FileShare.Read);
			StreamWriter sw_o = new StreamWriter(fs_o, Encoding.Default);
			sw_o.WriteLine(version1 + "\t" + version2);
			sw_o.Close();
		}catch(Exception)
		{
		}
		return true;
	}
}
