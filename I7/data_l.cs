/*
 * Holds one named value with its text, type code, layout lengths, display font and brushes, plus
 * many free string attributes. Every constructor except the empty one copies the font and a cloned
 * brush from the z_l instance passed in and upper-cases the name. set_color_Brush_n turns colour
 * text into a brush, and set_i stores input into data_s by type code, checking lengths and
 * returning a status with any message in z_ni.err_s.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class data_l {
    public Font Font_n;
    public Brush Brush_n, org_Brush_n, save_Brush_n;

    public string data_s = "", data_save_s = "", name_s = "", title_s = "", select_s = "",
        section1_s = "", section2_s = "", check1_s = "", check2_s = "", click_s = "",
        message_s = "", type1_s = " ", alias_s = "",
        where_s = "",
        font_s;
    public int line = 0, column = 0, length0 = 0, length1 = 0, length2 = 0, filler = 1, left_cnt = -1;
    public char mark1_c = ' ', mark2_c = ' ';
    public string mark3_s = "", mark4_s = "";
    public int mark5 = 0;
    public string dictionary_check_s = "", dictionary_table_s= "", dictionary_left_s = "";

    public string input_s = "";
    public char type2_c = ' ';

    public data_l() {
    }

    public data_l(z_l z_ni) {
        init_v(z_ni);
    }

    public data_l(string s_si, z_l z_ni) {
        init_v(z_ni);
        name_s = s_si.ToUpper();
    }

    public data_l(string s1_si, string s2_si, string s_si, z_l z_ni) {
        init_v(z_ni);
        name_s = s1_si.ToUpper();
        data_s = s2_si;
        // An empty type code becomes a space so that type1_s[0] in compare_save_b and set_i never
        // indexes an empty string.
        type1_s = ("" == s_si ? " " : s_si);
    }

    public data_l(string s1_si, string s2_si, string s_si, int line_ii, int column_ii, int length0_ii, int length1_ii, int length2_ii, z_l z_ni) {
        init_v(z_ni);
        name_s = s1_si.ToUpper();
        data_s = s2_si;
        type1_s = ("" == s_si ? " " : s_si);
        line = line_ii;
        column = column_ii;
        length0 = length0_ii;
        length1 = length1_ii;
        length2 = length2_ii;
    }

    /// <summary>
    /// Cloning gives this object its own brush instances, so changing them leaves the brushes held
    /// by z_l untouched.
    /// </summary>
    void init_v(z_l z_ni) {
        font_s = z_ni.font_s;
        Font_n = new Font(z_ni.Font_n, FontStyle.Regular);
        Brush_n = (Brush)z_ni.Brush_n('W').Clone();
        org_Brush_n = (Brush)z_ni.Brush_n('W').Clone();
    }

    /// <summary>
    /// Parses text longer than five characters as R&lt;n&gt;G&lt;n&gt;B&lt;n&gt;, with
    /// case-insensitive letters in that order. For example, "R10G20B300" gives red 10, green 20 and
    /// blue clamped to 255. A part that fails to parse stays 255, and an out-of-order letter or a
    /// non-digit stops the scan and falls back.
    /// </summary>
    public System.Drawing.Brush set_color_Brush_n(string s_si, z_l z_ni) {
        int a = 0, i = 0, red_i = 255, green_i = 255, blue_i = 255;
        if (5 < s_si.Length) {
            for (int ab = 0; ab != s_si.Length; ab++) {
                if ('R' == s_si.ToUpper()[ab]) {
                    if (0 != a) {
                        break;
                    }
                    a++;
                    i = ab + 1;
                } else if ('G' == s_si.ToUpper()[ab]) {
                    if (1 != a) {
                        break;
                    }
                    try {
                        red_i = Convert.ToInt32(s_si.Substring(i, ab - i));
                    } catch (Exception) {
                    }
                    if (255 < red_i) red_i = 255;
                    a++;
                    i = ab + 1;
                } else if ('B' == s_si.ToUpper()[ab]) {
                    if (2 != a) {
                        break;
                    }
                    try {
                        green_i = Convert.ToInt32(s_si.Substring(i, ab - i));
                    } catch (Exception) {
                    }
                    if (255 < green_i) green_i = 255;
                    a++;
                    i = ab + 1;
                } else if ('0' > s_si[ab] || '9' < s_si[ab]) {
                    break;
                }
                // This brush is built only on the last character and only after all three letters
                // were seen.
                if (s_si.Length - 1 == ab) {
                    if (3 != a) {
                        break;
                    }
                    try {
                        blue_i = Convert.ToInt32(s_si.Substring(i, ab - i + 1));
                    } catch (Exception) {
                    }
                    if (255 < blue_i) blue_i = 255;
                    return new SolidBrush(Color.FromArgb(red_i, green_i, blue_i));
                }
            }
        }

        // The fallback uses the z_l brush keyed by the first character, or by a space when the
        // text is empty.
        return (Brush)z_ni.Brush_n("" == s_si ? ' ' : s_si[0]).Clone();
    }

    public void color_v(string s_si, z_l z_ni) {
        Brush_n = set_color_Brush_n(s_si, z_ni);
    }

    /// <summary>
    /// set_color_Brush_n runs twice, so the original and current brushes are separate objects.
    /// </summary>
    public void org_color_v(string s_si, z_l z_ni) {
        org_Brush_n = set_color_Brush_n(s_si, z_ni);
        color_v(s_si, z_ni);
    }

    public bool compare_save_b(string s_si, z_l z_ni) {
        string a = "";

        // True when z_ni.compare returns 0 for the input against data_save_s under this type code.
        if (0 == z_ni.compare(ref a, s_si, type1_s[0], 0, 1, 0, data_save_s)) return true;

        return false;
    }

    /// <summary>
    /// The status is 0 for success, 5 for a length or underflow problem and 9 for a failed
    /// conversion or an overflow.
    /// </summary>
    public int set_i(string s_si, z_l z_ni) {
        int a = 0, i = 0;
        double j = 0;
        decimal x = 0;

        // For decimal types, a ends up as the count of characters before the point.
        if ((z_ni.equal_b(type1_s, "+", "-"))) {
            if (!z_ni.to_decimal_b(ref x, s_si, type1_s[0], 1)) return 9;
            data_s = z_ni.numeric_revision_s(x.ToString());
            if (-1 == (a = data_s.IndexOf('.'))) {
                a = data_s.Length;
                goto L0;
            }
            if (0 == length2) {
                data_s = data_s.Substring(0, a);
            } else {
                // Here the fraction is cut to length2 digits and the code falls through to record
                // an underflow. For example, "12.345" with length2 2 becomes "12.34" with status
                // 5.
                if (length2 >= data_s.Length - (a + 1)) goto L0;
                data_s = data_s.Substring(0, a + length2 + 1);
            }
        } else {
            // For "F", a stays 0, so the overflow check at L0 counts only length2.
            if ("F" == type1_s) {
                if (!z_ni.to_double_b(ref j, s_si, 1)) return 9;
                data_s = j.ToString();
                goto L0;
            } else {
                data_s = s_si;
                if (0 == length1) return 0;
                // For other types, data_s keeps the reshaped text even when status 5 is returned.
                data_s = z_ni.set_form_length_s(s_si, length1);
                if (s_si != data_s) {
                    z_ni.err_s = "Length Over[" + name_s + "=" + s_si + "]";
                    return 5;
                }
                return 0;
            }
        }
        z_ni.err_s = "Under Flow[" + name_s + "=" + s_si + "]" + length2;
        i = 5;

    // The width is the integer part plus length2, not counting a leading '-' in the input. It is
    // checked against length1 only when length1 is nonzero.
    L0:
        if (!(0 == length2)) a += length2;
        if (s_si.StartsWith("-")) a--;
        if (0 != length1 && a > length1) {
            z_ni.err_s = "Over Flow[" + name_s + "=" + s_si + "]" + length1;
            return 9;
        }

        return i;
    }
}
