/*
 * Runs SQL statements against one of several database engines, and builds table, index, object and
 * permission statements along with name-keyed metadata lists drawn from catalog views and a
 * dictionary table. The nine-argument sql method is the single gateway. On first use it binds the
 * sql_g and close_g delegates to a backend chosen by z_n.db_s, works out a login id and password,
 * and passes the statement on; every wrapper and DDL helper ends up there, and sql_close_v
 * releases the binding. define_table_b usually has to run first, because it splits a qualified
 * table name into the shared table_* fields that the query builders, index code and grant code
 * read. Results land in shared lists: get_table, get_dictionary and get_permission replace
 * table_a, get_index fills index_a, and wrappers without an array argument use sql_a, so each call
 * overwrites what the previous one left.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using IBM.Data.DB2;
using Oracle.DataAccess.Client;
using Npgsql;
using System.Data.Odbc;


/// <summary>
/// Keeps per-instance state across calls: the backend binding, the last login id and real/test
/// part, the parsed table name fields and the result lists. Methods therefore depend on the order
/// in which they are called.
/// </summary>
public class sql_l{
// SQLサービス
//

 //-----
 sql sql_g;
 /// <summary>
 /// sql_g and close_g are bound together in the
 /// sql_mssql/sql_oracle/sql_ibmdb2/sql_postgresql/sql_odbc methods, so both always point at the
 /// same backend object.
 /// </summary>
 close_v close_g;
 sql_m_l sql_m_n;
 sql_p_l sql_p_n;
 sql_o_l sql_o_n;
 sql_i_l sql_i_n;
 sql_x_l sql_x_n;
 /// <summary>
 /// 0 means no backend is bound. sql sets it to 1 once z_n.db_s is non-empty, a failed bind puts it
 /// back to 0, and sql_close_v sets it to the caller's value, so passing 0 there forces a fresh
 /// backend on the next call.
 /// </summary>
 int sw_sql;
 /// <summary>
 /// Offsets of the 23 values per column in the flat table_a rows filled by get_table with sw 2 and
 /// by get_dictionary. set_dictionary2 adds the row start to these, so they must follow the SELECT
 /// column order of both queries.
 /// </summary>
 public readonly int ZZZZ_DATA_NAME = 0;

 public readonly int ZZZZ_DEFAULT_TYPE = 1;

 public readonly int ZZZZ_DEFAULT_LENGTH1 = 2;

 public readonly int ZZZZ_DEFAULT_LENGTH2 = 3;

 public readonly int ZZZZ_DEFAULT = 4;

 public readonly int ZZZZ_NULL = 5;

 public readonly int ZZZZ_NO = 6;

 public readonly int ZZZZ_TYPE1 = 7;

 public readonly int ZZZZ_TYPE2 = 8;

 public readonly int ZZZZ_LENGTH1 = 9;

 public readonly int ZZZZ_LENGTH2 = 10;

 public readonly int ZZZZ_TITLE = 11;

 public readonly int ZZZZ_MESSAGE = 12;

 public readonly int ZZZZ_CHECK = 13;

 public readonly int ZZZZ_CHECK61 = 14;

 public readonly int ZZZZ_CHECK62 = 15;

 public readonly int ZZZZ_CHECK63 = 16;

 public readonly int ZZZZ_CHECK64 = 17;

 public readonly int ZZZZ_CHECK65 = 18;

 public readonly int ZZZZ_CHECK66 = 19;

 /// <summary>
 /// These three hold the dictionary's default type and lengths a second time. type_set_b compares
 /// DICTIONARY_TYPE with the column's DEFAULT_TYPE to choose the type it reports.
 /// </summary>
 public readonly int ZZZZ_DICTIONARY_TYPE = 20;
 public readonly int ZZZZ_DICTIONARY_LENGTH1 = 21;
 public readonly int ZZZZ_DICTIONARY_LENGTH2 = 22;

 public string table_top_s = String.Empty;
 public string table_top_sys_s = String.Empty;
 public string table_top_real_s = String.Empty;
 public string table_use_s = String.Empty;
 /// <summary>
 /// Overwritten by every define_table_b call; the grant and drop code reads it as the real/test
 /// part of the current table.
 /// </summary>
 public string table_real_test_s = "REAL";
 public string table_mast_work_s = String.Empty;
 public string table_name_s = String.Empty;
 public string table_user_s = String.Empty;
 public string table_permission_s = String.Empty;
 public string user_table_name_s = String.Empty;
 public string usr_s = String.Empty;
 public string user_s = String.Empty;
 public string permission_s = String.Empty;
 public string grant_revoke_s = String.Empty;
 public string err_s = String.Empty;
 public string db_error_s = String.Empty;
 public string grant_object_s = String.Empty;
 public string login_id_s = String.Empty;
 /// <summary>
 /// Types that take a length suffix in define_s and get_create_s. DECIMAL is the only one that also
 /// takes a second length.
 /// </summary>
 string[] char_decimal_sx = {"CHAR","DECIMAL","VARCHAR","VARCHAR2","NCHAR","NVARCHAR","NVARCHAR2"};

 /// <summary>
 /// Index-aligned with z_value_sx. set_table sets z_value_sx[k] to "1" when column Z_NAME_SX[k]
 /// exists and publishes one entry per name, so the two arrays must keep the same length and order.
 /// </summary>
 readonly string[] Z_NAME_SX = { "Z_CANCEL", "Z_CANCEL_PERSON", "Z_CHANGE", "Z_CHANGE_PERSON", "Z_ADD", "Z_ADD_PERSON", "Z_LAST_COMPUTER", "Z_LAST_JOB" };
 public string[] z_value_sx = { "0", "0", "0", "0", "0", "0", "0", "0" };
 /// <summary>
 /// A flat list of strings with no row objects. The row width depends on the query that filled it:
 /// 2, 7 or 23 values per column from get_table (sw 0, 1, 2), 23 from get_dictionary, and 2 per row
 /// from get_permission.
 /// </summary>
 public ArrayList table_a = new ArrayList();	// table
 /// <summary>
 /// Triples of index number (IX), position (NO) and column name, ordered by IX then NO, as
 /// get_index reads them.
 /// </summary>
 public ArrayList index_a = new ArrayList();	// index
 /// <summary>
 /// Default result list for the wrappers without an array argument. sql_time_s, create_index,
 /// drop_index and select_etc read their answers from it right after such a call.
 /// </summary>
 public ArrayList sql_a = new ArrayList();	// sql
 public ArrayList types_a = new ArrayList();	// types
 /// <summary>
 /// Real/test part of the last login. When it is non-empty, sql fetches a stored password for it
 /// instead of using the passed one.
 /// </summary>
 public string real_s = String.Empty;
//========

//<summary>
//SQLコンストラクタ
//</summary>
	private z_l z_n; // ルートZ
//

//
//<param name="z_ni">ルートZ</param>
	public sql_l(z_l z_ni){
	z_n = z_ni;
	}
//

//SQL(ZZZZ)
//实表SQL 执行

//<param name="sql_si">SQL</param>
	public int sql_dbo_zzzz(string sql_si){
	// Runs under the login built from REAL, DBO and ZZZZ (for system ABC that is
	// I_ABC_REAL_DBO_ZZZZ) with the stored REAL password, and collects the result in sql_a.
	return this.sql(sql_a,"SQL","REAL","DBO","ZZZZ",sql_si,String.Empty,String.Empty,String.Empty);
	}
//

//SQL(ZZZZ)
//实表SQL 执行

//<param name="a_ai">テーブルデータ列</param>
//<param name="sql_si">SQL</param>
	public int sql_dbo_zzzz(ArrayList a_ai,string sql_si){
	// Same fixed login as the single-argument form, but the caller chooses the result list.
	return this.sql(a_ai,"SQL","REAL","DBO","ZZZZ",sql_si,String.Empty,String.Empty,String.Empty);
	}
//

	public int sql_dbo_zzzz_real_test(string sql_si){
	// Uses z_n.test_s as the real/test part, so any value other than "REAL" picks the stored test
	// password in sql.
	return this.sql(sql_a,"SQL",z_n.test_s,"DBO","ZZZZ",sql_si,String.Empty,String.Empty,String.Empty);
	}
//SQL
//元スキーマ

//<param name="sql_si">SQL</param>
//<param name="usr_si">DBO/INP/OUT/LINK 使用者区分</param>
	public int sql_usr(string sql_si,string usr_si){
	// Sends the result to sql_a; the LOGIN special case is handled by the three-argument form.
	return sql_usr(sql_a,sql_si,usr_si);
	}

//SQL
//元スキーマ
//<param name="a_ai">テーブルデータ列</param>
//<param name="sql_si">SQL</param>
//<param name="usr_si">DBO/INP/OUT/LINK 使用者区分</param>
	public int sql_usr(ArrayList a_ai,string sql_si,string usr_si){
	// LOGIN passes an empty real/test part, so sql uses the program's login id (or the database
	// admin when that is empty) as it stands, with the program's login password rather than a
	// stored one.
	if("LOGIN" == usr_si){
	return this.sql(a_ai,"SQL",String.Empty,String.Empty != z_n.program_n.login_id_s ? z_n.program_n.login_id_s : z_n.db_n.admin_s,String.Empty,sql_si,String.Empty,String.Empty,z_n.program_n.login_password_s);
	}
	// The permission is passed empty, so sql falls back to z_n.sql_permission_s() when it builds
	// the login id.
	return this.sql(a_ai,"SQL",z_n.real_test_s,usr_si,String.Empty,sql_si,String.Empty,String.Empty,String.Empty);
	}
//SQL
//元スキーマ

//<param name="sql_si">SQL</param>
	public int sql_same(string sql_si){
	// Because the user argument is empty, sql leaves login_id_s and real_s as the previous call
	// set them, and the real/test argument has no effect. This statement therefore runs under
	// whichever login ran last, or with an empty id if none has.
	return this.sql(sql_a,"SQL",z_n.real_test_s,String.Empty,String.Empty,sql_si,String.Empty,String.Empty,String.Empty);
	}
//SQL

//<param name="a_ai">テーブルデータ列</param>
//<param name="sql_si">SQL</param>
//<param name="usr_si">DBO/INP/OUT/LINK 使用者区分</param>
	public int sql(ArrayList a_ai,string usr_si,string sql_si){
	// Same branching as sql_usr with an explicit result list.
	if("LOGIN" == usr_si){
	return this.sql(a_ai,"SQL",String.Empty,String.Empty != z_n.program_n.login_id_s ? z_n.program_n.login_id_s : z_n.db_n.admin_s,String.Empty,sql_si,String.Empty,String.Empty,z_n.program_n.login_password_s);
	}
	return this.sql(a_ai,"SQL",z_n.real_test_s,usr_si,String.Empty,sql_si,String.Empty,String.Empty,String.Empty);
	}

//SQL

//<param name="a_ai">テーブルデータ列</param>
//<param name="usr_si">DBO/INP/OUT/LINK 使用者区分</param>
//<param name="test_si">実試験区分</param>
//<param name="sql_si">SQL</param>
	public int sql_sel(ArrayList a_ai,string usr_si,string test_si,string sql_si){
	if("LOGIN" == usr_si){
	// Unlike sql_usr, the program's sql_permission_s is passed here too, although with an empty
	// real/test part sql only uses the user as given.
	return this.sql(a_ai,"SQL",String.Empty,String.Empty != z_n.program_n.login_id_s ? z_n.program_n.login_id_s : z_n.db_n.admin_s,z_n.program_n.sql_permission_s,sql_si,String.Empty,String.Empty,z_n.program_n.login_password_s);
	}
	// An explicit test_si overrides z_n.real_test_s, and the program's permission becomes the last
	// part of the login id.
	return this.sql(a_ai,"SQL",String.Empty != test_si ? test_si : z_n.real_test_s,usr_si,z_n.program_n.sql_permission_s,sql_si,String.Empty,String.Empty,String.Empty);
	}

//SQL

//<param name="a_ai">テーブルデータ列</param>
//<param name="sql_si">SQL</param>
//<param name="real_test_si">実試験区分</param>
//<param name="usr_si">DBO/INP/OUT/LINK 使用者区分</param>
	public int sql(ArrayList a_ai,string sql_si,string real_test_si,string usr_si){
	// Plain form with the real/test part given by the caller and the default permission.
	return this.sql(a_ai,"SQL",real_test_si,usr_si,String.Empty,sql_si,String.Empty,String.Empty,String.Empty);
	}

//SQLを実行
//つながった場合は、接続は残す

//<param name="a_ai">テーブルデータ列</param>
//<param name="option_si">オプション</param>

//<param name="usr_si">I/O/N この人で非実試験区分を接続</param>
//<param name="sql_si">SQL</param>
//<param name="file_si">チェックファイル名</param>
//<param name="add_si">サーバ名</param>
//<param name="encording_si">パスワード(暗号化なら空白)</param>
	public int sql(ArrayList a_ai,string option_si,string real_si,string usr_si,string permission_si,string sql_si,string file_si,string add_si,string encording_si){
		// Only a non-empty user changes the login. With a real/test part, the id is composed from
		// its pieces: system ABC, REAL, user INP and an empty permission with
		// z_n.sql_permission_s() returning ABCD gives I_ABC_REAL_INP_ABCD. Without a real/test
		// part, the user string itself becomes the id.
		if(string.Empty != usr_si){
			if(string.Empty == real_si){
				login_id_s = usr_si;
				real_s = String.Empty;
			}else{
				login_id_s = "I_" + z_n.system_s + "_" + real_si + "_" + usr_si + "_" + (!(string.Empty == permission_si) ? permission_si : z_n.sql_permission_s());
				real_s = real_si;
			}
		}
		// Traced before the empty check, so refused statements still appear in the trace.
		z_n.trace_v(0,"sql(" + login_id_s + "):" + sql_si);
		var option_ui = option_si.ToUpper();
		// An empty statement is refused with 9 only for options starting with SQL. Other options
		// reach the backend even with empty text.
		if(String.Empty == sql_si && option_ui.StartsWith("SQL")){
			z_n.err_s = "SQL IS NULL";
			return 9;
		}
		// z_n.set_password_v gets the statement by reference before the backend sees it, so the
		// backend may receive altered text.
		z_n.set_password_v(ref sql_si);
		try{
			// The backend object is created only when no binding exists, so later calls reuse the
			// same backend and its connection.
			if(sw_sql == 0){
				// The flag is raised before the backend constructor runs; if the constructor
				// throws, the catch below clears it. With an empty db_s the ODBC backend is still
				// built, but the flag stays 0 and the check after the try returns 5.
				if(string.Empty != z_n.db_s){
					sw_sql = 1;
				}
				if("M" == z_n.db_s){
					sql_mssql();
				}else if("O" == z_n.db_s){
					sql_oracle();
				}else if("I" == z_n.db_s){
					sql_ibmdb2();
				}else if("P" == z_n.db_s){
					sql_postgresql();
				}else{
					sql_odbc();
				}
			}
		}catch(Exception e_ai){
			// Clearing the flag makes the next call try to create the backend again.
			sw_sql = 0;
			z_n.err_s = "RDBMS(" + z_n.db_s + ")" + e_ai.Message;
			return 5;
		}
		if(sw_sql == 0){
			z_n.err_s = "SQL No good(RDBMS NOT READY)";
			return 5;
		}
		int rc_li = 0;
		try{
		// A non-empty real_s picks the stored REAL or test password through password_l.pwddb_s. An
		// empty one (the LOGIN path, or a user-only login) uses encording_si as the password. The
		// backend's return code is passed through unchanged, and any exception becomes 5 with a
		// generic message.
		rc_li = sql_g(a_ai,option_si,login_id_s,!(string.Empty == real_s) ? password_l.pwddb_s(real_s == "REAL" ? z_n.password_real_s : z_n.password_test_s,"_PASSWORD_" + real_s,z_n,"OUT") : encording_si,sql_si,file_si,add_si,encording_si);
		}catch(Exception){
		  z_n.err_s = "SQL Error";
		  rc_li = 5;
		}
        return rc_li;
    }
	/// <summary>
	/// Each of these five bind methods creates one backend object for z_n and points both delegates
	/// at its methods. A new call replaces any earlier backend object of the same kind.
	/// </summary>
	private void sql_mssql(){
	sql_m_n = new sql_m_l(z_n);
	sql_g = new sql(sql_m_n.sql);
	close_g = new close_v(sql_m_n.close_v);
	}
	private void sql_oracle(){
	sql_o_n = new sql_o_l(z_n);
	sql_g = new sql(sql_o_n.sql);
	close_g = new close_v(sql_o_n.close_v);
	}
	private void sql_ibmdb2(){
	sql_i_n = new sql_i_l(z_n);
	sql_g = new sql(sql_i_n.sql);
	close_g = new close_v(sql_i_n.close_v);
	}
	private void sql_postgresql(){
		sql_p_n = new sql_p_l(z_n);
		sql_g = new sql(sql_p_n.sql);
		close_g = new close_v(sql_p_n.close_v);
	}
	private void sql_odbc(){
	sql_x_n = new sql_x_l(z_n);
	sql_g = new sql(sql_x_n.sql);
	close_g = new close_v(sql_x_n.close_v);
	}

//<summary>
//システム日付取得

//<returns></returns>
	public string sql_date_s(){
	// Takes the first eight characters of sql_time_s, so the failure value yields "????????".
	return(sql_time_s().Substring(0,8));
	}
//

//<summary>
//システム日時取得

//<returns></returns>
	public string sql_time_s(){
	// With no backend bound, the local clock is used and no database round trip happens.
	if(sw_sql == 0){
	return(z_n.datetime_s(DateTime.Now,0));
	}
	// Runs through sql_same, so it uses whatever login the last call set. A result is accepted
	// only if a first value exists with at least 8 characters.
	if(sql_same("SELECT " + z_n.db_n.now17_s  + " " + z_n.db_n.from_dual_s) == 0 && 0 < sql_a.Count && 8 <= ((string)sql_a[0]).Length){
	return((string)sql_a[0]);
	}
	// A string of question marks signals failure instead of an exception; sql_date_s relies on it
	// being at least 8 characters long.
	return("????????????????");
	}
//
//<summary>
//テーブル作成
//</summary>
	public int create_table(string table_si,string key_si,string data_si,string public_si,string usr_si,string cmd2_s){
	// Builds CREATE TABLE from two flat token lists (see the private overload). The key columns
	// collected along the way become index 0, which create_index turns into a primary key. Returns
	// 9 when define_table_b rejects the name, otherwise the first non-zero code met.
	int rc_li = 0;	// 戻り値
	string index_s = String.Empty;	// 索引分割
	if(!define_table_b(table_si,usr_si)){
	return(9);
	}

	string sep_s = String.Empty;	// ","
	string sql_s = "CREATE TABLE " + table_si + "(";
	// CREATE_TABLE2 leaves out the columns from z_n.z_create_s(). The separator then starts empty,
	// so the first parsed column gets no leading comma.
	if("CREATE_TABLE2" == cmd2_s){
	sep_s = String.Empty;
	}else{
	sql_s = sql_s + z_n.z_create_s();
	sep_s = ",";
	}
	if(String.Empty != key_si){
	// The "K" marker makes the parser append each key name to index_s. Data columns are parsed
	// next with no marker, so they are not indexed.
	if((rc_li = create_table(ref sql_s,ref index_s,key_si.Split(new char[]{','}),"K",usr_si,ref sep_s)) != 0){
	return(rc_li);
	}
	}
	if(String.Empty != data_si){
	if((rc_li = create_table(ref sql_s,ref index_s,data_si.Split(new char[]{','}),String.Empty,usr_si,ref sep_s)) != 0){
	return(rc_li);
	}
	}
	sql_s = sql_s + ")";
	if((rc_li = sql_usr(sql_s,usr_si)) != 0){
	return(rc_li);
	}
	// The primary key is created only when at least one key column was parsed; its failure code
	// becomes the result.
	if(String.Empty != index_s){
	return(create_index(table_si,"0",index_s,"UNIQUE",usr_si));
	}
	return(rc_li);
}
//
//<summary>
//テーブル作成
//</summary>
//<param name="sql_sr">SQL</param>
//<param name="keys_sr">index文</param>

//<param name="s_sxi">データ名配列</param>
//<param name="k_si">キー区分</param>
//<param name="usr_si">I/O/N 使用者区分</param>
//<param name="sep_sr">区切文字</param>
	private int create_table(ref string sql_sr,ref string keys_sr,string[] s_sxi,string k_si,string usr_si,ref string sep_sr){
	// Parses tokens of the form name,type[,len1[,len2]] and appends one definition per column.
	// Example: CODE,C,10,AMOUNT,D,9,2,MEMO,20 gives CODE as CHAR(10) (3 tokens), AMOUNT as
	// DECIMAL(9,2) (4 tokens), and MEMO as the engine's nchar type with length 20 (2 tokens, since
	// a numeric type token stands for a length). sql_sr and sep_sr are shared with the caller so
	// that the key and data passes join into one column list.
	int rc_li = 0;	// 戻り値
	int plus_i = 0;	// 増
	int i;
	int default1_i = 0;
	int length2_i = 0;
	string name_s = String.Empty;	// タイプ名
	// The step plus_i is set per column from its type, so a wrong type token shifts every later
	// column.
	for(i = 0;i < s_sxi.Length;i = i + plus_i){
	ArrayList wa_a = new ArrayList();
	string table_length1_s = String.Empty;
	string table_length2_s = String.Empty;

	if(String.Empty != k_si){
	// Key names are recorded before the type is checked, including columns whose type comes from
	// the dictionary.
	keys_sr = keys_sr + (!(String.Empty == keys_sr) ? "," : String.Empty) + z_n.dot_string_s(s_sxi[i]);
	}
	// The type token is expanded by get_type_long_s, e.g. D becomes DECIMAL. A missing type token
	// leaves the name empty, which fails the count check below.
	name_s = (i + 1) < s_sxi.Length ? get_type_long_s(s_sxi[i + 1].Trim()) : String.Empty;
	if("DECIMAL" == name_s){
	plus_i = 4;
	}else if(z_n.equal_b(name_s,"CHAR","VARCHAR","VARCHAR2","NCHAR","NVARCHAR","NVARCHAR2")){
	plus_i = 3;
	}else{
	plus_i = 2;
	// A "*" type takes type and lengths from the dictionary row for this name in the system
	// language. Only two tokens are consumed.
	if("*" == name_s){
	string sql_s = "SELECT ZZZZ_DEFAULT_TYPE,ZZZZ_DEFAULT_LENGTH1,ZZZZ_DEFAULT_LENGTH2 FROM " + m_real_dbo_zzzz_s() + "_I_DICTIONARY_TABLE WHERE ZZZZ_DATA_NAME=" + z_n.db_n.n_s + "'" + z_n.dot_string_s(s_sxi[i]).Replace("'","''") + "' AND ZZZZ_LANG='" + z_n.lang_system_s + "' AND Z_CANCEL=' '";
	// Exactly three values are expected (type, length1, length2). A missing row, or any other
	// count, fails with 5.
	if((rc_li = sql_dbo_zzzz(wa_a,sql_s)) != 0 || 3 != wa_a.Count){
	z_n.err_s = "Dictionary \"" + s_sxi[i] + "\" is not found";
	return(5);
	}
	name_s = (string)wa_a[0];
	table_length1_s = (string)wa_a[1];
	table_length2_s = (string)wa_a[2];
	// continue skips the count and length checks below, because the dictionary already supplied
	// the lengths.
	sql_sr = sql_sr + sep_sr + define_s(z_n.dot_string_s(s_sxi[i]),name_s,table_length1_s,table_length2_s,"*","*");
	sep_sr = ",";
	continue;
	}else if(z_n.to_int_b(ref default1_i,name_s,'0')){
	name_s = z_n.db_n.sql_nchar_s;
	table_length1_s = (i + 1) < s_sxi.Length ? s_sxi[i + 1].Trim() : "0";
	}
	}
	// Makes sure enough tokens remain. For example, a trailing AMOUNT,D,9 needs four tokens but
	// has three, so it fails with 5.
	if(s_sxi.Length < (i + plus_i)){
	z_n.err_s = "table(" + table_name_s + ") define count miss";
	return(5);
	}
	if(String.Empty == s_sxi[i].Trim()){
	z_n.err_s = "define_s(" + table_name_s + ")[" + i + "]data name is null";
	return(5);
	}
	// length1 has to pass z_n.to_int_b in its '0' mode, and length2 in its '+' mode, before either
	// is used.
	if(2 < plus_i){
	if(!z_n.to_int_b(ref default1_i,s_sxi[i + 2].Trim(),'0')){
	z_n.err_s = "define_s(" + table_name_s + ")[" + i + "]not digit or zero(" + s_sxi[i + 2].Trim() + ")";
	return(5);
	}
	table_length1_s = s_sxi[i + 2].Trim();
	}
	if(3 < plus_i){
	if(!z_n.to_int_b(ref length2_i,s_sxi[i + 3].Trim(),'+')){
	z_n.err_s = "define_s(" + table_name_s + ")[" + i + "]not digit(" + s_sxi[i + 3].Trim() + ")";
	return(5);
	}
	table_length2_s = s_sxi[i + 3].Trim();
	}
//
	sql_sr = sql_sr + sep_sr + define_s(z_n.dot_string_s(s_sxi[i]),name_s,table_length1_s,table_length2_s,"*","*");
	sep_sr = ",";
	}
	return(0);
}
//

//<summary>
//テーブル作成
//</summary>
//<param name="table_si">テーブル名(前にスキーマがあれば付く　XXX_I_DATAが無ければ付ける)</param>
//<param name="public_si">属性</param>
//<param name="usr_si">I/O/N 使用者区分</param>
public int create_table(string table_si,string public_si,string usr_si){
	// Recreates a table from table_a as filled by get_table with sw 1 (seven values per column)
	// and from index_a as filled by get_index, so get_table(name,1,usr) has to run first. Then
	// every index group in index_a is created in turn. Returns 9 for a rejected name and 5 when an
	// index fails.
	int rc_li = 0;	// 戻り値
	string add_s = String.Empty;	// UNIQUE
	string sql_s = String.Empty;	// SQL文
	string sql2_s = String.Empty;	// SQL文
	string index_s = String.Empty;	// 索引

	// define_table_b resets the table_* fields from table_si, so create_index names the indexes
	// after this table rather than the one read earlier.
	if(!define_table_b(table_si,usr_si)){
	return(9);
	}
	string sep_s = String.Empty;	// ","
	sql_s = "CREATE TABLE " + table_si + "(";
	types_a.Clear();
	// The step of 7 assumes the sw 1 layout: name, type, length1, length2, default, null flag,
	// index position.
	for(int i = 0;table_a.Count > i;i = i + 7){
	if(String.Empty != (string)table_a[i + 6]){
	sql2_s = sql2_s + (!(String.Empty == sql2_s) ? "," : String.Empty) + (string)table_a[i];
	}

	sql_s = sql_s + sep_s + define_s((string)table_a[i],(string)table_a[i + 1],(string)table_a[i + 2],(string)table_a[i + 3],(string)table_a[i + 4],(string)table_a[i + 5]);
	sep_s = ",";
	}
	sql_s = sql_s + ")";

	if((rc_li = sql_usr(sql_s,usr_si)) != 0){
	return(rc_li);
	}

	sql2_s = String.Empty;
	// Consecutive triples with the same IX form one index. Rows (0,0,A),(0,1,B),(1,0,C) give
	// create_index with "0" and "A,B", then with "1" and "C". A group is flushed when the IX
	// changes or the list ends.
	for(int i = 0;;i = i + 3){
	if(i >= index_a.Count || (i < index_a.Count && index_s != (string)index_a[i])){
//
//前行が変ったので、INDEX作成
	if(String.Empty != sql2_s){
	if(create_index(table_si,index_s,sql2_s,add_s,usr_si) != 0){
	return(rc_li=5);
	}
	}
	if(i >= index_a.Count){
	break;
	}
//

	index_s = (string)index_a[i];
	// UNIQUE is decided only by the first row of each group, i.e. whether its NO value is "0".
	add_s = "0" == (string)index_a[i + 1] ? "UNIQUE" : String.Empty;
	sql2_s = (string)index_a[i + 2];
	continue;

	}
	sql2_s = sql2_s + "," + (string)index_a[i + 2];
	}
	return(rc_li);
}
//

//<summary>
//INDEX取得
//</summary>

//<param name="usr_si">I/O/N 使用者区分</param>
	private int get_index(string usr_si){
//

//SQL INDEX取得
	string sql_s = link_set_b("SELECT ZZZZ_IX,ZZZZ_NO,ZZZZ_DATA_NAME FROM",table_top_sys_s + "ZZZZ_SYS_" + table_mast_work_s + "_" + table_permission_s + "_INDEX_VIEW","XX","WHERE ZZZZ_NAME=" + z_n.db_n.n_s + "'" + table_name_s.Replace("'","''") + "'") + (!(String.Empty != table_user_s) ? String.Empty : " AND ZZZZ_USER='" + table_user_s.Replace("'","''") + "'") + " ORDER BY ZZZZ_IX,ZZZZ_NO";
	// Reads the index view under table_top_sys_s for table_name_s into index_a as triples. The
	// user filter is added only when table_user_s is non-empty. link_set_b rewrites the base query
	// for four-part linked names on MSSQL.
	return(sql_dbo_zzzz(index_a,sql_s));
	}
//

//<summary>
//リンクサーバ取得
//</summary>

//<param name="s2_si">~</param>
	public string link_set_b(string s2_si,string s3_si,string s4_si,string s5_si){
	// With MSSQL and a four-part name, the query is sent through OPENQUERY on the first part with
	// its quotes doubled. Example: LNK.DB1.DBO.V with alias XX gives SELECT * FROM
	// OPENQUERY(LNK,'... DB1.DBO.V XX ...') AS XX. An empty second part drops its dot, leaving
	// DBO.V.
	var s3_sxi = s3_si.Split(new char[]{'.'});
	if("M" == z_n.db_s && s3_sxi.Length == 4){
	return "SELECT * FROM OPENQUERY(" + s3_sxi[0] + ",'" + 
	(s2_si + " "+s3_sxi[1]+(String.Empty != s3_sxi[1] ? "." : String.Empty)+s3_sxi[2]+"."+s3_sxi[3]+" " + s4_si + " " + s5_si).Replace("'","''")
	+ "') " + (String.Empty != s4_si ? "AS " : String.Empty) + s4_si;
	}else{
	// In every other case the four parts are joined with spaces, unchanged.
	return s2_si
	+ " "+s3_si+" " + s4_si + " " + s5_si;
	}
}
//<summary>
//テーブル属性配列取得
//</summary>

//<param name="sw_ii">0=テーブルのみ 1=テーブル + KEY 2=テーブル + KEY + 辞書の多想</param>
//<returns>0=以下の時 1=table無し 2=特記</returns>
	public int get_table(string s_si,int sw_ii,string usr_si){
//SQL テーブル属性取得
	int rc_li = 0;
	// The result of define_table_b is not checked here; an unknown table shows up as code 1 from
	// get_table.
	define_table_b(s_si,usr_si);
	if((rc_li = get_table(sw_ii,usr_si)) != 0){
	return(rc_li);
	}
	// Any sw other than 0 also loads index_a, overwriting the previous index list.
	if(sw_ii != 0){

//SQL INDEX取得
	rc_li = get_index(usr_si);
	}
	return(rc_li);
}

//<summary>
//辞書属性配列追加実行
//</summary>
//<param name="a_ai">テーブルデータ列</param>
//<param name="s_si">データ名(,で区切る)</param>
public int set_dictionary(System.Collections.ArrayList a_ai,string s_si){
		// For each comma-separated name, loads its dictionary row into table_a and upserts entries
		// keyed with the prefix "&", such as &TITLE&CODE. Stops at the first name that is missing
		// or fails, and returns that code.
		int rc_li = 0;
		string[] s_sx = s_si.Split(new char[]{','});
		for(int i = 0;i < s_sx.Length;i++){
			if((rc_li = get_dictionary(s_sx[i])) != 0){
				return rc_li;
			}
			set_dictionary2(a_ai,0,"&");
		}
		return 0;
	}

//<summary>
//辞書属性配列取得実行
//</summary>
//<returns>0=以下の時 1=no record 5=error</returns>
	private int get_dictionary(string s_si){
		int rc_li = 0;
		System.Collections.ArrayList a_a = new System.Collections.ArrayList();
		// The SELECT list follows the 23 ZZZZ_* offsets. DEFAULT is derived from the type ('(0)'
		// for numbers, the engine's now/date expressions, otherwise a quoted space), NULL is fixed
		// to '0' and NO to a space, so dictionary columns count as non-key. When the user language
		// differs from the system one, title and message come from a left join in that language.
		var sql_s = "SELECT T.ZZZZ_DATA_NAME,T.ZZZZ_DEFAULT_TYPE,T.ZZZZ_DEFAULT_LENGTH1,T.ZZZZ_DEFAULT_LENGTH2,CASE WHEN T.ZZZZ_DEFAULT_TYPE IN('INT','DECIMAL','FLOAT') THEN '(0)' WHEN T.ZZZZ_DEFAULT_TYPE IN('DATETIME','TIMESTAMP') THEN '" + z_n.db_n.now0_s + "' WHEN T.ZZZZ_DEFAULT_TYPE IN('DATE') THEN '" + z_n.db_n.now_date_s + "' ELSE ''' ''' END,'0',' ',T.ZZZZ_TYPE1,T.ZZZZ_TYPE2,T.ZZZZ_LENGTH1,T.ZZZZ_LENGTH2,T" + (z_n.lang_s != z_n.lang_system_s ? "1" : String.Empty) + ".ZZZZ_TITLE,T" + (z_n.lang_s != z_n.lang_system_s ? "1" : String.Empty) + ".ZZZZ_MESSAGE,T.ZZZZ_CHECK,T.ZZZZ_CHECK61,T.ZZZZ_CHECK62,T.ZZZZ_CHECK63,T.ZZZZ_CHECK64,T.ZZZZ_CHECK65,T.ZZZZ_CHECK66,T.ZZZZ_DEFAULT_TYPE,T.ZZZZ_DEFAULT_LENGTH1,T.ZZZZ_DEFAULT_LENGTH2 FROM  " + m_real_dbo_zzzz_s() + "_I_DICTIONARY_TABLE T" + (z_n.lang_s != z_n.lang_system_s ? " LEFT JOIN " + m_real_dbo_zzzz_s() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZ_LANG='" + z_n.lang_s + "' AND T1.ZZZZ_DATA_NAME=T.ZZZZ_DATA_NAME AND T1.Z_CANCEL=' '" : String.Empty) + " WHERE T.ZZZZ_LANG='" + z_n.lang_system_s + "' AND T.ZZZZ_DATA_NAME=" + z_n.db_n.n_s + "'" + s_si.Replace("'","''") + "' AND T.Z_CANCEL=' '";
		if((rc_li = sql_dbo_zzzz(a_a,sql_s)) != 0){
			return rc_li;
		}
		// The row count comes from z_n.db_record_cnt as left by the backend. 0 means not found and
		// returns 1.
		if(z_n.db_record_cnt == 0){
			z_n.db_error_s = z_n.db_n.not_found_s;
			z_n.err_s = "Dictionary \"" + s_si + "\" is not found";
			return(1);
		}
		// table_a is replaced only on success, so a missing name leaves the previous rows in
		// place.
		table_a = a_a;
		return(rc_li);
	}
//<summary>
//テーブル属性配列取得実行
//</summary>

//<param name="sw_ii">0=テーブルのみ 1=テーブル + KEY 2=テーブル + KEY + 辞書の多想</param>
//<returns>0=以下の時 1=no record 5=error</returns>
	private int get_table(int sw_ii,string usr_si){
//

//SQL テーブル属性
	int rc_li = 0;	// 戻り値
	// Loads the column rows for the table that define_table_b selected. sw 0 gives 2 values per
	// column, sw 1 gives 7 (adding lengths, default, null flag and primary-index position), and sw
	// 2 gives 23 (adding the dictionary fields in ZZZZ_* order).
	System.Collections.ArrayList a_a = new System.Collections.ArrayList();	// テーブルデータ列
//
	bool sw_b = false;
	// A prefix such as LNK.DB1.DBO. splits into four parts (the last one empty). On MSSQL the
	// catalog prefix then becomes DB1.DBO. and the whole query is later wrapped in OPENQUERY on
	// LNK.
	string[] aux_sx = table_top_sys_s.Split('.');
	var top_sys_s = this.table_top_sys_s;
	if("M"==z_n.db_s && aux_sx.Length == 4){
		sw_b = true;
		top_sys_s = aux_sx[1]+(string.Empty!=aux_sx[1]? ".":"") + aux_sx[2]+".";
	}
	
	// On PostgreSQL a column length of 0 or less falls back to the dictionary lengths, which is
	// why the dictionary join is added there even when sw is not 2.
	var sql_s = "SELECT C.ZZZZ_DATA_NAME,C.ZZZZ_DEFAULT_TYPE"
	+ (sw_ii != 0 
		? (z_n.db_s != "P" 
			? ",C.ZZZZ_DEFAULT_LENGTH1,C.ZZZZ_DEFAULT_LENGTH2"
			: ",CASE WHEN C.ZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZ_DEFAULT_LENGTH1 ELSE COALESCE(T.ZZZZ_DEFAULT_LENGTH1,0) END,CASE WHEN C.ZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZ_DEFAULT_LENGTH2 ELSE COALESCE(T.ZZZZ_DEFAULT_LENGTH2,0) END") 
			+ ",C.ZZZZ_DEFAULT,C.ZZZZ_NULL,I.ZZZZ_NO" 
		: String.Empty) 
	+ (sw_ii == 2 
		? ",T.ZZZZ_TYPE1,T.ZZZZ_TYPE2,T.ZZZZ_LENGTH1,T.ZZZZ_LENGTH2,T" + (z_n.lang_s != z_n.lang_system_s ? "1" : String.Empty) + ".ZZZZ_TITLE,T" + (z_n.lang_s != z_n.lang_system_s ? "1" : String.Empty) + ".ZZZZ_MESSAGE,T.ZZZZ_CHECK,T.ZZZZ_CHECK61,T.ZZZZ_CHECK62,T.ZZZZ_CHECK63,T.ZZZZ_CHECK64,T.ZZZZ_CHECK65,"
		+ "T.ZZZZ_CHECK66,T.ZZZZ_DEFAULT_TYPE,T.ZZZZ_DEFAULT_LENGTH1,T.ZZZZ_DEFAULT_LENGTH2" 
		: String.Empty) 
	+ " FROM " 
	+ top_sys_s + "ZZZZ_SYS_" + table_mast_work_s + "_" + table_permission_s + "_COLUMN_VIEW  C" 
	+ (sw_ii != 0 
		? " LEFT JOIN " + top_sys_s + "ZZZZ_SYS_" + table_mast_work_s + "_" + table_permission_s + "_INDEX_VIEW I ON C.ZZZZ_NAME=I.ZZZZ_NAME "
		+ "AND C.ZZZZ_USER=I.ZZZZ_USER AND I.ZZZZ_IX='0' AND C.ZZZZ_DATA_NAME=I.ZZZZ_DATA_NAME" 
		: String.Empty) 
	+ (sw_ii == 2 || z_n.db_s == "P" 
		? " LEFT JOIN " + m_real_dbo_zzzz_s() + "_I_DICTIONARY_TABLE T ON T.ZZZZ_LANG='" + z_n.lang_system_s 
		+ "' AND T.ZZZZ_DATA_NAME=C.ZZZZ_DATA_NAME AND T.Z_CANCEL=' '" + (z_n.lang_s != z_n.lang_system_s ? " LEFT JOIN " 
		+ m_real_dbo_zzzz_s() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZ_LANG='" + z_n.lang_s + "' AND T1.ZZZZ_DATA_NAME=C.ZZZZ_DATA_NAME AND T1.Z_CANCEL=' '" 
		: String.Empty) 
		: String.Empty) 
	+ " WHERE C.ZZZZ_NAME=" + z_n.db_n.n_s + "'" + table_name_s.Replace("'","''") + "'" 
	+ (!(String.Empty != table_user_s) 
		? String.Empty 
		: " AND C.ZZZZ_USER='" + table_user_s.Replace("'","''") + "'") 
	+ " ORDER BY C.ZZZZ_SEQ";
	// The wrap doubles every quote in the built query, so the filters inside stay valid string
	// literals.
	if(sw_b){
		sql_s = "SELECT * FROM OPENQUERY("+aux_sx[0]+",'"+sql_s.Replace("'","''")+"')";
	}
	
	if((rc_li = sql_dbo_zzzz(a_a,sql_s)) != 0){
	return(rc_li);
	}
	// An empty result reports the table as not found with code 1 and leaves table_a as it was.
	if(z_n.db_record_cnt == 0){
	z_n.db_error_s = z_n.db_n.not_found_s;
	z_n.err_s = "Table \"" + table_name_s + "\" is not found";
	return(1);
	}
	table_a = a_a;
	return(rc_li);
	}
//

//<summary>
//テーブル属性配列取得実行(permission)
//</summary>

//<returns>0=以下の時 5=error</returns>
	private int get_permission(){
//

//SQL 属性一覧
	int rc_li = 0;	// 戻り値
	// Replaces table_a with pairs of permission and user kind. Column metadata loaded earlier is
	// no longer there afterwards.
	System.Collections.ArrayList a_a = new System.Collections.ArrayList();	// テーブルデータ列
//

	string sql_s = "SELECT ZZZZ_PERMISSION,ZZZZ_USER FROM " + m_real_dbo_zzzz_s() + "_I_PERMISSION_TABLE WHERE ZZZZ_NAME=" + z_n.db_n.n_s + "'" + table_name_s.Replace("'","''") + "' AND Z_CANCEL=' ' ORDER BY 1";
	if((rc_li = sql_dbo_zzzz(a_a,sql_s)) != 0){
	return(rc_li);
	}
//
// 戻ってきた table_a にデータが格納されている

	table_a = a_a;
	return(rc_li);
}
//

//<summary>
//データセット作成
//</summary>


//<param name="name_si">名</param>
//<param name="data_si">データ</param>
//<param name="type1_si">タイプ</param>
	private void set_table_add_v(System.Collections.ArrayList a_ai,string name_si,string data_si,string type1_si){
	// A linear search by exact name makes this an upsert, so later calls with the same key
	// overwrite earlier values; set_table relies on this for C, C2 and C3.
	for(int i = 0;a_ai.Count > i;i++){
	if(name_si == ((data_l)a_ai[i]).name_s){
	((data_l)a_ai[i]).data_s = data_si;
	((data_l)a_ai[i]).type1_s = String.Empty != type1_si ? type1_si : " ";
	return;
	}
	}
	// A new entry keeps type1_si as passed, even when empty, whereas an update stores " " for an
	// empty type.
	a_ai.Add(new data_l(name_si,data_si,type1_si,z_n));
	}
//

//<summary>
//テーブル属性配列へ追加
//</summary>
//<param name="a_ai">テーブルデータ列</param>
//<param name="i_ii">table行</param>
//<param name="name_si">キー</param>
//<returns>0=以下の時 5=error</returns>
	public int set_dictionary2(System.Collections.ArrayList a_ai,int i_ii,string name_si){
//

//辞書
	int table_length1_i = 0;	// テーブル属性配列へ追加
	// Turns the 23-value row at i_ii of table_a into named entries, each keyed name_si + field +
	// "&" + column name. It first normalizes lengths and type markers inside table_a itself, so
	// the row is changed for later readers. It then adds derived entries (C, C2, C3, CHECK1,
	// CHECK2, SECTION, LEFT, DATA, DATA2, SET, SET2, DEFINE) that pack define, check and title
	// data into brace-delimited strings. Always returns 0.
	int default_length1_i = 0;	// テーブル属性配列へ追加
	int default_length2_i = 0;	// テーブル属性配列へ追加
	int length2_i = 0;	// テーブル属性配列へ追加

	string define2_s = String.Empty;	// テーブル属性配列へ追加
	string sql_s = String.Empty;	// テーブル属性配列へ追加
	string check_s = String.Empty;	// テーブル属性配列へ追加
	string check2_s = String.Empty;	// テーブル属性配列へ追加
	string edit_data1_s = String.Empty;	// テーブル属性配列へ追加
	string edit_x_s = String.Empty;	// テーブル属性配列へ追加
	string title_s = String.Empty;	// テーブル属性配列へ追加

	// Index-aligned with the ZZZZ_* offsets. The names form the middle of the key, e.g.
	// &LENGTH1&CODE.
	string[] field_sx = {"NANE","TABLE_TYPE","TABLE_LENGTH1","TABLE_LENGTH2","DEFAULT","NULL","NO","TYPE1","TYPE2","LENGTH1","LENGTH2","TITLE","MESSAGE","CHECK","CHECK61","CHECK62","CHECK63","CHECK64","CHECK65","CHECK66","DICTIONARY_TYPE","DICTIONARY_LENGTH1","DICTIONARY_LENGTH2"
	};	// テーブル属性配列へ追加


// ZZZZ_CHECK
	if(z_n.equal_b((string)table_a[i_ii + ZZZZ_CHECK],"CHECK1","CHECK2","SECTION")){
		// For these check kinds the check text is stored across CHECK61 to CHECK66 and is joined
		// back together here.
		sql_s = (string)table_a[i_ii + ZZZZ_CHECK61] + (string)table_a[i_ii + ZZZZ_CHECK62] + (string)table_a[i_ii + ZZZZ_CHECK63] + (string)table_a[i_ii + ZZZZ_CHECK64] + (string)table_a[i_ii + ZZZZ_CHECK65] + (string)table_a[i_ii + ZZZZ_CHECK66];
	}else{
		// A name starting with "?_MP_" plus the job permission and "?" has its first nine
		// characters swapped for "?_M", so the program's table and the check table compare in the
		// same form.
		var link_s=!z_n.program_n.table_s.StartsWith("?_MP_" + z_n.program_n.job_permission_s + "?")? z_n.program_n.table_s:"?_M" + z_n.program_n.table_s.Substring(9);
		var link2_s=!((string)table_a[i_ii + ZZZZ_CHECK61]).StartsWith("?_MP_" + z_n.program_n.job_permission_s + "?")? (string)table_a[i_ii + ZZZZ_CHECK61]:"?_M" + ((string)table_a[i_ii + ZZZZ_CHECK61]).Substring(9);
		// The lookup SQL is built only when the check table is set and differs from the program's
		// own table.
		if(link_s != link2_s && string.Empty != link2_s){
			edit_data1_s = String.Empty;
			edit_x_s = z_n.check_and_s((string)table_a[i_ii + ZZZZ_CHECK],(string)table_a[i_ii + ZZZZ_CHECK63],(string)table_a[i_ii + ZZZZ_CHECK64],(string)table_a[i_ii + ZZZZ_CHECK65],(string)table_a[i_ii + ZZZZ_CHECK66]);
			if(((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX")){
				// LISTBOX1 selects CHECK62 only. Other LISTBOX kinds add CHECK63; LISTBOX22 orders
				// by column 2 instead of 1, and a kind ending in D sorts descending. ?_X? is kept
				// as a placeholder alias in the text.
				sql_s = "SELECT DISTINCT ?_X?." + (string)table_a[i_ii + ZZZZ_CHECK62] + (!((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX1") ? ",?_X?." + (string)table_a[i_ii + ZZZZ_CHECK63] : String.Empty) + " FROM " + link2_s + " ?_X?" + Environment.NewLine + " WHERE ?_X?.Z_CANCEL=' ' " + Environment.NewLine + edit_x_s + " ORDER BY " + (!((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX22") ? "1" : "2" ) + (!((string)table_a[i_ii + ZZZZ_CHECK]).EndsWith("D") ? String.Empty : " DESC");
			}
			if(z_n.equal_b((string)table_a[i_ii + ZZZZ_CHECK],"SECTION1","SECTION2")){
				// SECTION1 only checks that the entered value exists in CHECK62. SECTION2 also
				// sets the CHECK63 value; a miss goes to the ERROR{} part.
				edit_data1_s = "SQL_SET{" + (!("SECTION1" == (string)table_a[i_ii + ZZZZ_CHECK]) ? "?_SET??_X?." + (string)table_a[i_ii + ZZZZ_CHECK63] : String.Empty) + "}{SELECT DISTINCT " + (!("SECTION1" == (string)table_a[i_ii + ZZZZ_CHECK]) ? "?_X?." + (string)table_a[i_ii + ZZZZ_CHECK63] : "' '") + " FROM " + link2_s + " ?_X?" + Environment.NewLine + " WHERE ?_X?." + (string)table_a[i_ii + ZZZZ_CHECK62] + "='?_DATA?'" + Environment.NewLine + edit_x_s + " AND ?_X?.Z_CANCEL=' '}ERROR{};";
			}
			if(((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX2")){
				// For LISTBOX2 kinds the edit text instead copies CHECK63 from the list box
				// comment.
				edit_data1_s = "SET{?_SET??_X?." + (string)table_a[i_ii + ZZZZ_CHECK63] + "=_LIST_BOX_COMMENT};";
			}
		}
	}


	// A plain SECTION uses the joined check text directly as its edit text.
	if("SECTION" == (string)table_a[i_ii + ZZZZ_CHECK]){
	edit_data1_s = sql_s.Trim();
	}

//LENGTH1
	z_n.to_int_b(ref table_length1_i,(string)table_a[i_ii + ZZZZ_LENGTH1],'+');
	// Length clamp: with DEFAULT_LENGTH1 20, LENGTH1 30 or 0 becomes 20 and 12 stays 12. FLOAT
	// only takes the default when LENGTH1 is 0.
	z_n.to_int_b(ref default_length1_i,(string)table_a[i_ii + ZZZZ_DEFAULT_LENGTH1],'+');
	if(z_n.equal_b((string)table_a[i_ii + ZZZZ_DEFAULT_TYPE],"FLOAT")){
	if(table_length1_i == 0){
	table_length1_i = default_length1_i;
	}
	}else if(table_length1_i > default_length1_i || table_length1_i == 0 ){
	table_length1_i = default_length1_i;
	}


	// Sets TYPE1 from the database type: date/time types get E, INT and DECIMAL get "-" unless
	// "+", and FLOAT gets F. INT and FLOAT also force LENGTH2 to 0.
	switch((string)table_a[i_ii + ZZZZ_DEFAULT_TYPE]){
	case "DATETIME":
	case "DATE":
	case "TIMESTAMP":
	table_a[i_ii + ZZZZ_TYPE1] = "E";
	break;
	case "INT":
	if("+" != (string)table_a[i_ii + ZZZZ_TYPE1]){
	table_a[i_ii + ZZZZ_TYPE1] = "-";
	}
	table_a[i_ii + ZZZZ_LENGTH2] = "0";
	break;
	case "DECIMAL":
	if("+" != (string)table_a[i_ii + ZZZZ_TYPE1]){
	table_a[i_ii + ZZZZ_TYPE1] = "-";
	}
	z_n.to_int_b(ref default_length2_i,(string)table_a[i_ii + ZZZZ_DEFAULT_LENGTH2],'+');
	z_n.to_int_b(ref length2_i,(string)table_a[i_ii + ZZZZ_LENGTH2],'+');
	// A DECIMAL scale above the default, or 0, is replaced by the default scale and written back.
	// Otherwise it is left as stored.
	if(length2_i > default_length2_i || length2_i == 0 ){
	length2_i = default_length2_i;
	table_a[i_ii + ZZZZ_LENGTH2] = String.Empty + length2_i;
	}
	break;
	case "FLOAT":
	table_a[i_ii + ZZZZ_TYPE1] = "F";
	table_a[i_ii + ZZZZ_LENGTH2] = "0";
	break;
	default:
	// For character and other types, numeric markers (+, -, F) turn into 9 and E turns into T.
	switch((string)table_a[i_ii + ZZZZ_TYPE1]){
	case "+":
	case "-":
	case "F":
	table_a[i_ii + ZZZZ_TYPE1] = "9";
	break;
	case "E":
	table_a[i_ii + ZZZZ_TYPE1] = "T";
	break;
	}
	break;
	}
	table_a[i_ii + ZZZZ_LENGTH1] = String.Empty + table_length1_i;
	// Publishes all 23 values, changing a single space to empty first, so the DEFINE and DATA
	// strings built below see empty fields.
	for(int i = 0;23 > i;i = i + 1){
//
	if(" " == (string)table_a[i_ii + i]){
	table_a[i_ii + i] = String.Empty;
	}
	set_table_add_v(a_ai,name_si + field_sx[i] + "&" + (string)table_a[i_ii],(string)table_a[i_ii + i],String.Empty);
	}
	// Read after the blanking loop, so a blank TYPE1 gives ' ' here.
	char type1_c = (((string)table_a[i_ii + ZZZZ_TYPE1]).Length == 0 ? ' ' : ((string)table_a[i_ii + ZZZZ_TYPE1])[0]);	// 置換
	char type_c = (((string)table_a[i_ii + ZZZZ_DEFAULT_TYPE]).Length == 0 ? ' ' : ((string)table_a[i_ii + ZZZZ_DEFAULT_TYPE])[0]);	// 先頭の文字
	// get_create_s always starts with a comma, which Substring(1) removes. DECIMAL 9,2 gives C =
	// AMOUNT,D,9,2 and C2 = D,9,2; NCHAR 10 gives C2 = 10.
	string type3_s = get_create_s(i_ii,type_set_b(i_ii));	// INTや編集文字の(n)と(m,n)を付ける
	set_table_add_v(a_ai,name_si + "C&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],(string)table_a[i_ii + ZZZZ_DATA_NAME] + "," + type3_s.Substring(1),String.Empty);
	set_table_add_v(a_ai,name_si + "C2&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],type3_s.Substring(1),String.Empty);
	// C3 uses the dictionary default type, with a length for types whose first letter is C, N, V
	// or D, and a second length for D.
	set_table_add_v(a_ai,name_si + "C3&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],(string)table_a[i_ii + ZZZZ_DEFAULT_TYPE] + (!z_n.equal_b(type_c,'C','N','V','D') ? String.Empty : "(" + (string)table_a[i_ii + ZZZZ_DEFAULT_LENGTH1] + (type_c != 'D' ? String.Empty : "," + (string)table_a[i_ii + ZZZZ_DEFAULT_LENGTH2] ) + ")"),String.Empty);
//
	if("CHECK1" == (string)table_a[i_ii + ZZZZ_CHECK]){
	check_s = sql_s.Trim();
	}
	// CHECK2 and both LISTBOX families take the check SQL as their second check. Only CHECK2
	// publishes it under the CHECK2 key.
	if("CHECK2" == (string)table_a[i_ii + ZZZZ_CHECK] || ((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX1") || ((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX2")){
	check2_s = sql_s.Trim();
	}
	set_table_add_v(a_ai,name_si + "CHECK1&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],check_s,String.Empty);
	set_table_add_v(a_ai,name_si + "CHECK2&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],!("CHECK2" == (string)table_a[i_ii + ZZZZ_CHECK]) ? String.Empty : check2_s,String.Empty);
	set_table_add_v(a_ai,name_si + "SECTION&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],!("SECTION" == (string)table_a[i_ii + ZZZZ_CHECK]) ? String.Empty : edit_data1_s,String.Empty);

//
//DEFINE
	define2_s = (string)table_a[i_ii + ZZZZ_LENGTH1] + "," + (string)table_a[i_ii + ZZZZ_LENGTH2] + "," + (string)table_a[i_ii + ZZZZ_TYPE1] + "," + (string)table_a[i_ii + ZZZZ_TYPE2];
//
	edit_x_s = !((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX2") && !((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("SECTION2") ? String.Empty : (string)table_a[i_ii + ZZZZ_CHECK62] + Environment.NewLine + z_n.check_and_s((string)table_a[i_ii + ZZZZ_CHECK],(string)table_a[i_ii + ZZZZ_CHECK63],(string)table_a[i_ii + ZZZZ_CHECK64],(string)table_a[i_ii + ZZZZ_CHECK65],(string)table_a[i_ii + ZZZZ_CHECK66]) + Environment.NewLine + " AND ?_X?.Z_CANCEL=' '";
//
	set_table_add_v(a_ai,name_si + "LEFT&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],edit_x_s,String.Empty);
//
	edit_x_s = "{" + define2_s + "}{" + check_s.Trim() + "}{" + check2_s.Trim() + "}{" + (string)table_a[i_ii + ZZZZ_MESSAGE] + "}{" + (string)table_a[i_ii + ZZZZ_CHECK] + "}{" + (!z_n.equal_b((string)table_a[i_ii + ZZZZ_CHECK],"SECTION","CHECK1","CHECK2") ? (string)table_a[i_ii + ZZZZ_CHECK61] : String.Empty) + "}{" + edit_x_s + "}{{" + edit_data1_s + "}}" + (string)table_a[i_ii + ZZZZ_TITLE];
//
//data
	set_table_add_v(a_ai,name_si + "DATA&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],(string)table_a[i_ii + ZZZZ_DATA_NAME] + edit_x_s,String.Empty);
	// DATA2 holds the same packed string as DATA without the leading name:
	// {define}{check1}{check2}{message}{check kind}{check table unless SECTION/CHECK1/CHECK2}{left
	// join}{{edit}}title.
	set_table_add_v(a_ai,name_si + "DATA2&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],edit_x_s,String.Empty);
//
//SET
	title_s = "," + (!z_n.equal_b(type1_c,'+','-') ? String.Empty : (string)table_a[i_ii + ZZZZ_LENGTH2]) + "," + (!z_n.equal_b(type1_c,'+','-','E','F','!') ? ( z_n.TYPE1_NCHAR_S.IndexOf(type1_c) != -1 ? "/" : "H" ) : (string)table_a[i_ii + ZZZZ_TYPE1]) + "," + (!z_n.equal_b((string)table_a[i_ii + ZZZZ_TYPE2],"I","X") ? (string)table_a[i_ii + ZZZZ_TYPE2] : String.Empty) + "}" + (string)table_a[i_ii + ZZZZ_TITLE];
	set_table_add_v(a_ai,name_si + "SET&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],(string)table_a[i_ii + ZZZZ_DATA_NAME] + "{" + (!("1" == (string)table_a[i_ii + ZZZZ_LENGTH1]) ? (string)table_a[i_ii + ZZZZ_LENGTH1] : "2") + title_s,String.Empty);
	set_table_add_v(a_ai,name_si + "SET2&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],(string)table_a[i_ii + ZZZZ_DATA_NAME] + "{" + title_s,String.Empty);
	set_table_add_v(a_ai,name_si + "DEFINE&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],define2_s,String.Empty);
	return(0);
	}
//
//<summary>
//テーブル属性配列へ追加
//</summary>
//<param name="a_ai">テーブルデータ列</param>
//<param name="name_si">キー</param>
//<param name="s_si">table名</param>
//<returns>0=以下の時 1=特記</returns>
	public int set_table(System.Collections.ArrayList a_ai,string name_si,string s_si,string usr_si){
//

//table
	int rc_li = 0;	// 戻り値
	// Builds the full entry set for one table into a_ai: table name, per-column entries, column
	// lists, counts, index lists and Z_ column flags. It loads table_a with get_table(2) and
	// index_a with get_index, and returns their first non-zero code.
	int index_ii = -1;	// テーブル属性配列へ追加
	int key_i = 0;	// テーブル属性配列へ追加
	int key_count_i = 0;	// テーブル属性配列へ追加
	int data_i = 0;	// テーブル属性配列へ追加
	int all_i = 0;	// テーブル属性配列へ追加

	string all_s = String.Empty;	// テーブル属性配列へ追加
	string alls_s = String.Empty;	// テーブル属性配列へ追加
	string datas_s = String.Empty;	// テーブル属性配列へ追加
	string datac_s = String.Empty;	// テーブル属性配列へ追加
	string keysc_s = String.Empty;	// テーブル属性配列へ追加
	string datasc_s = String.Empty;	// テーブル属性配列へ追加
	string datass_s = String.Empty;	// テーブル属性配列へ追加
	string create_s = String.Empty;	// テーブル属性配列へ追加
	string wtype_s = String.Empty;	// テーブル属性配列へ追加
	string type_short_s = String.Empty;	// テーブル属性配列へ追加
	string key_s = String.Empty;	// テーブル属性配列へ追加
	string tables_s = String.Empty;	// テーブル属性配列へ追加
	string works_s = String.Empty;	// テーブル属性配列へ追加
	string workk_s = String.Empty;	// テーブル属性配列へ追加
	string kind_s = String.Empty;	// テーブル属性配列へ追加
	string prefix_s = String.Empty;	// テーブル属性配列へ追加

	// The prefix is normalized so that keys read &T.KEY, &T.ALL_1 and so on for name T, and &KEY
	// for an empty name.
	if(String.Empty == name_si){
	name_si = "&";
	}else{
	if(!name_si.StartsWith("&")){
	name_si = "&" + name_si;
	}
	name_si = name_si + ".";
	}
	// The result of define_table_b is ignored; get_table reports an unknown table as 1.
	define_table_b(s_si,usr_si);
	if((rc_li = get_table(2,usr_si)) != 0){
	return(rc_li);
	}
	if((rc_li = get_index(usr_si)) != 0){
	return(rc_li);
	}
	set_table_add_v(a_ai,name_si + "TABLE",s_si,String.Empty);
	// Flags are reset on every call, because z_value_sx is shared and keeps values from the
	// previous table otherwise.
	for(int i = 0;i < z_value_sx.Length;i++){
	z_value_sx[i] = "0";
	}
	// Columns whose names start with Z_ only set flags; they get no column entries and are not
	// counted.
	for(int i = 0,k=1;table_a.Count > i;i += 23){
	if(((string)table_a[i]).StartsWith("Z_")){
	if((k = Array.IndexOf(Z_NAME_SX,(string)table_a[i])) != -1){
	z_value_sx[k] = "1";
	}
	}else{
//
//ALL,WORK
	all_i++;
	all_s = all_s + (!(String.Empty == all_s) ? "," : String.Empty) + (string)table_a[i];

	wtype_s = type_set_b(i);
	type_short_s = get_type_short_s(wtype_s);
	// WORK names encode the type: DECIMAL scale 2 gives W2.AMOUNT, INT gives W0.X, VARCHAR gives
	// WC.X, NVARCHAR gives WN.X and DATETIME gives WE.X.
	create_s = "W" + ("D" == type_short_s ? (string)table_a[i + 3] : "I" == type_short_s ? "0" : "V" == type_short_s ? "C" : type_short_s.Substring(0,1)) + "." + (string)table_a[i];
	alls_s = alls_s + (!(String.Empty == alls_s) ? "," : String.Empty) + create_s;
	datac_s = get_create_s(i,wtype_s);

//KEY部分
	if(String.Empty == (string)table_a[i + 6]){
	key_i = data_i = data_i + 1;
	kind_s = String.Empty;
	prefix_s = "DATA_";
	datas_s = datas_s + (!(String.Empty == datas_s) ? "," : String.Empty) + (string)table_a[i];
	datasc_s = datasc_s + (!(String.Empty == datasc_s) ? "," : String.Empty) + (string)table_a[i] + datac_s;
	datass_s = datass_s + (!(String.Empty == datass_s) ? "," : String.Empty) + create_s;
	}else{
	key_i = key_count_i = key_count_i + 1;
	kind_s = "K";
	prefix_s = "KEY_";
	key_s = key_s + (!(String.Empty == key_s) ? "," : String.Empty) + (string)table_a[i];
	keysc_s = keysc_s + (!(String.Empty == keysc_s) ? "," : String.Empty) + (string)table_a[i] + datac_s;
	workk_s = workk_s + (!(String.Empty == workk_s) ? "," : String.Empty) + create_s;
	}
	// set_dictionary2 runs first, and the C, C2 and C3 entries below then overwrite its values
	// with ones based on the type chosen by type_set_b.
	set_dictionary2(a_ai,i,name_si);

	set_table_add_v(a_ai,name_si + "KEY&" + (string)table_a[i],kind_s,String.Empty);
	set_table_add_v(a_ai,name_si + "ALL_" + all_i,(string)table_a[i],String.Empty);
	set_table_add_v(a_ai,name_si + "WORK_" + all_i,create_s,String.Empty);
	set_table_add_v(a_ai,name_si + prefix_s + key_i,(string)table_a[i],String.Empty);
	set_table_add_v(a_ai,name_si + prefix_s + "KEY_" + key_i,kind_s,String.Empty);
	set_table_add_v(a_ai,name_si + prefix_s + "CREATE_" + key_i,(string)table_a[i] + datac_s,String.Empty);
	set_table_add_v(a_ai,name_si + "C&" + (string)table_a[i],(string)table_a[i] + "," + datac_s.Substring(1),String.Empty);
	set_table_add_v(a_ai,name_si + "C2&" + (string)table_a[i],datac_s.Substring(1),String.Empty);
	// Here C3 uses the chosen type with the lengths at offsets 2 and 3, rather than the dictionary
	// default type used by set_dictionary2.
	set_table_add_v(a_ai,name_si + "C3&" + (string)table_a[i],wtype_s + (wtype_s[0] != 'C'  && wtype_s[0] != 'N' && wtype_s[0] != 'V' && wtype_s[0] != 'D' ? String.Empty : "(" + (string)table_a[i + 2] + (wtype_s[0] != 'D' ? String.Empty : "," + (string)table_a[i + 3] ) + ")"),String.Empty);
	}
	}
	set_table_add_v(a_ai,name_si + "ALL",all_s,String.Empty);
	set_table_add_v(a_ai,name_si + "WORK",alls_s,String.Empty);
	set_table_add_v(a_ai,name_si + "WORK_DATA",datass_s,String.Empty);
	set_table_add_v(a_ai,name_si + "WORK_KEY",workk_s,String.Empty);
	set_table_add_v(a_ai,name_si + "KEY",key_s,String.Empty);
	set_table_add_v(a_ai,name_si + "DATA",datas_s,String.Empty);
	set_table_add_v(a_ai,name_si + "KEY_CREATE",keysc_s,String.Empty);
	set_table_add_v(a_ai,name_si + "DATA_CREATE",datasc_s,String.Empty);
//
//index(10)
	tables_s = String.Empty;
	works_s = String.Empty;
	alls_s = String.Empty;
	key_i = 0;
	index_ii = -1;
	// Groups index triples by IX and publishes INDEX_n as the column list and INDEX_UNIQUE_n as
	// UNIQUE or empty, with n taken from the IX value.
	for(int i = 0;;i = i + 3){
	if(index_a.Count <= i || works_s != (string)index_a[i]){
//
//前行が変ったので、index!=0の場合、index{番号}にセットする
	if(String.Empty != works_s){
	// A non-numeric IX falls back to 9.
	try{key_i = Convert.ToInt32(works_s);}catch(Exception){key_i = 9;}
	// Numbers skipped between groups get empty entries. With indexes 0 and 2, INDEX_1 is set empty
	// before INDEX_2 is filled.
	while(true){
	index_ii++;
	if(index_ii >= key_i){
	break;
	}
	set_table_add_v(a_ai,name_si + "INDEX_" + index_ii,String.Empty,String.Empty);
	set_table_add_v(a_ai,name_si + "INDEX_UNIQUE_" + index_ii,String.Empty,String.Empty);
	}
	set_table_add_v(a_ai,name_si + "INDEX_" + index_ii,tables_s,String.Empty);
	set_table_add_v(a_ai,name_si + "INDEX_UNIQUE_" + index_ii,alls_s,String.Empty);
	}
	if(index_a.Count <= i){
	break;
	}

	works_s = (string)index_a[i];
	tables_s = alls_s = String.Empty;

	}
//
//2行目以降
	if("0" == (string)index_a[i + 1]){
	// Any row of a group with NO "0" marks the whole group UNIQUE. The flag is cleared at each new
	// group.
	alls_s = "UNIQUE";
	}
	tables_s = tables_s + (!(String.Empty == tables_s) ? "," : String.Empty) + (string)index_a[i + 2];
	}
	// Fills the remaining numbers up to 9 with empty entries, so INDEX_0 to INDEX_9 always exist.
	for(int i = index_ii + 1;i < 10;i++){
	set_table_add_v(a_ai,name_si + "INDEX_" + i,String.Empty,String.Empty);
	set_table_add_v(a_ai,name_si + "INDEX_UNIQUE_" + i,String.Empty,String.Empty);
	}
	set_table_add_v(a_ai,name_si + "ALL_COUNT",String.Empty + all_i,"+");
	set_table_add_v(a_ai,name_si + "KEY_COUNT",String.Empty + key_count_i,"+");
	set_table_add_v(a_ai,name_si + "DATA_COUNT",String.Empty + data_i,"+");
	// The highest index number placed, or -1 when the table has no indexes. For indexes 0 and 2 it
	// is 2.
	set_table_add_v(a_ai,name_si + "INDEX_COUNT",String.Empty + index_ii,"+");
	for(int i = 0;i < z_value_sx.Length;i++){
	set_table_add_v(a_ai,name_si + Z_NAME_SX[i],String.Empty + z_value_sx[i],"+");
	}
	return(rc_li);
}

	/// <summary>
	/// Expands one- and two-letter type codes. An empty code means CHAR, and V, N, NV, T and E take
	/// the engine-specific names from z_n.db_n. Anything else is returned uppercased.
	/// </summary>
	private string get_type_long_s(string type_si){
//タイプから「長い表示」を返す

	type_si = type_si.ToUpper();
	if(z_n.equal_b(type_si,String.Empty,"C")){
	type_si = "CHAR";
	}else if("D" == type_si){
	type_si = "DECIMAL";
	}else if("I" == type_si){
	type_si = "INT";
	}else if("V" == type_si){
	type_si = z_n.db_n.sql_varchar_s;
	}else if("N" == type_si){
	type_si = z_n.db_n.sql_nchar_s;
	}else if("NV" == type_si){
	type_si = z_n.db_n.sql_nvarchar_s;
	}else if("F" == type_si){
	type_si = "FLOAT";
	}else if("T" == type_si){
	type_si = z_n.db_n.sql_datetime_s;
	}else if("E" == type_si){
	type_si = z_n.db_n.sql_datetime_s;
	}
	return(type_si);
}
	/// <summary>
	/// Not the inverse of get_type_long_s: an unknown type gives N, DATE stays DATE, and both
	/// TIMESTAMP and DATETIME give E.
	/// </summary>
	private string get_type_short_s(string s_si){
//タイプから「短い表示」を返す(create用)
	var rc_s = "N";
	switch(s_si){
		case	"CHAR"		:rc_s = "C";	break;
		case	"NCHAR"		:rc_s = "N";	break;
		case	"DECIMAL"	:rc_s = "D";	break;
		case	"INT"		:rc_s = "I";	break;
		case	"FLOAT"		:rc_s = "F";	break;
		case	"VARCHAR"	:
		case	"VARCHAR2"	:rc_s = "V";	break;
		case	"NVARCHAR2"	:
		case	"NVARCHAR"	:rc_s = "NV";	break;
		case	"DATE"		:rc_s = "DATE";	break;
		case	"TIMESTAMP"	:
		case	"DATETIME"	:rc_s = "E";	break;
	}
	return rc_s;
}
//

//<summary>
//項目追加実行
//</summary>
//<returns>項目定義</returns>
	private string define_s(string name_si,string type_si,string length_si,string length2_si,string default_si,string null_si){
	// Returns "name type[(len[,len2])] [DEFAULT x] NOT NULL" or the engine's null text when
	// null_si is "1". Only types listed in char_decimal_sx get lengths, so a type that stays
	// DECIMAL with 9 and 2 becomes DECIMAL(9,2), and CHAR with 10 becomes CHAR(10).
	string type1_s = String.Empty;	// 変換

	// Listed current-time spellings are turned into the engine's now expression first. The checks
	// below therefore only match spellings still present afterwards, such as CURRENT_DATE.
	if(z_n.equal_b(default_si.ToUpper(),"GETDATE()","NOW()","CURRENT TIMESTAMP","SYSDATE")){
	default_si = z_n.db_n.now0_s;
	}
	type_si = get_type_long_s(type_si);
	type1_s = z_n.type_s(type_si);
	// The "*" default means a type-based default. For E types it becomes the date or time
	// expression when the column is written.
	if("E" == type1_s){
	if("DATE" == type_si){
	if(z_n.equal_b(default_si.ToUpper(),"GETDATE()","CURRENT_DATE","CURRENT DATE","SYSDATE")){
	default_si = "*";
	}
	}else{
	type_si = z_n.db_n.sql_datetime_s;
	if(z_n.equal_b(default_si.ToUpper(),"GETDATE()","NOW()","CURRENT TIMESTAMP","SYSDATE")){
	default_si = "*";
	}
	}
	}else if("/" == type1_s){
	// Types classed "/" map to the engine's nchar or nvarchar. Types classed " " other than CHAR
	// map to its varchar.
	if("NCHAR" == type_si){
	type_si = z_n.db_n.sql_nchar_s;
	}else{
	type_si = z_n.db_n.sql_nvarchar_s;
	}
	}else if(" " == type1_s && "CHAR" != type_si){
	type_si = z_n.db_n.sql_varchar_s;
	}
	// An empty or single-space default omits the DEFAULT clause. "*" gives a quoted space for " "
	// and "/" types, the now or date expression for E, and 0 for everything else.
	return(name_si + " " + type_si + (Array.IndexOf(char_decimal_sx,type_si) == -1 ? String.Empty : "(" + length_si + (!("DECIMAL" == type_si) ? String.Empty : "," + length2_si) + ")") + (!z_n.equal_b(default_si," ",String.Empty) ? " DEFAULT " + (!("*" != default_si) ? (!z_n.equal_b(type1_s," ","/") ? (!("E" == type1_s) ? "0" : (!("DATE" == type_si) ? z_n.db_n.now0_s : z_n.db_n.now_date_s ) ) : "' '") : default_si)  : String.Empty) + " " + (!("1" == null_si) ? "NOT NULL" : z_n.db_n.sql_null_s));
	}
//

//<param name="i_ii">table行</param>
//<param name="type_si">タイプ</param>
	private string get_create_s(int i_ii,string type_si){
	// ",short type" (left out for NCHAR), then ",length1" for types in char_decimal_sx, then
	// ",length2" for DECIMAL. Examples: DECIMAL 9,2 gives ",D,9,2", INT gives ",I", NCHAR 10 gives
	// ",10".
	return((!("NCHAR" == type_si) ? "," + get_type_short_s(type_si) : String.Empty) + (Array.IndexOf(char_decimal_sx,type_si) == -1 ? String.Empty : "," + table_a[i_ii + ZZZZ_DEFAULT_LENGTH1]) + (!("DECIMAL" == type_si) ? String.Empty : "," + table_a[i_ii + ZZZZ_DEFAULT_LENGTH2]));
}
//
//<summary>
//タイプ決定
//</summary>
	private string type_set_b(int i_ii){
//

	string default_s = (string)table_a[i_ii + ZZZZ_DEFAULT_TYPE];	// 基準のTYPE
	string dictionary_s = (string)table_a[i_ii + ZZZZ_DICTIONARY_TYPE];	// 辞書のデフォルトタイプ　

	string rc_s = dictionary_s;

	// The dictionary type wins when it equals the column type, or when it is the N form of CHAR or
	// VARCHAR. Otherwise the column's own type is used, e.g. column INT with dictionary DECIMAL
	// gives INT.
	if(dictionary_s == default_s || ("NCHAR" == dictionary_s && "CHAR" == default_s) || ("NVARCHAR" == dictionary_s && "VARCHAR" == default_s)){
	}else{
	rc_s = default_s;
	}
	return(rc_s);
}

//<summary>
//index作成
//</summary>

//<param name="keys_si">KEY名</param>
//<param name="usr_si">I/O/N 使用者区分</param>
//<returns>return code(OK:0)</returns>
public int create_index(string table_si,string index_ii_s,string keys_si,string unique_si,string usr_si){
	// Creates index index_ii_s (0 to 9) on keys_si for the table last split by define_table_b.
	// Index 0 becomes a primary key constraint and others become plain or UNIQUE indexes. Returns
	// 5 on any bad argument or failed statement.
	int rc_li = 0;	// 戻り値
	string index_s = String.Empty;	// index
	string sql_s = String.Empty;	// SQL文
	int index_i;
	int index_ii = 0;

	// z_n.set_column_names_s rewrites the key list before the empty check, so the check applies to
	// the rewritten list.
	keys_si = z_n.set_column_names_s(keys_si);
	if(String.Empty == index_ii_s){
	z_n.err_s = "INDEX(" + index_ii_s + ") NULL";
	return(5);
	}
	if(!z_n.to_int_b(ref index_ii,index_ii_s,'+')){
	return(5);
	}
	// Only 0 to 9 are allowed, matching the INDEX_0 to INDEX_9 entries set_table publishes.
	if(9 < index_ii){
	z_n.err_s = "INDEX(" + index_ii_s + ") 9 Over";
	return(5);
	}
	// The default name is the table name plus the number, e.g. T3. DB2 replaces it below.
	index_s = table_name_s + index_ii;
	// U and UNIQUE are accepted in any case and normalized to UNIQUE; anything else fails with 5.
	if(String.Empty != unique_si && "UNIQUE" != unique_si.ToUpper() && "U" != unique_si.ToUpper()){
	z_n.err_s = "Space or UNIQUE(" + unique_si + ")";
	return(5);
	}
	if(String.Empty != unique_si){
	unique_si = "UNIQUE";
	}
//
//スキーマ確認と名を置換(INDEX)
	if("I" == z_n.db_s){
	// On DB2 the name is X, the number, the table name formed to length 11 and a counter. The
	// counter is raised until SYSINDEXES has no such name, and reaching 9999 fails.
	for(index_i = 0;index_i < 9999;index_i++){
	index_s = "X" + index_ii + z_n.set_form_length_s(table_name_s,11) + index_i;
	if(sql_same("SELECT TBNAME FROM SYSIBM.SYSINDEXES WHERE NAME='" + index_s.Replace("'","''") + "'") != 0){
	return(5);
	}
	if(sql_a.Count == 0){
	break;
	}
	}
	if(index_i == 9999){
	z_n.err_s = "Index Name Over(" + table_name_s + ")";
	return(5);
	}
	}
	if(String.Empty == keys_si){
	z_n.err_s = "INDEX KEYS NULL";
	return(5);
	}
	// Index 0 is added as a named PRIMARY KEY constraint, which create_table relies on for its key
	// columns.
	if(index_ii == 0){
	sql_s = "ALTER TABLE " + table_si + " ADD CONSTRAINT " + index_s + " PRIMARY KEY";
	}else{
	sql_s = "CREATE " + unique_si + " INDEX " + index_s + " ON " + table_si;
	}
	sql_s = sql_s + "(" + keys_si + ")";
	// A failure is ignored when the backend reports error code o1408.
	if(sql_usr(sql_s,usr_si) != 0 && "o1408" != z_n.db_error_s){
	return(rc_li=5);
	}
	return(rc_li);
}
//
//<summary>
//オブジェクト作成
//</summary>
//<param name="param_si">define</param>
//<param name="public_si">属性</param>
//<param name="usr_si">I/O/N 使用者区分</param>
public int create_object(string object_si,string kind_si,string param_si,string public_si,string usr_si){
	// Maps FUNC, PROC and TRIG to full keywords and runs CREATE with param_si as the body. On
	// MSSQL the name is split first, and the statement runs inside the database from the name's
	// catalog part between use_on and use_off.
	int rc_li = 0;	// 戻り値
	string sql_s = String.Empty;	// SQL文
	switch(kind_si){
	case "FUNC":
	kind_si = "FUNCTION";
	break;
	case "PROC":
	kind_si = "PROCEDURE";
	break;
	case "TRIG":
	kind_si = "TRIGGER";
	break;
	}
	// Only sets grant_object_s for later grants; nothing is granted here.
	grant_object_v(kind_si);
	if("M" == z_n.db_s){
	if(!define_table_b(object_si,usr_si)){
	return(9);
	}
	if((rc_li = use_on(usr_si)) != 0){
//use database
	return(rc_li);
	}
	}
	// On MSSQL only the last part of the name is used, because use_on has already switched
	// database.
	sql_s = "CREATE " + kind_si + " " + ("M" != z_n.db_s ? object_si : table_name_s) + " " + param_si;
	if((rc_li = sql_usr(sql_s,usr_si)) != 0){
	return(rc_li);
	}

	if((rc_li = use_off(usr_si)) != 0){
//use database
	return(rc_li);
	}
	return(rc_li);
}

//<param name="object_si">オブジェクト名</param>
//<param name="usr_si">I/O/N 使用者区分</param>
	public int drop_object(string object_si,string kind_si,string usr_si){
	// Same mapping and database switching as create_object but with DROP. The split result is not
	// checked here.
	int rc_li = 0;	// 戻り値
	string sql_s = String.Empty;	// SQL文
	switch(kind_si){
	case "FUNC":
	kind_si = "FUNCTION";
	break;
	case "PROC":
	kind_si = "PROCEDURE";
	break;
	case "TRIG":
	kind_si = "TRIGGER";
	break;
	}
	if("M" == z_n.db_s){
	define_table_b(object_si,usr_si);
	if((rc_li = use_on(usr_si)) != 0){
//use database
	return(rc_li);
	}
	}
	sql_s = "DROP " + kind_si + " " + ("M" != z_n.db_s ? object_si : table_name_s);
	if((rc_li = sql_usr(sql_s,usr_si)) != 0){
	return(rc_li);
	}

	if((rc_li = use_off(usr_si)) != 0){
//use database
	return(rc_li);
	}
	return(rc_li);
}
//
//<summary>
//index全削除
//</summary>

//<param name="usr_si">I/O/N 使用者区分</param>
	public int drop_index(string table_si,int sw_ii,string usr_si){
// sw_ii 1 = テーブル定義取得
	if(sw_ii == 1){
	// sw 1 splits the name first. The loop below always passes 0, so each drop then uses the
	// fields already set, except on MSSQL where the inner call splits again.
	define_table_b(table_si,usr_si);
	}
	int i;
	int rc_li = 0;	// 戻り値
	// All ten slots are attempted even after a failure, and any failure makes the result 5. Slots
	// with no index on DB2 count as success.
	for(i = 0;10 > i;i++){
	if(drop_index(table_si,i,0,usr_si) != 0){
	rc_li = 5;
	}
	}
	return(rc_li);
}
//
//<summary>
//index削除
//</summary>
//<param name="usr_si">I/O/N 使用者区分</param>
	public int drop_index(string table_si,int index_ii,int sw_ii,string usr_si){
// sw_ii 1 = テーブル定義取得
	string sql_s = String.Empty;	// SQL文
	// Drops index index_ii of a table: slot 0 through DROP CONSTRAINT, others through DROP INDEX.
	string schema_s = String.Empty;	// スキーマ
	int dot_i;	// インデックス
	int rc_li = 0;	// 戻り値
	// MSSQL always re-splits the name, because the statement needs table_name_s and table_use_s.
	if(sw_ii == 1 || "M" == z_n.db_s){
	define_table_b(table_si,usr_si);
	}
	if("I" == z_n.db_s){
	dot_i = table_si.IndexOf('.');
	if(0 < dot_i){
	schema_s = table_si.Substring(0,dot_i);
	}else{
	// Without a schema in the name, the DB2 creator is composed, e.g. I_S_REAL_DBO_OUT for a MAST
	// table in REAL used by OUT; WORK tables use INP in place of DBO.
	schema_s = "I_" + z_n.system_s + "_" + table_real_test_s + ("MAST" != table_mast_work_s ? "_INP_" : "_DBO_") + usr_si;
	}
	// DB2 index names are generated, so the real name is looked up by prefix X plus the number.
	// None found means nothing to drop and returns 0.
	if(sql_same("SELECT NAME FROM SYSIBM.SYSINDEXES WHERE TBNAME='" + table_name_s.Replace("'","''") + "' AND NAME LIKE 'X" + index_ii + "%' AND TBCREATOR='" + schema_s.Replace("'","''") + "'") != 0){
	return(5);
	}
	if(sql_a.Count == 0){
	return(0);
	}
	}
	// Index 3 on table T gives DROP INDEX T3 on most engines, DROP INDEX T.T3 on MSSQL and the
	// found name on DB2. Slot 0 drops constraint T0, or the found name on DB2.
	sql_s = index_ii != 0 ? "DROP INDEX " + ("M" != z_n.db_s ? ("I" != z_n.db_s ? table_si + index_ii : (string)sql_a[0]) : table_name_s + "." + table_name_s + index_ii) : "ALTER TABLE " + ("M" != z_n.db_s ? table_si : table_name_s) + " DROP CONSTRAINT " + ("I" != z_n.db_s ? table_name_s + "0" : (string)sql_a[0]);
	if((rc_li = use_on(usr_si)) != 0){
//use database
	return(rc_li);
	}
	if((rc_li = sql_usr(sql_s,usr_si)) != 0){
	return(rc_li);
	}
	if((rc_li = use_off(usr_si)) != 0){
//use database
	return(rc_li);
	}
	return(rc_li);
	}
//

//<summary>
//物理DB選択(MSSQL)
//</summary>

//<param name="usr_si">I/O/N 使用者区分</param>
	private int use_on(string usr_si){
	// Acts only on MSSQL and only when define_table_b found a catalog part: DB1.DBO.T gives USE
	// DB1.
	if("M" != z_n.db_s || String.Empty == table_use_s){
	return(0);
	}
	return(sql_usr("USE " + table_use_s,usr_si));
	}
//

//<summary>
//物理DB選択(MSSQL)
//</summary>

//<param name="usr_si">I/O/N 使用者区分</param>
	private int use_off(string usr_si){
	if("M" != z_n.db_s || String.Empty == table_use_s){
	return(0);
	}
	// Switches back to the system's MAST database for the current real/test and job permission,
	// not to whichever database was active before use_on.
	return(sql_usr(" USE I_" + z_n.system_s + "_" + z_n.real_test_s + "_MAST_" + z_n.program_n.job_permission_s,usr_si));
	}
//

//<summary>
//grant object
//</summary>
//<param name="op_si">TABLE/VIEW/FUNCTION/PROCEDURE#置き換え</param>
	public void grant_object_v(string op_si){
//

//grant object
	if(z_n.equal_b(op_si,"FUNC","FUNCTION")){
	// grant_v puts this value before the object name only on DB2. Other ops, including tables and
	// views, give empty.
	grant_object_s = "FUNCTION";
	}else if(z_n.equal_b(op_si,"PROC","PROCEDURE")){
	grant_object_s = "PROCEDURE";
	}else if(z_n.equal_b(op_si,"TRIG","TRIGER")){
	grant_object_s = "TRIGER";
	}else{
	grant_object_s = String.Empty;
	}
	}
//

//<summary>
//属性付与
//</summary>

//<param name="op_si">TABLE/VIEW/FUNCTION/PROCEDURE#置き換え</param>
//<param name="permission_si">属性</param>
//<param name="user_si">LNK/ && 属性</param>
//<param name="usr_si">I/O/N 使用者区分</param>
//<returns>戻り値</returns>
public int grant_permission(string grant_revoke_si,string table_si,string op_si,string permission_si,string user_si,string usr_si){
	// Grants SELECT or EXECUTE, or revokes ALL, on one object for the INP, OUT and DBO users of
	// permission_si, or for the LNK users only. All names go in one combined statement.
	int rc_li = 0;	// 戻り値
	string grant_si = String.Empty;
	grant_object_v(op_si);
	// Only the first character is read, so an empty value is not accepted: G means GRANT and
	// anything else REVOKE.
	if(grant_revoke_si[0] == 'G'){
	grant_revoke_s = "GRANT";
	grant_si = !z_n.equal_b(op_si,String.Empty,"TABLE","VIEW") ? "EXECUTE" : z_n.db_n.grant_add_s + "SELECT";
	}else{
	grant_revoke_s = "REVOKE";
	grant_si = "ALL";
	}
	user_s = String.Empty;
	// Taken from table_name_s as left by the last define_table_b; this method does not split
	// table_si itself.
	permission_s = 3 < table_name_s.Length ? table_name_s.Substring(0,4) : "ZZZZ";
	if("LNK" != user_si){
	grant_user_v("INP",permission_si,String.Empty,usr_si);
	grant_user_v("OUT",permission_si,String.Empty,usr_si);
	grant_user_v("DBO",permission_si,String.Empty,usr_si);
	}else{
	grant_user_v("LNK",permission_si,String.Empty,usr_si);
	}
	// No statement runs when the user list came out empty.
	if(String.Empty != user_s)
	grant_v(ref rc_li,table_si,grant_revoke_s,grant_si,user_s,usr_si);
	// grant_v keeps errors in this instance's err_s and db_error_s and clears them on z_n; they
	// are copied back so the caller sees the last failure.
	if(rc_li != 0){
	z_n.err_s = err_s;
	z_n.db_error_s = db_error_s;
	}
	return(rc_li);
}
//

//<summary>
//属性付与(属性,PUBLIC/LINK)
//</summary>
//<param name="op_si">TABLE/VIEW/FUNCTION/PROCEDURE#置き換え</param>
//<param name="public_si">PUBLIC/WORK/LINK</param>
//<param name="usr_si">I/O/N 使用者区分</param>
//<param name="sw_ii_revoke">1=先に権限を取り消す</param>
//<returns>戻り値</returns>
	public int grant_all(string table_si,string op_si,string public_si,string usr_si,int sw_ii_revoke){
	// Sets up the full grant set for a table or object. Optionally revokes PUBLIC and LNK grants
	// first, then grants cross-environment users, the DBO/INP/OUT/LNK users for the table's
	// permission prefix, PUBLIC or LINK as asked, and for MAST tables each row of the permission
	// table. Errors are collected and restored to z_n at the end.
	int rc_li = 0;	// 戻り値
	string grant_si = String.Empty;	// 付与するオペレーター
	err_s = String.Empty;
	db_error_s = String.Empty;
	permission_s = 3 < table_name_s.Length ? table_name_s.Substring(0,4) : "ZZZZ";

//権限
	grant_object_v(op_si);
	// PUBLIC is revoked unless the target is PUBLIC again, and LNK users unless the target is
	// LINK, so only unwanted grants are removed.
	if(sw_ii_revoke == 1){
//ALL/PUBLICは、全て除去してから付け直す
	if("PUBLIC" != public_si){
	grant_v(ref rc_li,table_si,"REVOKE","ALL","PUBLIC",usr_si);
	}
	if("LINK" != public_si){
	user_s = String.Empty;	// ユーザ
	grant_user_v("LNK",permission_s,"ZZZZ",usr_si);
	grant_v(ref rc_li,table_si,"REVOKE","ALL",user_s,usr_si);
	}
	}
	grant_revoke_s = "GRANT";
	user_s = String.Empty;
	grant_si = !z_n.equal_b(op_si,String.Empty,"TABLE","VIEW") ? ("SELECT" != op_si ? "EXECUTE" : z_n.db_n.grant_add_s + "SELECT") : z_n.db_n.grant_add_s + "ALL";
	if("MAST" == table_mast_work_s && "M" != z_n.db_s){
	if("TEST" == table_real_test_s){
	// A TEST MAST table also grants the system's REAL INP ZZZZ user and the REAL DBO ZZZZ user,
	// except that the latter is left out when running as REAL, DBO and ZZZZ. PostgreSQL also adds
	// the table's own DBO ZZZZ user.
	user_s = user_s + "I_" + z_n.system_s + "_REAL_INP_ZZZZ" + ("REAL" == z_n.real_test_s && "DBO" == usr_si && "ZZZZ" == z_n.sql_permission_s() ? String.Empty : ",I_" + z_n.system_s + "_REAL_DBO_ZZZZ");
	}
	if("P" == z_n.db_s){
	user_s = user_s + (string.Empty != user_s ? "," : String.Empty) + "I_" + z_n.system_s + "_" + table_real_test_s + "_DBO_ZZZZ";
	}
	}
	if(String.Empty != user_s){
	grant_v(ref rc_li,table_si,grant_revoke_s,grant_si,user_s,usr_si);
	}
	// Per-role grants for the table's permission prefix and the ZZZZ users. It leaves its last
	// user list in user_s.
	grant_usr_sel_v(ref rc_li,table_si,op_si,permission_s,"ZZZZ",usr_si,public_si);
//
	grant_si = !z_n.equal_b(op_si,String.Empty,"TABLE","VIEW","SELECT") ? "EXECUTE" : z_n.db_n.grant_add_s + "SELECT";
	// user_s here is the list left by grant_usr_sel_v, so PUBLIC is granted only when that step
	// produced users.
	if("PUBLIC" == public_si && String.Empty != user_s){
	grant_v(ref rc_li,table_si,grant_revoke_s,grant_si,"PUBLIC",usr_si);
	}
	if("LINK" == public_si){
	user_s = String.Empty;	// ユーザ
	grant_user_v("LNK",permission_s,"ZZZZ",usr_si);
	if(String.Empty != user_s){
	grant_v(ref rc_li,table_si,grant_revoke_s,grant_si,user_s,usr_si);
	}
	}
	// PUBLIC targets, WORK tables and any earlier failure stop before the permission table is
	// read.
	if("PUBLIC" == public_si || "WORK" == table_mast_work_s || rc_li != 0){
	if(rc_li != 0){
	z_n.err_s = err_s;
	z_n.db_error_s = db_error_s;
	}
	return(rc_li);
	}
	// get_permission replaces table_a with pairs of permission and user kind.
	if((rc_li = get_permission()) != 0){
	return(rc_li);
	}
	grant_revoke_s = "GRANT";
	user_s = String.Empty;
	// An empty user kind grants DBO, INP and OUT for that permission; otherwise only the named
	// kind.
	for(int i_ii = 0;i_ii < table_a.Count;i_ii = i_ii + 2){
	if(String.Empty == (string)table_a[i_ii + 1]){
	grant_user_v("DBO",(string)table_a[i_ii],String.Empty,usr_si);
	grant_user_v("INP",(string)table_a[i_ii],String.Empty,usr_si);
	grant_user_v("OUT",(string)table_a[i_ii],String.Empty,usr_si);
	}else{
	grant_user_v((string)table_a[i_ii + 1],(string)table_a[i_ii],String.Empty,usr_si);
	}
	}
	if(String.Empty != user_s){
	grant_v(ref rc_li,table_si,grant_revoke_s,grant_si,user_s,usr_si);
	}
	if(rc_li != 0){
	z_n.err_s = err_s;
	z_n.db_error_s = db_error_s;
	}
	return(rc_li);
}
//

	private void grant_usr_sel_v(ref int rc_ir,string table_si,string op_si,string permission_si,string zzzz_si,string usr_si,string link_si){
//

//'Insert','Update','Delete','select' to EXE_USER READ_USER
	string grant_si = "ALL";	// 付与するオペレーター
	// MAST tables give DBO SELECT, INSERT, UPDATE and DELETE and give INP the same without DELETE.
	// WORK tables, and revokes, use ALL for both.
	if("WORK" != table_mast_work_s && "GRANT" == grant_revoke_s){
	grant_si = !z_n.equal_b(op_si,String.Empty,"TABLE","VIEW") ? ("SELECT" != op_si ? "EXECUTE" : z_n.db_n.grant_add_s + "SELECT") : z_n.db_n.grant_add_s + "SELECT,INSERT,UPDATE,DELETE";
	}
	user_s = String.Empty;
	grant_user_v("DBO",permission_si,zzzz_si,usr_si);
	if(String.Empty != user_s){
	grant_v(ref rc_ir,table_si,grant_revoke_s,grant_si,user_s,usr_si);
	}
	if("WORK" != table_mast_work_s && "GRANT" == grant_revoke_s){
	grant_si = !z_n.equal_b(op_si,String.Empty,"TABLE","VIEW") ? ("SELECT" != op_si ? "EXECUTE" : z_n.db_n.grant_add_s + "SELECT") : z_n.db_n.grant_add_s + "SELECT,INSERT,UPDATE";
	}
	user_s = String.Empty;
	grant_user_v("INP",permission_si,zzzz_si,usr_si);
	// WORK tables treat OUT like INP; MAST tables give OUT a separate SELECT-only step.
	if("WORK" == table_mast_work_s){
	grant_user_v("OUT",permission_si,zzzz_si,usr_si);
	}
	if(String.Empty != user_s){
	grant_v(ref rc_ir,table_si,grant_revoke_s,grant_si,user_s,usr_si);
	}
//SELECTだけ
	if("WORK" != table_mast_work_s){
	// On REVOKE, OUT loses ALL regardless of the object kind.
	grant_si = "REVOKE" != grant_revoke_s ? (!z_n.equal_b(op_si,String.Empty,"TABLE","VIEW","SELECT") ? "EXECUTE" : z_n.db_n.grant_add_s + "SELECT") : "ALL";
	user_s = String.Empty;
	grant_user_v("OUT",permission_si,zzzz_si,usr_si);
	if(String.Empty != user_s){
	grant_v(ref rc_ir,table_si,grant_revoke_s,grant_si,user_s,usr_si);
	}
	}
	// The LNK step reuses the privilege from the OUT step, or ALL for WORK tables.
	if("LINK" == link_si || "REVOKE" == grant_revoke_s){
	user_s = String.Empty;	// ユーザ
	grant_user_v("LNK",permission_si,zzzz_si,usr_si);
	if(String.Empty != user_s){
	grant_v(ref rc_ir,table_si,grant_revoke_s,grant_si,user_s,usr_si);
	}
	}
	}
//

//<summary>
//ユーザー作成
//</summary>
//<param name="usr_si">I/O/N 使用者区分</param>
	private void grant_user_v(string s_si,string permission_si,string zzzz_si,string usr_si){
// 実試験区分(DBO/INP/OUT)
	if("TEST" == table_real_test_s){
	// TEST tables also grant to the REAL users, with an empty user kind so none of them is skipped
	// as the current user.
	grant_user2_v("REAL",s_si,permission_si,zzzz_si,String.Empty);
	}
	grant_user2_v(table_real_test_s,s_si,permission_si,zzzz_si,usr_si);
	}
//

//<summary>
//ユーザー作成 実試験区分 s_si(DBO/INP/OUT)
//</summary>
	private void grant_user2_v(string s_si,string s2_si,string permission_si,string zzzz_si,string usr_si){
	// Appends I_system_realtest_kind_ZZZZ when zzzz_si is set, and
	// I_system_realtest_kind_permission when the table has its own prefix. It skips the current
	// user's own account and the REAL DBO owner. Example: system S, TEST table, prefix ABCD, kind
	// INP, user DBO gives I_S_REAL_INP_ZZZZ, I_S_REAL_INP_ABCD, I_S_TEST_INP_ZZZZ and
	// I_S_TEST_INP_ABCD.
	if(String.Empty != zzzz_si){
	if("ZZZZ" != permission_s || s2_si != usr_si){
	if("REAL" != s_si || "DBO" != s2_si){
	user_s = user_s + (!(String.Empty == user_s) ? "," : String.Empty) + "I_" + z_n.system_s + "_" + s_si + "_" + s2_si + "_ZZZZ";
	}
	}
	}
	if("ZZZZ" != permission_s){
	if(permission_si != permission_s || s2_si != usr_si){
	if("REAL" != s_si || "DBO" != s2_si || "ZZZZ" != permission_si){
	user_s = user_s + (!(String.Empty == user_s) ? "," : String.Empty) + "I_" + z_n.system_s + "_" + s_si + "_" + s2_si + "_" + permission_si;
	}
	}
	}
	}
//

//<summary>
//属性付与
//</summary>

//<param name="rc_ir">戻し値</param>
//<param name="user_si">ユーザ名</param>
//<param name="usr_si">I/O/N 使用者区分</param>
	private void grant_v(ref int rc_ir,string table_si,string grant_revoke_si,string grant_si,string user_si,string usr_si){
	// Runs one GRANT ... TO or REVOKE ... FROM for a comma-separated user list. On MSSQL it names
	// the object by user_table_name_s inside the use_on database, and on DB2 it puts
	// grant_object_s before the name.
	int rc_li = 0;	// 戻り値
	if((rc_li = use_on(usr_si)) == 0){
//use database
	if((rc_li = sql_usr(grant_revoke_si + " " + grant_si + " " + "ON " + ("I" == z_n.db_s ? grant_object_s + " " : String.Empty) + ("M" != z_n.db_s ? table_si : user_table_name_s) + " " + (!("GRANT" == grant_revoke_si) ? "FROM" : "TO") + " " + user_si,usr_si)) == 0){
	// The switch back runs only after a successful statement, and its result is not checked.
	use_off(usr_si);
//use database
	}
	}
//取り消し無しは、ERRにしない
	if(rc_li != 0 && "I-556" == z_n.db_error_s){
//A user or a group name with name <current_user> does not have an explicit REVOKEE privilege on table
	rc_li = 0;
	// This error code is cleared as success, as the comment above explains.
	z_n.err_s = String.Empty;
	z_n.db_error_s = String.Empty;
	}
	// A failure is kept in rc_ir and this instance's error fields, and z_n's fields are cleared so
	// later grants start clean. Only the most recent failure is kept.
	if(rc_li != 0){
	rc_ir = rc_li;
	err_s = z_n.err_s;
	db_error_s = z_n.db_error_s;
	z_n.err_s = String.Empty;
	z_n.db_error_s = String.Empty;
	}
	}
//


//<summary>
//テーブル定義セットを、table_name_s table_real_test_s table_mast_work_s などに格納
//</summary>

//<param name="s_si">テーブル名(前にスキーマがあれば付く)</param>
//<param name="usr_si">I/O/N 使用者区分</param>
//<returns>true=OK false=ERR</returns>
public bool define_table_b(string s_si,string usr_si){
//
	int last_dot_i = -1;	// 最後の'.'の位置
	// Splits a name like catalog.schema.name into table_name_s, the prefix table_top_s, and the
	// real/test, MAST/WORK, permission and user parts read by the other methods. It also derives
	// table_top_real_s and table_top_sys_s as the matching REAL and system prefixes. Returns false
	// only when a name is too long; the fields are set either way.
	int user_table_i = -1;	// 前の'.'の位置
	bool rc_bi = true;	// 戻り値
	table_top_s = String.Empty;
	table_top_sys_s = String.Empty;
	table_top_real_s = String.Empty;
	table_use_s = String.Empty;
	user_table_name_s = table_name_s = s_si;
	table_real_test_s = z_n.real_test_s;	// test,real
	table_user_s = String.Empty;
	table_mast_work_s = "MAST";	// MAST/WORK
	if(String.Empty != s_si){
//
//SET TABLE名
	if((last_dot_i = s_si.LastIndexOf('.')) != -1){
// .(catalog.schema.objectname)
	table_top_s = s_si.Substring(0,last_dot_i + 1).ToUpper();
	// Names with a prefix are uppercased. A bare name keeps its case and skips both length checks.
	table_name_s = s_si.Substring(last_dot_i + 1).ToUpper();

	// Names ending in _TABLE or the other suffix shown are limited to 28 formed characters, and
	// all others to 30.
	if(table_name_s.ToUpper().EndsWith("_TABLE") || table_name_s.EndsWith("実表")){
	if(z_n.form_length(table_name_s) > 28){
	z_n.err_s = "NAME Form length > 28 (" + table_name_s + ")";
	rc_bi = false;
	}
	}
	if(rc_bi && z_n.form_length(table_name_s) > 30){
	z_n.err_s = "NAME Form length > 30 (" + table_name_s + ")";
	rc_bi = false;
	}
	table_top_sys_s = table_top_s;
	}
	}
	// The permission defaults to the first four characters of the table name, or ZZZZ for names of
	// three characters or fewer.
	table_permission_s = 3 < table_name_s.Length ? table_name_s.Substring(0,4) : "ZZZZ";
	if(last_dot_i != -1){
	// With two or more dots, user_table_name_s keeps the last two parts: DB1.DBO.T gives DBO.T.
	if((user_table_i = s_si.LastIndexOf('.',last_dot_i - 1)) != -1){
	user_table_name_s = s_si.Substring(user_table_i + 1).ToUpper();
	}
	}
	// Example: DB.I_S_TEST_WORK_ABCD.DBO. gives permission ABCD, WORK and TEST, a real prefix of
	// DB.I_S_REAL_WORK_ABCD.DBO. and a system prefix of DB.I_S_TEST_MAST_ZZZZ.DBO.
	if(table_top_s.EndsWith(".DBO.")){
//スキーマが付いている場合
	if(table_top_s.Length > 20){
	table_permission_s = table_top_s.Substring(table_top_s.Length - 9,4);
	table_mast_work_s = table_top_s.Substring(table_top_s.Length - 14,4);
	table_real_test_s = table_top_s.Substring(table_top_s.Length - 19,4);
	table_top_real_s = table_top_s.Substring(0,table_top_s.Length - 19) + "REAL" + table_top_s.Substring(table_top_s.Length - 15);
	table_top_sys_s = table_top_s.Substring(0,table_top_s.Length - 14) + "MAST_ZZZZ" + table_top_s.Substring(table_top_s.Length - 5);
	}
	}else if(table_top_s.Length > 15){
	// Example: I_S_TEST_MAST_ABCD. has an underscore 11 characters from the end and gives
	// permission ABCD, MAST, TEST and the system prefix I_S_TEST_MAST_ZZZZ.
	if(table_top_s[table_top_s.Length - 11] == '_'){
	table_permission_s = table_top_s.Substring(table_top_s.Length - 5,4);
	table_mast_work_s = table_top_s.Substring(table_top_s.Length - 10,4);
	table_real_test_s = table_top_s.Substring(table_top_s.Length - 15,4);
	table_top_real_s = table_top_s.Substring(0,table_top_s.Length - 15) + "REAL" + table_top_s.Substring(table_top_s.Length - 11);
	table_top_sys_s = table_top_s.Substring(0,table_top_s.Length - 10) + "MAST_ZZZZ" + table_top_s.Substring(table_top_s.Length - 1);
	}else{
	// Example: I_S_TEST_INP_ABCD. has INP in place of DBO, so it is a WORK table with permission
	// ABCD and user INP. A DBO prefix keeps MAST and the name-based permission. Both get the
	// system prefix I_S_TEST_DBO_ZZZZ.
	if("DBO" == table_top_s.Substring(table_top_s.Length - 9,3)){
	table_permission_s = 3 < table_name_s.Length ? table_name_s.Substring(0,4) : "ZZZZ";
	table_mast_work_s = "MAST";
	}else{
	table_permission_s = table_top_s.Substring(table_top_s.Length - 5,4);
	table_mast_work_s = "WORK";
	table_user_s = table_top_s.Substring(table_top_s.Length - 9,3);
	}
	table_real_test_s = table_top_s.Substring(table_top_s.Length - 14,4);
	table_top_real_s = table_top_s.Substring(0,table_top_s.Length - 14) + "REAL" + table_top_s.Substring(table_top_s.Length - 10);
	table_top_sys_s = table_top_s.Substring(0,table_top_s.Length - 9) + "DBO_ZZZZ" + table_top_s.Substring(table_top_s.Length - 1);
	}
	}
	// Prefixes that yield no real/test part fall back to the current one from z_n.
	if(String.Empty == table_real_test_s){
	table_real_test_s = z_n.real_test_s;
	}
	// The catalog part before the second-last dot feeds use_on on MSSQL.
	if(0 < user_table_i){
	table_use_s = s_si.Substring(0,user_table_i);
	}
	return(rc_bi);
	}
//

//<summary>
//パラメータ
//ZZZZ_I_ETC_TABLE で キー1が'ZZZZ_*'の a_ai を作成
//</summary>

//<param name="a_ai">配列</param>
//<param name="s_si">ブログラム名</param>
	public int select_etc(System.Collections.ArrayList a_ai,string s_si){
	// Loads key/value pairs for program s_si from the etc table into a_ai, replacing its contents.
	// Returns 1 when the query fails.
	a_ai.Clear();
	// The table is chosen by z_n.test_s (REAL reads the real master, any other value the test
	// one), and the key is ZZZZ_ plus the program name, e.g. ZZZZ_PRG.
	if(sql_dbo_zzzz_real_test("SELECT ZZZZ_KEY2,ZZZZ_ETC FROM " + ("REAL" != z_n.test_s ? m_test_dbo_zzzz_s() : m_real_dbo_zzzz_s()) + "_ETC_TABLE WHERE ZZZZ_KEY1='ZZZZ_" + (s_si ?? String.Empty).Replace("'","''") + "' AND Z_CANCEL=' ' ORDER BY 1") != 0){
	return(1);
	}
	for(int i = 0;sql_a.Count > i;i = i + 2){

	a_ai.Add(new data_l((string)sql_a[i],(string)sql_a[i + 1],String.Empty,z_n));
	// For program "@", the row ZZZZ_DATE_ plus the language sets the date order and separator: D/
	// gives D and /, an empty value gives Y and -, and an order letter other than M or D becomes
	// Y.
	if("@" == s_si && "ZZZZ_DATE_" + z_n.lang_s == (string)sql_a[i]){
	string date_ymd_s = ((string)sql_a[i + 1]).ToUpper();
	z_n.date_ymd_s = date_ymd_s.Length <= 0 ? "Y" : date_ymd_s.Substring(0,1);
	if("M" != z_n.date_ymd_s && "D" != z_n.date_ymd_s){
		z_n.date_ymd_s = "Y";
	}
	z_n.date_sep_s = date_ymd_s.Length <= 1 ? "-" : date_ymd_s.Substring(1,1);
	}
	}
	return(0);
}
//
//SQL close
	public void sql_close_v(int commit_ii,int sw_ii){
	// Does nothing when no backend is bound. A close failure is only recorded in z_n.err_s.
	if(this.sw_sql != 0){
	try{
	this.close_g(commit_ii);
	}catch(Exception e){
	z_n.err_s = e.Message;
	}
	// The flag becomes the caller's value even after a failed close. 0 makes the next sql call
	// build a new backend.
	this.sw_sql = sw_ii;
	}
}
	public string m_real_dbo_zzzz_s(){
	// Prefix for the real master tables, e.g. the dictionary, permission and etc tables. It comes
	// from z_n.db_n.db_s for the current engine, and m_test_dbo_zzzz_s does the same for TEST.
	return z_n.db_n.db_s("_M_","REAL","DBO","ZZZZ",z_n.db_s);
	}

	public string m_test_dbo_zzzz_s(){
	return z_n.db_n.db_s("_M_","TEST","DBO","ZZZZ",z_n.db_s);
	}
}
