/*
 * A list box that, the first time it gains focus, passes focus to z_n.sc_n and sets z_n's focus
 * and mouse switches.
 */
using System;
using System.Windows.Forms;

public class listbox2_l : ListBox {
AppContext z_n;

int focus_count = 1;

public int sw_listbox_focus = 0;

public listbox2_l(AppContext z_ni) {z_n = z_ni;}

protected override void OnGotFocus(EventArgs e_ni) {
if(focus_count > sw_listbox_focus) {
    sw_listbox_focus++;
    z_n.sc_n.Focus();
    z_n.sw_focus = z_n.FOCUS_ON_TO_ON;
    z_n.sw_mouse = 2;
    }
}
}
