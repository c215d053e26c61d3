/*
 * Runs SQL text against a PostgreSQL database through Npgsql and returns each row either as
 * strings appended to a flat list or as CSV lines written to a file. The connection is opened on
 * the first call to sql and kept open between calls. The sw field records whether it is closed,
 * open, or inside a transaction begun by a BEGIN TRAN statement, and transaction and close_v move
 * it back to open and closed. Failures come back as a return value, with details placed on the
 * shared z_l object; npgsql_error_v maps driver messages to short error codes.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Collections;

public class
sql_p_l {

  /// <summary>
  /// The three values of sw: connection closed, connection open with no transaction, and connection
  /// open inside a transaction.
  /// </summary>
  int OFF                      = 0;
  int ON                       = 1;
  int TRANSACTION              = 2;

  z_l z_n;

  Npgsql.NpgsqlConnection        Connection_n;
  Npgsql.NpgsqlTransaction       Transaction_n;
  Npgsql.NpgsqlCommand           Command_n;
  Npgsql.NpgsqlDataReader        DataReader_n;

  /// <summary>
  /// sw holds one of OFF, ON or TRANSACTION; user_id_s is the login of the open connection, and the
  /// remaining fields are scratch values reused by sql across rows.
  /// </summary>
  int                  sw                      = 0;
  int                  i, column, sw_file;
  string               user_id_s               = "";
  string               out_s, sep_s;
  string               connection_s            = "";
  string               db_s                    = "";

  write_l write_n;

  public sql_p_l (z_l z_ni) {

    z_n = z_ni;

    write_n = new write_l (z_n);
    Command_n = new Npgsql.NpgsqlCommand ();
    Command_n.CommandTimeout = 0;

    Connection_n = new Npgsql.NpgsqlConnection ();
    if (OFF != sw) close_v (z_n.COMMIT);
    
    db_s = z_n.db_s;
    
    // Replaces the zero timeout set above with the configured SQL timeout.
    Command_n.CommandTimeout = z_n.timeout_sql;
    
    // Only the server part is kept here; sql appends database, user and password each time it
    // reconnects.
    connection_s = "Server=" + z_n.server_name_s + ";";
    
    sw = OFF;
  }

  /// <summary>
  /// Column type names that are read as dates through z_n.datetime_s instead of their default
  /// string form; matched case-sensitively against GetDataTypeName.
  /// </summary>
  string[] dbtype_sx       = {"timestamp"
                             ,"timestamp with time zone"
                             ,"timestamptz"
                             ,"date"
                              };

  /// <summary>
  /// Returns 0 on success and 5 on failure, with details left in z_n.err_s, db_error_s and
  /// db_i_error_s. A command starting with FILE2 writes CSV to file_si as given, one starting with
  /// FILE writes under z_n.path_s, and any other appends values to data_ai, which is cleared only
  /// when the command is exactly SQL.
  /// </summary>
  public int sql (ArrayList data_ai,
               string command_si, string user_id_si, string passwd_si,
               string sql_si, string file_si, string add_si, string encode_si) {

    int return_i = 0;
    z_n.db_cancel = -1;
    z_n.db_error_s = "";
    z_n.db_i_error_s = "";

    if ("SQL" == command_si) data_ai.Clear ();

    // A different user needs its own login, so any open transaction is committed and the
    // connection closed before the reconnect below.
    if (OFF != sw && user_id_si != user_id_s) {
      if (0 != transaction (z_n.COMMIT)) goto FINISH;
      close_v (z_n.COMMIT);
    }

    user_id_s = user_id_si;

    if (OFF == sw) {
      user_id_si = user_id_si.ToLower ();
      try { 
        // The database name is i_ plus the lowercased system name, the user id is lowercased, and
        // the password passes through z_n.sql_char_s.
        Connection_n.ConnectionString =
    
          connection_s

        + "Database=i_" + z_n.system_s.ToLower () + ";"     

        + "User ID="    + user_id_si.ToLower () + ";"
        + "Password="   + z_n .sql_char_s (passwd_si) + ";"

        + "Encoding="   + "UNICODE"                + ";"
        + "Timeout="    + z_n.timeout_connect + ";"
        ;
      } 
      catch (Npgsql.NpgsqlException e_ti) { 
        npgsql_error_v (e_ti); goto FINISH; 
      }
      catch (Exception e_ti) {
          z_n.err_s = "Npgsql/ConnectString/" + e_ti.Message;
          z_n.db_error_s = db_s + "?";
          z_n.db_i_error_s = "ERROR";
      goto FINISH;
      }

      try { Connection_n.Open (); } 
      catch (Npgsql.NpgsqlException e_ti) { Connection_n.Close (); 
        npgsql_error_v (e_ti); goto FINISH; 
      }
      catch (Exception e_ti) { Connection_n.Close ();
          z_n.err_s = "Npgsql/Open()" + e_ti.Message;
          z_n.db_error_s = db_s + "?";
          z_n.db_i_error_s = "ERROR";
      goto FINISH;
      } 

      sw = ON;
    }

    // FILE2 must be tested before FILE because every FILE2 command also starts with FILE.
    if (command_si.StartsWith ("FILE2")) { sw_file = ON;
      if (true != write_n.open_b (file_si, add_si, encode_si)) goto FINISH;

    } else if (command_si.StartsWith ("FILE")) { sw_file = ON;
      if (true != write_n.open_b (z_n.path_s + z_n.DIR_S + file_si, add_si, encode_si)) goto FINISH;
    } else { sw_file = OFF; }

    string txt_s = sql_si.ToUpper ();

    if (txt_s.StartsWith ("BEGIN ")) {

      // Skips extra spaces after BEGIN so BEGIN  TRAN and BEGIN TRANSACTION both match; a BEGIN
      // not followed by TRAN falls through and is executed as ordinary SQL.
      for (i = 6; i < sql_si.Length; ++i) if (' ' != sql_si [i]) break;
      if (txt_s.Substring (i).StartsWith ("TRAN")) {
        // When a transaction is already active, no new one is begun and sw stays TRANSACTION.
        if (ON == sw) {
          Transaction_n = Connection_n.BeginTransaction ();
          Command_n.Transaction = Transaction_n;
        }
        sw = TRANSACTION;
        goto END;
      }
    }

    // COMMIT and ROLLBACK match only with a trailing space and are handled through transaction,
    // not sent as SQL.
    if (txt_s.StartsWith ("COMMIT ")) { if (0 != transaction (0)) goto FINISH; goto END;

    } else if (txt_s.StartsWith ("ROLLBACK ")) { if (0 != transaction (1)) goto FINISH; goto END;

    } else {

      z_n.sql_s = sql_si;
      Command_n.CommandText = sql_si;
      Command_n.Connection = Connection_n;

      try { DataReader_n = Command_n.ExecuteReader (); }
      catch (Npgsql.NpgsqlException e_ti) { 
        npgsql_error_v (e_ti); goto FINISH; 
      }
      catch (Exception e_ti) {
          z_n.err_s = "Npgsql/ExecuteReader()" + e_ti.Message;
          z_n.db_error_s = db_s + "?";
          z_n.db_i_error_s = "ERROR";
      goto FINISH;
      } 

      z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0; z_n.db_error_s = "";

      // One pass per result set; the column count and Z_CANCEL position are read again for each
      // set.
      do { 
        z_n.db_column_cnt = DataReader_n.FieldCount;
        z_n.db_cancel = -1;
        i = 0;
        // Z_CANCEL is matched case-insensitively; db_cancel stays -1 when no such column exists.
        for (; z_n.db_column_cnt > i; ++i) if ("Z_CANCEL" == DataReader_n.GetName (i).ToUpper ()) {
          z_n.db_cancel = i; break;
        }
        // RecordsAffected is negative when it does not apply, so only non-negative counts are
        // added.
        z_n.db_affected_cnt += 0 > DataReader_n.RecordsAffected ? 0 : DataReader_n.RecordsAffected;

          while (true) { 
            // A nonzero sql_limit caps rows across all result sets and counts as success; with a
            // limit of 100 the loop stops once the 100th row has been taken.
            if (0!= z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt) { DataReader_n.Close (); goto END; }
            try { if (true != DataReader_n.Read ()) {

              // Once rows run out, a further result set sends control back to the outer loop;
              // otherwise the reader is closed and the call succeeds.
              try { if (DataReader_n.NextResult ()) break; }
              catch (Npgsql.NpgsqlException e_ti) { 
                npgsql_error_v (e_ti); goto FINISH; 
              }
              catch (Exception e_ti) {
                  z_n.err_s = "Npgsql/NextResult()" + e_ti.Message;
                  z_n.db_error_s = db_s + "?";
                  z_n.db_i_error_s = "ERROR";
              goto FINISH;
              }

              DataReader_n.Close (); goto END; }
            }
            catch (Npgsql.NpgsqlException e_ti) { 
              npgsql_error_v (e_ti); goto FINISH; 
            }
            catch (Exception e_ti) {
                z_n.err_s = "Npgsql/ExecuteRead()" + e_ti.Message;
                z_n.db_error_s = db_s + "?";
                z_n.db_i_error_s = "ERROR";
            goto FINISH;
            }

            // data_ai is filled row after row, db_column_cnt values per row.
            ++z_n.db_record_cnt;
            column = 0; out_s = "";
            while (true) { 
              if (column >= z_n.db_column_cnt) break;
              if (DataReader_n.IsDBNull (column)) txt_s = "";

              else if (-1 != Array.IndexOf (dbtype_sx, DataReader_n.GetDataTypeName (column))) { txt_s =
                z_n.datetime_s (DataReader_n.GetDateTime (column), 0);
                // For date columns only the first 8 characters of the datetime_s text are kept.
                if ("date" == DataReader_n.GetDataTypeName (column)) txt_s = txt_s.Substring (0, 8);

              } else { txt_s = DataReader_n.GetValue (column).ToString ().TrimEnd ();

                // A byte array prints its type name, so each byte is written instead as three
                // decimal digits; bytes 7 and 255 give 007255.
                if ("System.Byte[]" == txt_s) {
                  txt_s = "";
                  byte [] byte_ax = (byte [])
                  DataReader_n.GetValue (column);
                  foreach (byte byte_a in byte_ax) {
                    txt_s += byte_a.ToString ("D3");
                  }
                }
              }

              ++column;
              if (OFF == sw_file) { data_ai.Add (txt_s);
              } else { 
                // csv_out_s may set sep_s; the separator goes between columns and the line is
                // written after the last column.
                out_s += z_n.csv_out_s (ref sep_s, txt_s, file_si);
                if (column != z_n.db_column_cnt) out_s += sep_s;
                else { if (true != write_n.write_b (out_s)) goto FINISH; }
              }
            }
          }
      } while (true);

    }

    // Every failure path lands here: any open reader is closed and 5 is returned.
    FINISH:

    if (null != DataReader_n && !DataReader_n.IsClosed) DataReader_n.Close ();
    return_i = 5;
    // The failing SQL text is kept in err3_s only when sw_cgi is 0.
    if (0 == z_n.sw_cgi) z_n.err3_s = sql_si;
    else z_n.err3_s = "";

    END:

    write_n.close_v ();
    // The limit applies to one call only and must be set again before each call that needs it.
    z_n.sql_limit = 0;

    return return_i;
  }

  /// <summary>
  /// Sets err_s to the error position and message and db_error_s to db_s plus a code, 0 when none
  /// is recognised, and marks known cases in db_i_error_s.
  /// </summary>
  void npgsql_error_v (Npgsql.NpgsqlException e_ti) {

    z_n.err_s = "(" + e_ti.Position.ToString () + ")" + e_ti.Message;
    z_n.db_i_error_s = "ERROR";
    z_n.db_error_s = db_s + "0";

    int i = 0;

    // i is where a vendor prefix ends and is used only by the fallback scan below.
    if (e_ti.Message.StartsWith ("ORA-")) 
      i = 4;
    else if (e_ti.Message.StartsWith ("[DB2/NT] SQL")) 
      i = 12;
    else if (e_ti.Message.StartsWith (" SQL")) 
      i = 4;
    else if (e_ti.Message.StartsWith ("ERROR [")) 
      i = 7;


    // When the message contains ERROR: , err_s keeps only the text from there on.
    int j;  if (-1 != 
     (j = e_ti.Message.IndexOf ("ERROR: "))) z_n.err_s = "(" + e_ti.Position.ToString () + ")" + e_ti.Message.Substring (j);

    // Recognised phrases and SQLSTATE codes map to fixed suffixes; for parser and permission
    // errors db_i_error_s stays ERROR.
    if (-1 != e_ti.Message.IndexOf (" already exists") || 
        -1 != e_ti.Message.IndexOf ("ERROR: 42710: ") ||
        -1 != e_ti.Message.IndexOf ("ERROR: 42P06: ") ||
        -1 != e_ti.Message.IndexOf ("ERROR: 42P07: ")) { z_n.db_error_s = db_s + "_ALREADY";
        z_n.db_i_error_s = "EXIST";

    } else if (e_ti.Message.EndsWith (" does not exist")
            || -1 != e_ti.Message.IndexOf ("\" does not exist")
            || -1 != e_ti.Message.IndexOf ("ERROR: 42883: ")
            || -1 != e_ti.Message.IndexOf ("ERROR: 42P01: ")) { z_n.db_error_s = db_s + "_NOT_EXIST";
      z_n.db_i_error_s = "NOT_EXIST";

    } else if (-1 != e_ti.Message.IndexOf ("ERROR:  parser: ")) { z_n.db_error_s = db_s + "_PARSER";

    } else if (-1 != e_ti.Message.IndexOf ("ERROR:  Cannot insert a duplicate key ")
          || -1 != e_ti.Message.IndexOf ("ERROR:  duplicate key ") 
          || -1 != e_ti.Message.IndexOf ("ERROR: duplicate key ") 
          || -1 != e_ti.Message.IndexOf ("ERROR: 23505: ")) { z_n.db_error_s = db_s + "_DUPLICATE_KEY";
      z_n.db_i_error_s = "DUPLICATE_KEY";

    } else if (-1 != e_ti.Message.IndexOf ("ERROR:  permission denied ")) { z_n.db_error_s = db_s + "_PERMISSION_DENIED";

    } else { while (e_ti.Message.Length > i) { if ('0' == e_ti.Message [i]) ++i; else break; }
      // The fallback skips leading zeros after the prefix and then takes characters from '0' to
      // 'Z' as the code, so ERROR [XY12] gives XY12; if either scan reaches the end, db_error_s
      // stays db_s plus 0.
      if (e_ti.Message.Length <= i) return;

      j = i; while (e_ti.Message.Length      > j) {
      if ('0'  > e_ti.Message [j] || 'Z' < e_ti.Message [j]) break; ++j; }
      if (e_ti.Message.Length <= j) return;
      z_n.db_error_s = db_s +  e_ti.Message.Substring (i, j - i).ToUpper ();
    }
  }

  /// <summary>
  /// Acts only inside a transaction, committing when commit_ii equals z_n.COMMIT and rolling back
  /// otherwise; returns 1 on failure.
  /// </summary>
  public int transaction (int commit_ii) {
    int return_i = 0;

    if (TRANSACTION == sw) { 
      try { if (z_n.COMMIT == commit_ii) Transaction_n.Commit ();
                                    else Transaction_n.Rollback ();
      }
      catch (Npgsql.NpgsqlException e_ti) {
         npgsql_error_v (e_ti); return_i = 1;
      }
      catch (Exception e_ti) {
          z_n.err_s = "Npgsql/Transaction/" + e_ti.Message;
          z_n.db_i_error_s = "ERROR";
          return_i = 1;
      } 
      // sw returns to ON even when commit or rollback failed, so the transaction is not retried.
      sw = ON;
    }

    return return_i;
  }

  /// <summary>
  /// Ends any transaction as commit_ii requests, closes the connection and sets sw to OFF.
  /// </summary>
  public void close_v (int commit_ii) { transaction (commit_ii);

    if (OFF != sw) { transaction (0); Connection_n.Close (); }
    sw = OFF; 
  }
}
