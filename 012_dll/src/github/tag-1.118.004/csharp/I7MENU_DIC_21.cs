/*
 * Resolves one token i_s into its text value o_s and a one-character type mark o_type_c. On
 * failure it returns false and leaves a message in z.err_s. Quoted strings, numbers and 0x codes
 * are handled as literals. Names starting with an underscore are served by a large switch and by
 * families of numbered prefixes. Names starting with ^, @, &, $, # or ! are looked up in other
 * lists, and any other name is searched through data_a, set_a and work_a in turn. Every name
 * result meets at L16–L19, where an optional [start;length] cut and an optional @PROPERTY suffix
 * are applied. Several cases change fields such as where_and_s, order_by_s, group_by_s and z.x_s,
 * so the order in which tokens are resolved changes later output.
 */
using System;
public partial class ic_program{

//--------1---------2---------3---------4---------5---------6---------7
//   SUB  set_data
public bool set_data(
  ref    string   o_s     // OK
, ref    char     o_type_c // OK
,     string   i_s
,     int      i_sw     //  1:NOT FOUND NG
                        ){
 // t stays -1 unless a bracket cut is given, and -1 means the whole value is kept at L19. k is the
 // cut length and stays -1 when no length item follows. unicode_sw is passed to z.set_unicode and
 // drops to 0 only for the double-semicolon form. t_right_and_sw drives the &-comparison builder:
 // 0 means no mode, 1 asks for the text after the last dot, -9 drops the left name, and it is
 // later overwritten with that dot's index.
 int    i=0
       ,t=-1
       ,k=-1
       ,unicode_sw=1
       ,t_right_and_sw=0
       ,pp=0
       ,j=0
       ,ia=0
       ,i1=0,i2=0,i3=0,i4=0
       ;
 // s holds the uppercased, trimmed name that is resolved. p receives an @ property suffix split
 // off that name. work_s collects the value before the cut and the property are applied.
 string s
       ,p=""
       ,t_data1_s=""
       ,work_s=""
       ,p1=""
       ,left_parameter=""
       ,right_parameter=""
       ,t_and_dot_suffix=""
       ,left_property_name=""
       ,right_property_name=""
       ,all=""
       ;
 char   ch_c=' ' //OK
       ,type_c=' '
       ;
 // These two only receive the parse results; the code tests just the success flag of each parse.
 decimal W_DEC_D=0;
 double  W_INT_D=0;
 string[] DriveList;
 // w_dwtcd tracks the entry a value came from. L18 sets it to null, so only paths that reach L19
 // with an entry in hand can answer entry properties such as @MARK1 or @OLD.
 ic_data w_dwtcd=new ic_data();
 // Both outputs are cleared first, so the early literal returns below give an empty string with a
 // blank type unless they set one.
 o_type_c=' ';
 o_s="";
//--------1---------2---------3---------4---------5---------6---------7
 if(""==i_s){
 o_s="";
 return true;
 }
 // A token wrapped in single quotes is a literal whose doubled quotes collapse. For example
 // 'AB''C' becomes AB'C. The length test stops a lone quote from counting as both ends.
 if(1<i_s.Length
 && '\''==i_s[0]
 && '\''==i_s[i_s.Length-1])
 {
 o_s=i_s.Substring(1,i_s.Length-2).Replace("''","\'");
 return true;
 }
//--------1---------2---------3---------4---------5---------6---------7
 s=i_s.ToUpper().Trim();	// RIGHT q,l,c
 // A bracket suffix is only recognised when '[' is not the first character. s becomes the
 // uppercased text before it and i moves past the '['. If only spaces stand before the bracket,
 // the whole token is used again with i at 0, and the literal checks below still run.
 if(0<(i=i_s.IndexOf('['))){
 type_c=' ';
 s=i_s.Substring(0,i).Trim().ToUpper();
 i++;
 if(""==s){
 s=i_s.ToUpper().Trim();
 i=0;
 }
 else{
 // The first bracket item is read with ';' and ']' as stop characters. ch_c is then tested for ';'
 // to tell whether a length item follows.
 if(!z.word  (ref t_data1_s
   ,ref i
   ,ref ch_c
   ,i_s,";]",1)){
 return false;
 }
 if(';'==ch_c){
 // Characters below a space are skipped here. If the next remaining character is another ';',
 // unicode_sw becomes 0 for the later z.set_unicode call.
 while(true){
 if(i_s.Length <= i
 || ' '<= i_s[i]) break;
 i++;
 } 
 if(i_s.Length>i && ';'==i_s[i]){
 unicode_sw=0;
 i++;
 }
 }
// SECTION1[ 31,35]
 if(!z.to_int(ref t,t_data1_s,'0')){
 if(!set_data(ref t_data1_s,
   ref type_c,t_data1_s)){
 return false;
 }
 }
// SECTION1[ 31,35]
 if(!z.to_int(ref t,t_data1_s,'0')){
 // The error text rebuilds the name and the bad start item, for example NAME[X.
 z.err_s=s+"["+t_data1_s;
 return false;
 }
 if(';'==ch_c){
 // The length item is read up to ']' and parsed with '+' rather than '0'. Like the start item, it
 // may be a name resolved through set_data first.
 if(!z.word  (ref t_data1_s
   ,ref i
   ,ref ch_c
   ,i_s,"]",1)){
 return false;

 }
// SECTION1[ 31,35]
 if(!z.to_int(ref k,t_data1_s,'+')){
 if(!set_data(ref t_data1_s,
   ref type_c,t_data1_s)){
 return false;
 }
 }
 if(!z.to_int(ref k,t_data1_s,'+')){
 z.err_s=s+"[..,"+t_data1_s+"]";
 return false;
 }
 }
 // A bracketed token skips the numeric and hex literal tests and goes straight to name resolution,
 // using the s taken from before the '['.
 goto L5;
 }
 }
//--------1---------2---------3---------4---------5---------6---------7
//                0123456789
 if(z.to_decimal(ref W_DEC_D,i_s,'-',0)){
 o_s=i_s;
 o_type_c='-';
 goto L20;
 }
//                0123456789
 if(z.to_double(ref W_INT_D,i_s,0)){
 o_s=i_s;
 o_type_c='-';
 goto L20;
 }
//--------1---------2---------3---------4---------5---------6---------7
 work_s=i_s.ToUpper();
//                01234
 if(work_s.StartsWith("0X")
 && 3<=work_s.Length && 6>=work_s.Length){
//                012345
 for(i=2;i<work_s.Length;i++){
 if(-1==z.hex(work_s[i])) goto L5;
 }
//                012345
 for(i=2;i<work_s.Length;i++){
 ia=ia*16+z.hex(work_s[i]);
 }
 o_s=Convert.ToString((char)ia);
 goto L20;
 }
//--------1---------2---------3---------4---------5---------6---------7
L5:;
 // An @ suffix is split off from position 1 onward, so a name that begins with @ keeps its sigil.
 // For example NAME@LENGTH gives s=NAME and p=@LENGTH. The suffix is matched after the value is
 // found.
 if(2<s.Length
 && -1!=(i=s.IndexOf('@',1))){
 p=s.Substring(i).ToUpper();
 s=s.Substring(0,i).ToUpper();
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_")){
 // Fixed system names. Cases that jump to L18 keep whatever type mark they set (blank by default),
 // while those that jump to L17 mark the value '+' as numeric.
 switch(s) {
 case "_" :
//                012345~
 work_s=" ";
 goto L18;
 case "_A" :
//                012345~
 work_s="@";
 goto L18;
 case "_C" :
//                012345~
 work_s=z.db_o.c_s;
 goto L18;
 case "_CGI_INFO" :
 work_s=z.cgi_info_s;
 goto L18;
 case "_CGI_INFO_BEGIN" :
 work_s=z.cgi_info_begin_s;
 goto L18;
 case "_CGI_INFO_JOB" :
 work_s=z.cgi_info_job_s;
 goto L18;
 case "_CGI_INFO_END" :
 work_s=z.cgi_info_end_s;
 goto L18;
 case "_CHECK1_TYPE" :
//                01234567801234567890
 work_s=z.db_o.check1_type_s;
 goto L18;
 // Seven values are joined with commas, in the order written.
 case "_CHECK2_TYPE1" :
//                01234567801234567890
 work_s=z.check2_type1_char_s+","+
     z.check2_type1_nchar_s+","+
     z.check2_type1_decimal_s+","+
     z.check2_type1_float_s+","+
     z.check2_type1_float_s+","+
     z.check2_type1_datetime_s+","+
     z.check2_type1_float_s;
 goto L18;
 case "_CHECK2_TYPE1_CHAR" :
//                0123456789012345678901
 work_s=z.check2_type1_char_s;
 goto L18;
 case "_CHECK2_TYPE1_NCHAR" :
//                01234567890123456789012
 work_s=z.check2_type1_nchar_s;
 goto L18;
 case "_CHECK2_TYPE1_DECIMAL" :
//                012345678901234567890123456
 work_s=z.check2_type1_decimal_s;
 goto L18;
 case "_CHECK2_TYPE1_FLOAT" :
//                012345678901234567890123456
 work_s=z.check2_type1_float_s;
 goto L18;
 case "_CHECK2_TYPE1_DATETIME" :
//                012345678901234567890123456789
 work_s=z.check2_type1_datetime_s;
 goto L18;
 case "_CHECK2_TYPE1_INT" :
 work_s=z.check2_type1_int_s;
 goto L18;
 case "_CHECK2_TYPE2_CHAR" :
//                012345678901234567890123456
 work_s=z.check2_type2_char_s;
 goto L18;
 case "_CHECK2_TYPE2_NCHAR" :
//                01234567890123456789012
 work_s=z.check2_type2_nchar_s;
 goto L18;
 case "_CHECK2_TYPE2_DECIMAL" :
//                012345678901234567890123456
 work_s=z.check2_type2_decimal_s;
 goto L18;
 case "_CODE" :
//                01234567
 work_s=code_s;
 goto L18;
 case "_CODE39" :
//                01234567890123
 work_s=code39_s;
 goto L18;
 case "_COMPUTER" :
 work_s=Environment.MachineName.ToUpper().Replace('-','_');
 goto L18;
 case "_COMPUTER_NAME" :
 work_s=Environment.MachineName.ToUpper();
 goto L18;
 case "_COUNTER" :
//                01234567890123
 work_s   =((ic_data)z.common_a[0]).data_s;
 o_type_c =((ic_data)z.common_a[0]).type1_s[0];
 goto L18;
 case "_D" :
//                01234567890123
 work_s=z.db_o.d_s;
 goto L18;
 case "_DATA" :
//               0123456789012
 if(now_kind()){
 w_dwtcd=now_o;
 goto L16;
 }
 goto L14;
 case "_DATA_COUNT" :
 // The count excludes element 0 of data_a (the element _START reads), so a list of 5 gives 4.
 // _GROUP_COUNT, _SELECT_COUNT and _LEFT_COUNT compute the same value.
 work_s=data_a.Count-1+"";
 goto L17;
 case "_DATA_ALL" :
//                01234567890123
 work_s=data_name_all_s;
 goto L18;
 case "_DATE" :
//                01234567890123
 work_s=date_s;
 goto L18;
 case "_DATE_GOOD" :
//                01234567890123456789
 work_s=date_good_s;
 goto L18;
 case "_DATETIME" :
//                012345678901234567890
 work_s=datetime_s;
 goto L18;
 case "_DATETIME_GOOD" :
//                0123456789012345678901234
 work_s=datetime_good_s;
 goto L18;
 case "_DIGIT11" :
//                012345678901
 work_s=digit11_s;
 goto L18;
 case "_DB" :
//                01234567
 work_s=z.db_s;
 goto L18;
 case "_DB_ERROR" :
//                0123456789012
 work_s=z.db_error_s;
 goto L18;
 case "_DB_SOFT" :
//                012345678901234
 work_s=z.db_soft_s;
 goto L18;
 case "_DRIVES" :
//                01234567890123456789
 work_s="";
 // Only the first character of each logical drive root is kept. Roots C:\ and D:\ give CD.
 DriveList = System.Environment.GetLogicalDrives();
 for(i=0; i < DriveList.Length; i++)
 {
     work_s       += DriveList[i][0];
 }
 goto L18;
 case "_E" :
//                01234
 work_s=z.db_o.e_s;
 goto L18;
 case "_EC" :
//                01234567890123
 work_s=z.db_o.ec_s;
 goto L18;
 case "_EDIT" :
//                01234
 work_s=edit_s;
 goto L18;
 case "_EDIT_ERROR" :
//                0123456789012
 work_s=edit_error_s;
 goto L18;
 case "_ENVIRONMENT" :
//                01234567890123456789
 work_s=environment_s;
 goto L18;
 case "_ERROR" :
 work_s=z.err_s;
 goto L18;
 case "_EXE_NAME" :
//                0123456789
 work_s=z.exe_name_s;
 goto L18;
 case "_EXE_OPTION" :
//                01234567890123
 work_s=z.exe_option_s;
 goto L18;
 case "_EXE_PARAM" :
//                0123456789012345678
 work_s=z.exe_param_s;
 goto L18;
 case "_EXE_PATH" :
//                012345678901234567
 work_s=z.exe_path_s;
 goto L18;
 case "_SETUP" :
//                012345
 work_s=z.setup_s;
 goto L18;
 case "_SPACE" :
//                01234567
 work_s=space_s;
 goto L18;
 case "_SQL_FILE" :
//                01234567890123
 work_s=z.job_s+z.hh_s+z.mm_s;
 goto L18;
 case "_SQL_FILE_COUNT" :
//                012345678901234567890123456789
 work_s=file_record_cnt+"";
 goto L17;
 case "_SQL_FILE_COLUMN" :
//                012345678901234567890123456789
 work_s=file_column_cnt+"";
 goto L17;
 case "_FONT" :
//                0123456789012
 work_s=""+z.font_org_s;
 goto L18;
 case "_FONT_SIZE" :
 work_s=z.font_org_i+"";
 goto L17;
 case "_FRAMEWORK" :
//                0123456789012
 work_s=z.framework_s;
 goto L18;
 case "_FROM_WORK" :
//                0123456
 work_s="";
 goto L17;
 case "_FROM_COUNT" :
//                01234567890
 work_s=join_a.Count+"";
 goto L17;
 case "_FROM_DUAL" :
//                012345678901234
 work_s=z.db_o.from_dual_s;
 goto L18;
 case "_FULL_SIZE" :
//                0123456789012345678901234567890
 work_s=full_size_s;
 goto L18;
 case "_GROUP_COUNT" :
//                01234567890123456
 work_s=data_a.Count-1+"";
 goto L17;
 case "_HAVING" :
//                01234567
 work_s=having_s;
 goto L18;
 case "_HHMM" :
//                012345678
 work_s=z.hh_s+z.mm_s;
 goto L18;
 case "_INP_OUT" :
//                012345678
 work_s=z.inp_out_s;
 goto L18;
 case "_INSTANCE" :
//                012345678
 work_s=z.instance_s;
 goto L18;
 case "_I" :
//                012345678901
 work_s=z.os_drive_s+z.DIR_S+"I"+z.DIR_S
    +"BIN"+z.DIR_S;
 goto L18;
 case "_IV" :
 work_s=("I"+ic_version.version1);
 goto L18;
 case "_JAN" :
//                01234567
 work_s=jan_s;
 goto L18;
 case "_JOB" :
 work_s=z.job_s;
 goto L18;
 case "_JOB_NAME" :
//                012345678901
 work_s=z.job_name_s;
 goto L18;
 case "_JOB_PERMISSION" :
//                0123456789
 work_s=job_permission_s;
 goto L18;
 case "_SELECT_COUNT" :
//               0123456
 work_s=data_a.Count-1+"";
 goto L17;
 case "_SQL_PERMISSION" :
//                01234567890123
 work_s=sql_permission_s;
 goto L18;
 case "_L" :
//                01234
 work_s="{";
 goto L18;
 case "_LANG" :
//                01234567890123
 work_s=z.lang_s;
 goto L18;
 case "_LANG_SYSTEM" :
//                0123456789
 work_s=z.lang_system_s;
 goto L18;
 case "_LIST_BOX_COMMENT" :
//                01234567890123456
 work_s=z.listbox_o.comment_s;
 goto L18;
 case "_LEFT_COUNT" :
//                012345678901
 work_s=data_a.Count-1+"";
 goto L17;
 case "_LOCK1" :
//                012345
 work_s=z.db_o.lock1_s;
 goto L18;
 case "_LOCK2" :
//                012345
 work_s=z.db_o.lock2_s;
 goto L18;
 case "_LOGIN_ID" :
//                0123456789
 work_s=login_id_s;
 goto L18;
 case "_LOGIN_ID_ADMIN" :
//                01234567890123456789
 work_s=z.db_o.admin_s;
 goto L18;
 case "_LOWER" :
//                01234567
 work_s=lower_s;
 goto L18;
 case "_M" :
 work_s=mwpx("_M_", z.real_test_s, "", job_permission_s);
 goto L18;
 case "_MX" :
 work_s=mwpx("_MX", z.real_test_s, "", job_permission_s);
 goto L18;
 case "_MENU_KIND" :
//                01234567890123456789012
 work_s=z.menu_kind_s;
 goto L18;
 case "_MENU_PERMISSION" :
//                0123456
 work_s=z.menu_permission_s;
 goto L18;
 case "_MENU_SECURITY" :
//                012345
 work_s=z.menu_security_s;
 goto L18;
 case "_N" :
//                0123456
 work_s=z.db_o.n_s;
 goto L18;
 case "_NAME" :
//                01234567890123456789012
 if(now_kind())
 {
 work_s=now_o.name_s;
 goto L18;
 }
 break;
 case "_NEXT" :
//                0123
 work_s=next_s;
 goto L18;
 case "_NEW_LINE" :
//                01234567890
 work_s=Environment.NewLine;
 goto L18;
 case "_NOW_DATE" :
//                0123456789012345
 work_s=z.db_o.now_date_s;
 goto L18;
 case "_NOW0" :
//                012345678
 work_s=z.db_o.now0_s;
 goto L18;
 case "_NOW8" :
//                012345678901
 work_s=z.db_o.now8_s;
 goto L18;
 case "_NOW17" :
//                012345678901234567
 work_s=z.db_o.now17_s;
 goto L18;
 case "_O" :
//                012345
 work_s=o_o_s;
 goto L18;
 case "_ORDER_COUNT" :
//                0123456789012345
 work_s=""+(0==order_count ? data_a.Count-1 : order_count);
 goto L17;
 case "_OS" :
//                012345
 work_s=z.OS_S;
 goto L18;
 case "_OS_DRIVE" :
//                0123456789
 work_s=z.os_drive_s;
 goto L18;
 case "_OS_VERSION" :
//                0123
 work_s=z.os_ver_s;
 goto L18;
 case "_P" :
//                0123456
 work_s=z.DIR_S;
 goto L18;
 case "_PASS_DAY" :
//                0123456789012345
 work_s=""==z.pass_date_s ? "" :z.pass_date_s.Substring(6,2);
 goto L18;
 case "_PASSWORD" :
//                012345678901234
 work_s=z.password_s;
 goto L18;
 case "_PASSWORD64_CHECK" :
//                01234567890123456789
 work_s=z.password64_check_s;
 goto L18;
 case "_PASSWORD_LINK" :
//                0123456789012345678
 work_s=z.password_s;
 goto L18;
 case "_PAGE_SW" :
//                012345678901234567
 work_s=z.page_sw_s;
 goto L18;
 case "_PATH" :
//               01234567890
 work_s=z.path_s;
 goto L18;
 case "_PERMISSION" :
//                0123456789
 if(!sw_security_b){ z.err_s="NOT READY("+s+")";
                     return false;}
 work_s=z.person_permission_s;
 goto L18;
 case "_PERSON" :
//                012345678
 if(!sw_security_b){ z.err_s="NOT READY("+s+")";
                     return false;}
 work_s=z.person_s;
 goto L18;
 case "_SECURITY" :
//                01234567890123456789
 if(!sw_security_b){ z.err_s="NOT READY("+s+")";
                     return false;}
 work_s=z.person_security_s;
 goto L18;
 case "_PERSON_NAME" :
//                0123456789012345
 if(!sw_security_b){ z.err_s="NOT READY("+s+")";
                     return false;}
 work_s=z.person_name_s;
 goto L18;
 case "_PROGRAM_COUNT" :
//                0123456789
 work_s=""+sql_record_cnt_ix [3];
 goto L17;
 case "_PROGRAM_DATA" :
 work_s=program_name_data_s;
 goto L18;
 case "_PROGRAM_KEY" :
 work_s=program_name_key_s;
 goto L18;
 case "_PROGRAM_NO" :
 work_s=""+z.program_list_o.a.Count;
 goto L17;
 case "_Q" :
//                012345678901
 work_s="?";
 goto L18;
 case "_R" :
//                012345678901
 work_s="}";
 goto L18;
 case "_READ1_DATA" :
//                0123456789012345
 work_s=read1_o.data_s;
 goto L18;
 case "_READ2_DATA" :
//                012345678901234
 work_s=read2_o.data_s;
 goto L18;
 case "_REAL_TEST" :
//                0123456789012
 work_s=z.real_test_s;
 goto L18;
 case "_RECEIVE_LANG" :
//                012345678
 work_s=z.receive_lang_s;
 goto L18;
 case "_RECEIVE_SYSTEM" :
//                012345678
 work_s=z.receive_system_s;
 goto L18;
 case "_RECEIVE_JOB" :
//                012345678
 work_s=z.receive_job_s;
 goto L18;
 case "_RECEIVE_PERSON" :
//                012345678
 work_s=z.receive_person_s;
 goto L18;
 case "_RECEIVE_COMPUTER_NAME" :
//                0123456789012345678
 work_s=z.receive_computer_name_s;
 goto L18;
 case "_RECEIVE" :
//                012345678
 work_s=z.receive_s;
 goto L18;
 case "_RECEIVE_SW" :
//                01234567890
 work_s=z.receive_sw_s;
 goto L18;
 case "_REGISTRY" :
//                012345678
 work_s=z.registry_s;
 goto L18;
 case "_REPEAT" :
//                012345678
 work_s=z.db_o.repeat_s;
 goto L18;
 case "_S" :
//                0123
 work_s="#";
 goto L18;
 case "_PERSON_ADMIN" :
//                01234567890
 if(!sw_security_b){ z.err_s="NOT READY("+s+")";
                     return false;}
 // The security value is returned only for a PERSON or ADMIN user whose permission matches the
 // menu permission or ZZZZ, or for GUEST. Everyone else gets an empty string.
 if((z.equal(z.person_security_s,"PERSON","ADMIN")
  && z.equal(z.menu_permission_s,"ZZZZ",z.person_permission_s))
 || "GUEST"==z.person_security_s){
 work_s=z.person_security_s;
 }
 else{
 work_s="";
 }
 goto L17;
 case "_SERVER" :
//                0123456789
 work_s=z.server_name_s.Replace('-','_');
 goto L18;
 case "_SERVER_NAME" :
//                01234
 work_s=z.server_name_s;
 goto L18;
 case "_SET" :
//                0123456789012
 work_s=z.set_s;
 goto L18;
 case "_SET_COUNT" :
//                012345678901234567890123456
 work_s=""+(set_a.Count-1);
 goto L17;
 case "_SET1" :
//                0123456789012345678901
 work_s=""+z.db_o.set1_s;
 goto L18;
 case "_SET2" :
//                0123456789012345678901
 work_s=""+z.db_o.set2_s;
 goto L18;
 case "_SPLIT_COUNT" :
//                012345678901234567890123
 work_s=""+z.split_count;
 goto L17;
 case "_SQL_1_UPDATE" :
//                012345678901234567890123
 work_s=""+z.db_record_cnt;
 goto L17;
 case "_SQL_COUNT" :
//               0123456
 work_s=""+sql_record_cnt_ix[0];
 goto L17;
 case "_SQL_COUNT_123" :
//                0123456
 work_s=""+z.sql_count_123;
 goto L17;
 case "_SQL_COLUMN" :
//                0123456789
 work_s=""+(sql_column_cnt_ix [0]);
 goto L17;
 case "_SQL_DATETIME" :
//                0123
 work_s=z.db_o.sql_datetime_s;
 goto L18;
 case "_SQL_LENGTH" :
//                01234
 work_s=z.db_o.sql_length_s;
 goto L17;
 case "_SQL_NCHAR" :
//                0123456
 work_s=z.db_o.sql_nchar_s;
 goto L18;
 case "_SQL_NULL" :
//                0123456789
 work_s=z.db_o.sql_null_s;
 goto L18;
 case "_SQL_NVARCHAR" :
//                01234567890
 work_s=z.db_o.sql_nvarchar_s;
 goto L18;
 case "_SQL_VARCHAR" :
//                01234567890
 work_s=z.db_o.sql_varchar_s;
 goto L18;
 case "_SQL1_COUNT" :
//                012345678901234
 work_s=""+sql_record_cnt_ix[1];
 goto L17;
 case "_SQL1_COLUMN" :
//                0123
 work_s=""+sql_column_cnt_ix[1];
 goto L17;
 case "_SQL2_COUNT" :
//                012
 work_s=""+sql_record_cnt_ix[2];
 goto L17;
 case "_SQL2_COLUMN" :
//                0123
 work_s=""+sql_column_cnt_ix[2];
 goto L17;
 case "_START" :
//                0123456
 work_s=((ic_data)data_a[0]).data_s;
 goto L18;
 case "_SUBSTR" :
//                012
 work_s=z.db_o.substr_s;
 goto L18;
 case "_SYSTEM" :
//                012345678
 work_s=z.system_s;
 goto L18;
 case "_TT" :
//                012345
 work_s="~~";
 goto L18;
 case "_T" :
 // An empty alias counts as not found. Otherwise z.edit writes its result into work_s.
 if(""==table_alias_s)
 goto L14;
//                01234
 z.edit(ref work_s,table_alias_s);
 goto L18;
 case "_TABLE" :
//                01234
 if(""==table_s)
 goto L14;
 z.edit(ref work_s,table_s);
 goto L18;
 case "_TIMEOUT_CONNECT":
 work_s = "" + z.timeout_connect;
 goto L17;
 case "_TIMEOUT_SQL":
 work_s = "" + z.timeout_sql;
 goto L17;
 case "_TODAY":
 work_s = z.sql_o.sql_date();
 goto L18;
 case "_TODAY_CLIENT":
//                0123456789012345
 work_s = z.datetime(System.DateTime.Now, 0).Substring(0, 8);
 goto L18;
 case "_TODAY_TIME":
 work_s = z.sql_o.sql_time();
 goto L18;
 case "_TODAY_TIME_CLIENT":
 work_s = z.datetime(System.DateTime.Now, 0).Substring(0, 17);
 goto L18;
 case "_TRIM":
 work_s = z.trim_s;
 goto L18;
 case "_UPPER":
//                01234567
 work_s=upper_s;
 goto L18;
 case "_USER":
//                0123456789
 work_s=Environment.UserName;
 goto L18;
 case "_USER_DOMAIN":
//                0123456789012
 work_s=Environment.UserDomainName;
 goto L18;
 case "_VERSION1":
 work_s = "" + ic_version.version1;
 goto L17;
 case "_VERSION2":
 work_s = "" + ic_version.version2;
 goto L17;
 case "_W":
 work_s = mwpx("_W_", z.real_test_s, z.inp_out_s, job_permission_s);
 goto L18;
 case "_WX":
 work_s = mwpx("_WX", z.real_test_s, z.inp_out_s, job_permission_s);
 goto L18;
 case "_WHERE_COUNT":
 work_s = "" + (set_a.Count-1);
 goto L17;
 case "_WHERE_AND":
 // The current joiner is returned and then switched to AND. After _WHERE##, the first use gives
 // WHERE and later uses give AND.
 work_s = where_and_s;
 where_and_s = "AND";
 goto L18;
 case "_WINDOW":
 work_s = z.window_s;
 goto L18;
 case "_WMI":
 work_s = wmi_s;
 goto L18;
 case "_WORK":
 // Only the first character of z.inp_out_s is used, so that field must not be empty here.
 work_s = (job_permission_s + z.inp_out_s.Substring(0,1) + "M" + z.computer_s + z.window_s);
 goto L18;
 case "_WORK_TABLE":
 work_s = mwpx("_WP", z.real_test_s, z.inp_out_s, job_permission_s) + "M" + z.computer_s + z.window_s;
 goto L18;
 case "_X":
 work_s = z.x_s;
 goto L18;
 case "_Z_ALL_NAME":
 work_s = z.z_all_name("");
 goto L18;
 case "_Z_ALL_NAME_VALUE":
 work_s = z.z_all_name("'");
 goto L18;
 case "_Z_CREATE":
 work_s = z.z_create();
 goto L18;
 case "_Z_INSERT_NAME":
 work_s = z.z_insert_name();
 goto L18;
 case "_Z_INSERT_VALUE":
 work_s = z.z_insert_value();
 goto L18;
 case "_Z_UPDATE_ADD":
 work_s = z.z_update("ADD", "");
 goto L18;
 case "_Z_UPDATE_CANCEL":
 work_s = z.z_update("CANCEL", "");
 goto L18;
 case "_Z_UPDATE_CHANGE":
 work_s = z.z_update("CHANGE", "");
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
 i=1;
 if(0<s.IndexOf('&')){
 if(!(i<s.Length)) goto L14;
 // The LIKE modes store their letter in p1 for z.sql_data. They also set the operator, so the
 // E/G/L step below is skipped.
 if(z.equal (s[i],'L','I','E')){
 left_parameter ="?";
 t_and_dot_suffix=" LIKE ";
 p1=""+ s[i];
 }
 else
 if('N'==s[i]){
 t_right_and_sw=1;
 }
 else{
 if('V'!=s[i]) goto L14;
 left_parameter = "?";
 }
 if(!((i=i+1)<s.Length)) 
 goto L14;
 // R is refused after N, because both use the same switch value 1.
 if('R'==s[i]){
 if(0==t_right_and_sw){
 t_right_and_sw=1;
 ++i;
 }
 else{
 goto L14;
 }
 }
 if('C'==s[i]){
 t_right_and_sw=-9;
 ++i;
 }
 if(s.Length <i)
 goto L14;
 if(""==t_and_dot_suffix){
 if('E'==s[i]){
 t_and_dot_suffix="=";
 i++;
 }
 else
 if('G'==s[i]){
 t_and_dot_suffix=">";
 if((i=i+1)<s.Length){
 if('E'==s[i]){
 right_parameter="=";
 i++;
 }
 }
 }
 else
 if('L'==s[i]){
 t_and_dot_suffix="<";
 if((i=i+1)<s.Length){
 if('E'==s[i]){
 right_parameter="=";
 i++;
 }
 else
 if('G'==s[i]){
 right_parameter=">";
 i++;
 }
 }
 }
 }
 if(!(i<s.Length))
 goto L14;
 if(!('&'==s[i]))
 goto L14;
 ++i;
 left_property_name =s.Substring(i);
 right_property_name=s.Substring(i);
 // Mode 1 becomes the index of the last dot, so the left side later starts just after it. In
 // T.CODE the dot is at 1, and the left side becomes CODE. A name with no dot gives -1 and keeps
 // the whole name.
 if(1==t_right_and_sw){
 t_right_and_sw=left_property_name.LastIndexOf('.');
 }
//                01234567
 if("?"==left_parameter ){
 if(left_property_name.StartsWith("$")
 && old_data(ref w_dwtcd
  ,ref right_property_name
  ,ref o_type_c
  ,left_property_name.Substring(1)))
 goto L10;
 if(set_data(ref w_dwtcd
   ,ref right_property_name
   ,ref o_type_c
   ,left_property_name,data_a))
 goto L10;
 if(set_data(ref w_dwtcd
   ,ref right_property_name
   ,ref o_type_c
   ,left_property_name,set_a))
 goto L10;
 if(set_data(ref w_dwtcd
   ,ref right_property_name
   ,ref o_type_c
   ,left_property_name,work_a)){
 goto L10;
 }
 goto L14;
 }
 goto L11;
 L10:;
 right_property_name=z.sql_data(w_dwtcd,p1);
//                01234567
 L11:;
 // Mode -9 leaves only the operator and the right side. In every other mode the left name, cut at
 // the dot when the mode is positive, comes first.
 if(-9!=t_right_and_sw){
 work_s=left_property_name.Substring(0<t_right_and_sw
         ?t_right_and_sw+1:0)+
         t_and_dot_suffix+
         right_parameter+
         right_property_name;
 }
 else
 work_s=t_and_dot_suffix+
         right_parameter+
         right_property_name;
 goto L19;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_A_")){
 work_s="";
 if(s.Length==4){
 if('A'<=s[3] && 'Z'>=s[3]){
//                0123
 i=s[3]-65+1;
 work_s=""+i;
 goto L17;
 }
 }
 goto L14;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_A")
 && 2<s.Length){
 work_s="";
//                012
 if(2<s.Length
 && z.to_int(ref i,s.Substring(2),'-')){
 if(0<i && 27>i){
//                0123
 work_s=""+(char)(65+i-1);
 goto L18;
 }
 }
 goto L14;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_SELECT")){
//           0123456789014567890123456
 if(z.equal (s,"_SELECT##","_SELECT$$")){
//                012345
 work_s="SELECT ' '";
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
//         '0123456'
 if(7<s.Length
 && z.to_int(ref i,s.Substring(7),'-')){
 // The number must index data_a from 1 to Count-1. Outside that range the method fails with a data
 // count message.
 if(data_a.Count<=i || 1>i){
 z.err_s="data count["+i+"]";
 return false;
 }
 }
 else{
 goto L14;
 }
 if(""==((ic_data)data_a[i]).select_s.Trim()){
 work_s=((ic_data)data_a[i]).name_s;
 }else
 work_s=z.edit(((ic_data)data_a[i]).select_s.Trim());
//                012345
 work_s=("_SELECT1"==s ? 
       "SELECT "+
 (""==sql_select_s ? "" : z.edit(sql_select_s)+" ")
       :",")+work_s;
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_TEXT")){
 work_s="";
//                01234
 if(5<s.Length
 && z.to_int(ref i,s.Substring(5),'-')){
 // Only _TEXT1 to _TEXT6 are accepted, and each reads the matching slot of text_sx through z.edit.
 if(0<i && 7>i){
 z.edit(ref work_s,text_sx[i]);
 goto L18;
 }
 }
 goto L14;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_EXE_PARAMETER")){
 work_s="";
//                0123456789012
 if(z.to_int(ref i,s.Substring(14),'-')){
 // The number is 1-based into z.parameter_sx. A null array or an out-of-range number gives an
 // empty string instead of an error.
 if(0<i
 && null  !=z.parameter_sx 
 && i-1<z.parameter_sx.Length){
 work_s=z.parameter_sx[i-1];
 }
 }
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_ORDER_BY")){
//                0123456789
 work_s = ("_ORDER_BY1" == s ? "ORDER BY 1"
   :(z.equal (s,"_ORDER_BY##","_ORDER_BY$$")
 ? " " 
 :(","+s.Substring(9))));
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_ORDER")){
//           0123456789014567890123456
 if(z.equal (s,"_ORDER##","_ORDER$$")){
//                012345
 work_s=" ";
 // The placeholder resets the pending prefix, so the next _ORDER<n> starts a new ORDER BY clause.
 order_by_s="ORDER BY ";
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
//         '012345'
 if(6<s.Length
 && z.to_int(ref i,s.Substring(6),'-')){
 // _ORDER1 also resets the prefix. Each item then prints the prefix, the number and an optional
 // DESC, and changes the prefix to a comma. For example _ORDER1 followed by a descending _ORDER3
 // gives ORDER BY 1 and then ,3 DESC.
 if(1==i)
 order_by_s="ORDER BY ";
//                0123
 all="";
 if(data_a.Count>i) {
 // An entry marked C in mark3_s adds nothing and leaves the prefix as it was. D adds DESC. Numbers
 // beyond data_a skip these marks.
 if("C"==((ic_data)data_a[i]).mark3_s){
 work_s="";
 goto L18;
 }
 if("D"==((ic_data)data_a[i]).mark3_s){
 all=" DESC";
 }
 }
//                0123456789
 work_s=order_by_s+s.Substring(6)
    +all;
  order_by_s=",";
 goto L18;
 }
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_GROUP")){
//           0123456789014567890123456
 if(z.equal (s,"_GROUP##","_GROUP$$")){
//                012345
 work_s=" ";
 group_by_s="GROUP BY ";
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
//         '012345'
 if(6<s.Length
 && z.to_int(ref i,s.Substring(6),'-')){
 if(1==i)
 group_by_s="GROUP BY ";
 // Only entries with G in mark4_s join the GROUP BY, and others give an empty string without using
 // up the prefix. A select expression is wrapped in parentheses, and a bare name is not.
 if(data_a.Count<=i || "G"!=((ic_data)data_a[i]).mark4_s){
 work_s="";
 goto L18;
 }
 if(""==((ic_data)data_a[i]).select_s.Trim()){
 work_s=((ic_data)data_a[i]).name_s;
 }else
 work_s="("+z.edit(((ic_data)data_a[i]).select_s.Trim())+")";
//                0123456789
 work_s=group_by_s+work_s;
  group_by_s=",";
 goto L18;
 }
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_SQL_VALUE_")){
 if(11<s.Length
 && z.to_int(ref i,s.Substring(11),'-')){
 // The number is 1-based into the sql0_a values. A value past the end gives an empty string.
 if(1>i){
 z.err_s="_SQL_VALUE_["+i+"]";
 return false;
 }
 }
 else{
 goto L14;
 }
 if(sql0_a.Count<i)
 work_s="";
 else
 work_s=(string)sql0_a[--i];
 // The column of a flat value list is found by wrapping the index. With 3 columns, _SQL_VALUE_5
 // reads index 4, and 1+4%3 = 2 takes its type from data_a[2].
 i=1+i%sql_column_cnt_ix[0]; 
 if(data_a.Count>i)
 o_type_c=((ic_data)data_a[i]).type1_s[0];

 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_M_")
 || s.StartsWith("_W_")){
 // A seven-character _M_ or _W_ name supplies its own four characters (3 to 6) in place of
 // z.real_test_s.
 if(7==s.Length){
//                '0123456'
 work_s=mwpx(s,s.Substring(3,4)
         , z.inp_out_s ,
   job_permission_s);
 }
 else
 if(s.StartsWith("_M_")){
 goto L14;
 }
 else
 if(6==s.Length){
//                012345678901234567890123456789012345
//                '0123456789'
 work_s=mwpx(s, z.real_test_s
         ,s.Substring(3,3),
   job_permission_s);
 }
 else
 if(11==s.Length
 && '_'==s[7]){
//                012345678901234567890123456789012345
//                '0123456789012'
 work_s=mwpx(s
         ,s.Substring(3,4),s.Substring(8,3),
   job_permission_s);
 }
 else
 goto L14;
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_MP_")
 || s.StartsWith("_MX_")
 || s.StartsWith("_WP_")
 || s.StartsWith("_WX_")){
 // For these four prefixes, the last four characters always replace job_permission_s. Length 8
 // uses characters 4 to 7, and length 13 with '_' at 8 also replaces z.real_test_s with characters
 // 4 to 7.
 if(8==s.Length){
//                012345678901234567890123456789012345
//                '0123'
 work_s=mwpx(s , z.real_test_s
         , z.inp_out_s ,s.Substring(4,4));
 goto L18;
 }
 if(13==s.Length
 && '_'==s[8]){
//                012345678901234567890123456789012345
//                '0123456789012'
 work_s=mwpx(s,s.Substring(4,4),
   z.inp_out_s ,s.Substring(9,4));
 goto L18;
 }
 // _MP_ and _MX_ accept only the two forms above. The two forms after this apply only to _WP_ and
 // _WX_.
 if(s.StartsWith("_MP_")
 || s.StartsWith("_MX_")){
 goto L14;
 }
 if(12==s.Length
 && '_'==s[7]){
//                0123456789012345678
//                '0123456789012'
 work_s=mwpx(s , z.real_test_s
         ,s.Substring(4,3),s.Substring(8,4));
 goto L18;
 }
 // The full form with '_' at 8 and at 12 supplies all three parts: characters 4 to 7, 9 to 11 and
 // 13 to 16.
 if(17==s.Length
 && '_'==s[8] && '_'==s[12]){
//                01234567890123456789
//                        1         2
//                01234567890123456789
//                '0123456789012'
 work_s=mwpx(s
         ,s.Substring(4,4),s.Substring(9,3),s.Substring(13,4));
 goto L18;
 }
 goto L14;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_UNION")){
//           0123456789014567890123456
 if(z.equal (s,"_UNION1","_UNION##","_UNION$$")){
//                012345
 work_s="";
 }
 else{
 work_s="UNION";
 }
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_FROM")){
//           0123456789014567890123456
 if(z.equal (s,"_FROM##","_FROM$$")){
//                012345
 work_s=" ";
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
//         '0123456'
 if(5<s.Length
 && z.to_int(ref i,s.Substring(5),'-')){
 // _FROM<n> runs from 1 to join_a.Count. It also sets z.x_s from the matching join_alias_my_a
 // entry before the join text is passed through z.edit.
 if(1>i || join_a.Count<i){
 z.err_s="_FROM"+i+" _FROM_COUNT("+(join_a.Count)+") OVER";
 return false;
 }
//                012345
 z.x_s=z.alias((string)join_alias_my_a[i-1]);
 work_s=(string)join_a[i-1];
 z.edit(ref work_s,work_s);
 goto L18;
 }
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_WHERE")){
//           0123456789014567890123456
 if(z.equal (s,"_WHERE##","_WHERE$$")){
//                012345
 work_s=" ";
 // The placeholder resets the joiner, so the next non-empty condition opens with WHERE.
 where_and_s="WHERE";
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
//         '0123456'
 if(6<s.Length
 && z.to_int(ref i,s.Substring(6),'-')){
 // The index must fall between 1 and set_a.Count-1. _WHERE1 also resets the joiner.
 if(1>i || set_a.Count <=i){
 z.err_s="_WHERE"+i+" _SET_COUNT("
 +(set_a.Count-1)+") OVER";
 return false;
 }
 if(1==i)
//                0123456
 where_and_s="WHERE";
 // An empty condition gives nothing and leaves the joiner unchanged, so a later condition can
 // still open the clause.
 if(""==((ic_data)set_a[i]).where_s.Trim()){
 work_s="";
 goto L18;
 }
//                0123456789
 work_s=" "+where_and_s
 +       ("AND"==where_and_s
 ?       "  " : "")
 +       "("+((ic_data)set_a[i]).where_s.Trim()+")";
//                0123456789
 where_and_s="AND";
 goto L18;
 }
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("_LEFT")){
//           0123456789014567890123456
 if(z.equal (s,"_LEFT##","_LEFT$$")){
//                012345
 work_s=" ";
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
//         '012345'
 if(5<s.Length
 && z.to_int(ref i,s.Substring(5),'-')){
 if(1>i || data_a.Count<=i){
 z.err_s="_LEFT"+i+" _DATA_COUNT("+(data_a.Count-1)+") OVER";
 return false;
 }
 
 i1 = 0;
 i2 = 0;
 i3 = 0;
 i4 = 0;

 // z.alias fills four counters and sets z.x_s. A join is only written when the first three
 // counters are zero and the fourth is not.
 z.x_s=z.alias(
  ref i1,
  ref i2,
  ref i3,
  ref i4,
 ((ic_data)data_a[i]));
 if(i1!=0 || i4==0 || i2!=0 || 0!=i3){
 work_s="";
 goto L18;
 }
 // Only entries whose dictionary_check_s is one of the three listed kinds produce a join. The ?_X?
 // markers in the built text are left for the z.edit call that follows.
 if(!z.equal(((ic_data)data_a[i]).dictionary_check_s,
          "SECTION2"
         ,"LISTBOX21"
         ,"LISTBOX22")){
 work_s="";
 goto L18;
 }
//                0123456789
 work_s="LEFT OUTER JOIN "
  +((ic_data)data_a[i]).dictionary_table_s+" ?_X?"+System.Environment.NewLine+
" ON  "+z.set_alias(((ic_data)data_a[i]).name_s.Trim())+"."+
     z.dot_string(((ic_data)data_a[i]).name_s).Trim()+"=?_X?."+((ic_data)data_a[i]).dictionary_left_s;
 z.edit(ref work_s,work_s);
 goto L18;
 }
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(1<s.Length
 && z.to_int(ref i,s.Substring(1),'-')){
 if(1>i || data_a.Count<=i){
 z.err_s="data count["+i+"]";
 return false;
 }
 work_s=((ic_data)data_a[i]).name_s;
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
 }
 // Sigil names are only checked when at least two characters long. A one-character name goes
 // straight to the list searches.
 i=0;
 if(2<=s.Length){
 pp=0;
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("^")){
 pp=1;
//                012345
 j=s.IndexOf('_');
 if( 2>j || j+1==s.Length){
 s="@ZZZZ_LINK_"
 +s.Substring(1)+"_"+z.real_test_s+'_'+job_permission_s; 
 }
 else{
 s="@ZZZZ_LINK_"
 +s.Substring(1,j-1)+"_"+z.real_test_s+'_'
 +s.Substring(j+1);
 }
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("@")){
 // @ names are refused when z.program_c is F. Otherwise they are found in z.fix_a.
 if('F'==z.program_c){
 z.err_s="FILE JOB Data name ["+i_s+"] NG";
 return false;
 }
 if(find_name(ref i,ref w_dwtcd,s.Substring(1),z.fix_a)){
 // A ^ link gives I_, the system name, an underscore and the stored data, with a blank type. A
 // direct @ hit goes through L16 and keeps its type.
 if(1==pp){
 work_s="I_"+z.system_s+"_"+w_dwtcd.data_s;
 goto L18;
 }
 goto L16;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(0!=control_ix[C_ERROR]){
 work_s="";
 goto L18;
 }
 goto L14;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("&")){
 // &.COL is widened to & + table_alias_s + .COL before table_a is searched.
 if(find_name(ref i,ref w_dwtcd,s.StartsWith("&.")
 ? "&"+table_alias_s+s.Substring(1) : s,
 table_a))
 goto L16;
 goto L14;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("$")){
 // $ names are refused when z.program_c is T. The old value is tried first.
 if('T'==z.program_c){
 z.err_s="TIME Data name ["+i_s+"] NG";
 return false;
 }
 if(old_data(ref w_dummy_o,ref work_s,ref o_type_c,s.Substring(1)))
 goto L18;
 if(z.equal (s,"$_SQL_COUNT","$_SQL_COLUMN")
 || s.StartsWith("$_SQL_VALUE_")){
 work_s="";
 // Otherwise the program list is walked backwards from its second-to-last entry, skipping entries
 // whose program_s is NOT. The first other entry answers the count, column or value request. If
 // none is left, the result is an empty string.
 j=z.program_list_o.a.Count-2;
 while(0<=j){
 if("NOT"==((ic_program)z.program_list_o.a[j])
 .program_s){
 j--;
 continue;
 }
 if(s.StartsWith("$_SQL_VALUE_")){
//--------1---------2---------3---------4---------5---------6---------7
//         '0123456'
 if(12<s.Length
 && z.to_int(ref i,s.Substring(12),'-')){
 if(1>i)
 goto L14;
 }
 else{
 goto L14;
 }
 if(((ic_program)z.program_list_o.a[j]).sql0_a.Count>=i)
 work_s=(string)((ic_program)z.program_list_o
 .a[j]).sql0_a[--i];
 // The column is found with the same wrap-around rule as _SQL_VALUE_, but using that program's
 // column count and data list.
 i=1+i%((ic_program)z.program_list_o.a[j]).sql_column_cnt_ix[0];
//                0123
 if(((ic_program)z.program_list_o.a[j]).data_a.Count>i) {
 o_type_c=((ic_data)((ic_program)z.program_list_o.a[j])
 .data_a[i]).type1_s[0];
 }
 goto L18;
 }
 if("$_SQL_COUNT"==s){
//                012345
 work_s=""+((ic_program)z.program_list_o.a[j]).sql_record_cnt_ix [0];
 goto L17;
 }
 if("$_SQL_COLUMN"==s){
//                012345
 work_s=""+((ic_program)z.program_list_o.a[j])
 .sql_column_cnt_ix[0];
 goto L17;
 }
 j--;
 } 
 goto L18;
 }
 goto L14;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("#")){
 // # names are refused in T programs unless z.sw_cgi is set. They are found in z.common_a. A miss
 // is an error only when i_sw is 1; otherwise it gives an empty string.
 if('T'==z.program_c && 0==z.sw_cgi){
 z.err_s="TIME Data name ["+i_s+"] NG";
 return false;
 }
 if(find_name(ref i,ref w_dwtcd,s.Substring(1),
 z.common_a))
 goto L16;
 if(1==i_sw){
 z.err_s="#"+i_s+" NOT FOUND";
 return false;
 }
 work_s="";
 goto L18;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(s.StartsWith("!")){
 if('T'==z.program_c){
 z.err_s="TIME Data name ["+i_s+"] NG";
 return false;
 }
 if(now_kind_s.StartsWith("STOP")){
 z.err_s="STOP Data name ["+i_s+"] NG";
 return false;
 }
 // After get_keep, a value is taken only when z.sql_o.sql_a holds exactly two items and the second
 // is empty. Any other shape gives an empty string.
 get_keep(s.Substring(1));
 if(2==z.sql_o.sql_a.Count
 && ""==(string) z.sql_o.sql_a[1]){
 work_s=(string) z.sql_o.sql_a[0];
 }
 else{
 work_s="";
 }
 goto L18;
 }
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(set_data(ref w_dwtcd
   ,ref work_s
   ,ref o_type_c
   ,s,data_a)){
 goto L19;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(set_data(ref w_dwtcd
   ,ref work_s
   ,ref o_type_c
   ,s,set_a)){
 goto L19;
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(set_data(ref w_dwtcd
   ,ref work_s
   ,ref o_type_c
   ,s,work_a)){
 goto L19;
 }
//--------1---------2---------3---------4---------5---------6---------7
 L14:;
 z.err_s="Data name ["+i_s+"] not found";
 return false;
//                012345~
 L15:;
 z.err_s="Property name ["+p+"] not found";
 return false;
//                012345~
 L16:;
 // The stored value and the first character of type1_s become the result. An empty type1_s gives a
 // blank type.
 work_s=w_dwtcd.data_s;
 o_type_c=(1>w_dwtcd.type1_s.Length
 ? ' ': w_dwtcd.type1_s[0]);
 goto L19;
//                012345~
 L17:;
 o_type_c='+';
//                012345~
 L18:;
 // Fixed values have no entry behind them, so the pointer is dropped. Only @LENGTH, @FORM_LENGTH
 // and @COUNT can then follow.
 w_dwtcd=null;
 L19:;
//--------1---------2---------3---------4---------5---------6---------7
 if(-1==t)
 o_s=work_s;
 else{
 o_s=z.set_unicode(work_s,t,k,unicode_sw);
 }
//--------1---------2---------3---------4---------5---------6---------7
 if(""!=p){
//                0123456
 if("@LENGTH"==p){
//                01234567
 o_s=o_s.Length+"";
 o_type_c='+';
 }
 else
 if("@FORM_LENGTH"==p){
//                012345678901
 o_s=z.form_length(o_s)+"";
 o_type_c='+';
 }
 else
 if("@COUNT"==p){
//                01234567
 o_s=z.unicode_length(o_s)+"";
 o_type_c='+';
 }
 else
 if(null==w_dwtcd){
 goto L15;
//                012345~
 }
 else
 if("@MARK1"==p){
//                0123456
 o_s=""+w_dwtcd.mark1_c;
 o_type_c=' ';
 }
 else
 if("@MARK2"==p){
//                0123456
 o_s=""+w_dwtcd.mark2_c;
 o_type_c=' ';
 }
 else
 if("@MARK3"==p){
//                0123456
 o_s=w_dwtcd.mark3_s;
 o_type_c=' ';
 }
 else
 if("@MARK4"==p){
//                0123456
 o_s=w_dwtcd.mark4_s;
 o_type_c=' ';
 }
 else
 if("@SELECT"==p){
//                0123456
 o_s=w_dwtcd.select_s;
 o_type_c=' ';
 }
 else
 if("@TYPE1"==p){
//                01234567
 o_s=(""+w_dwtcd.type1_s);
 o_type_c=' ';
 }
 else
 if("@TYPE2"==p){
//                01234567
 o_s=""+w_dwtcd.type2_c;
 o_type_c=' ';
 }
 else
 if("@LENGTH0"==p){
//                012345678
 o_s=""+w_dwtcd.length0;
 o_type_c='+';
 }
 else
 if("@LENGTH1"==p){
//                012345678
 o_s=""+w_dwtcd.length1;
 o_type_c='+';
 }
 else
 if("@LENGTH2"==p){
//                012345678
 o_s=""+w_dwtcd.length2;
 o_type_c='+';
 }
 else
 if("@WHERE"==p){
//                01234567
 o_s=w_dwtcd.where_s;
 o_type_c=' ';
 }
 else
 if("@OLD"==p){
//                0123456
 o_s=w_dwtcd.data_save_s;
 // @OLD returns the saved value with the entry's own type, using the same blank rule as L16.
 o_type_c=(1>w_dwtcd.type1_s.Length
 ? ' ' : w_dwtcd.type1_s[0]);
 }
 else
 goto L15;
 }
//                012345~
 L20:;
//--------1---------2---------3---------4---------5---------6---------7
 return true;
//--------1---------2---------3---------4---------5---------6---------7
 }
}
