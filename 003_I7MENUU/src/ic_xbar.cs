using System.Windows.Forms;

public class ic_xbar : HScrollBar {
   public ic_xbar() {
      SetStyle(ControlStyles.Selectable, false);
   }
}
