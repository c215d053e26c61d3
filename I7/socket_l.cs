using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class receive_l {
	public int rc = 0;
	public int ip46 = 0;
	private z_l z_n = null;
	private int receive_port = 0;
	public Socket Socket_n = null;

	public receive_l(int receive_port_ii, z_l z_ni, int ip46_ii) {
		receive_port = receive_port_ii;
		z_n = z_ni;
		ip46 = ip46_ii;
	}

	public void go_v() {
		string s1 = String.Empty;
		byte[] bt = new byte[1026];
		int length;
		IPEndPoint iep = null;
		try {
			iep = new IPEndPoint((ip46 == 4 ? IPAddress.Any:IPAddress.IPv6Any), receive_port);
			Socket_n = new Socket(iep.Address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
			Socket_n.Bind(iep);
			while (true) {
				length = Socket_n.Receive(bt, 1024, SocketFlags.None);
				if (0 < length) {
					s1 = Encoding.UTF8.GetString(bt, 0, length);
				} else {
					s1 = String.Empty;
				}
				if (s1.Length < 15 + 47) {
					continue;
				}
				if (s1.Substring(0, 15) != password_l.pwd15_setup_s(z_n, s1.Substring(15))) {
					continue;
				}
				s1 = s1.Substring(15);
				if (z_n.test_s != s1.Substring(2, 4)) {
					continue;
				}
				z_n.receive_lang_s           = s1.Substring( 0, 2);
				z_n.receive_system_s         = s1.Substring( 6, 8);
				z_n.receive_job_s            = s1.Substring(14,10);
				z_n.receive_person_s         = s1.Substring(24, 8).Trim();
				z_n.receive_computer_name_s  = s1.Substring(32,15).Trim();
				z_n.receive_s                = s1.Substring(47);
				z_n.receive_sw_s             = "1";
				z_n.sc_n.timer_udp_v();
				break;
			}
		} catch (ThreadAbortException) {
			// ignore
		} catch (Exception e_si) {
			z_n.err_s = e_si.Message;
			rc = 1;
		}
		close_v();
	}

	public void close_v() {
		if (z_n.sw_beep == 2) {
			z_n.sw_beep = 0;
		}
		if (Socket_n != null) {
			try {
				Socket_n.Shutdown(SocketShutdown.Both);
				Socket_n.Close();
			} catch (Exception) {
				// ignore
			}
			Socket_n = null;
		}
	}
}

public class socket_l {
	private Thread    Thread_receive4_n = null;
	private Thread    Thread_receive6_n = null;
	private receive_l receive4_n = null;
	private receive_l receive6_n = null;
	private int receive_port = 0;

	public socket_l() {
	}

	public int receive_cancel() {
		if (Thread_receive4_n != null) {
			receive4_n.close_v();
			Thread_receive4_n.Abort();
		}
		if (Thread_receive6_n != null) {
			receive6_n.close_v();
			Thread_receive6_n.Abort();
		}
		receive_port = 0;
		Thread_receive4_n = null;
		Thread_receive6_n = null;
		return 0;
	}

	public int receive(string no2_si, z_l z_ni) {
		receive_cancel();
		try {
			receive_port = Convert.ToInt32("654" + no2_si);
		} catch (Exception) {
			z_ni.err_s = "receive no ?(" + no2_si + ")";
			return 1;
		}
		receive4_n =  new receive_l(receive_port, z_ni, 4);
		Thread_receive4_n = new Thread(receive4_n.go_v);
		Thread_receive4_n.Start();
		receive6_n =  new receive_l(receive_port, z_ni, 6);
		Thread_receive6_n = new Thread(receive6_n.go_v);
		Thread_receive6_n.Start();
		int rc = 99;
		if (receive4_n.rc != 0) {
			Thread_receive4_n.Abort();
			rc = receive4_n.rc;
		} else {
			rc = 0;
		}
		if (receive6_n.rc != 0) {
			Thread_receive6_n.Abort();
			if (rc != 0) {
				rc = receive6_n.rc;
			}
		} else {
			rc = 0;
		}
		return rc;
	}

	public int send(string no2_si, string name_si, string message_si, z_l z_ni) {
		int i_loop = 0;
		z_l  z_l = z_ni;
		Socket sender = null;
		string name;
		byte[] send_buffer = new byte[1026];
		byte b = (byte)'0';
		send_buffer[0] = b;
		string sendt = String.Empty;
		int    length;
		int rc        = 0;
		int port      = 0;

		IPHostEntry ipe;
		IPEndPoint remoteEP;
		string[] names = name_si.Split(';');
		z_l.err_s = String.Empty;
		do {
			name = names[i_loop].Trim();
			try {
				port = Convert.ToInt32("654" + no2_si);
				ipe = Dns.GetHostEntry(string.Empty == name ? Dns.GetHostName() : name);
				for (int li = ipe.AddressList.Length - 1; 0 <= li; li--) {
					remoteEP = new IPEndPoint(ipe.AddressList[li], port);
					Socket Socket_li =
					new Socket(remoteEP.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
					Socket_li.Connect(remoteEP);
					if (Socket_li.Connected) {
						sender = Socket_li;
						break;
					}
				}
			} catch (Exception e_si) {
				z_l.err_s += "(" + name + ")" + e_si.Message;
				rc = 1;
				if (sender != null) {
					sender.Close();
					sender = null;
				}
				continue;
			}
			if (sender == null || ! sender.Connected) {
				z_l.err_s += "(" + name + ")send{} Connect()";
				rc = 1;
			} else {
				sendt = z_l.fix_form_length_s(z_l.lang_s                  ,  2) +
				        z_l.fix_form_length_s(z_l.test_s                  ,  4) +
				        z_l.fix_form_length_s(z_l.system_s                ,  8) +
				        z_l.fix_form_length_s(z_l.job_s                   , 10) +
				        z_l.fix_form_length_s(z_l.person_s                ,  8) +
				        z_l.fix_form_length_s(Environment.MachineName.ToUpper(), 15) +
				        z_l.set_form_length_s(message_si                  ,128);
				sendt = password_l.pwd15_setup_s(z_l, sendt) + sendt;
				length = Encoding.UTF8.GetByteCount(sendt);
				Array.Copy(Encoding.UTF8.GetBytes(sendt), send_buffer, length);
				try {
					sender.Send(send_buffer, length, SocketFlags.None);
				} catch (Exception e_si) {
					z_l.err_s += "(" + name + ")" + e_si.Message;
					rc = 1;
				}
			}
			if (sender != null) {
				sender.Shutdown(SocketShutdown.Both);
			}
			if (sender != null) {
				sender.Close();
				sender = null;
			}
		} while (++ i_loop < names.Length);
		return rc;
	}

	public int read(Socket Socket_ni, string file_si, z_l z_ni) {
		FileStream     FileStream_n     = null;
		BinaryReader   BinaryReader_n   = null;
		Byte[] buffer   = new byte[1026];
		byte[] send_buffer = new byte[1026];
		byte b = (byte)'0';
		send_buffer[0] = b;
		int length;
		int rc = 0;
		int readlength = 1;

		try {
			FileStream_n   = File.Open(file_si, FileMode.Open, FileAccess.Read, FileShare.Read);
			BinaryReader_n = new BinaryReader(FileStream_n);
		} catch (Exception e_si) {
			z_ni.err_s = e_si.Message;
			rc = -1;
		}
		while (rc == 0) {
			try {
				readlength = BinaryReader_n.Read(send_buffer, 1, 1024) + 1;
			} catch (Exception e_si) {
				z_ni.err_s = e_si.Message;
				rc = -1;
				break;
			}
			try {
				Socket_ni.Send(send_buffer, readlength, SocketFlags.None);
				length = Socket_ni.Receive(buffer, 1026, SocketFlags.None);
			} catch (Exception e_si) {
				z_ni.err_s = e_si.Message;
				rc = 1;
				break;
			}
			if (b != buffer[0]) {
				if (1 < length) {
					z_ni.err_s = Encoding.UTF8.GetString(buffer, 1, length-1);
				} else {
					z_ni.err_s = string.Empty;
				}
				rc = 1;
				break;
			}
			if (readlength == 1) {
				break;
			}
		}
		if (BinaryReader_n != null) {
			BinaryReader_n.Close();
		}
		if (FileStream_n != null) {
			FileStream_n.Close();
		}
		return rc;
	}

	public int write(Socket Socket_ni, string file_si, z_l z_ni) {
		FileStream     FileStream_n     = null;
		BinaryWriter   BinaryWriter_n   = null;
		Byte[] buffer   = new byte[1026];
		byte[] send_buffer = new byte[1026];
		byte b = (byte)'0';
		send_buffer[0] = b;
		int length;
		int rc = 0;
		int readlength = 1;
		bool sw = false;

		while (true) {
			try {
				length = Socket_ni.Receive(buffer, 1026, SocketFlags.None);
				while (1 < length && length < 1025 && 0 < Socket_ni.Available) {
					int more_i = Socket_ni.Receive(buffer, length, 1025 - length, SocketFlags.None);
					if (0 >= more_i) {
						break;
					}
					length += more_i;
				}
			} catch (Exception e_si) {
				z_ni.err_s = e_si.Message;
				rc = 1;
				break;
			}
			if (0 == length || buffer[0] != b) {
				if (1 < length) {
					z_ni.err_s = Encoding.UTF8.GetString(buffer, 1, length-1);
				} else {
					z_ni.err_s = string.Empty;
				}
				rc = 1;
				break;
			}
			if (FileStream_n == null) {
				try {
					FileStream_n   = new FileStream (file_si, FileMode.Create, FileAccess.Write, FileShare.Read);
					BinaryWriter_n = new BinaryWriter(FileStream_n);
				} catch (Exception e_si) {
					z_ni.err_s = e_si.Message;
					rc = -1;
					break;
				}
				sw = true;
			}
			if (length <= 1) {
				break;
			}
			try {
				BinaryWriter_n.Write(buffer, 1, length-1);
			} catch (Exception e_si) {
				z_ni.err_s = e_si.Message;
				rc = -1;
				break;
			}
			try {
				Socket_ni.Send(send_buffer, readlength, SocketFlags.None);
			} catch (Exception e_si) {
				z_ni.err_s = e_si.Message;
				rc = 1;
				break;
			}
		}
		if (BinaryWriter_n != null) {
			BinaryWriter_n.Close();
		}
		if (FileStream_n != null) {
			FileStream_n.Close();
		}
		if (rc != 0) {
			if (sw) {
				File.Delete(file_si);
			}
		}
		return rc;
	}

	public int client(string cmd_si, string path_si, string file_si, z_l z_ni) {
		Socket sender = null;
		byte[] buffer = new byte[1026];
		byte[] send_buffer = new byte[1026];
		byte b = (byte)'0';
		send_buffer[0] = b;
		string s = string.Empty;
		string sendt = string.Empty;
		int    length;
		int rc = 0;
		int li = -1;
		IPHostEntry ipe = null;
		try {
			ipe = Dns.GetHostEntry(z_ni.server_name_s);
			li = ipe.AddressList.Length - 1;
			for ( ; 0 <= li; li--) {
				IPEndPoint remoteEP = new IPEndPoint(ipe.AddressList[li], z_ni.SERVICE_PORT_NO);
				Socket Socket_li = new Socket(remoteEP.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				try {
					Socket_li.Connect(remoteEP);
				} catch (Exception) {
					continue;
				}
				if (Socket_li.Connected) {
					sender = Socket_li;
					break;
				}
			}
			if (0 > li) {
				z_ni.err_s = "Connect(" + z_ni.server_name_s + ")";
				rc = 1;
			}
		} catch (Exception e_si) {
			z_ni.err_s = e_si.Message;
			rc = 1;
		}

		if (rc == 0 && (sender == null || ! sender.Connected)) {
			z_ni.err_s = "Connected(" + ipe.AddressList[li] + ")";
			rc = 1;
		} else if (rc == 0) {
			sendt = '0' + cmd_si + ' ' + path_si + z_ni.bat_param_s() + file_si;
			sendt = '0' + password_l.pwd15_server_name_s(z_ni, sendt + z_ni.sql_n.sql_time_s().Substring(8,6)) + sendt;
			length = Encoding.UTF8.GetByteCount(sendt);
			Array.Copy(Encoding.UTF8.GetBytes(sendt), send_buffer, length);
			try {
				sender.Send(send_buffer, length, SocketFlags.None);
			} catch (Exception e_si) {
				z_ni.err_s = e_si.Message;
				rc = 1;
			}
			if (rc == 0 && z_ni.equal_b(cmd_si, "SERVER_PUT", "SERVER_BAT")) {
				try {
					length = sender.Receive(buffer, 1026, SocketFlags.None);
				} catch (Exception e_si) {
					z_ni.err_s = e_si.Message;
					rc = 1;
					length = -1;
				}
				if (0 <= length && b != buffer[0]) {
					if (1 < length) {
						z_ni.err_s = Encoding.UTF8.GetString(buffer, 1, length-1);
					} else {
						z_ni.err_s = string.Empty;
					}
					rc = 1;
				}
			}
			if (rc == 0 && "SERVER_BAT" != cmd_si) {
				s = z_ni.path_s + z_ni.DIR_S + file_si;
				if ("SERVER_PUT" != cmd_si) {
					rc = write(sender, s, z_ni);
				} else {
					rc = read(sender, s, z_ni);
				}
				if (rc == -1) {
					sendt = '9' + z_ni.err_s;
					length = Encoding.UTF8.GetByteCount(sendt);
					Array.Copy(Encoding.UTF8.GetBytes(sendt), send_buffer, length);
					try {
						sender.Send(send_buffer, length, SocketFlags.None);
					} catch (Exception e_si) {
						z_ni.err_s = e_si.Message;
						rc = 1;
					}
				} else if ("SERVER_PUT" == cmd_si) {
					try {
						length = sender.Receive(buffer, 1026, SocketFlags.None);
					} catch (Exception e_si) {
						z_ni.err_s = e_si.Message;
						rc = 1;
						length = -1;
					}
					if (0 <= length && b != buffer[0]) {
						if (1 < length) {
							z_ni.err_s = Encoding.UTF8.GetString(buffer, 1, length-1);
						} else {
							z_ni.err_s = string.Empty;
						}
						rc = 1;
					}
				}
			}
		}
		try {
			sender.Shutdown(SocketShutdown.Both);
		} catch (Exception) {
			// ignore
		}
		if (sender != null) {
			sender.Close();
			sender = null;
		}
		return rc;
	}
}
