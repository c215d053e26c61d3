/*
 * Runs SQL text against a PostgreSQL database through Npgsql on one connection kept open between
 * calls. Each row's values come back as strings, either appended to a caller's list or written as
 * delimited lines to a file. sql connects on first use, handles BEGIN TRAN, COMMIT and ROLLBACK
 * text itself through transaction, and otherwise executes the text and reads its result sets.
 * Counts and error codes go back through fields of the shared z_n object, which npgsql_error_v
 * fills from driver exceptions; close_v ends any transaction and closes the connection.
 */
using System;
using System.Collections;
public class sql_p_l // CLASS TO ACCESS TO DBMS (POSTGRESQL)
{
	private	z_l	z_n;
	private   int	ON                        = 1;
	private   int	OFF                       = 0;
	private   int	i;
	/// <summary>
	/// Connection state: OFF means no connection, ON an open connection outside a transaction,
	/// TRANSACTION one inside a transaction begun by sql.
	/// </summary>
	private   int	sw;
	private   int	TRANSACTION               = 2;
	private	string	user_id_s                 = "";
	private	string	connection_s              = "";
	private	string	db_s                      = "";
	/// <summary>
	/// Server type names read as DateTime and formatted by z_n.datetime_s; only "date" values are
	/// then cut to their first 8 characters.
	/// </summary>
	private	string[]	dbtype_sx                 = {"timestamp", "timestamp with time zone", "timestamptz", "date"};
	private   int	column;
	//   POSTGRESQL      //
	private	Npgsql.NpgsqlConnection	Connection_n;
	private	Npgsql.NpgsqlTransaction	Transaction_n;
	private	Npgsql.NpgsqlCommand	Command_n;
	private	Npgsql.NpgsqlDataReader	DataReader_n;
	private	int	sw_file;
	private	write_l	write_n;
	private	string	out_s;
	private	string	sep_s;

	public sql_p_l(z_l z_ni)
	{
		z_n         = z_ni;
		write_n     = new write_l(z_n);
		Command_n       = new Npgsql.NpgsqlCommand();
		Command_n.CommandTimeout= 0;
		Connection_n    = new Npgsql.NpgsqlConnection();

		if (OFF != sw)
		{
			close_v(z_n.COMMIT);
		}
		db_s         = z_n.db_s;
		Command_n.CommandTimeout = z_n.timeout_sql;
		connection_s = "Server=" + z_n.server_name_s + ";";
		sw = OFF;
	}

	/// <summary>
	/// Returns 0 on success or 5 on failure, leaving details in z_n. A command_si of exactly "SQL"
	/// clears data_ai first; prefix "FILE2" writes to file_si as given and prefix "FILE" writes
	/// under z_n.path_s. Any other command appends to data_ai without clearing it. Each failure
	/// breaks out of the do/while(false) block to the shared cleanup at its end.
	/// </summary>
	public int sql(ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si)
	{
		int r = 0;
		bool read_b;
		bool next_b;
		string sql_u_s;
		string value_s;

		z_n.db_cancel         = - 1;
		z_n.db_error_s        = "";
		z_n.db_i_error_s      = "";

		if (("SQL" == command_si)) {
			data_ai.Clear();
		}

		// A new user on a live connection commits and closes it, so the new user gets a fresh
		// connection; a failed commit returns 5 without running sql_si.
		if (OFF != sw)
		{
			if (user_id_si != user_id_s)
			{
				if (0 != transaction(z_n.COMMIT))
					r = 5;
				close_v(z_n.COMMIT);
			}
		}
		user_id_s        = user_id_si;

		do
		{
			if (0 != r)
				break;
			// The database name is "i_" plus the lower-cased system name, e.g. "Abc" gives
			// "i_abc".
			if (OFF == sw)
			{
				user_id_si   = user_id_si.ToLower();
				try
				{
					Connection_n.ConnectionString = connection_s                   +
						"Database="     + "i_"   + z_n.system_s.ToLower()                 +
						";User ID="     + user_id_si.ToLower()                 + ";" +
						"Password="     + z_n.sql_char_s(passwd_si)   + ";" +
						"Timeout="      + z_n.timeout_connect          + ";";
				}
				catch (Npgsql.NpgsqlException e1)
				{
					npgsql_error_v(e1);
					r = 5;
					break;
				}
				catch (Exception e2)
				{
					z_n.err_s     = "Npgsql/ConnectString/" + e2.Message;
					z_n.db_error_s = db_s + "?";
					z_n.db_i_error_s = "ERROR";
					r = 5;
					break;
				}
				try
				{
					Connection_n.Open();
				}
				catch (Npgsql.NpgsqlException e1)
				{
					Connection_n.Close();
					npgsql_error_v(e1);
					r = 5;
					break;
				}
				catch (Exception e2)
				{
					Connection_n.Close();
					z_n.err_s     = "Npgsql/Open()" + e2.Message;
					z_n.db_error_s = db_s + "?";
					z_n.db_i_error_s = "ERROR";
					r = 5;
					break;
				}
				sw           = ON;
			}
			// FILE2 must be tested first, since every FILE2 command also starts with FILE.
			if (command_si.StartsWith("FILE2"))
			{
				sw_file      = ON;
				if (! write_n.open_b(file_si, add_si, encode_si))
				{
					r = 5;
					break;
				}
			}
			else if (command_si.StartsWith("FILE"))
			{
				sw_file      = ON;
				if (! write_n.open_b(z_n.path_s + z_n.DIR_S + file_si,  add_si, encode_si))
				{
					r = 5;
					break;
				}
			}
			else
				sw_file       = OFF;

			sql_u_s          = sql_si.ToUpper();
			// "BEGIN", one or more spaces, then TRAN (e.g. "begin   tran") starts a transaction
			// without sending anything to the server. From TRANSACTION it only returns 0, and
			// other BEGIN text is executed as SQL.
			if (sql_u_s.StartsWith("BEGIN "))
			{
				i            = 6;
				while (sql_si.Length > i)
				{
					if (' ' != sql_si[i])
						break;
					i++;
				}
				if (sql_u_s.Substring(i).StartsWith("TRAN"))
				{
					if (ON == sw)
					{
						Transaction_n = Connection_n.BeginTransaction();
						Command_n.Transaction = Transaction_n;
					}
					sw       = TRANSACTION;
					break;
				}
			}
			// The trailing space is required; a bare "COMMIT" is sent to the server as ordinary
			// SQL.
			if (sql_u_s.StartsWith("COMMIT "))
			{
				if (0 != transaction(z_n.COMMIT))
					r = 5;
				break;
			}
			if (sql_u_s.StartsWith("ROLLBACK "))
			{
				if (0 != transaction(z_n.ROLLBACK))
					r = 5;
				break;
			}
			z_n.sql_s     = sql_si;
			Command_n.CommandText   = sql_si;
			Command_n.Connection    = Connection_n;
			try
			{
				DataReader_n        = Command_n.ExecuteReader();
			}
			catch (Npgsql.NpgsqlException e1)
			{
				npgsql_error_v(e1);
				r = 5;
				break;
			}
			catch (Exception e2)
			{
				z_n.err_s     = "Npgsql/ExecuteReader()" + e2.Message;
				z_n.db_error_s = db_s + "?";
				z_n.db_i_error_s = "ERROR";
				r = 5;
				break;
			}
			// db_record_cnt is not reset between result sets, so it counts rows over all of them.
			z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
			z_n.db_error_s = "";
			next_b = true;
			while (0 == r)
			{
				// For each new result set, db_cancel becomes the index of a column named Z_CANCEL
				// in any case, or -1, and a negative RecordsAffected adds nothing.
				if (next_b)
				{
					z_n.db_column_cnt  = DataReader_n.FieldCount;
					z_n.db_cancel      = - 1;
					i                  = 0;
					while (z_n.db_column_cnt > i)
					{
						if ("Z_CANCEL" == DataReader_n.GetName(i).ToUpper())
						{
							z_n.db_cancel    = i;
							break;
						}
						i++;
					}
					z_n.db_affected_cnt += (0 <= DataReader_n.RecordsAffected ? DataReader_n.RecordsAffected : 0);
					next_b = false;
				}

				// A non-zero sql_limit caps the rows read in this call, e.g. 100 stops after the
				// 100th row; it is reset to 0 at the end of every call.
				if ((0 != z_n.sql_limit) && (z_n.sql_limit <= z_n.db_record_cnt))
				{
					DataReader_n.Close();
					break;
				}
				try
				{
					read_b    = DataReader_n.Read();
				}
				catch (Npgsql.NpgsqlException e1)
				{
					npgsql_error_v(e1);
					r = 5;
					break;
				}
				catch (Exception e2)
				{
					z_n.err_s     = "Npgsql/ExecuteRead()" + e2.Message;
					z_n.db_error_s = db_s + "?";
					z_n.db_i_error_s = "ERROR";
					r = 5;
					break;
				}
				if (! read_b)
				{
					try
					{
						next_b = DataReader_n.NextResult();
					}
					catch (Npgsql.NpgsqlException e1)
					{
						npgsql_error_v(e1);
						r = 5;
						break;
					}
					catch (Exception e2)
					{
						z_n.err_s     = "Npgsql/NextResult()" + e2.Message;
						z_n.db_error_s = db_s + "?";
						z_n.db_i_error_s = "ERROR";
						r = 5;
						break;
					}
					if (next_b)
						continue;
					DataReader_n.Close();
					break;
				}
				z_n.db_record_cnt++;
				column       = 0;
				out_s        = "";
				while (z_n.db_column_cnt > column)
				{
					// NULL becomes empty, and other values use ToString with trailing whitespace
					// removed. Byte arrays become three-digit decimals per byte, e.g. {1, 255}
					// gives "001255".
					if (DataReader_n.IsDBNull(column))
						value_s  = "";
					else if (-1 != Array.IndexOf(dbtype_sx, DataReader_n.GetDataTypeName(column)))
					{
						value_s  = z_n.datetime_s(DataReader_n.GetDateTime(column),  0);
						if ("date" == DataReader_n.GetDataTypeName(column))
							value_s   = value_s.Substring(0, 8);
					}
					else
					{
						value_s  = DataReader_n.GetValue(column).ToString().TrimEnd();
						if (value_s == "System.Byte[]")
						{
							value_s  = "";
							foreach (Byte b_i in (Byte[])DataReader_n.GetValue(column))
								value_s  += b_i.ToString("D3");
						}
					}
					column++;
					// csv_out_s may set sep_s through its ref parameter. A line is written only
					// after its last column, and a failed write's break leaves only the column
					// loop; r = 5 then ends the row loop.
					if (OFF == sw_file)
					{
						data_ai.Add(value_s);
					}
					else
					{
						out_s        += z_n.csv_out_s(ref sep_s, value_s, file_si);
						if (column != z_n.db_column_cnt)
							out_s    += sep_s;
						else if (! write_n.write_b(out_s))
						{
							r = 5;
							break;
						}
					}
				}
			}
			if (0 != r)
				DataReader_n.Close();
		} while (false);
		if (5 == r)
		{
			if (0 == z_n.sw_cgi)
				z_n.err3_s = sql_si;
			else
				z_n.err3_s = "";
		}
		write_n.close_v();
		z_n.sql_limit  = 0;
		return r;
	}
	/// <summary>
	/// err_s gets the message after "ERROR: " when that text is present, prefixed by the error
	/// position in parentheses, or (0) when there is none. Known texts set named codes. Otherwise
	/// the code is the run of '0' to 'Z' characters after a prefix offset and any leading zeros: "
	/// SQL0204N bad" starts at 4, skips "0" and yields db_s + "204N".
	/// </summary>
	private void npgsql_error_v(Npgsql.NpgsqlException e_ti) // ERROR PROCESSING
	{
		int start_i = 0;
		int end_i;

		z_n.err_s     = "(" + ((e_ti as Npgsql.PostgresException)?.Position ?? 0).ToString() + ")" + e_ti.Message;
		z_n.db_i_error_s = "ERROR";
		z_n.db_error_s   = db_s + "0";

		if (e_ti.Message.StartsWith("ORA-"))
			start_i      = 4;
		else if (e_ti.Message.StartsWith("[DB2/NT] SQL"))
			start_i      = 12;
		else if (e_ti.Message.StartsWith(" SQL"))
			start_i      = 4;
		else if (e_ti.Message.StartsWith("ERROR ["))
			start_i      = 7;
		if (-1 != (end_i = e_ti.Message.IndexOf("ERROR: ")))
			z_n.err_s     = "(" + ((e_ti as Npgsql.PostgresException)?.Position ?? 0).ToString() + ")" + e_ti.Message.Substring(end_i);
		if ((-1 != e_ti.Message.IndexOf(" already exists")) ||
		        (-1 != e_ti.Message.IndexOf("ERROR: 42710: ")) ||
		        (-1 != e_ti.Message.IndexOf("ERROR: 42P06: ")) ||
		        (-1 != e_ti.Message.IndexOf("ERROR: 42P07: ")))
		{
			z_n.db_error_s    = db_s + "_ALREADY";
			z_n.db_i_error_s  = "EXIST";
		}
		else if ((e_ti.Message.EndsWith(" does not exist")) ||
				 (-1 != e_ti.Message.IndexOf("\" does not exist")) ||
				 (-1 != e_ti.Message.IndexOf("ERROR: 42883: ")) ||
				 (-1 != e_ti.Message.IndexOf("ERROR: 42P01: ")))
		{
			z_n.db_error_s    = db_s + "_NOT_EXIST";
			z_n.db_i_error_s  = "NOT_EXIST";
		}
		else if (-1 != e_ti.Message.IndexOf("ERROR:  parser: "))
		{
			z_n.db_error_s    = db_s + "_PARSER";
		}
		else if ((-1 != e_ti.Message.IndexOf("ERROR:  Cannot insert a duplicate key ")) ||
				 (-1 != e_ti.Message.IndexOf("ERROR:  duplicate key ")) ||
				 (-1 != e_ti.Message.IndexOf("ERROR: duplicate key ")) ||
				 (-1 != e_ti.Message.IndexOf("23505: ")))
		{
			z_n.db_error_s    = db_s + "_DUPLICATE_KEY";
			z_n.db_i_error_s = "DUPLICATE_KEY";
		}
		else if (-1 != e_ti.Message.IndexOf("ERROR:  permission denied "))
		{
			z_n.db_error_s    = db_s + "_PERMISSION_DENIED";
		}
		else
		{
			while ((start_i < e_ti.Message.Length) && ('0' == e_ti.Message[start_i]))
				start_i++;
			end_i = start_i;
			while ((end_i < e_ti.Message.Length) && ('0' <= e_ti.Message[end_i]) && ('Z' >= e_ti.Message[end_i]))
				end_i++;
			// If the run reaches the end of the message, db_error_s stays db_s + "0".
			if (end_i < e_ti.Message.Length)
				z_n.db_error_s    = db_s + e_ti.Message.Substring(start_i, end_i - start_i).ToUpper();
		}
	}
	/// <summary>
	/// Acts only inside a transaction, returning 1 on failure and 0 otherwise; sw goes back to ON
	/// even when the commit or rollback fails.
	/// </summary>
	public   int transaction(int commit_ii) // COMMIT OR ROLLBACK
	{
		int r           = 0;
		if (TRANSACTION == sw)
		{
			try
			{
				if (z_n.COMMIT == commit_ii)
				{
					Transaction_n.Commit();
				}
				else
				{
					Transaction_n.Rollback();
				}
			}
			catch (Npgsql.NpgsqlException e1)
			{
				npgsql_error_v(e1);
				r            = 1;
			}
			catch (Exception e2)
			{
				z_n.err_s    = "Npgsql/Transaction/" + e2.Message;
				z_n.db_i_error_s = "ERROR";
				r            = 1;
			}
			sw             = ON;
		}
		return r;
	}
	/// <summary>
	/// Afterwards sw is OFF, so the next sql call reconnects.
	/// </summary>
	public   void close_v(int commit_ii) // CLOSE THE CONNECTION
	{
		transaction(commit_ii);
		if (OFF != sw)
		{
			transaction(z_n.COMMIT);
			Connection_n.Close();
		}
		sw               = OFF;
	}
}
