/*
 * Lists the files directly inside one directory: open reads every path at once, then each next
 * call yields one name relative to that directory along with its last write time, and closes the
 * listing once it runs out.
 */
using System;
using System.IO;

public class	ic_dir
{
	ic_z	z;
	string []file_sx;
	int		sw = 0;	//1:open
	int		cnt = 0;
	int		dir = 0;

	public string	file_s = "";
	public string	last_write_time_s = "";

	public ic_dir(ic_z	i_z)
	{
		z = i_z;
	}

	public	bool	next()
	{
		if(0 == sw || cnt >= file_sx.Length)
			{
				close();
				return	false;
			}

		file_s = file_sx[cnt].Substring(dir);
		last_write_time_s =
			z.datetime(Directory.GetLastWriteTime(file_sx[cnt]),0);
		cnt = cnt + 1;
		return	true;
	}


	public	bool	open(string i_dir_s)
	{
		close();

		// The separator is appended so that dir holds the prefix length. For example, "C:\x"
		// becomes "C:\x\", giving dir=5, so "C:\x\a.txt" yields "a.txt".
		if(0 == i_dir_s.Length
		|| z.DIR_S[0] != i_dir_s[i_dir_s.Length-1])
			i_dir_s += z.DIR_S;

		dir = i_dir_s.Length;
		try	{
				file_sx = Directory.GetFiles(i_dir_s,"*");
			}
		catch	(Exception err)
			{
				z.err_s = "dir(" + i_dir_s + ")" + err.Message;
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
		file_sx.Initialize();
		file_s = "";
		last_write_time_s = "";
	}
}
