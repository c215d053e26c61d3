/*
 * Runs SQL through one of several database back ends, and builds table, index, object and
 * permission statements from compact definitions and catalog views. Every statement goes through
 * the nine-argument sql method. It composes a login name, binds the back-end delegates on first
 * use according to z_n.db_s, and returns 0 or a nonzero code with text in z_n.err_s.
 * define_table_b splits a dotted table name into the table_* fields, which get_table, get_index,
 * create_index, grant_all and the drop methods then read, so it must run first. get_table and
 * get_dictionary load flat rows into table_a and get_index loads triples into index_a; set_table
 * and set_dictionary turn these into named data_l entries in a caller's list.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Runtime.InteropServices;

public class sql_l
{
    /// <summary>
    /// One wrapper field per back-end code; only the one matching z_n.db_s at binding time is ever
    /// constructed, by the sql_* binder methods below.
    /// </summary>
    private sql_m_l sql_m_n;
    private sql_p_l sql_p_n;
    private sql_o_l sql_o_n;
    private sql_i_l sql_i_n;
    private sql_x_l sql_x_n;
    private z_l z_n;
    /// <summary>
    /// Bound to the chosen wrapper's sql and close_v methods; both stay null until the first sql
    /// call binds a back end.
    /// </summary>
    private sql sql_g = null;
    private close_v close_g = null;
    /// <summary>
    /// 0 means no back end is bound, so the next sql call binds one; it becomes 1 once a non-empty
    /// z_n.db_s is seen, and sql_close_v may set it back to any value passed in.
    /// </summary>
    private int sw_sql = 0;

    /// <summary>
    /// Offsets of the fields inside one 23-column row of table_a, as loaded by get_table with sw_ii
    /// 2 or by get_dictionary; for a row starting at index i, table_a[i + ZZZZ_TITLE] is its title.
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
    public readonly int ZZZZ_DICTIONARY_TYPE = 20;
    public readonly int ZZZZ_DICTIONARY_LENGTH1 = 21;
    public readonly int ZZZZ_DICTIONARY_LENGTH2 = 22;

    /// <summary>
    /// Set by define_table_b from a dotted table name and read by the index, grant and drop
    /// methods; each define_table_b call resets them.
    /// </summary>
    public string table_top_s = "";
    public string table_top_sys_s = "";
    public string table_top_real_s = "";
    public string table_use_s = "";
    public string table_real_test_s = "REAL";
    public string table_mast_work_s = "";
    public string table_name_s = "";
    public string table_user_s = "";
    public string table_permission_s = "";
    public string user_table_name_s = "";
    public string usr_s = "";
    public string user_s = "";
    public string permission_s = "";
    /// <summary>
    /// Working buffers shared by the grant methods: grant_user_v appends role names to user_s, and
    /// grant_v sends whatever user_s holds as the grantee list.
    /// </summary>
    public string grant_revoke_s = "";
    /// <summary>
    /// Hold the text of the most recent failed grant_v call; grant_v clears z_n's copies, and
    /// grant_all and grant_permission copy these back at the end.
    /// </summary>
    public string err_s = "";
    public string db_error_s = "";
    public string grant_object_s = "";
    /// <summary>
    /// Kept between calls, so a sql call with an empty user reuses the login and real/test part of
    /// the previous call.
    /// </summary>
    public string login_id_s = "";
    public string real_s = "";

    /// <summary>
    /// Types that take a length in parentheses; define_s and get_create_s test the final type name
    /// against this list, so DECIMAL alone also gets a scale.
    /// </summary>
    private string[] char_decimal_sx = { "CHAR", "DECIMAL", "VARCHAR", "VARCHAR2",
			/* MSSQLServer NChas Unicode Characters */ "NCHAR", "NVARCHAR", "NVARCHAR2"};

    /// <summary>
    /// The eight audit columns; set_table sets z_value_sx at the same index to "1" when the table
    /// has that column.
    /// </summary>
    readonly private string[] Z_NAME_SX = {
			"Z_CANCEL", "Z_CANCEL_PERSON", "Z_CHANGE", "Z_CHANGE_PERSON", "Z_ADD",
			"Z_ADD_PERSON", "Z_LAST_COMPUTER", "Z_LAST_JOB"};
    public string[] z_value_sx = { "0", "0", "0", "0", "0", "0", "0", "0" };
    /// <summary>
    /// table_a holds flat rows (23 wide after get_table(2) or get_dictionary, 7 after get_table(1),
    /// pairs after get_permission); index_a holds triples of index number, position and column
    /// name; sql_a is the default result list.
    /// </summary>
    public ArrayList table_a = new ArrayList();
    public ArrayList index_a = new ArrayList();
    public ArrayList sql_a = new ArrayList();
    public ArrayList types_a = new ArrayList();

    /// <summary>
    /// Only stores z_n; no back end is bound until the first sql call.
    /// </summary>
    public sql_l(z_l z_ni)
    {
        z_n = z_ni;
    }

    /// <summary>
    /// Runs as the REAL/DBO/ZZZZ login and puts the rows in sql_a, for example to read the
    /// dictionary and system tables.
    /// </summary>
    public int sql_dbo_zzzz(string sql_si)
    {
        return sql(sql_a, "SQL", "REAL", "DBO", "ZZZZ", sql_si, "", "", "");
    }

    public int sql_dbo_zzzz(ArrayList a_ai, string sql_si) 
    {
        return sql(a_ai, "SQL", "REAL", "DBO", "ZZZZ", sql_si, "", "", "");
    }

    /// <summary>
    /// Same as sql_dbo_zzzz, but the real/test part comes from z_n.test_s, so the login name can
    /// name the TEST schema.
    /// </summary>
    public int sql_dbo_zzzz_real_test(string sql_si)
    {
        return sql(sql_a, "SQL", z_n.test_s, "DBO", "ZZZZ", sql_si, "", "", "");
    }

    public int sql_usr(string sql_si, string usr_si)
    {
        return sql_usr(sql_a, sql_si, usr_si);
    }

    /// <summary>
    /// "LOGIN" passes an empty real/test part, so the login id is used as is (the admin name when
    /// the program login is empty) and the login password travels in the last argument, which sql
    /// passes to the back end in the password position.
    /// </summary>
    public int sql_usr(ArrayList a_ai, string sql_si, string usr_si)
    {
		if ("LOGIN" == usr_si)
            return sql(a_ai, "SQL", "", ("" == z_n.program_n.login_id_s ? z_n.db_n.admin_s : z_n.program_n.login_id_s), "", sql_si, "", "", z_n.program_n.login_password_s);
		else
			return sql(a_ai, "SQL", z_n.real_test_s, usr_si, "", sql_si, "", "", "");
    }

    /// <summary>
    /// Passes an empty user, so the statement runs under whatever login the previous sql call set.
    /// </summary>
    public int sql_same(string sql_si)
    {
        return sql(sql_a, "SQL", z_n.real_test_s, "", "", sql_si, "", "", "");
    }
 
    /// <summary>
    /// Same routing as the list overload of sql_usr.
    /// </summary>
    public int sql(ArrayList a_ai, string usr_si, string sql_si)
    {
		if ("LOGIN" == usr_si)
            return sql(a_ai, "SQL", "", ("" == z_n.program_n.login_id_s ? z_n.db_n.admin_s : z_n.program_n.login_id_s), "", sql_si, "", "", z_n.program_n.login_password_s);
		else
			return sql(a_ai, "SQL", z_n.real_test_s, usr_si, "", sql_si, "", "", "");
    }

    /// <summary>
    /// Like sql_usr, but also passes the program's sql_permission_s as the permission part, and a
    /// non-empty test_si replaces z_n.real_test_s in the login name.
    /// </summary>
    public int sql_sel(ArrayList a_ai, string usr_si, string test_si, string sql_si)
    {
		if ("LOGIN" == usr_si)
            return sql(a_ai, "SQL", "", ("" == z_n.program_n.login_id_s ? z_n.db_n.admin_s : z_n.program_n.login_id_s), z_n.program_n.sql_permission_s, sql_si, "", "", z_n.program_n.login_password_s);
		else if ("" == test_si)
			return sql(a_ai, "SQL", z_n.real_test_s, usr_si, z_n.program_n.sql_permission_s, sql_si, "", "", "");
		else
			return sql(a_ai, "SQL", test_si, usr_si, z_n.program_n.sql_permission_s, sql_si, "", "", "");
    }

    /// <summary>
    /// The statement text is the second argument here, not the last.
    /// </summary>
    public int sql(ArrayList a_ai, string sql_si, string real_test_si, string usr_si)
    {
        return sql(a_ai, "SQL", real_test_si, usr_si, "", sql_si, "", "", "");
    }

    /// <summary>
    /// Composes the login, binds the back end if needed and calls it. Returns 9 for an empty
    /// statement with an SQL option, 5 when no back end is ready or the call throws, and otherwise
    /// whatever the back end returns. For any option, results go into a_ai.
    /// </summary>
    public int sql(ArrayList a_ai, string option_si, string real_si, string usr_si,
              string permission_si, string sql_si, string file_si, string add_si, string encording_si)
    {
        string option_s, sql_s, file_s, encording_s;
        int rc_i;

        // With a user and no real/test part the user is the login itself; otherwise the name is
        // composed, for example system ABC, real REAL, user DBO and permission ZZZZ give
        // I_ABC_REAL_DBO_ZZZZ. An empty permission falls back to z_n.sql_permission_s().
        if ("" != usr_si)
            if ("" == real_si)
            {
                login_id_s = usr_si;
                real_s = "";
            }
            else
            {
                login_id_s = ("I_" + z_n.system_s + "_" + real_si + "_" + usr_si + "_"
                    + ("" == permission_si ? z_n.sql_permission_s() : permission_si));
                real_s = real_si;
            }

        z_n.trace_v(0, "sql(" + login_id_s + "):" + sql_si);

        option_s = option_si.ToUpper();
        // Only options starting with SQL need statement text; the check uses the upper-cased
        // option, but the original option_si is what reaches the back end.
        if ("" == sql_si && option_s.StartsWith("SQL"))
            {z_n.err_s = "SQL IS NULL"; return 9;}

        sql_s = sql_si;
        file_s = file_si;
        encording_s = encording_si;
        // Takes the statement by ref, so it may rewrite the text before it is sent.
        z_n.set_password_v(ref sql_s);

        try
        {
            // With an empty z_n.db_s the ODBC wrapper is still built, but sw_sql stays 0, so the
            // ready check below returns 5 and the next call builds it again.
            if (0 == sw_sql)
            {
                if ("" != z_n.db_s)
                    sw_sql = 1;
                if ("M" == z_n.db_s)
                    sql_mssql();
                else if ("O" == z_n.db_s)
                    sql_oracle();
                else if ("I" == z_n.db_s)
                    sql_ibmdb2();
                else if ("P" == z_n.db_s)
                    sql_postgresql();
                else
                    sql_odbc();
            }
        }
        catch (Exception e)
        {
            // Resetting sw_sql makes the next call try the binding again rather than use
            // half-built delegates.
            z_n.err_s = "RDBMS(" + z_n.db_s + ")" + e.Message;
            sw_sql = 0;
            return 5;
        }

        if (0 == sw_sql)
            {z_n.err_s = "SQL No good(RDBMS NOT READY)"; return 5;}

        rc_i = 0;
        try
        {
            // The password argument is encording_s when no real/test part is set (the login
            // password from the LOGIN paths). Otherwise password_l.pwddb_s derives it from the
            // REAL password when real_s is "REAL" and from the TEST password for any other value.
            rc_i = sql_g.Invoke(a_ai, option_si, login_id_s, (("" == real_s) ? encording_s
                    : password_l.pwddb_s(real_s == "REAL" ? z_n.password_real_s : z_n.password_test_s,
                        "_PASSWORD_" + real_s, z_n, "OUT")), sql_s, file_s, add_si, encording_s);
        }
        catch (Exception)
        {
            // Any exception from the back end becomes code 5 with a fixed message; the exception
            // text is dropped.
            z_n.err_s = "SQL Error";
            rc_i = 5;
        }

        return rc_i;
    }

    /// <summary>
    /// Each binder builds a fresh wrapper on z_n and points both delegates at it; this one serves
    /// db code M, and the four below serve O, I, P and any other code.
    /// </summary>
    private void sql_mssql()
    {
        sql_m_n = new sql_m_l(z_n);
        sql_g = new sql(sql_m_n.sql);
        close_g = new close_v(sql_m_n.close_v);
    }

    private void sql_oracle()
    {
        sql_o_n = new sql_o_l(z_n);
        sql_g = new sql(sql_o_n.sql);
        close_g = new close_v(sql_o_n.close_v);
    }

    private void sql_ibmdb2()
    {
        sql_i_n = new sql_i_l(z_n);
        sql_g = new sql(sql_i_n.sql);
        close_g = new close_v(sql_i_n.close_v);
    }

    private void sql_postgresql()
    {
        sql_p_n = new sql_p_l(z_n);
        sql_g = new sql(sql_p_n.sql);
        close_g = new close_v(sql_p_n.close_v);
    }

    private void sql_odbc()
    {
        sql_x_n = new sql_x_l(z_n);
        sql_g = new sql(sql_x_n.sql);
        close_g = new close_v(sql_x_n.close_v);
    }

    /// <summary>
    /// First eight characters of sql_time_s, or eight question marks when the time could not be
    /// read.
    /// </summary>
    public string sql_date_s()
    {
        return sql_time_s().Substring(0, 8);
    }

    /// <summary>
    /// Before any back end is bound, this formats the local clock through z_n.datetime_s. Otherwise
    /// it asks the database for now17_s, under the last used login, and needs a first value of at
    /// least eight characters. Failing that it returns sixteen question marks.
    /// </summary>
    public string sql_time_s()
    {
        if (0 == sw_sql)
            return z_n.datetime_s(DateTime.Now, 0);

        if (0 == sql_same("SELECT " + z_n.db_n.now17_s + " " + z_n.db_n.from_dual_s))
            if (0 < sql_a.Count && 8 <= ((string)sql_a[0]).Length)
                return (string)sql_a[0];
        return "????????????????";
    }

    /// <summary>
    /// Builds CREATE TABLE from comma-separated groups of name,type[,length[,scale]], in the key
    /// string and then the data string. Key columns then get index 0, the primary key, through
    /// create_index. Returns 9 when the name is rejected, the helper's or database's code on
    /// failure, and otherwise the create_index result.
    /// </summary>
    public int create_table(string table_si, string key_si, string data_si, string public_si, string usr_si, string cmd2_s)
    {
        int rc_i = 0;
        string index_s = "", sql_s, sep_s;
        string[] key_sx, data_sx;

        if (false == define_table_b(table_si, usr_si))
            { return 9; }

        sql_s = "CREATE TABLE " + table_si + "(";

        // CREATE_TABLE2 leaves out the columns from z_n.z_create_s(), so the first defined column
        // needs no leading comma.
        if ("CREATE_TABLE2" == cmd2_s)
            sep_s = "";
        else
        {
            sql_s = sql_s + z_n.z_create_s();
            sep_s = ",";
        }
        if ("" != key_si)
        {
            key_sx = key_si.Split(',');
            if (0 != (rc_i = create_table(ref sql_s, ref index_s, key_sx, "K", usr_si, ref sep_s)))
                return rc_i;
        }
        if ("" != data_si)
        {
            data_sx = data_si.Split(',');
            if (0 != (rc_i = create_table(ref sql_s, ref index_s, data_sx, "", usr_si, ref sep_s)))
                return rc_i;
        }
        sql_s = sql_s + ")";

        // The index is only attempted after the table exists; a failed CREATE returns before any
        // index work.
        if (0 != (rc_i = sql_usr(sql_s, usr_si)))
            return rc_i;

        if ("" != index_s)
            return this.create_index(table_si, "0", index_s, "UNIQUE", usr_si);

        return rc_i;
    }

    /// <summary>
    /// Walks one definition array in groups whose width depends on the type in the slot after the
    /// name. DECIMAL takes 4, the character types take 3, and everything else takes 2. For example
    /// {"CODE","C","10","PRICE","D","9","2"} reads CODE as CHAR length 10, then PRICE as DECIMAL
    /// 9,2, and stops at 7. Column text is appended to sql_sr; with k_si set, names are also
    /// gathered into keys_sr.
    /// </summary>
    private int create_table(ref string sql_sr, ref string keys_sr, string[] s_sxi, string k_si, string usr_si, ref string sep_sr)
    {
        int i_i, i_ii, rc_i;
        int z_i;
        string type_s, sql_s;
        ArrayList a_ai;
        string length_s, length2_s;
        bool dictionary_b;

        i_i = 0;
        z_i = 0;
        for (i_ii = 0; i_ii < s_sxi.Length; i_ii += i_i)
        {
            a_ai = new ArrayList();
            length_s = "";
            length2_s = "";
            dictionary_b = false;
            if ("" != k_si)
                keys_sr = keys_sr + ("" == keys_sr ? "" : ",") + z_n.dot_string_s(s_sxi[i_ii]);
            // A name with nothing after it gets type "", width 2, and then fails the count check
            // below. An empty type slot in the middle becomes CHAR through get_type_long_s.
            type_s = i_ii + 1 < s_sxi.Length ? get_type_long_s(s_sxi[i_ii + 1].Trim()) : "";
            if ("DECIMAL" == type_s)
                i_i = 4;
            else if (z_n.equal_b(type_s, "CHAR", "VARCHAR", "VARCHAR2", "NCHAR", "NVARCHAR", "NVARCHAR2"))
                i_i = 3;
            else
            {
                i_i = 2;
                // "*" takes type and lengths from the dictionary row for that name in the system
                // language; anything but exactly three returned values is an error with code 5.
                if ("*" == type_s)
                {
                    sql_s = "SELECT ZZZZ_DEFAULT_TYPE,ZZZZ_DEFAULT_LENGTH1,ZZZZ_DEFAULT_LENGTH2 FROM " + 
                        m_real_dbo_zzzz_s() + "_I_DICTIONARY_TABLE WHERE ZZZZ_DATA_NAME=" + z_n.db_n.n_s + "'" + z_n.dot_string_s(s_sxi[i_ii]).Replace("'", "''") + "' AND ZZZZ_LANG='"
                        + z_n.lang_system_s + "' AND Z_CANCEL=' '";
                    if (0 != (rc_i = sql_dbo_zzzz(a_ai, sql_s)) || 3 != a_ai.Count)
                        {z_n.err_s = "Dictionary \"" + s_sxi[i_ii] + "\" is not found"; return 5;}
                    type_s = (string)a_ai[0];
                    length_s = (string)a_ai[1];
                    length2_s = (string)a_ai[2];
                    dictionary_b = true;
                }
                else if (z_n.to_int_b(ref z_i, type_s, '0'))
                {
                    // A number in the type slot means the database's national char type with that
                    // number as its length, so "NAME,20" is a two-slot group.
                    type_s = z_n.db_n.sql_nchar_s;
                    length_s = i_ii + 1 < s_sxi.Length ? s_sxi[i_ii + 1].Trim() : "0";
                }
            }
            // Dictionary columns skip these checks because their lengths came from the lookup.
            if (!dictionary_b)
            {
                // Example: {"CODE","C"} needs 3 slots but has 2, so it fails with "define count
                // miss".
                if (i_ii + i_i > s_sxi.Length)
                    {z_n.err_s = "table(" + table_name_s + ") define count miss"; return 5;}
                if ("" == s_sxi[i_ii].Trim())
                    {z_n.err_s = "define_s(" + table_name_s + ")[" + i_ii + "]data name is null"; return 5;}
                // The length slot must pass z_n.to_int_b in its '0' mode and the DECIMAL scale
                // slot in its '+' mode; both are kept trimmed.
                if (2 < i_i)
                {
                    if (!z_n.to_int_b(ref z_i, s_sxi[i_ii + 2].Trim(), '0'))
                        {z_n.err_s = "define_s(" + table_name_s + ")[" + i_ii + "]not digit or zero(" + s_sxi[i_ii + 2].Trim() + ")"; return 5;}
                    length_s = s_sxi[i_ii + 2].Trim();
                }
                if (3 < i_i)
                {
                    if (!z_n.to_int_b(ref z_i, s_sxi[i_ii + 3].Trim(), '+'))
                        {z_n.err_s = "define_s(" + table_name_s + ")[" + i_ii + "]not digit(" + s_sxi[i_ii + 3].Trim() + ")"; return 5;}
                    length2_s = s_sxi[i_ii + 3].Trim();
                }
            }

            // Passing "*" for default and null gives every column a type-based default and NOT
            // NULL in define_s.
            sql_sr = sql_sr + sep_sr + define_s(z_n.dot_string_s(s_sxi[i_ii]), type_s, length_s, length2_s, "*", "*");
            sep_sr = ",";
        }

        return 0;
    }

    /// <summary>
    /// Rebuilds a table from table_a in 7-wide rows (name, type, length, scale, default, null flag,
    /// key position), as left by get_table with sw_ii 1, then recreates its indexes from index_a.
    /// Both must be loaded before this call, and table_name_s is reset here to the new table, so
    /// index names follow the new name.
    /// </summary>
    public int create_table(string table_si, string public_si, string usr_si)
    {
        int i_i, rc_i;
        string names_s = "", sql_s, index_s = "", unique_s = "", sep_s;

        if (false == define_table_b(table_si, usr_si))
            {return 9;}

        types_a.Clear();
        sql_s = "CREATE TABLE " + table_si + "(";
        sep_s = "";
        for (i_i = 0; i_i < table_a.Count; i_i = i_i + 7)
        {
            if ("" != (string)table_a[i_i + 6])
                names_s = names_s + ("" == names_s ? "" : ",")
                    + (string)table_a[i_i];
            sql_s = sql_s + sep_s + define_s(
                (string)table_a[i_i],
                (string)table_a[i_i + 1],
                (string)table_a[i_i + 2],
                (string)table_a[i_i + 3],
                (string)table_a[i_i + 4],
                (string)table_a[i_i + 5]);
            sep_s = ",";

        }
        sql_s = sql_s + ")";

        // Indexes are only created after the table exists; a failed CREATE returns its code.
        if (0 != (rc_i = sql_usr(sql_s, usr_si)))
            {return rc_i;}

        names_s = "";
        // Groups consecutive index_a triples with the same index number. For ("0","0","A"),
        // ("0","1","B"), ("1","0","C") it calls create_index with "0" on "A,B" and then "1" on
        // "C". The group is UNIQUE when its first triple's position is "0". The end of the list
        // flushes the last group before the loop breaks.
        for (i_i = 0; ; i_i = i_i + 3)
        {
            if (index_a.Count <= i_i
                || (index_a.Count > i_i && index_s != (string)index_a[i_i]))
            {
                if ("" != names_s && 0 != this.create_index(table_si, index_s,
                    names_s, unique_s, usr_si))
                    { return 5; }
                if (index_a.Count <= i_i)
                    break;
                index_s = (string)index_a[i_i];
                // The unique flag comes from the first triple only; later triples of the same
                // group just add column names.
                unique_s = "0" == (string)index_a[i_i + 1] ? "UNIQUE" : "";
                names_s = (string)index_a[i_i + 2]; ;
            }
            else
                names_s = names_s + "," + (string)index_a[i_i + 2];
        }

        return rc_i;
    }

    /// <summary>
    /// Loads index number, position and column name triples for table_name_s into index_a, ordered
    /// so each index's columns are adjacent and in key order. The view name is built from the
    /// prefix and fields that define_table_b set.
    /// </summary>
    private int get_index(string usr_si)
    {
        string sql_s, link_s;
        int rc_i;

        sql_s = "SELECT ZZZZ_IX,ZZZZ_NO,ZZZZ_DATA_NAME FROM";
        link_s = (table_top_sys_s + "ZZZZ_SYS_" + table_mast_work_s
                  + "_" + table_permission_s + "_INDEX_VIEW");
        // table_user_s is only set for work tables, so the user filter applies only there.
        sql_s = link_set_b(sql_s, link_s, "XX", "WHERE ZZZZ_NAME=" + z_n.db_n.n_s + "'" + table_name_s.Replace("'", "''") + "'")
             + ("" != table_user_s ? " AND ZZZZ_USER='" + table_user_s.Replace("'", "''") + "'" : "") + " ORDER BY ZZZZ_IX,ZZZZ_NO";

        rc_i = sql_dbo_zzzz(index_a, sql_s);

        return rc_i;
    }

    /// <summary>
    /// For db M with a four-part name server.db.schema.object, wraps the query in OPENQUERY on the
    /// first part, doubling quotes inside. "LNK..DBO.V" leaves out the empty database part and
    /// reads "DBO.V". Any other name yields the four parts joined with spaces.
    /// </summary>
    public string link_set_b(string s2_si, string s3_si, string s4_si, string s5_si)
    {
        string[] s2_sx;
        string s2_s;
        s2_sx = s3_si.Split('.');
        if ("M" == z_n.db_s && 4 == s2_sx.Length)
        {
            s2_s = "SELECT * FROM OPENQUERY(" + s2_sx[0] + ",'" + (s2_si + " " + s2_sx[1] + ("" == s2_sx[1] ? "" : ".")
                + s2_sx[2] + "." + s2_sx[3] + " " + s4_si + " " + s5_si).Replace("'", "''") + "') " + ("" == s4_si ? "" : "AS ") + s4_si;
        }
        else
            s2_s = s2_si + " " + s3_si + " " + s4_si + " " + s5_si;
        return s2_s;
    }

    /// <summary>
    /// Loads columns for s_si: sw_ii 0 reads names and types, 1 adds lengths, default, null flag
    /// and key position plus the index list, and 2 adds the dictionary fields. A name the length
    /// check rejects is still used.
    /// </summary>
    public int get_table(string s_si, int sw_ii, string usr_si)
    {
        int rc_i;

        define_table_b(s_si, usr_si);
        if (0 != (rc_i = get_table(sw_ii, usr_si)))
            {return rc_i;}
        if (0 != sw_ii)
            if (0 != (rc_i = get_index(usr_si)))
                { return rc_i; }

        return rc_i;
    }

    /// <summary>
    /// Builds a single 23-column row shaped like a table row from the dictionary. The default is
    /// derived from the type, the null flag is '0' and the key position ' '. When the user's
    /// language differs from the system language, title and message come from that language's row
    /// through a LEFT JOIN.
    /// </summary>
    private int get_dictionary(string s_si)
    {
        int rc_i;
        ArrayList a_a;
        string sql_s;

        a_a = new ArrayList();

        sql_s = "SELECT T.ZZZZ_DATA_NAME,T.ZZZZ_DEFAULT_TYPE,T.ZZZZ_DEFAULT_LENGTH1,T.ZZZZ_DEFAULT_LENGTH2,CASE WHEN T.ZZZZ_DEFAULT_TYPE IN('INT','DECIMAL','FLOAT') THEN '(0)' WHEN T.ZZZZ_DEFAULT_TYPE IN('DATETIME','TIMESTAMP') THEN '"
            + z_n.db_n.now0_s + "' WHEN T.ZZZZ_DEFAULT_TYPE IN('DATE') THEN '" + z_n.db_n.now_date_s + "' ELSE ''' ''' END,"
            + "'0',"
            + "' ',"
            + "T.ZZZZ_TYPE1,T.ZZZZ_TYPE2,T.ZZZZ_LENGTH1,T.ZZZZ_LENGTH2,"
            + "T" + (z_n.lang_s != z_n.lang_system_s ? "1" : "") + ".ZZZZ_TITLE,T" + (z_n.lang_s != z_n.lang_system_s ? "1" : "")
            + ".ZZZZ_MESSAGE,T.ZZZZ_CHECK,T.ZZZZ_CHECK61,"
            + "T.ZZZZ_CHECK62,T.ZZZZ_CHECK63,T.ZZZZ_CHECK64,T.ZZZZ_CHECK65,T.ZZZZ_CHECK66,"
            + "T.ZZZZ_DEFAULT_TYPE,T.ZZZZ_DEFAULT_LENGTH1,T.ZZZZ_DEFAULT_LENGTH2 FROM  "
            + m_real_dbo_zzzz_s() + "_I_DICTIONARY_TABLE T" + (z_n.lang_s != z_n.lang_system_s ? " LEFT JOIN " + m_real_dbo_zzzz_s() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZ_LANG='"
            + z_n.lang_s + "' AND T1.ZZZZ_DATA_NAME=T.ZZZZ_DATA_NAME AND T1.Z_CANCEL=' '" : "")
            + " WHERE T.ZZZZ_LANG='" + z_n.lang_system_s + "' AND T.ZZZZ_DATA_NAME="
            + z_n.db_n.n_s + "'" + s_si.Replace("'", "''") + "' AND T.Z_CANCEL=' '";

        if (0 != (rc_i = sql_dbo_zzzz(a_a, sql_s)))
            { return rc_i; }

        // Success with no rows is reported as code 1 and not-found text, using the count left in
        // z_n.db_record_cnt by the query.
        if (0 == z_n.db_record_cnt)
        {
            z_n.db_error_s = z_n.db_n.not_found_s;
            z_n.err_s = "Dictionary \"" + s_si + "\" is not found";
            return 1;
        }

        // table_a is replaced only on success, so a failed lookup leaves the previous rows in
        // place.
        table_a = a_a;
        return 0;
    }

    /// <summary>
    /// Reads the column view for table_name_s, ordered by column sequence, into table_a. The row
    /// width follows sw_ii: 2, 7 or 23 columns. Missing tables give code 1 the same way as
    /// get_dictionary.
    /// </summary>
    private int get_table(int sw_ii, string usr_si)
    {
        int rc_i;
        ArrayList a_a;
        string name_s = "";
        string[] name_sx;
        string sql_s;
        bool a_b = false;

        a_a = new ArrayList();

        name_s = (table_top_sys_s);
        name_sx = name_s.Split('.');
        // For db M, a four-part prefix is run through OPENQUERY on its first part, and the inner
        // query names the views by database and schema only.
        if ("M" == z_n.db_s && 4 == name_sx.Length)
        {
            a_b = true;
            name_s = name_sx[1] + ("" == name_sx[1] ? "" : ".") + name_sx[2] + ".";
        }

        // For db P, a column length of 0 falls back to the dictionary lengths, which is why the
        // dictionary join is added for P even below sw_ii 2.
        sql_s = "SELECT C.ZZZZ_DATA_NAME,C.ZZZZ_DEFAULT_TYPE"
            + (0 == sw_ii ? "" : ("P" != z_n.db_s ? ",C.ZZZZ_DEFAULT_LENGTH1,C.ZZZZ_DEFAULT_LENGTH2" : ",CASE WHEN C.ZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZ_DEFAULT_LENGTH1 ELSE COALESCE(T.ZZZZ_DEFAULT_LENGTH1,0) END,"
                  + "CASE WHEN C.ZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZ_DEFAULT_LENGTH2 ELSE COALESCE(T.ZZZZ_DEFAULT_LENGTH2,0) END")
            + ",C.ZZZZ_DEFAULT,C.ZZZZ_NULL,I.ZZZZ_NO")
            + (2 != sw_ii ? "" : ",T.ZZZZ_TYPE1,T.ZZZZ_TYPE2,T.ZZZZ_LENGTH1,T.ZZZZ_LENGTH2,T" + (z_n.lang_s != z_n.lang_system_s ? "1" : "") + ".ZZZZ_TITLE,T"
                               + (z_n.lang_s != z_n.lang_system_s ? "1" : "") + ".ZZZZ_MESSAGE,T.ZZZZ_CHECK,T.ZZZZ_CHECK61,T.ZZZZ_CHECK62,T.ZZZZ_CHECK63,T.ZZZZ_CHECK64,T.ZZZZ_CHECK65,T.ZZZZ_CHECK66,T.ZZZZ_DEFAULT_TYPE,T.ZZZZ_DEFAULT_LENGTH1,T.ZZZZ_DEFAULT_LENGTH2")
            + " FROM "
            + name_s + "ZZZZ_SYS_" + table_mast_work_s + "_" + table_permission_s + "_COLUMN_VIEW  C"
            + (0 == sw_ii ? "" : " LEFT JOIN " + name_s + "ZZZZ_SYS_" + table_mast_work_s + "_" + table_permission_s + "_INDEX_VIEW I ON C.ZZZZ_NAME=I.ZZZZ_NAME AND C.ZZZZ_USER=I.ZZZZ_USER AND I.ZZZZ_IX='0' AND C.ZZZZ_DATA_NAME=I.ZZZZ_DATA_NAME")
            + (2 != sw_ii && "P" != z_n.db_s ? "" : " LEFT JOIN " + m_real_dbo_zzzz_s() + "_I_DICTIONARY_TABLE T ON T.ZZZZ_LANG='"
                + z_n.lang_system_s + "' AND T.ZZZZ_DATA_NAME=C.ZZZZ_DATA_NAME AND T.Z_CANCEL=' '" + (z_n.lang_s != z_n.lang_system_s ? " LEFT JOIN " + m_real_dbo_zzzz_s() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZ_LANG='"
                + z_n.lang_s + "' AND T1.ZZZZ_DATA_NAME=C.ZZZZ_DATA_NAME AND T1.Z_CANCEL=' '" : ""))
            + " WHERE C.ZZZZ_NAME=" + z_n.db_n.n_s + "'"
            + table_name_s.Replace("'", "''") + "'" + ("" != table_user_s
            ? " AND C.ZZZZ_USER='" + table_user_s.Replace("'", "''") + "'" : "")
            + " ORDER BY C.ZZZZ_SEQ";

        // Quotes are doubled because the whole query becomes a string literal inside OPENQUERY.
        if (a_b)
            sql_s = "SELECT * FROM OPENQUERY(" + name_sx[0] + ",'" + sql_s.Replace("'", "''") + "')";
        if (0 != (rc_i =sql_dbo_zzzz(a_a, sql_s)))
            {return rc_i;}

        if (0 == z_n.db_record_cnt)
        {
            z_n.db_error_s = z_n.db_n.not_found_s;
            z_n.err_s = "Table \"" + table_name_s + "\" is not found";
            return 1;
        }

        // The index join matches only index 0, so the position column holds a key position for
        // primary-key columns; set_table treats an empty value there as a data column.
        table_a = a_a;

        return 0;
    }

    /// <summary>
    /// Replaces table_a with permission and user pairs for table_name_s, sorted by permission, so
    /// any column rows loaded earlier are gone after this call.
    /// </summary>
    private int get_permission()
    {
        int rc_i;
        ArrayList a_a;
        string sql_s;

        a_a = new ArrayList();

        sql_s = "SELECT ZZZZ_PERMISSION,ZZZZ_USER FROM " + m_real_dbo_zzzz_s() + "_I_PERMISSION_TABLE WHERE ZZZZ_NAME=" + z_n.db_n.n_s + "'"
            + table_name_s.Replace("'", "''") + "' AND Z_CANCEL=' ' ORDER BY 1";

        if (0 != (rc_i = sql_dbo_zzzz(a_a, sql_s)))
            return rc_i;

        table_a = a_a;

        return 0;
    }

    /// <summary>
    /// Updates the first entry with the same name or appends a new data_l. On update an empty type1
    /// is stored as a single space, while a new entry gets type1 as passed. The search is linear,
    /// so repeated keys stay unique.
    /// </summary>
    private void set_table_add_v(ArrayList a_ai, string name_si, string data_si, string type1_si)
    {
        int i_i = 0;

        for (i_i = 0; a_ai.Count > i_i; i_i++)
            if (name_si == ((data_l)a_ai[i_i]).name_s)
            {
                ((data_l)a_ai[i_i]).data_s = data_si; ((data_l)a_ai[i_i]).type1_s = ("" == type1_si ? " " : type1_si); return;
            }
        a_ai.Add(new data_l(name_si, data_si, type1_si, z_n));
    }

    /// <summary>
    /// Normalises one 23-column row of table_a at i_ii and emits entries named name_si + label +
    /// "&amp;" + column name, for example "&amp;TITLE&amp;CODE". The row's TYPE1, LENGTH1 and
    /// LENGTH2 fields are rewritten in place, so the emitted values and later readers of table_a
    /// see the adjusted values. Always returns 0.
    /// </summary>
    public int set_dictionary2(ArrayList a_ai, int i_ii, string name_si)
    {
        int j_i = 0;
        int y_i = 0, z_i = 0, z2_i = 0;
        string[] field_sx = { "NANE",   "TABLE_TYPE", "TABLE_LENGTH1", "TABLE_LENGTH2", "DEFAULT", "NULL", "NO", 
                                "TYPE1",  "TYPE2", "LENGTH1", "LENGTH2", "TITLE", "MESSAGE", "CHECK", "CHECK61",
                                "CHECK62", "CHECK63", "CHECK64", "CHECK65", "CHECK66", "DICTIONARY_TYPE", "DICTIONARY_LENGTH1", "DICTIONARY_LENGTH2" };
        string sql_s = "", check_s = "", check2_s = "", section_s = "";
        string and_s, link_s, link2_s;
        string b_s, define2_s, list_s, data_s;
        char type1_c, type_c;

        // For CHECK1, CHECK2 and SECTION, the six CHECK61 to CHECK66 fields are joined into one
        // text, which is kept as the check SQL or section body.
        if (z_n.equal_b((string)table_a[i_ii + ZZZZ_CHECK], "CHECK1", "CHECK2", "SECTION"))
            sql_s = ((string)table_a[i_ii + ZZZZ_CHECK61] + (string)table_a[i_ii + ZZZZ_CHECK62] + (string)table_a[i_ii + ZZZZ_CHECK63] 
                + (string)table_a[i_ii + ZZZZ_CHECK64] + (string)table_a[i_ii + ZZZZ_CHECK65] + (string)table_a[i_ii + ZZZZ_CHECK66]);
        else
        {
            // A ?_MP_<job permission>? prefix is rewritten to ?_M plus the text from position 9;
            // with a four-character permission "?_MP_ABCD?TBL" becomes "?_M?TBL". Both sides are
            // rewritten so a lookup into the program's own table builds nothing.
            link_s = (z_n.program_n.table_s.StartsWith("?_MP_" + z_n.program_n.job_permission_s + "?")
                    ? "?_M" + z_n.program_n.table_s.Substring(9) : z_n.program_n.table_s);
            link2_s = ((string)table_a[i_ii + ZZZZ_CHECK61]).StartsWith("?_MP_" + z_n.program_n.job_permission_s + "?")
                ? "?_M" + ((string)table_a[i_ii + ZZZZ_CHECK61]).Substring(9) : (string)table_a[i_ii + ZZZZ_CHECK61];
            if (link_s != link2_s && "" != link2_s)
            {
                and_s = (z_n.check_and_s((string)table_a[i_ii + ZZZZ_CHECK], (string)table_a[i_ii + ZZZZ_CHECK63], (string)table_a[i_ii + ZZZZ_CHECK64], (string)table_a[i_ii + ZZZZ_CHECK65], (string)table_a[i_ii + ZZZZ_CHECK66]));
                // LISTBOX codes read CHECK62, and CHECK63 too unless LISTBOX1, from the linked
                // table under the placeholder alias ?_X?. They sort by column 2 for LISTBOX22,
                // else by 1, and descending when the code ends in D.
                if (((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX"))
                    sql_s = ("SELECT DISTINCT ?_X?." + (string)table_a[i_ii + ZZZZ_CHECK62]
                        + (((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX1") ? "" : ",?_X?." + (string)table_a[i_ii + ZZZZ_CHECK63]) + " FROM " + link2_s + " ?_X?"
                        + System.Environment.NewLine + " WHERE ?_X?.Z_CANCEL=' ' " + System.Environment.NewLine
                        + and_s + " ORDER BY " + (((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX22") ? "2" : "1") + (((string)table_a[i_ii + ZZZZ_CHECK]).EndsWith("D") ? " DESC" : ""));

                // SECTION1 and SECTION2 build an SQL_SET block that looks up the row matching
                // ?_DATA?, the entered value; SECTION2 also copies CHECK63 into the screen set.
                if (z_n.equal_b((string)table_a[i_ii + ZZZZ_CHECK], "SECTION1", "SECTION2"))
                    section_s = ("SQL_SET{" + 
                        ("SECTION1" == (string)table_a[i_ii + ZZZZ_CHECK] ? "" : "?_SET??_X?." + (string)table_a[i_ii + ZZZZ_CHECK63])
                        + "}{SELECT DISTINCT " + ("SECTION1" == (string)table_a[i_ii + ZZZZ_CHECK] ? "' '" : "?_X?." + (string)table_a[i_ii + ZZZZ_CHECK63]) + " FROM " + link2_s + " ?_X?"
                        + System.Environment.NewLine + " WHERE ?_X?." + (string)table_a[i_ii + ZZZZ_CHECK62]
                        + "='?_DATA?'" + System.Environment.NewLine + and_s + " AND ?_X?.Z_CANCEL=' '}ERROR{};");

                // LISTBOX2 replaces any section text with a SET that copies CHECK63 into the
                // list-box comment.
                if (((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX2"))
                    section_s = ("SET{?_SET??_X?." + (string)table_a[i_ii + ZZZZ_CHECK63] + "=_LIST_BOX_COMMENT};");
            }
        }
        if ("SECTION" == (string)table_a[i_ii + ZZZZ_CHECK])
            section_s = sql_s.Trim ();
        // Reconciles display length with column length. FLOAT only takes the column length when
        // the display length is 0. Other types cap it and treat 0 as unset: column 10 with display
        // 12 gives 10, 0 gives 10 and 8 stays 8.
        z_n.to_int_b(ref j_i, (string)table_a[i_ii + ZZZZ_LENGTH1], '+');
        z_n.to_int_b(ref y_i, (string)table_a[i_ii + ZZZZ_DEFAULT_LENGTH1], '+');
        if (z_n.equal_b((string)table_a[i_ii + ZZZZ_DEFAULT_TYPE], "FLOAT"))
        {
            if (0 == j_i)
                j_i = y_i;
        }
        else if (j_i > y_i || 0 == j_i)
            j_i = y_i;
        // Date types force TYPE1 E and FLOAT forces F. INT and DECIMAL keep "+" and otherwise
        // become "-". The DECIMAL scale is capped by the column scale, so 4 on a scale-2 column
        // becomes 2, and 0 also takes the column scale. On other types a numeric TYPE1 becomes 9
        // and E becomes T.
        switch ((string)table_a[i_ii + ZZZZ_DEFAULT_TYPE])
        {
            case "DATETIME":
            case "DATE":
            case "TIMESTAMP":
                table_a[i_ii + ZZZZ_TYPE1] = "E";
                break;
            case "INT":
                if ("+" != (string)table_a[i_ii + ZZZZ_TYPE1])
                {
                    table_a[i_ii + ZZZZ_TYPE1] = "-";
                }
                table_a[i_ii + ZZZZ_LENGTH2] = "0";
                break;
            case "DECIMAL":
                if ("+" != (string)table_a[i_ii + ZZZZ_TYPE1])
                {
                    table_a[i_ii + ZZZZ_TYPE1] = "-";
                }
                z_n.to_int_b(ref z2_i, (string)table_a[i_ii + ZZZZ_DEFAULT_LENGTH2], '+');
                z_n.to_int_b(ref z_i, (string)table_a[i_ii + ZZZZ_LENGTH2], '+');
                if (z_i > z2_i || 0 == z_i)
                {
                    z_i = z2_i;
                    table_a[i_ii + ZZZZ_LENGTH2] = "" + z_i;
                }
                break;
            case "FLOAT":
                table_a[i_ii + ZZZZ_TYPE1] = "F";
                table_a[i_ii + ZZZZ_LENGTH2] = "0";
                break;
            default:
                switch ((string)table_a[i_ii + ZZZZ_TYPE1])
                {
                    case "+": case "-": case "F":
                        table_a[i_ii + ZZZZ_TYPE1] = "9"; break;
                    case "E":
                        table_a[i_ii + ZZZZ_TYPE1] = "T"; break;
                    default:
                        break;
                }
                break;
        }
        table_a[i_ii + ZZZZ_LENGTH1] = "" + j_i;
        // A single space from the database is stored as empty; all 23 fields are emitted after the
        // adjustments above.
        for (j_i = 0; 23 > j_i; j_i++)
        {
            if (" " == (string)table_a[i_ii + j_i])
                table_a[i_ii + j_i] = "";
            set_table_add_v(a_ai, name_si + field_sx[j_i] + "&"
                + (string)table_a[i_ii],
                (string)table_a[i_ii + j_i], "");
        }
        // Single characters for the tests below, with a space standing in when the field is empty.
        type1_c = ((string)table_a[i_ii + ZZZZ_TYPE1]).Length == 0 
            ? ' ' : ((string)table_a[i_ii + ZZZZ_TYPE1])[0];
        type_c = ((string)table_a[i_ii + ZZZZ_DEFAULT_TYPE]).Length == 0
            ? ' ' : ((string)table_a[i_ii + ZZZZ_DEFAULT_TYPE])[0];

        // get_create_s always starts with a comma here, so Substring(1) gives for example "C,10"
        // for CHAR 10 or "D,9,2" for DECIMAL 9,2.
        b_s = get_create_s(i_ii, type_set_b(i_ii));
        set_table_add_v(a_ai, name_si + "C&" + (string)table_a[i_ii],
            ((string)table_a[i_ii] + "," + b_s.Substring(1)), "");
        set_table_add_v(a_ai, name_si + "C2&" + (string)table_a[i_ii],
            (b_s.Substring(1)), "");
        // Types starting with C, N, V or D get their column length in parentheses, with scale
        // added for D, so DECIMAL 9,2 becomes "DECIMAL(9,2)".
        set_table_add_v(a_ai, name_si + "C3&" + (string)table_a[i_ii],
            ((string)table_a[i_ii + ZZZZ_DEFAULT_TYPE] + (z_n.equal_b(type_c, 'C', 'N', 'V', 'D')
            ? "(" + (string)table_a[i_ii + ZZZZ_DEFAULT_LENGTH1] + ('D' == type_c
            ? "," + (string)table_a[i_ii + ZZZZ_DEFAULT_LENGTH2] : "") + ")" : "")), "");

        // check_s is kept only for CHECK1, and check2_s for CHECK2 and both LISTBOX forms. The
        // CHECK2 entry is written only for CHECK2, so list-box SQL reaches callers only through
        // the DATA entries.
        if ("CHECK1" == (string)table_a[i_ii + ZZZZ_CHECK])
            check_s = sql_s.Trim();
        if ("CHECK2" == (string)table_a[i_ii + ZZZZ_CHECK] || ((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX1") || ((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX2"))
            check2_s = sql_s.Trim();

        set_table_add_v(a_ai, name_si + "CHECK1&" + (string)table_a[i_ii + ZZZZ_DATA_NAME], check_s, "");
        set_table_add_v(a_ai, name_si + "CHECK2&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],
            ("CHECK2" == (string)table_a[i_ii + ZZZZ_CHECK] ? check2_s : ""), "");
        set_table_add_v(a_ai, name_si + "SECTION&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],
            ("SECTION" == (string)table_a[i_ii + ZZZZ_CHECK] ? section_s : ""), "");
        // Length, scale, TYPE1 and TYPE2 joined with commas, for example "10,0,9," for a text
        // column with no TYPE2.
        define2_s = ((string)table_a[i_ii + ZZZZ_LENGTH1] + "," + (string)table_a[i_ii + ZZZZ_LENGTH2]
             + "," + (string)table_a[i_ii + ZZZZ_TYPE1] + "," + (string)table_a[i_ii + ZZZZ_TYPE2]);
        // LEFT holds the lookup column and its filter for LISTBOX2 and SECTION2, for a caller to
        // build a join; it is empty for other codes.
        if (((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("LISTBOX2")
            || ((string)table_a[i_ii + ZZZZ_CHECK]).StartsWith("SECTION2"))
            list_s = ((string)table_a[i_ii + ZZZZ_CHECK62]) + System.Environment.NewLine + z_n.check_and_s((string)table_a[i_ii + ZZZZ_CHECK], (string)table_a[i_ii + ZZZZ_CHECK63], (string)table_a[i_ii + ZZZZ_CHECK64], (string)table_a[i_ii + ZZZZ_CHECK65], (string)table_a[i_ii + ZZZZ_CHECK66]) + System.Environment.NewLine + " AND ?_X?.Z_CANCEL=' '";
        else
            list_s = "";
        set_table_add_v(a_ai, name_si + "LEFT&" + (string)table_a[i_ii + ZZZZ_DATA_NAME], list_s, "");
        // Braced layout {define}{check1}{check2}{message}{check code}{link table}{list}{{section}}
        // followed by the title. The link table is left empty for SECTION, CHECK1 and CHECK2,
        // whose CHECK61 holds SQL text. DATA puts the column name in front; DATA2 does not.
        data_s = "{" + define2_s + "}{" + check_s.Trim() + "}{" + check2_s.Trim() + "}{" + (string)table_a[i_ii + ZZZZ_MESSAGE] + "}{" + (string)table_a[i_ii + ZZZZ_CHECK] + "}{" + ((z_n.equal_b((string)table_a[i_ii + ZZZZ_CHECK], "SECTION", "CHECK1", "CHECK2")) ? "" : (string)table_a[i_ii + ZZZZ_CHECK61]) + "}{" + list_s + "}{{" + section_s + "}}" + (string)table_a[i_ii + ZZZZ_TITLE];

        set_table_add_v(a_ai, name_si + "DATA&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],
            ((string)table_a[i_ii + ZZZZ_DATA_NAME] + data_s), "");
        set_table_add_v(a_ai, name_si + "DATA2&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],
            ("" + data_s), "");
        data_s = ("," + (z_n.equal_b(type1_c, '+', '-') ? (string)table_a[i_ii + ZZZZ_LENGTH2] : "")
              + "," + (z_n.equal_b(type1_c, '+', '-', 'E', 'F', '!') ? (string)table_a[i_ii + ZZZZ_TYPE1] : (-1 == z_n.TYPE1_NCHAR_S.IndexOf(type1_c) ? "H" : "/")) + "," + (z_n.equal_b((string)table_a[i_ii + ZZZZ_TYPE2], "I", "X") ? "" : (string)table_a[i_ii + ZZZZ_TYPE2]) + "}"
            + (string)table_a[i_ii + ZZZZ_TITLE]);
        // SET uses a length of 2 wherever the length is 1; SET2 has no length at all.
        set_table_add_v(a_ai, name_si + "SET&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],
            ((string)table_a[i_ii + ZZZZ_DATA_NAME] + "{" + (("1" ==  ((string)table_a[i_ii + ZZZZ_LENGTH1]) ? "2" : (string)table_a[i_ii + ZZZZ_LENGTH1])) + data_s), "");
        set_table_add_v(a_ai, name_si + "SET2&" + (string)table_a[i_ii + ZZZZ_DATA_NAME],
            ((string)table_a[i_ii + ZZZZ_DATA_NAME] + "{" + data_s), "");
        set_table_add_v(a_ai, name_si + "DEFINE&" + (string)table_a[i_ii + ZZZZ_DATA_NAME], define2_s, "");

        return 0;
    }

    /// <summary>
    /// Looks up each comma-separated name in the dictionary and emits its entries with prefix
    /// "&amp;". It stops with that code at the first missing name, after the earlier names were
    /// already added. table_a keeps the last row read.
    /// </summary>
    public int set_dictionary(ArrayList a_ai, string s_si)
    {
        int rc_i = 0, i_i;
        string[] s_sx;

        s_sx = s_si.Split(',');

        for (i_i = 0; i_i < s_sx.Length; i_i++)
        {
            if (0 != (rc_i = this.get_dictionary(s_sx[i_i])))
                return rc_i;
            this.set_dictionary2(a_ai, 0, "&");

        }
        return 0;
    }

    /// <summary>
    /// Turns a table's columns and indexes into named entries in a_ai. The prefix is "&amp;" for an
    /// empty name, and "X" or "&amp;X" becomes "&amp;X.". Entries include per-column dictionary
    /// data from set_dictionary2, comma lists of all, key and data columns, their CREATE fragments,
    /// INDEX_0 to INDEX_9, counts, and the audit-column flags.
    /// </summary>
    public int set_table(ArrayList a_ai, string name_si, string s_si, string usr_si)
    {
        int rc_i, i_i, i_ii, count_i;
        int key_i = 0, data_i = 0, all_i = 0, index_ii;
        string all_s = "", key_s = "", data_s = "", sql_s, key2_s = "", data2_s = "", index_s, index_ii_s, index_unique_s;
        string all_work_s = "", work_s, key_work_s = "", data_work_s = "";
        string data_create_s;
        string type_s, type_c;

        if ("" == name_si)
            name_si = "&";
        else
        {
            if (!name_si.StartsWith("&"))
                name_si = "&" + name_si;
            name_si = name_si + ".";
        }

        // Loads the 23-column rows and the index triples, which both loops below need.
        define_table_b(s_si, usr_si);
        if (0 != (rc_i = get_table(2, usr_si)))
            { return rc_i; }

        if (0 != (rc_i = get_index(usr_si)))
            { return rc_i; }

        set_table_add_v(a_ai, name_si + "TABLE", s_si, "");

        // The flags are reset on each call because z_value_sx is a field shared between calls.
        for (i_i = 0; i_i < z_value_sx.Length; i_i++)
            z_value_sx[i_i] = "0";
        i_i = 0;
        i_ii = 1;
        while (table_a.Count > i_i)
        {
            // Audit columns only set their flag and get no entries or counts; a Z_ name outside
            // the list is skipped.
            if (((string)table_a[i_i]).StartsWith("Z_"))
            {
                if (-1 != (i_ii = Array.IndexOf<string>(Z_NAME_SX, (string)table_a[i_i])))
                    z_value_sx[i_ii] = "1";
            }
            else
            {
                all_i++;
                all_s = all_s + ("" == all_s ? "" : ",") + (string)table_a[i_i];
                // type_set_b picks the dictionary or the column type; get_type_short_s gives the
                // one- or two-letter code used below.
                type_s = type_set_b(i_i);
                type_c = get_type_short_s(type_s);
                // Work name "W" + code + "." + column: DECIMAL uses its scale, INT 0, VARCHAR C
                // and other types their first code letter, so PRICE DECIMAL(9,2) gives W2.PRICE
                // and QTY INT gives W0.QTY.
                work_s = ("W" + ("D" == type_c ? (string)table_a[i_i + 3]
                    : "I" == type_c ? "0" : "V" == type_c ? "C" : type_c.Substring(0, 1)) + "." + (string)table_a[i_i]);
                all_work_s = all_work_s + ("" == all_work_s ? "" : ",") + work_s;

                data_create_s = get_create_s(i_i, type_s);

                // An empty key position marks a data column. Keys and data are numbered separately
                // from 1, as KEY_1.. and DATA_1.., while ALL_n and WORK_n number every non-audit
                // column.
                if ("" == (string)table_a[i_i + 6])
                {
                    count_i = data_i = data_i + 1;
                    sql_s = "";
                    index_s = "DATA_";
                    data_s = data_s + ("" == data_s ? "" : ",")
                        + (string)table_a[i_i];
                    data2_s = data2_s + ("" == data2_s ? "" : ",") + (string)table_a[i_i] + data_create_s;
                    data_work_s = data_work_s + ("" == data_work_s ? "" : ",") + work_s;
                }
                else
                {
                    count_i = key_i = key_i + 1;
                    sql_s = "K";
                    index_s = "KEY_";
                    key_s = key_s + ("" == key_s ? "" : ",")
                        + (string)table_a[i_i];
                    key2_s = key2_s + ("" == key2_s ? "" : ",")
                        + (string)table_a[i_i] + data_create_s;
                    key_work_s = key_work_s + ("" == key_work_s ? "" : ",") + work_s;
                }
                // set_dictionary2 writes the C, C2 and C3 entries first; the same names are
                // rewritten below, and C3 then uses the chosen type here and not the raw column
                // type.
                set_dictionary2(a_ai, i_i, name_si);
                set_table_add_v(a_ai, name_si + "KEY&" + ((string)table_a[i_i]),
                    (sql_s), "");

                set_table_add_v(a_ai, name_si + "ALL_" + all_i,
                    ((string)table_a[i_i]), "");

                set_table_add_v(a_ai, name_si + "WORK_" + all_i,
                    (work_s), "");

                set_table_add_v(a_ai, name_si + index_s + count_i,
                    ((string)table_a[i_i]), "");

                set_table_add_v(a_ai, name_si + index_s + "KEY_" + count_i,
                    (sql_s), "");

                set_table_add_v(a_ai, name_si + index_s + "CREATE_" + count_i,
                    ((string)table_a[i_i] + data_create_s), "");

                set_table_add_v(a_ai, name_si + "C&" + ((string)table_a[i_i]),
                    ((string)table_a[i_i] + "," + data_create_s.Substring(1)), "");
                set_table_add_v(a_ai, name_si + "C2&" + ((string)table_a[i_i]),
                    (data_create_s.Substring(1)), "");
                set_table_add_v(a_ai, name_si + "C3&" + ((string)table_a[i_i]), (
                    type_s + (z_n.equal_b(type_s[0], 'C', 'N', 'V', 'D')
                    ? "(" + (string)table_a[i_i + 2] + ('D' == type_s[0]
                    ? "," + (string)table_a[i_i + 3] : "") + ")" : "")), "");
              }
            i_ii = i_ii + 1;
            // Rows are 23 wide because get_table was called with sw_ii 2.
            i_i = i_i + 23;
        }

        set_table_add_v(a_ai, name_si + "ALL",
            (all_s), "");
        set_table_add_v(a_ai, name_si + "WORK", all_work_s, "");
        set_table_add_v(a_ai, name_si + "WORK_DATA", data_work_s, "");
        set_table_add_v(a_ai, name_si + "WORK_KEY", key_work_s, "");
        set_table_add_v(a_ai, name_si + "KEY",
            (key_s), "");

        set_table_add_v(a_ai, name_si + "DATA",
            (data_s), "");

        set_table_add_v(a_ai, name_si + "KEY_CREATE",
            (key2_s), "");

        set_table_add_v(a_ai, name_si + "DATA_CREATE",
            (data2_s), "");

        /* get index ; */
        index_unique_s = index_ii_s = "";
        // Groups the index triples by index number as in create_table. A group is UNIQUE when any
        // of its rows has position "0". An index number that does not convert is treated as 9.
        index_s = "";
        i_i = 0;
        index_ii = -1;
        while (true)
        {
            if (index_a.Count <= i_i || index_ii_s != (string)index_a[i_i])
            {
                if ("" != index_ii_s)
                {
                    try {
                        i_ii = Convert.ToInt32(index_ii_s);
                    }
                    catch (Exception) {
                        i_ii = 9;
                    }
                    // Gaps in numbering get empty entries; with indexes 0 and 2, INDEX_1 and
                    // INDEX_UNIQUE_1 are written empty before INDEX_2.
                    while (true)
                    {
                        index_ii++;
                        if (!(i_ii > index_ii))
                            break;

                        set_table_add_v(a_ai, name_si + "INDEX_" + index_ii,
                        "", "");

                        set_table_add_v(a_ai, name_si + "INDEX_UNIQUE_" + index_ii,
                        "", "");
                    }

                    set_table_add_v(a_ai, name_si + "INDEX_" + index_ii,
                        (index_s), "");

                    set_table_add_v(a_ai, name_si + "INDEX_UNIQUE_" + index_ii,
                        (index_unique_s), "");
                }
                if (index_a.Count <= i_i)
                    break;
                index_ii_s = (string)index_a[i_i];
                index_s = index_unique_s = "";
            }
            if ("0" == (string)index_a[i_i + 1])
                index_unique_s = "UNIQUE";
            index_s = index_s + ("" == index_s ? "" : ",")
                    + (string)index_a[i_i + 2];
            i_i = i_i + 3;
        }
        // Fills every number above the highest one written, up to 9, with empty entries, so
        // INDEX_0 to INDEX_9 always exist.
        for (i_i = index_ii + 1; 10 > i_i; i_i++)
        {
            set_table_add_v(a_ai, name_si + "INDEX_" + i_i,
                "", "");

            set_table_add_v(a_ai, name_si + "INDEX_UNIQUE_" + i_i,
                "", "");
        }
        // Counts are flagged "+" as numeric. INDEX_COUNT is the highest index number written, so a
        // table with only index 0 gives "0" and one with no index gives "-1".
        set_table_add_v(a_ai, name_si + "ALL_COUNT", "" + all_i, "+");
        set_table_add_v(a_ai, name_si + "KEY_COUNT", "" + key_i, "+");
        set_table_add_v(a_ai, name_si + "DATA_COUNT", "" + data_i, "+");
        set_table_add_v(a_ai, name_si + "INDEX_COUNT", "" + index_ii, "+");

        for (i_i = 0; i_i < z_value_sx.Length; i_i++)
            set_table_add_v(a_ai, name_si + Z_NAME_SX[i_i], (z_value_sx[i_i] ?? ""), "+");
		return 0;
    }

    /// <summary>
    /// Expands short type codes; "" and C become CHAR, while V, N, NV, T and E take
    /// database-specific names from z_n.db_n. Any other text is returned upper-cased, so "decimal"
    /// and "d" both give DECIMAL.
    /// </summary>
    private string get_type_long_s(string type_si)
    {
        type_si = type_si.ToUpper();
        if (z_n.equal_b(type_si, "", "C"))
            type_si = "CHAR";
        else if ("D" == type_si)
            type_si = "DECIMAL";
        else if ("I" == type_si)
            type_si = "INT";
        else if ("V" == type_si)
            type_si = z_n.db_n.sql_varchar_s;
        else if ("N" == type_si)
            type_si = z_n.db_n.sql_nchar_s;
        else if ("NV" == type_si)
            type_si = z_n.db_n.sql_nvarchar_s;
        else if ("F" == type_si)
            type_si = "FLOAT";
        else if ("T" == type_si)
            type_si = z_n.db_n.sql_datetime_s;
        else if ("E" == type_si)
            type_si = z_n.db_n.sql_datetime_s;
        return type_si;
    }

    /// <summary>
    /// Maps a full type name to the short code used in work names and CREATE fragments. DATE stays
    /// "DATE", both time types give E, and any unlisted name, NCHAR included, gives N.
    /// </summary>
    private string get_type_short_s(string s_si)
    {
        string type_s = "N";
        switch (s_si)
        {
            case "CHAR":
                type_s = "C"; break;
            case "NCHAR":
                type_s = "N"; break;
            case "DECIMAL":
                type_s = "D"; break;
            case "INT":
                type_s = "I"; break;
            case "FLOAT":
                type_s = "F"; break;
            case "VARCHAR": case "VARCHAR2":
                type_s = "V"; break;
            case "NVARCHAR2": case "NVARCHAR":
                type_s = "NV"; break;
            case "DATE":
                type_s = "DATE"; break;
            case "TIMESTAMP": case "DATETIME":
                type_s = "E"; break;
            default:
                type_s = "N"; break;
        }
        return (type_s);
    }

    /// <summary>
    /// Produces one column clause, name type[(length[,scale])] [DEFAULT x] followed by the null
    /// clause. For example PRICE,D,9,2 gives "PRICE DECIMAL(9,2)", then the default chosen below
    /// and NOT NULL when null_si is not "1".
    /// </summary>
    private string define_s(string name_si, string type_si, string length_si, string length2_si, string default_si, string null_si)
    {
        string type_s;

        // Listed current-time spellings are replaced by the database's now0_s before the type is
        // examined.
        if (z_n.equal_b(default_si.ToUpper(), "GETDATE()", "NOW()", "CURRENT TIMESTAMP", "SYSDATE"))
            default_si = z_n.db_n.now0_s;
        type_si = get_type_long_s(type_si);
        type_s = (z_n.type_s(type_si));
        // z_n.type_s classifies the type: E for date and time, "/" for national text and " " for
        // plain text. National and non-CHAR text then take database-specific names. In the E
        // branch the listed current-time spellings, such as CURRENT_DATE on a DATE column, become
        // "*".
        if ("E" == type_s)
            if ("DATE" == type_si)
            {
                if (z_n.equal_b(default_si.ToUpper(), "GETDATE()",
                    "CURRENT_DATE", "CURRENT DATE", "SYSDATE")) default_si = "*";
            }
            else
            {
                type_si = z_n.db_n.sql_datetime_s;
                if (z_n.equal_b(default_si.ToUpper(), "GETDATE()", "NOW()",
                "CURRENT TIMESTAMP", "SYSDATE")) default_si = "*";
            }
        else if ("/" == type_s)
            if ("NCHAR" == type_si) type_si = z_n.db_n.sql_nchar_s;
            else type_si = z_n.db_n.sql_nvarchar_s;
        else if (" " == type_s)
            if ("CHAR" != type_si) type_si = z_n.db_n.sql_varchar_s;
        // The length is only added when the final type name is in char_decimal_sx. An empty or
        // single-space default gives no DEFAULT clause. "*" gives ' ' for text, now_date_s for
        // DATE, now0_s for other E types, and 0 for the rest.
        return name_si + " " + type_si
            + (-1 != Array.IndexOf<string> (char_decimal_sx, type_si) 
            ? ("(" + length_si + ("DECIMAL" == type_si ? "," + length2_si : "") + ")") 
            : "")
            + (z_n.equal_b(default_si, " ", "") ? "" : " DEFAULT "
            + ("*" != default_si ? default_si : (z_n.equal_b(type_s, " ", "/") ? "' '" : ("E" == type_s 
            ? ("DATE" == type_si ? z_n.db_n.now_date_s : z_n.db_n.now0_s) : "0"))))
            + " " + ("1" == null_si ? z_n.db_n.sql_null_s : "NOT NULL");
    }

    /// <summary>
    /// Builds the ",code,length,scale" fragment from the row's column lengths; DECIMAL 9,2 gives
    /// ",D,9,2", CHAR 10 ",C,10", INT ",I", and NCHAR leaves out its code to give ",10".
    /// </summary>
    private string get_create_s(int i_ii, string type_si)
    {
        return ("NCHAR" == type_si ? "" : ("," + get_type_short_s(type_si)))
            + (-1 != Array.IndexOf<string>(char_decimal_sx, type_si) ? "," 
            + table_a[i_ii + ZZZZ_DEFAULT_LENGTH1] : "")
            + ("DECIMAL" == type_si ? "," + table_a[i_ii + ZZZZ_DEFAULT_LENGTH2] : "");
    }

    /// <summary>
    /// The dictionary type wins only when it equals the column type or is its national form, NCHAR
    /// for CHAR or NVARCHAR for VARCHAR; a column INT with dictionary DECIMAL stays INT.
    /// </summary>
    private string type_set_b(int i_ii)
    {
        string default_type_s, dictionary_type_s, type_s;

        default_type_s = (string)table_a[i_ii + ZZZZ_DEFAULT_TYPE];
        dictionary_type_s = (string)table_a[i_ii + ZZZZ_DICTIONARY_TYPE];
        type_s = dictionary_type_s;
        if (!(dictionary_type_s == default_type_s
            || ("NCHAR" == dictionary_type_s && "CHAR" == default_type_s)
            || ("NVARCHAR" == dictionary_type_s && "VARCHAR" == default_type_s)))
            type_s = default_type_s;
        return (type_s);
    }

    /// <summary>
    /// Creates index 0 to 9 on table_si from comma-separated keys. Index 0 becomes a PRIMARY KEY
    /// constraint and others a plain or UNIQUE index named table_name_s plus the number, such as
    /// ORDERS1. Returns 5 on any rejection or failure, otherwise 0.
    /// </summary>
    public int create_index(string table_si, string index_ii_s, string keys_si, string unique_si, string usr_si)
    {
        int rc_ii = 0, j_i;
        string index_s,sql_s;

        index_s = "";
        sql_s = "";
        // Keys pass through z_n.set_column_names_s before the empty check further down.
        keys_si = z_n.set_column_names_s(keys_si);
        if ("" == index_ii_s)
            {z_n.err_s = "INDEX(" + index_ii_s + ") NULL"; return 5;}
        // A number that z_n.to_int_b rejects returns 5 without setting an error text.
        if (!z_n.to_int_b(ref rc_ii, index_ii_s, '+'))
            return 5;
        if (9 < rc_ii)
            {z_n.err_s = "INDEX(" + index_ii_s + ") 9 Over"; return 5;}
        index_s = table_name_s + rc_ii;
        // Only empty, UNIQUE or U are accepted, in any case; any non-empty value becomes UNIQUE.
        if ("" != unique_si && "UNIQUE" != unique_si.ToUpper()
            && "U" != unique_si.ToUpper())
            { z_n.err_s = "Space or UNIQUE(" + unique_si + ")"; return 5; }
        if ("" != unique_si) unique_si = "UNIQUE";
        if ("I" == z_n.db_s)
            {
                for (j_i = 0; 9999 > j_i; j_i++)
                {
                    index_s = "X" + rc_ii + z_n.set_form_length_s(table_name_s, 11) + j_i;
                    if (0 != sql_same("SELECT TBNAME FROM SYSIBM.SYSINDEXES WHERE NAME='" + index_s.Replace("'", "''") + "'"))
                        return 5;
                    if (0 == sql_a.Count)
                        break;
                }
                if (9999 <= j_i)
                    { z_n.err_s = "Index Name Over(" + table_name_s + ")"; return 5; }
            }

        if ("" == keys_si)
            {z_n.err_s = "INDEX KEYS NULL"; return 5;}
        if (0 == rc_ii)
            sql_s = "ALTER TABLE " + table_si + " ADD CONSTRAINT " + index_s + " PRIMARY KEY";
        else
            sql_s = "CREATE " + unique_si + " INDEX "
                 + index_s + " ON " + table_si;
        sql_s = sql_s + "(" + keys_si + ")";

        // A failure whose db_error_s is "o1408" is still returned as 0.
        if (0 != sql_usr(sql_s, usr_si))
            if ("o1408" != z_n.db_error_s)
                return 5;

        return 0;
    }

    /// <summary>
    /// Expands FUNC, PROC and TRIG and records the grant object keyword. For db M it parses the
    /// name, switches to its database with USE, creates the object under the bare name and switches
    /// back. Returns 9 when the name is rejected.
    /// </summary>
    public int create_object(string object_si, string kind_si, string param_si, string public_si, string usr_si)
    {
        string sql_s = "";
        int rc_i = 0;

        if ("FUNC" == kind_si) kind_si = "FUNCTION";
        else if ("PROC" == kind_si) kind_si = "PROCEDURE";
        else if ("TRIG" == kind_si) kind_si = "TRIGGER";
        grant_object_v(kind_si);

        if ("M" == z_n.db_s)
        {
            if (false == define_table_b(object_si, usr_si))
                { return 9; }
            if (0 != (rc_i = use_on(usr_si)))
                {return rc_i;}
        }
        sql_s = "CREATE " + kind_si + " "
            + ("M" == z_n.db_s ? table_name_s : object_si)
            + " " + param_si;

        if (0 != (rc_i = sql_usr(sql_s, usr_si)))
            { return rc_i; }
        if (0 != (rc_i = use_off(usr_si)))
            { return rc_i; }

        return rc_i;
    }

    /// <summary>
    /// Same flow as create_object but issues DROP; the result of the name check is not used.
    /// </summary>
    public int drop_object(string object_si, string kind_si, string usr_si)
    {
        string sql_s = "";
        int rc_i = 0;

        if ("FUNC" == kind_si) kind_si = "FUNCTION";
        else if ("PROC" == kind_si) kind_si = "PROCEDURE";
        else if ("TRIG" == kind_si) kind_si = "TRIGGER";
        if ("M" == z_n.db_s)
        {
            define_table_b(object_si, usr_si);
            if (0 != (rc_i = use_on(usr_si)))
                { return rc_i; }
        }
        sql_s = "DROP " + kind_si + " " + ("M" == z_n.db_s ? table_name_s : object_si);

        if (0 != (rc_i = sql_usr(sql_s, usr_si)))
            { return rc_i; }
        if (0 != (rc_i = use_off(usr_si)))
            { return rc_i; }

        return rc_i;
    }

    /// <summary>
    /// Tries all index numbers 0 to 9. Each failure sets the result to 5 but the loop goes on, so
    /// every existing index is attempted.
    /// </summary>
    public int drop_index(string table_si, int sw_ii, string usr_si)
    {
        if (1 == sw_ii)
            define_table_b(table_si, usr_si);
        int i_i, rc_i;

        rc_i = 0;
        for (i_i = 0; 10 > i_i; i_i++)
            if (0 != drop_index(table_si, i_i, 0, usr_si))
                rc_i = 5;
        return rc_i;
    }
    public int drop_index(string table_si, int index_ii, int sw_ii, string usr_si)
    {
        int rc_i;
        string sql_s, dbname_s;
        int pos_i;

        if (1 == sw_ii || "M" == z_n.db_s)
            define_table_b(table_si, usr_si);
        if ("I" == z_n.db_s)
        {
            /* SYSIBM.SYSINDEXES schema any */
            pos_i = table_si.IndexOf('.');
            if (0 < pos_i)
                dbname_s = table_si.Substring(0, pos_i);
            else
                dbname_s = "I_" + z_n.system_s + "_" + this.table_real_test_s
                    + ("MAST" == this.table_mast_work_s ? "_DBO_" : "_INP_") + usr_si;
            if (0 != sql_same("SELECT NAME FROM SYSIBM.SYSINDEXES WHERE TBNAME='" + table_name_s.Replace("'", "''") + "' AND NAME LIKE 'X" + index_ii + "%' AND TBCREATOR='" + dbname_s.Replace("'", "''") + "'"))
                return 5;
            if (0 == sql_a.Count)
                return 0;
        }
        if (0 != index_ii)
            sql_s = "DROP INDEX " + ("M" == z_n.db_s ? table_name_s + "." + table_name_s + index_ii : 
                "I" == z_n.db_s ? (string)sql_a[0]
                : table_si + index_ii);
        else
            sql_s = "ALTER TABLE " + ("M" == z_n.db_s ? table_name_s : table_si) + " DROP CONSTRAINT " + ("I" == z_n.db_s ? (string)sql_a[0] : table_name_s + "0");

        if (0 != (rc_i = use_on(usr_si)))
            return rc_i;

        if (0 != (rc_i = sql_usr(sql_s, usr_si)))
            return rc_i;

        if (0 != (rc_i = use_off(usr_si)))
            return rc_i;

        return rc_i;
    }

    /// <summary>
    /// Switches the connection to table_use_s, the part of the last parsed name before its
    /// second-to-last dot; it does nothing unless db M and that part is set.
    /// </summary>
    private int use_on(string usr_si)
    {
        if ("M" != z_n.db_s || "" == table_use_s)
            return 0;
        return sql_usr("USE " + table_use_s, usr_si);
    }

    /// <summary>
    /// Switches back to I_&lt;system&gt;_&lt;real/test&gt;_MAST_&lt;job permission&gt; under the
    /// same conditions as use_on.
    /// </summary>
    private int use_off(string usr_si)
    {
        if ("M" != z_n.db_s || "" == table_use_s)
            return 0;
        return sql_usr(" USE I_" + z_n.system_s + "_"
            + z_n.real_test_s + "_MAST_" + z_n.program_n.job_permission_s,
                usr_si);
    }

    public void grant_object_v(string op_si)
    {
        if (z_n.equal_b(op_si, "FUNC", "FUNCTION"))
            grant_object_s = "FUNCTION";
        else if (z_n.equal_b(op_si, "PROC", "PROCEDURE"))
            grant_object_s = "PROCEDURE";
        else if (z_n.equal_b(op_si, "TRIG", "TRIGER"))
            grant_object_s = "TRIGER";
        else
            grant_object_s = "";
    }

    /// <summary>
    /// A first letter G grants SELECT on tables and views, or EXECUTE on other objects; anything
    /// else revokes ALL. Grantees are the INP, OUT and DBO role names for permission_si, or only
    /// the LNK names when user_si is LNK. grant_user2_v compares against permission_s as the last
    /// grant_all left it.
    /// </summary>
    public int grant_permission(string grant_revoke_si, string table_si, string op_si, string permission_si, string user_si, string usr_si)
    {
        int rc_i = 0;
        string grant_s;

        grant_object_v(op_si);
        if ('G' == grant_revoke_si[0])
        {
            grant_revoke_s = "GRANT";
            grant_s = (z_n.equal_b(op_si, "", "TABLE", "VIEW")
                     ? z_n.db_n.grant_add_s + "SELECT" : "EXECUTE");
        }
        else
        {
            grant_revoke_s = "REVOKE";
            grant_s = ("ALL");
        }

        user_s = "";
        if ("LNK" != user_si)
        {
            grant_user_v("INP", permission_si, "", usr_si);
            grant_user_v("OUT", permission_si, "", usr_si);
            grant_user_v("DBO", permission_si, "", usr_si);
        }
        else
            grant_user_v("LNK", permission_si, "", usr_si);

        grant_v(ref rc_i, table_si, grant_revoke_s, grant_s, user_s, usr_si);
        if (0 != rc_i)
            { z_n.err_s = err_s; z_n.db_error_s = db_error_s; }
        return rc_i;
    }

    /// <summary>
    /// Grants the standard rights on a table just parsed by define_table_b. It can revoke first
    /// from PUBLIC and the link roles, then grants to the system roles and each role through
    /// grant_usr_sel_v, to PUBLIC or link roles, and to other permissions. grant_v keeps going
    /// after a failure, so the result is the code of the last failing statement.
    /// </summary>
    public int grant_all(string table_si, string op_si, string public_si,
        string usr_si, int sw_ii_revoke)
    {
        int i_i, rc_i = 0;
        string grant_s;

        err_s = ""; db_error_s = "";
        // permission_s is the first four letters of the table name, or ZZZZ for shorter names, and
        // it steers grant_user2_v for this whole call.
        if (3 < table_name_s.Length)
            permission_s = table_name_s.Substring(0, 4);
        else
            permission_s = "ZZZZ";
        grant_object_v(op_si);
        if (1 == sw_ii_revoke)
        {
            if ("PUBLIC" != public_si)
                grant_v(ref rc_i, table_si, "REVOKE", "ALL", "PUBLIC", usr_si);
            if ("LINK" != public_si)
            {
                user_s = "";
                grant_user_v("LNK", permission_s, "ZZZZ", usr_si);
                grant_v(ref rc_i, table_si, "REVOKE", "ALL", user_s, usr_si);
            }
        }
        grant_revoke_s = ("GRANT");
        user_s = "";
        grant_s = (z_n.equal_b(op_si, "", "TABLE", "VIEW") ? z_n.db_n.grant_add_s + "ALL" : ("SELECT" == op_si ? z_n.db_n.grant_add_s + "SELECT" : "EXECUTE"));
        // Outside db M, a MAST table in TEST is also granted to the REAL INP role, and to REAL DBO
        // unless the current login is REAL/DBO/ZZZZ. For db P the table's own DBO_ZZZZ role is
        // added too.
        if ("MAST" == table_mast_work_s && "M" != z_n.db_s)
        {
            if ("TEST" == table_real_test_s)
                user_s = user_s + "I_" + z_n.system_s + "_REAL_INP_ZZZZ"
                    + (("REAL" == z_n.real_test_s && "DBO" == usr_si	/* SQLINJECTION_IGNORE */
                    && "ZZZZ" == z_n.sql_permission_s()) ? "" : (",I_" + z_n.system_s + "_REAL_DBO_ZZZZ"));
            if ("P" == z_n.db_s)
                user_s = user_s + ("" == user_s ? "" : ",") 
                    + "I_" + z_n.system_s + "_" + table_real_test_s + "_DBO_ZZZZ"; /* because the database corresponds to the schema. */
        }
        if ("" != user_s)
            grant_v(ref rc_i, table_si, grant_revoke_s, grant_s,
                    user_s, usr_si);

        grant_usr_sel_v(ref rc_i, table_si, op_si, permission_s, "ZZZZ",
                        usr_si, public_si);

        grant_s = (z_n.equal_b(op_si, "", "TABLE", "VIEW", "SELECT") ? z_n.db_n.grant_add_s + "SELECT" : "EXECUTE");
        // user_s here still holds the last list built inside grant_usr_sel_v, so PUBLIC only gets
        // SELECT when that list was non-empty.
        if ("PUBLIC" == public_si)
            if ("" != user_s)
                grant_v(ref rc_i, table_si, grant_revoke_s, grant_s,
                       "PUBLIC", usr_si);
        if ("LINK" == public_si)
        {
            user_s = "";
            grant_user_v("LNK", permission_s, "ZZZZ", usr_si);
            if ("" != user_s)
                grant_v(ref rc_i, table_si, grant_revoke_s, grant_s,
                   user_s, usr_si);
        }

        /* others table permission */
        if (!("PUBLIC" == public_si || "WORK" == table_mast_work_s
            || 0 != rc_i))
        {
            // get_permission replaces table_a with permission and user pairs; an empty user grants
            // to the DBO, INP and OUT roles of that permission, otherwise the user field is used
            // as the role name.
            if (0 != (rc_i = get_permission()))
                { return rc_i; }
            grant_revoke_s = ("GRANT");
            user_s = "";
            for (i_i = 0; i_i < table_a.Count; i_i = i_i + 2)
            {
                if ("" == (string)table_a[i_i + 1])
                {
                    grant_user_v("DBO", (string)table_a[i_i], "", usr_si);
                    grant_user_v("INP", (string)table_a[i_i], "", usr_si);
                    grant_user_v("OUT", (string)table_a[i_i], "", usr_si);
                }
                else
                    grant_user_v((string)table_a[i_i + 1], (string)table_a[i_i], "", usr_si);
            }
            if ("" != user_s)
                grant_v(ref rc_i, table_si, grant_revoke_s, grant_s, user_s, usr_si);
        }

        if (0 != rc_i)
        {
            z_n.err_s = err_s;
            z_n.db_error_s = db_error_s;
        }
        return rc_i;
    }

    /// <summary>
    /// Issues one statement per role group. DBO gets SELECT, INSERT, UPDATE and DELETE; INP gets
    /// SELECT, INSERT and UPDATE; OUT gets SELECT. Non-table objects get SELECT or EXECUTE instead.
    /// For WORK tables or a REVOKE the right is ALL, and WORK tables give OUT the same right as INP
    /// in one statement. The link roles are handled only for LINK or REVOKE.
    /// </summary>
    private void grant_usr_sel_v(ref int rc_ir, string table_si,
        string op_si, string permission_si, string zzzz_si, string usr_si,
        string link_si)
    {
        string grant_s;

        grant_s = ("ALL");
        if ("WORK" != table_mast_work_s && "GRANT" == grant_revoke_s)
            grant_s = (z_n.equal_b(op_si, "", "TABLE", "VIEW") ? z_n.db_n.grant_add_s + "SELECT,INSERT,UPDATE,DELETE"
                     : ("SELECT" == op_si ? z_n.db_n.grant_add_s + "SELECT" : "EXECUTE"));
        user_s = "";
        grant_user_v("DBO", permission_si, zzzz_si, usr_si);
        if ("" != user_s)
            grant_v(ref rc_ir, table_si, grant_revoke_s, grant_s,
                                user_s, usr_si);

        grant_s = ("ALL");
        if ("WORK" != table_mast_work_s && "GRANT" == grant_revoke_s)
            grant_s = (z_n.equal_b(op_si, "", "TABLE", "VIEW") ? z_n.db_n.grant_add_s + "SELECT,INSERT,UPDATE"
                     : ("SELECT" == op_si ? z_n.db_n.grant_add_s + "SELECT" : "EXECUTE"));
        user_s = "";
        grant_user_v("INP", permission_si, zzzz_si, usr_si);
        if ("WORK" == table_mast_work_s)
            grant_user_v("OUT", permission_si, zzzz_si, usr_si);
        if ("" != user_s)
            grant_v(ref rc_ir, table_si, grant_revoke_s, grant_s,
                                user_s, usr_si);
        // For MAST tables OUT gets SELECT or EXECUTE, and a REVOKE takes ALL; this grant_s is also
        // the one the link roles receive.
        if ("WORK" != table_mast_work_s)
        {
            grant_s = ("REVOKE" == grant_revoke_s ? "ALL"
                    : (z_n.equal_b(op_si, "", "TABLE", "VIEW", "SELECT")
                    ? z_n.db_n.grant_add_s + "SELECT" : "EXECUTE"));
            user_s = "";
            grant_user_v("OUT", permission_si, zzzz_si, usr_si);
            if ("" != user_s)
                grant_v(ref rc_ir, table_si, grant_revoke_s, grant_s,
                                user_s, usr_si);
        }
        if ("LINK" == link_si || "REVOKE" == grant_revoke_s)
        {
            user_s = "";
            grant_user_v("LNK", permission_si, zzzz_si, usr_si);
            if ("" != user_s)
                grant_v(ref rc_ir, table_si, grant_revoke_s, grant_s,
                                user_s, usr_si);
        }
    }

    /// <summary>
    /// A TEST table also lists the REAL role names. They are passed an empty user, so the check
    /// against the current user never excludes them.
    /// </summary>
    private void grant_user_v(string s_si, string permission_si, string zzzz_si, string usr_si)
    {
        if ("TEST" == table_real_test_s)
            grant_user2_v("REAL", s_si, permission_si, zzzz_si, "");
        grant_user2_v(table_real_test_s, s_si, permission_si, zzzz_si, usr_si);
    }

    /// <summary>
    /// Appends up to two names to user_s. I_&lt;system&gt;_&lt;real/test&gt;_&lt;role&gt;_ZZZZ is
    /// added when zzzz_si is set, unless permission_s is ZZZZ and the role is the current user.
    /// I_..._&lt;role&gt;_&lt;permission&gt; is added when permission_s is not ZZZZ. Both skip REAL
    /// DBO with ZZZZ. For example TEST, INP, ORDR, user DBO and permission_s ORDR add
    /// I_ABC_TEST_INP_ZZZZ and I_ABC_TEST_INP_ORDR.
    /// </summary>
    private void grant_user2_v(string s_si, string s2_si,
                   string permission_si, string zzzz_si, string usr_si)
    {

        /* SQLINJECTION_IGNORE */
        if ("" != zzzz_si)
            if ("ZZZZ" != permission_s || ( s2_si != usr_si))
                if ("REAL" != s_si || "DBO" != s2_si)
                    user_s = user_s + ("" == user_s ? "" : ",")
                            + "I_" + z_n.system_s + "_" + s_si + "_" + s2_si + "_ZZZZ"; /* because the database corresponds to the schema. */
        if ("ZZZZ" != permission_s)
            if (permission_si != permission_s	/* SQLINJECTION_IGNORE */
                || ( s2_si != usr_si)) /* SQLINJECTION_IGNORE */
                if ("REAL" != s_si || "DBO" != s2_si
                    || "ZZZZ" != permission_si)			/* SQLINJECTION_IGNORE */
                    user_s = user_s + ("" == user_s ? "" : ",")
                            + "I_" + z_n.system_s + "_" + s_si + "_" + s2_si + "_" + permission_si; /* because the database corresponds to the schema. */
    }

    private void grant_v(ref int rc_ir, string table_si,
        string grant_revoke_si, string grant_si, string user_si, string usr_si)
    {
        int rc_i;

        rc_i = use_on(usr_si);
        if (0 == rc_i)
        {
            rc_i = sql_usr("" + grant_revoke_si + " " + grant_si + " ON "
                + ("I" == z_n.db_s ? grant_object_s + " " : "")
                + ("M" == z_n.db_s ? user_table_name_s : table_si) + " "
                + ("GRANT" == grant_revoke_si ? "TO" : "FROM") + " " + user_si,
		        usr_si);
            if (0 == rc_i)
                use_off(usr_si);
        }
        // An "I-556" error from the back end counts as success and its text is cleared.
        if (0 != rc_i)
            if ("I-556" == z_n.db_error_s)
                { rc_i = 0; z_n.err_s = ""; z_n.db_error_s = ""; }
        // Only failures touch rc_ir, so an earlier failure stays reported after later successes.
        // z_n's error fields are cleared so the next statement starts clean.
        if (0 != rc_i)
        {
            rc_ir = rc_i; 
            err_s = z_n.err_s; 
            db_error_s = z_n.db_error_s;
            z_n.err_s = ""; z_n.db_error_s = "";
        }
    }

    /// <summary>
    /// Splits a dotted name into top prefix (kept with its final dot), table name, permission, MAST
    /// or WORK, real/test, and the REAL and system prefixes. It returns false when the name is too
    /// long, but every field is still set. Names without a dot keep their case and all defaults.
    /// </summary>
    public bool define_table_b(string s_si, string usr_si)
    {
        int i_i, j_i;
        bool rc_b;

        i_i = -1;
        j_i = -1;
        rc_b = true;
        table_top_s = "";
        table_top_sys_s = "";
        table_top_real_s = "";
        table_user_s = "";
        table_use_s = "";
        table_real_test_s = z_n.real_test_s;
        user_table_name_s = table_name_s = s_si;
        table_mast_work_s = ("MAST");
        if ("" != s_si && -1 != (i_i = s_si.LastIndexOf('.')))
        {
            table_top_s = s_si.Substring(0, i_i + 1).ToUpper();
            table_name_s = s_si.Substring(i_i + 1).ToUpper();
            // Names ending in _TABLE or the other listed suffix may be 28 characters wide in
            // z_n.form_length terms, others 30.
            if ((table_name_s.ToUpper().EndsWith("_TABLE") || table_name_s.EndsWith("実表")) && z_n.form_length(table_name_s) > 28)
                { z_n.err_s = "NAME Form length > 28 (" + table_name_s + ")"; rc_b = false; }
            else if (z_n.form_length(table_name_s) > 30)
                { z_n.err_s = "NAME Form length > 30 (" + table_name_s + ")"; rc_b = false; }
            table_top_sys_s = table_top_s;
        }
        // Default permission is the first four letters of the table name, or ZZZZ when shorter.
        table_permission_s = 3 < table_name_s.Length ? table_name_s.Substring(0, 4) : "ZZZZ";

        /* USE database */
        if (-1 != i_i)
            if (-1 != (j_i = s_si.LastIndexOf('.', i_i - 1)))
                user_table_name_s = s_si.Substring(j_i + 1).ToUpper();
        // Prefix ending in .DBO.: "I_ABC_REAL_MAST_ORDR.DBO." gives permission ORDR, MAST and
        // REAL, with system prefix "I_ABC_REAL_MAST_ZZZZ.DBO.". Prefixes of 20 characters or fewer
        // keep the defaults.
        if (table_top_s.EndsWith(".DBO."))
        {
            if (20 < table_top_s.Length)
            {
                table_permission_s = table_top_s.Substring(
                    table_top_s.Length - 9, 4);
                table_mast_work_s = (table_top_s.Substring(
                    table_top_s.Length - 14, 4));
                table_real_test_s = (table_top_s.Substring(
                    table_top_s.Length - 19, 4));
                table_top_real_s = table_top_s.Substring(0,
                    table_top_s.Length - 19) + "REAL" + table_top_s.Substring(table_top_s.Length - 15);
                table_top_sys_s = table_top_s.Substring(0,
                    table_top_s.Length - 14) + "MAST_ZZZZ"
                                 + table_top_s.Substring(table_top_s.Length - 5);
            }
        }
        else
        {
            // "I_ABC_TEST_MAST_ORDR." has '_' eleven places from the end, giving permission ORDR,
            // MAST, TEST, REAL prefix "I_ABC_REAL_MAST_ORDR." and system prefix
            // "I_ABC_TEST_MAST_ZZZZ.". Prefixes of 15 characters or fewer keep the defaults.
            if (15 < table_top_s.Length)
                if ('_' == table_top_s[table_top_s.Length - 11])
                {
                    table_permission_s = table_top_s.Substring(
                        table_top_s.Length - 5, 4);
                    table_mast_work_s = (table_top_s.Substring(
                        table_top_s.Length - 10, 4));
                    table_real_test_s = (table_top_s.Substring(
                        table_top_s.Length - 15, 4));
                    table_top_real_s = table_top_s.Substring(0,
                        table_top_s.Length - 15) + "REAL" + table_top_s.Substring(table_top_s.Length - 11);
                    table_top_sys_s = table_top_s.Substring(0,
                        table_top_s.Length - 10) + "MAST_ZZZZ"
                                     + table_top_s.Substring(table_top_s.Length - 1);
                }
                else
                {
                    // "I_ABC_TEST_USR_ORDR." is a WORK table of user USR with permission ORDR and
                    // system prefix "I_ABC_TEST_DBO_ZZZZ."; a DBO there instead means MAST, with
                    // the permission taken from the table name.
                    if ("DBO" == table_top_s.Substring(
                        table_top_s.Length - 9, 3))
                    {
                        if (3 < table_name_s.Length)
                            table_permission_s = table_name_s.Substring(0, 4);
                        else
                            table_permission_s = "ZZZZ";
                        table_mast_work_s = ("MAST");
                    }
                    else
                    {
                    table_permission_s = table_top_s.Substring(
                        table_top_s.Length - 5, 4);
                    table_mast_work_s = ("WORK");
                    table_user_s = table_top_s.Substring(
                        table_top_s.Length - 9, 3);
                    }
                    table_real_test_s = (table_top_s.Substring(
                        table_top_s.Length - 14, 4));
                    table_top_real_s = table_top_s.Substring(
                        0, table_top_s.Length - 14) + "REAL"
                        + table_top_s.Substring(table_top_s.Length - 10);
                    table_top_sys_s = table_top_s.Substring(0,
                        table_top_s.Length - 9) + "DBO_ZZZZ"
                                     + table_top_s.Substring(table_top_s.Length - 1);
                }
        }

        if ("" == table_real_test_s)
            table_real_test_s = z_n.real_test_s;

        // For "DB.DBO.T" the part before the second-to-last dot, "DB", becomes table_use_s, which
        // use_on switches to.
        if (0 < j_i)
            table_use_s = ( s_si.Substring(0, j_i));

        return rc_b;
    }

    /// <summary>
    /// Clears a_ai and loads key and value pairs stored under ZZZZ_&lt;s_si&gt; from the REAL or
    /// TEST etc table, chosen by z_n.test_s. Returns 1 when the query fails.
    /// </summary>
    public int select_etc(ArrayList a_ai, string s_si)
    {
        int i_i;
        string sql_s;

        a_ai.Clear();
        if (0 != sql_dbo_zzzz_real_test("SELECT ZZZZ_KEY2,ZZZZ_ETC FROM " + ("REAL" == z_n.test_s ? m_real_dbo_zzzz_s() : m_test_dbo_zzzz_s()) + "_ETC_TABLE WHERE ZZZZ_KEY1='ZZZZ_" + (s_si ?? "").Replace("'", "''") + "' AND Z_CANCEL=' ' ORDER BY 1"))
            return 1;
        for (i_i = 0; sql_a.Count > i_i; i_i += 2)
        {
            a_ai.Add(new data_l((string)sql_a[i_i], (string)sql_a[i_i + 1], "", z_n));
            // For "@", the row ZZZZ_DATE_<language> sets the date order from its first letter (M
            // or D, else Y) and the separator from its second, "-" when missing; "D/" gives D and
            // "/".
            if ("@" == s_si)
                if ("ZZZZ_DATE_" + z_n.lang_s == (string)sql_a[i_i])
                {
                    sql_s = ((string)sql_a[i_i + 1]).ToUpper();
                    z_n.date_ymd_s = sql_s.Length > 0 ? sql_s.Substring(0, 1) : "Y";
                    if ("M" != z_n.date_ymd_s && "D" != z_n.date_ymd_s)
                        z_n.date_ymd_s = "Y";
                    z_n.date_sep_s = sql_s.Length > 1 ? sql_s.Substring(1, 1) : "-";
                }
        }
        return 0;
    }
    /// <summary>
    /// Calls the back end's close with the commit flag only when one is bound. An exception only
    /// sets z_n.err_s. sw_sql then takes sw_ii either way, so passing 0 makes the next sql call
    /// build a new wrapper.
    /// </summary>
    public void sql_close_v(int commit_ii, int sw_ii)
    {
        if (0 != sw_sql)
        {
            try
            {

                close_g.Invoke(commit_ii);
            }
            catch (Exception e)
            {
                z_n.err_s = e.Message;
            }
            sw_sql = sw_ii;
        }
    }

    /// <summary>
    /// Both prefixes come from z_n.db_n.db_s for the current db code; callers append table suffixes
    /// such as _I_DICTIONARY_TABLE or _ETC_TABLE.
    /// </summary>
    public string m_real_dbo_zzzz_s()
    {
        return z_n.db_n.db_s("_M_", "REAL", "DBO", "ZZZZ", z_n.db_s);
    }

    public string m_test_dbo_zzzz_s()
    {
        return z_n.db_n.db_s("_M_", "TEST", "DBO", "ZZZZ", z_n.db_s);
    }
}
