/*
 * Runs SQL text against a database over ODBC and returns each row either as strings appended to a
 * flat list or as CSV lines written to a file. The connection opens on the first call to sql and
 * stays open between calls. The sw field records closed, open or in-transaction, and transaction
 * and close_v move it back. Failures return 5 and leave details on the shared z_l object, where
 * Odbc_error_v turns the driver error into a code.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Collections;

public class
sql_x_l {

  int OFF                      = 0;
  int ON                       = 1;
  int TRANSACTION              = 2;

  z_l z_n;

  OdbcConnection        Connection_n;
  OdbcTransaction       Transaction_n;
  OdbcCommand           Command_n;
  OdbcDataReader        DataReader_n;

  /// <summary>
  /// sw holds one of OFF, ON or TRANSACTION; user_id_s is the login of the open connection, the
  /// rest are scratch values for sql.
  /// </summary>
  int                  sw                      = 0;
  int                  i, column, sw_file;
  string               user_id_s               = "";
  string               out_s, sep_s;
  string               connection_s            = "";
  string               db_s                    = "";

  write_l write_n;

  public sql_x_l (z_l z_ni) {

    z_n = z_ni;

    write_n = new write_l (z_n);
    Command_n = new OdbcCommand ();
    Command_n.CommandTimeout = 0;

    Connection_n = new OdbcConnection ();
    if (OFF != sw) close_v (z_n.COMMIT);
    
    db_s = z_n.db_s;

    // The command timeout stays 0 here; only the server part of the connection string is kept.
    connection_s = 
      "Server=" + z_n.server_name_s + ";"
    ;

    sw = OFF;
  }

  /// <summary>
  /// Type names, in upper case, whose values are read as dates through z_n.datetime_s.
  /// </summary>
  string[] dbtype_sx       = {"TIMESTAMP"
                             ,"DATE"
                              };

  /// <summary>
  /// Returns 0 on success and 5 on failure. FILE2 writes CSV to file_si as given, FILE writes under
  /// z_n.path_s, any other command appends to data_ai, which is cleared only for SQL.
  /// </summary>
  public int sql (ArrayList data_ai,
               string command_si, string user_id_si, string passwd_si,
               string sql_si, string file_si, string add_si, string encode_si) {

    int return_i = 0;
    z_n.db_cancel = -1;
    z_n.db_error_s = "";
    z_n.db_i_error_s = "";

    if ("SQL" == command_si) data_ai.Clear ();

    if (OFF != sw && user_id_si != user_id_s) {
      if (0 != transaction (z_n.COMMIT)) goto FINISH;
      close_v (z_n.COMMIT);
    }

    user_id_s = user_id_si;

    if (OFF == sw) { try { 
      // The database is IA plus the system name and the user id is passed unchanged, unlike the
      // lowercasing on the Npgsql side.
      Connection_n.ConnectionString =

      connection_s

      + "Database=IA" + z_n.system_s + ";"
      + "User ID="    +           user_id_si + ";"
      + "Password="   + z_n .sql_char_s (passwd_si) + ";"

      + "Connect Timeout=" + z_n.timeout_connect + ";"
      ;

    } catch (OdbcException e_ti) {
       Odbc_error_v (e_ti); goto FINISH;

    } catch (Exception e_ti) {
        z_n.err_s = "Odbc/ConnectionString/" + e_ti.Message;
        z_n.db_error_s = db_s + "?";
        z_n.db_i_error_s = "ERROR";
    goto FINISH;
    }

    try { Connection_n.Open (); } 
    catch (OdbcException e_ti) { Connection_n.Close (); 
       Odbc_error_v (e_ti); goto FINISH; 

    } catch (Exception e_ti) { Connection_n.Close ();
        z_n.err_s = "Odbc/Open()" + e_ti.Message;
        z_n.db_error_s = db_s + "?";
        z_n.db_i_error_s = "ERROR";
    goto FINISH;
    } 

    sw = ON;
    }

    if (command_si.StartsWith ("FILE2")) { sw_file = ON;
      if (true != write_n.open_b (file_si, add_si, encode_si)) goto FINISH;

    } else if (command_si.StartsWith ("FILE")) { sw_file = ON;
      if (true != write_n.open_b (z_n.path_s + z_n.DIR_S + file_si, add_si, encode_si)) goto FINISH;
    } else { sw_file = OFF; }

    string txt_s = sql_si.ToUpper ();

    // The condition already requires TRAN after the spaces, so a matching BEGIN always ends the
    // call and any other BEGIN is executed as SQL.
    if (txt_s.StartsWith ("BEGIN ") && txt_s.Substring (6).TrimStart (' ').StartsWith ("TRAN")) {

      for (i = 6; i < sql_si.Length; ++i) if (' ' != sql_si [i]) break;
      if (txt_s.Substring (i).StartsWith ("TRAN")) {
        if (ON == sw) {
          Transaction_n = Connection_n.BeginTransaction ();
          Command_n.Transaction = Transaction_n;
        }
        sw = TRANSACTION;
      }
      goto END;

    } else if (txt_s.StartsWith ("COMMIT ")) { if (0 != transaction (0)) goto FINISH; goto END;

    } else if (txt_s.StartsWith ("ROLLBACK ")) { if (0 != transaction (1)) goto FINISH; goto END;

    } else {

      z_n.sql_s = sql_si;
      Command_n.CommandText = sql_si;
      Command_n.Connection = Connection_n;

      try { DataReader_n = Command_n.ExecuteReader (); }
      catch (OdbcException e_ti) {
         Odbc_error_v (e_ti); goto FINISH; 
      }
      catch (Exception e_ti) {
          z_n.err_s = "Odbc/ExecuteReader()" + e_ti.Message;
          z_n.db_error_s = db_s + "?";
          z_n.db_i_error_s = "ERROR";
      goto FINISH;
      } 

      z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0; z_n.db_error_s = "";

      do { z_n.db_column_cnt = DataReader_n.FieldCount;

        z_n.db_cancel = -1;
        i = 0;
        // Z_CANCEL must match in exactly this case.
        for (; z_n.db_column_cnt > i; ++i) if ("Z_CANCEL" == DataReader_n.GetName (i)) {
          z_n.db_cancel = i; break;
        }
        z_n.db_affected_cnt += 0 > DataReader_n.RecordsAffected ? 0 : DataReader_n.RecordsAffected;

          while (true) { 
            // A nonzero sql_limit caps rows across all result sets and counts as success.
            if (0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt) { DataReader_n.Close (); goto END; }
            try { if (true != DataReader_n.Read ()) {

              // A further result set returns to the outer loop to read its columns; otherwise the
              // call succeeds.
              try { if (DataReader_n.NextResult ()) break; }
              catch (OdbcException e_ti) {
                 Odbc_error_v (e_ti); goto FINISH; 
              }
              catch (Exception e_ti) {
                  z_n.err_s = "Odbc/NextResult()" + e_ti.Message;
                  z_n.db_error_s = db_s + "?";
                  z_n.db_i_error_s = "ERROR";
              goto FINISH;
              }

              DataReader_n.Close (); goto END; }
            }
            catch (OdbcException e_ti) {
               Odbc_error_v (e_ti); goto FINISH; 
            }
            catch (Exception e_ti) {
                z_n.err_s = "Odbc/Read()" + e_ti.Message;
                z_n.db_error_s = db_s + "?";
                z_n.db_i_error_s = "ERROR";
            goto FINISH;
            }

            // data_ai receives db_column_cnt values per row, row after row.
            ++z_n.db_record_cnt;
            column = 0; out_s = "";

            while (true) { 
              if (column >= z_n.db_column_cnt) break;
              if (DataReader_n.IsDBNull (column)) txt_s = "";
              else if (-1 != Array.IndexOf (dbtype_sx, DataReader_n.GetDataTypeName (column))) { txt_s =
                z_n.datetime_s (DataReader_n.GetDateTime (column), 0);
                // DATE columns keep only the first 8 characters of the datetime_s text.
                if ("DATE" == DataReader_n.GetDataTypeName (column)) txt_s = txt_s.Substring (0, 8);
              } else { txt_s = DataReader_n.GetValue (column).ToString ().TrimEnd ();
                // Byte arrays become three decimal digits per byte, so bytes 7 and 255 give
                // 007255.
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
                out_s += z_n.csv_out_s (ref sep_s, txt_s, file_si);
                if (column != z_n.db_column_cnt) out_s += sep_s;
                else { if (true != write_n.write_b (out_s)) goto FINISH; }
              }
            }

          } 
                
      } while (true);

    }

    // Failure paths close any open reader and return 5, storing the SQL in err3_s when sw_cgi is
    // 0.
    FINISH:

    if (null != DataReader_n && !DataReader_n.IsClosed) DataReader_n.Close ();
    return_i = 5;
    if (0 == z_n.sw_cgi) z_n.err3_s = sql_si;
    else z_n.err3_s = "";

    END:

    write_n.close_v ();
    // sql_limit is cleared so it affects only this call.
    z_n.sql_limit = 0;

    return return_i;
  }

  /// <summary>
  /// Sets err_s to the driver message and db_error_s to db_s plus the first native error number.
  /// </summary>
  void Odbc_error_v (OdbcException e_ti) {

    z_n.err_s = e_ti.Message;
    z_n.db_i_error_s = "ERROR";

    if (0 < e_ti.Errors.Count)  z_n.db_error_s = db_s + e_ti.Errors [0].NativeError.ToString ();
    // The message text is parsed only when that native number is 0, or when no driver errors were
    // listed and db_error_s already holds db_s plus 0.
    if ((db_s + "0") != z_n.db_error_s) return;
                    
    // Leading zeros after ORA- are skipped and the text up to the colon becomes the code, so
    // ORA-00123: gives 123.
    if (      e_ti.Message.StartsWith ("ORA-")) { int i = 4;
      while (e_ti.Message.Length > i) { if ('0' == e_ti.Message [i]) ++i; else break; }
      int i1 = e_ti.Message.IndexOf (':', i); if (-1 == i1) return;
      z_n.db_error_s = db_s + e_ti.Message.Substring (i, i1 - i);
    }
  }

  /// <summary>
  /// Acts only inside a transaction, committing when commit_ii equals z_n.COMMIT and rolling back
  /// otherwise; returns 1 on failure.
  /// </summary>
  public int transaction (int commit_ii) {
    int return_i = 0;

    if (TRANSACTION == sw) { try {
         if (z_n.COMMIT == commit_ii) Transaction_n.Commit ();
                                  else Transaction_n.Rollback ();
    }
    catch (OdbcException e_ti) {
      Odbc_error_v (e_ti); return_i = 1;
    }
    catch (Exception e_ti) {
        z_n.err_s = "Odbc/Transaction/" + e_ti.Message;
        z_n.db_i_error_s = "ERROR";
        return_i = 1;
    } 
    // sw goes back to ON even when commit or rollback failed.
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
