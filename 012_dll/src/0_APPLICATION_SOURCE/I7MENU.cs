//
// Horizontal scrollbar class
//
public class ic_xbar : System.Windows.Forms.HScrollBar {
    public ic_xbar() {
        // Turning off Selectable stops the scrollbar from taking keyboard focus when it is
        // clicked.
        SetStyle(System.Windows.Forms.ControlStyles.Selectable,false);
    }
}
//
// Vertical scrollbar class
//
public class ic_ybar : System.Windows.Forms.VScrollBar {
    public ic_ybar() {
        // As with the horizontal bar, clicking this one leaves focus where it was.
        SetStyle(System.Windows.Forms.ControlStyles.Selectable,false);
    }
}
//
// Main program class
//
public class ic_form : System.Windows.Forms.Form {
    public ic_form(string[]i_arg_sx) {
        System.ComponentModel.ComponentResourceManager
        l_hc_components=new
        System.ComponentModel.ComponentResourceManager(
        typeof(ic_form));
        // The form's icon is loaded from this form's resources under the "$this.Icon" key.
        Icon=((System.Drawing.Icon)(l_hc_components.GetObject(
        "$this.Icon")));
        ic_sc l_i=new ic_sc(i_arg_sx,this);
        // Fill docking makes the child cover the whole client area and resize with the form.
        l_i.Dock=System.Windows.Forms.DockStyle.Fill;
        this.Controls.Add(l_i);
    }
}
