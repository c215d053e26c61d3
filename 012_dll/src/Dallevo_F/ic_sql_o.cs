/*
 * Runs SQL text against an Oracle database and returns each cell either as strings in a caller's
 * list or as separated lines in a file. The public entry sql() resets the status fields,
 * reconnects when the user id changes, and delegates to sql_do(), which opens the connection
 * lazily, handles BEGIN TRAN, COMMIT and ROLLBACK itself, and otherwise reads every result set.
 * The field sw tracks the connection state: OFF means not connected, ON means connected, and
 * TRANSACTION means a transaction is open. transaction() and close() end a transaction or the
 * connection and lower sw to match. Every failure path records its message in z.err_s and an error
 * code in z.db_error_s.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OracleClient;

public class ic_sql_o {
    private ic_z        z;
    private int         i;
    private int         sw;
    private int         column;
    private int         sw_file;
    private int         OFF;
    private int         ON;
    private int         TRANSACTION;
    private string      user_id_s   = "";
    private string      out_s;
    private string      sep_s;
    private string      connection_s = "";
    private string      db_s         = "";
    private OracleConnection          oracle_connection_o;
    private OracleTransaction         oracle_transaction_o;
    private OracleCommand             oracle_command_o;
    private OracleDataReader          oracle_data_reader_o;
    private ic_write    write_o;
    private string[]    dbtype_sx   = new string[2];
//
    public ic_sql_o(ic_z i_z) {
        // sw starts at OFF, so the close() call a few lines below does not run here; the
        // connection opens on the first sql_do().
        sw = OFF = 0;
        ON = 1;
        TRANSACTION = 2;
        z = i_z;
        write_o = new ic_write(z);
        dbtype_sx[0] = "TIMESTAMP";
        dbtype_sx[1] = "DATE";
        // connect
        oracle_command_o = new OracleCommand();
        oracle_connection_o = new OracleConnection();
        if (OFF != sw) close(z.COMMIT);
        db_s = z.db_s;
        // User ID and Password are appended per call in sql_do(), so only the host and service
        // part is fixed here.
        connection_s = "Data Source=(DESCRIPTION = " +
                           "(ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + z.server_name_s + ")(PORT = 1521))) " +
                           "(CONNECT_DATA = (SERVER = DEDICATED) (SERVICE_NAME = " + z.db_o.oracle_s + ")));";
        sw = OFF;
    }
    // fn_do command_s 	END,SQL,FILE
	public int sql(ArrayList o_data_a,
        string i_command_s, string i_user_id_s, string i_passwd_s, string i_sql_s, string i_file_s, string i_add_s, string i_encode_s) {
        int     rt = 0;
        // z.db_cancel
        z.db_cancel = -1;
        z.db_error_s = "";
        // o_data_a
        if ("SQL" == i_command_s) o_data_a.Clear();
        // A different user id needs a new login, so the current connection is closed with z.COMMIT
        // before sql_do() reconnects.
        if (OFF != sw && i_user_id_s != user_id_s) close(z.COMMIT);
        user_id_s = i_user_id_s;
        if (!sql_do(o_data_a, i_command_s, i_user_id_s, i_passwd_s, i_sql_s, i_file_s, i_add_s, i_encode_s)) {
            rt = 5;
            if (0 == z.sw_cgi) z.err3_s = i_sql_s;
            else z.err3_s = "";
        }
        write_o.close();
        // The row limit is cleared after each call, so a limit set by the caller applies to a
        // single statement only.
        z.sql_limit = 0;		// 18.03.06 chg
		return rt;
	}
    //  sql_do  true:ok false:error
    private bool sql_do(ArrayList o_data_a,
        string i_command_s, string i_user_id_s, string i_passwd_s, string i_sql_s, string i_file_s, string i_add_s, string i_encode_s) {
        // connect
        if (OFF == sw) {
            try {
                // The connection string is only built while sw is OFF, which is the only state in
                // which it may still be changed.
                oracle_connection_o.ConnectionString = connection_s + "User ID=" + i_user_id_s + ";Password=" + z.sql_char(i_passwd_s) + ";";
            }
            catch (OracleException e) {
                oracle_error(e);
                return false;
            }
            catch (Exception e) {
                z.err_s = "Oracle/ConnectionString/" + e.Message;
                z.db_error_s = db_s + "?";
                return false;
            }
            try {
                oracle_connection_o.Open();
            }
            catch (OracleException e) {
                oracle_error(e);
                return false;
            }
            catch (Exception e) {
                z.err_s = "Oracle/Open()" + e.Message;
                z.db_error_s = db_s + "?";
                return false;
            }
            sw = ON;
        }
        // FILE2
        if (i_command_s.StartsWith("FILE2")) {
            sw_file = ON;
            // FILE2 takes i_file_s as a full path, while FILE below prefixes z.path_s and z.DIR_S.
            if (!write_o.open(i_file_s, i_add_s, i_encode_s)) return false;
        } else
        // FILE
        if (i_command_s.StartsWith("FILE")) {
            sw_file = ON;
            if (!write_o.open(z.path_s + z.DIR_S + i_file_s, i_add_s, i_encode_s)) return false;
        } else sw_file = OFF;
        // SQL
        string  s_s    = i_sql_s.ToUpper();
        // The trailing space is required, so a bare "BEGIN" or "COMMIT" without it falls through
        // to ExecuteReader.
        if (s_s.StartsWith("BEGIN ")) {
            // Skips the spaces after BEGIN, so "BEGIN   TRAN" still matches. The field i is reused
            // as the scan index.
            for (i = 6; i_sql_s.Length > i; i++) {
                if (' ' != i_sql_s[i]) break;
            }
            if (s_s.Substring(i).StartsWith("TRAN")) {
                oracle_transaction_o = oracle_connection_o.BeginTransaction();
                oracle_command_o.Transaction = oracle_transaction_o;
                sw = TRANSACTION;
                return true;
            }
        }
        // commit 0/rollback 1
        if (s_s.StartsWith("COMMIT ")) {
            return 0 == transaction(0);
        }
        if (s_s.StartsWith("ROLLBACK ")) {
            return 0 == transaction(1);
        }
        // sql_do
        z.sql_s = i_sql_s;
        oracle_command_o.CommandText = i_sql_s;
        oracle_command_o.Connection = oracle_connection_o;
        try {
            oracle_data_reader_o = oracle_command_o.ExecuteReader();
        }
        catch (OracleException e) {
            oracle_error(e);
            return false;
        }
        catch (Exception e) {
            z.err_s = "Oracle/ExecuteReader()" + e.Message;
            z.db_error_s = db_s + "?";
            return false;
        }
        // The counters are zeroed only after ExecuteReader succeeds, so a failed statement leaves
        // them as they were.
        z.db_column_cnt = z.db_affected_cnt = z.db_record_cnt = 0;
        // column
	    z.db_error_s = "";
        while (true) {
            z.db_column_cnt = oracle_data_reader_o.FieldCount;
            z.db_cancel = -1;
            for (i = 0; z.db_column_cnt > i; i++) {
                // The index of a column named Z_CANCEL is kept per result set in z.db_cancel; it
                // stays -1 when no such column exists.
                if ("Z_CANCEL" == oracle_data_reader_o.GetName(i)) {
                    z.db_cancel = i;
                    break;
                }
            }
            // RecordsAffected is -1 for a SELECT, so it is clamped to 0 before being summed across
            // result sets.
            z.db_affected_cnt += 0 <= oracle_data_reader_o.RecordsAffected ? oracle_data_reader_o.RecordsAffected : 0;
            // record
            while (true) {    // 18.03.06
                // A nonzero limit stops reading once that many rows are counted. For example, a
                // limit of 10 returns success after the tenth row without reading further.
                if (0 != z.sql_limit &&  z.sql_limit <= z.db_record_cnt) {
                    oracle_data_reader_o.Close();
                    return true;
                }
                bool    read_b;
                try {
                    read_b = oracle_data_reader_o.Read();
                }
                catch (OracleException e) {
                    oracle_error(e);
                    return false;
                }
                catch (Exception e) {
                    z.err_s = "Oracle/Read()" + e.Message;
                    z.db_error_s = db_s + "?";
                    return false;
                }
                if (!read_b) break;
                z.db_record_cnt ++;
                column = 0;
                out_s = "";
                while (column < z.db_column_cnt) {
                    try {
                        // s_s now holds the cell text, because the uppercased SQL is no longer
                        // needed. NULL cells become empty strings.
                        if (oracle_data_reader_o.IsDBNull(column)) s_s = "";
                        else {
                            if (-1 != Array.IndexOf<String>(dbtype_sx,
                                    oracle_data_reader_o.GetDataTypeName(column))) {
                                s_s = z.datetime(oracle_data_reader_o.GetDateTime(column), 0);
                                // Both TIMESTAMP and DATE are formatted by z.datetime(), but a
                                // DATE keeps only the first 8 characters.
                                if ("DATE" == oracle_data_reader_o.GetDataTypeName(column)) s_s = s_s.Substring(0, 8);
                            } else {
                                s_s = oracle_data_reader_o.GetValue(column).ToString().TrimEnd();
                                // Binary values are detected by the ToString() result. Each byte
                                // is written as three decimal digits, so the bytes {1, 255} become
                                // "001255".
                                if ("System.Byte[]" == s_s) {   // 19.3.15 BLOB
                                    s_s = ""; byte[]    x;
                                    x = (byte[])oracle_data_reader_o.GetValue(column);
                                    for (int k = 0; k < x.Length; k++)
                                        s_s += x[k].ToString("D3");
                                }
                            }
                        }
                    }
                    catch (OracleException e) {
                        oracle_error(e);
                        return false;
                    }
                    catch (Exception e) {
                        z.err_s = "Oracle/e.t.c" + e.Message;
                        z.db_error_s = db_s + "?";
                        return false;
                    }
                    column ++;
                    if (OFF == sw_file) {
                        // Cells are appended row after row into one flat list, so two columns and
                        // three rows give six strings. Row boundaries follow from z.db_column_cnt.
                        o_data_a.Add(s_s);
                    } else {
                        // z.csv_out() returns the field text and sets sep_s through ref. The
                        // separator goes between columns, and the line is written after the last
                        // column.
                        out_s += z.csv_out(ref sep_s, s_s, i_file_s);
                        if (column != z.db_column_cnt) out_s += sep_s;
                          else
                        if (!write_o.write(out_s)) return false;
                    }
                }
            }
            bool    next_b;
            try {
                next_b = oracle_data_reader_o.NextResult();
            }
            catch (OracleException e) {
                oracle_error(e);
                return false;
            }
            catch (Exception e) {
                z.err_s = "Oracle/NextResult()" + e.Message;
                z.db_error_s = db_s + "?";
                return false;
            }
            // Success requires every result set to be read; the reader is closed only on this path
            // or when the row limit is reached.
            if (!next_b) {
                oracle_data_reader_o.Close();
                return true;
            }
        }   // while(true)
    }
	//	oracle_error
    private void oracle_error(OracleException i_e) {
        z.err_s = i_e.Message;
        z.db_error_s = db_s + "0";
        int j;
        // Extracts the error number without leading zeros. For "ORA-00942: ..." j skips to 6 and
        // j2 stops at 9 on ':', giving db_s + "942". Messages without the prefix, or whose digits
        // run to the end, keep db_s + "0".
        if (i_e.Message.StartsWith("ORA-")) j = 4;
          else return;
        while (true) {
            if (i_e.Message.Length <= j) return;
            if ('0' != i_e.Message[j]) break;
            j ++;
        }
        int j2 = j;
        while (true) {
            if (i_e.Message.Length <= j2) return;
            if ('0' > i_e.Message[j2] || '9' < i_e.Message[j2]) break;
            j2 ++;
        }
        z.db_error_s = db_s + i_e.Message.Substring(j, j2 - j);
    }

    /// <summary>
    /// Returns 0 on success or when no transaction is open, and 1 when the commit or rollback
    /// throws.
    /// </summary>
    public int transaction(int i_commit) {
        int     rt = 0;
        if (TRANSACTION == sw) {  
            try {
                if (z.COMMIT == i_commit) oracle_transaction_o.Commit();
                else oracle_transaction_o.Rollback();
            }
            catch (OracleException e) {
                oracle_error(e);
                rt = 1;
            }
            catch (Exception e) { 
                z.err_s = "Oracle/Transaction/" + e.Message;
                rt = 1;
            }
            // After any attempt, even one that failed, the state drops from TRANSACTION to plain
            // connected.
            sw = ON;
          }
        return rt;
    }
    /// <summary>
    /// Ends any open transaction first, then closes the connection if one is open, and always
    /// leaves sw OFF so the next sql_do() reconnects.
    /// </summary>
    public void close(int i_commit) {
        transaction(i_commit);
        if (OFF != sw) {
            transaction(0);
            oracle_connection_o.Close();
        }
        sw = OFF;
    }
}
