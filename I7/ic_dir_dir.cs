/*
 * Lists the subdirectories directly inside one directory: open captures all their paths, and each
 * next call sets dir_s to one of them with the parent prefix cut off.
 */
using System;
using System.IO;

public class	ic_dir_dir
{
	ic_z	z;
	string []dir_sx;
	int		sw = 0;	//1:open
	int		cnt = 0;
	int		dir = 0;

	public string	dir_s = "";

	public ic_dir_dir(ic_z	i_z)
	{
		z = i_z;
	}
	public	bool	next()
	{
		// Returning false here also closes the listing, so a loop that ends on false needs no
		// separate close.
		if(0 == sw || cnt >= dir_sx.Length)
			{
				close();
				return	false;
			}

		dir_s = dir_sx[cnt].Substring(dir);
		cnt = cnt + 1;
		return	true;
	}
	public	bool	open(string i_dir_s)
	{
		close();

		if(0 == i_dir_s.Length
		|| z.DIR_S[0] != i_dir_s[i_dir_s.Length-1])
			i_dir_s += z.DIR_S;

		dir = i_dir_s.Length;
		try	{
				dir_sx = Directory.GetDirectories(i_dir_s,"*");
			}
		catch	(Exception err)
			{
				z.err_s = "dir_dir(" + i_dir_s + ")" + err.Message;
				return	false;
			}

		sw = 1;
		return	true;
	}

	public	void	close()
	{
		if(0 == sw)
			return;

		cnt = 0;
		sw = 0;
		dir = 0;
		dir_sx.Initialize();
		dir_s = "";
	}
}
