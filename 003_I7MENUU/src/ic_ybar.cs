using System.Windows.Forms;

public class ic_ybar : VScrollBar {
   public ic_ybar() {
      SetStyle(ControlStyles.Selectable, false);
   }
}
