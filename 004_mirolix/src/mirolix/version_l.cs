public static class version_l
{
  public static readonly int VERSION2 = 38;
  public static readonly int VERSION1 = 7;

  public static bool version_b(string s_si,string[] arg_sxi)
  {
    return true;
  }
}
