using System;
using System.Globalization;
using System.IO;
using System.Text;

/**************************************************************************/
/*! @file		ic_z.cs
    @brief		ic_ library: context of the ic_ classes

    the members that I7SRVCX and ic_read, ic_write, ic_dir, ic_dir_dir,
    ic_serialport use (the ic_ form of z_l)
*/
/**************************************************************************/
public class	ic_z
{
	public string	err_s = "";			//last error text
	public readonly string	DIR_S;		//path separator "/" or "\"
	public readonly string	OS_S;		//"U":Unix "W":Windows
	public string	os_drive_s;			//prefix of the I tree ("/home" -> /home/I)

	public ic_z()
	{
		DIR_S = "" + Path.DirectorySeparatorChar;

		if( PlatformID.Unix == Environment.OSVersion.Platform
		|| PlatformID.MacOSX == Environment.OSVersion.Platform )
			{
				OS_S = "U";
				os_drive_s = "/home";
			}
		else	{
					OS_S = "W";
					os_drive_s = Path.GetPathRoot( Environment.SystemDirectory ).TrimEnd( '\\' );	//"C:"
				}
	}

	/* yyyyMMddHHmmssfff (mode 0 at every call) */
	public string	datetime( DateTime i_d, int i_mode )
	{
		return	i_d.ToString( "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture );
	}

	/* encoding by name, "" and "/" = platform default, null + err_s if unknown */
	public Encoding	encoding( string i_name_s )
	{
		if( "" == i_name_s || "/" == i_name_s )
			return	Encoding.Default;

		try	{
				return	Encoding.GetEncoding( i_name_s );
			}
		catch( Exception err )
			{
				err_s = "encoding(" + i_name_s + ")" + err.Message;
				return	null;
			}
	}

	/* mode '+':0 or more '-':signed '0':more than 0; false + err_s, i_i unchanged */
	public bool	to_int( ref int i_i, string i_s, char i_mode )
	{
		int		i;

		if( !int.TryParse( i_s.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i )
		|| ( '+' == i_mode && 0 > i )
		|| ( '0' == i_mode && 0 >= i ) )
			{
				err_s = "(" + i_s + ")not digit" + ( '0' == i_mode ? " or zero" : "" );
				return	false;
			}

		i_i = i;
		return	true;
	}
}
