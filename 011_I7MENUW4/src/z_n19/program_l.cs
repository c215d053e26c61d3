using System;
using System.Net.Sockets;
using System.Collections;
using System.Drawing;//DeleteObject
using System.Windows.Forms;
using System.Runtime.InteropServices;//DllImport

public partial class program_l {
    private int CheckTables() {
        string s="";
        int i=0;
        if(""==program_name_key_s)return 0;
        string sa=program_name_key_s;
        string[] saa;
        saa=sa.Split(',');

        Context.edit_b(ref s,table_s);
        Context.sql_n.define_table_b(s,UserName);
        if("MAST"!=Context.sql_n.table_mast_work_s)return 0;
        s="SELECT ZZZZ_NAME FROM "+
            Context.sql_n.table_top_sys_s+"ZZZZ_SYS_MAST_"+Context.sql_n.table_permission_s+
            "_OBJECT_VIEW O WHERE ZZZZ_KIND='TABLE' "+
            "AND ZZZZ_NAME<>"+Context.db_n.n_s+"'"+Context.sql_n.table_name_s+"'";
        for(i=0;i<saa.Length;++i)
        s+=" AND EXISTS(SELECT ZZZZ_NAME FROM "+
            Context.sql_n.table_top_sys_s+"ZZZZ_SYS_MAST_"+Context.sql_n.table_permission_s+
        "_COLUMN_VIEW C WHERE C.ZZZZ_DATA_NAME="+Context.db_n.n_s+"'"+saa[i].Replace("'","''")+"' AND C.ZZZZ_NAME=O.ZZZZ_NAME)";
        ArrayList a=new ArrayList();
        ReturnCode=Context.sql_n.sql_usr(a,s,Context.inp_out_s);if(Context.SW_OFF!=ReturnCode) {Context.sw_err=ReturnCode;return ReturnCode;}
        for(i=0;i<a.Count;++i) {
            s="SELECT COUNT(*) FROM "+Context.sql_n.table_top_s+a[i]+" WHERE Z_CANCEL=' ' AND "+sql_data_all_s(" AND ",'K',1,"");
            ReturnCode=Context.sql_n.sql_usr(s,Context.inp_out_s);if(Context.SW_OFF!=ReturnCode) {Context.sw_err=ReturnCode;return ReturnCode;}
            if("0"!=(string)(Context.sql_n.sql_a[0]))
            {Context.err_s="1_TABLE("+a[i]+") COUNT("+Context.sql_n.sql_a[0]+")";Context.sw_err=Context.SW_ERROR;return Context.sw_err;}
        }
        return 0;
    }
    public bool read_etc_b() {
        int a=0;
        int i2=0;
        data_l n=new data_l();
        if(!Context.init_sw_b()) return false;
        if(!Context.init_fix_b()) return false;
        if(!find_name_b(ref a,ref n,"ZZZZ_VERSION1",Context.fix_a))
        {Context.err_s="\"@ZZZZ_VERSION1\" is not found";return false;}
        if(!Context.to_int_b(ref i2,n.data_s,'+'))
        {Context.err_s="@ZZZZ_VERSION1 NOT NUMERIC";return(false);}
        if(i2!=version_l.VERSION1)
        {Context.err_s="@ZZZZ_VERSION1("+i2+") != "+version_l.VERSION1+" UNMATCH";return false;}
        if("ZZZZ010511"!=Context.job_s
        && "ZZZZ010531"!=Context.job_s
        && "ZZZZ010121"!=Context.job_s
        && "ZZZZ010137"!=Context.job_s
        ) {
        if(!find_name_b(ref a,ref n,"ZZZZ_VERSION2",Context.fix_a))
        {Context.err_s="\"@ZZZZ_VERSION2\" is not found";return false;}
        if(!Context.to_int_b(ref i2,n.data_s,'+'))
        {Context.err_s="@ZZZZ_VERSION2 NOT NUMERIC";return(false);}
        if(i2>version_l.VERSION2)
        {Context.err_s="@ZZZZ_VERSION2("+i2+") > "+version_l.VERSION2+
                    "OLD VERSION(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 OK)";return false;}
        }
        return true;
    }
}
