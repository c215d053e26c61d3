/*
 * Keeps a stack of program_l entries whose top is mirrored in Context.program_n. Pushing builds an
 * entry from the current top, and popping first closes the top's readers, writers and serial
 * ports. Both clear mouse_paint_n and cancel the socket receive.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Drawing;//DeleteObject
using System.Windows.Forms;
using System.Runtime.InteropServices;//DllImport

public class program_list_l  {  
    private AppContext Context;
    public ArrayList Programs=new ArrayList(); //PROGRAM_L
    public program_list_l(AppContext context) {
        Context=context;
        // The list starts with one entry, which is built with a null predecessor.
        add_last_v();
    }
    public void del_last_v() {
        if(0<Programs.Count) {
            Context.program_n.read1_n.close_v();
            Context.program_n.read2_n.close_v();
            Context.program_n.write1_n.close_v();
            Context.program_n.write2_n.close_v();
            if(null!=Context.program_n.serialport1_n) {
            Context.program_n.serialport1_n.close_v();
            Context.program_n.serialport1_n=null;}
            if(null!=Context.program_n.serialport2_n) {
            Context.program_n.serialport2_n.close_v();
            Context.program_n.serialport2_n=null;}
        Programs.RemoveAt(Programs.Count-1);
        Context.mouse_paint_n=null;
        Context.socket_n.receive_cancel();
        }
        // When the list is or becomes empty, program_n becomes null.
        Context.program_n=(0<Programs.Count)?(program_l)Programs[Programs.Count-1]:null;
    }
    public void add_last_v() {
        // Reads the top before the add, so the new entry receives its predecessor.
        Context.program_n=new program_l(Context,(0<Programs.Count)?(program_l)Programs[Programs.Count-1]:null);
        Programs.Add(Context.program_n);
        Context.mouse_paint_n=null;
        Context.socket_n.receive_cancel();
    }
}
