/*
 * Runs SQL text against an Oracle database through the Oracle data provider for one
 * caller-supplied z_l context. It keeps one connection open across calls and reports results and
 * errors through that context's fields. The constructor builds a TCP descriptor from
 * z_n.server_name_s and z_n.db_n.oracle_s. sql connects on first use or when the user ID changes,
 * handles BEGIN TRAN, COMMIT and ROLLBACK itself, and otherwise runs the text and copies every
 * result set into a string list or a CSV file. sw holds OFF, ON or TRANSACTION, and oracle_error_v
 * turns provider messages into a numeric code and a category label.
 */
using System;
using System.Collections;
using Oracle.DataAccess.Client;
using IBM.Data.DB2;

public class sql_o_l
{
	/// <summary>
	/// Connection state shared by all methods: OFF means closed, ON means open, and TRANSACTION
	/// means a transaction is in Transaction_n.
	/// </summary>
	private int sw =0;
	private int OFF =0;
	private int ON =1;
	private int TRANSACTION =2;

	private z_l z_n;

	private int i;
	private int column;
	private int sw_file;
	private string user_id_s ="";
	private string out_s;
	private string sep_s;
	private string    connection_s ="";
	private string db_s ="";
	
	private OracleConnection        Connection_n;
	private OracleTransaction       Transaction_n;
	private OracleCommand           Command_n;
	private OracleDataReader        DataReader_n;
	
	private write_l write_n;

	/// <summary>
	/// Type names read with GetDateTime and formatted by z_n.datetime_s; "DATE" values are then cut
	/// to 8 characters.
	/// </summary>
	private string[] dbtype_sx ={"TIMESTAMP", "DATE"};

	//////////////////////////////////////////////////////////////////////////
	//  Constructor:                                                        //
	//////////////////////////////////////////////////////////////////////////
	public sql_o_l(z_l z_ni)
	{
		z_n =z_ni;

		write_n =new write_l(z_n);

		Command_n =new OracleCommand();
		Connection_n =new OracleConnection();
		
		if (OFF != sw) close_v(z_n.COMMIT);
		db_s =z_n.db_s;
		// User ID, password and timeout are appended after this descriptor in sql when connecting.
		connection_s ="Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = "
		             +z_n.server_name_s     +")(PORT = 1521))) (CONNECT_DATA = (SERVER = DEDICATED) (SERVICE_NAME = "
		             +z_n.db_n.oracle_s    +")));";
		
		sw =OFF;
	}

	//////////////////////////////////////////////////////////////////////////
	//  sql:                                                                //
	//////////////////////////////////////////////////////////////////////////
	public int sql(ArrayList data_ai 
	              ,string    command_si, string  user_id_si, string passwd_si
	              ,string    sql_si    ,string  file_si, string     add_si
	              ,string    encode_si )
	{
		// Result is 0 on success and 5 on failure, with details left in z_n's error fields.
		int err_ii =0;
		string data_s;

		z_n.db_cancel =-1;
		
		z_n.db_error_s  ="";
		z_n.db_i_error_s="";
		// The list is cleared only for the exact command "SQL"; other non-file commands append to
		// its current contents.
		if ("SQL" == command_si) data_ai.Clear();

		// Switching user ID commits any open transaction and closes the connection so the next
		// step logs in again; a failed commit ends the call instead.
		if (OFF != sw && user_id_si != user_id_s)
		{
			if (0 !=transaction(z_n.COMMIT)) goto sql_end;
			close_v(z_n.COMMIT);
		}
		user_id_s =user_id_si;

		if (OFF == sw)
		{
			try
			{
				Connection_n.ConnectionString 
				 =connection_s       +
				 "User ID=" +user_id_si +";"+
				 "Password=" +z_n.sql_char_s(passwd_si) +";"+
				 "Connect Timeout=" +z_n.timeout_connect +";";
			}
			catch(OracleException o_ti)
			{
				oracle_error_v(o_ti);
				goto sql_end;
			}
			catch(Exception e_ti)
			{
				z_n.err_s        ="Oracle/ConnectionString/" +e_ti.Message;
				z_n.db_error_s   =db_s +"?";
				z_n.db_i_error_s ="ERROR";
				goto sql_end;
			}
			
			try
			{
				Connection_n.Open();
			}
			catch(OracleException o_ti)
			{
				oracle_error_v(o_ti);
				goto sql_end;
			}
			catch(Exception e_ti)
			{
				z_n.err_s        ="Oracle/Open()" +e_ti.Message;
				z_n.db_error_s   =db_s +"?";
				z_n.db_i_error_s ="ERROR";
				goto sql_end;
			}
			
			sw =ON;
		}

		//********************FILE OPEN********************************
		if (command_si.StartsWith("FILE2"))
		{
				// FILE2 is checked first since it also starts with "FILE". FILE2 uses file_si as
				// given, while FILE puts it under z_n.path_s and z_n.DIR_S.
				sw_file =ON;
				if (!write_n.open_b(file_si, add_si, encode_si)) goto sql_end;
		}
		else if (command_si.StartsWith("FILE"))
		{
				sw_file =ON;
				if (!write_n.open_b
				      (z_n.path_s +z_n.DIR_S +file_si, add_si, encode_si)) goto sql_end;
		}
		else sw_file =OFF;

		//****************************BEGIN/TRANSACTION************************
		data_s =sql_si.ToUpper();
		if (data_s.StartsWith("BEGIN "))
		{
			// Spaces after "BEGIN " are skipped before looking for "TRAN", so "BEGIN   TRAN"
			// matches.
			for (i=6; sql_si.Length>i; i++) if (' ' != sql_si[i]) break;
			if (data_s.Substring(i).StartsWith("TRAN"))
			{
				// A new transaction starts only from ON; inside an open one, BEGIN TRAN keeps the
				// current transaction and returns success.
				if (ON ==sw)
					Transaction_n =Connection_n.BeginTransaction();
				sw =TRANSACTION;
				goto sql_ok;
			}
		}
		// Matching needs the trailing space, so a bare "COMMIT" or "ROLLBACK" runs as ordinary
		// SQL. transaction commits only when its argument equals z_n.COMMIT.
		if (data_s.StartsWith("COMMIT "))
		{
			if (0 !=transaction(0)) goto sql_end;
		}
		else if (data_s.StartsWith("ROLLBACK "))
		{
			if (0 !=transaction(1)) goto sql_end;
		}
		else
		{
			//----------------------------Generic SQL-------------------------
			z_n.sql_s =sql_si;
			
			Command_n.CommandText =sql_si;
			Command_n.Connection  =Connection_n;
			try
			{
				DataReader_n =
				Command_n.ExecuteReader();
			}
			catch(OracleException o_ti)
			{
				oracle_error_v(o_ti);
				goto sql_end;
			}
			catch(Exception e_ti)
			{
				z_n.err_s        ="Oracle/ExecuteReader()" +e_ti.Message;
				z_n.db_error_s   =db_s +"?";
				z_n.db_i_error_s ="ERROR";
				goto sql_end;
			}

			// Totals span every result set of the call; the column count is that of the latest
			// set.
			z_n.db_affected_cnt =
			z_n.db_column_cnt  =z_n.db_record_cnt =0;
			z_n.db_error_s     ="";
			while (true)
			{
				z_n.db_column_cnt =DataReader_n.FieldCount;
				z_n.db_cancel     =-1;
				// Index of a column named exactly Z_CANCEL in this result set, or -1.
				for(i=0; z_n.db_column_cnt>i; i++)
					if ("Z_CANCEL" == DataReader_n.GetName(i))
					{
						z_n.db_cancel =i;
						break;
					}

				// Negative RecordsAffected, as for queries, counts as 0.
				z_n.db_affected_cnt +=0> DataReader_n.RecordsAffected?0:DataReader_n.RecordsAffected;

				while (true)
				{
					// A nonzero limit stops reading once that many rows have been read in this
					// call, returning success; it is reset to 0 at exit.
					if (0 != z_n.sql_limit 
					&&  z_n.sql_limit <=z_n.db_record_cnt)
					{
						DataReader_n.Close();
						goto sql_ok;
					}
					try
					{
						if (!DataReader_n.Read()) break;
					}
					catch(OracleException o_ti)
					{
						oracle_error_v(o_ti);
						goto sql_end;
					}
					catch(Exception e_ti)
					{
						z_n.err_s        ="Oracle/Read()" +e_ti.Message;
						z_n.db_error_s   =db_s +"?";
						z_n.db_i_error_s ="ERROR";
						goto sql_end;
					}

					z_n.db_record_cnt++;
					out_s ="";
					
					for(column =0
					   ; column <z_n.db_column_cnt;
					)
					{
					  // Each column conversion is guarded, so a provider error on one value ends
					  // the call with the error recorded instead of escaping.
					  try
					  {
						if (DataReader_n.IsDBNull(column)) data_s ="";
						else if (-1 != Array.IndexOf(dbtype_sx 
						                             ,DataReader_n.GetDataTypeName(column)))
						{
							data_s =z_n.datetime_s(
							DataReader_n.GetDateTime(column), 0);
							if ("DATE" == DataReader_n.GetDataTypeName(column))
								data_s =data_s.Substring(0, 8);
						}
						else
						{
							data_s =DataReader_n.GetValue(column).ToString().TrimEnd();
							// Binary values become three decimal digits per byte, so bytes 7 and
							// 20 give "007020".
							if (data_s == "System.Byte[]")
							{
								data_s ="";
								foreach(byte g in (byte[])DataReader_n.GetValue(column)) data_s +=g.ToString("D3");
							}
						}
					  }
					  catch(OracleException o_ti)
					  {
					  	oracle_error_v(o_ti);
					  	goto sql_end;
					  }
					  catch(Exception e_ti)
					  {
					  	z_n.err_s ="Oracle/e.t.c "+e_ti.Message;
					  	z_n.db_error_s =db_s +"?";
					  	z_n.db_i_error_s ="ERROR";
					  	goto sql_end;
					  }

					  column++;
						// List mode stores values flat, row after row; callers divide by
						// z_n.db_column_cnt to rebuild rows.
						if (OFF ==sw_file) data_ai.Add(data_s);
						else {
								// The separator set by csv_out_s goes between columns, and the
								// line is written once the last column is added.
								out_s +=z_n.csv_out_s(ref sep_s, data_s, file_si);
								if (column != z_n.db_column_cnt) out_s +=sep_s;
								else if (!write_n.write_b(out_s))
								{
										goto sql_end;
								}
						}
					}
				}

				try
				{
					// Moves on to the next result set, if the batch has one.
					if (DataReader_n.NextResult()) continue;
				}
				catch(OracleException o_ti)
				{
					oracle_error_v(o_ti);
					goto sql_end;
				}
				catch(Exception e_ti)
				{
					z_n.err_s        ="Oracle/NextResult()" +e_ti.Message;
					z_n.db_error_s   =db_s +"?";
					z_n.db_i_error_s ="ERROR";
					goto sql_end;
				}
				DataReader_n.Close();
				break;
			}
		}
		goto sql_ok;
		
		// Failure exit: result 5, and the SQL text goes to z_n.err3_s unless z_n.sw_cgi is
		// nonzero.
		sql_end:
		err_ii =5;
		if (0 ==z_n.sw_cgi) z_n.err3_s =sql_si;
		else                z_n.err3_s ="";
		// Both exits close the output file and clear the row limit.
		sql_ok:
		write_n.close_v();
		z_n.sql_limit =0;
		return err_ii;
	}
	//////////////////////////////////////////////////////////////////////////
	//  oracle_error_v:                                                     //
	//////////////////////////////////////////////////////////////////////////
	void oracle_error_v(OracleException o_ti)
	{
		// Messages not starting with "ORA-" keep the code db_s+"0". Otherwise the zeros after the
		// prefix are skipped and the digits that follow form the code: "ORA-00942: x" gives i=6
		// and j=9, so the code is db_s+"942". Uses the shared field i.
		z_n.err_s        =o_ti.Message;
		z_n.db_i_error_s ="ERROR";
		z_n.db_error_s   =db_s +"0";
		if (o_ti.Message.StartsWith("ORA-")) i =4; else return;
		while (o_ti.Message.Length >i)
		{
			if ('0' != o_ti.Message[i]) break;
			i++;
		}
		int j =i;
		while (o_ti.Message.Length >j)
		{
			if ('0' >o_ti.Message[j] || '9' <o_ti.Message[j]) break;
			j++;
		}

		z_n.db_error_s =db_s +o_ti.Message.Substring(i, j -i);
		
		// equal_b matches the code against listed ones to label it EXIST, NOT_EXIST or
		// DUPLICATE_KEY; any other code stays ERROR.
		if      (z_n.equal_b(z_n.db_error_s,"O955"))    z_n.db_i_error_s ="EXIST";
		else if (z_n.equal_b(z_n.db_error_s,"O942","O1418"))    z_n.db_i_error_s
		                                  ="NOT_EXIST";
		else if (z_n.equal_b(z_n.db_error_s,"O1"))    z_n.db_i_error_s
		                                  ="DUPLICATE_KEY";
	}
	//////////////////////////////////////////////////////////////////////////
	//  transaction:                                                        //
	//////////////////////////////////////////////////////////////////////////
	public int transaction(int commit_ii)
	{
		int err_ii =0;
		// Returns 1 when commit or rollback throws; sw returns to ON either way.
		if (TRANSACTION == sw)
		{
			try
			{
				if (z_n.COMMIT ==commit_ii) Transaction_n.Commit();
				else                        Transaction_n.Rollback();
			}
			catch(OracleException o_ti)
			{
				oracle_error_v(o_ti); err_ii =1;
			}
			catch(Exception e_ti)
			{
				z_n.err_s        ="Oracle/Transaction/" +e_ti.Message;
				z_n.db_i_error_s ="ERROR";
				err_ii =1;
			}
			
			sw =ON;
		}
		return err_ii;
	}
	//////////////////////////////////////////////////////////////////////////
	//  close_v:                                                            //
	//////////////////////////////////////////////////////////////////////////
	public void close_v(int commit_ii)
	{
		// Ends any open transaction with commit_ii and then closes the connection, whatever
		// transaction returned.
		transaction(commit_ii);
		if (OFF != sw)
		{
			transaction(0);
			Connection_n.Close();

		}

		sw =OFF;
	}
}
