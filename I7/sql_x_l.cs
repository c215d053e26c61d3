/*
 * Runs SQL text against PostgreSQL through ODBC, with the same flow as sql_p_l. sql connects on
 * first use, handles BEGIN TRAN, COMMIT and ROLLBACK text itself, and otherwise returns row values
 * as strings in a list or as delimited file lines. sw is OFF with no connection, ON when connected
 * and TRANSACTION inside a transaction. Results and error codes go back through fields of z_n;
 * Odbc_error_v builds the codes from OdbcException details.
 */
using System;
using System.Collections;
public class sql_x_l // CLASS TO ACCESS TO DBMS (ODBC)
{
	private	z_l	z_n;
	private   int	ON                        = 1;
	private   int	OFF                       = 0;
	private   int	i;
	private   int	sw;
	private   int	TRANSACTION               = 2;
	private	string	user_id_s                 = "";
	private	string	connection_s              = "";
	private	string	db_s                      = "";
	/// <summary>
	/// Both upper- and lower-case type names are listed; the later "date" test upper-cases the name
	/// so either spelling is cut to 8 characters.
	/// </summary>
	private	string[]	dbtype_sx                 = {"TIMESTAMP", "DATE", "timestamp without time zone", "timestamptz", "date"};
	private   int	column;
	//   ODBC    //
	private	System.Data.Odbc.OdbcConnection	Connection_n;
	private	System.Data.Odbc.OdbcTransaction	Transaction_n;
	private	System.Data.Odbc.OdbcCommand	Command_n;
	private	System.Data.Odbc.OdbcDataReader	DataReader_n;
	private	int	sw_file;
	private	write_l	write_n;
	private	string	out_s;
	private	string	sep_s;

	public sql_x_l(z_l z_ni)
	{
		z_n         = z_ni;
		write_n     = new write_l(z_n);
		Command_n       = new System.Data.Odbc.OdbcCommand();
		Command_n.CommandTimeout= 0;
		Connection_n    = new System.Data.Odbc.OdbcConnection();
		if (OFF != sw)
		{
			close_v(z_n.COMMIT);
		}
		db_s    = z_n.db_s;
		connection_s = "Server=" + z_n.server_name_s + ";";
		sw      = OFF;
	}

	/// <summary>
	/// Returns 0 on success or 5 on failure. command_si "SQL" clears data_ai; prefixes "FILE2" and
	/// "FILE" write to a file, with FILE2 tested first because it also starts with FILE.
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

		if (("SQL" == command_si))
			data_ai.Clear();
		// Changing user commits and closes the live connection, so the new user connects fresh.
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
			if (OFF == sw)
			{
				try
				{
					// The password is wrapped in braces with each "}" doubled so it stays one
					// value, e.g. "a}b" becomes "PWD={a}}b};".
					Connection_n.ConnectionString = "Driver={PostgreSQL Unicode};" + connection_s +
						"Database="     + "i_" + z_n.system_s.ToLower()                 +
						";UID="     + user_id_si.ToLower()                 + ";" +
						"PWD={"    + passwd_si.Replace("}", "}}") + "};" +
						"Connect Timeout="  + z_n.timeout_connect         + ";";
				}
				catch (System.Data.Odbc.OdbcException e1)
				{
					Odbc_error_v(e1);
					r = 5;
					break;
				}
				catch (Exception e2)
				{
					z_n.err_s     = "Odbc/ConnectionString/" + e2.Message;
					z_n.db_error_s = db_s + "?";
					z_n.db_i_error_s = "ERROR";
					r = 5;
					break;
				}
				try
				{
					Connection_n.Open();
				}
				catch (System.Data.Odbc.OdbcException e1)
				{
					Connection_n.Close();
					Odbc_error_v(e1);
					r = 5;
					break;
				}
				catch (Exception e2)
				{
					Connection_n.Close();
					z_n.err_s     = "Odbc/Open()" + e2.Message;
					z_n.db_error_s = db_s + "?";
					z_n.db_i_error_s = "ERROR";
					r = 5;
					break;
				}
				sw           = ON;
			}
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
			// BEGIN plus spaces plus TRAN opens a transaction only from ON and sends nothing to
			// the server; COMMIT and ROLLBACK need a trailing space, otherwise they are executed
			// as SQL.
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
			if (sql_u_s.StartsWith("COMMIT "))
			{
				if (transaction(z_n.COMMIT) != 0)
					r = 5;
				break;
			}
			if (sql_u_s.StartsWith("ROLLBACK "))
			{
				if (transaction(z_n.ROLLBACK) != 0)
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
			catch (System.Data.Odbc.OdbcException e1)
			{
				Odbc_error_v(e1);
				r = 5;
				break;
			}
			catch (Exception e2)
			{
				z_n.err_s     = "Odbc/ExecuteReader()" + e2.Message;
				z_n.db_error_s = db_s + "?";
				z_n.db_i_error_s = "ERROR";
				r = 5;
				break;
			}
			z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
			z_n.db_error_s = "";
			next_b = true;
			while (0 == r)
			{
				// Per result set, db_cancel becomes the index of a Z_CANCEL column or -1;
				// db_record_cnt keeps counting across sets.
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
					z_n.db_affected_cnt+= (0 <= DataReader_n.RecordsAffected ? DataReader_n.RecordsAffected : 0);
					next_b = false;
				}

				// sql_limit applies to this call only and is reset to 0 before returning.
				if ((0 != z_n.sql_limit) && (z_n.sql_limit <= z_n.db_record_cnt))
				{
					DataReader_n.Close();
					break;
				}
				try
				{
					read_b    = DataReader_n.Read();
				}
				catch (System.Data.Odbc.OdbcException e1)
				{
					Odbc_error_v(e1);
					r = 5;
					break;
				}
				catch (Exception e2)
				{
					z_n.err_s     = "Odbc/Read()" + e2.Message;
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
					catch (System.Data.Odbc.OdbcException e1)
					{
						Odbc_error_v(e1);
						r = 5;
						break;
					}
					catch (Exception e2)
					{
						z_n.err_s     = "Odbc/NextResult()" + e2.Message;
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
					// NULL becomes empty and byte arrays become three-digit decimals per byte,
					// e.g. {1, 255} gives "001255".
					if (DataReader_n.IsDBNull(column))
						value_s  = "";
					else if (-1 != Array.IndexOf(dbtype_sx, DataReader_n.GetDataTypeName(column)))
					{
						value_s  = z_n.datetime_s(DataReader_n.GetDateTime(column),  0);
						if ("DATE" == DataReader_n.GetDataTypeName(column).ToUpper())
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
					if (OFF == sw_file)
						data_ai.Add(value_s);
					else
					{
						// The line is written only after the last column; a failed write sets r =
						// 5, which ends the row loop.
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
			// The reader is closed whenever it is still open, whether the loop ended normally or
			// after an error.
			if (! DataReader_n.IsClosed)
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
	/// db_error_s becomes db_s plus the first error's native code. Only when that code is 0 and the
	/// message starts with "ORA-" is the code instead taken from the text: leading zeros after the
	/// prefix are skipped and it runs up to the next ':', e.g. "ORA-0012: x" gives db_s + "12".
	/// </summary>
	private void Odbc_error_v(System.Data.Odbc.OdbcException e_ti) // ERROR PROCESSING
	{
		int start_i = 4;
		int end_i;

		z_n.err_s     = e_ti.Message;
		z_n.db_i_error_s = "ERROR";
		if (0 < e_ti.Errors.Count)
			z_n.db_error_s = db_s + e_ti.Errors[0].NativeError;
		// With no errors listed, db_error_s keeps its earlier value and parsing usually stops
		// here.
		if (db_s + "0" != z_n.db_error_s)
			return;
		if (! e_ti.Message.StartsWith("ORA-"))
			return;
		while (start_i < e_ti.Message.Length)
		{
			if ('0' != e_ti.Message[start_i])
				break;
			start_i++;
		}
		if (-1 == (end_i = e_ti.Message.IndexOf(':', start_i)))
			return;
		z_n.db_error_s = db_s + e_ti.Message.Substring(start_i, end_i - start_i);
	}
	/// <summary>
	/// Acts only inside a transaction, returning 1 on failure; sw returns to ON either way.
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
			catch (System.Data.Odbc.OdbcException e1)
			{
				Odbc_error_v(e1);
				r            = 1;
			}
			catch (Exception e2)
			{
				z_n.err_s    = "Odbc/Transaction/" + e2.Message;
				z_n.db_i_error_s = "ERROR";
				r            = 1;
			}
			sw             = ON;
		}
		return r;
	}
	/// <summary>
	/// Ends any transaction with commit_ii, then closes an open connection and sets sw to OFF so
	/// the next call reconnects.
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
