/*
 * Vertical scroll bar with Selectable cleared, so it does not take focus.
 */
using System.Windows.Forms;

public class ybar_l : VScrollBar {
   public ybar_l() {
      SetStyle(ControlStyles.Selectable, false);
   }
}
