/*
 * Turns a CGI request into job settings on the shared z_l object. begin_b writes the HTTP header
 * and HTML head once, checks the single program argument, then takes the last segment of PATH_INFO
 * apart into a real/test flag, a two-character code and a ten-character job name that job_b
 * validates. It then reads the query string or request body, splits it into name/value pairs,
 * URL-decodes each with decode_b and hands them to common_set_data_n, which checks _JOB itself and
 * passes every other name to z_l. Any failure is reported through z_n.cgi_abort_v and makes
 * begin_b return false.
 */
using System;
using System.IO;
using System.Collections;
/***************************************/
/*      CGI CLASS                      */
/*      TIME/ver1.0                    */
/***************************************/
public class cgi_l
{
    /// <summary>
    /// Every parsed value is written into this shared object rather than kept here, so callers read
    /// the results from z_l after begin_b returns.
    /// </summary>
    private z_l z_n;
    /***********/
    /*  PUBLIC */
    /***********/
    public cgi_l(z_l z_ni)
    {
        z_n = z_ni;
    }

    // CGI PATH_INFO
    // 012345678901234567
    // real_LL_AAAA800000.html    ( REAL )
    // test_LL_AAAA800000.html    ( TEST )
    public bool begin_b(string s_si, string[] arg_sxi)
    {
        // sw_cgi keeps the header from being written twice. The writer flushes after every write,
        // and the blank line after Content-Type ends the HTTP headers before the HTML starts.
        if (0 == z_n.sw_cgi)
        {
            z_n.sw_cgi = 1;
            StreamWriter writer = new StreamWriter(Console.OpenStandardOutput());
            writer.AutoFlush = true;
            Console.SetOut(writer);
            Console.WriteLine("Content-Type: text/html;");
            Console.WriteLine(string.Empty);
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
            Console.WriteLine(".purple,.PURPLE{color:white;background:purple}");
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

        // Names the failing check in the PATH_INFO(...) message at L0; it stays ??? when the path
        // has no '.' at all.
        string err_s = "???";
        z_n.person_s = " (CGI)";
        // CGI mode accepts exactly one argument, the system name; zero or several arguments abort.
        if (1 != arg_sxi.Length)
        {
            z_n.cgi_abort_v("(CGI) ....exe SYSTEM_NAME");
            return false;
        }
        z_n.system_s = arg_sxi[0].ToUpper();
        /* cgi_info_s  CGI ----START */
        z_n.cgi_info_s = s_si;
        // Example: "/cgi/real_EN_ABCD801234.html" gives slash 5 and dot 23, so begin is
        // "/cgi/real_EN_", job is "ABCD801234", end is ".html" and lang_s becomes "EN". With no
        // '/', slash becomes 0 and the whole string is the name.
        int slash = s_si.LastIndexOf('/');
        slash++;
        int dot = s_si.LastIndexOf('.');
        if (dot == -1) goto L0; // Abort
        // The name must hold at least 18 characters before the dot: five for the prefix, two for
        // the code, '_' and ten for the job. Characters after those 18 and before the dot go into
        // none of the three pieces.
        if (slash + 18 > dot)
        {
            err_s = "length";
            goto L0; // Abort
        }
        z_n.cgi_info_begin_s = s_si.Substring(0, slash + 8);
        z_n.cgi_info_job_s = s_si.Substring(slash + 8, 10).ToUpper();
        z_n.cgi_info_end_s = s_si.Substring(dot);
        /***** test/real *****/
        if ("real_" == z_n.cgi_info_begin_s.Substring(slash, 5))
        {
            // The prefix is compared case-sensitively, so "REAL_" or "Test_" fails with real/test.
            z_n.test_s = "REAL";
        }
        else if ("test_" == z_n.cgi_info_begin_s.Substring(slash, 5))
        {
            z_n.test_s = "TEST";
        }
        else
        {
            err_s = "real/test";
            goto L0; // Abort
        }
        /***** jx *****/
        if ('_' != z_n.cgi_info_begin_s[slash + 7])
        {
            err_s = "not(_)";
            goto L0; // Abort
        }
        // The two characters between the prefix and the underscore, uppercased.
        z_n.lang_s = z_n.cgi_info_begin_s.Substring(slash + 5, 2).ToUpper();
        /***** job *****/
        if (!job_b(z_n.cgi_info_job_s))
        {
            // job_b has already stored the job name in z_n.job_s when it succeeds.
            err_s = "JOB";
            goto L0; // Abort
        }
        /* cgi_info_s  CGI ----END */
        /***** INPUT AREA *****/
        string q_s = string.Empty;
        /***** GET *********************/
        string request_method_s = Environment.GetEnvironmentVariable("REQUEST_METHOD");
        // A missing REQUEST_METHOD counts as empty, so anything other than exactly "GET" takes the
        // body branch below.
        if (null == request_method_s) request_method_s = string.Empty;
        if ("GET" == request_method_s)
        {
            q_s = Environment.GetEnvironmentVariable("QUERY_STRING");
            if (null == q_s) q_s = string.Empty;
        }
        else
        {
            string content_length_s = Environment.GetEnvironmentVariable("CONTENT_LENGTH");
            if (null == content_length_s) content_length_s = string.Empty;
            if (string.Empty != content_length_s)
            {
                int i;
                // Reads CONTENT_LENGTH characters one at a time from standard input; an absent or
                // empty length means no input. Convert.ToInt32 throws on text that is not a
                // number.
                int l = Convert.ToInt32(content_length_s);
                for (i = 0; i < l; i++)
                {
                    q_s += string.Empty + (char)Console.Read();
                }
            }
        }
        /* INPUT */
        if (string.Empty != q_s)
        {
            // Pairs are separated by '&'; an empty input sets nothing and begin_b succeeds.
            string[] query_sx = q_s.Split('&');
            string name_s = string.Empty;
            string value_s = string.Empty;
            for (int i = 0; i < query_sx.Length; i++)
            {
                /* NAME/VALUE */
                if (!z_n.name_value_b(ref name_s, ref value_s, query_sx[i]))
                {
                    z_n.cgi_abort_v("NAME=VALUE[" + query_sx[i] + "]");
                    return false;
                }
                // Name and value are decoded in place, since the same variable is both input and
                // output of decode_b.
                if (!decode_b(ref name_s, name_s))
                {
                    z_n.cgi_abort_v("ENCODE NAME[" + query_sx[i] + "]");
                    return false;
                }
                if (!decode_b(ref value_s, value_s))
                {
                    z_n.cgi_abort_v("ENCODE VALUE[" + query_sx[i] + "]");
                    return false;
                }
                /* INDEX */
                if (-1 == name_s.IndexOf('='))
                {
                    // A plain name is uppercased before it is stored, so "_job" and "_JOB" are
                    // treated alike here.
                    if (!common_set_data_n(name_s.ToUpper(), value_s))
                    {
                        return false;
                    }
                }
                else
                {
                    /* ITEM_NAME=VALUE,ITEM_NAME=VALUE,( ..........) */
                    string[] index_sx = name_s.Split(',');
                    long index_l = index_sx.Length;
                    for (int index_i = 0; index_i < index_l; index_i++)
                    {
                        // A decoded name that contains '=' is read as a comma-separated list of
                        // ITEM=VALUE entries, and the pair's own value is dropped. Entries are
                        // stored with their names as written, so only an exact "_JOB" reaches the
                        // job check.
                        z_n.name_value_b(ref name_s, ref value_s, index_sx[index_i]);
                        if (!common_set_data_n(name_s, value_s))
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    // Every PATH_INFO check jumps here, so the message always names the check in err_s.
    L0:
        z_n.cgi_abort_v("PATH_INFO(" + err_s + ")");
        return false;
    }

    /// <summary>
    /// Routes one decoded pair: _JOB is validated here, everything else goes to z_l's store.
    /// </summary>
    private bool common_set_data_n(string name_si, string value_si)
    {
        if ("_JOB" == name_si)
        {
            // Uppercased before checking, so "abcd801234" is accepted as "ABCD801234".
            value_si = value_si.ToUpper();
            if (!job_b(value_si))
            {
                z_n.cgi_abort_v("_JOB[" + value_si + "]");
                return false;
            }
            z_n.job_s = value_si;
        }
        else
        {
            z_n.common_set_data_n(name_si, value_si);
        }
        return true;
    }

    //********************************************
    //  J O B   C H E C K
    //********************************************
    public bool job_b(string s_si)
    {
        int i = 0;
        // Example: "ABCD801234" passes every check below; "XBCD801234" fails on the first letter
        // and "ABCD701234" on the fixed pair. A null argument throws at Length.
        if (10 != s_si.Length)
        {
            return false;
        }
        // Rejects a first letter strictly between 'V' and 'Z', which is W, X or Y; V and Z
        // themselves pass.
        if ('V' < s_si[0] && 'Z' > s_si[0])
        {
            return false;
        }
        for (i = 0; i < 4; i++)
        {
            if ('A' > s_si[i] || 'Z' < s_si[i])
            {
                return false;
            }
        }
        // Positions 4 and 5 must be exactly "80".
        if ('8' != s_si[4] || '0' != s_si[5])
        {
            return false;
        }
        for (i = 6; i < 10; i++)
        {
            if ('0' > s_si[i] || '9' < s_si[i])
            {
                return false;
            }
        }
        // A successful check also stores the job name, so validation alone changes z_n.job_s.
        z_n.job_s = s_si;
        return true;
    }

    //********************************************
    //  U R L   D E C O D E
    //********************************************
    // s_si(UNICODE %xx_%xx_%xx) -> s_sr(UNICODE)
    private bool decode_b(ref string s_sr, string s_si)
    {
        int i = 0;
        System.Text.Encoding unicode = System.Text.Encoding.GetEncoding("UTF-8");
        ArrayList byte_a = new ArrayList();
        for (i = 0; i < s_si.Length; )
        {
            if ('%' != s_si[i])
            {
                // '+' becomes a space; every other plain character is stored as a single byte.
                byte_a.Add((byte)(s_si[i] == '+' ? ' ' : s_si[i]));
                i++;
            }
            else
            {
                // A '%' consumes itself and the two characters that follow; the hex pair is read
                // from just before the advanced index.
                i += 3;
                if (i <= s_si.Length)
                {
                    // Convert.ToInt32 with base 16 throws on a pair that is not hexadecimal.
                    byte_a.Add((byte)Convert.ToInt32(s_si.Substring(i - 2, 2), 16));
                }
                else
                {
                    // Example: "abc%4" has its '%' at 3, so i becomes 6, which exceeds length 5,
                    // and decoding fails with s_sr left unchanged.
                    return false;
                }
            }

        }

        int cnt = 0;
        byte[] sxi;
        sxi = new byte[byte_a.Count];
        for (i = 0; i < byte_a.Count; i++)
        {
            sxi[i] = (byte)byte_a[i];
        }
        // The collected bytes are read as UTF-8. Example: "a%C3%A9+b" gives bytes 61 C3 A9 20 62,
        // which decode to "aé b".
        cnt = unicode.GetCharCount(sxi, 0, sxi.Length);
        char[] asc = new char[cnt];
        unicode.GetChars(sxi, 0, sxi.Length, asc, 0);
        // Leading and trailing whitespace is removed, so "+x+" yields "x".
        s_sr = new string(asc).Trim();
        return true;
    }
}
