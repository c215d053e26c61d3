/*
 * Runs SQL text against SQL Server through SqlClient over one connection that stays open across
 * calls. Each row comes back either as strings added to the caller's list or as separator-joined
 * lines written through write_l. sql opens or reopens the connection as the user ID requires and
 * handles BEGIN TRAN, COMMIT and ROLLBACK itself. Any other text is executed, and every result set
 * is read under an optional row limit. The field sw tracks closed, open and in-transaction states,
 * and transaction and close_v return it to ON or OFF. Outcomes, counts and error codes are left in
 * the shared z_l object.
 */
using System;
using System.Collections;
using System.Data.SqlClient;

public class sql_m_l
{
    z_l z_n;
    /// <summary>
    /// sw is OFF (0, since OFF is never assigned) with no connection, ON once Open succeeds, and
    /// TRANSACTION while a transaction is open. i and column are shared loop counters.
    /// </summary>
    int ON = 1, TRANSACTION = 2, i, sw = 0, column, sw_file, OFF;
    string out_s, sep_s, user_id_s = string.Empty;
    string connection_s = string.Empty,db_s = string.Empty;
    SqlConnection Connection_n;
    SqlTransaction Transaction_n;
    SqlCommand Command_n;
    SqlDataReader DataReader_n;
    write_l write_n;
    /// <summary>
    /// SQL Server and OLE DB type names handled as date or time values. Only "date" is cut to its
    /// first 8 formatted characters.
    /// </summary>
    string[] dbtype_sx = { "datetime", "date", "DBTYPE_DATE",
    "DBTYPE_DBDATE","DBTYPE_DBTIME","DBTYPE_DBTIMESTAMP","DBTYPE_FILETIME" };
    public sql_m_l(z_l z_ni)
    {
        z_n = z_ni;
        write_n = new write_l(z_n);
        Command_n = new SqlCommand();
        Command_n.CommandTimeout = 0;
        Connection_n = new SqlConnection();
        if (OFF != sw)
            close_v(z_n.COMMIT);
        db_s = z_n.db_s;
        // The timeout of 0 set above is replaced here by z_n.timeout_sql, so execution time is
        // bounded by that setting.
        Command_n.CommandTimeout = z_n.timeout_sql;
        // When z_n.instance_s is not empty, the data source becomes server\instance.
        connection_s = "Data Source=" + z_n.server_name_s +
            ("" != z_n.instance_s ? "\\" + z_n.instance_s : string.Empty) + ";";
        sw = OFF;
    }
    /// <summary>
    /// Returns 0 on success or 5 on failure, with error details left in z_n. A command_si of
    /// exactly "SQL" empties data_ai first. FILE and FILE2 commands write rows to a file instead of
    /// adding them to the list.
    /// </summary>
    public int sql(ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si)
    {
        int rt_ii = 0;
        bool read_b, next_b;
        z_n.db_cancel = -1;
        z_n.db_error_s = string.Empty;
        z_n.db_i_error_s = string.Empty;

        if ("SQL" == command_si)
            data_ai.Clear();

        // Switching user IDs commits and closes the current connection so it is reopened below
        // with the new credentials. A failed commit ends the call with 5.
        if (OFF != sw && user_id_si != user_id_s)
        {
            if (0 != transaction(z_n.COMMIT))
                goto sql_end;
            close_v(z_n.COMMIT);
        }
        user_id_s = user_id_si;
        if (OFF == sw)
        {
            try
            {
                // User, password (passed through z_n.sql_char_s) and connect timeout are appended
                // to the server part built in the constructor.
                Connection_n.ConnectionString = connection_s + "User ID=" + user_id_s +
                    ";Password=" + z_n.sql_char_s(passwd_si) + ";Connect Timeout=" + z_n.timeout_connect;
            }
            catch (SqlException e_ti)
            {
                sql_error(e_ti);
                goto sql_end;
            }
            catch (Exception e_ti)
            {
                z_n.err_s = "SqlClient/ConnectionString/" + e_ti.Message;
                z_n.db_error_s = db_s + "?";
                z_n.db_i_error_s = "ERROR";
                goto sql_end;
            }
            try
            {
                Connection_n.Open();
            }
            catch (SqlException e_ti)
            {
                sql_error(e_ti);
                goto sql_end;
            }
            catch (Exception e_ti)
            {
                z_n.err_s = "SqlClient/Open()" + e_ti.Message;
                z_n.db_error_s = db_s + "?";
                z_n.db_i_error_s = "ERROR";
                goto sql_end;
            }
            // sw becomes ON only after Open succeeds. On any earlier failure it stays OFF, and the
            // next call tries again.
            sw = ON;
        }
        // "FILE2" is tested before "FILE", which is also its prefix. FILE2 takes file_si as the
        // full path, while FILE joins it to z_n.path_s.
        if (command_si.StartsWith("FILE2"))
        {
            sw_file = ON;
            if (!write_n.open_b(file_si, add_si, encode_si))
            {
                goto sql_end;
            }
        }
        else if (command_si.StartsWith("FILE"))
        {
            sw_file = ON;
            if (!write_n.open_b(z_n.path_s + z_n.DIR_S + file_si, add_si, encode_si))
            {
                goto sql_end;
            }
        }
        else
        {
            sw_file = OFF;
        }

        string work_s = sql_si.ToUpper();

        // Leading spaces after "BEGIN " are skipped before "TRAN" is looked for. Other BEGIN text,
        // such as a BEGIN...END batch, is executed normally.
        if (work_s.StartsWith("BEGIN "))
        {
            for (i = 6; sql_si.Length > i; i++)
            {
                if (' ' != sql_si[i])
                    break;
            }
            if (work_s.Substring(i).StartsWith("TRAN"))
            {
                // sw moves to TRANSACTION only when a transaction actually starts here. Repeating
                // BEGIN TRAN while one is open changes nothing.
                if (ON == sw)
                {
                    Transaction_n = Connection_n.BeginTransaction();
                    Command_n.Transaction = Transaction_n;
                    sw = TRANSACTION;
                }
                goto sql_ok;
            }
        }
        else if (work_s.StartsWith("COMMIT "))
        {
            if (0 != transaction(z_n.COMMIT))
            {
                goto sql_end;
            }
            goto sql_ok;
        }
        else if (work_s.StartsWith("ROLLBACK "))
        {
            if (0 != transaction(z_n.ROLLBACK))
            {
                goto sql_end;
            }
            goto sql_ok;
        }

        z_n.sql_s = sql_si;

        Command_n.CommandText = sql_si;
        Command_n.Connection = Connection_n;


        try
        {
            DataReader_n = Command_n.ExecuteReader();
        }
        catch (SqlException e_ti)
        {
            sql_error(e_ti);
            goto sql_end;
        }
        catch (Exception e_ti)
        {
            z_n.err_s = "SqlClient/ExecuteReader()" + e_ti.Message;
            z_n.db_error_s = db_s + "?";
            z_n.db_i_error_s = "ERROR";
            goto sql_end;
        }

        // Counts are cleared only once ExecuteReader succeeds.
        z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
        z_n.db_error_s = string.Empty;

        do
        {
            next_b = false;
            z_n.db_column_cnt = DataReader_n.FieldCount;
            // The Z_CANCEL column index is searched again for each result set and is -1 when
            // absent.
            z_n.db_cancel = -1;
            for (i = 0; z_n.db_column_cnt > i; i++)
            {
                if ("Z_CANCEL" == DataReader_n.GetName(i))
                {
                    z_n.db_cancel = i;
                    break;
                }
            }
            // RecordsAffected is -1 for a SELECT and adds 0 here. Counts from batches that return
            // several results are summed.
            z_n.db_affected_cnt +=
                0 <= DataReader_n.RecordsAffected ? DataReader_n.RecordsAffected : 0;
            do
            {
                // The limit counts rows across all result sets. Because sql_limit is cleared at
                // the end of every call, a caller must set it again before each call.
                if (0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt)
                {
                    DataReader_n.Close();
                    goto sql_ok;
                }
                try
                {
                    read_b = DataReader_n.Read();
                }
                catch (SqlException e_ti)
                {
                    sql_error(e_ti);
                    // Breaking here leaves next_b false, which ends the outer loop and falls into
                    // sql_end with result 5.
                    break;
                }
                catch (Exception e_ti)
                {
                    z_n.err_s = "SqlClient/Read()" + e_ti.Message;
                    z_n.db_error_s = db_s + "?";
                    z_n.db_i_error_s = "ERROR";
                    break;
                }
                if (!read_b)
                {
                    try
                    {
                        next_b = DataReader_n.NextResult();
                    }
                    catch (SqlException e_ti)
                    {
                        sql_error(e_ti);
                        break;
                    }
                    catch (Exception e_ti)
                    {
                        z_n.err_s = "SqlClient/NextResult()" + e_ti.Message;
                        z_n.db_error_s = db_s + "?";
                        z_n.db_i_error_s = "ERROR";
                        break;
                    }
                    // If another result set exists, the inner loop ends and the outer loop starts
                    // on that set. Otherwise the reader is closed and the call succeeds.
                    if (next_b)
                        break;
                    DataReader_n.Close();
                    goto sql_ok;
                }

                z_n.db_record_cnt++;
                out_s = string.Empty;
                for (column = 0; column < z_n.db_column_cnt; )
                {
                    if (DataReader_n.IsDBNull(column))
                        work_s = string.Empty;
                    else if (-1 != Array.IndexOf(dbtype_sx, DataReader_n.GetDataTypeName(column)))
                    {
                        work_s = z_n.datetime_s(DataReader_n.GetDateTime(column), 0);
                        // The comparison is case-sensitive, so "date" here does not match the
                        // DBTYPE_ names in the list.
                        if ("date" == DataReader_n.GetDataTypeName(column))
                            work_s = work_s.Substring(0, 8);
                    }
                    else
                    {
                        work_s = DataReader_n.GetValue(column).ToString().TrimEnd();
                        // A byte array's ToString is only its type name, so each byte is written
                        // as three decimal digits; {0, 15, 255} gives "000015255".
                        if (work_s == "System.Byte[]")
                        {
                            work_s = string.Empty;
                            foreach (byte ei in (byte[])DataReader_n.GetValue(column))
                                work_s += ei.ToString("D3");

                        }
                    }
                    column++;
                    // In list mode every field of every row is added in order to one flat list. In
                    // file mode each row becomes one line.
                    if (OFF == sw_file)
                        data_ai.Add(work_s);
                    else
                    {
                        // The separator is placed only between fields. write_b runs when the last
                        // field is added, and a failed write ends the call with 5.
                        out_s += z_n.csv_out_s(ref sep_s, work_s, file_si);
                        if (column != z_n.db_column_cnt)
                            out_s += sep_s;
                        else if (!write_n.write_b(out_s))
                            goto sql_end;
                    }
                }
            }
            while (true);
        }
        while (next_b);
    // Error exit: close any open reader, return 5, and copy the statement into err3_s unless
    // z_n.sw_cgi is non-zero.
    sql_end:
        if (null != DataReader_n && !DataReader_n.IsClosed)
            DataReader_n.Close();
        rt_ii = 5;
        if (0 == z_n.sw_cgi)
            z_n.err3_s = sql_si;
        else
            z_n.err3_s = string.Empty;

    // Reached on success and after sql_end alike: the output file is closed and the row limit
    // cleared.
    sql_ok:
        write_n.close_v();
        z_n.sql_limit = 0;
        return rt_ii;
    }
    /// <summary>
    /// err_s gets the server line number in parentheses before the message. db_error_s is db_s
    /// followed by the first error's number, which is compared with fixed codes to choose EXIST,
    /// NOT_EXIST or DUPLICATE_KEY. Two different codes both map to DUPLICATE_KEY.
    /// </summary>
    void sql_error(SqlException e_ti)
    {
        z_n.err_s = "(" + e_ti.LineNumber.ToString() + ")" + e_ti.Message;
        z_n.db_i_error_s = "ERROR";
        z_n.db_error_s = db_s + e_ti.Errors[0].Number.ToString();
        if (z_n.equal_b(z_n.db_error_s, "M2714"))
            z_n.db_i_error_s = "EXIST";
        else if (z_n.equal_b(z_n.db_error_s, "M3701"))
            z_n.db_i_error_s = "NOT_EXIST";
        else if (z_n.equal_b(z_n.db_error_s, "M2627", "M3621"))
            z_n.db_i_error_s = "DUPLICATE_KEY";

    }
    /// <summary>
    /// Only acts when sw is TRANSACTION. It commits when commit_ii equals z_n.COMMIT and rolls back
    /// otherwise, returning 1 if that throws. sw is set to ON whether or not the call succeeded.
    /// </summary>
    public int transaction(int commit_ii)
    {
        int rt_ii = 0;
        if (TRANSACTION == sw)
        {
            try
            {
                if (z_n.COMMIT == commit_ii)
                    Transaction_n.Commit();
                else
                    Transaction_n.Rollback();
            }
            catch (SqlException e_ti)
            {
                sql_error(e_ti);
                rt_ii = 1;

            }
            catch (Exception e_ti)
            {
                z_n.err_s = "SqlClient/Transaction/" + e_ti.Message;
                z_n.db_i_error_s = "ERROR";
                rt_ii = 1;
            }
            sw = ON;
        }
        return rt_ii;
    }
    /// <summary>
    /// Finishes any open transaction as commit_ii asks, closes an open connection, and always
    /// leaves sw OFF.
    /// </summary>
    public void close_v(int commit_ii)
    {
        transaction(commit_ii);
        if (OFF != sw)
        {
            transaction(z_n.COMMIT);
            Connection_n.Close();
        }
        sw = OFF;
    }
}
