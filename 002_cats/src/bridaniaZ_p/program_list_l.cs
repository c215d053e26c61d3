/// <summary>
/// Keeps a stack of program_l objects in the list a and keeps z_n.program_n pointing at its top.
/// Adding builds a program_l linked to the previous top, and deleting closes the current one's
/// streams and ports before popping it.
/// </summary>
public class program_list_l
{
    private z_l z_n;
    public System.Collections.ArrayList a = new System.Collections.ArrayList();

    public program_list_l(z_l z_ni)
    {
        this.z_n = z_ni;
        this.add_last_v();
    }

    public void del_last_v()
    {
        // On an empty list nothing is closed, and program_n still becomes null below.
        if (0 < this.a.Count)
        {
            this.z_n.program_n.read1_n.close_v();
            this.z_n.program_n.read2_n.close_v();
            this.z_n.program_n.write1_n.close_v();
            this.z_n.program_n.write2_n.close_v();

            if (this.z_n.program_n.serialport1_n != null)
            {
                this.z_n.program_n.serialport1_n.close_v();
                this.z_n.program_n.serialport1_n = null;
            }
            if (this.z_n.program_n.serialport2_n != null)
            {
                this.z_n.program_n.serialport2_n.close_v();
                this.z_n.program_n.serialport2_n = null;
            }

            this.a.RemoveAt(this.a.Count - 1);
        }
        // With three entries, the pop leaves the second as program_n; with one entry, program_n
        // becomes null.
        this.z_n.program_n = (0 >= this.a.Count ? null : (program_l)this.a[this.a.Count - 1]);
    }

    public void add_last_v()
    {
        // The first call passes null; later calls pass the current top.
        this.z_n.program_n = new program_l(this.z_n, 0 >= this.a.Count ? null : (program_l)this.a[this.a.Count - 1]);
        this.a.Add(this.z_n.program_n);
    }
}
