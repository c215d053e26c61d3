/*
 * Runs SQL text against Oracle and returns each result value as a string, either appended to a
 * list or written as delimited lines to a file. One connection is kept open across calls to sql
 * and reopened when a different user id arrives, with sw tracking closed, open or in-transaction.
 * Results, counts and errors go to fields of the shared ic_z object, and failures return 5.
 */
using System;
using System.Collections;
using System.Data;
using Oracle.DataAccess.Client;

//define
delegate void close(int i_commit); //off
delegate void transaction(int i_commit); //set

public class ic_sql_o
{
	private ic_z z;
	private int i;
	/// <summary>
	/// Connection state: OFF (0) closed, ON (1) open, TRANSACTION (2) open with
	/// oracle_transaction_o active.
	/// </summary>
	private int sw;
	private int column;
	private int sw_file;
	private int OFF;
	private int ON;
	private int TRANSACTION;
	private string user_id_s;
	private string out_s;
	private string sep_s;
	private string connection_s;
	private string db_s;
	private OracleConnection oracle_connection_o;
	private OracleTransaction oracle_transaction_o;
	private OracleCommand oracle_command_o;
	private OracleDataReader oracle_data_reader_o;
	private ic_write write_o;
	/// <summary>
	/// Type names read with GetDateTime and formatted by z.datetime instead of GetValue.
	/// </summary>
	private string[] dbtype_sx = {
		"TIMESTAMP",
		"DATE"
	};

	public ic_sql_o(ic_z i_z)
	{
		sw = 0;
		OFF = 0;
		ON = 1;
		TRANSACTION = 2;
		user_id_s = "";
		connection_s = "";
		db_s = "";
		z = i_z;
		write_o = new ic_write(z);

		oracle_command_o = new OracleCommand();
		oracle_connection_o = new OracleConnection();

		if (OFF != sw) close(z.COMMIT);
		db_s = z.db_s;

		// User ID and Password are appended per call in sql, so this part ends with a semicolon.
		connection_s =
      "Data Source=(DESCRIPTION = "
		  + "(ADDRESS_LIST = "
			+ "(ADDRESS = (PROTOCOL = TCP)(HOST = "
			+ z.server_name_s
			+ ")(PORT = 1521)))"
			+ " (CONNECT_DATA ="
		  + " (SERVER = DEDICATED)"
		  + " (SERVICE_NAME = "
			+ z.db_o.oracle_s
			+ ")));";

		sw = OFF;

		return;
	}

	public int sql(ArrayList o_data_a,
	  string i_command_s,
	  string i_user_id_s,
	  string i_passwd_s,
	  string i_sql_s,
	  string i_file_s,
	  string i_add_s,
	  string i_encode_s)
	{
		bool b;
		int return_i;
		string s, s_sql;
		byte[] byte_sx;

		return_i = 0;
		z.db_cancel = -1;
		z.db_error_s = "";

		if ("SQL" == i_command_s) o_data_a.Clear();

		// A new user id closes the current connection so it is reopened with the new credentials.
		if (OFF != sw)
			if (i_user_id_s != user_id_s) close(z.COMMIT);
		user_id_s = i_user_id_s;

		if (OFF == sw)
		{
			try
			{

			  oracle_connection_o.ConnectionString =
					connection_s
					+ "User ID=" + i_user_id_s + ";"
					+ "Password=" + i_passwd_s + ";";
			}catch(OracleException o)
			{
			  oracle_error(o);
			  goto end;
			}catch(System.Exception o)
			{
				z.err_s = "Oracle/ConnectionString/" + o.Message;
				z.db_error_s = db_s + "?";
				goto end;
			}

			try
			{
				oracle_connection_o.Open();
			}catch(OracleException o)
			{						
			  oracle_error(o);
			  goto end;
			}catch(System.Exception o)
			{
				z.err_s = "Oracle/Open()" + o.Message;
				z.db_error_s = db_s + "?";
				goto end;
			}

			sw = ON;
		}
		// FILE2 is tested first because it also starts with FILE; FILE2 uses i_file_s as given,
		// FILE puts it under z.path_s.
		if (i_command_s.StartsWith("FILE2"))
		{
			sw_file = ON;
			if (!write_o.open(i_file_s, i_add_s, i_encode_s)) goto end;
		}else
			if(i_command_s.StartsWith("FILE"))
			{
				sw_file = ON;
				if (!write_o.open(z.path_s + z.DIR_S + i_file_s, i_add_s, i_encode_s)) goto end;
			}else sw_file = OFF;

		s_sql = i_sql_s.ToUpper();

		// BEGIN, a space, any further spaces, then TRAN starts a transaction here, e.g. "begin
		// tran"; other BEGIN text runs as SQL.
		if (s_sql.StartsWith("BEGIN "))
		{
			i = 6;
			while(i_sql_s.Length > i)
			{
				if (' ' != i_sql_s[i]) break;
				i++;
			}
			if (s_sql.Substring(i).StartsWith("TRAN"))
			{
				oracle_transaction_o = oracle_connection_o.BeginTransaction();
				sw = TRANSACTION;
				goto end_while;
			}
		}

		// COMMIT and ROLLBACK need a trailing space to be caught here.
		if (s_sql.StartsWith("COMMIT "))
		{
			if (0 != transaction(0)) goto end;
			goto end_while;
		}

		if (s_sql.StartsWith("ROLLBACK "))
		{
			if (0 != transaction(1)) goto end;
			goto end_while;
		}
		z.sql_s = i_sql_s;
		oracle_command_o.CommandText = i_sql_s;
		oracle_command_o.Connection = oracle_connection_o;

		try
		{
			oracle_data_reader_o = oracle_command_o.ExecuteReader();

		}catch(OracleException o)
		{
			oracle_error(o);
			goto end;
		}catch(System.Exception o)
		{
			z.err_s = "Oracle/ExecuteReader()" + o.Message;
			z.db_error_s = db_s + "?";
			goto end;
		}

		z.db_affected_cnt = z.db_column_cnt = z.db_record_cnt = 0;
		z.db_error_s = "";

while1:
		while (true)
		{ 
		  z.db_column_cnt = oracle_data_reader_o.FieldCount;
			z.db_cancel = -1;
			// z.db_cancel holds the index of a column named exactly Z_CANCEL in the current result
			// set, or -1.
			for (i = 0; z.db_column_cnt > i; i++)
				if ("Z_CANCEL" == oracle_data_reader_o.GetName(i))
				{
					z.db_cancel = i;
					break;
				}

			z.db_affected_cnt += 
				0 > oracle_data_reader_o.RecordsAffected ? 0 : oracle_data_reader_o.RecordsAffected;

while2:
			while(true)
			{		
				// A nonzero z.sql_limit caps rows across all result sets; reaching it counts as
				// success.
				if (0 != z.sql_limit)
					if (z.sql_limit <= z.db_record_cnt)
					{
				    oracle_data_reader_o.Close();
						goto end_while;
					}

				try
				{
					b = oracle_data_reader_o.Read();
				}catch(OracleException o)
				{
	      			oracle_error(o);
					break;
				}catch(System.Exception o)
				{
					z.err_s = "Oracle/Read()" + o.Message;
					z.db_error_s = db_s + "?";
					break;
				}

				if (!b)
				{
					try
					{
						// Another result set restarts the outer loop to reread column count and
						// Z_CANCEL.
						if (oracle_data_reader_o.NextResult()) goto while1;
					}catch(OracleException o)
					{
						oracle_error(o);
						break;
					}catch(System.Exception o)
					{
						z.err_s = "Oracle/NextResult()" + o.Message;
						z.db_error_s = db_s + "?";
						break;

					}
				    oracle_data_reader_o.Close();
					goto end_while;
				}

				z.db_record_cnt++;
				column = 0;
				out_s = "";
				while(true)
				{
					if (column >= z.db_column_cnt) goto while2;
					try
					{
					            if (oracle_data_reader_o.IsDBNull(column)) s = "";
						else if (-1 != Array.IndexOf(dbtype_sx, oracle_data_reader_o.GetDataTypeName(column)))
						     {
						     	s = z.datetime(oracle_data_reader_o.GetDateTime(column), 0);
						     	if ("DATE" == oracle_data_reader_o.GetDataTypeName(column)) s = s.Substring(0, 8);
						     }
						else {
						     	s = oracle_data_reader_o.GetValue(column).ToString().TrimEnd();
						     	// Byte arrays print as their type name, so each byte is written as
						     	// three digits instead, e.g. {1, 255} gives "001255".
						     	if ("System.Byte[]" == s)
						     	{
						     		s = "";
					 		     	byte_sx = (byte[])oracle_data_reader_o.GetValue(column);
						     		foreach(byte d in byte_sx) s += d.ToString("D3");
						     	}
						     }
					}catch(OracleException o)
					{
	      			oracle_error(o);
						break;
					}catch(System.Exception o)
					{
						z.err_s = "Oracle/e.t.c" + o.Message;
						z.db_error_s = db_s + "?";
						break;
					}

					column++;

					// List output is flat, row after row; the caller splits it by z.db_column_cnt.
					if (OFF == sw_file)
					{
						o_data_a.Add(s);
					}else
					{
						out_s += z.csv_out(ref sep_s, s, i_file_s);
						if (column == z.db_column_cnt) { if (!write_o.write(out_s)) break; }
						else out_s += sep_s;
					}
				}
				break;
			}
			break;
		}

// Error paths land here and return 5, keeping the SQL in z.err3_s unless z.sw_cgi is nonzero.
end:
	  return_i = 5;
		if (0 == z.sw_cgi) z.err3_s = i_sql_s; else z.err3_s = "";

// Success paths jump here; z.sql_limit is reset so a limit applies to one call only.
end_while:
		write_o.close();
		z.sql_limit = 0;
		return return_i;
	}

	/// <summary>
	/// Sets z.db_error_s to db_s plus the ORA number without leading zeros, e.g. "ORA-00942: ..."
	/// gives db_s + "942"; other messages give db_s + "0".
	/// </summary>
	private void oracle_error(OracleException i_e)
	{
		int i;
		z.err_s = i_e.Message;
		z.db_error_s = db_s + "0";
        if (!i_e.Message.StartsWith("ORA-")) return;
		for (i = 4; i_e.Message.Length > i; i++)
			if ('0' != i_e.Message[i]) break;
		for (int j = i; i_e.Message.Length > j; j++)
			if ('0' > i_e.Message[j] || '9' < i_e.Message[j])
			{
				z.db_error_s = db_s + i_e.Message.Substring(i, j - i);
				return;
			}
	}

	/// <summary>
	/// Commits when i_commit equals z.COMMIT, else rolls back; returns 1 on failure and 0
	/// otherwise, including when no transaction is open. sw drops to ON even after a failure.
	/// </summary>
	public int transaction(int i_commit)
	{
		int return_i = 0;

		if (TRANSACTION == sw)
		{
			try
			{
			  if (z.COMMIT == i_commit) oracle_transaction_o.Commit();
			  else oracle_transaction_o.Rollback();
			}catch(OracleException o)
			{
		  	oracle_error(o);
		  	return_i = 1;
			}catch(System.Exception e)
			{
				z.err_s = "Oracle/Transaction/" + e.Message;
				return_i = 1;
			}
			sw = ON;
		}

		return return_i;
	}

	/// <summary>
	/// Ends any transaction using i_commit, closes the connection and sets sw OFF so the next sql
	/// call reconnects.
	/// </summary>
	public void close(int i_commit)
	{
		transaction(i_commit);

		if (OFF != sw)
		{
			transaction(0);
			oracle_connection_o.Close();
		}

		sw = OFF;

		return;
	}
	
}
