//*--------------------------------*
//* format_l : layout of a program with no FORM lines
//*--------------------------------*
public static class format_l
{
	public static void format( z_l z_ni )
	{
	}
}
