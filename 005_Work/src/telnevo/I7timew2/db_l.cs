/// <summary>
/// Holds SQL fragments and name parts for one of four dialects, chosen by the code passed to set_b:
/// "M", "O", "I" or anything else. set_b fills the public string fields with that dialect's
/// keywords, functions and separators. db_s builds qualified names from the prefixes and suffixes
/// set_b stored, so set_b must run first. Other code reads the fields directly to splice dialect
/// text into its statements.
/// </summary>
public class db_l {
	public string m_test1_s,m_test2_s,link_s;
	public string m_real1_s = "",w_real1_s = "",w_test1_s = "";
	public string m_real2_s = "",w_real2_s = "",w_test2_s = "";
	public string cursor1_s = "",cursor2_s = "",set1_s = "",set2_s = "",c_s = "",e_s = "",d_s = "",from_dual_s = "";
	public string substr_s = "",lock1_s = "",now_date_s = "",now0_s = "",now8_s = "",now17_s = "";
	public string lock2_s = "",v_s = "",ec_s = "",sql_yyyymm_s = "",sql_datetime_s = "",sql_null_s = "",end_s = "";
	public string sql_length_s = "",admin_s = "",ix_s = "",found_s = "",not_found_s = "",n_s = "",grant_add_s = "";
	public string sql_nchar_s = "",sql_nvarchar_s = "",sql_varchar_s = "",oracle_s = "",repeat_s = "";
	public readonly string CHECK1_TYPE_S = "CHAR,NCHAR,DECIMAL,INT,FLOAT,VARCHAR,NVARCHAR,DATETIME,DATE";

	/// <summary>
	/// The name is prefix, optional infix, "_", permission_si, suffix and optional tail. mw_si[1]
	/// == 'M' picks the MAST prefixes and anything else the WORK ones, and mw_si[2] == 'X' drops
	/// the tail, so mw_si needs at least three characters. After set_b("M","ABC",...),
	/// db_s("xMA","REAL","IN","R","M") gives "I_ABC_REAL_MAST_R.DBO.R".
	/// </summary>
	public string db_s(string mw_si,string real_test_si,string inp_out_si,string permission_si,string db_si) {
		// Under "O", the MAST branch inserts "DBO" and the WORK branch inserts inp_out_si before
		// the "_". A WORK tail also takes inp_out_si's first character, so it must not be empty.
		// After set_b("O","ABC",...), db_s("xWA","REAL","IN","R","O") gives "I_ABC_REAL_IN_R.RI".
		if ('M' == mw_si[1])
			return ("REAL" == real_test_si ? m_real1_s : m_test1_s) + (("O" == db_si) ? "DBO" : "") + "_" + permission_si + ("REAL" == real_test_si ? m_real2_s : m_test2_s) + (('X' == mw_si[2]) ? "" : permission_si);
		else
			return ("REAL" == real_test_si ? w_real1_s : w_test1_s) + (("O" == db_si) ? inp_out_si : "") + "_" + permission_si + ("REAL" == real_test_si ? w_real2_s : w_test2_s) + (('X' == mw_si[2]) ? "" : permission_si + inp_out_si.Substring(0,1));
	}

	/// <summary>
	/// Resets the fields most dialects share, then overwrites them in one branch per dialect.
	/// Fields a branch does not assign, such as found_s outside "M", keep their earlier value, and
	/// the result is always 0.
	/// </summary>
	public int set_b(string db_si,string system_si,string db_soft_si) {
		from_dual_s = "";
		v_s = "V_";
		e_s = ";";
		d_s = "D";
		ix_s = "";
		sql_length_s = "LENGTH";
		grant_add_s = "";
		oracle_s = "";

		if ("M" == db_si) {
			d_s = "@";
			m_real1_s = "I_" + system_si + "_REAL_MAST";
			m_real2_s = ".DBO.";
			m_test1_s = "I_" + system_si + "_TEST_MAST";
			m_test2_s = ".DBO.";
			w_real1_s = "I_" + system_si + "_REAL_WORK";
			w_real2_s = ".DBO.";
			w_test1_s = "I_" + system_si + "_TEST_WORK";
			w_test2_s = ".DBO.";
			link_s = ".";
			c_s = "+";
			end_s = "";
			ec_s = ",";
			cursor1_s = "DECLARE";
			cursor2_s = "CURSOR FOR";
			set1_s = "SELECT";
			set2_s = "=";
			// Here now0_s and now_date_s are one expression; the "I" branch and the last branch
			// give now_date_s a date-only form.
			now0_s = now_date_s = "GETDATE()";
			now8_s = "CONVERT(CHAR(8),GETDATE(),112)";
			// Style 121 gives "yyyy-mm-dd hh:mi:ss.mmm" in 23 characters, and removing '-', ':',
			// '.' and ' ' leaves 17 digits.
			now17_s = "REPLACE(REPLACE(REPLACE(REPLACE(CONVERT(CHAR(23),GETDATE(),121),'-',''),':',''),'.',''),' ','')";
			substr_s = "SUBSTRING";
			lock1_s = "(UPDLOCK)";
			lock2_s = "";
			sql_yyyymm_s = "CONVERT(CHAR(6),GETDATE(),112)";
			sql_datetime_s = "DATETIME";
			sql_null_s = "NULL";
			sql_nchar_s = "NCHAR";
			sql_nvarchar_s = "NVARCHAR";
			sql_varchar_s = "VARCHAR";
			admin_s = "SA";
			found_s = "M2714";
			not_found_s = "M208";
			// grant_add_s stays empty only when db_soft_si starts with "M2000".
			if (!db_soft_si.StartsWith("M2000")) grant_add_s = "VIEW DEFINITION,";
			sql_length_s = "DATALENGTH";
			v_s = "@";
			e_s = "";
			n_s = "N";
			repeat_s = "REPLICATE";
		}
		else if ("O" == db_si) {
			m_real1_s = "I_" + system_si + "_REAL_";
			m_real2_s = ".";
			m_test1_s = "I_" + system_si + "_TEST_";
			m_test2_s = ".";
			w_real1_s = "I_" + system_si + "_REAL_";
			w_real2_s = ".";
			w_test1_s = "I_" + system_si + "_TEST_";
			w_test2_s = ".";
			link_s = "..";
			c_s = "||";
			end_s = ";";
			ec_s = ";";
			cursor1_s = "CURSOR";
			cursor2_s = "IS";
			set1_s = "";
			set2_s = ":=";
			from_dual_s = "FROM DUAL";
			now0_s = now_date_s = "SYSDATE";
			now8_s = "TO_CHAR(SYSDATE,'YYYYMMDD')";
			// Fourteen digits to the second plus "000" give the same 17 characters as the other
			// branches.
			now17_s = "TO_CHAR(SYSDATE,'YYYYMMDDHH24MISS')||'000'";
			substr_s = "SUBSTR";
			lock1_s = "";
			lock2_s = " FOR UPDATE";
			sql_yyyymm_s = "TO_CHAR(SYSDATE,'YYYYMM')";
			sql_datetime_s = "TIMESTAMP";
			sql_null_s = "NULL";
			sql_nchar_s = "NCHAR";
			sql_nvarchar_s = "NVARCHAR2";
			sql_varchar_s = "VARCHAR2";
			admin_s = "SYSTEM";
			n_s = "N";
			// oracle_s is "xe" only when db_soft_si ends with "EX"; the other branches leave it
			// empty from the reset.
			oracle_s = (!db_soft_si.EndsWith("EX")) ? "orcl" : "xe";
			repeat_s = "LPAD";
		}
		else if ("I" == db_si) {
			ix_s = "ix";
			m_real1_s = "I_" + system_si + "_REAL_MAST";
			m_real2_s = ".";
			m_test1_s = "I_" + system_si + "_TEST_MAST";
			m_test2_s = ".";
			w_real1_s = "I_" + system_si + "_REAL_WORK";
			w_real2_s = ".";
			w_test1_s = "I_" + system_si + "_TEST_WORK";
			w_test2_s = ".";
			link_s = "";
			c_s = "||";
			end_s = ";";
			ec_s = ";";
			cursor1_s = "CURSOR";
			cursor2_s = "IS";
			set1_s = "";
			set2_s = ":=";
			set1_s = "";
			set2_s = ":=";
			from_dual_s = "FROM SYSIBM.SYSDUMMY1";
			now_date_s = "CURRENT DATE";
			now0_s = "CURRENT TIMESTAMP";
			now8_s = "REPLACE(CHAR(CURRENT DATE),'-','')";
			now17_s = "CAST(REPLACE(REPLACE(CHAR(CURRENT TIMESTAMP),'-',''),'.','') AS CHAR(17))";
			substr_s = "SUBSTR";
			lock1_s = "";
			lock2_s = " FOR UPDATE WITH RS";
			// Casts the eight-digit now8_s to six characters, so YYYYMMDD becomes YYYYMM.
			sql_yyyymm_s = "CAST(" + now8_s + " AS CHAR(6))";
			sql_datetime_s = "TIMESTAMP";
			sql_null_s = "";
			sql_nchar_s = "CHAR";
			sql_nvarchar_s = "VARCHAR";
			sql_varchar_s = "VARCHAR";
			admin_s = "DB2ADMIN";
			n_s = "";
			repeat_s = "REPEAT";
		}
		else {
			m_real1_s = "I_" + system_si + "_REAL_MAST";
			m_real2_s = ".";
			m_test1_s = "I_" + system_si + "_TEST_MAST";
			m_test2_s = ".";
			w_real1_s = "I_" + system_si + "_REAL_WORK";
			w_real2_s = ".";
			w_test1_s = "I_" + system_si + "_TEST_WORK";
			w_test2_s = ".";
			link_s = "...";
			c_s = "||";
			end_s = ";";
			ec_s = ";";
			cursor1_s = "CURSOR";
			cursor2_s = "IS";
			set1_s = "";
			set2_s = ":=";
			now_date_s = "CURRENT_DATE";
			now0_s = "NOW()";
			now8_s = "REPLACE(CAST(NOW() AS CHAR(8)),'-','')";
			now17_s = "REPLACE(REPLACE(REPLACE(REPLACE(CAST(NOW() AS CHAR(23)),'-',''),':',''),'.',''),' ','')";
			substr_s = "SUBSTR";
			lock1_s = "";
			lock2_s = " FOR UPDATE";
			// Seven characters keep "YYYY-MM", and removing '-' leaves six digits.
			sql_yyyymm_s = "REPLACE(CAST(NOW() AS CHAR(7)),'-','')";
			sql_datetime_s = "TIMESTAMP";
			sql_null_s = "";
			sql_nchar_s = "CHAR";
			sql_nvarchar_s = "VARCHAR";
			sql_varchar_s = "VARCHAR";
			admin_s = "postgres";
			n_s = "";
			repeat_s = "REPEAT";
		}
		return 0;
	}
}
