using System.Windows.Forms;

// ********
//    ic_listbox2 subclasses the Windows Forms ListBox control
// ********
public class ic_listbox2 : ListBox
{
    private ic_z z;

    // 
    // Constructor of the class ic_listbox2
    //
    public ic_listbox2(ic_z i_z)
    {
        z = i_z;
    }

    //  
    // Triggered when the listbox gets focus via 
    // clicking or any other method
    //
    protected override void OnGotFocus(System.EventArgs i_e)
    {        
        // Set focus to other user control
        z.sc_o.Focus();
        z.sw_focus = z.FOCUS_ON_TO_ON;
        z.sw_mouse = 2;
    }
}
