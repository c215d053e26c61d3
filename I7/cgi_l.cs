/*
 * Turns a CGI request into settings on the shared z_l object. begin_b writes the HTTP header and
 * stylesheet once and checks and splits the path it gets. It then reads form data from
 * QUERY_STRING or standard input. Each pair is split by z_l.name_value_b, percent-decoded by
 * decode_b and stored through common_set_data_n. Any failure goes through z_l.cgi_abort_v and
 * makes begin_b return false.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;

public class cgi_l {
	private z_l z_n;

	public bool begin_b(string s_si,string[] arg_sxi) {
		int a;

		// sw_cgi on z_l limits the header to once per process. Standard output is rewrapped with
		// AutoFlush, and the empty line after Content-Type ends the header block before any HTML.
		if (0 == z_n.sw_cgi) {
			z_n.sw_cgi = 1;
			StreamWriter w = new StreamWriter(Console.OpenStandardOutput());
			w.AutoFlush = true;
			Console.SetOut(w);

			Console.WriteLine("Content-Type: text/html;");
			Console.WriteLine("");

			Console.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"");
			Console.WriteLine("\"http://www.w3.org/TR/html4/strict.dtd\">");
			Console.WriteLine("<html><head>");
			Console.WriteLine("<meta http-equiv=Content-Type content=\"text/html; charset=UTF-8\">");
			Console.WriteLine("<style type=\"text/css\"><!--");
			Console.WriteLine(".bold,.BOLD{font-weight:bold}");

			Console.WriteLine(".black,.BLACK{color:white;background:black}");
			Console.WriteLine(".silver,.SILVER{color:black;background:silver}");
			Console.WriteLine(".gray,.GRAY{color:white;background:gray}");
			Console.WriteLine(".white,.WHITE{color:black;background:white}");

			Console.WriteLine(".maroon,.MAROON{color:white;background:maroon}");
			Console.WriteLine(".red,.RED{color:white;background:red}");
			Console.WriteLine(".purple,PURPLE{color:white;background:purple}");
			Console.WriteLine(".fuchsia,.FUCHSIA{color:black;background:fuchsia}");
			Console.WriteLine(".green,.GREEN{color:white;background:green}");
			Console.WriteLine(".lime,.LIME{color:black;background:lime}");
			Console.WriteLine(".olive,.OLIVE{color:white;background:olive}");
			Console.WriteLine(".yellow,.YELLOW{color:black;background:yellow}");

			Console.WriteLine(".navy,.NAVY{color:white;background:navy}");
			Console.WriteLine(".blue,.BLUE{color:white;background:blue}");
			Console.WriteLine(".teal,.TEAL{color:white;background:teal}");
			Console.WriteLine(".aqua,.AQUA{color:black;background:aqua}");
			Console.WriteLine("--></style>");
		}

		string err_s = "???",enc_s;

		z_n.person_s = " (CGI)";
		// Exactly one argument, the system name, is accepted.
		if (1 != arg_sxi.Length) {
			z_n.cgi_abort_v("(CGI) ....exe SYSTEM_NAME");
			return false;
		}
		z_n.system_s = arg_sxi[0].ToUpper();

		z_n.cgi_info_s = s_si;
		// slash_i points just after the last '/', or to 0 when there is none. A path without '.'
		// falls through to errx with err_s still "???".
		int slash_i = s_si.LastIndexOf('/');
		slash_i++;
		int dot_i = s_si.LastIndexOf('.');
		if (-1 == dot_i) {
		}
		else if (slash_i + 18 > dot_i) {
			err_s = "length";
		}
		else {
			// For "/x/real_EN_ABCD801234.exe", slash_i is 3 and the dot is at 21. That gives begin
			// "/x/real_EN_", job "ABCD801234" and end ".exe", with test_s "REAL" and lang_s "EN".
			z_n.cgi_info_begin_s = s_si.Substring(0,slash_i + 8);
			z_n.cgi_info_job_s = s_si.Substring(slash_i + 8,10).ToUpper();
			z_n.cgi_info_end_s = s_si.Substring(dot_i);
			if ("real_" == z_n.cgi_info_begin_s.Substring(slash_i,5)) z_n.test_s = "REAL";
			else if ("test_" == z_n.cgi_info_begin_s.Substring(slash_i,5)) z_n.test_s = "TEST";
			else {
				err_s = "real/test";
				goto errx;
			}
			if (!('_' == z_n.cgi_info_begin_s[slash_i + 7])) err_s = "not(_)";
			else {
				z_n.lang_s = z_n.cgi_info_begin_s.Substring(slash_i + 5,2).ToUpper();
				if (!job_b(z_n.cgi_info_job_s)) err_s = "JOB";
				else {
					enc_s = "";
					// Any method but GET reads up to CONTENT_LENGTH characters from standard input
					// and stops early at end of input. A missing or empty length leaves no data.
					string request_method_s = System.Environment.GetEnvironmentVariable("REQUEST_METHOD");
					if (null == request_method_s) request_method_s = "";
					if ("GET" == request_method_s) {
						enc_s = System.Environment.GetEnvironmentVariable("QUERY_STRING");
						if (null == enc_s) enc_s = "";
					}
					else {
						string str_content_length_s = System.Environment.GetEnvironmentVariable("CONTENT_LENGTH");
						if (null == str_content_length_s) str_content_length_s = "";
						if ("" != str_content_length_s) {
							int int_content_length;
							if (!int.TryParse(str_content_length_s,out int_content_length)) {
								z_n.cgi_abort_v("CONTENT_LENGTH[" + str_content_length_s + "]");
								return false;
							}
							StringBuilder body_sb = new StringBuilder();
							for (a = 0;a < int_content_length;a++) {
								int read_i = Console.Read();
								if (-1 == read_i) break;
								body_sb.Append((char)read_i);
							}
							enc_s = body_sb.ToString();
						}
					}
					if ("" != enc_s) {
						string[] str_split1x;
						string name_s,value_s;
						string[] str_split2_x;
						str_split1x = enc_s.Split('&');
						name_s = "";
						value_s = "";
						for (a = 0;a < str_split1x.Length;a++) {
							if (!z_n.name_value_b(ref name_s,ref value_s,str_split1x[a])) {
								z_n.cgi_abort_v("NAME=VALUE[" + str_split1x[a] + "]");
								return false;
							}
							if (!decode_b(ref name_s,name_s)) {
								z_n.cgi_abort_v("ENCODE NAME[" + str_split1x[a] + "]");
								return false;
							}
							if (!decode_b(ref value_s,value_s)) {
								z_n.cgi_abort_v("ENCODE VALUE[" + str_split1x[a] + "]");
								return false;
							}
							// A name that still holds '=' after decoding is split on ',' into
							// pairs, stored without upper-casing.
							if (-1 == name_s.IndexOf('='))
								{if (!common_set_data_n(name_s.ToUpper(),value_s)) return false;}
							else {
								str_split2_x = name_s.Split(',');
								for (int b = 0;b < str_split2_x.Length;b++) {
									z_n.name_value_b(ref name_s,ref value_s,str_split2_x[b]);
									if (!common_set_data_n(name_s,value_s)) return false;
								}
							}
						}
					}
					return true;
				}
			}
		}
errx:
		z_n.cgi_abort_v("PATH_INFO(" + err_s + ")");
		return false;
	}

	/// <summary>
	/// A "_JOB" value is upper-cased and must pass job_b before it replaces z_l.job_s. Other names
	/// go to z_l.
	/// </summary>
	private bool common_set_data_n(string name_si,string value_si) {
		if ("_JOB" == name_si) {
			value_si = value_si.ToUpper();
			if (!job_b(value_si)) {
				z_n.cgi_abort_v("_JOB[" + value_si + "]");
				return false;
			}
			z_n.job_s = value_si;
		}
		else z_n.common_set_data_n(name_si,value_si);
		return true;
	}

	public cgi_l(z_l z_ni) {
		z_n = z_ni;
	}

	/// <summary>
	/// Requires ten characters: four letters A to Z, not starting with W, X or Y, then "80", then
	/// four digits, as in "ABCD801234". On success it also stores the value in z_l.job_s.
	/// </summary>
	public bool job_b(string s_si) {
		int a;

		if (10 != s_si.Length) return false;
		if ('V' < s_si[0] && 'Z' > s_si[0]) return false;
		for (a = 0;a < 4;a++) if ('A' > s_si[a] || 'Z' < s_si[a]) return false;
		if ('8' != s_si[4] || '0' != s_si[5]) return false;
		for (a = 6;a < 10;a++) if ('0' > s_si[a] || '9' < s_si[a]) return false;
		z_n.job_s = s_si;
		return true;
	}

	/// <summary>
	/// '+' becomes a space, %XX one byte, and any other character is narrowed to a byte; the bytes
	/// are then read as UTF-8 and trimmed. "A%C3%A9+b" gives 41 C3 A9 20 62, then "Aé b". A short
	/// or non-hex escape returns false and leaves s_sr unchanged.
	/// </summary>
	private bool decode_b(ref string s_sr,string s_si) {
		int a = 0;
		Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");
		ArrayList byte_a = new ArrayList();
		for (a = 0;a < s_si.Length;) {
			if ('%' != s_si[a]) {
				byte_a.Add((byte)(('+' == s_si[a]) ? 0x20 : s_si[a]));
				a++;
			}
			else {
				// a skips '%' and both digits first, so the digits sit at a - 2 and a - 1.
				a += 3;
				if (a <= s_si.Length) {
					try {
						byte_a.Add((byte)System.Convert.ToInt32(s_si.Substring(a - 2,2),16));
					}
					catch (Exception) {
						return false;
					}
				}
				else return false;
			}
		}
		int len;
		byte[] bytes;
		int j;
    	len = 0;
		bytes = new byte[byte_a.Count];
		for (j = 0;j < byte_a.Count;j++) bytes[j] = (byte)byte_a[j];
		len = enc.GetCharCount(bytes,0,bytes.Length);
		char[] chars = new char[len];
		enc.GetChars(bytes,0,bytes.Length,chars,0);
		s_sr = new string(chars).Trim();

		return true;
	}
}
