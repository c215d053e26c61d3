/*
 * Two checks on a partial program class. table_1 asks the catalog for other tables that have every
 * configured key column, then counts uncancelled rows in each that match the current key values,
 * and fails if any count is nonzero. read_etc_b loads settings and checks the version numbers
 * stored in the fixed data against the version_l constants.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Drawing;//DeleteObject
using System.Windows.Forms;
using System.Runtime.InteropServices;//DllImport

public partial class program_l {
    private int table_1() {
        string s="";
        int i=0;
        // An empty key list skips the check and returns 0 as success.
        if(""==program_name_key_s)return 0;
        string[] key_sx=program_name_key_s.Split(',');

        z_n.edit_b(ref s,table_s);
        z_n.sql_n.define_table_b(s,usr_s);
        // The check runs only when the defined table's work type is "MAST"; otherwise it returns
        // 0.
        if("MAST"!=z_n.sql_n.table_mast_work_s)return 0;
        s="SELECT ZZZZ_NAME FROM "+
            z_n.sql_n.table_top_sys_s+"ZZZZ_SYS_MAST_"+z_n.sql_n.table_permission_s+
            "_OBJECT_VIEW O WHERE ZZZZ_KIND='TABLE' "+
            "AND ZZZZ_NAME<>"+z_n.db_n.n_s+"'"+z_n.sql_n.table_name_s+"'";
        // Each key name adds an EXISTS clause, so a listed table must have all keys; for keys
        // "A,B" two clauses are added. Single quotes are doubled so the literal stays intact.
        for(i=0;i<key_sx.Length;++i)
        s+=" AND EXISTS(SELECT ZZZZ_NAME FROM "+
            z_n.sql_n.table_top_sys_s+"ZZZZ_SYS_MAST_"+z_n.sql_n.table_permission_s+
        "_COLUMN_VIEW C WHERE C.ZZZZ_DATA_NAME="+z_n.db_n.n_s+"'"+key_sx[i].Replace("'","''")+"' AND C.ZZZZ_NAME=O.ZZZZ_NAME)";
        ArrayList a=new ArrayList();
        rc=z_n.sql_n.sql_usr(a,s,z_n.inp_out_s);if(z_n.SW_OFF!=rc) {z_n.sw_err=rc;return rc;}
        for(i=0;i<a.Count;++i) {
            s="SELECT COUNT(*) FROM "+z_n.sql_n.table_top_s+a[i]+" WHERE Z_CANCEL=' ' AND "+sql_data_all_s(" AND ",'K',1,"");
            rc=z_n.sql_n.sql_usr(s,z_n.inp_out_s);if(z_n.SW_OFF!=rc) {z_n.sw_err=rc;return rc;}
            // The first table with a nonzero count stops the loop with SW_ERROR, and err_s names
            // that table and its count.
            if("0"!=(string)(z_n.sql_n.sql_a[0]))
            {z_n.err_s="1_TABLE("+a[i]+") COUNT("+z_n.sql_n.sql_a[0]+")";z_n.sw_err=z_n.SW_ERROR;return z_n.sw_err;}
        }
        return 0;
    }
    public bool read_etc_b() {
        int a=0;
        int i2=0;
        data_l n=new data_l();
        if(!z_n.init_sw_b()) return false;
        if(!z_n.init_fix_b()) return false;
        if(!find_name_b(ref a,ref n,"ZZZZ_VERSION1",z_n.fix_a))
        {z_n.err_s="\"@ZZZZ_VERSION1\" is not found";return false;}
        if(!z_n.to_int_b(ref i2,n.data_s,'+'))
        {z_n.err_s="@ZZZZ_VERSION1 NOT NUMERIC";return(false);}
        if(i2!=version_l.VERSION1)
        {z_n.err_s="@ZZZZ_VERSION1("+i2+") != "+version_l.VERSION1+" UNMATCH";return false;}
        // The four listed job codes skip the second version check.
        if("ZZZZ010511"!=z_n.job_s
        && "ZZZZ010531"!=z_n.job_s
        && "ZZZZ010121"!=z_n.job_s
        && "ZZZZ010137"!=z_n.job_s
        ) {
        if(!find_name_b(ref a,ref n,"ZZZZ_VERSION2",z_n.fix_a))
        {z_n.err_s="\"@ZZZZ_VERSION2\" is not found";return false;}
        if(!z_n.to_int_b(ref i2,n.data_s,'+'))
        {z_n.err_s="@ZZZZ_VERSION2 NOT NUMERIC";return(false);}
        // A stored VERSION2 lower than or equal to the constant passes; only a greater one fails.
        if(i2>version_l.VERSION2)
        {z_n.err_s="@ZZZZ_VERSION2("+i2+") > "+version_l.VERSION2+
                    "OLD VERSION(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 OK)";return false;}
        }
        return true;
    }
}
