/*
 * Holds SQL dialect fragments for four database kinds as public strings that other code splices
 * into SQL text. set_b picks one set by the one-letter db_si code, "M", "O" or "I", with any other
 * code taking the PostgreSQL set, and fills the fragments from the system name and the db_soft_si
 * text. db_s then joins the stored prefixes and separators into a qualified object name. set_b
 * must therefore run before db_s, or before any caller reads the fragments.
 */
using System;
using IBM.Data.DB2;
using Npgsql;
using System.Data.OleDb;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;
/********************************/
/*      DB CLASS          */
/***************************************/
public class db_l
{
    public string m_real1_s = string.Empty;
    public string w_real1_s = string.Empty;
    /// <summary>
    /// Without an initializer this is null until set_b runs; C# concatenation treats null as empty,
    /// so db_s would then build a name with no prefix.
    /// </summary>
    public string m_test1_s;
    public string w_test1_s = string.Empty;
    public string m_real2_s = string.Empty;
    public string w_real2_s = string.Empty;
    public string m_test2_s;
    public string w_test2_s = string.Empty;
    public string link_s;
    /// <summary>
    /// Wrap a cursor name: "DECLARE name CURSOR FOR" in M, "CURSOR name IS" in the others.
    /// </summary>
    public string cursor1_s = string.Empty;
    public string cursor2_s = string.Empty;
    /// <summary>
    /// Assignment parts: M uses "SELECT" before and "=" between; the others use nothing before and
    /// ":=".
    /// </summary>
    public string set1_s = string.Empty;
    public string set2_s = string.Empty;
    /// <summary>
    /// Concatenation operator: "+" in M, "||" in the others. time_l uses it to join three menu
    /// columns into one value.
    /// </summary>
    public string c_s = string.Empty;
    /// <summary>
    /// Statement terminator, reset to ";" by set_b and cleared only for M.
    /// </summary>
    public string e_s = string.Empty;
    /// <summary>
    /// Reset to "D" by set_b; only M changes it, to "@".
    /// </summary>
    public string d_s = string.Empty;
    /// <summary>
    /// Appended to a SELECT without a table: empty in M and PostgreSQL, "FROM DUAL" in O, "FROM
    /// SYSIBM.SYSDUMMY1" in I.
    /// </summary>
    public string from_dual_s = string.Empty;
    public string substr_s = string.Empty;
    /// <summary>
    /// Only one of the two lock parts is non-empty per branch: M puts the hint after the table, the
    /// others append a trailing FOR UPDATE clause.
    /// </summary>
    public string lock1_s = string.Empty;
    public string now_date_s = string.Empty;
    public string now0_s = string.Empty;
    /// <summary>
    /// In O the format is explicit, 'YYYYMMDD'; the other branches strip separators from a date
    /// text to reach the same eight-character form.
    /// </summary>
    public string now8_s = string.Empty;
    public string now17_s = string.Empty;
    public string lock2_s = string.Empty;
    /// <summary>
    /// Variable prefix: "@" in M, "V_" in the others.
    /// </summary>
    public string v_s = string.Empty;
    public string ec_s = string.Empty;
    public string sql_yyyymm_s = string.Empty;
    public string sql_datetime_s = string.Empty;
    public string sql_null_s = string.Empty;
    public string end_s = string.Empty;
    /// <summary>
    /// "DATALENGTH" in M, "LENGTH" in the others.
    /// </summary>
    public string sql_length_s = string.Empty;
    public string admin_s = string.Empty;
    /// <summary>
    /// "ix" only for I; reset to empty for the others.
    /// </summary>
    public string ix_s = string.Empty;
    /// <summary>
    /// found_s and not_found_s are set only in the M branch and are not reset by set_b, so another
    /// code keeps whatever they held before.
    /// </summary>
    public string found_s = string.Empty;              /* uniquse_constraint_violation */
    public string not_found_s = string.Empty;    /* no_data_found */
    public string n_s = string.Empty;
    /// <summary>
    /// Non-empty only in M when db_soft_si does not start with "M2000".
    /// </summary>
    public string grant_add_s = string.Empty;
    public string sql_nchar_s = string.Empty;
    public string sql_nvarchar_s = string.Empty;
    public string sql_varchar_s = string.Empty;
    /// <summary>
    /// Set only for O: "xe" when db_soft_si ends with "EX", otherwise "orcl"; reset to empty for
    /// every other code.
    /// </summary>
    public string oracle_s = string.Empty;
    public string repeat_s = string.Empty;

    /// <summary>
    /// Comma-separated list of nine column type names; readonly, so set_b does not vary it.
    /// </summary>
    public readonly string CHECK1_TYPE_S = "CHAR,NCHAR,DECIMAL,INT,FLOAT,VARCHAR,NVARCHAR,DATETIME,DATE";
    //
    public db_l()
    {
    }

    /// <summary>
    /// Builds a qualified name from the fragments stored by set_b. The second character of mw_si
    /// chooses master or work, and the third character 'X' drops the trailing permission, so mw_si
    /// needs at least three characters.
    /// </summary>
    public string db_s(string mw_si, string real_test_si, string inp_out_si, string permission_si, string db_si)
    {
        if ('M' == mw_si[1])
        {
            // Example after set_b("M", "ABC", ...): db_s("_MA", "REAL", "I", "R", "O") gives
            // "I_ABC_REAL_MAST" + "DBO" + "_R" + ".DBO." + "R" = "I_ABC_REAL_MASTDBO_R.DBO.R".
            return ("REAL" == real_test_si ? m_real1_s : m_test1_s) + ("O" == db_si ? "DBO" : "") + "_" + permission_si + ("REAL" == real_test_si ? m_real2_s : m_test2_s) + ('X' == mw_si[2] ? "" : permission_si);
        }
        // Example after set_b("O", "ABC", ...): db_s("_WA", "TEST", "OUT", "U", "O") gives
        // "I_ABC_TEST_OUT_U.UO". Unless the third character is 'X', an empty inp_out_si throws at
        // Substring.
        return ("REAL" == real_test_si ? w_real1_s : w_test1_s) + ("O" == db_si ? inp_out_si : "") + "_" + permission_si + ("REAL" == real_test_si ? w_real2_s : w_test2_s) + ('X' == mw_si[2] ? "" : permission_si + inp_out_si.Substring(0, 1));
    }

    //******************
    //****** INIT ******
    //******************
    public int set_b(string db_si, string system_si, string db_soft_si)
    {
        /* from_dual_s */
        from_dual_s = string.Empty;
        /* v_s */
        v_s = "V_";
        /* e_s */
        e_s = ";";
        /* db_link_s */
        d_s = "D";
        /* ix_s */
        ix_s = string.Empty;
        /* sql_length_s */
        sql_length_s = "LENGTH";
        /* grant_add_s */
        grant_add_s = string.Empty;
        /* oracle_s */
        oracle_s = string.Empty;
        /***********/
        /* M2000 */
        /***********/
        if ("M" == db_si)
        {
            /* db_link_s */
            d_s = "@";
            /***** REAL_MAST *****/
            /* m_real1_s */
            m_real1_s = "I_" + system_si + "_REAL_MAST";
            /* m_real2_s */
            m_real2_s = ".DBO.";
            /* m_test1_s */
            m_test1_s = "I_" + system_si + "_TEST_MAST";
            /* m_test2_s */
            m_test2_s = ".DBO.";
            /* w_real1_s */
            w_real1_s = "I_" + system_si + "_REAL_WORK";
            /* w_real2_s */
            w_real2_s = ".DBO.";
            /* w_test1_s */
            w_test1_s = "I_" + system_si + "_TEST_WORK";
            /* w_test2_s */
            w_test2_s = ".DBO.";
            /********************/
            /* COBNECT STRING   */
            /********************/
            /* link_s */
            link_s = ".";
            /* c_s */
            c_s = "+";
            /* end_s */
            end_s = string.Empty;
            /* ec_s */
            ec_s = ",";
            /*  cursor1_s */
            cursor1_s = "DECLARE";
            /* cursor2_s */
            cursor2_s = "CURSOR FOR";
            /* set1_s */
            set1_s = "SELECT";
            /* set2_s */
            set2_s = "=";
            /* now_date_s */
            now_date_s = "GETDATE()";
            /* now_s */
            now0_s = now_date_s;
            /* now8_s */
            now8_s = "CONVERT(CHAR(8)," + now_date_s + ",112)";
            /* now17_s */
            now17_s = "REPLACE(REPLACE(REPLACE(REPLACE(CONVERT(CHAR(23)," + now_date_s + ",121),'-',''),':',''),'.',''),' ','')";
            /* substr_s */
            substr_s = "SUBSTRING";
            /* lock1_s */
            lock1_s = "(UPDLOCK)";
            /* lock2_s */
            lock2_s = string.Empty;
            /* sql_yyyymm_s */
            sql_yyyymm_s = "CONVERT(CHAR(6)," + now_date_s + ",112)";
            /* sql_datetim_s */
            sql_datetime_s = "DATETIME";
            /* sql_null_s */
            sql_null_s = "NULL";
            /* sql_nchar_s */
            sql_nchar_s = "NCHAR";
            /* sql_nvarchar_s */
            sql_nvarchar_s = "NVARCHAR";
            /* sql_varchar_s */
            sql_varchar_s = "VARCHAR";
            /* admin_s */
            admin_s = "SA";
            /* found_s */
            found_s = "M2714";
            /* not_found_s */
            not_found_s = "M208";
            // Also throws if db_soft_si is null, as does the EndsWith check in the O branch.
            if (!db_soft_si.StartsWith("M2000"))
            {
                /* grant_add_s */
                grant_add_s = "VIEW DEFINITION,";
            }
            /* sql_length_s */
            sql_length_s = "DATALENGTH";
            /* v_s */
            v_s = "@";
            /* e_s */
            e_s = string.Empty;
            /* n_s */
            n_s = "N";
            /* repeat_s */
            repeat_s = "REPLICATE";
        }
        /***********/
        /* ORACLE  */
        /***********/
        else if ("O" == db_si)
        {
            /***** REAL_MAST *****/
            /* m_real1_s */
            m_real1_s = "I_" + system_si + "_REAL_";
            /* m_real2_s */
            m_real2_s = ".";
            /* m_test1_s */
            m_test1_s = "I_" + system_si + "_TEST_";
            /***** TEST_MAST *****/
            /* m_test2_s */
            m_test2_s = ".";
            /* w_real1_s */
            w_real1_s = "I_" + system_si + "_REAL_";
            /* w_real2_s */
            w_real2_s = ".";
            /* w_test1_s */
            w_test1_s = "I_" + system_si + "_TEST_";
            /* w_test2_s */
            w_test2_s = ".";
            /* link_s */
            link_s = "..";
            /* c_s */
            c_s = "||";
            /* end_s */
            end_s = ";";
            /* ec_s */
            ec_s = ";";
            /* cursor1_s */
            cursor1_s = "CURSOR";
            /* cursor2_s */
            cursor2_s = "IS";
            /* set1_s */
            set1_s = string.Empty;
            /* set2_s */
            set2_s = ":=";
            /* from_dual_s     Z_CGI  (SELECT ' ' FROM DUAL) */
            from_dual_s = "FROM DUAL";
            /* now_date_s */
            now_date_s = "SYSDATE";
            /* now_s */
            now0_s = now_date_s;
            /* now8_s */
            now8_s = "TO_CHAR(" + now_date_s + ",'YYYYMMDD')";
            /* now17_s */
            now17_s = "TO_CHAR(" + now_date_s + ",'YYYYMMDDHH24MISS')||'000'";
            /* substr_s */
            substr_s = "SUBSTR";
            /* lock1_s */
            lock1_s = string.Empty;
            /* lock2_s */
            lock2_s = " FOR UPDATE";
            /* sql_yyyymm_s */
            sql_yyyymm_s = "TO_CHAR(" + now_date_s + ",'YYYYMM')";
            /* sql_datetim_s */
            sql_datetime_s = "TIMESTAMP";
            /* sql_null_s  */
            sql_null_s = "NULL";
            /* sql_nchar_s */
            sql_nchar_s = "NCHAR";
            /* sql_nvarchar_s */
            sql_nvarchar_s = "NVARCHAR2";
            /* sql_varchar_s */
            sql_varchar_s = "VARCHAR2";
            /* admin_s */
            admin_s = "SYSTEM";
            /* n_s */
            n_s = "N";
            /* oracle_s */
            oracle_s = db_soft_si.EndsWith("EX") ? "xe" : "orcl";
            /* repeat_s */
            repeat_s = "LPAD";
        }
        /***********/
        /* DB2     */
        /***********/
        else if ("I" == db_si)
        {
            /* from_dual_s */
            from_dual_s = "FROM SYSIBM.SYSDUMMY1";
            /* select '' from SYSIBM.SYSDUMMY1 */
            /* SELECT ''                  */
            /* FROM SYSIBM.SYSDUMMY1      */
            /* ix_s */
            ix_s = "ix";
            /***** REAL_MAST *****/
            /* m_real1_s */
            m_real1_s = "I_" + system_si + "_REAL_MAST";
            /* m_real2_s */
            m_real2_s = ".";
            /* m_test1_s */
            m_test1_s = "I_" + system_si + "_TEST_MAST";
            /***** TEST_MAST *****/
            /* m_test2_s */
            m_test2_s = ".";
            /* w_real1_s */
            w_real1_s = "I_" + system_si + "_REAL_WORK";
            /* w_real2_s */
            w_real2_s = ".";
            /* w_test1_s */
            w_test1_s = "I_" + system_si + "_TEST_WORK";
            /* w_test2_s */
            w_test2_s = ".";
            /* link_s */
            link_s = string.Empty;
            /* c_s */
            c_s = "||";
            /* end_s */
            end_s = ";";
            /* ec_s */
            ec_s = ";";
            /* cursor1_s */
            cursor1_s = "CURSOR";
            /* cursor2_s */
            cursor2_s = "IS";
            /* set1_s */
            set1_s = string.Empty;
            /* set2_s */
            set2_s = ":=";
            /* set1_s */
            set1_s = string.Empty;
            /* set2_s */
            set2_s = ":=";
            /* now_date_s */
            now_date_s = "CURRENT DATE";
            /* now_s */
            now0_s = "CURRENT TIMESTAMP";
            /* now8_s */
            now8_s = "REPLACE(CHAR(CURRENT DATE),'-','')";
            /* now17_s */
            now17_s = "CAST(REPLACE(REPLACE(CHAR(CURRENT TIMESTAMP),'-',''),'.','') AS CHAR(17))";
            /* substr_s */
            substr_s = "SUBSTR";
            /* lock1_s */
            lock1_s = string.Empty;
            /* lock2_s */
            lock2_s = " FOR UPDATE WITH RS";
            /* sql_yyyymm_s */
            sql_yyyymm_s = "CAST(" + now8_s + " AS CHAR(6))";
            /* sql_datetim_s */
            sql_datetime_s = "TIMESTAMP";
            /* sql_null_s  */
            sql_null_s = string.Empty;
            /* sql_nchar_s */
            sql_nchar_s = "CHAR";
            /* sql_nvarchar_s */
            sql_nvarchar_s = "VARCHAR";
            /* sql_varchar_s */
            sql_varchar_s = "VARCHAR";
            /* admin_s */
            admin_s = "DB2ADMIN";
            /* n_s */
            n_s = string.Empty;
            /* repeat_s */
            repeat_s = "REPEAT";
        }
        else
        {
            // POSTGRESQL
            /***** REAL_MAST *****/
            /* m_real1_s */
            m_real1_s = "I_" + system_si + "_REAL_MAST";
            /* m_real2_s */
            m_real2_s = ".";
            /* m_test1_s */
            m_test1_s = "I_" + system_si + "_TEST_MAST";
            /***** TEST_MAST *****/
            /* m_test2_s */
            m_test2_s = ".";
            /* w_real1_s */
            w_real1_s = "I_" + system_si + "_REAL_WORK";
            /* w_real2_s */
            w_real2_s = ".";
            /* w_test1_s */
            w_test1_s = "I_" + system_si + "_TEST_WORK";
            /* w_test2_s */
            w_test2_s = ".";
            /* link_s */
            link_s = "...";
            /* c_s */
            c_s = "||";
            /* end_s */
            end_s = ";";
            /* ec_s */
            ec_s = ";";
            /* cursor1_s */
            cursor1_s = "CURSOR";
            /* cursor2_s */
            cursor2_s = "IS";
            /* set1_s */
            set1_s = string.Empty;
            /* set2_s */
            set2_s = ":=";
            /* now_date_s */
            now_date_s = "CURRENT_DATE";
            /* now_s */
            now0_s = "NOW()";
            /* now8_s */
            now8_s = "REPLACE(CAST(NOW() AS CHAR(10)),'-','')";
            /* now17_s */
            now17_s = "REPLACE(REPLACE(REPLACE(REPLACE(CAST(NOW() AS CHAR(23)),'-',''),':',''),'.',''),' ','')";
            /* substr_s */
            substr_s = "SUBSTR";
            /* lock1_s */
            lock1_s = string.Empty;
            /* lock2_s */
            lock2_s = " FOR UPDATE";
            /* sql_yyyymm_s */
            sql_yyyymm_s = "REPLACE(CAST(NOW() AS CHAR(7)),'-','')";
            /* sql_datetim_s */
            sql_datetime_s = "TIMESTAMP";
            /* sql_null_s  */
            sql_null_s = string.Empty;
            /* sql_nchar_s */
            sql_nchar_s = "CHAR";
            /* sql_nvarchar_s */
            sql_nvarchar_s = "VARCHAR";
            /* sql_varchar_s */
            sql_varchar_s = "VARCHAR";
            /* admin_s */
            admin_s = "postgres";
            /* n_s */
            n_s = string.Empty;
            /* repeat_s */
            repeat_s = "REPEAT";
        }
        // Always returns 0; an unrecognised db_si still succeeds, with the PostgreSQL fragments.
        return 0;
    }
}
