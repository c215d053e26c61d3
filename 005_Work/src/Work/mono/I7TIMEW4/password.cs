/*
 * Derives fixed-length printable codes from text keys, and provides a reversible text cipher.
 * pwd64_s and pwd32_s fold the key characters into integer accumulators and emit one character per
 * round. With empty text they return the code; otherwise they compare it character by character
 * and return OK or NG. pwd_s and pwd15_s only generate. pwd32check_b chains two routines: the
 * 32-character code is keyed by the 64-character code of setup_s and server_name_s. pwddb_s
 * encodes (IN) and decodes (OUT) with a keystream over a fixed character table.
 */
using System;

class password_l {
  public static string pwd64_s(string s_si,z_l z_ni) {
    // This wrapper only checks, so empty input is refused here rather than producing a code.
    if(""==s_si) return "NG";
    return pwd64_s(s_si,z_ni.setup_s,z_ni.server_name_s);
  }

  public static string pwd64_s(string s_si,string compa_si,string compu_si) {
    string paws_a=compa_si+"saKUra"+compa_si+"hidetakA";
    string pawu_a=compu_si+"kaeDe"+compu_si+"shinJI";

    char pw;
    int i=0,wwa=8,wwu=31;
    int wa,wu;
    string paw="";

    // Products can pass the int range and wrap in the default unchecked context. The negation at
    // the top of each round makes them non-negative before they are used as indexes.
    for(i=0;paws_a.Length>i;i++) wwa+=paws_a[i]*(i+8+wwa);
    for(i=0;pawu_a.Length>i;i++) wwu+=pawu_a[i]*(i+24+wwu);
    int dummy=0;
    for(i=0;64>i;i++) {
      if(wwa<0) wwa=dummy-wwa;
      if(wwu<0) wwu=dummy-wwu;
      wa=wwu%paws_a.Length;
      wu=wwa%pawu_a.Length;
      wwu=paws_a[wa]*(i+wwu+11)+(i*8+wa*24);
      wwa=pawu_a[wu]*(i+wwa+6)+i*8+wu*31;
      // Masking with 4064 keeps bits 5 to 11, so after the shift pw is 0 to 127. Values below '!'
      // move up by 48 and 127 becomes a space, so every character is in 32 to 126.
      pw=(char)((4064&(4*wwa+11*i)*(3*wwu+6*i))>>5);
      if('!'>pw) pw+=(char)48;
      if(127==pw) pw=' ';
      if(""==s_si) paw+=pw.ToString();
      else if(pw!=s_si[i]) return "NG";
    }
    if(""!=s_si && ""==paw) paw="OK";
    return paw;
  }

  public static string pwd32set_s(string s_si,z_l z_ni) {
    // The result is what pwd32check_b accepts when s_si is the 64-character code that pwd64_s
    // generates from setup_s and server_name_s.
    return pwd32_s("",s_si,z_ni.system_s+z_ni.lang_system_s);
  }

  public static bool pwd32check_b(string s_si,z_l z_ni) {
    if("OK"==pwd32_s(s_si,pwd64_s("",z_ni.setup_s,z_ni.server_name_s),
     z_ni.system_s+z_ni.lang_system_s)) return true;
    return false;
  }

  /// <summary>
  /// Same scheme as pwd64_s but with 32 rounds. Both keys must be non-empty, because their lengths
  /// are modulo divisors.
  /// </summary>
  static string pwd32_s(string s_si,string compa_si,string compu_si) {
    string paws_s=compa_si;
    string pawu_s=compu_si;
    char pw;
    int i=0,wwa=11,wwu=6;
    int wa,wu;
    string paw="";

    for(i=0;paws_s.Length>i;i++) wwa+=paws_s[i]*(i+4);
    for(i=0;pawu_s.Length>i;i++) wwu+=pawu_s[i]*(i+3);
    int dummy=0;
    for(i=0;32>i;i++) {
      if(wwa<0) wwa=dummy-wwa;
      if(wwu<0) wwu=dummy-wwu;
      wa=wwu%paws_s.Length;
      wu=wwa%pawu_s.Length;
      wwu=paws_s[wa]*(i+wwu*23)+wa;
      wwa=pawu_s[wu]*(i+wwa*29)+wu;
      pw=(char)((4064&(57*wwa+24*i)*(59*wwu+31*i))>>5);
      if('!'>pw) pw+=(char)48;
      if(127==pw) pw=' ';
      if(""==s_si) paw+=pw.ToString();
      else if(pw!=s_si[i]) return "NG";
    }
    if(""!=s_si && ""==paw) paw="OK";
    return paw;
  }

  static string pwddb_s(string s_si,string s1_si,string s2_si,string
   s3_si,string out_si) {
    int i=0,itemp=0;
    int wwwa,wwwu,wwwc;
    int wa,wu,wc,wcode;
    string paw="";

    wwwa=4;wwwu=3;wwwc=2;
    string stringc1_s="1234567890";
    string stringc2_s="ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    string stringc3_s="abcdefghijklmnopqrstuvwxyz";
    string stringc4_s=" !\"#$%&'()=~|{`}*+_?><,./;:]@[-^\\";
    string scm_s=stringc4_s+stringc3_s+stringc1_s+stringc2_s;
    int scm_c=scm_s.Length;

    int dummy=0;
    if("IN"==out_si) {
      // Encoding pads to 15 characters and rotates left by the character sum modulo the length.
      // Example: abc padded gives 97+98+99+12*32=678, and 678%15=3, so the text becomes 12 spaces
      // followed by abc.
      s_si=s_si.PadRight(15);
      for(i=0;s_si.Length>i;i++) itemp+=s_si[i];
      if(itemp<0) itemp=dummy-itemp;
      itemp%=s_si.Length;
      if(0!=itemp) s_si=s_si.Substring(itemp)+s_si.Substring(0,itemp);
    }

    for(i=0;s1_si.Length>i;i++) wwwa+=s1_si[i]*(i+11+wwwa)+4;
    for(i=0;s2_si.Length>i;i++) wwwu+=s2_si[i]*(2*i+6+wwwu)+3;
    for(i=0;s3_si.Length>i;i++) wwwc+=s3_si[i]*(3*i+wwwc);
    // The keystream depends only on the three keys and the position, never on the text. IN and OUT
    // therefore get the same shift at each index and undo each other modulo scm_c.
    for(i=0;s_si.Length>i;i++) {
      if(wwwa<0) wwwa=dummy-wwwa;
      if(wwwu<0) wwwu=dummy-wwwu;
      if(wwwc<0) wwwc=dummy-wwwc;
      wu=wwwu%s1_si.Length;
      wc=wwwc%s2_si.Length;
      wa=wwwa%s3_si.Length;
      wwwa=s2_si[wc]*(i+wwwa+23)+i*11+wc*6;
      wwwu=s3_si[wa]*(i+wwwu+29)+(i*4+wu*3);
      wwwc=s1_si[wu]*(i+wwwc+14)+(i*11+wa);
      itemp=4*(wwwa+11)-3*(wwwu+6-wwwc);
      if(0>itemp) itemp=dummy-itemp;
      itemp%=scm_c;
      wcode=scm_s.IndexOf(s_si.Length>i ? s_si[i] : ' ');
      if("IN"==out_si) {
        itemp=wcode+itemp;
        if(!(itemp<scm_c)) itemp-=scm_c;
      }
      else if("OUT"==out_si) {
        itemp=wcode-itemp;
        if(0>itemp) itemp+=scm_c;
      }
      paw+=scm_s[itemp].ToString();
    }
    // Rotation keeps the character sum, so decoding recomputes the same offset and rotates right
    // by it. TrimEnd then drops the padding.
    if("OUT"==out_si) {
      itemp=0;
      for(i=0;paw.Length>i;i++) itemp+=paw[i];
      if(itemp<0) itemp=dummy-itemp;
      if(0!=paw.Length) itemp%=paw.Length;
      if(0!=itemp) paw=paw.Substring(paw.Length-itemp)+paw.Substring(0,
       paw.Length-itemp);
      paw=paw.TrimEnd();
    }
    return paw;
  }

  public static string pwddb_s(string s_si,string s2_si,z_l z_ni,
   string out_si) {
    // Each label picks a different ordering of system_s, server_name_s and setup_s, each with a
    // fixed suffix, as the three keys. An unknown label returns an empty string.
    if("_PASSWORD_REAL"==s2_si) return pwddb_s(s_si,z_ni.system_s+
     "Ueno",z_ni.server_name_s+"SHinji",z_ni.setup_s+"KAede",out_si);
    else if("_PASSWORD_TEST"==s2_si) return pwddb_s(s_si,
     z_ni.server_name_s+"JApan",z_ni.setup_s+"HidetakA",z_ni.system_s+
     "SaKUra",out_si);
    else if("_PASSWORD_LINK"==s2_si) return pwddb_s(s_si,z_ni.setup_s+
     "MAsuda",z_ni.system_s+"HarukI",z_ni.server_name_s+"MOri",out_si)
    ;
    else return "";
  }

  public static string pwd_s(string person_si,string setup_si,string
   s_si) {
    int wwp=4,wws=3,wwt=-1;
    int[] wp=new int[16],ws=new int[16],wt=new int[16],wpst=new int[16
     ];
    char[] wpst2=new char[16];
    // The fixed suffixes keep each input non-empty, so the cycling index below always has a
    // character to read.
    person_si+="shinji";s_si+="hidetaka";setup_si+="kaede";
    {
      int wzbcwd; int wzbc;
      for(wzbcwd=wzbc=0;16>wzbcwd;wzbcwd++,wzbc++) {
      if(!(s_si.Length>wzbc)) wzbc=0;
      ws[wzbcwd]=s_si[wzbc]*(wzbcwd+23)*(wzbc+29);
      wwp+=ws[wzbcwd]*(wzbc+11);
      }
    }
    {
      int wzbcwd; int wzbc;
      for(wzbcwd=wzbc=0;16>wzbcwd;wzbcwd++,wzbc++) {
      if(!(person_si.Length>wzbc)) wzbc=0;
      wp[wzbcwd]=person_si[wzbc]*(wzbcwd+11)*(wzbc+4);
      wws+=wp[wzbcwd]*(wzbc+6);
      }
    }
    {
      int wzbcwd; int wzbc;
      for(wzbcwd=wzbc=0;16>wzbcwd;wzbcwd++,wzbc++) {
      if(!(setup_si.Length>wzbc)) wzbc=0;
      wt[wzbcwd]+=setup_si[wzbc]*(wzbcwd+6)*(wzbc+3);
      wwt+=wt[wzbc]-wzbcwd-wzbc;
      }
    }
    {
      int wzbcwd;
      for(wzbcwd=0;16>wzbcwd;wzbcwd++) {
      int wzbc;
      for(wzbc=0;16>wzbc;wzbc++){
      wpst[wzbcwd]=wp[wzbc]*(wwp+wzbcwd)/8-ws[wzbc]*(wws+wzbc)/24+
       wt[wzbc]*(wwt+wzbcwd+wzbc)/31;
      wwp+=ws[wzbc]*(wzbcwd+wzbc+1);
      wwt+=wt[wzbc]*(-wzbcwd+wzbc+2);
      wws+=wp[wzbc]*(wzbcwd-wzbc+3);
      }
      }
    }
    {
      int wzbcwd;
      for(wzbcwd=0;16>wzbcwd;wzbcwd++) {
      // The low 8 bits halved give 0 to 127. Values under 32 rise by 32, and 127 repeats the
      // previous character (126 at the start), so all 16 characters are printable.
      wpst[wzbcwd]=(wpst[wzbcwd]&255)>>1;
      if(32>wpst[wzbcwd]) wpst[wzbcwd]+=32;
      if(127==wpst[wzbcwd]) wpst[wzbcwd]=0<wzbcwd ? wpst[wzbcwd-1] : 126;
      }
    }
    {
      int wzbcwd;
      for(wzbcwd=0;16>wzbcwd;wzbcwd++) wpst2[wzbcwd]=(char)wpst[wzbcwd];
    }
    return new string(wpst2);
  }

  public static string pwd15_setup_s(z_l z_ni,string i_s) {
    return pwd15_s("Z0"+z_ni.setup_s+"9A",z_ni.setup_s+"A90Z",i_s);
  }

  public static string pwd15_server_name_s(z_l z_ni,string i_s) {
    return pwd15_s("hidetaka",z_ni.server_name_s,i_s);
  }

  public static string pwd15_s(string work1_si,string work2_si,string
   s_si) {
    int wwp=9,wws=15,wwt=5;
    int[] wp=new int[15],ws=new int[15],wt=new int[15],wpst=new int[15
     ];
    char[] wpst2=new char[15];
    int flag=0;
    work1_si+="yamashiro";s_si+="aoyagi1234567";work2_si+="midori";
    {
      int wzbcwd; int wzbc;
      // This loop runs over all of s_si and wraps the slot after index 9. From the first wrap on,
      // it feeds the slot's earlier value back in, and slots 10 to 14 stay zero.
      for(wzbcwd=wzbc=flag=0;s_si.Length>wzbc;wzbcwd++,wzbc++) {
      if(9 < wzbcwd){wzbcwd=0;flag=1;}
      ws[wzbcwd]=s_si[wzbc]*(wzbcwd+1)*(wzbc+2)*(0==flag ? wzbcwd : ws[
       wzbcwd]+2);
      wwp+=ws[wzbcwd]*(wzbc+3);
      }
    }
    {
      int wzbcwd; int wzbc;
      for(wzbcwd=wzbc=0;15>wzbcwd;wzbcwd++,wzbc++) {
      if(!(work1_si.Length>wzbc)) wzbc=0;
      wp[wzbcwd]=work1_si[wzbc]*(wzbcwd+4)*(wzbc+5);
      wws+=wp[wzbcwd]*(wzbc+6);
      }
    }
    {
      int wzbcwd; int wzbc;
      for(wzbcwd=wzbc=0;15>wzbcwd;wzbcwd++,wzbc++) {
      if(!(work2_si.Length>wzbc)) wzbc=0;
      wt[wzbcwd]+=work2_si[wzbc]*(wzbcwd+7)*(wzbc+8);
      wwt+=wt[wzbc]-wzbcwd-wzbc;
      }
    }
    {
      int wzbcwd;
      for(wzbcwd=0;15>wzbcwd;wzbcwd++) {
      int wzbc;
      for(wzbc=0;15>wzbc;wzbc++){
      wpst[wzbcwd]=wp[wzbc]*(wwp+wzbc)/5-ws[wzbc]*(wws+wzbcwd)/6+wt[wzbc
       ]*(wwt+wzbcwd+wzbc)/7;
      wwp+=ws[wzbc]*(-wzbcwd-wzbc+3);
      wwt+=wt[wzbc]*(wzbcwd-wzbc+4);
      wws+=wp[wzbc]*(wzbcwd+wzbc+5);
      }
      }
    }
    {
      int wzbcwd;
      for(wzbcwd=0;15>wzbcwd;wzbcwd++) {
      wpst[wzbcwd]=(wpst[wzbcwd]&255)>>1;
      if(32>wpst[wzbcwd]) wpst[wzbcwd]+=32;
      if(127==wpst[wzbcwd]) wpst[wzbcwd]=0<wzbcwd ? wpst[wzbcwd-1] : 126;
      }
    }
    {
      int wzbcwd;
      for(wzbcwd=0;15>wzbcwd;wzbcwd++) {
      wpst2[wzbcwd]=(char)wpst[wzbcwd];
      // Backslashes are replaced with y, so the 15 characters never contain one.
      if('\\'==wpst2[wzbcwd]) wpst2[wzbcwd]='y';
      }
    }
    return new string(wpst2);
  }
}
