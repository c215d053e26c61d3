/*
 * Resolves one reference string from a script into its text value (s_sr) and a one-character type
 * code (type_cr), returning false with a message in z_n.err_s when the reference cannot be
 * resolved. Input is tried in this order: an empty string, a quoted literal, an optional
 * "[from;length]" slice after the name, a number or short "0X" hex literal, an "@PROPERTY" suffix,
 * underscore keywords, the prefixes ^, @, &, $, # and !, and finally a name search through data_a,
 * set_a and work_a. Every resolving branch jumps to a shared tail: L16 copies a found item, L17
 * marks the result numeric, L18 drops the item and L19 applies the slice and the property. The
 * instance fields where_and_s, order_by_s and group_by_s change on each call, so keywords that
 * build WHERE, ORDER BY and GROUP BY lists depend on the order in which they are resolved.
 */
using System;

public partial class
program_l
{
// set_data_b

public
bool set_data_b(
 ref string s_sr
,ref char   type_cr
,string s_si
,int sw_ii
)
{
	// A from_ix of -1 means that no slice was given and a length_ix of -1 means that no length was
	// given. unicode_sw stays 1 unless the slice has a doubled ';'.
	int
	ix,
	from_ix   = -1,
	length_ix = -1,
	unicode_sw = 1;

	string
	word_s = "",
	value_s = "",
	property_s = "",
	key_s;

	char
	delimiter_c = ' ';

	// Both outputs are reset before the first return, so a caller never sees values left over from
	// an earlier call.
	type_cr = ' ';

	s_sr = "";

	// data_n starts as a fresh, non-null item. L18 sets it to null, which is how the property step
	// later knows whether the result came from a data item.
	data_l
	data_n = new data_l();

	int
	column_ix = 0;

	// These four strings are used only by the underscore '&' comparison form further down.
	string
	value_mode_s = "",
	like_mode_s = "",
	operator_s = "",
	operator2_s = "";

	// An empty reference is not an error: it yields an empty value with type ' '.
	if ("" == s_si) {
		s_sr = "";
		return true;
	}

	// A value wrapped in single quotes is a literal. The outer quotes are removed and each doubled
	// quote is collapsed, so 'it''s' becomes it's. The length test keeps a lone quote character
	// out of this branch.
	if (
		1 < s_si.Length &&
		'\'' == s_si[0] &&
		'\'' == s_si[s_si.Length - 1]
	) {
		s_sr =
		s_si.Substring(1, s_si.Length - 2).Replace("''", "'");
		return true;
	}

	// Without a slice the key is the whole input, trimmed and in upper case. The slice branch
	// below replaces it with only the part before '['.
	key_s = s_si.ToUpper().Trim();

	// Only a '[' after position 0 starts a slice. For NAME[3;2] the key becomes NAME and ix points
	// just past the '['.
	if (0 < (ix = s_si.IndexOf('['))) {
		key_s = s_si.Substring(0, ix).Trim().ToUpper();
		ix++;

		// With only blanks before the '[', the bracket is not treated as a slice. The whole input
		// becomes the key and parsing continues with the numeric tests.
		if ("" == key_s) {
			key_s = s_si.ToUpper().Trim();
			ix = 0;
		}
		else {
			// word_b is given ';' and ']' as stopping characters. The start expression goes into
			// word_s and the character that ended it goes into delimiter_c.
			if (!z_n.word_b(ref word_s, ref ix, ref delimiter_c, s_si, ";]", 1)) return false;

			if (';' == delimiter_c) {
				for (;;) {
					// Only characters with codes below a space are skipped here, so a second ';'
					// that follows directly or after control characters is still detected.
					if (s_si.Length > ix && ' ' > s_si[ix]) ix++;
					else {
						break;
					}
				}

				// A doubled separator, as in NAME[3;;2], clears unicode_sw. That flag is later
				// passed to set_unicode_s.
				if (s_si.Length > ix && ';' == s_si[ix]) {
					unicode_sw = 0;
					ix++;
				}
			}

			// The start is evaluated by compute_b, so it can be an expression and not just a digit
			// string. A start of zero is rejected.
			if (!compute_b(ref from_ix, word_s)) return false;

			if (0 == from_ix) {
				z_n.err_s = "\"(" + word_s + ")=0\" is not right(Zero)";
				return false;
			}

			// A length is read only when the start ended at ';'. With NAME[3] length_ix stays -1.
			if (';' == delimiter_c) {
				if (!z_n.word_b(ref word_s, ref ix, ref delimiter_c, s_si, "]", 1)) return false;
				if (!compute_b(ref length_ix, word_s)) return false;
			}
			// A sliced reference is always a name, so the number and hex tests are skipped.
			goto L5;
		}
	}

	decimal
	decimal_v = 0;

	double
	double_v = 0;

	int
	hex_i = 0;

	// A numeric literal is returned unchanged with type '-'. It jumps straight to L22, so no slice
	// or property is applied to it.
	if (z_n.to_decimal_b(ref decimal_v, s_si, '-', 0)) {
		s_sr = s_si;
		type_cr = '-';
		goto L22;
	}

	if (z_n.to_double_b(ref double_v, s_si, 0)) {
		s_sr = s_si;
		type_cr = '-';
		goto L22;
	}

	value_s = s_si.ToUpper();

	// "0X" followed by one to four characters is read as a character code. For 0x41 the loop gives
	// 4*16+1 = 65, and the result is the single character with that code. Any character that is
	// not a hex digit sends the key on to the name handling at L5.
	if (
		value_s.StartsWith("0X") &&
		3 <= value_s.Length &&
		6 >= value_s.Length
	) {
		ix = 2;

		while (value_s.Length > ix) {

			if (-1 == z_n.hex(value_s[ix])) goto L5;
			hex_i = hex_i * 16 + z_n.hex(value_s[ix]);
			ix++;
		}
		s_sr = Convert.ToString((char)hex_i);
		goto L22;
	}
// A property suffix is split off at the first '@' after position 0, so a leading '@' stays part of
// the key. NAME@LENGTH gives the key NAME and the property @LENGTH.
L5:
	if (
		2 < key_s.Length &&
		-1 != (ix = key_s.IndexOf('@', 1))
	) {
		property_s = key_s.Substring(ix).ToUpper();
		key_s = key_s.Substring(0, ix).ToUpper();
	}

	// Each case ends at L17, which sets the type to '+', or at L18, which keeps the current type.
	// The type is still ' ' unless the case set it, as _COUNTER does.
	if (key_s.StartsWith("_")) {
		switch (key_s) {
		case "_":
			value_s = " ";
			goto L18;

		case "_A":
			value_s = "@";
			goto L18;

		case "_ARG":
			value_s = arg_s;
			goto L18;

		case "_C":
			value_s = z_n.db_n.c_s;
			goto L18;

		case "_CL":
		case "_CR":
			value_s = "";
			goto L18;

		case "_CGI_INFO":
			value_s = z_n.cgi_info_s;
			goto L18;

		case "_CGI_INFO_BEGIN":
			value_s = z_n.cgi_info_begin_s;
			goto L18;

		case "_CGI_INFO_JOB":
			value_s = z_n.cgi_info_job_s;
			goto L18;

		case "_CGI_INFO_END":
			value_s = z_n.cgi_info_end_s;
			goto L18;

		case "_CHECK1_TYPE":
			value_s = z_n.db_n.CHECK1_TYPE_S;
			goto L18;

		case "_CHECK2_TYPE1":
			value_s =
			  z_n.CHECK2_TYPE1_CHAR_S   + ","
			+ z_n.CHECK2_TYPE1_NCHAR_S  + ","
			+ z_n.CHECK2_TYPE1_DECIMAL_S+ ","
			+ z_n.CHECK2_TYPE1_DATETIME_S+ ","
			+ z_n.CHECK2_TYPE1_FLOAT_S;
			goto L18;

		case "_CHECK2_TYPE1_CHAR":
			value_s = z_n.CHECK2_TYPE1_CHAR_S;
			goto L18;

		case "_CHECK2_TYPE1_NCHAR":
			value_s = z_n.CHECK2_TYPE1_NCHAR_S;
			goto L18;

		case "_CHECK2_TYPE1_DECIMAL":
			value_s = z_n.CHECK2_TYPE1_DECIMAL_S;
			goto L18;

		case "_CHECK2_TYPE1_FLOAT":
			value_s = z_n.CHECK2_TYPE1_FLOAT_S;
			goto L18;

		case "_CHECK2_TYPE1_DATETIME":
			value_s = z_n.CHECK2_TYPE1_DATETIME_S;
			goto L18;

		case "_CHECK2_TYPE1_INT":
			value_s = z_n.CHECK2_TYPE1_INT_S;
			goto L18;

		case "_CHECK2_TYPE2_CHAR":
			value_s = z_n.CHECK2_TYPE2_CHAR_S;
			goto L18;

		case "_CHECK2_TYPE2_NCHAR":
			value_s = z_n.CHECK2_TYPE2_NCHAR_S;
			goto L18;

		case "_CHECK2_TYPE2_DECIMAL":
			value_s = z_n.CHECK2_TYPE2_DECIMAL_S;
			goto L18;

		case "_CODE":
			value_s = code_s;
			goto L18;

		case "_CODE39":
			value_s = code39_s;
			goto L18;

		case "_COMPUTER":
			value_s = System.Environment.MachineName.ToUpper().Replace('-', '_');
			goto L18;

		case "_COMPUTER_NAME":
			value_s = System.Environment.MachineName.ToUpper();
			goto L18;

		case "_COUNTER":
			// _COUNTER reads the first entry of z_n.common_a and also takes the first character of
			// its type1_s as the result type.
			value_s = ((data_l)z_n.common_a[0]).data_s;
			type_cr = ((data_l)z_n.common_a[0]).type1_s[0];
			goto L18;

		case "_D":
			value_s = z_n.db_n.d_s;
			goto L18;

		case "_DATA":
			// _DATA passes the current item to L16, so it carries that item's type, and properties
			// that need an item work on it.
			if (!now_kind_b()) goto L14;
			data_n = now_n;
			goto L16;

		case "_DATA_COUNT":
			// Slot 0 of data_a is not counted. _START reads that slot, and the numbered keywords
			// below accept only indexes from 1 up.
			value_s = "" + (data_a.Count - 1);
			goto L17;

		case "_DATA_ALL":
			value_s = data_name_all_s;
			goto L18;

		case "_DATE":
			value_s = date_s;
			goto L18;

		case "_DATE_GOOD":
			value_s = date_good_s;
			goto L18;

		case "_DATETIME":
			value_s = datetime_s;
			goto L18;

		case "_DATETIME_GOOD":
			value_s = datetime_good_s;
			goto L18;

		case "_DIGIT11":
			value_s = digit11_s;
			goto L18;

		case "_DB":
			value_s = z_n.db_s;
			goto L18;

		case "_DB_ERROR":
			value_s = z_n.db_error_s;
			goto L18;

		case "_DB_I_ERROR":
			value_s = z_n.db_i_error_s;
			goto L18;

		case "_DB_SOFT":
			value_s = z_n.db_soft_s;
			goto L18;

		case "_DRIVES":
			// The first character of each logical drive name is concatenated into one string.
			value_s = "";

			foreach (string
			drive_s
			in
			System.Environment.GetLogicalDrives()

			) value_s += drive_s[0];
			goto L18;

		case "_E":
			value_s = z_n.db_n.e_s;
			goto L18;

		case "_EC":
			value_s = z_n.db_n.ec_s;
			goto L18;

		case "_EDIT":
			value_s = edit_s;
			goto L18;

		case "_EDIT_ERROR":
			value_s = edit_error_s;
			goto L18;

		case "_ENVIRONMENT":
			value_s = environment_s;
			goto L18;

		case "_ERROR":
			value_s = z_n.err_s;
			goto L18;

		case "_EXE_NAME":
			value_s = z_n.exe_name_s;
			goto L18;

		case "_EXE_OPTION":
			value_s = z_n.exe_option_s;
			goto L18;

		case "_EXE_PARAM":
			value_s = z_n.exe_param_s;
			goto L18;

		case "_EXE_PATH":
			value_s = z_n.exe_path_s;
			goto L18;

		case "_FIND_CHAR":
			value_s = find_char_s;
			goto L17;

		case "_FIND_CHAR_NOT":
			value_s = find_char_not_s;
			goto L17;

		case "_FIND_CHAR_LAST":
			value_s = find_char_last_s;
			goto L17;

		case "_FIND_CHAR_LAST_NOT":
			value_s = find_char_last_not_s;
			goto L17;

		case "_FIND_STRING":
			value_s = find_string_s;
			goto L17;

		case "_FIND_STRING_NOT":
			value_s = find_string_not_s;
			goto L17;

		case "_FIND_STRING_LAST":
			value_s = find_string_last_s;
			goto L17;

		case "_FIND_STRING_LAST_NOT":
			value_s = find_string_last_not_s;
			goto L17;

		case "_FROM":
			value_s = ",";
			goto L17;

		case "_FOR":
			value_s = ",";
			goto L17;

		case "_SETUP":
			value_s = z_n.setup_s;
			goto L18;

		case "_SPACE":
			value_s = space_s;
			goto L18;

		case "_SQL_FILE":
			value_s = z_n.job_s + z_n.hh_s + z_n.mm_s;
			goto L18;

		case "_SQL_FILE_COUNT":
			value_s = "" + file_record_cnt;
			goto L17;

		case "_SQL_FILE_COLUMN":
			value_s = "" + file_column_cnt;
			goto L17;

		case "_FONT":
			value_s = z_n.font_org_s ?? "";
			goto L18;

		case "_FONT_SIZE":
			value_s = "" + z_n.font_org_i;
			goto L17;

		case "_FRAMEWORK":
			value_s = z_n.FRAMEWORK_S;
			goto L18;

		case "_FROM_WORK":
			value_s = "";
			goto L17;

		case "_FROM_COUNT":
			value_s = "" + join_a.Count;
			goto L17;

		case "_FROM_DUAL":
			value_s = z_n.db_n.from_dual_s;
			goto L18;

		case "_FULL_SIZE":
			value_s = full_size_s;
			goto L18;

		case "_GROUP_COUNT":
			// _GROUP_COUNT, _SELECT_COUNT and _LEFT_COUNT all give the same count as _DATA_COUNT.
			goto case "_DATA_COUNT";

		case "_HAVING":
			value_s = having_s;
			goto L18;

		case "_HHMM":
			value_s = z_n.hh_s + z_n.mm_s;
			goto L18;

		case "_INP_OUT":
			value_s = z_n.inp_out_s;
			goto L18;

		case "_INPUT":
			value_s = "" + z_n.input_c;
			goto L18;

		case "_INSTANCE":
			value_s = z_n.instance_s;
			goto L18;

		case "_I":
			value_s = z_n.os_drive_s + z_n.DIR_S + "I" + z_n.DIR_S
			+ "BIN" + z_n.DIR_S;
			goto L18;

		case "_IV":
			value_s = z_n.iv_s;
			goto L18;

		case "_JAN":
			value_s = jan_s;
			goto L18;

		case "_JOB":
			value_s = z_n.job_s;
			goto L18;

		case "_JOB_NAME":
			value_s = z_n.job_name_s;
			goto L18;

		case "_JOB_PERMISSION":
			value_s = job_permission_s;
			goto L18;

		case "_SELECT_COUNT":
			goto case "_DATA_COUNT";

		case "_SQL_PERMISSION":
			value_s = sql_permission_s;
			goto L18;

		case "_L":
			value_s = "{";
			goto L18;

		case "_LANG":
			value_s = z_n.lang_s;
			goto L18;

		case "_LANG_SYSTEM":
			value_s = z_n.lang_system_s;
			goto L18;

		case "_LIST_BOX_COMMENT":
			value_s = z_n.listbox_n.comment_s;
			goto L18;

		case "_LEFT_COUNT":
			goto case "_DATA_COUNT";

		case "_LOCK1":
			value_s = z_n.db_n.lock1_s;
			goto L18;

		case "_LOCK2":
			value_s = z_n.db_n.lock2_s;
			goto L18;

		case "_LOGIN_ID":
			value_s = login_id_s;
			goto L18;

		case "_LOGIN_ID_ADMIN":
			value_s = z_n.db_n.admin_s;
			goto L18;

		case "_LOWER":
			value_s = lower_s;
			goto L18;

		case "_M":
			value_s = mwpx_s(
			"_M_" ,
			z_n.real_test_s,
			""    ,
			job_permission_s);
			goto L18;

		case "_MX":
			value_s = mwpx_s(
			"_MX" ,
			z_n.real_test_s,
			""    ,
			job_permission_s);
			goto L18;

		case "_MENU_KIND":
			value_s = z_n.menu_kind_s;
			goto L18;

		case "_MENU_PERMISSION":
			value_s = z_n.menu_permission_s;
			goto L18;

		case "_MENU_SECURITY":
			value_s = z_n.menu_security_s;
			goto L18;

		case "_N":
			value_s = z_n.db_n.n_s;
			goto L18;

		case "_NAME":
			if (now_kind_b()) {
				value_s = now_n.name_s;
				goto L18;
			}
			// When there is no current item, _NAME leaves the switch and continues through the
			// prefix tests and the general name search below.
			break;

		case "_NEXT":
			value_s = next_s;
			goto L18;

		case "_NEW_LINE":
			value_s = System.Environment.NewLine;
			goto L18;

		case "_NOW_DATE":
			value_s = z_n.db_n.now_date_s;
			goto L18;

		case "_NOW0":
			value_s = z_n.db_n.now0_s;
			goto L18;

		case "_NOW8":
			value_s = z_n.db_n.now8_s;
			goto L18;

		case "_NOW17":
			value_s = z_n.db_n.now17_s;
			goto L18;

		case "_O":
			value_s = o_o_s;
			goto L18;

		case "_ORDER_COUNT":
			// An order_count of 0 falls back to the data count. For example, with four entries in
			// data_a the result is 3.
			value_s = "" + (0 == order_count ? data_a.Count - 1 : order_count);
			goto L17;

		case "_OS":
			value_s = z_n.OS_S;
			goto L18;

		case "_OS_DRIVE":
			value_s = z_n.os_drive_s;
			goto L18;

		case "_OS_VERSION":
			value_s = z_n.os_ver_s;
			goto L18;

		case "_P":
			value_s = z_n.DIR_S;
			goto L18;

		case "_PASS_DAY":
			// The result is the two characters at zero-based positions 6 and 7 of pass_date_s. An
			// empty pass_date_s gives an empty result.
			value_s = "" == z_n.pass_date_s? "": z_n.pass_date_s.Substring(6, 2);
			goto L18;

		case "_PASSWORD":
			value_s = z_n.password_s;
			goto L18;

		case "_PASSWORD64_CHECK":
			value_s = z_n.password64_check_s;
			goto L18;

		case "_PASSWORD_LINK":
			value_s = z_n.password_s;
			goto L18;

		case "_PAGE_SW":
			value_s = z_n.page_sw_s;
			goto L18;

		case "_PATH":
			value_s = z_n.path_s;
			goto L18;

		case "_PERMISSION":
			// These person keywords fail with "NOT READY" until sw_security_b is set.
			if (!sw_security_b) {
				z_n.err_s = "NOT READY(" + key_s + ")";
				return false;
			}

			value_s = z_n.person_permission_s;
			goto L18;

		case "_PERSON":
			if (!sw_security_b) {
				z_n.err_s = "NOT READY(" + key_s + ")";
				return false;
			}

			value_s = z_n.person_s;
			goto L18;

		case "_SECURITY":
			if (!sw_security_b) {
				z_n.err_s = "NOT READY(" + key_s + ")";
				return false;
			}

			value_s = z_n.person_security_s;
			goto L18;

		case "_PERSON_NAME":
			if (!sw_security_b) {
				z_n.err_s = "NOT READY(" + key_s + ")";
				return false;
			}

			value_s = z_n.person_name_s;
			goto L18;

		case "_PROGRAM_COUNT":
			value_s = "" + sql_record_cnt_ix[3];
			goto L17;

		case "_PROGRAM_DATA":
			value_s = program_name_data_s;
			goto L18;

		case "_PROGRAM_KEY":
			value_s = program_name_key_s;
			goto L18;

		case "_PROGRAM_NO":
			value_s = "" + z_n.program_list_n.a.Count;
			goto L17;

		case "_Q":
			value_s = "?";
			goto L18;

		case "_R":
			value_s = "}";
			goto L18;

		case "_READ1_DATA":
			value_s = read1_n.data_s;
			goto L18;

		case "_READ2_DATA":
			value_s = read2_n.data_s;
			goto L18;

		case "_REAL_TEST":
			value_s = z_n.real_test_s;
			goto L18;

		case "_RECEIVE_LANG":
			value_s = z_n.receive_lang_s;
			goto L18;

		case "_RECEIVE_SYSTEM":
			value_s = z_n.receive_system_s;
			goto L18;

		case "_RECEIVE_JOB":
			value_s = z_n.receive_job_s;
			goto L18;

		case "_RECEIVE_PERSON":
			value_s = z_n.receive_person_s;
			goto L18;

		case "_RECEIVE_COMPUTER_NAME":
			value_s = z_n.receive_computer_name_s;
			goto L18;

		case "_RECEIVE":
			value_s = z_n.receive_s;
			goto L18;

		case "_RECEIVE_SW":
			value_s = z_n.receive_sw_s;
			goto L18;

		case "_REGISTRY":
			value_s = z_n.registry_s;
			goto L18;

		case "_REPEAT":
			value_s = z_n.db_n.repeat_s;
			goto L18;

		case "_S":
			value_s = "#";
			goto L18;

		case "_PERSON_ADMIN":
			if (!sw_security_b) {
				z_n.err_s = "NOT READY(" + key_s + ")";
				return false;
			}

			// && binds tighter than ||. The security text is returned if both equal_b tests pass,
			// or if the security is exactly GUEST; in every other case the result is empty.
			value_s =
			z_n.equal_b(z_n.person_security_s, "PERSON", "ADMIN") &&
			z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s) ||
			"GUEST" == z_n.person_security_s
			? z_n.person_security_s : "";
			goto L17;

		case "_SERVER":
			value_s = z_n.server_name_s.Replace('-', '_');
			goto L18;

		case "_SERVER_NAME":
			value_s = z_n.server_name_s;
			goto L18;

		case "_SET":
			value_s = z_n.set_s;
			goto L18;

		case "_SET_COUNT":
			value_s = "" + (set_a.Count - 1);
			goto L17;

		case "_SET1":
			value_s = z_n.db_n.set1_s ?? "";
			goto L18;

		case "_SET2":
			value_s = z_n.db_n.set2_s ?? "";
			goto L18;

		case "_SPLIT_COUNT":
			value_s = "" + z_n.split_count;
			goto L17;

		case "_SQL_1_UPDATE":
			value_s = "" + z_n.db_record_cnt;
			goto L17;

		case "_SQL_COUNT":
			value_s = "" + sql_record_cnt_ix[0];
			goto L17;

		case "_SQL_COUNT_123":
			value_s = "" + z_n.sql_count_123;
			goto L17;

		case "_SQL_COLUMN":
			value_s = "" + sql_column_cnt_ix[0];
			goto L17;

		case "_SQL_DATETIME":
			value_s = z_n.db_n.sql_datetime_s;
			goto L18;

		case "_SQL_LENGTH":
			value_s = z_n.db_n.sql_length_s;
			goto L17;

		case "_SQL_NCHAR":
			value_s = z_n.db_n.sql_nchar_s;
			goto L18;

		case "_SQL_NULL":
			value_s = z_n.db_n.sql_null_s;
			goto L18;

		case "_SQL_NVARCHAR":
			value_s = z_n.db_n.sql_nvarchar_s;
			goto L18;

		case "_SQL_REPEAT_COUNT":
			value_s = "" + sql_record_cnt_ix[5];
			goto L17;

		case "_SQL_REPEAT_COLUMN":
			value_s = "" + sql_column_cnt_ix[5];
			goto L17;

		case "_SQL_SET_COUNT":
			value_s = "" + sql_record_cnt_ix[4];
			goto L17;

		case "_SQL_SET_COLUMN":
			value_s = "" + sql_column_cnt_ix[4];
			goto L17;

		case "_SQL_VARCHAR":
			value_s = z_n.db_n.sql_varchar_s;
			goto L18;

		case "_SQL1_COUNT":
			value_s = "" + sql_record_cnt_ix[1];
			goto L17;

		case "_SQL1_COLUMN":
			value_s = "" + sql_column_cnt_ix[1];
			goto L17;

		case "_SQL2_COUNT":
			value_s = "" + sql_record_cnt_ix[2];
			goto L17;

		case "_SQL2_COLUMN":
			value_s = "" + sql_column_cnt_ix[2];
		goto L17;

		case "_START":
			// _START is the only keyword here that reads slot 0 of data_a.
			value_s = ((data_l)data_a[0]).data_s;
			goto L18;

		case "_STRING_0_9":
			value_s = "0123456789";
			goto L18;

		case "_STRING_A_Z":
			value_s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			goto L18;

		case "_SUBSTR":
			value_s = z_n.db_n.substr_s;
			goto L18;

		case "_SYSTEM":
			value_s = z_n.system_s;
			goto L18;

		case "_TT":
			value_s = "~~";
			goto L18;

		case "_T":
			// An empty table alias or table name is reported as not found. Otherwise edit_b fills
			// value_s from it.
			if ("" == table_alias_s) goto L14;
			z_n.edit_b(ref value_s, table_alias_s);
			goto L18;

		case "_TABLE":
			if ("" == table_s) goto L14;
			z_n.edit_b(ref value_s, table_s);
			goto L18;

		case "_TIMEOUT_CONNECT":
			value_s = "" + z_n.timeout_connect;
			goto L17;

		case "_TIMEOUT_SQL":
			value_s = "" + z_n.timeout_sql;
			goto L17;

		case "_TODAY":
			value_s = z_n.sql_n.sql_date_s();
			goto L18;

		case "_TODAY_CLIENT":
			// The client-side date keywords cut the text from z_n.datetime_s: the first 8
			// characters for _TODAY_CLIENT and the first 17 for _TODAY_TIME_CLIENT.
			value_s = z_n.datetime_s(DateTime.Now, 0).Substring(0, 8);
			goto L18;

		case "_TODAY_TIME":
			value_s = z_n.sql_n.sql_time_s();
			goto L18;

		case "_TODAY_TIME_CLIENT":
			value_s = z_n.datetime_s(DateTime.Now, 0).Substring(0, 17);
			goto L18;

		case "_TRIM":
			value_s = z_n.trim_s;
			goto L18;

		case "_UPPER":
			value_s = upper_s;
			goto L18;

		case "_USER":
			value_s = System.Environment.UserName;
			goto L18;

		case "_USER_DOMAIN":
			value_s = System.Environment.UserDomainName;
			goto L18;

		case "_VERSION1":
			value_s = "" + version_l.VERSION1;
			goto L17;

		case "_VERSION2":
			value_s = "" + version_l.VERSION2;
			goto L17;

		case "_W":
			value_s = mwpx_s(
			"_W_",
			z_n.real_test_s,
			z_n.inp_out_s,
			job_permission_s);
			goto L18;

		case "_WX":
			value_s = mwpx_s(
			"_WX",
			z_n.real_test_s,
			z_n.inp_out_s,
			job_permission_s);
			goto L18;

		case "_WHERE_COUNT":
			goto case "_SET_COUNT";

		case "_WHERE_AND":
			// The current connector is returned and then set to AND, so repeated calls after a
			// reset give WHERE and then AND.
			value_s = where_and_s;
			where_and_s = "AND";
			goto L18;

		case "_WINDOW":
			value_s = z_n.window_s;
			goto L18;

		case "_WMI":
			value_s = wmi_s;
			goto L18;

		case "_WORK":
			value_s =
			job_permission_s + z_n.inp_out_s.Substring(0, 1) + "M" + z_n.computer_s + z_n.window_s;
			goto L18;

		case "_WORK_TABLE":
			value_s =
			mwpx_s(
			"_WP",
			z_n.real_test_s,
			z_n.inp_out_s,
			job_permission_s) + "M" + z_n.computer_s + z_n.window_s;
			goto L18;

		case "_X":
			value_s = z_n.x_s;
			goto L18;

		case "_YEN":
			value_s = "\\";
			goto L18;

		case "_Z_ALL_NAME":
			value_s = z_n.z_all_name_s("");
			goto L18;

		case "_Z_ALL_NAME_VALUE":
			value_s = z_n.z_all_name_s("'");
			goto L18;

		case "_Z_CREATE":
			value_s = z_n.z_create_s();
			goto L18;

		case "_Z_INSERT_NAME":
			value_s = z_n.z_insert_name_s();
			goto L18;

		case "_Z_INSERT_VALUE":
			value_s = z_n.z_insert_value_s();
			goto L18;

		case "_Z_UPDATE_ADD":
			value_s = z_n.z_update_s("ADD", "");
			goto L18;

		case "_Z_UPDATE_CANCEL":
			value_s = z_n.z_update_s("CANCEL", "");
			goto L18;

		case "_Z_UPDATE_CHANGE":
			value_s = z_n.z_update_s("CHANGE", "");
			goto L18;

		}

		// This is the comparison form _<mode>[R][C]<op>&<column>. For _VE&ABC, V selects value
		// mode, E gives '=', and ABC is looked up as data; the result is the aliased column ABC,
		// then '=', then the formatted value.
		ix = 1;

		if (0 < key_s.IndexOf('&')) {

			if (!(ix < key_s.Length)) goto L14;

			if (z_n.equal_b(key_s[ix], 'L', 'I', 'E')) {
				value_mode_s = "?";
				operator_s = " LIKE ";
				like_mode_s = "" + key_s[ix];
			}
			else

			if ('N' == key_s[ix]) column_ix = 1;
			else

			if ('V' == key_s[ix]) value_mode_s = "?";
			else
				goto L14;

			if (!(++ix < key_s.Length)) goto L14;

			// R also keeps only the text after the last dot, but it is rejected after N because
			// column_ix is already set.
			if ('R' == key_s[ix]) {

				if (0 == column_ix) {
					column_ix = 1;
					ix++;
				}
				else
					goto L14;
			}

			// C drops the left-hand column, so the result starts with the operator.
			if ('C' == key_s[ix]) {
				column_ix = -9;
				ix++;
			}

			if (ix > key_s.Length) goto L14;

			// Operator letters are read only when LIKE was not chosen. E gives "=", G gives ">",
			// GE gives ">=", L gives "<", LE gives "<=" and LG gives "<>".
			if ("" == operator_s)
			if ('E' == key_s[ix]) {
				operator_s = "=";
				ix++;
			}
			else
			if ('G' == key_s[ix]) {
				operator_s = ">";

				if (++ix < key_s.Length)
				if ('E' == key_s[ix]) {
					operator2_s = "=";
					ix++;
				}
			}
			else
			if ('L' == key_s[ix]) {
				operator_s = "<";

				if (++ix < key_s.Length)
				if ('E' == key_s[ix]) {
					operator2_s = "=";
					ix++;
				}
				else
				if ('G' == key_s[ix]) {
					operator2_s = ">";
					ix++;
				}
			}

			// The operator must be followed by '&'. The earlier IndexOf test only showed that some
			// '&' appears after position 0.
			if (!(ix < key_s.Length)) goto L14;
			if (!('&' == key_s[ix])) goto L14;
			ix++;


			string
			column_s = key_s.Substring(ix),
			column_value_s = key_s.Substring(ix);

			// With "T.COL" the last dot is at 1, and the Substring(++column_ix) below starts at 2,
			// giving COL. Without a dot the value is -1, so the whole text is used.
			if (1 == column_ix) column_ix = column_s.LastIndexOf('.');

			if ("?" == value_mode_s) {

				// A column beginning with '$' is first looked up with old_data_b, using the name
				// without the '$'.
				if (column_s.StartsWith("$")) {

					if (
					old_data_b(ref data_n, ref column_value_s, ref type_cr, column_s.Substring(1))) goto L10;
				}

				// The three lists are searched in the order data_a, set_a, work_a, and the first
				// match is used.
				if (
					set_data_b(ref data_n, ref column_value_s, ref type_cr, column_s, data_a)
				) goto L10;

				if (
					set_data_b(ref data_n, ref column_value_s, ref type_cr, column_s, set_a)
				) goto L10;

				if (
					set_data_b(ref data_n, ref column_value_s, ref type_cr, column_s, work_a)
				) goto L10;

				goto L14;
			}

			// Outside value mode the right-hand side is another column, so it gets the same alias
			// treatment as the left side.
			column_value_s = z_n.set_alias_column_name_s(column_value_s);
			goto L11;

		L10:

			column_value_s = z_n.sql_data_s(data_n, like_mode_s);

		L11:

			if (0 == column_ix) column_s = z_n.set_alias_column_name_s(column_s);


			// This jumps to L19 and not L18, so in value mode a property can still apply to the
			// item that was found.
			value_s =  (-9 == column_ix ? ""
			:column_s.Substring(1 <= column_ix ? ++column_ix: 0))
			+ operator_s + operator2_s + column_value_s;
			goto L19;
		}

		// _A_ followed by one letter gives that letter's position in the alphabet. _A_C gives 3
		// with type '+'.
		if (key_s.StartsWith("_A_")) {
			value_s = "";

			if (4 == key_s.Length)
			if ('A' <= key_s[3] && 'Z' >= key_s[3]) {
				value_s = "" + (key_s[3] - 'A' + 1);
				goto L17;
			}

			goto L14;
		}

		// This is the reverse mapping: _A3 gives C. Only 1 to 26 are accepted. _A, _ARG and the
		// _A_ form are handled before this test.
		if (key_s.StartsWith("_A") && 2 < key_s.Length) {
			value_s = "";

			if (
				2 < key_s.Length &&
				z_n.to_int_b(ref ix, key_s.Substring(2), '-')
			)
			if (0 < ix && 27 > ix) {
				value_s = "" + ((char)('A' + ix - 1));
				goto L18;
			}

			goto L14;
		}

		if (key_s.StartsWith("_SELECT")) {

			// The ## and $$ forms give a placeholder select list.
			if (
				z_n.equal_b(key_s, "_SELECT##", "_SELECT$$")
			) {
				value_s = "SELECT ' '";
				goto L18;
			}

			if (
				7 < key_s.Length &&
				z_n.to_int_b(ref ix, key_s.Substring(7), '-')
			) {

				// n must lie from 1 to data_a.Count-1, matching _DATA_COUNT.
				if (1 > ix || data_a.Count <= ix) {
					z_n.err_s = "data count[" + ix + "]";
					return false;
				}
			}
			else
				goto L14;

			// An item with no select expression contributes its aliased column name. Otherwise its
			// expression is expanded by edit_s.
			if ("" == ((data_l)data_a[ix]).select_s.Trim()) {
				value_s = z_n.set_alias_column_name_s(((data_l)data_a[ix]).name_s);
			}
			else {
				value_s = z_n.edit_s(((data_l)data_a[ix]).select_s.Trim());
			}

			// Only _SELECT1 opens with SELECT, followed by sql_select_s when that is set. Every
			// other index is prefixed with a comma so the items join into one list.
			value_s = ("_SELECT1" == key_s ?
				"SELECT " +(
				"" == sql_select_s? "": z_n.edit_s(sql_select_s) + " ")
				: ",") + value_s;

			goto L18;
		}

		if (key_s.StartsWith("_TEXT")) {
			value_s = "";

			if (
				5 < key_s.Length &&
				z_n.to_int_b(ref ix, key_s.Substring(5), '-')
			)
			if (0 < ix && 7 > ix) {
				// Only _TEXT1 to _TEXT6 are accepted. They index text_sx directly, so slot 0 is
				// not reachable.
				z_n.edit_b(ref value_s, text_sx[ix]);
				goto L18;
			}

			goto L14;
		}

		if (key_s.StartsWith("_EXE_PARAMETER")) {

			value_s = "";

			// The parameter number counts from 1. A number out of range or not parseable gives an
			// empty value instead of an error.
			if (
				z_n.to_int_b(ref ix, key_s.Substring(14), '-')
			)
			if (0 < ix)
			if (
				null != z_n.parameter_sx &&
				ix - 1 < z_n.parameter_sx.Length
			) value_s = z_n.parameter_sx[ix - 1];

			goto L18;
		}

		if (key_s.StartsWith("_ORDER_BY")) {

			// _ORDER_BY1 opens the clause with position 1. Other suffixes are appended after a
			// comma, so _ORDER_BY2 gives ",2".
			value_s =  "_ORDER_BY1" == key_s? "ORDER BY 1": z_n.equal_b(key_s, "_ORDER_BY##", "_ORDER_BY$$")? " ": "," + key_s.Substring(9);
			goto L18;
		}

		if (key_s.StartsWith("_ORDER")) {

			// _ORDER## (or $$) resets the list, so the next visible item is prefixed with "ORDER
			// BY ".
			if (
			z_n.equal_b(key_s, "_ORDER##", "_ORDER$$"))

			{
			value_s = " ";
			order_by_s = "ORDER BY ";
			goto L18;
			}

			if (
			6 < key_s.Length &&
			z_n.to_int_b(ref ix, key_s.Substring(6), '-'))
			{
			// Index 1 also resets the list. An item marked C in mark3_s yields nothing and leaves
			// the prefix unchanged. An item marked D adds DESC.
			if (1 == ix) {
				order_by_s = "ORDER BY ";
			}

			string desc_s = "";

			if (data_a.Count > ix) {

				if ("C" == ((data_l)data_a[ix]).mark3_s) {
				value_s = "";
				goto L18;
				}

				if ("D" == ((data_l)data_a[ix]).mark3_s) desc_s = " DESC";
			}

			// The number itself is written out as a column position. After a reset, _ORDER2 on an
			// item marked D gives "ORDER BY 2 DESC", and a following _ORDER3 gives ",3".
			value_s = order_by_s + key_s.Substring(6) + desc_s;

			order_by_s = ",";
			goto L18;
			}
		}

		if (key_s.StartsWith("_GROUP")) {
			// GROUP BY is built the same way, with the prefix in group_by_s.
			if (z_n.equal_b(key_s, "_GROUP##", "_GROUP$$")) {
				value_s = " ";
				group_by_s = "GROUP BY ";
				goto L18;
			}

			if (
				6 < key_s.Length &&
				z_n.to_int_b(ref ix, key_s.Substring(6), '-')
			) {
				if (1 == ix) group_by_s = "GROUP BY ";

				if (data_a.Count <= ix) {
					z_n.err_s = "data count[" + ix + "]";
					return false;
				}

				// Only items whose mark4_s is G are included. A select expression is wrapped in
				// parentheses and a plain item uses its bare name.
				if ("G" != ((data_l)data_a[ix]).mark4_s) {
					value_s = "";
					goto L18;
				}

				if ("" == ((data_l)data_a[ix]).select_s.Trim()) {
					value_s = ((data_l)data_a[ix]).name_s;
				}
				else {
					value_s = "(" + z_n.edit_s(((data_l)data_a[ix]).select_s.Trim()) + ")";
				}

				value_s = group_by_s + value_s;
				group_by_s = ",";
				goto L18;
			}
		}

		if (key_s.StartsWith("_SQL_VALUE_")) {

			// _SQL_VALUE_<n> reads the n-th stored value, counting from 1 through sql0_a, which
			// holds every row's values one after another.
			if (
				11 < key_s.Length &&
				z_n.to_int_b(ref ix, key_s.Substring(11), '-')
			) {
				if (1 > ix) {
					z_n.err_s = "_SQL_VALUE_[" + ix + "]";
					return false;
				}
			}
			else
				goto L14;

			if (sql0_a.Count < ix)
				value_s = "";
			else
				value_s = (string)(sql0_a[--ix]);

			// The column is found from the zero-based index, and its data item gives the type.
			// With 3 columns, n=5 becomes 4, and 4%3+1 = 2, so the type comes from data_a[2].
			ix = 1 + ix % sql_column_cnt_ix[0];

			if (data_a.Count > ix) type_cr = ((data_l)data_a[ix]).type1_s[0];
			goto L18;
		}

		if (
		key_s.StartsWith("_M_") ||
		key_s.StartsWith("_W_")) {

			// Parts taken from the key replace the arguments that mwpx_s is otherwise given:
			// z_n.real_test_s, z_n.inp_out_s and job_permission_s. A 7-character key supplies the
			// 4-character second argument.
			if (7 == key_s.Length) {
				value_s = mwpx_s(
				key_s,
				key_s.Substring(3, 4),
				z_n.inp_out_s,
				job_permission_s);
				goto L18;
			}

		if (key_s.StartsWith("_M_")) goto L14;

			// Only _W_ keys reach this point. A 6-character key supplies the 3-character third
			// argument, and an 11-character key such as _W_ABCD_EFG supplies both.
			if (6 == key_s.Length) {
				value_s = mwpx_s(
				key_s,
				z_n.real_test_s,
				key_s.Substring(3, 3),
				job_permission_s);
				goto L18;
			}

			if (11 == key_s.Length && '_' == key_s[7]) {
				value_s = mwpx_s(
				key_s,
				key_s.Substring(3, 4),
				key_s.Substring(8, 3),
				job_permission_s);
				goto L18;
			}
			goto L14;
		}

		if (
		key_s.StartsWith("_MP_") ||
		key_s.StartsWith("_MX_") ||
		key_s.StartsWith("_WP_") ||
		key_s.StartsWith("_WX_"))
		{

			// In these forms the trailing 4 characters replace job_permission_s. The 13-character
			// form also supplies the second argument.
			if (8 == key_s.Length) {
				value_s = mwpx_s(
				key_s,
				z_n.real_test_s,
				z_n.inp_out_s,
				key_s.Substring(4, 4));
				goto L18;
			}

			if (13 == key_s.Length && '_' == key_s[8]) {
				value_s = mwpx_s(
				key_s,
				key_s.Substring(4, 4),
				z_n.inp_out_s,
				key_s.Substring(9, 4));
				goto L18;
			}

			if (key_s.StartsWith("_MP_") || key_s.StartsWith("_MX_")) goto L14;

			// Only _WP_ and _WX_ accept a 3-character part after the prefix, alone at 12
			// characters or after a 4-character part at 17.
			if (12 == key_s.Length && '_' == key_s[7]) {
				value_s = mwpx_s(
				key_s,
				z_n.real_test_s,
				key_s.Substring(4, 3),
				key_s.Substring(8, 4));
				goto L18;
			}

			if (17 == key_s.Length && '_' == key_s[8] && '_' == key_s[12]) {
				value_s = mwpx_s(
				key_s,
				key_s.Substring(4, 4),
				key_s.Substring(9, 3),
				key_s.Substring(13, 4));
				goto L18;
			}
			goto L14;
		}

		if (key_s.StartsWith("_UNION_ALL")) {

			// The first branch, and the ## and $$ forms, get no connector, so the connector
			// appears only between branches.
			if (z_n.equal_b(key_s, "_UNION_ALL1",
				"_UNION_ALL##", "_UNION_ALL$$")) value_s = "";
			else

			value_s = "UNION ALL";
			goto L18;
		}

		if (key_s.StartsWith("_UNION")) {

			if (z_n.equal_b(key_s, "_UNION1",
				"_UNION##", "_UNION$$")) value_s = "";
			else

			value_s = "UNION";
			goto L18;
		}

		if (key_s.StartsWith("_FROM")) {

			if (
				z_n.equal_b(key_s, "_FROM##", "_FROM$$")
			) {
				value_s = " ";
				goto L18;
			}

			if (
				5 < key_s.Length &&
				z_n.to_int_b(ref ix, key_s.Substring(5), '-')
			) {

				// Join numbers count from 1 up to join_a.Count inclusive, and index n-1 of both
				// join lists is used.
				if (1 > ix || join_a.Count < ix) {
					z_n.err_s =
					"_FROM" + ix + " _FROM_COUNT(" + join_a.Count + ") OVER";
					return false;
				}

				// z_n.x_s is set before edit_b expands the join text. It is the value that the _X
				// keyword returns.
				z_n.x_s = z_n.alias_s((string)join_alias_my_a[ix - 1]);
				value_s = (string)(join_a[ix - 1]);

				z_n.edit_b(ref value_s, value_s);
				goto L18;
			}
		}

		if (key_s.StartsWith("_WHERE")) {

			// The ## and $$ forms reset the connector to WHERE and give a placeholder space.
			if (
				z_n.equal_b(key_s, "_WHERE##", "_WHERE$$")
			) {
				value_s = " ";
				where_and_s = "WHERE";
				goto L18;
			}

			if (
				6 < key_s.Length &&
				z_n.to_int_b(ref ix, key_s.Substring(6), '-')
			) {
				if (1 > ix || set_a.Count <= ix) {
					z_n.err_s = "_WHERE" + ix + " _SET_COUNT(" + (set_a.Count - 1) + ") OVER";
					return false;
				}

				// Index 1 also resets the connector. A blank condition adds nothing and leaves the
				// connector alone. If set entries 1 and 2 hold A=1 and B=2, the results are "
				// WHERE(A=1)" and then " AND  (B=2)".
				if (1 == ix) where_and_s = "WHERE";

				if ("" == ((data_l)set_a[ix]).where_s.Trim()) {
					value_s = "";
				}
				else {
					value_s = " " + where_and_s +
					("AND" == where_and_s ? "  ": "") +
					"(" + ((data_l)set_a[ix]).where_s.Trim() + ")";

					where_and_s = "AND";
				}

				goto L18;
			}
		}

		if (key_s.StartsWith("_LEFT")) {

			if (
				z_n.equal_b(key_s, "_LEFT##", "_LEFT$$")
			) {
				value_s = " ";
				goto L18;
			}

			if (
				5 < key_s.Length &&
				z_n.to_int_b(ref ix, key_s.Substring(5), '-')
			) {
				if (1 > ix || data_a.Count <= ix) {
					z_n.err_s = "_LEFT" + ix + " _DATA_COUNT(" + (data_a.Count - 1) + ") OVER";
					return false;
				}

				int alias1_i = 0;
				int alias2_i = 0;
				int alias3_i = 0;
				int alias4_i = 0;

				// alias_s fills four counters from the item. A join is written only when the
				// fourth counter is nonzero and the other three are zero.
				z_n.x_s = z_n.alias_s(
					ref alias1_i, ref alias2_i, ref alias3_i, ref alias4_i, (data_l)data_a[ix]);

				if (0 != alias3_i || 0 == alias4_i || 0 != alias2_i || 0 != alias1_i) {
					value_s = "";
					goto L18;
				}

				// The item's dictionary check must also start with SECTION2 or LISTBOX2, or the
				// result is empty.
				if (
					!((data_l)data_a[ix]).dictionary_check_s.StartsWith("SECTION2") &&
					!((data_l)data_a[ix]).dictionary_check_s.StartsWith("LISTBOX2")
				) {
					value_s = "";
					goto L18;
				}

				// The text uses ?_X? where the alias goes. edit_b is then run on the result, with
				// z_n.x_s already set by alias_s.
				value_s =
				"LEFT OUTER JOIN " + ((data_l)data_a[ix]).dictionary_table_s + " ?_X?"
				+ System.Environment.NewLine
				+ " ON  "          + z_n.set_alias_s(((data_l)data_a[ix]).name_s.Trim())
				+ "."              + z_n.dot_string_s(((data_l)data_a[ix]).name_s)
				+ "=?_X?."         + ((data_l)data_a[ix]).dictionary_left_s;

				z_n.edit_b(ref value_s, value_s);
				goto L18;
			}
		}

		// _<n> gives the aliased column name of data_a[n]. Any other underscore key not matched
		// above falls through to the general search below.
		if (
			1 < key_s.Length &&
			z_n.to_int_b(ref ix, key_s.Substring(1), '-')
		) {

			if (1 > ix || data_a.Count <= ix) {
				z_n.err_s = "data count[" + ix + "]";
				return false;
			}

			value_s = z_n.set_alias_column_name_s(((data_l)data_a[ix]).name_s);
			goto L18;
		}
	}

	ix = 0;

	// Keys shorter than two characters skip all prefix handling.
	if (2 > key_s.Length) goto L13;

    int
    link_sw = 0;
	// A '^' link key is rewritten as an '@' key. ^AB becomes @ZZZZ_LINK_AB_ followed by
	// real_test_s, '_' and job_permission_s. In ^AB_XY the text after the underscore takes the
	// place of job_permission_s.
	if (key_s.StartsWith("^")) {

		link_sw = 1;
		int underscore_ix = key_s.IndexOf('_');


		if (2 > underscore_ix || underscore_ix + 1 == key_s.Length) {
			key_s =
			"@ZZZZ_LINK_" + key_s.Substring(1)
			+ '_'
			+ z_n.real_test_s
			+ '_'
			+ job_permission_s;
		}
		else {
			key_s =
			"@ZZZZ_LINK_" + key_s.Substring(1, underscore_ix - 1)
			+ '_'
			+ z_n.real_test_s
			+ '_'
			+ key_s.Substring(underscore_ix + 1);
		}
	}

	if (key_s.StartsWith("@")) {

		// '@' names are searched in z_n.fix_a and are refused in programs of kind F.
		if ('F' == z_n.program_c) {
			z_n.err_s = "FILE JOB Data name \"" + s_si + "\" is not right(@...)";
			return false;
		}

		if (find_name_b(ref ix, ref data_n, key_s.Substring(1), z_n.fix_a)) {

		// A found link name is returned as I_, the system name, '_' and the item's value, instead
		// of the item itself.
		if (1 == link_sw) {
		value_s = "I_" + z_n.system_s + "_" + data_n.data_s;
		goto L18;
		}

		goto L16;
		}

	// A missing '@' name is not an error while CONTROL_IX[C_ERROR] is nonzero. It gives an empty
	// value instead.
	if (0 != CONTROL_IX[C_ERROR]) {
	value_s = "";
	goto L18;
	}
	goto L14;
	}

	if (key_s.StartsWith("&")) {

		// "&." is shorthand for the current table alias, so "&.COL" is searched as "&" followed by
		// the alias and ".COL".
		if (key_s.StartsWith("&.")) key_s = "&" + table_alias_s + key_s.Substring(1);

		if (
		find_name_b(ref ix, ref data_n, key_s, table_a))

		goto L16;

		goto L14;
	}

	if (key_s.StartsWith("$")) {

		if ('T' == z_n.program_c) {
			z_n.err_s = "TIME Data name \"" + s_si + "\" is not right($...)";
			return false;
		}

		// old_data_b writes its item into w_dummy_n, and L18 then clears data_n, so properties
		// that need an item fail for '$' names.
		if (
			old_data_b(ref w_dummy_n, ref value_s, ref type_cr, key_s.Substring(1))
		) goto L18;

		if (z_n.equal_b(key_s, "$_SQL_COUNT", "$_SQL_COLUMN") ||
		key_s.StartsWith("$_SQL_VALUE_")) {
			value_s = "";

			// The search starts one entry before the last one in the program list and skips
			// entries whose program_s is NOT. Every branch returns at the first other entry, so
			// only the nearest such program is read. If there is none, the result is empty.
			int program_ix = z_n.program_list_n.a.Count - 2;

			while (0 <= program_ix) {
				if ("NOT" == ((program_l)z_n.program_list_n.a[program_ix]).program_s) {
					program_ix--;
					continue;
				}

				if (key_s.StartsWith("$_SQL_VALUE_")) {

					if (
						12 < key_s.Length &&
						z_n.to_int_b(ref ix, key_s.Substring(12), '-')
					) {
						if (1 > ix) goto L14;
					}
					else
						goto L14;

					if (((program_l)z_n.program_list_n.a[program_ix]).sql0_a.Count < ix)
						value_s = "";
					else {
						value_s = (string)
						(((program_l)z_n.program_list_n.a[program_ix]).sql0_a[--ix]);
					}

					// The column arithmetic is the same as for _SQL_VALUE_, but it uses that
					// program's value list, column count and data items.
					ix = 1 +
					ix % ((program_l)z_n.program_list_n.a[program_ix]).sql_column_cnt_ix[0];

					if (((program_l)z_n.program_list_n.a[program_ix]).data_a.Count > ix)

					type_cr = ((data_l)
					((program_l)z_n.program_list_n.a[program_ix]).data_a[ix]).type1_s[0];
					goto L18;
				}

				if ("$_SQL_COUNT" == key_s) {
					value_s = "" + ((program_l)z_n.program_list_n.a[program_ix]).sql_record_cnt_ix[0];
					goto L17;
				}

				if ("$_SQL_COLUMN" == key_s) {
					value_s = "" + ((program_l)z_n.program_list_n.a[program_ix]).sql_column_cnt_ix[0];
					goto L17;
				}

				program_ix--;
			}

			goto L18;
		}
		goto L14;
	}

	if (key_s.StartsWith("#")) {

		// '#' names are refused in programs of kind T unless z_n.sw_cgi is nonzero.
		if ('T' == z_n.program_c && 0 == z_n.sw_cgi) {
			z_n.err_s = "TIME Data name \"" + s_si + "\" is not right(#...)";
			return false;
		}

		if (
		find_name_b(ref ix, ref data_n, key_s.Substring(1), z_n.common_a))

		goto L16;

		// A missing '#' name is an error only when sw_ii is 1. Otherwise it yields an empty value.
		if (1 == sw_ii) {
			z_n.err_s = "\"#" + s_si + "\" is not found";
			return false;
		}
		value_s = "";
		goto L18;
	}

	if (key_s.StartsWith("!")) {

		if ('T' == z_n.program_c) {
			z_n.err_s = "TIME Data name \"" + s_si + "\" is not right(!...)";
			return false;
		}

		if (now_kind_s.StartsWith("STOP")) {
			z_n.err_s = "STOP Data name \"" + s_si + "\" is not right(!...)";
			return false;
		}

		// get_keep runs for the name after '!'. A value is taken only when z_n.sql_n.sql_a then
		// holds exactly two entries and the second one is empty.
		get_keep(key_s.Substring(1));

		if (
			2 == z_n.sql_n.sql_a.Count && "" == (string)(z_n.sql_n.sql_a[1])
		) value_s = (string)(z_n.sql_n.sql_a[0]);
		else
		value_s = "";

		goto L18;
	}

// The three lists are searched in order, so a name in data_a hides the same name in set_a or
// work_a. The jump to L19 keeps the found item and the type set by the search.
L13:
	if (set_data_b(ref data_n, ref value_s, ref type_cr, key_s, data_a)) goto L19;

	if (set_data_b(ref data_n, ref value_s, ref type_cr, key_s, set_a)) goto L19;

	if (set_data_b(ref data_n, ref value_s, ref type_cr, key_s, work_a)) goto L19;

L14:
	z_n.err_s = "Data name \"" + s_si + "\" is not found";
	return false;

L15:
	z_n.err_s = "Property name \"" + property_s + "\" is not found";
	return false;

// An item with an empty type1_s gets type ' ' instead of failing on index 0.
L16:
	value_s = data_n.data_s;

	type_cr = 1 > data_n.type1_s.Length ? ' ': data_n.type1_s[0];
	goto L19;

// This sets '+' and then falls through into L18.
L17:
	type_cr = '+';

// L18 leaves type_cr unchanged. It only drops the item, so only @COUNT, @FORM_LENGTH and @LENGTH
// can still apply.
L18:
	data_n = null;

// The slice is applied to the text before any property, so a length property measures the sliced
// text.
L19:

	if (-1 == from_ix) s_sr = value_s; else {
	s_sr = z_n.set_unicode_s(value_s, from_ix, length_ix, unicode_sw);}


	if ("" != property_s) {

		if ("@COUNT" == property_s) {
			s_sr ="" + z_n.unicode_length(s_sr);
			type_cr = '+';
		}
		else

		if ("@FORM_LENGTH" == property_s) {
			s_sr = "" + z_n.form_length(s_sr);
			type_cr = '+';
		}
		else

		if ("@LENGTH" == property_s) {
			s_sr =""+s_sr.Length;
			type_cr = '+';
		}
		else {
			// Every property below needs a data item, because most of them read the item's own
			// fields and not s_sr.
			if (null == data_n) goto L15;

			if ("@ARG" == property_s) {
				s_sr = z_n.arg_set_s(data_n.data_s);
				type_cr = ' ';
			}
			else

			if ("@CODE" == property_s) {
				// An empty value gives "1". Otherwise kind_code is applied to the value's first
				// character.
				s_sr = "" == data_n.data_s? "1":"" +z_n.kind_code(data_n.data_s[ 0 ]);
				type_cr = '+';
			}
			else

			if ("@CODE39" == property_s) {
				s_sr = z_n.code39_s(data_n.data_s);
				type_cr = ' ';
			}
			else

			if ("@DATE_GOOD" == property_s) {
				s_sr = z_n.date_good_s(data_n.data_s, 0);
				type_cr = ' ';
			}
			else

			if ("@DATETIME" == property_s) {
				s_sr = z_n.datetime_edit_s(data_n.data_s, 2);
				type_cr = ' ';
			}
			else

			if ("@DATETIME_GOOD" == property_s) {
				s_sr = z_n.datetime_good_s(data_n.data_s);
				type_cr = ' ';
			}
			else

			if ("@DIGIT11" == property_s) {
				s_sr = z_n.digit11_s(data_n.data_s);
				type_cr = ' ';
			}
			else

			if ("@EDIT_ERROR" == property_s) {
				z_n.edit_b(ref s_sr, data_n.data_s);
				type_cr = ' ';
			}
			else

			if ("@FULL_SIZE" == property_s) {
				s_sr = z_n.full_size_s(data_n.data_s);
				type_cr = ' ';
			}
			else

			if ("@JAN" == property_s) {
				s_sr = z_n.jan_s(data_n.data_s);
				type_cr = ' ';
			}
			else

			if ("@LENGTH0" == property_s) {
				s_sr = "" + data_n.length0;
				type_cr = '+';
			}
			else

			if ("@LENGTH1" == property_s) {
				s_sr = "" + data_n.length1;
				type_cr = '+';
			}
			else

			if ("@LENGTH2" == property_s) {
				s_sr = "" + data_n.length2;
				type_cr = '+';
			}
			else

			if ("@LOWER" == property_s) {
				// @LOWER and @UPPER change s_sr, so the slice is kept. The other item properties
				// rebuild the value from data_n.data_s or other fields, so any slice is lost.
				s_sr = s_sr.ToLower();
				type_cr = ' ';
			}
			else

			if ("@MARK1" == property_s) {
				s_sr = "" + data_n.mark1_c;
				type_cr = ' ';
			}
			else

			if ("@MARK2" == property_s) {
				s_sr = "" + data_n.mark2_c;
				type_cr = ' ';
			}
			else

			if ("@MARK3" == property_s) {
				s_sr = data_n.mark3_s;
				type_cr = ' ';
			}
			else

			if ("@MARK4" == property_s) {
				s_sr = data_n.mark4_s;
				type_cr = ' ';
			}
			else

			if ("@NEXT" == property_s) {
				s_sr = z_n.next_s(data_n.data_s);
				type_cr = ' ';
			}
			else

			if ("@OLD" == property_s) {
				// @OLD returns the saved value with the item's type, and ' ' when type1_s is
				// empty.
				s_sr = data_n.data_save_s;
				type_cr = 1 > data_n.type1_s.Length ? ' ': data_n.type1_s[0];
			}
			else

			if ("@SELECT" == property_s) {
				s_sr = data_n.select_s;
				type_cr = ' ';
			}
			else

			if ("@SPACE" == property_s) {
				// Characters below a space become spaces. type_cr is not changed, so the item's
				// type from L16 stays.
				s_sr = "";

				for (
				ix = 0;
				ix < data_n.data_s.Length;
				ix++) s_sr +=

				' ' > data_n.data_s[ix]? ' ': data_n.data_s[ix];
			}
			else

			if ("@TRIM" == property_s) {
				s_sr = data_n.data_s.Trim();
				type_cr = ' ';
			}
			else

			if ("@TITLE" == property_s) {
				s_sr = data_n.title_s;
				type_cr = ' ';
			}
			else

			if ("@TYPE1" == property_s) {
				// Unlike L16, @TYPE1 returns the whole type string and not only its first
				// character.
				s_sr = "" + data_n.type1_s;
				type_cr = ' ';
			}
			else

			if ("@TYPE2" == property_s) {
				s_sr = "" + data_n.type2_c;
				type_cr = ' ';
			}
			else

			if ("@UPPER" == property_s) {
				s_sr = s_sr.ToUpper();
				type_cr = ' ';
			}
			else

			if ("@WHERE" == property_s) {
				s_sr = data_n.where_s;
				type_cr = ' ';
			}
			else
				goto L15;
		}
	}

// The number, hex and quoted-literal paths end here directly and skip the slice and property
// steps.
L22:
	return true;
}
}
