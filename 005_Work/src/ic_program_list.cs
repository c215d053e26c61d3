/*
 * Keeps a stack of ic_program objects in a, and sets the shared z.program_o to its top after each
 * push or pop. add_last builds each new program from the previous top, and del_last closes the
 * top's streams and ports before removing it.
 */
using System;
using System.Collections;
using IBM.Data.DB2;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;

public class ic_program_list {
    ic_z z;
    public ArrayList a = new ArrayList();
public ic_program_list (ic_z i_z) {
    z = i_z;
    add_last();
}
public void del_last () {
    if (0 < a.Count) {
        z.program_o.read1_o.close();
        z.program_o.read2_o.close();
        z.program_o.write1_o.close();
        z.program_o.write2_o.close();
        if (null != z.program_o.serialport1_o) {
            z.program_o.serialport1_o.close();
            z.program_o.serialport1_o = null;
        }
        if (null != z.program_o.serialport2_o) {
            z.program_o.serialport2_o.close();
            z.program_o.serialport2_o = null;
        }
        a.RemoveAt(a.Count - 1);
    }
    // Popping the last entry leaves z.program_o null; calling del_last again on an empty list
    // changes nothing else.
    z.program_o = 0 < a.Count ? (ic_program) a[a.Count - 1] : null;
}
public void add_last () {
    z.program_o = new ic_program(z, 0 < a.Count ? (ic_program) a[a.Count - 1] : null);
    a.Add(z.program_o);
}
}
