class password_l
{
  public password_l() // Initialize
  {
  } // password_l

  public static string pwd15_setup_s(z_l z_ni,string i_s)
  {
    return pwd15_s("Z0" + z_ni.setup_s + "9A",z_ni.setup_s + "A90Z",i_s);
  } // public static string pwd15_setup_s(z_l z_ni,string i_s)

  public static string pwd15_server_name_s(z_l z_ni,string i_s)
  {
    return pwd15_s("alphakey",z_ni.server_name_s,i_s);
  } // pwd15_server_name_s

  public static string pwd15_s(string work1_si,string work2_si,string s_si)
  {
    int cnt_1;
    int cnt_2;
    int[] s_ix;
    int[] work1_ix;
    int[] work2_ix;
    int[] get_password_ix;
    int ret_ii;
    int odd_number_i;
    int work3_ii;
    int work4_ii;

    ret_ii = 9;work3_ii = 15;work4_ii = 5;odd_number_i = 0;
    const int get_password_length_ci = 15;
    s_ix = new int[15];
    work1_ix = new int[15];
    work2_ix = new int[15];
    get_password_ix = new int[15];
    work1_si += "betasalt";
    s_si += "gammasalt0000000";
    work2_si += "deltasalt";
    for (cnt_1 = cnt_2 = 0,odd_number_i = 0;s_si.Length > cnt_1;cnt_1++)
    {
      if (10 <= cnt_2)
      {
        cnt_2 = 0;
        odd_number_i = 1;
      }
      s_ix[cnt_2] = (int)s_si[cnt_1] * (cnt_2 + 1) * (cnt_1 + 2) *
                    (0 == odd_number_i ? cnt_2 : s_ix[cnt_2] + 2);
      ret_ii += s_ix[cnt_2] * (cnt_1 + 3);
      cnt_2++;
    } // for
    for (cnt_1 = cnt_2 = 0;get_password_length_ci > cnt_1;cnt_1++)
    {
      if (work1_si.Length <= cnt_2)
        cnt_2 = 0;
      work1_ix[cnt_1] = (int)work1_si[cnt_2] * (cnt_1 + 4) * (cnt_2 + 5);
      work3_ii += work1_ix[cnt_1] * (cnt_2 + 6);
      cnt_2++;
    } // for
    for (cnt_1 = cnt_2 = 0;get_password_length_ci > cnt_1;cnt_1++)
    {
      if (work2_si.Length <= cnt_2)
        cnt_2 = 0;
      work2_ix[cnt_1] += (int)work2_si[cnt_2] * (cnt_1 + 7) * (cnt_2 + 8);
      work4_ii += work2_ix[cnt_2] - cnt_1 - cnt_2;
      cnt_2++;
    } // for
    for (cnt_1 = 0;get_password_length_ci > cnt_1;cnt_1++)
    {
      for (cnt_2 = 0;get_password_length_ci > cnt_2;cnt_2++)
      {
        get_password_ix[cnt_1] = (work1_ix[cnt_2] * (ret_ii + cnt_2) / 5)
                                 - (s_ix[cnt_2]   * (work3_ii + cnt_1) / 6)
                                 + (work2_ix[cnt_2] * (work4_ii + cnt_1 + cnt_2) / 7);
        ret_ii += s_ix[cnt_2]    * (-cnt_1 - cnt_2 + 3);
        work4_ii += work2_ix[cnt_2] * (cnt_1 - cnt_2 + 4);
        work3_ii += work1_ix[cnt_2] * (cnt_1 + cnt_2 + 5);
      } // for
    } // for
    for (cnt_1 = 0;get_password_length_ci > cnt_1;cnt_1++)
    {
      get_password_ix[cnt_1] = (get_password_ix[cnt_1] & 0xff) >> 1;
      if (32 > get_password_ix[cnt_1])
        get_password_ix[cnt_1] += 32;
      if (127 == get_password_ix[cnt_1])
        get_password_ix[cnt_1] = (0 >= cnt_1) ? 126 : get_password_ix[cnt_1 - 1];
    }
    char[] get_password_cx = new char[15];
    for (cnt_1 = 0;get_password_length_ci > cnt_1;cnt_1++)
    {
      get_password_cx[cnt_1] = (char)get_password_ix[cnt_1];
      if ('\\' == get_password_cx[cnt_1])
        get_password_cx[cnt_1] = 'y';
    }
    return new string(get_password_cx);
  } // pwd15_s
} // class password_l
