/// <summary>
/// Fixed version numbers, plus a check that always returns true.
/// </summary>
public static class ic_version {
    public static readonly int  version1 = 8 ;
    public static readonly int  version2 ;
    public static bool version ( string i_s , string [ ] i_arg_sx ) {
        return true ;
    }
}
