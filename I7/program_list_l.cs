/*
 * Keeps the stack of nested program_l instances in a, with z_n.program_n pointing at its top.
 * Pushing creates a program linked to the previous top. Popping first closes that program's files
 * and serial ports. Both clear mouse_paint_n and cancel socket receiving.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Collections;
using System.Data.SqlClient;

public class program_list_l
{
	private z_l z_n;
	public ArrayList a= new ArrayList();
//*--------------------------------*
//* constructor
//*--------------------------------*
	public program_list_l(z_l z_ni)
	{
		z_n       = z_ni;
		add_last_v();
	}
//*--------------------------------*
//* del_last_v
//*--------------------------------*
	public void del_last_v()
	{
		// Resources are closed only when the list has an entry. Afterwards program_n is the new
		// top, or null when the list is empty.
		if (0 < a.Count)
		{
			z_n.program_n.read1_n.close_v();
			z_n.program_n.read2_n.close_v();
			z_n.program_n.write1_n.close_v();
			z_n.program_n.write2_n.close_v();
			if (z_n.program_n.serialport1_n != null)
			{
				z_n.program_n.serialport1_n.close_v();
				z_n.program_n.serialport1_n = null;
			}
			if (z_n.program_n.serialport2_n != null)
			{
				z_n.program_n.serialport2_n.close_v();
				z_n.program_n.serialport2_n = null;
			}
			a.RemoveAt(a.Count - 1);
			z_n.mouse_paint_n=null;
			z_n.socket_n.receive_cancel();
		}
		z_n.program_n = (0 >= a.Count ? null : (program_l)a[a.Count - 1]);
	}
//*--------------------------------*
//* add_last_v
//*--------------------------------*
	public void add_last_v()
	{
		z_n.program_n = new program_l(z_n, (0 >= a.Count ? null : (program_l)a[a.Count - 1]));
		a.Add(z_n.program_n);
		z_n.mouse_paint_n=null;
		z_n.socket_n.receive_cancel();
	}
}
