/*
 * Checks that the stored version numbers fit this build before anything else runs. read_etc first
 * runs both initializers. It then looks up ZZZZ_VERSION1 in z.fix_a and requires it to equal
 * ic_version.version1. Unless z.job_s is one of four listed jobs, it also rejects a ZZZZ_VERSION2
 * above ic_version.version2. Each failure sets z.err_s and returns false.
 */
using System.IO.Ports;
//----------------------------------------------------------------------------------------------------
//  ic_program - program file
//----------------------------------------------------------------------------------------------------
public partial class ic_program {
//--------------------------------------------------------------------------------
public bool   read_etc ()
 { int ii=0,i1=0;
   // fix_data_o receives each entry that find_name locates, and it and ii are reused for both
   // lookups.
   ic_data fix_data_o=new ic_data();
   //--------------------------------------------------------------------------------
   if (!z.init_sw ()) return false;
   // Both initializers must succeed before z.fix_a is searched; their failure returns false
   // without setting z.err_s here.
   if (!z.init_fix ()) return false;
   //-------------------------------------------------- check whether the version is matched long (1970/01/01-)
   if (!find_name (ref ii,ref fix_data_o,"ZZZZ_VERSION1",z.fix_a)) { z.err_s="@ZZZZ_VERSION1 NOT FOUND";return false; }
   if (!z.to_int    (ref i1,fix_data_o.data_s,'+')) { z.err_s="@ZZZZ_VERSION1 NOT NUMERIC";return false; }
   // An exact match is required, so with version1 of 6 a stored 5 or 7 both fail.
   if (i1!=ic_version.version1) { z.err_s="@ZZZZ_VERSION1("+i1+") != "+ic_version.version1+" UNMATCH";return false; }
   //-------------------------------------------------- check whether the version is matched old (--2010/01/20)
   if ("ZZZZ010511"!=z.job_s && "ZZZZ010531"!=z.job_s &&
       "ZZZZ010121"!=z.job_s && "ZZZZ010137"!=z.job_s &&
       true)
    {
      if (!find_name (ref ii,ref fix_data_o,"ZZZZ_VERSION2",z.fix_a))         { z.err_s="@ZZZZ_VERSION2 NOT FOUND";   return false; }
      if (!z.to_int    (ref i1,fix_data_o.data_s,'+'))                        { z.err_s="@ZZZZ_VERSION2 NOT NUMERIC"; return false; }
      // Only a larger stored value fails: with version2 of 3, a stored 2 or 3 passes and 4 fails.
      if (             i1>     ic_version.version2) { z.err_s="@ZZZZ_VERSION2("+i1+") > "+ic_version.version2+"OLD VERSION(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 OK)";                      return false; }
    }
   //--------------------------------------------------
   return true;
 }
//--------------------------------------
}
