/*
 * Reads a text file line by line for z_l and reports failures through z_n.err_s. open_b opens the
 * file for shared reading, with an encoding looked up through z_l, and sets sw. read then loads
 * each line into data_s and returns 0 for a line, 1 at end of file, and 5 on error or when nothing
 * is open. close_v releases both streams and clears sw, so open_b can be called again.
 */
using System;
using System.IO;
using System.Text;

public class read_l {
    private z_l z_n;
     
    private int sw=0;
    private FileStream FileStream_n=null;
    private StreamReader StreamReader_n=null;
    public string file_s="";
    public string data_s="";

    public read_l(z_l z_ni)
    { z_n=z_ni;
    }
    public int read()
    { if (0==sw)
      { z_n.err_s="READ?_OPEN is not found";
        return 5;
      }
      while(true)
      { try
        { data_s=StreamReader_n.ReadLine();
        }
        catch (Exception e)
        { z_n.err_s="READ?_NEXT("+file_s+") is not right ("+e.Message+")";
          // A failed read closes the file, so later calls return 5 until it is reopened.
          close_v();
          return 5;
        }
        if (null==data_s)
        { data_s="";   
          z_n.err_s="READ?_NEXT("+file_s+") is not right (At end)";    
          return 1;
        }
        // A line holding only character 26 is skipped, and reading moves on to the next line.
        if (1==data_s.Length&&26==data_s[0])
        {  continue;
        }
        return 0;
      }
   }
   public bool open_b(string file_si,string encoding_si)
   { if (1==sw)
     { z_n.err_s="READ?_OPEN{"+file_s+"} is not right (Already open)";
       return false;
     }
     file_s=file_si;
     Encoding Encoding_n=z_n.Encoding_n("/"==encoding_si?"":encoding_si);
     if (null==Encoding_n) return false;
     try
     {  FileStream_n=File.Open(file_s,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
        // An empty encoding, or "/" when z_n.OS_S is "U", uses StreamReader's default encoding
        // instead of Encoding_n.
        if ("" == encoding_si || ("/" == encoding_si && "U" == z_n.OS_S))
          StreamReader_n = new StreamReader(FileStream_n);
        else
          StreamReader_n = new StreamReader(FileStream_n, Encoding_n);
      }
     catch (Exception e)
     { z_n.err_s="READ?_OPEN{"+file_s+"} is not right ("+e.Message+")";
       close_v();
       return false;
     }
     sw=1;
     return true;
    }
    public void close_v()
    { try
      { if (null!=StreamReader_n)
        { StreamReader_n.Close();
          StreamReader_n=null;
        }
      }
      catch (Exception) {}
      try
      {  if (null!=FileStream_n)
         { FileStream_n.Close();
           FileStream_n=null;
         }
      }
      catch (Exception) {}
      sw=0;
    }
}
