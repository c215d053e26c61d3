/// <summary>
/// Keeps a stack of program_l objects in a, with z_n.program_n set to its top: pushing hands the
/// old top to the new program, and popping first closes the current program's streams and serial
/// ports.
/// </summary>
public class program_list_l {

z_l z_n;

public System.Collections.ArrayList a = new System.Collections.ArrayList();

public program_list_l (z_l z_ni) {
z_n=z_ni;
add_last_v();
}

public void del_last_v () {

if (0<a.Count) {
z_n.program_n.read1_n.close_v();
z_n.program_n.read2_n.close_v();
z_n.program_n.write1_n.close_v();
z_n.program_n.write2_n.close_v();

if (null!=z_n.program_n.serialport1_n) {
z_n.program_n.serialport1_n.close_v();
z_n.program_n.serialport1_n=null;
}

if (null!=z_n.program_n.serialport2_n) {
z_n.program_n.serialport2_n.close_v();
z_n.program_n.serialport2_n=null;
}

a.RemoveAt(a.Count-1);
}

// Once the last entry is popped, no current program remains.
z_n.program_n=0<a.Count ? (program_l)a[a.Count-1] : null;
}

public void add_last_v () {
z_n.program_n=new program_l(z_n,0<a.Count ? (program_l)a[a.Count-1] : null);
a.Add(z_n.program_n);
}

}
