/*
 * Horizontal scroll bar with Selectable cleared, so it does not take focus.
 */
using System.Windows.Forms;

public class xbar_l : HScrollBar {
   public xbar_l() {
      SetStyle(ControlStyles.Selectable, false);
   }
}
