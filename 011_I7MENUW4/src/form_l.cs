/*
 * Starts a Windows Forms application whose window takes its icon from resources and is filled by
 * one ScreenControl built from the command-line arguments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class form_l : Form
{
    [STAThread]
    public static int Main(string[] arg_sxi)
    {
		// When version_b returns true for these arguments, Main returns 0 without opening any
		// window.
		if (version_l.version_b("MENU",arg_sxi))
			return(0);
		Application.Run(new form_l(arg_sxi));
		return(0);
	}

	public form_l(string[] arg_sxi)
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(form_l));
		Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
		ScreenControl sc_l_o = new ScreenControl(arg_sxi,this);
		// Fill docking makes the control resize with the form.
		sc_l_o.Dock = System.Windows.Forms.DockStyle.Fill;
		this.Controls.Add(sc_l_o);
	}
}
