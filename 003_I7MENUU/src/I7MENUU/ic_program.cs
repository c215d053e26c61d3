public partial class ic_program{
  /// <summary>
  /// Resolves a data-name expression i_s into its text value o_s and a one-character type o_type_c.
  /// It returns false with z.err_s set when the name or a property cannot be resolved. The input
  /// passes through literal checks, an optional [start;end] slice and an '@' property suffix. It is
  /// then dispatched on its first character: '_' system names, '^' and '@' fixed entries, '&amp;'
  /// table entries, '$' old or earlier-program values, '#' common entries and '!' kept SQL results.
  /// Anything else falls to a search of data_a, set_a and work_a.
  /// </summary>
  public bool set_data( ref string o_s , ref char o_type_c , string i_s , int i_sw )
  {
    // a is the running parse index and also receives parsed integers; d and o stay -1 when no
    // slice start or end is given.
    int a=0;
    int d=-1;
    int o=-1;
    int s=0;
    // x is passed to z.set_unicode with the slice and drops to 0 when a second ';' follows the
    // first.
    int x=1;
    string y=string.Empty;
    string ai=string.Empty;
    string aj=string.Empty;
    string ak;
    char al=' ';
    ic_data am=new ic_data();
    string an=" LIKE ";
    string ao="'";
    string ap=string.Empty;
    string aq=string.Empty;
    int ar=0;
    string feild_s=string.Empty;
    string at=string.Empty;
    string Compare_s=string.Empty;
    string av=string.Empty;
    // Outputs are cleared first, so an early return starts from a blank value and a blank type.
    o_type_c=' ';
    o_s=string.Empty;
    // An empty name resolves to an empty value and succeeds rather than failing.
    if(string.Empty==i_s){
      o_s=string.Empty;
      return true;
    }
    // A name wrapped in single quotes is a literal: the quotes are stripped and doubled quotes
    // collapse, so 'It''s' yields It's. Requiring at least two characters keeps a lone quote from
    // counting as both ends.
    if( 1<i_s.Length
    && '\''==i_s[0]
    && '\''==i_s[i_s.Length-1] ){
      o_s=i_s.Substring(1,i_s.Length-2).Replace("''","'");
      return true;
    }
    // Names are matched in upper case with surrounding blanks removed; ak holds the name part and
    // is narrowed further below.
    ak=i_s.ToUpper().Trim();
    // A '[' after the first character starts a slice such as NAME[2;5]. The index must be above
    // zero, so a leading '[' stays part of the name.
    if( 0<(a=i_s.IndexOf('[')) ){
      char aw=' ';
      ak=i_s.Substring(0,a).Trim().ToUpper();
      a++;
      // If only blanks precede the '[', the whole input is kept as the name and no slice is
      // parsed.
      if( string.Empty==ak ){
        ak= i_s.ToUpper().Trim();
        a=0;
      }else{
        // z.word reads the start value up to ';' or ']' and reports the delimiter it stopped at in
        // al.
        if( !z.word(ref y,ref a,ref al,i_s,";]",1) )return false;
        if( ';'==al ){
          // After the ';', characters below a space are skipped, then a further ';' clears x, as
          // in NAME[2;;5].
          for(;;a++){
            if( i_s.Length>a
            && ' '>i_s[a] ){
            }else{
              break;
            }
          }
          if( i_s.Length>a
          && ';'==i_s[a] ){
            x=0;
            a++;
          }
        }
        // If y is not an integer, y is first resolved as a data name through set_data and its
        // value is parsed, so positions can come from other names. A failure leaves z.err_s as the
        // name, '[' and the bad start.
        if( !z.to_int(ref d,y,'0') && !set_data(ref y,ref aw,y) )return false;
        if( !z.to_int(ref d,y,'0') ){
          z.err_s=ak+"["+y;
          return false;
        }
        // The end value, read up to ']', is resolved the same way but parsed with the '+' flag.
        if( ';'==al ){
          if( !z.word(ref y,ref a,ref al,i_s,"]",1) )return false;
          if( !z.to_int(ref o,y,'+') && !set_data(ref y,ref aw,y) )return false;
          if( !z.to_int(ref o,y,'+') ){
            z.err_s=ak+"[..,"+y+"]";
            return false;
          }
        }
        // With a slice, the numeric and hex literal checks are skipped and the name goes straight
        // to lookup.
        goto L0;
      }
    }
    decimal ax=new decimal(0);
    double ay=0.0d;
    int az=0;
    // Text that parses as a decimal or a double is returned unchanged with type '-', jumping past
    // slicing and property handling.
    if( z.to_decimal(ref ax,i_s,'-',0) ){
      o_s=i_s;
      o_type_c='-';
      goto L11;
    }
    if( z.to_double(ref ay,i_s,0) ){
      o_s=i_s;
      o_type_c='-';
      goto L11;
    }
    // One to four hex digits after 0X become the single character with that code; for example 0x41
    // gives 4*16+1=65. Any non-hex digit sends the text on as a name instead.
    ai= i_s.ToUpper();
    if( ai.StartsWith("0X")
    && 3<=ai.Length
    && 6>=ai.Length ){
      for(a=2;ai.Length>a;a++){
        if( -1==z.hex(ai[a]) )goto L0;
        az=az*16+z.hex(ai[a]);
      }
      o_s=System.Convert.ToString((char)az);
      goto L11;
    }
// A '@' from the second character on splits off a property suffix into aj, so NAME@LENGTH gives ak
// NAME and aj @LENGTH. Searching from index 1 keeps a leading '@' in the name, and suffixes only
// count when written before any '[', since ak was cut there.
L0:
    if(ak.Length>2
    && -1!=(a=ak.IndexOf('@',1)) ){
      aj=ak.Substring(a).ToUpper();
      ak=ak.Substring(0,a).ToUpper();
    }
    // Names starting with '_' are system names. Most cases set ai and jump to L9 for plain text,
    // or to L8 for numbers, which also sets type '+'.
    if(ak.StartsWith("_")){
      switch( ak ){
      case "_":
        ai= " ";
        goto L9;
      case "_A":
        ai= "@";
        goto L9;
      case "_C":
        ai= z.db_o.c_s;
        goto L9;
      case "_CGI_INFO":
        ai= z.cgi_info_s;
        goto L9;
      case "_CGI_INFO_BEGIN":
        ai= z.cgi_info_begin_s;
        goto L9;
      case "_CGI_INFO_JOB":
        ai= z.cgi_info_job_s;
        goto L9;
      case "_CGI_INFO_END":
        ai= z.cgi_info_end_s;
        goto L9;
      case "_CHECK1_TYPE":
        ai= z.db_o.check1_type_s;
        goto L9;
      case "_CHECK2_TYPE1":
        ai= z.check2_type1_char_s+","
          +z.check2_type1_nchar_s+","
          +z.check2_type1_decimal_s+","
          +z.check2_type1_float_s+","
          +z.check2_type1_float_s+","
          +z.check2_type1_datetime_s+","
          +z.check2_type1_float_s+""
          ;
        goto L9;
      case "_CHECK2_TYPE1_CHAR":
        ai= z.check2_type1_char_s;
        goto L9;
      case "_CHECK2_TYPE1_NCHAR":
        ai= z.check2_type1_nchar_s;
        goto L9;
      case "_CHECK2_TYPE1_DECIMAL":
        ai= z.check2_type1_decimal_s;
        goto L9;
      case "_CHECK2_TYPE1_FLOAT":
        ai= z.check2_type1_float_s;
        goto L9;
      case "_CHECK2_TYPE1_DATETIME":
        ai= z.check2_type1_datetime_s;
        goto L9;
      case "_CHECK2_TYPE1_INT":
        ai= z.check2_type1_int_s;
        goto L9;
      case "_CHECK2_TYPE2_CHAR":
        ai= z.check2_type2_char_s;
        goto L9;
      case "_CHECK2_TYPE2_NCHAR":
        ai= z.check2_type2_nchar_s;
        goto L9;
      case "_CHECK2_TYPE2_DECIMAL":
        ai= z.check2_type2_decimal_s;
        goto L9;
      case "_CODE":
        ai= code_s;
        goto L9;
      case "_CODE39":
        ai= code39_s;
        goto L9;
      case "_COMPUTER":
        // Upper-cases the machine name and replaces '-' with '_', while _COMPUTER_NAME keeps the
        // hyphens.
        ai= System.Environment.MachineName.ToUpper().Replace('-', '_');
        goto L9;
      case "_COMPUTER_NAME":
        ai= System.Environment.MachineName.ToUpper();
        goto L9;
      case "_COUNTER":
        // Takes the first entry of z.common_a and keeps that entry's own type character instead of
        // the default blank.
        ai= ((ic_data)z.common_a[0]).data_s;
        o_type_c= ((ic_data)z.common_a[0]).type1_s[0];
        goto L9;
      case "_D":
        ai= z.db_o.d_s;
        goto L9;
      case "_DATA":
        // Uses the current item chosen by now_kind and goes through L7, so '@' properties of that
        // item stay available; with no current item the name is reported as not found.
        if(!now_kind())goto L5;
        am= now_o;
        goto L7;
      case "_DATA_COUNT":
        // The numbered names below address data_a from 1 and _START reads slot 0, so this count
        // and the similar ones subtract one.
        ai= string.Empty+ (data_a.Count-1);
        goto L8;
      case "_DATA_ALL":
        ai= data_name_all_s;
        goto L9;
      case "_DATE":
        ai= date_s;
        goto L9;
      case "_DATE_GOOD":
        ai= date_good_s;
        goto L9;
      case "_DATETIME":
        ai= datetime_s;
        goto L9;
      case "_DATETIME_GOOD":
        ai= datetime_good_s;
        goto L9;
      case "_DIGIT11":
        ai= digit11_s;
        goto L9;
      case "_DB":
        ai= z.db_s;
        goto L9;
      case "_DB_ERROR":
        ai= z.db_error_s;
        goto L9;
      case "_DB_SOFT":
        ai= z.db_soft_s;
        goto L9;
      case "_DRIVES":
        ai= string.Empty;
        // Appends the first character of each logical drive name, giving one character per drive.
        foreach( string ba in System.Environment.GetLogicalDrives() ){
          ai= ai+ba[0];
        }
        goto L9;
      case "_E":
        ai= z.db_o.e_s;
        goto L9;
      case "_EC":
        ai= z.db_o.ec_s;
        goto L9;
      case "_EDIT":
        ai= edit_s;
        goto L9;
      case "_EDIT_ERROR":
        ai= edit_error_s;
        goto L9;
      case "_ENVIRONMENT":
        ai= environment_s;
        goto L9;
      case "_ERROR":
        ai= z.err_s;
        goto L9;
      case "_EXE_NAME":
        ai= z.exe_name_s;
        goto L9;
      case "_EXE_OPTION":
        ai= z.exe_option_s;
        goto L9;
      case "_EXE_PARAM":
        ai= z.exe_param_s;
        goto L9;
      case "_EXE_PATH":
        ai= z.exe_path_s;
        goto L9;
      case "_SETUP":
        ai= z.setup_s;
        goto L9;
      case "_SPACE":
        ai= space_s;
        goto L9;
      case "_SQL_FILE":
        ai= z.job_s+z.hh_s+z.mm_s;
        goto L9;
      case "_SQL_FILE_COUNT":
        ai= string.Empty+file_record_cnt;
        goto L8;
      case "_SQL_FILE_COLUMN":
        ai= string.Empty+file_column_cnt;
        goto L8;
      case "_FONT":
        ai= string.Empty+z.font_org_s;
        goto L9;
      case "_FONT_SIZE":
        ai= string.Empty+z.font_org_i;
        goto L8;
      case "_FRAMEWORK":
        ai= z.framework_s;
        goto L9;
      case "_FROM_WORK":
        ai= string.Empty;
        goto L8;
      case "_FROM_COUNT":
        ai= string.Empty+join_a.Count;
        goto L8;
      case "_FROM_DUAL":
        ai= z.db_o.from_dual_s;
        goto L9;
      case "_FULL_SIZE":
        ai= full_size_s;
        goto L9;
      case "_GROUP_COUNT":
        ai= string.Empty+(data_a.Count-1);
        goto L8;
      case "_HAVING":
        ai= having_s;
        goto L9;
      case "_HHMM":
        ai= z.hh_s+z.mm_s;
        goto L9;
      case "_INP_OUT":
        ai= z.inp_out_s;
        goto L9;
      case "_INSTANCE":
        ai= z.instance_s;
        goto L9;
      case "_I":
        // Built as the OS drive, then DIR_S, I, DIR_S, BIN and a trailing DIR_S.
        ai= z.os_drive_s+z.DIR_S+"I"+z.DIR_S+"BIN"+z.DIR_S;
        goto L9;
      case "_IV":
        ai= "I"+ ic_version.version1;
        goto L9;
      case "_JAN":
        ai= jan_s;
        goto L9;
      case "_JOB":
        ai= z.job_s;
        goto L9;
      case "_JOB_NAME":
        ai= z.job_name_s;
        goto L9;
      case "_JOB_PERMISSION":
        ai= job_permission_s;
        goto L9;
      case "_SELECT_COUNT":
        ai= string.Empty+(data_a.Count-1);
        goto L8;
      case "_SQL_PERMISSION":
        ai= sql_permission_s;
        goto L9;
      case "_L":
        ai= "{";
        goto L9;
      case "_LANG":
        ai= z.lang_s;
        goto L9;
      case "_LANG_SYSTEM":
        ai= z.lang_system_s;
        goto L9;
      case "_LIST_BOX_COMMENT":
        ai= z.listbox_o.comment_s;
        goto L9;
      case "_LEFT_COUNT":
        ai= string.Empty+(data_a.Count-1);
        goto L8;
      case "_LOCK1":
        ai= z.db_o.lock1_s;
        goto L9;
      case "_LOCK2":
        ai= z.db_o.lock2_s;
        goto L9;
      case "_LOGIN_ID":
        ai= login_id_s;
        goto L9;
      case "_LOGIN_ID_ADMIN":
        ai= z.db_o.admin_s;
        goto L9;
      case "_LOWER":
        ai= lower_s;
        goto L9;
      case "_M":
        ai= mwpx("_M_", z.real_test_s, "", job_permission_s);
        goto L9;
      case "_MX":
        ai= mwpx("_MX", z.real_test_s, "", job_permission_s);
        goto L9;
      case "_MENU_KIND":
        ai= z.menu_kind_s;
        goto L9;
      case "_MENU_PERMISSION":
        ai= z.menu_permission_s;
        goto L9;
      case "_MENU_SECURITY":
        ai= z.menu_security_s;
        goto L9;
      case "_N":
        ai= z.db_o.n_s;
        goto L9;
      case "_NAME":
        // Without a current item the switch is left, and _NAME is then searched for as an ordinary
        // name in the data lists.
        if(!now_kind())break;
        ai= now_o.name_s;
        goto L9;
      case "_NEXT":
        ai= next_s;
        goto L9;
      case "_NEW_LINE":
        ai= System.Environment.NewLine;
        goto L9;
      case "_NOW_DATE":
        ai= z.db_o.now_date_s;
        goto L9;
      case "_NOW0":
        ai= z.db_o.now0_s;
        goto L9;
      case "_NOW8":
        ai= z.db_o.now8_s;
        goto L9;
      case "_NOW17":
        ai= z.db_o.now17_s;
        goto L9;
      case "_O":
        ai= o_o_s;
        goto L9;
      case "_ORDER_COUNT":
        // Uses order_count when it is non-zero, otherwise the data count less one.
        ai= string.Empty+(( 0!=order_count )?order_count:
          data_a.Count-1);
        goto L8;
      case "_OS":
        ai= z.OS_S;
        goto L9;
      case "_OS_DRIVE":
        ai= z.os_drive_s;
        goto L9;
      case "_OS_VERSION":
        ai= z.os_ver_s;
        goto L9;
      case "_P":
        ai= z.DIR_S;
        goto L9;
      case "_PASS_DAY":
        // Takes the two characters at positions 6 and 7 of z.pass_date_s, or an empty value when
        // that string is empty.
        ai= (string.Empty!=z.pass_date_s)
            ?z.pass_date_s.Substring(6,2):string.Empty;
        goto L9;
      case "_PASSWORD":
        ai= z.password_s;
        goto L9;
      case "_PASSWORD64_CHECK":
        ai= z.password64_check_s;
        goto L9;
      case "_PASSWORD_LINK":
        ai= z.password_s;
        goto L9;
      case "_PAGE_SW":
        ai= z.page_sw_s;
        goto L9;
      case "_PATH":
        ai= z.path_s;
        goto L9;
      case "_PERMISSION":
        // Person-related names fail with NOT READY plus the name until sw_security_b is set.
        if(!sw_security_b){
          z.err_s="NOT READY("+ak+")";
          return false;
        }
        ai= z.person_permission_s;
        goto L9;
      case "_PERSON":
        if(!sw_security_b){
          z.err_s="NOT READY("+ak+")";
          return false;
        }
        ai= z.person_s;
        goto L9;
      case "_SECURITY":
        if(!sw_security_b){
          z.err_s="NOT READY("+ak+")";
          return false;
        }
        ai= z.person_security_s;
        goto L9;
      case "_PERSON_NAME":
        if(!sw_security_b){
          z.err_s="NOT READY("+ak+")";
          return false;
        }
        ai= z.person_name_s;
        goto L9;
      case "_PROGRAM_COUNT":
        ai= string.Empty+sql_record_cnt_ix[3];
        goto L8;
      case "_PROGRAM_DATA":
        ai= program_name_data_s;
        goto L9;
      case "_PROGRAM_KEY":
        ai= program_name_key_s;
        goto L9;
      case "_PROGRAM_NO":
        ai= string.Empty+z.program_list_o.a.Count;
        goto L8;
      case "_Q":
        ai= "?";
        goto L9;
      case "_R":
        ai= "}";
        goto L9;
      case "_READ1_DATA":
        ai= read1_o.data_s;
        goto L9;
      case "_READ2_DATA":
        ai= read2_o.data_s;
        goto L9;
      case "_REAL_TEST":
        ai= z.real_test_s;
        goto L9;
      case "_RECEIVE_LANG":
        ai= z.receive_lang_s;
        goto L9;
      case "_RECEIVE_SYSTEM":
        ai= z.receive_system_s;
        goto L9;
      case "_RECEIVE_JOB":
        ai= z.receive_job_s;
        goto L9;
      case "_RECEIVE_PERSON":
        ai= z.receive_person_s;
        goto L9;
      case "_RECEIVE_COMPUTER_NAME":
        ai= z.receive_computer_name_s;
        goto L9;
      case "_RECEIVE":
        ai= z.receive_s;
        goto L9;
      case "_RECEIVE_SW":
        ai= z.receive_sw_s;
        goto L9;
      case "_REGISTRY":
        ai= z.registry_s;
        goto L9;
      case "_REPEAT":
        ai= z.db_o.repeat_s;
        goto L9;
      case "_S":
        ai= "#";
        goto L9;
      case "_PERSON_ADMIN":
        if(!sw_security_b){
          z.err_s="NOT READY("+ak+")";
          return false;
        }
        // The security string is returned only when both z.equal checks on the security and menu
        // permission pass, or when the security is GUEST. Otherwise the value is empty, and either
        // way L8 types it as numeric.
        if(z.equal(z.person_security_s,"PERSON","ADMIN") &&
           z.equal(z.menu_permission_s,"ZZZZ", z.person_permission_s)
        || "GUEST"==z.person_security_s ){
          ai= z.person_security_s;
        }else{
          ai= string.Empty;
        }
        goto L8;
      case "_SERVER":
        ai= z.server_name_s.Replace('-', '_');
        goto L9;
      case "_SERVER_NAME":
        ai= z.server_name_s;
        goto L9;
      case "_SET":
        ai= z.set_s;
        goto L9;
      case "_SET_COUNT":
        ai= string.Empty+ (set_a.Count-1);
        goto L8;
      case "_SET1":
        ai= string.Empty+z.db_o.set1_s;
        goto L9;
      case "_SET2":
        ai= string.Empty+z.db_o.set2_s;
        goto L9;
      case "_SPLIT_COUNT":
        ai= string.Empty+z.split_count;
        goto L8;
      case "_SQL_1_UPDATE":
        ai= string.Empty+z.db_record_cnt;
        goto L8;
      case "_SQL_COUNT":
        ai= string.Empty+sql_record_cnt_ix[0];
        goto L8;
      case "_SQL_COUNT_123":
        ai= string.Empty+z.sql_count_123;
        goto L8;
      case "_SQL_COLUMN":
        ai= string.Empty+sql_column_cnt_ix[0];
        goto L8;
      case "_SQL_DATETIME":
        ai= z.db_o.sql_datetime_s;
        goto L9;
      case "_SQL_LENGTH":
        ai= z.db_o.sql_length_s;
        goto L8;
      case "_SQL_NCHAR":
        ai= z.db_o.sql_nchar_s;
        goto L9;
      case "_SQL_NULL":
        ai= z.db_o.sql_null_s;
        goto L9;
      case "_SQL_NVARCHAR":
        ai= z.db_o.sql_nvarchar_s;
        goto L9;
      case "_SQL_VARCHAR":
        ai= z.db_o.sql_varchar_s;
        goto L9;
      case "_SQL1_COUNT":
        ai= string.Empty+sql_record_cnt_ix[1];
        goto L8;
      case "_SQL1_COLUMN":
        ai= string.Empty+sql_column_cnt_ix[1];
        goto L8;
      case "_SQL2_COUNT":
        ai= string.Empty+sql_record_cnt_ix[2];
        goto L8;
      case "_SQL2_COLUMN":
        ai= string.Empty+sql_column_cnt_ix[2];
        goto L8;
      case "_START":
        // Reads slot 0 of data_a, which the numbered names never address.
        ai= ((ic_data)data_a[0]).data_s;
        goto L9;
      case "_SUBSTR":
        ai= z.db_o.substr_s;
        goto L9;
      case "_SYSTEM":
        ai= z.system_s;
        goto L9;
      case "_T":
        // _T and _TABLE are reported as not found when the alias or table name is empty; otherwise
        // that text is passed through z.edit.
        if(string.Empty==table_alias_s)goto L5;
        z.edit(ref ai,table_alias_s);
        goto L9;
      case "_TT":
        ai= "~~";
        goto L9;
      case "_TABLE":
        if(string.Empty==table_s)goto L5;
        z.edit(ref ai,table_s);
        goto L9;
      case "_TIMEOUT_CONNECT":
        ai= string.Empty+z.timeout_connect;
        goto L8;
      case "_TIMEOUT_SQL":
        ai= string.Empty+z.timeout_sql;
        goto L8;
      case "_TODAY":
        ai= z.sql_o.sql_date();
        goto L9;
      case "_TODAY_CLIENT":
        // Client-side date and time come from the first 8 and 17 characters of z.datetime for the
        // local clock, while _TODAY and _TODAY_TIME ask z.sql_o instead.
        ai= z.datetime(System.DateTime.Now,0).Substring(0,8);
        goto L9;
      case "_TODAY_TIME":
        ai= z.sql_o.sql_time();
        goto L9;
      case "_TODAY_TIME_CLIENT":
        ai= z.datetime(System.DateTime.Now,0).Substring(0,17);
        goto L9;
      case "_TRIM":
        ai= z.trim_s;
        goto L9;
      case "_UPPER":
        ai= upper_s;
        goto L9;
      case "_USER":
        ai= System.Environment.UserName;
        goto L9;
      case "_USER_DOMAIN":
        ai= System.Environment.UserDomainName;
        goto L9;
      case "_VERSION1":
        ai= string.Empty+ic_version.version1;
        goto L8;
      case "_VERSION2":
        ai= string.Empty+ic_version.version2;
        goto L8;
      case "_W":
        ai= mwpx("_W_", z.real_test_s, z.inp_out_s, job_permission_s);
        goto L9;
      case "_WX":
        ai= mwpx("_WX", z.real_test_s, z.inp_out_s, job_permission_s);
        goto L9;
      case "_WHERE_COUNT":
        ai= string.Empty+(set_a.Count-1);
        goto L8;
      case "_WHERE_AND":
        // Returns the current connector and then sets it to AND, so after a reset the first use
        // yields WHERE and later uses yield AND.
        ai= where_and_s;
        where_and_s="AND";
        goto L9;
      case "_WINDOW":
        ai= z.window_s;
        goto L9;
      case "_WMI":
        ai= wmi_s;
        goto L9;
      case "_WORK":
        // Takes the first character of z.inp_out_s, which must therefore be non-empty here.
        ai= job_permission_s+z.inp_out_s.Substring(0,1)+
            "M"+z.computer_s+z.window_s;
        goto L9;
      case "_WORK_TABLE":
        ai= mwpx("_WP",z.real_test_s,
          z.inp_out_s,job_permission_s)+ "M"+z.computer_s+z.window_s;
        goto L9;
      case "_X":
        ai= z.x_s;
        goto L9;
      case "_Z_ALL_NAME":
        ai= z.z_all_name("");
        goto L9;
      case "_Z_ALL_NAME_VALUE":
        ai= z.z_all_name("'");
        goto L9;
      case "_Z_CREATE":
        ai= z.z_create();
        goto L9;
      case "_Z_INSERT_NAME":
        ai= z.z_insert_name();
        goto L9;
      case "_Z_INSERT_VALUE":
        ai= z.z_insert_value();
        goto L9;
      case "_Z_UPDATE_ADD":
        ai= z.z_update("ADD","");
        goto L9;
      case "_Z_UPDATE_CANCEL":
        ai= z.z_update("CANCEL","");
        goto L9;
      case "_Z_UPDATE_CHANGE":
        ai= z.z_update("CHANGE","");
        goto L9;
      default:
        a=1;
        if( 0<ak.IndexOf('&') ){
          if( a>=ak.Length )goto L5;
          if( z.equal(ak[a],'L','I','E') ){
            feild_s="?";
            Compare_s=an;
            at=string.Empty+ak[a];
          }else
          if( 'N'==ak[a] ){
            ar=1;
          }else
          if( 'V'==ak[a] ){
            feild_s="?";
          }else
          {
            goto L5;
          }
          // R is only accepted when N has not already set ar, since both mean use the part after
          // the last dot.
          if( ( a+=1 )>=ak.Length )goto L5;
          if( 'R'==ak[a] ){
            if( 0==ar ){
              ar=1;
              a++;
            }else{
              goto L5;
            }
          }
          if( 'C'==ak[a] ){
            // C sets ar to -9, which later leaves out the field name and keeps only the comparator
            // and the value.
            ar=-9;
            a++;
          }
          if( a>ak.Length )goto L5;
          // LIKE kinds already have their comparator. The others read E as =, G or GE as > or >=,
          // and L, LE or LG as <, <= or <>.
          if( string.Empty==Compare_s ){
            if( 'E'==ak[a] ){
              Compare_s="=";
              a++;
            }else
            if( 'G'==ak[a] ){
              Compare_s=">";
              if( ++a<ak.Length && 'E'==ak[a] ){
                av="=";
                a++;
              }
            }else
            if( 'L'==ak[a] ){
              Compare_s="<";
              if( ++a<ak.Length ){
                if( 'E'==ak[a] ){
                  av="=";
                  a++;
                }else
                if( 'G'==ak[a] ){
                  av=">";
                  a++;
                }
              }
            }
          }
          // The field name must be introduced by '&'; anything else is reported as not found.
          if( a>=ak.Length )goto L5;
          if( '&'!=ak[a] )goto L5;
          a++;
          string Field1_Name_s=ak.Substring(a);
          string Old_s=ak.Substring(a);
          // With N or R, ar becomes the index of the last '.' so only the part after the qualifier
          // is used; with no dot it is -1 and the whole name is kept.
          if(ar==1){
            ar=Field1_Name_s.LastIndexOf('.');
          }
          // Value kinds look up the field. A '$' prefix goes to old_data; otherwise data_a, set_a
          // and work_a are tried in order, and the first hit is formatted through z.sql_data.
          if("?"==feild_s){
            if( Field1_Name_s.StartsWith("$") &&
                old_data( ref am,ref Old_s,ref o_type_c,Field1_Name_s.Substring(1) )){
              goto L3;
            }
            if( set_data(ref am,ref Old_s,ref o_type_c,Field1_Name_s,data_a) )goto L3;
            if( set_data(ref am,ref Old_s,ref o_type_c,Field1_Name_s,set_a) )goto L3;
            if( set_data(ref am,ref Old_s,ref o_type_c,Field1_Name_s,work_a) )goto L3;
            goto L5;
          }
          // N kinds skip the lookup, so the right-hand side is the full field name itself.
          goto L4;
L3:
          Old_s= z.sql_data(am,at);
// For example, _NE&T.COL sets ar to 1, so the left side is COL and ai becomes COL=T.COL. _VGE&QTY
// gives QTY>= followed by the formatted value of QTY.
L4:
          ai= ((-9==ar)?string.Empty:Field1_Name_s.Substring((1>ar)?0:++ar))+
            Compare_s+av+Old_s;
          // Jumps to L10 rather than L9, so the looked-up item stays in am and its type is kept
          // for properties.
          goto L10;
        }
        // _A_ followed by one letter gives that letter's position in the alphabet as a number, so
        // _A_C gives 3.
        if( ak.StartsWith("_A_") ){
          ai= string.Empty;
          if( 4==ak.Length
          && 'A'<=ak[3] && 'Z'>=ak[3] ){
            ai= (ak[3]-'A'+1).ToString();
            goto L8;
          }
          goto L5;
        }
        // _A followed by a number from 1 to 26 gives that letter, so _A3 gives C; other numbers
        // fail.
        if( ak.StartsWith("_A")
        && 2<ak.Length ){
          ai= string.Empty;
          if(2<ak.Length && z.to_int(ref a,ak.Substring(2),'-')
          && 0<a
          && 27>a ){
            ai= string.Empty+(char)('A'+a-1);
            goto L9;
          }
          goto L5;
        }
        // _SELECT1 starts with SELECT plus any edited sql_select_s, and later numbers start with a
        // comma. Each adds the item's edited select expression or, if it has none, its name. The
        // number must lie between 1 and the data count less one.
        if( ak.StartsWith("_SELECT") ){
          // The ## and $$ forms give a placeholder select of a single blank literal.
          if(z.equal(ak,"_SELECT##","_SELECT$$")){
            ai= "SELECT ' '";
            goto L9;
          }
          if(7<ak.Length && z.to_int(ref a,ak.Substring(7),'-')){
            if(1>a || data_a.Count<=a ){
              z.err_s="data count["+a+"]";
              return false;
            }
          }else{
            goto L5;
          }
          if( string.Empty==((ic_data)data_a[a]).select_s.Trim() ){
            ai= ((ic_data)data_a[a]).name_s;
          }else{
            ai= z.edit(((ic_data)data_a[a]).select_s.Trim());
          }
          ai=(( "_SELECT1"==ak )
            ?"SELECT "+((string.Empty!=sql_select_s)
            ?z.edit(sql_select_s)+" ":string.Empty):",")+ai;
          goto L9;
        }
        if( ak.StartsWith("_TEXT") ){
          ai= string.Empty;
          // Accepts numbers 1 to 6 and edits the text_sx entry at that index into the value.
          if(5<ak.Length && z.to_int(ref a,ak.Substring(5),'-')
          && 0<a && 7>a ){
            z.edit(ref ai,text_sx[a]);
            goto L9;
          }
          goto L5;
        }
        if( ak.StartsWith("_EXE_PARAMETER") ){
          ai= string.Empty;
          // Parameters are numbered from 1; a missing or out-of-range number yields an empty value
          // but still succeeds.
          if( z.to_int( ref a,ak.Substring(14),'-' )
          && 0<a
          && null!=z.parameter_sx
          && a-1<z.parameter_sx.Length ){
            ai= z.parameter_sx[a-1];
          }
          goto L9;
        }
        if( ak.StartsWith("_ORDER_BY") ){
          // _ORDER_BY1 gives ORDER BY 1 and the ## and $$ forms give a blank. Any other suffix
          // follows a comma, so _ORDER_BY3 gives ,3.
          ai=( "_ORDER_BY1"==ak )
            ?"ORDER BY 1":(!z.equal(ak,"_ORDER_BY##","_ORDER_BY$$"))
            ?","+ak.Substring(9):" ";
          goto L9;
        }
        if( ak.StartsWith("_ORDER") ){
          // order_by_s holds the prefix for the next _ORDERn: it is ORDER BY after a reset or for
          // number 1, and a comma after that.
          if(z.equal(ak,"_ORDER##","_ORDER$$")){
            ai= " ";
            order_by_s="ORDER BY ";
            goto L9;
          }
          if(6<ak.Length && z.to_int(ref a,ak.Substring(6),'-')){
            if(1==a )order_by_s="ORDER BY ";
            string pm= string.Empty;
            // Items with mark3 C emit nothing and leave the prefix unused, while mark3 D adds
            // DESC. For example, _ORDER1 then _ORDER3 marked D give ORDER BY 1 and ,3 DESC.
            // Out-of-range numbers are not an error here.
            if(data_a.Count>a && "C"==((ic_data)data_a[a]).mark3_s){
              ai=string.Empty;
              goto L9;
            }else
            if(data_a.Count>a && "D"==((ic_data)data_a[a]).mark3_s){
              pm=" DESC";
            }
            ai=order_by_s+ak.Substring(6)+ pm;
            order_by_s=",";
            goto L9;
          }
        }
        if( ak.StartsWith("_GROUP") ){
          if(z.equal(ak,"_GROUP##","_GROUP$$")){
            ai=" ";
            group_by_s="GROUP BY ";
            goto L9;
          }
          // Uses the same prefix scheme with group_by_s, but the number must be below the data
          // count. Only items with mark4 G are emitted, as their name or their parenthesised
          // edited select expression.
          if(6<ak.Length && z.to_int(ref a,ak.Substring(6),'-')){
            if(1==a )group_by_s="GROUP BY ";
            if(data_a.Count<=a ){
              z.err_s="data count["+a+"]";
              return false;
            }
            if(data_a.Count>a && "G"!=((ic_data)data_a[a]).mark4_s){
              ai= string.Empty;
              goto L9;
            }else
            if( string.Empty==((ic_data)data_a[a]).select_s.Trim() ){
              ai=((ic_data)data_a[a]).name_s;
            }else{
              ai="("+z.edit(((ic_data)data_a[a]).select_s.Trim())+")";
            }
            ai=group_by_s+ai;
            group_by_s=",";
            goto L9;
          }
        }
        if( ak.StartsWith("_SQL_VALUE_") ){
          // The number must be at least 1; numbers beyond the size of sql0_a give an empty value.
          if( 11<ak.Length && z.to_int(ref a,ak.Substring(11),'-') ){
            if(1>a ){
              z.err_s="_SQL_VALUE_["+a+"]";
              return false;
            }
          }else{
            goto L5;
          }
          if(sql0_a.Count<a){
            ai= string.Empty;
          }else{
            ai= (string)sql0_a[a=a-1];
          }
          // The zero-based value index modulo the column count, plus one, picks the data_a item
          // whose type is returned. With 3 columns, _SQL_VALUE_5 reads index 4 and takes the type
          // of data_a[2].
          a= 1+a%sql_column_cnt_ix[0];
          if(data_a.Count>a){
            o_type_c= ((ic_data)data_a[a]).type1_s[0];
          }
          goto L9;
        }
        // These forms call mwpx with parts of the name in place of the defaults. At length 7, four
        // characters at index 3 replace z.real_test_s. _W_ also accepts three characters at index
        // 3 in place of z.inp_out_s (length 6), or both parts separated by '_' (length 11).
        if( ak.StartsWith("_M_") || ak.StartsWith("_W_") ){
          if(ak.Length==7){
            ai= mwpx(ak,ak.Substring(3,4),z.inp_out_s,job_permission_s);
            goto L9;
          }else
          if(ak.StartsWith("_M_")){
            goto L5;
          }else
          if(ak.Length==6){
            ai= mwpx(ak,z.real_test_s,ak.Substring(3,3),job_permission_s);
            goto L9;
          }else
          if(ak.Length==11&&ak[7]=='_'){
            ai= mwpx(ak,ak.Substring(3,4),
                     ak.Substring(8,3),job_permission_s);
            goto L9;
          }
          goto L5;
        }
        // Here a final four-character segment replaces job_permission_s, with the other segments
        // placed as above. For example, _WX_ABC_DEFG passes ABC instead of z.inp_out_s and DEFG
        // instead of the permission.
        if( ak.StartsWith("_MP_") || ak.StartsWith("_MX_") ||
            ak.StartsWith("_WP_") || ak.StartsWith("_WX_") ){
          if(ak.Length==8){
            ai= mwpx(ak,z.real_test_s,z.inp_out_s,ak.Substring(4,4));
            goto L9;
          }else
          if(13==ak.Length&&ak[8]=='_'){
            ai= mwpx(ak,ak.Substring(4,4),z.inp_out_s,
                     ak.Substring(9,4));
            goto L9;
          }else
          if(ak.StartsWith("_MP_") || ak.StartsWith("_MX_")){
            goto L5;
          }else
          if(ak.Length==12&&ak[7]=='_'){
            ai= mwpx(ak,z.real_test_s,ak.Substring(4,3),
                     ak.Substring(8,4));
            goto L9;
          }else
          if(17==ak.Length&&ak[8]=='_'&&ak[12]=='_'){
            ai= mwpx(ak,ak.Substring(4,4),ak.Substring(9,3),
                     ak.Substring(13,4));
            goto L9;
          }
          goto L5;
        }
        if( ak.StartsWith("_UNION") ){
          // _UNION1 and the ## and $$ forms give nothing and any other number gives UNION, so only
          // the later parts of a union carry the keyword.
          if(z.equal(ak,"_UNION1","_UNION##","_UNION$$")){
            ai= string.Empty;
          }else{
            ai= "UNION";
          }
          goto L9;
        }
        if( ak.StartsWith("_FROM") ){
          if(z.equal(ak,"_FROM##","_FROM$$")){
            ai= " ";
            goto L9;
          }else
          if( 5<ak.Length && z.to_int(ref a,ak.Substring(5),'-') ){
            // _FROMn counts from 1 over join_a. z.x_s, which _X returns, receives this join's
            // alias before the join text is passed through z.edit.
            if( 1>a || join_a.Count<a ){
              z.err_s="_FROM"+a+" _FROM_COUNT("
                       +join_a.Count+") OVER";
              return false;
            }
            z.x_s= z.@alias( (string)join_alias_my_a[a-1] );
            ai= (string)join_a[a-1];
            z.edit( ref ai,ai );
            goto L9;
          }
        }
        if( ak.StartsWith("_WHERE") ){
          // The ## and $$ forms reset the connector to WHERE.
          if(z.equal(ak,"_WHERE##","_WHERE$$")){
            ai= " ";
            where_and_s="WHERE";
            goto L9;
          }else
          if( 6<ak.Length && z.to_int(ref a,ak.Substring(6),'-') ){
            if(1>a || set_a.Count<=a ){
              z.err_s="_WHERE"+a+" _SET_COUNT("
                +(set_a.Count-1)+") OVER";
              return false;
            }
            // _WHEREn emits the set item's where text in parentheses after the connector, padded
            // so WHERE and AND take the same width, for example " WHERE(A=1)" then " AND  (B=2)".
            // Items without where text emit nothing and leave the connector unchanged.
            if(1==a )where_and_s="WHERE";
            if( string.Empty==((ic_data)set_a[a]).where_s.Trim() ){
              ai= string.Empty;
            }else{
              ai= " "+where_and_s+ ("AND"==where_and_s?"  ":string.Empty)
                +"("
                +((ic_data)set_a[a]).where_s.Trim()
                +")";
              where_and_s="AND";
            }
            goto L9;
          }
        }
        if( ak.StartsWith("_LEFT") ){
          if(z.equal(ak,"_LEFT##","_LEFT$$")){
            ai= " ";
            goto L9;
          }else
          if( 5<ak.Length && z.to_int(ref a,ak.Substring(5),'-') ){
            if(1>a || data_a.Count<=a ){
              z.err_s="_LEFT"+a+" _DATA_COUNT("+(data_a.Count-1)+") OVER";
              return false;
            }
            int x_add=0,x_dist=0,x_slash=0,x_star=0;
            // z.@alias fills the counters and z.x_s. A join is built only when x_slash, x_dist and
            // x_add are all zero, x_star is not, and dictionary_check_s is one of the three listed
            // values. The text with its ?_X? markers then passes through z.edit.
            z.x_s= z.@alias( ref x_add,ref x_dist,ref x_slash,ref x_star,
                            (ic_data)data_a[a] );
            if(x_slash!=0 || x_star==0 || x_dist!=0 || x_add!=0){
              ai=string.Empty;
              goto L9;
            }
            if(!z.equal(((ic_data)data_a[a]).dictionary_check_s,
                       "SECTION2","LISTBOX21","LISTBOX22")){
              ai= string.Empty;
            }else{
              ai="LEFT OUTER JOIN "+((ic_data)data_a[a]).dictionary_table_s+
                 " ?_X?"+System.Environment.NewLine+
                 " ON  "+z.set_alias(((ic_data)data_a[a]).name_s.Trim())+
                 "."+z.dot_string(((ic_data)data_a[a]).name_s).Trim()+"=?_X?."+
                 ((ic_data)data_a[a]).dictionary_left_s;
              z.edit( ref ai,ai );
            }
            goto L9;
          }
        }
        // A bare underscore and number, such as _2, gives the name of that data item.
        if( ak.Length>1 && z.to_int(ref a,ak.Substring(1),'-') ){
          if(1>a || data_a.Count<=a ){
            z.err_s="data count["+a+"]";
            return false;
          }
          ai=((ic_data)data_a[a]).name_s;
          goto L9;
        }
        // Unknown system names leave the switch and are searched for in the data lists.
        break;
      }
    }else{
      // Prefix handling needs at least two characters, so a one-character name goes straight to
      // the list search.
      int x_star=0;
      a=0;
      if(2<=ak.Length){
        // A '^' name is rewritten to a ZZZZ_LINK entry of the fixed list. ^AB becomes
        // @ZZZZ_LINK_AB_ plus z.real_test_s, '_' and job_permission_s, while ^AB_CD puts CD in
        // place of the permission. x_star then makes a hit return I_, z.system_s, '_' and the
        // entry's data.
        if(ak.StartsWith("^")){
          x_star=1;
          int letter_i=ak.IndexOf('_');
          if(2>letter_i || letter_i+1==ak.Length){
            ak="@ZZZZ_LINK_"+ak.Substring(1)+"_"+
                z.real_test_s+"_"+job_permission_s;
          }else{
            ak="@ZZZZ_LINK_"+ak.Substring(1,letter_i-1)+"_"+
                z.real_test_s+"_"
                +ak.Substring(letter_i+1);
          }
        }
        // '@' names are looked up without the '@' in z.fix_a and are refused in programs of kind
        // F.
        if(ak.StartsWith("@")){
          if('F'==z.program_c ){
            z.err_s="FILE JOB Data name ["+i_s+"] NG";
            return false;
          }
          if( find_name(ref a,ref am,ak.Substring(1),z.fix_a) ){
            if(1==x_star){
              ai= "I_"+z.system_s+"_"+am.data_s;
              goto L9;
            }
            goto L7;
          }
          // When control_ix[C_ERROR] is non-zero, a missing fixed entry yields an empty value
          // instead of an error.
          if(control_ix[C_ERROR]!=0){
            ai= string.Empty;
            goto L9;
          }
          goto L5;
        }
        if(ak.StartsWith("&")){
          // '&' names keep the '&' when searched in table_a; &.COL is expanded with the table
          // alias, so alias T gives &T.COL.
          if( find_name(ref a,ref am,
              (ak.StartsWith("&.")?"&"+table_alias_s+ak.Substring(1):ak),
                        table_a) ){
            goto L7;
          }
          goto L5;
        }
        if( ak.StartsWith("$") ){
          if('T'==z.program_c ){
            z.err_s="TIME Data name ["+i_s+"] NG";
            return false;
          }
          // '$' names are first resolved by old_data; only $_SQL_COUNT, $_SQL_COLUMN and
          // $_SQL_VALUE_n fall back to earlier programs.
          if( old_data(ref w_dummy_o, ref ai, ref o_type_c,ak.Substring(1)) ){
            goto L9;
          }else
          if( z.equal(ak,"$_SQL_COUNT","$_SQL_COLUMN") ||
              ak.StartsWith("$_SQL_VALUE_") ){
            ai=string.Empty;
            // Scans z.program_list_o.a downward from the second-to-last entry, skips entries whose
            // program_s is NOT, and answers from the first other entry.
            for(int bm=z.program_list_o.a.Count-2; 0<=bm; bm--){
              if("NOT"==((ic_program)z.program_list_o.a[bm]).program_s){
                continue;
              }
              if( ak.StartsWith("$_SQL_VALUE_") ){
                if( 12<ak.Length && z.to_int(ref a,ak.Substring(12),'-') ){
                  if(1>a ){
                    goto L5;
                  }
                }else{
                  goto L5;
                }
                // A number beyond that program's sql0_a leaves the value empty; the column type is
                // found with the same modulo rule as for _SQL_VALUE_.
                if( ((ic_program)z.program_list_o.a[bm]).sql0_a.Count>=a ){
                  ai= (string)((ic_program)z.program_list_o.a[bm]).sql0_a[a=a-1];
                }
                a= 1+a%((ic_program)z.program_list_o.a[bm]).sql_column_cnt_ix[0];
                if(((ic_program)z.program_list_o.a[bm]).data_a.Count>a){
                  o_type_c= ((ic_data)((ic_program)z.program_list_o.a[bm]).
                                                       data_a[a]).type1_s[0];
                }
                goto L9;
              }
              if("$_SQL_COUNT"==ak){
                ai= string.Empty+
                  ((ic_program)z.program_list_o.a[bm]).sql_record_cnt_ix[0];
                goto L8;
              }
              if( "$_SQL_COLUMN"==ak ){
                ai= string.Empty+
                   ((ic_program)z.program_list_o.a[bm]).sql_column_cnt_ix[0];
                goto L8;
              }
            }
            // With no qualifying program the value is empty and the call still succeeds.
            goto L9;
          }
          goto L5;
        }
        if( ak.StartsWith("#") ){
          // Programs of kind T may use '#' names only when z.sw_cgi is non-zero.
          if( 'T'==z.program_c && 0==z.sw_cgi ){
            z.err_s="TIME Data name ["+i_s+"] NG";
            return false;
          }
          if( find_name(ref a,ref am,ak.Substring(1),z.common_a) ){
            goto L7;
          }else
          if(1==i_sw){
            z.err_s="#"+i_s+" NOT FOUND";
            return false;
          }
          ai= string.Empty;
          goto L9;
        }
        if( ak.StartsWith("!") ){
          if( 'T'==z.program_c ){
            z.err_s="TIME Data name ["+i_s+"] NG";
            return false;
          }else
          if( now_kind_s.StartsWith("STOP") ){
            z.err_s="STOP Data name ["+i_s+"] NG";
            return false;
          }
          // After get_keep runs for the name, the value comes from z.sql_o.sql_a only when that
          // list holds exactly two entries and the second is empty; any other shape gives an empty
          // value.
          get_keep(ak.Substring(1));
          if( 2==z.sql_o.sql_a.Count && string.Empty==(string)z.sql_o.sql_a[1] ){
            ai= (string)z.sql_o.sql_a[0];
          }else{
            ai= string.Empty;
          }
          goto L9;
        }
      }
    }
    // The lists are tried in the order data_a, set_a, work_a, so a name present in several
    // resolves to the first; the callee fills am, ai and the type.
    if( set_data(ref am,ref ai,ref o_type_c,ak,data_a) )goto L10;
    if( set_data(ref am,ref ai,ref o_type_c,ak,set_a ) )goto L10;
    if( set_data(ref am,ref ai,ref o_type_c,ak,work_a ) )goto L10;
// L5 reports the original input text, not the upper-cased name.
L5:
    z.err_s="Data name ["+i_s+"] not found";
    return false;
// L6 is reached when the property suffix is unknown, or when it needs an item and none was kept.
L6:
    z.err_s="Property name ["+aj+"] not found";
    return false;
// L7 copies the value and type from the found item and keeps am for properties; the type is the
// first character of type1_s, or a blank when it is empty.
L7:
    ai= am.data_s;
    o_type_c=(1<=am.type1_s.Length)?am.type1_s[0]:' ';
    goto L10;
// L8 marks the value as numeric and falls into L9, which drops the item so that item properties
// fail.
L8:
    o_type_c='+';
L9:
    am=null;
// With a slice, z.set_unicode receives the value, start d, end o (-1 when none was given) and x.
// Slicing happens before any property, so NAME@LENGTH[1;3] measures the sliced text.
L10:
    if( -1==d ){
      o_s=ai;
    }else{
      o_s=z.set_unicode(ai,d,o,x);
    }
    // @LENGTH, @FORM_LENGTH and @COUNT measure the result text and work on any value; the other
    // properties read fields of the kept item.
    if(string.Empty!=aj){
      if("@LENGTH"==aj){
        o_s= o_s.Length.ToString();
        o_type_c='+';
      }else
      if("@FORM_LENGTH"==aj){
        o_s= z.form_length(o_s).ToString();
        o_type_c='+';
      }else
      if("@COUNT"==aj){
        o_s= z.unicode_length(o_s).ToString();
        o_type_c='+';
      }else{
        if(null==am){
          goto L6;
        }
        if("@MARK1"==aj){
          o_s= am.mark1_c.ToString();
          o_type_c=' ';
        }else
        if("@MARK2"==aj){
          o_s= am.mark2_c.ToString();
          o_type_c=' ';
        }else
        if("@MARK3"==aj){
          o_s= am.mark3_s;
          o_type_c=' ';
        }else
        if("@MARK4"==aj){
          o_s= am.mark4_s;
          o_type_c=' ';
        }else
        if("@SELECT"==aj){
          o_s= am.select_s;
          o_type_c=' ';
        }else
        if("@TYPE1"==aj){
          // @TYPE1 returns the whole type1_s string, while the value type uses only its first
          // character.
          o_s= am.type1_s.ToString();
          o_type_c=' ';
        }else
        if("@TYPE2"==aj){
          o_s= am.type2_c.ToString();
          o_type_c=' ';
        }else
        if("@LENGTH0"==aj){
          o_s= am.length0.ToString();
          o_type_c='+';
        }else
        if("@LENGTH1"==aj){
          o_s= am.length1.ToString();
          o_type_c='+';
        }else
        if("@LENGTH2"==aj){
          o_s= am.length2.ToString();
          o_type_c='+';
        }else
        if("@WHERE"==aj){
          o_s= am.where_s;
          o_type_c=' ';
        }else
        if("@OLD"==aj){
          // @OLD returns data_save_s together with the item's own type character.
          o_s= am.data_save_s;
          o_type_c=(1<=am.type1_s.Length)?am.type1_s[0]:' ';
        }else{
          goto L6;
        }
      }
    }
// Numeric and hex literals jump here directly, skipping slicing and property handling.
L11:
    if(0==s){
      return true;
    }
    o_s=i_s+an+ (("'"==ao)?z.db_o.n_s:"")
      +ao+aq+((string.Empty==ao && string.Empty==o_s)?"0":"")+o_s+ap+ao;
    return true;
  }

}
