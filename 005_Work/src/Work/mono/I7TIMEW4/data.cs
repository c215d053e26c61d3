/*
 * Holds one named field (value, type code, length limits and display settings) and stores incoming
 * text through set_i, which converts and checks it with helpers on the z_l passed to each call.
 * set_i returns 0 when stored, 5 when stored but cut and 9 when rejected. compare_save_b compares
 * a value with data_save_s.
 */
using System;

public class data_l {
  public string name_s="";
  public string data_s="",data_save_s="";
  public string title_s="";
  public string select_s="";
  public string section1_s="";
  public string section2_s="";
  public string check1_s="";
  public string check2_s="";
  public string click_s="";
  public string message_s="";
  public string type1_s=" ";
  public string alias_s="",where_s="";
  public int line=0,column=0;
  /// <summary>
  /// length1 is the overall size limit, 0 meaning no limit. length2 is the number of decimals kept
  /// for + and - types, 0 meaning integers only.
  /// </summary>
  public int length0=0,length1=0,length2=0;
  public int filler=1;
  public int left_cnt=-1;
  public char mark1_c=' ';
  public char mark2_c=' ';
  public string mark3_s="",mark4_s="";
  public int mark5=0;
  public string dictionary_check_s="";
  public string dictionary_table_s="";
  public string dictionary_left_s="";
  public string font_s;
  public string input_s="";
  public char type2_c=' ';

  public data_l() {
  }

  public data_l(z_l z_ni) {
    init_v(z_ni);
  }

  public data_l(string s_si,z_l z_ni) {
    init_v(z_ni);
    name_s=s_si.ToUpper();
  }

  public data_l(string s1_si,string s2_si,string s_si,z_l z_ni) {
    init_v(z_ni);
    name_s=s1_si.ToUpper();
    data_s=s2_si;
    // An empty type would make type1_s[0] throw later in compare_save_b and set_i, so it becomes a
    // single space.
    type1_s=""==s_si ? " " : s_si;
  }

  public data_l(string s1_si,string s2_si,string s_si,int line_ii,int 
   column_ii,int length0_ii,int length1_ii,int length2_ii,z_l z_ni) {
    init_v(z_ni);
    name_s=s1_si.ToUpper();
    data_s=s2_si;
    type1_s=""==s_si ? " " : s_si;
    line=line_ii;
    column=column_ii;
    length0=length0_ii;
    length1=length1_ii;
    length2=length2_ii;
  }

  void init_v(z_l z_ni) {
  }

  public void org_color_v(string s_si,z_l z_ni) {
  }

  public bool compare_save_b(string s_si,z_l z_ni) {
    string s_t="";
    if(0==z_ni.compare(ref s_t,s_si,type1_s[0],0,1,0,data_save_s))
     return true;
    return false;
  }

  public int set_i(string s_si,z_l z_ni) {
    int i=0,ret1=0;
    double wdb=0.0e0;
    decimal wde=0;

    if(z_ni.equal_b(type1_s,"+","-")) {
      if(!z_ni.to_decimal_b(ref wde,s_si,type1_s[0],1)) {
        return 9;
      }
      data_s=z_ni.numeric_revision_s(wde.ToString());
      // i becomes the count of characters before the point. Example with length1=5, length2=2 and
      // revised text 123.456: i=3, and three decimals exceed two, so data_s becomes 123.45 and
      // ret1=5. Then i=3+2=5, which is not over 5, so 5 is returned.
      if(-1==(i=data_s.IndexOf('.'))) i=data_s.Length;
      else if(0==length2 || length2<data_s.Length-(i+1)) {
        if(0==length2) data_s=data_s.Substring(0,i);
        else data_s=data_s.Substring(0,i+length2+1);
        z_ni.err_s="Under Flow[" +name_s
         +"="+s_si+"]"+length2;
        ret1=5;
      }
    }
    else if("F"==type1_s) {
      if(!z_ni.to_double_b(ref wdb,s_si,1)) {
        return 9;
      }
      data_s=wdb.ToString();
    }
    else {
      data_s=s_si;
      if(0==length1) return 0;
      data_s=z_ni.set_form_length_s(s_si,length1);
      if(s_si!=data_s) {
        z_ni.err_s="Length Over[" +name_s
         +"="+s_si+"]";
        return 5;
      }
      return 0;
    }
    if(0!=length2) i+=length2;
    // A leading minus in the input is not counted toward the length1 limit.
    if(s_si.StartsWith("-")) i--;
    if(0!=length1 && i>length1) {
      z_ni.err_s="Over Flow[" +name_s
       +"="+s_si+"]"+length1;
      return 9;
    }
    return ret1;
  }
}
