/*
 * Resolves a data-name expression into its current string value and a one-character type code. The
 * value goes to s_sr and the type to type_cr; on failure the method returns false with z_n.err_s
 * set. The input is tried in turn as a quoted SQL string, a numeric literal, a 0X character code,
 * a system name starting with '_', a name with a prefix ('^', '@', '&', '$', '#', '!'), and
 * finally as an item in data_a, set_a and work_a. An optional [start;length] slice and an
 * @PROPERTY suffix are then applied to what was found. Several system names read or update shared
 * SQL-building state (order_by_s, group_by_s, where_and_s, z_n.x_s), so the order in which a
 * template resolves them shapes the text produced.
 */
using System;

public partial class program_l {
	//set_data_b(変数の値を文字列に取得する
	public bool set_data_b(ref string s_sr,ref char type_cr,string s_si,int sw_ii) {
		// a is a scan position that is later reused as a parsed index. x and y stay -1 unless a
		// [..] slice is given, and x == -1 at L10 means no slice is applied.
		int a=0;
		int x=(-1);
		int y=(-1);
		int sw1_i;
		// ah is passed to z_n.set_unicode_s with the slice. It stays 1 unless a second ';' follows
		// the first one, with any control characters between them skipped.
		int ah=1;
		string xx_s=string.Empty;
		string s3_s=string.Empty;
		// s4_s holds the uppercased @ suffix split off at L0. An empty s4_s means the property
		// step at the end is skipped.
		string s4_s=string.Empty;
		string w_s;
		char c_c=' ';
		// Both outputs are cleared first, so every return path starts from an empty value and a
		// blank type.
		type_cr=' ';
		s_sr=string.Empty;
		// n1_l refers to the data item that was found. L9 sets it to null, so property suffixes
		// that need an item end at L6 for names that produce no item.
		data_l n1_l=new data_l();
		string like_s=" LIKE ";
		string s6_s=string.Empty;
		string s7_s=string.Empty;
		// sc1_i shapes the left side of the '&' comparison form. With 0 it is the alias-qualified
		// name, with 1 it becomes the index of the last dot so that only the text after it is
		// used, and with -9 the left side is left out.
		int sc1_i=0;
		string s8_s=string.Empty;
		string s9_s=string.Empty;
		string sa_s=string.Empty;
		string sb_s=string.Empty;
		//文字列のとき
		if(string.Empty == s_si) {
			// An empty input is a valid empty value with a blank type.
			s_sr=string.Empty;
			return(true);
		}
		//文字列(SQLでしか使わない)
		if(1 < s_si.Length && '\'' == s_si[0] && '\'' == s_si[s_si.Length-1]) {
			// Strips the outer quotes and collapses doubled quotes, so 'it''s' becomes it's. A
			// lone quote character fails the length test and is not treated this way.
			s_sr=s_si.Substring(1,s_si.Length-2).Replace("''","'");
			return(true);
		}
		// Default name used when there is no slice: uppercased and trimmed.
		w_s=s_si.ToUpper().Trim();
		//文字の取出最初の[]
		if(0 < (a=s_si.IndexOf('['))) {
			// For ABC[2;3], w_s becomes ABC and a moves just past the '['.
			w_s=s_si.Substring(0,a).Trim().ToUpper();
			a++;
			// A blank prefix such as "  [1]" drops the slice and falls through to the literal
			// checks using the whole input.
			if(string.Empty==w_s) {
				w_s=s_si.ToUpper().Trim();
				a=0;
			}
			else {
				// The first part is read up to ';' or ']'. c_c is then tested for ';', so the
				// delimiter that ended the first part decides whether a second part follows.
				if(false == z_n.word_b(ref xx_s,ref a,ref c_c,s_si,";]",1)) { return(false); }
				if(';' == c_c) {
					for(;;){
						if(s_si.Length>a && ' '>s_si[a]) { a++; } else { break; }
					}
					if(s_si.Length>a && ';' == s_si[a]) {
						ah=0;
						a++;
					}
				}
				// The start is evaluated as an expression by compute_b, not only as a literal. A
				// start of zero is rejected with an error that shows the expression.
				if(false == compute_b(ref x,xx_s)) { return(false); }
				if(0==x) {
					z_n.err_s = "\""+"("+xx_s+")=0\""+" is not right(Zero)";
					return(false);
				}
				if(';' == c_c) {
					// The part up to ']' becomes y; without a ';' y stays -1.
					if(false == z_n.word_b(ref xx_s,ref a,ref c_c,s_si,"]",1)) { return(false); }
					if(false == compute_b(ref y,xx_s)) { return(false); }
				}
				// A sliced name skips the numeric and 0X tests and is always resolved as a name.
				goto L0;
			}
		}
		decimal dd_d=0;
		double dd_f=0;
		int dd_i=0;
		//10進数16進数
		if(true == z_n.to_decimal_b(ref dd_d,s_si,'-',0)) {
			s_sr=s_si;
			type_cr='-';
			return(true);
		}
		//数値扱いの文字列 このif文を実行する時は17桁より大きい値
		if(true == z_n.to_double_b(ref dd_f,s_si,0)) {
			s_sr=s_si;
			type_cr='-';
			return(true);
		}
		//文字列
		s3_s=s_si.ToUpper();
		// 0X followed by one to four hex digits gives a single character. For 0X41, dd_i = 4*16+1
		// = 65, the character with code 65. Any non-hex digit jumps to L0, so the text is resolved
		// as a name instead.
		if(s3_s.StartsWith("0X") && 3<=s3_s.Length && 6>=s3_s.Length) {
			a=2;
			for(;s3_s.Length>a;a++) {
				if(-1== z_n.hex(s3_s[a])) { goto L0; }
				dd_i=dd_i*16+z_n.hex(s3_s[a]);
			}
			// The type stays blank for a character produced here.
			s_sr = System.Convert.ToString((char)dd_i);
			return(true);
		}
		//文字列
		L0:
		//..@でのALLがあったら
		if(w_s.Length>2) {
			// The search starts at index 1, so a leading '@' (the fix_a prefix) is kept in the
			// name. @NAME@LENGTH splits into the name @NAME and the suffix @LENGTH.
			if(-1 != (a=w_s.IndexOf('@',1))) {
				s4_s = w_s.Substring(a).ToUpper();
				w_s = w_s.Substring(0,a).ToUpper();
			}
		}
		//文字列
		if(w_s.StartsWith("_"))
		{
			// For each system name, break leads to L9 (a value with no item), goto L8 marks the
			// value as a count with type '+', and goto L7 copies an item. Unknown names go to L1
			// for the patterned forms.
			switch(w_s)
			{
				case "_":		s3_s=" ";													break;
				case "_A":		s3_s="@";													break;
				case "_ARG":	s3_s=arg_s;													break;
				case "_C":		s3_s=z_n.db_n.c_s;											break;
				case "_CL":
				case "_CR":		s3_s=string.Empty;											break;
				case "_CGI_INFO":			s3_s = z_n.cgi_info_s;							break;
				case "_CGI_INFO_BEGIN":		s3_s = z_n.cgi_info_begin_s;					break;
				case "_CGI_INFO_JOB":		s3_s = z_n.cgi_info_job_s;						break;
				case "_CGI_INFO_END":		s3_s = z_n.cgi_info_end_s;						break;
				case "_CHECK1_TYPE":		s3_s=z_n.db_n.CHECK1_TYPE_S;					break;
				case "_CHECK2_TYPE1":		s3_s=z_n.CHECK2_TYPE1_CHAR_S+","
											+z_n.CHECK2_TYPE1_NCHAR_S+","
											+z_n.CHECK2_TYPE1_DECIMAL_S+","
											+z_n.CHECK2_TYPE1_DATETIME_S+","
											+z_n.CHECK2_TYPE1_FLOAT_S;						break;
				case "_CHECK2_TYPE1_CHAR":	s3_s=z_n.CHECK2_TYPE1_CHAR_S;					break;
				case "_CHECK2_TYPE1_NCHAR":	s3_s=z_n.CHECK2_TYPE1_NCHAR_S;					break;
				case "_CHECK2_TYPE1_DECIMAL":s3_s=z_n.CHECK2_TYPE1_DECIMAL_S;				break;
				case "_CHECK2_TYPE1_FLOAT":	s3_s=z_n.CHECK2_TYPE1_FLOAT_S;					break;
				case "_CHECK2_TYPE1_DATETIME":s3_s=z_n.CHECK2_TYPE1_DATETIME_S;				break;
				case "_CHECK2_TYPE1_INT":	s3_s=z_n.CHECK2_TYPE1_INT_S;					break;
				case "_CHECK2_TYPE2_CHAR":	s3_s=z_n.CHECK2_TYPE2_CHAR_S;					break;
				case "_CHECK2_TYPE2_NCHAR":	s3_s=z_n.CHECK2_TYPE2_NCHAR_S;					break;
				case "_CHECK2_TYPE2_DECIMAL":s3_s=z_n.CHECK2_TYPE2_DECIMAL_S;				break;
				case "_CODE":				s3_s=code_s;									break;
				case "_CODE39":				s3_s=code39_s;									break;
				case "_COMPUTER":			s3_s=(System.Environment.MachineName.ToUpper()).Replace('-','_'); break;
				case "_COMPUTER_NAME":		s3_s=System.Environment.MachineName.ToUpper();	break;
				// Value and type both come from the first entry of z_n.common_a.
				case "_COUNTER":s3_s=((data_l)z_n.common_a[0]).data_s;						type_cr = ((data_l)z_n.common_a[0]).type1_s[0];	break;
				case "_D":		s3_s=z_n.db_n.d_s;											break;
				// Copies the current item found by now_kind_b through L7, which keeps n1_l so @
				// properties can still apply.
				case "_DATA":	if(false == now_kind_b()) { goto L5; }					n1_l = now_n;									goto L7;
				// Count minus one because the numbered forms accept items 1..Count-1 only.
				// _GROUP_COUNT, _SELECT_COUNT and _LEFT_COUNT jump here.
				case "_DATA_COUNT":		s3_s=string.Empty + (data_a.Count - 1);						goto L8;
				case "_DATA_ALL":		s3_s=data_name_all_s;										break;
				case "_DATE":			s3_s=date_s;				/* 007_9 */				break;
				case "_DATE_GOOD":		s3_s=date_good_s;			/* 007_9 */				break;
				case "_DATETIME":		s3_s=datetime_s;			/* 007_9 */				break;
				case "_DATETIME_GOOD":	s3_s=datetime_good_s;		/* 007_9 */				break;
				case "_DIGIT11":		s3_s=digit11_s;				/* 007_9 */				break;
				case "_DB":				s3_s=z_n.db_s;												break;
				case "_DB_ERROR":		s3_s=z_n.db_error_s;										break;
				case "_DB_I_ERROR":		s3_s=z_n.db_i_error_s;										break;
				case "_DB_SOFT":		s3_s=z_n.db_soft_s;											break;
				// Takes the first character of each logical drive root, so C:\ and D:\ give CD.
				case "_DRIVES":			s3_s=string.Empty;foreach(string item in System.Environment.GetLogicalDrives()) { s3_s += item[0]; } break;
				case "_E":				s3_s=z_n.db_n.e_s;											break;
				case "_EC":				s3_s=z_n.db_n.ec_s;											break;
				case "_EDIT":			s3_s=edit_s;				/* 007_9 */					break;
				case "_EDIT_ERROR":		s3_s=edit_error_s;			/* 007_9 */						break;
				case "_ENVIRONMENT":	s3_s=environment_s;			/* 007_9 */						break;
				case "_ERROR":			s3_s=z_n.err_s;												break;
				case "_EXE_NAME":		s3_s=z_n.exe_name_s;										break;
				case "_EXE_OPTION":		s3_s=z_n.exe_option_s;										break;
				case "_EXE_PARAM":		s3_s=z_n.exe_param_s;										break;
				case "_EXE_PATH":		s3_s=z_n.exe_path_s;										break;
				case "_FIND_CHAR":		s3_s=find_char_s;			/* 011_v  2_3 */				goto L8;
				case "_FIND_CHAR_NOT":	s3_s=find_char_not_s;		/* 011_v  2_3 */				goto L8;
				case "_FIND_CHAR_LAST":		s3_s=find_char_last_s;			/* 011_v  2_3 */				goto L8;
				case "_FIND_CHAR_LAST_NOT":	s3_s=find_char_last_not_s;		/* 011_v  2_3 */				goto L8;
				case "_FIND_STRING":		s3_s=find_string_s;				/* 011_v  2_3 */				goto L8;
				case "_FIND_STRING_NOT":	s3_s=find_string_not_s;			/* 011_v  2_3 */				goto L8;
				case "_FIND_STRING_LAST":		s3_s=find_string_last_s;		/* 011_v  2_3 */				goto L8;
				case "_FIND_STRING_LAST_NOT":	s3_s=find_string_last_not_s;	/* 011_v  2_3 */				goto L8;
				case "_FROM":			s3_s=",";													goto L8;
				case "_FOR":			s3_s=",";													goto L8;
				case "_SETUP":			s3_s=z_n.setup_s; /* 010_s 1_0 */							break;
				case "_SPACE":			s3_s=space_s;													break;
				case "_SQL_FILE":		s3_s=z_n.job_s+z_n.hh_s+z_n.mm_s;								break;
				case "_SQL_FILE_COUNT":	s3_s=string.Empty + file_record_cnt;							goto L8;
				case "_SQL_FILE_COLUMN":s3_s=string.Empty + file_column_cnt;						goto L8;
				case "_FONT":			s3_s=string.Empty + z_n.font_org_s;								break;
				case "_FONT_SIZE":		s3_s=string.Empty + z_n.font_org_i;								goto L8;
				case "_FRAMEWORK":		s3_s=z_n.FRAMEWORK_S;											break;
				case "_FROM_WORK":		s3_s=string.Empty;												goto L8;
				case "_FROM_COUNT":		s3_s=string.Empty + join_a.Count;								goto L8;
				case "_FROM_DUAL":		s3_s=z_n.db_n.from_dual_s;										break;
				case "_FULL_SIZE":		s3_s=full_size_s;			/* 007_9 */				break;
				case "_GROUP_COUNT":	goto case "_DATA_COUNT";
				case "_HAVING":			s3_s=having_s;				/* 007_u 1_1 */							break;
				case "_HHMM":			s3_s=z_n.hh_s+z_n.mm_s;							break;
				case "_INP_OUT":		s3_s=z_n.inp_out_s;												break;
				case "_INPUT":			s3_s=z_n.input_c.ToString();									break;
				case "_INSTANCE":		s3_s=z_n.instance_s;											break;
				case "_I":				s3_s=z_n.os_drive_s+z_n.DIR_S+"I"+z_n.DIR_S
											+"BIN"+z_n.DIR_S;										break;
				case "_IV":				s3_s=z_n.iv_s;													break;
				case "_JAN":			s3_s=jan_s;					/* 007_9 */				break;
				case "_JOB":			s3_s=z_n.job_s;													break;
				case "_JOB_NAME":		s3_s=z_n.job_name_s;											break;
				case "_JOB_PERMISSION":	s3_s=job_permission_s;											break;
				case "_SELECT_COUNT":	goto case "_DATA_COUNT";
				case "_SQL_PERMISSION":	s3_s=sql_permission_s;											break;
				case "_L":				s3_s="{";														break;
				case "_LANG":			s3_s=z_n.lang_s;												break;
				case "_LANG_SYSTEM":	s3_s=z_n.lang_system_s;											break;
				case "_LIST_BOX_COMMENT":	s3_s=z_n.listbox_n.comment_s;								break;
				case "_LEFT_COUNT":		goto case "_DATA_COUNT";
				case "_LOCK1":			s3_s=z_n.db_n.lock1_s;											break;
				case "_LOCK2":			s3_s=z_n.db_n.lock2_s;											break;
				case "_LOGIN_ID":		s3_s=login_id_s;				/* 999_y  2_1 */				break;
				case "_LOGIN_ID_ADMIN":	s3_s=z_n.db_n.admin_s;											break;
				case "_LOWER":			s3_s=lower_s;					/* 007_9 */				break;
				// mwpx_s gets the prefix and three parts: real/test, in/out and permission. The _M
				// forms pass an empty in/out part, while _W forms pass z_n.inp_out_s.
				case "_M":				s3_s=mwpx_s("_M_",z_n.real_test_s,string.Empty,job_permission_s);				break;
				case "_MX":				s3_s=mwpx_s("_MX",z_n.real_test_s,string.Empty,job_permission_s);				break;
				case "_MENU_KIND":		s3_s=z_n.menu_kind_s;											break;
				case "_MENU_PERMISSION":s3_s=z_n.menu_permission_s; /* 999_y  2_1 */					break;
				case "_MENU_SECURITY":	s3_s=z_n.menu_security_s;										break;
				case "_N":				s3_s=z_n.db_n.n_s;												break;
				case "_NAME":
					// Without a current item, _NAME is retried as a patterned name at L1.
					if(true == now_kind_b()) { s3_s=now_n.name_s; break; }
					goto L1;
				case "_NEXT":			s3_s=next_s;					/* 007_v         */				break;
				case "_NEW_LINE":		s3_s=System.Environment.NewLine;								break;
				case "_NOW_DATE":		s3_s=z_n.db_n.now_date_s;										break;
				case "_NOW0":			s3_s=z_n.db_n.now0_s;											break;
				case "_NOW8":			s3_s=z_n.db_n.now8_s;											break;
				case "_NOW17":			s3_s=z_n.db_n.now17_s;											break;
				case "_O":				s3_s=o_o_s;														break;
				// An order_count of zero falls back to the number of data items.
				case "_ORDER_COUNT":	s3_s=string.Empty+((0==order_count)? data_a.Count - 1 : order_count);			goto L8;
				case "_OS":				s3_s=z_n.OS_S;													break;
				case "_OS_DRIVE":		s3_s=z_n.os_drive_s;											break;
				case "_OS_VERSION":		s3_s=z_n.os_ver_s;												break;
				case "_P":				s3_s=z_n.DIR_S;													break;
				// Takes the two characters at index 6 of pass_date_s. An empty date gives an empty
				// value.
				case "_PASS_DAY":		s3_s=(string.Empty==z_n.pass_date_s) ? string.Empty : z_n.pass_date_s.Substring(6,2);		break;
				case "_PASSWORD":		s3_s=z_n.password_s;											break;
				case "_PASSWORD64_CHECK":	s3_s=z_n.password64_check_s;								break;
				case "_PASSWORD_LINK":	s3_s=z_n.password_s;											break;
				case "_PAGE_SW":		s3_s=z_n.page_sw_s;												break;
				case "_PATH":			s3_s=z_n.path_s;												break;
				case "_PERMISSION":
					// Security-dependent names fail with NOT READY until sw_security_b is true.
					if(false == sw_security_b) { z_n.err_s = "NOT READY(" + w_s + ")"; return(false); }
						s3_s=z_n.person_permission_s;												break;
				case "_PERSON":
					if(false == sw_security_b) { z_n.err_s = "NOT READY(" + w_s + ")"; return(false); }
						s3_s=z_n.person_s;															break;
				case "_SECURITY":
					if(false == sw_security_b) { z_n.err_s = "NOT READY(" + w_s + ")"; return(false); }
						s3_s=z_n.person_security_s;													break;
				case "_PERSON_NAME":
					if(false == sw_security_b) { z_n.err_s = "NOT READY(" + w_s + ")"; return(false); }
						s3_s=z_n.person_name_s;														break;
				case "_PROGRAM_COUNT":	s3_s=string.Empty + sql_record_cnt_ix[3];						goto L8;
				case "_PROGRAM_DATA":	s3_s=program_name_data_s;										break;
				case "_PROGRAM_KEY":	s3_s=program_name_key_s;										break;
				case "_PROGRAM_NO":		s3_s=string.Empty + z_n.program_list_n.a.Count;				goto L8;
				case "_Q":				s3_s="?";														break;
				case "_R":				s3_s="}";														break;
				case "_READ1_DATA":		s3_s=read1_n.data_s;											break;
				case "_READ2_DATA":		s3_s=read2_n.data_s;											break;
				case "_REAL_TEST":		s3_s=z_n.real_test_s;											break;
				case "_RECEIVE_LANG":	s3_s=z_n.receive_lang_s;										break;
				case "_RECEIVE_SYSTEM":	s3_s=z_n.receive_system_s;										break;
				case "_RECEIVE_JOB":	s3_s=z_n.receive_job_s;											break;
				case "_RECEIVE_PERSON":	s3_s=z_n.receive_person_s;										break;
				case "_RECEIVE_COMPUTER_NAME":s3_s=z_n.receive_computer_name_s;							break;
				case "_RECEIVE":		s3_s=z_n.receive_s;												break;
				case "_RECEIVE_SW":		s3_s=z_n.receive_sw_s;											break;
				case "_REGISTRY":		s3_s=z_n.registry_s;											break;
				case "_REPEAT":			s3_s=z_n.db_n.repeat_s;						/* 007_9 */				break;
				case "_S":				s3_s="#";														break;
				case "_PERSON_ADMIN":
					if(false == sw_security_b) { z_n.err_s = "NOT READY(" + w_s + ")"; return(false); }
					// Because && binds tighter than ||, a GUEST security value alone is enough.
					// Otherwise both equal_b tests must pass. Any other case gives an empty value,
					// and both results carry type '+'.
					if(true == z_n.equal_b(z_n.person_security_s,"PERSON","ADMIN") && true == z_n.equal_b(z_n.menu_permission_s,"ZZZZ",z_n.person_permission_s)
					|| "GUEST" == z_n.person_security_s) {
						s3_s=z_n.person_security_s;
					}
					else {
						s3_s=string.Empty;
					}																								goto L8;
				case "_SERVER":			s3_s=z_n.server_name_s.Replace('-','_');						break;
				case "_SERVER_NAME":	s3_s=z_n.server_name_s;											break;
				case "_SET":			s3_s=z_n.set_s;													break;
				case "_SET_COUNT":		s3_s=string.Empty + (set_a.Count - 1);						goto L8;
				case "_SET1":			s3_s=string.Empty + z_n.db_n.set1_s;							break;
				case "_SET2":			s3_s=string.Empty + z_n.db_n.set2_s;							break;
				case "_SPLIT_COUNT":	s3_s=string.Empty + z_n.split_count;							goto L8;
				case "_SQL_1_UPDATE":	s3_s=string.Empty + z_n.db_record_cnt;							goto L8;
				case "_SQL_COUNT":		s3_s=string.Empty + sql_record_cnt_ix[0];						goto L8;
				case "_SQL_COUNT_123":	s3_s=string.Empty + z_n.sql_count_123;							goto L8;
				case "_SQL_COLUMN":		s3_s=string.Empty + sql_column_cnt_ix[0];						goto L8;
				case "_SQL_DATETIME":	s3_s=z_n.db_n.sql_datetime_s;									break;
				case "_SQL_LENGTH":		s3_s=z_n.db_n.sql_length_s;										goto L8;
				case "_SQL_NCHAR":		s3_s=z_n.db_n.sql_nchar_s;										break;
				case "_SQL_NULL":		s3_s=z_n.db_n.sql_null_s;										break;
				case "_SQL_NVARCHAR":	s3_s=z_n.db_n.sql_nvarchar_s;									break;
				case "_SQL_REPEAT_COUNT":s3_s=string.Empty + sql_record_cnt_ix[5];						goto L8;
				case "_SQL_REPEAT_COLUMN":s3_s=string.Empty+ sql_column_cnt_ix[5];						goto L8;
				case "_SQL_SET_COUNT":	s3_s=string.Empty + sql_record_cnt_ix[4];						goto L8;
				case "_SQL_SET_COLUMN":	s3_s=string.Empty + sql_column_cnt_ix[4];						goto L8;
				case "_SQL_VARCHAR":	s3_s=z_n.db_n.sql_varchar_s;									break;
				case "_SQL1_COUNT":		s3_s=string.Empty + sql_record_cnt_ix[1];						goto L8;
				case "_SQL1_COLUMN":	s3_s=string.Empty + sql_column_cnt_ix[1];						goto L8;
				case "_SQL2_COUNT":		s3_s=string.Empty + sql_record_cnt_ix[2];						goto L8;
				case "_SQL2_COLUMN":	s3_s=string.Empty + sql_column_cnt_ix[2];						goto L8;
				// Reads the value of data_a[0], the entry outside the numbered range.
				case "_START":			s3_s=((data_l)data_a[0]).data_s;/* 001_3 */							break;
				case "_STRING_0_9":		s3_s="0123456789";				/* 007_9 */			break;
				case "_STRING_A_Z":		s3_s="ABCDEFGHIJKLMNOPQRSTUVWXYZ";/* 011_2 */			break;
				case "_SUBSTR":			s3_s=z_n.db_n.substr_s;											break;
				case "_SYSTEM":			s3_s=z_n.system_s;												break;
				case "_TT":				s3_s="~~";														break;
				// An empty alias or table name is reported as not found. Otherwise the name is
				// expanded through z_n.edit_b into s3_s.
				case "_T":				if(string.Empty==table_alias_s) { goto L5;}z_n.edit_b(ref s3_s,table_alias_s);		break;
				case "_TABLE":			if(string.Empty==table_s) { goto L5;}z_n.edit_b(ref s3_s,table_s);					break;
				case "_TIMEOUT_CONNECT":s3_s=string.Empty + z_n.timeout_connect;						goto L8;
				case "_TIMEOUT_SQL":	s3_s=string.Empty + z_n.timeout_sql;							goto L8;
				case "_TODAY":			s3_s=z_n.sql_n.sql_date_s();									break;
				case "_TODAY_CLIENT":	s3_s=(z_n.datetime_s(System.DateTime.Now,0)).Substring(0,8);	break;
				case "_TODAY_TIME":		s3_s=z_n.sql_n.sql_time_s();									break;
				case "_TODAY_TIME_CLIENT":s3_s=(z_n.datetime_s(System.DateTime.Now,0)).Substring(0,17);	break;
				case "_TRIM":			s3_s=z_n.trim_s;				/* 007_9         */				break;
				case "_UPPER":			s3_s=upper_s;															break;
				case "_USER":			s3_s=System.Environment.UserName;										break;
				case "_USER_DOMAIN":	s3_s=System.Environment.UserDomainName;									break;
				case "_VERSION1":		s3_s=string.Empty + version_l.VERSION1;									goto L8;
				case "_VERSION2":		s3_s=string.Empty + version_l.VERSION2;									goto L8;
				case "_W":				s3_s=mwpx_s("_W_",z_n.real_test_s,z_n.inp_out_s,job_permission_s);			break;
				case "_WX":				s3_s=mwpx_s("_WX",z_n.real_test_s,z_n.inp_out_s,job_permission_s);			break;
				case "_WHERE_COUNT":	goto case "_SET_COUNT";
				// Returns the current connector, then sets it to AND. The first call after
				// _WHERE## or _WHERE1 yields WHERE, and later calls yield AND until it is reset.
				case "_WHERE_AND":		s3_s=where_and_s; where_and_s="AND"; break;
				case "_WINDOW":			s3_s=z_n.window_s;														break;
				case "_WMI":			s3_s=wmi_s;					/* 002_0 */						break;
				// Built from job permission, the first in/out character, M, the computer part and
				// the window part.
				case "_WORK":			s3_s=job_permission_s+z_n.inp_out_s.Substring(0,1)+"M"+z_n.computer_s+z_n.window_s;break;
				case "_WORK_TABLE":		s3_s=mwpx_s("_WP",z_n.real_test_s,z_n.inp_out_s,job_permission_s)+"M"+z_n.computer_s+z_n.window_s;break;
				case "_X":				s3_s=z_n.x_s;															break;
				case "_YEN":			s3_s="\\";														break;
				case "_Z_ALL_NAME":			s3_s=z_n.z_all_name_s(string.Empty);							break;
				case "_Z_ALL_NAME_VALUE":	s3_s=z_n.z_all_name_s("'");										break;
				case "_Z_CREATE":			s3_s=z_n.z_create_s();											break;
				case "_Z_INSERT_NAME":		s3_s=z_n.z_insert_name_s();										break;
				case "_Z_INSERT_VALUE":		s3_s=z_n.z_insert_value_s();									break;
				case "_Z_UPDATE_ADD":		s3_s=z_n.z_update_s("ADD",string.Empty);						break;
				case "_Z_UPDATE_CANCEL":	s3_s=z_n.z_update_s("CANCEL",string.Empty);						break;
				case "_Z_UPDATE_CHANGE":	s3_s=z_n.z_update_s("CHANGE",string.Empty);						break;
				default:		goto L1;
			}
			// Every case that ended with break lands here and goes to L9.
			goto L9;
			// L1 handles patterned names; a = 1 points at the first character after '_'.
			L1:
			a=1;
			//結合のとき
			if(0<w_s.IndexOf('&')) {
				// Comparison form _<mode>[R|C][op]&<name>. The mode letter at index 1 must be
				// followed by more text.
				if(a>=w_s.Length) { goto L5; }
				if(true == z_n.equal_b(w_s[a],'L','I','E')) { s8_s = "?"; sa_s = like_s; s9_s=string.Empty+w_s[a]; }
				else if('N' == w_s[a]) { sc1_i=1; }
				else if('V' == w_s[a]) { s8_s="?"; }
				else { goto L5; }
					// An optional R (not allowed after N) also cuts the left side at the last dot,
					// and C removes the left side.
					if(++a>=w_s.Length) { goto L5; }
					if('R' == w_s[a]) { if(0 == sc1_i) { sc1_i=1; a++; } else { goto L5; } }
					if('C' == w_s[a]) { sc1_i=-9; a++; }
					if(a>w_s.Length) { goto L5; }
					// Operator letters apply only when LIKE was not chosen: E gives =, G gives >
					// or >= with a following E, and L gives < with optional E (<=) or G (<>).
					if(string.Empty==sa_s) {
						if('E' == w_s[a]) { sa_s="="; a++; }
						else if('G' == w_s[a]) { sa_s=">"; if(++a<w_s.Length && 'E'==w_s[a]) { sb_s="="; a++; } }
						else if('L' == w_s[a]) { sa_s="<"; if(++a<w_s.Length) { if('E' == w_s[a]) { sb_s="="; a++; } else if('G'==w_s[a]) { sb_s=">"; a++; } } }
					}
					if(a>=w_s.Length) { goto L5; }
					// The operator must be followed by '&'. Everything after it is the operand
					// name.
					if('&' != w_s[a]) { goto L5; }
					a++;
					s6_s=w_s.Substring(a);
					s7_s=w_s.Substring(a);
					// If the operand has no dot, sc1_i becomes -1 and the whole operand is kept on
					// the left.
					if(1 == sc1_i) { sc1_i=s6_s.LastIndexOf('.'); }
					// Value modes look the operand up as a $ old value, then in data_a, set_a and
					// work_a. A match is formatted by z_n.sql_data_s at L3. Other modes compare
					// against the operand's alias-qualified column name.
					if("?" == s8_s) {
						if(true == s6_s.StartsWith("$") && true == old_data_b(ref n1_l,ref s7_s,ref type_cr,s6_s.Substring(1))) { goto L3; }
						if(true == set_data_b(ref n1_l,ref s7_s,ref type_cr,s6_s,data_a)) { goto L3; }
						if(true == set_data_b(ref n1_l,ref s7_s,ref type_cr,s6_s,set_a)) { goto L3; }
						if(true == set_data_b(ref n1_l,ref s7_s,ref type_cr,s6_s,work_a)) { goto L3; }
						goto L5;
					}
					s7_s=z_n.set_alias_column_name_s(s7_s);
					goto L4;
				L3:
					s7_s=z_n.sql_data_s(n1_l,s9_s);
				L4:
					if(0==sc1_i) { s6_s=z_n.set_alias_column_name_s(s6_s); }
					// For _VE&T.COL, index 1 'V' selects value mode, 'E' gives =, and the operand
					// is T.COL. The left side is its alias-qualified name and the right side its
					// value. With R, sc1_i = 1, the last dot is at index 1, and Substring(2)
					// leaves COL. The jump to L10 keeps n1_l.
					s3_s=(-9==sc1_i ? string.Empty : s6_s.Substring((1>sc1_i)? 0 : ++sc1_i))+sa_s+sb_s+s7_s;
					goto L10;
			}
			//文字列"_A_"
			else if(true == w_s.StartsWith("_A_")) {
				s3_s=string.Empty;
				// _A_C gives 'C'-'A'+1 = 3 with type '+'. This test comes before _A because _A_
				// also starts with _A.
				if(4 == w_s.Length && 'A' <= w_s[3] && 'Z' >= w_s[3]) { s3_s = string.Empty + ((int)(w_s[3]-'A'+1)); goto L8; }
				else { goto L5; }
			}
			//文字列"_A"
			else if(true == w_s.StartsWith("_A") && 2 < w_s.Length) {
				s3_s=string.Empty;
				// _A3 gives 'A'+3-1 = 'C'. Only 1..26 are accepted.
				if(2 < w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(2),'-') && 0 < a && 27 > a) { s3_s = string.Empty + ((char)('A'+a-1)); goto L9; }
				else { goto L5; }
			}
			//文字列"_SELECT"
			else if(true == w_s.StartsWith("_SELECT")) {
				// The ## and $$ forms emit a placeholder select list.
				if(true == z_n.equal_b(w_s,"_SELECT##","_SELECT$$")) {
					s3_s="SELECT ' '";
					goto L9;
				}
				else if(7<w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(7),'-')) {
					// The index must be within 1..data_a.Count-1; otherwise the method fails and
					// reports the number.
					if(1>a || data_a.Count<=a) { z_n.err_s = "data count[" + a + "]"; return(false); }
				}
				else { goto L5; }
				//通常,集計
				if(string.Empty == ((data_l)data_a[a]).select_s.Trim()) {
					// A plain item gives its alias-qualified column. An item with select_s gives
					// that expression, edited.
					s3_s=z_n.set_alias_column_name_s(((data_l)data_a[a]).name_s);
				}
				//集計表
				else {
					s3_s=z_n.edit_s(((data_l)data_a[a]).select_s.Trim());
				}
				// Only the exact name _SELECT1 starts the list with SELECT plus the edited
				// sql_select_s. Other indexes add a leading comma, so _SELECT1 and _SELECT2
				// together give SELECT a,b.
				s3_s=("_SELECT1"==w_s?"SELECT "+((string.Empty==sql_select_s)?string.Empty:z_n.edit_s(sql_select_s)+" "):",")+s3_s;
				goto L9;
			}
			//文字列"_TEXT"
			else if(true == w_s.StartsWith("_TEXT")) {
				s3_s=string.Empty;
				// Valid slots are 1..6 of text_sx, expanded through z_n.edit_b.
				if(5 < w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(5),'-') && 0 < a && 7 > a) {
					z_n.edit_b(ref s3_s,text_sx[a]);
					goto L9;
				}
				else { goto L5; }
			}
			//文字列"_EXE_PARAMETER"
			else if(true == w_s.StartsWith("_EXE_PARAMETER")) {
				s3_s=string.Empty;
				// The index is 1-based. A missing parameter array or an index out of range gives
				// an empty value, never an error.
				if(true == z_n.to_int_b(ref a,w_s.Substring(14),'-') && (0<a) && (null != z_n.parameter_sx) && a-1 < z_n.parameter_sx.Length) {
					s3_s=z_n.parameter_sx[a-1];
				}
				goto L9;
			}
			//文字列"_ORDER_BY"
			else if(true == w_s.StartsWith("_ORDER_BY")) {
				// Tested before _ORDER, which shares its prefix. _ORDER_BY1 gives ORDER BY 1, the
				// ## and $$ forms give a space, and _ORDER_BY2 gives ,2.
				s3_s=("_ORDER_BY1"==w_s ? "ORDER BY 1" :
					(true == z_n.equal_b(w_s,"_ORDER_BY##","_ORDER_BY$$") ? " " : "," + (w_s.Substring(9))));
				goto L9;
			}
			//文字列"_ORDER"
			else if(true == w_s.StartsWith("_ORDER") ) {
				// The ## and $$ forms reset the prefix so the next numbered entry starts the ORDER
				// BY clause.
				if(true == z_n.equal_b(w_s,"_ORDER##","_ORDER$$")) { s3_s=" "; order_by_s="ORDER BY "; goto L9; }
				// For _ORDER1 followed by _ORDER3 with item 3 marked D, the output is ORDER BY 1
				// and then ,3 DESC. An item marked C emits nothing and leaves the prefix
				// unchanged. If the number does not parse, the name continues to the prefix
				// handling below.
				if(6<w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(6),'-')) {
					if(1 == a) { order_by_s = "ORDER BY "; }
					s4_s=string.Empty;
					if(data_a.Count>a) {
						if("C" == ((data_l)data_a[a]).mark3_s) { s3_s=string.Empty; goto L9; }
						if("D" == ((data_l)data_a[a]).mark3_s) { s4_s=" DESC"; }
					}
					s3_s = order_by_s + w_s.Substring(6) + s4_s;
					order_by_s = ",";
					goto L9;
				}
			}
			//文字列"_GROUP"
			else if(true == w_s.StartsWith("_GROUP") ) {
				// Works like _ORDER, but only items whose mark4_s is G emit text. _GROUP1 resets
				// the prefix before that check, even when item 1 is not grouped.
				if(true == z_n.equal_b(w_s,"_GROUP##","_GROUP$$")) { s3_s=" "; group_by_s="GROUP BY "; goto L9; }
				if(6<w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(6),'-')) {
					if(1 == a) { group_by_s = "GROUP BY "; }
					if(0>a || data_a.Count<=a || "G" != ((data_l)data_a[a]).mark4_s) { s3_s=string.Empty; goto L9; }
					if(string.Empty == ((data_l)data_a[a]).select_s.Trim()) {
						s3_s=((data_l)data_a[a]).name_s;
					}
					else {
						// A select expression is wrapped in parentheses; a plain item uses its
						// name.
						s3_s="("+z_n.edit_s(((data_l)data_a[a]).select_s.Trim())+")";
					}
					s3_s=group_by_s + s3_s;
					group_by_s = ",";
					goto L9;
				}
			}
			//文字列"_SQL_VALUE_"
			else if(true == w_s.StartsWith("_SQL_VALUE_") ) {
				if(11<w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(11),'-')) {
					if(1 > a) { z_n.err_s = "_SQL_VALUE_[" + a + "]"; return(false);}
				}
				else { goto L5; }
				// The results in sql0_a are flat, row by row. With 3 columns, _SQL_VALUE_5 reads
				// sql0_a[4], and a = 1+4%3 = 2 takes the type from data_a[2]. An index beyond the
				// results gives an empty value.
				s3_s=(sql0_a.Count<a) ? string.Empty : (string)sql0_a[--a];
				a=1+a%sql_column_cnt_ix[0];
				//table_name\column_nameのとき
				if(data_a.Count>a) { type_cr = ((data_l)data_a[a]).type1_s[0]; }
				goto L9;
			}
			//文字列"_M_","_W_"
			else if(true == w_s.StartsWith("_M_") || true == w_s.StartsWith("_W_")) {
				// Layout by length: _M_ or _W_ plus 4 characters sets real/test. _W_ plus 3
				// characters sets in/out. With 11 characters and '_' at index 7, both are set. Any
				// other _M_ length is an error.
				if(7 == w_s.Length) {
					s3_s=mwpx_s(w_s,w_s.Substring(3,4),z_n.inp_out_s,job_permission_s);
				}
				else if(true == w_s.StartsWith("_M_")) {
					goto L5;
				}
				else if(6 == w_s.Length) {
					s3_s=mwpx_s(w_s,z_n.real_test_s,w_s.Substring(3,3),job_permission_s);
				}
				else if(11 == w_s.Length && '_'==w_s[7]) {
					s3_s=mwpx_s(w_s,w_s.Substring(3,4),w_s.Substring(8,3),job_permission_s);
				}
				else {
					goto L5;
				}
				goto L9;
			}
			//文字列"_MP_","_MX_","_WP_","_WX_"
			else if(true == w_s.StartsWith("_MP_") || true == w_s.StartsWith("_MX_")
				 || true == w_s.StartsWith("_WP_") || true == w_s.StartsWith("_WX_")) {
				// A length of 8 carries a 4-character permission, and 13 with '_' at index 8 adds
				// real/test first. Only _WP_ and _WX_ also accept 12 (in/out plus permission) and
				// 17 (all three).
				if(8 == w_s.Length) {
					s3_s=mwpx_s(w_s,z_n.real_test_s,z_n.inp_out_s,w_s.Substring(4,4));
				}
				else if(13 == w_s.Length && '_'==w_s[8]) {
					s3_s=mwpx_s(w_s,w_s.Substring(4,4),z_n.inp_out_s,w_s.Substring(9,4));
				}
				else if(true == w_s.StartsWith("_MP_") || true == w_s.StartsWith("_MX_")) { goto L5; }
				else if(12 == w_s.Length && '_'==w_s[7]) {
					s3_s=mwpx_s(w_s,z_n.real_test_s,w_s.Substring(4,3),w_s.Substring(8,4));
				}
				else if(17 == w_s.Length && '_'==w_s[8] && '_'==w_s[12]) {
					s3_s=mwpx_s(w_s,w_s.Substring(4,4),w_s.Substring(9,3),w_s.Substring(13,4));
				}
				else {
					goto L5;
				}
				goto L9;
			}
			//文字列"_UNION_ALL"
			else if(true == w_s.StartsWith("_UNION_ALL")) {
				// Tested before _UNION because it shares the prefix. The 1, ## and $$ forms give
				// empty text.
				s3_s=(true == z_n.equal_b(w_s,"_UNION_ALL1","_UNION_ALL##","_UNION_ALL$$")?string.Empty:"UNION ALL");
				goto L9;
			}
			//文字列"_UNION"
			else if(true == w_s.StartsWith("_UNION")) {
				s3_s=(true == z_n.equal_b(w_s,"_UNION1","_UNION##","_UNION$$")?string.Empty:"UNION");
				goto L9;
			}
			//文字列"_FROM"
			else if(true == w_s.StartsWith("_FROM")) {
				if(true == z_n.equal_b(w_s,"_FROM##","_FROM$$")) { s3_s=" "; goto L9; }
				if(5<w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(5),'-')) {
					// The index must be within 1..join_a.Count.
					if(1 > a || join_a.Count < a) { z_n.err_s = "_FROM" + a + " _FROM_COUNT(" + join_a.Count + ") OVER"; return(false); }
					// Sets the shared z_n.x_s (also returned by _X) before the join text is
					// edited.
					z_n.x_s=z_n.alias_s((string)join_alias_my_a[a-1]);
					s3_s=(string)join_a[a-1];
					z_n.edit_b(ref s3_s,s3_s);
					goto L9;
				}
			}
			//文字列"_WHERE"
			else if(true == w_s.StartsWith("_WHERE")) {
				// The ## and $$ forms reset the connector to WHERE.
				if(true == z_n.equal_b(w_s,"_WHERE##","_WHERE$$")) { s3_s=" "; where_and_s="WHERE"; goto L9; }
				if(6<w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(6),'-')) {
					if(1 > a || set_a.Count <= a) { z_n.err_s = "_WHERE" + a + " _SET_COUNT(" + (set_a.Count - 1) + ") OVER"; return(false); }
					if(1==a) { where_and_s="WHERE";}
					if(string.Empty == ((data_l)set_a[a]).where_s.Trim()) {
						s3_s=string.Empty;
					}
					else {
						// For _WHERE1 with A=1 and _WHERE2 with B=2, the output is WHERE(A=1) and
						// then AND  (B=2). An empty condition emits nothing and leaves the
						// connector unchanged.
						s3_s=" " + where_and_s + ((where_and_s == "AND") ? "  " : string.Empty) + "(" + ((data_l)set_a[a]).where_s.Trim() + ")";
						where_and_s="AND";
					}
					goto L9;
				}
			}
			//文字列"_LEFT"
			else if(true == w_s.StartsWith("_LEFT")) {
				if(true == z_n.equal_b(w_s,"_LEFT##","_LEFT$$")) { s3_s=" "; goto L9; }
				if(5<w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(5),'-')) {
					// The index must be within 1..data_a.Count-1.
					if(1 > a || data_a.Count <= a) { z_n.err_s = "_LEFT" + a + " _DATA_COUNT(" + (data_a.Count - 1) + ") OVER"; return(false); }
					int sw_main_i=0;
					int na_i=0;
					int ix_i=0;
					int haken_i=0;
					z_n.x_s=z_n.alias_s(ref sw_main_i,ref na_i,ref ix_i,ref haken_i,(data_l)data_a[a]);
					// Text is emitted only when z_n.alias_s reports ix_i, na_i and sw_main_i as
					// zero and haken_i as non-zero, and the item is a SECTION2 or LISTBOX2
					// dictionary entry. In every other case the value is empty.
					if(0 != ix_i || 0 == haken_i || 0 != na_i || 0 != sw_main_i) { s3_s=string.Empty; goto L9; }
					if(false == ((data_l)data_a[a]).dictionary_check_s.StartsWith("SECTION2") && false == ((data_l)data_a[a]).dictionary_check_s.StartsWith("LISTBOX2")) { s3_s=string.Empty; goto L9; }
					// The join text, with its ?_X? markers, goes through z_n.edit_b after z_n.x_s
					// has been set by z_n.alias_s above.
					s3_s="LEFT OUTER JOIN "+((data_l)data_a[a]).dictionary_table_s+" ?_X?"+Environment.NewLine+" ON  "+z_n.set_alias_s(((data_l)data_a[a]).name_s.Trim()) +"."+ z_n.dot_string_s(((data_l)data_a[a]).name_s)+"=?_X?."+((data_l)data_a[a]).dictionary_left_s;
					z_n.edit_b(ref s3_s,s3_s);
					goto L9;
				}
			}
			else if(1 < w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(1),'-')) {
				// _<n> gives the alias-qualified column name of data_a[n] for n in 1..Count-1.
				if(1>a || data_a.Count<=a) { z_n.err_s = "data count[" + a + "]"; return(false); }
				//name_sののとき
				s3_s=z_n.set_alias_column_name_s(((data_l)data_a[a]).name_s);
				goto L9;
			}
		}
		//128 数値/文字列以外はここ
		a=0;
		if(2 > w_s.Length) {
		}
		else {
			int sw_main_i=0;
			if(true == w_s.StartsWith("^")) {
				sw_main_i=1;
				// ^ABC becomes @ZZZZ_LINK_ABC_<real_test>_<job_permission_s>. ^AB_CD has its '_'
				// at index 3, so it becomes @ZZZZ_LINK_AB_<real_test>_CD.
				if(2 > (sw1_i=w_s.IndexOf('_')) || (sw1_i+1)==w_s.Length) {
					w_s="@ZZZZ_LINK_" + w_s.Substring(1) + "_" + z_n.real_test_s + '_' + job_permission_s;
				}
				else {
					w_s="@ZZZZ_LINK_" + w_s.Substring(1,sw1_i-1) + "_" + z_n.real_test_s + '_' + w_s.Substring(sw1_i+1);
				}
			}
			if(true == w_s.StartsWith("@")) {
				// @ names are rejected when program_c is F; otherwise they are looked up in
				// z_n.fix_a.
				if('F' == z_n.program_c)    { z_n.err_s = "FILE JOB Data name \"" + s_si + "\" is not right(@...)"; return(false); }
				if(true == find_name_b(ref a,ref n1_l,w_s.Substring(1),z_n.fix_a)) {
					// A name that came from ^ returns I_, the system name, _ and the value found,
					// instead of copying the item.
					if(1 == sw_main_i) {
						s3_s="I_" + z_n.system_s + "_" + n1_l.data_s;
						goto L9;
					}
					goto L7;
				}
				else {
					// With CONTROL_IX[C_ERROR] non-zero, a missing @ name gives an empty value
					// instead of an error.
					if(0 != CONTROL_IX[C_ERROR]) {
						s3_s=string.Empty;
						goto L9;
					}
					goto L5;
				}
			}
			else if(true == w_s.StartsWith("&")) {
				// &.COL with table alias T is looked up as &T.COL in table_a.
				if(true == find_name_b(ref a,ref n1_l,("&."==w_s.Substring(0,2))?"&"+table_alias_s+w_s.Substring(1):w_s,table_a)) { goto L7; }
				else { goto L5; }
			}
			else if(true == w_s.StartsWith("$")) {
				if('T' == z_n.program_c)     { z_n.err_s = "TIME Data name \"" + s_si + "\" is not right($...)"; return(false); }
				// An old value is tried first, and w_dummy_n receives its item so that n1_l is not
				// replaced.
				if(true == old_data_b(ref w_dummy_n,ref s3_s,ref type_cr,w_s.Substring(1))) { goto L9; }
				if(true == w_s.Equals("$_SQL_COUNT") || true == w_s.Equals("$_SQL_COLUMN") || true == w_s.StartsWith("$_SQL_VALUE_")) {
					s3_s=string.Empty;
					// Walks back from the second-to-last program entry and skips NOT entries. The
					// first remaining entry answers. If none remain, the value is empty.
					for(int sw2_i=z_n.program_list_n.a.Count-2;0<=sw2_i;sw2_i--) {
						if("NOT" == ((program_l)z_n.program_list_n.a[sw2_i]).program_s) { continue; }
						if(true == w_s.StartsWith("$_SQL_VALUE_")) {
							if(12<w_s.Length && true == z_n.to_int_b(ref a,w_s.Substring(12),'-')) {
								if(1 > a) { goto L5; }
							}
							else { goto L5; }
							s3_s=(((program_l)z_n.program_list_n.a[sw2_i]).sql0_a.Count<a) ? string.Empty : (string)((program_l)z_n.program_list_n.a[sw2_i]).sql0_a[--a];
							// Uses the same row and column arithmetic as _SQL_VALUE_, against that
							// program's results.
							a = 1 + a % ((program_l)z_n.program_list_n.a[sw2_i]).sql_column_cnt_ix[0];
							//table_name\column_nameのとき
							if(((program_l)z_n.program_list_n.a[sw2_i]).data_a.Count > a) { type_cr=((data_l)((program_l)z_n.program_list_n.a[sw2_i]).data_a[a]).type1_s[0]; }
							goto L9;
						}
						else if(true == w_s.Equals("$_SQL_COUNT")) {
							s3_s=string.Empty + ((program_l)z_n.program_list_n.a[sw2_i]).sql_record_cnt_ix[0];
							goto L8;
						}
						else if(true == w_s.Equals("$_SQL_COLUMN")) {
							s3_s=string.Empty + ((program_l)z_n.program_list_n.a[sw2_i]).sql_column_cnt_ix[0];
							goto L8;
						}
					}
					goto L9;
				}
				else { goto L5; }
			}
			else if(true == w_s.StartsWith("#")) {
				if('T' == z_n.program_c && 0 == z_n.sw_cgi)  { z_n.err_s = "TIME Data name \"" + s_si + "\" is not right(#...)"; return(false); }
				if(true == find_name_b(ref a,ref n1_l,w_s.Substring(1),z_n.common_a)) { goto L7; }
				//エラー,空白,続行
				if(1 == sw_ii)     { z_n.err_s = "\"" + "#" + s_si + "\" is not found"; return(false); }
				s3_s=string.Empty;
				goto L9;
			}
			else if(true == w_s.StartsWith("!")) {
				if('T' == z_n.program_c)    { z_n.err_s = "TIME Data name \"" + s_si + "\" is not right(!...)"; return(false); }
				if(true == now_kind_s.StartsWith("STOP")) { z_n.err_s = "STOP" + " Data name \"" + s_si + "\" is not right(!...)"; return(false); }
				// get_keep fills z_n.sql_n.sql_a. A value is taken only when it holds exactly two
				// entries and the second is empty.
				get_keep(w_s.Substring(1));
				if(2 == z_n.sql_n.sql_a.Count && string.Empty == (string)z_n.sql_n.sql_a[1]) { s3_s=(string)z_n.sql_n.sql_a[0]; goto L9; }
				s3_s=string.Empty;
				goto L9;
			}
		}
		//124 自分
		if(true == set_data_b(ref n1_l,ref s3_s,ref type_cr,w_s,data_a)) {	goto L10; }
		//125 全体
		if(true == set_data_b(ref n1_l,ref s3_s,ref type_cr,w_s,set_a)) {	goto L10; }
		//127 管理
		if(true == set_data_b(ref n1_l,ref s3_s,ref type_cr,w_s,work_a)) {	goto L10; }
		//画面項目が見つからなかった
		L5:
		z_n.err_s = "Data name \"" + s_si + "\" is not found";
		// Reached when no form or lookup matched. The message quotes the original input s_si, not
		// the uppercased name.
		return(false);
		//名前の後ろの識別名が見つからなかった
		L6:
		z_n.err_s = "Property name \"" + s4_s + "\" is not found";
		// An @ suffix that is unknown, or that needs an item when n1_l is null.
		return(false);
		//画面項目(101～118,107)
		L7:
		s3_s=n1_l.data_s;
		// Copies the item's value. The type is the first character of type1_s, or blank when
		// type1_s is empty.
		type_cr=(1<=n1_l.type1_s.Length)?n1_l.type1_s[0]:' ';
		goto L10;
		//計算結果(写し)
		L8:
		type_cr='+';
		L9:
		n1_l=null;

		// The slice, when given, is applied with x, y and ah before any property.
		L10:
		if(-1==x) { s_sr=s3_s; } else { s_sr=z_n.set_unicode_s(s3_s,x,y,ah); }
		//文字の取出
		if(string.Empty != s4_s) {
			// These three properties measure the sliced result, need no item and return at once
			// with type '+'.
			if("@COUNT" == s4_s) { s_sr=(z_n.unicode_length(s_sr)).ToString();	type_cr = '+'; return(true); }
			if("@FORM_LENGTH" == s4_s) { s_sr=(z_n.form_length(s_sr)).ToString();	type_cr = '+'; return(true); }
			if("@LENGTH" == s4_s) {	s_sr=s_sr.Length.ToString(); type_cr = '+'; return(true); }
			// The remaining properties read the item directly, so names that ended at L9 fail
			// here.
			if(null == n1_l) { goto L6; }
			switch(s4_s) {
				case "@ARG":		s_sr=z_n.arg_set_s(n1_l.data_s);				type_cr=' ';					break;
				// An empty value gives 1; otherwise the result is z_n.kind_code of its first
				// character.
				case "@CODE":		s_sr=(string.Empty == n1_l.data_s) ? "1" : string.Empty + z_n.kind_code(n1_l.data_s[0]);	type_cr='+';	break;
				case "@CODE39":		s_sr=z_n.code39_s(n1_l.data_s);					type_cr=' ';					break;
				case "@DATE_GOOD":	s_sr=z_n.date_good_s(n1_l.data_s,0);				type_cr=' ';					break;
				case "@DATETIME":	s_sr=z_n.datetime_edit_s(n1_l.data_s,2);			type_cr=' ';					break;
				case "@DATETIME_GOOD":	s_sr=z_n.datetime_good_s(n1_l.data_s);			type_cr=' ';					break;
				case "@DIGIT11":	s_sr=z_n.digit11_s(n1_l.data_s);				type_cr=' ';					break;
				case "@EDIT_ERROR":	z_n.edit_b(ref s_sr,n1_l.data_s);				type_cr=' ';					break;
				case "@FULL_SIZE":	s_sr=z_n.full_size_s(n1_l.data_s);				type_cr=' ';					break;
				case "@JAN":		s_sr=z_n.jan_s(n1_l.data_s);					type_cr=' ';					break;
				case "@LENGTH0":	s_sr=n1_l.length0.ToString();					type_cr='+';					break;
				case "@LENGTH1":	s_sr=n1_l.length1.ToString();					type_cr='+';					break;
				case "@LENGTH2":	s_sr=n1_l.length2.ToString();					type_cr='+';					break;
				// @LOWER and @UPPER change the sliced result, unlike the properties that read
				// n1_l.data_s.
				case "@LOWER":		s_sr=s_sr.ToLower();								type_cr=' ';					break;
				case "@MARK1":		s_sr=n1_l.mark1_c.ToString();					type_cr=' ';					break;
				case "@MARK2":		s_sr=n1_l.mark2_c.ToString();					type_cr=' ';					break;
				case "@MARK3":		s_sr=n1_l.mark3_s;					type_cr=' ';					break;
				case "@MARK4":		s_sr=n1_l.mark4_s;					type_cr=' ';					break;
				case "@NEXT":		s_sr=z_n.next_s(n1_l.data_s);					type_cr=' ';					break;
				// Returns the saved earlier value together with the item's own type.
				case "@OLD":		s_sr=n1_l.data_save_s;							type_cr=(1<=n1_l.type1_s.Length)?n1_l.type1_s[0]:' ';					break;
				case "@SELECT":		s_sr=n1_l.select_s;								type_cr=' ';					break;
				// Characters below a space become spaces; type_cr keeps the value set earlier.
				case "@SPACE":		s_sr=string.Empty; for(a=0;a<n1_l.data_s.Length;a++) { s_sr+=(' '<=n1_l.data_s[a] ? n1_l.data_s[a]:' '); } break;
				case "@TRIM":		s_sr=n1_l.data_s.Trim();						type_cr=' ';					break;
				case "@TITLE":		s_sr=n1_l.title_s;								type_cr=' ';					break;
				case "@TYPE1":		s_sr=n1_l.type1_s.ToString();					type_cr=' ';					break;
				case "@TYPE2":		s_sr=n1_l.type2_c.ToString();					type_cr=' ';					break;
				case "@UPPER":		s_sr=s_sr.ToUpper();							type_cr=' ';					break;
				case "@WHERE":		s_sr=n1_l.where_s;								type_cr=' ';					break;
				// Any other property name is reported through L6.
				default:			goto L6;
			}
		}
		return(true);
	}
}
