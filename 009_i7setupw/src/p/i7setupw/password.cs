/// <summary>
/// Derives a 64-character code from two strings mixed with fixed text. With empty input, pwd64_s
/// returns the code; otherwise it returns "OK" if the input matches the code character by
/// character, else "NG". The z_l overload passes setup_s and server_name_s and rejects empty input.
/// </summary>
class password_l {
    public static string pwd64_s(string s_si,z_l z_ni)
    { if ("" == s_si) return "NG";
      else return pwd64_s(s_si,z_ni.setup_s,z_ni.server_name_s);
    }
    public static string pwd64_s(string s_si,string compa_si,string compu_si)
    { string compa_s,compu_s,s_s;
      char ss;
      int i=0,p=8,q=31,l,m;
      s_s="";
      compa_s=compa_si+"riVEr"+compa_si+"stonebridgE";
      compu_s=compu_si+"clOud"+compu_si+"mapleLEaf";
      for (;compa_s.Length>i;i++)
      { p+=compa_s[i]*(i+8+p);
      }
      for (i=0;compu_s.Length>i;i++)
      { q+=compu_s[i]*(i+24+q);
      }
      int err=0;
      i=0;
      for (;64>i;i++)
      { if (0>p) p=err-p;
        if (0>q) q=err-q;
        l=q%compa_s.Length;
        m=p%compu_s.Length;
        q=compa_s[l]*(i+q+11)+(i*8+l*24);
        p=compu_s[m]*(i+p+6)+i*8+m*31;
        // Masking with 4064 keeps bits 5 to 11, so the shift yields 0 to 127; low values are then
        // lifted by '0' (5 becomes '5'), and 127 becomes a space.
        ss=(char)((((4*p)+(11*i))*((3*q)+(6*i))&4064)>>5);
        if ('!'>ss) ss=(char)(ss+'0');
        if (127==ss) ss=' ';
        if (""==s_si) s_s=s_s+ss;
        else if(ss!=s_si[i])return "NG";
      }
      if (""!=s_si&&""==s_s) s_s="OK";
      return s_s;
    }
}
