/// <summary>
/// Main exits with 0 when version_l.version_b returns true for the arguments; otherwise it runs
/// this window, which shows its resource icon and one sc_l control filling it, built from the same
/// arguments.
/// </summary>
public class form_l : System.Windows.Forms.Form
{
    public form_l(string[] arg_sxi)
    {
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(form_l));
        this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
        sc_l sc_l1 = new sc_l(arg_sxi, this);
        sc_l1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.Controls.Add(sc_l1);
    }

    /// <summary>
    /// Windows Forms needs the main thread in a single-threaded apartment for COM-based features
    /// such as the clipboard and common dialogs.
    /// </summary>
    [System.STAThread]
    public static int Main(string[] arg_sxi)
    {
        if (version_l.version_b("MENU", arg_sxi)) return 0;
        System.Windows.Forms.Application.Run(new form_l(arg_sxi));
        return 0;
    }
}
