/// <summary>
/// Writes the two version numbers, tab-separated, to a file named after s_si, but only when the
/// arguments are exactly two case-insensitive "version" words.
/// </summary>
public static class
version_l {

  public static readonly int VERSION1      = 7;
  public static readonly int VERSION2      = 38;

  public static bool version_b (string s_si, string[] arg_sxi) { 
         // The length check runs first, so the indexes below stay in range.
         if (2 != arg_sxi.Length 
          || "VERSION" != arg_sxi [0].ToUpper ()
          || "VERSION" != arg_sxi [1].ToUpper ()) return false;

    // For example, s_si "A" gives \I\TMP\VERSION_A.TXT.
    string s1_s = "\\I\\TMP\\VERSION_" + s_si + ".TXT";
    try { System.IO.FileStream file        = System.IO.File.Open (
                               s1_s, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
      System.IO.StreamWriter stream        = new System.IO.StreamWriter (file, System.Text.Encoding.Default);
      stream.WriteLine (VERSION1 + "\t" + VERSION2);
      stream.Close ();
    }  catch (System.Exception ) { }

    // Returns true whenever the arguments matched, even if the write threw and the exception was
    // swallowed.
    return true;
  }
}
