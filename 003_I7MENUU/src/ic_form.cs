/*
 * Builds a window whose whole client area holds one ic_sc control, created from the given
 * arguments and this form.
 */
using System.Windows.Forms;
 
public class ic_form : Form {
   public ic_form(string[] i_arg_sx ) {
      ic_sc ic_sc = new ic_sc(i_arg_sx, this);
      ic_sc.Dock = DockStyle.Fill;
      Controls.Add( ic_sc );
   }
}
