/*
 * Downloads the body of a URL into an output file and writes a one-line status report to a second
 * file. Before each step, a shared status string is set to a label naming that step. If the step
 * throws, the exception message is added to that label. On success the status becomes "!!!".
 */
using System;
using System.IO;
using System.Net;
using System.Text;

class IGETURL
{
    /// <summary>
    /// Starts as "??? ", so a missing-argument run reports the usage line after it.
    /// </summary>
    static string err_s = "??? ";
    static void Main(string[] arg_sxi)
    {
        string fileName_s = "IGETURL.TXT";
        byte[] readBuffer_ai = new byte[2048];
        int read;

        if (2 > arg_sxi.Length)
        {
            err_s += " OUTPUT_FILE INPUT_URL [ERROR_FILE(!!!=OK) [PROXY_SERVER(ADDRESS:PORT)]]";
        }
        else
        {
            if (2 < arg_sxi.Length)
            {
                // An optional third argument replaces the default status file name.
                fileName_s = arg_sxi[2];
            }
            try
            {
                err_s = "??? WebRequest.Create(" + arg_sxi[1] + ")";
                HttpWebRequest httpWebRequest =(HttpWebRequest)WebRequest.Create(arg_sxi[1]);
                if (arg_sxi.Length > 3)
                {
                    err_s = "??? WebProxy(" + arg_sxi[3] + ")";
                    // The true argument bypasses the proxy for local addresses.
                    httpWebRequest.Proxy = new WebProxy(arg_sxi[3], true);
                }
                err_s = "??? GetResponse()";
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                err_s = "??? GetResponseStream()";
                Stream st = httpWebResponse.GetResponseStream();
                err_s = "??? FileStream(" + arg_sxi[0] + ")";
                // FileMode.Create truncates any existing output file.
                FileStream fs_ = new FileStream(arg_sxi[0], System.IO.FileMode.Create);
                err_s = "??? Read & Write";
                while (true)
                {
                    read = st.Read(readBuffer_ai, 0, readBuffer_ai.Length);
                    // Read returns zero only at end of stream.
                    if (read == 0) break;
                    fs_.Write(readBuffer_ai, 0, read);
                }
                err_s = "??? Colse()";
                st.Close();
                httpWebResponse.Close();
                fs_.Close();
                err_s = "!!!";
            }
            catch (Exception e)
            {
                err_s += " " + e.Message;
            }
        }
        // Reached in every case: usage, failure or success.
        FileStream fs = new FileStream(fileName_s, System.IO.FileMode.Create);
        StreamWriter wr = new StreamWriter(fs, Encoding.UTF8);
        wr.WriteLine(err_s);
        wr.Close();
        fs.Close();
    }
}
