/*
 * Derives fixed-length printable strings from input text mixed with configuration strings from
 * AppContext. Each routine seeds integer accumulators from its key strings, then loops, updating
 * them from indexed characters and turning a masked product into a character. The 64- and
 * 32-character routines build the string when the candidate is empty. Otherwise they compare it
 * character by character, returning "NG" on the first mismatch and "OK" when all match. pwddb_s is
 * a reversible substitution whose "IN" and "OUT" modes invert each other.
 */
using System;

class password_l {

public static string ComputePassword64(string s_si, AppContext z_ni) {
if("" == s_si) return "NG";
return ComputePassword64(s_si, z_ni.setup_s, z_ni.server_name_s);
}

public static string ComputePassword64(string s_si, string compa_si, string compu_si) {
string j_s = compa_si + "elraRo" + compa_si + "valtaNia",
    t_s = compu_si + "ralneZo" + compu_si + "welviLia";
char o_c;
int a, b, f = 31, x = 0, y = 8;
string s_s = "";

x = 0;
// Accumulators are int and wrap on overflow in the default unchecked context. Negative values are
// flipped to positive before they are used as indexes.
for(; j_s.Length > x; x++) y += j_s[x] * (x + 8 + y);
x = 0;
for(; t_s.Length > x; x++) f += t_s[x] * (x + 24 + f);
int w = 0;
for(x = 0; 64 > x; x++) {
    if(y < 0) y = w - y;
    if(f < 0) f = w - f;
    a = f % j_s.Length;
    b = y % t_s.Length;
    f = j_s[a] * (x + f + 11) + (x * 8 + a * 24);
    y = t_s[b] * (x + y + 6) + x * 8 + b * 31;
    // 4064 is binary 111111100000, so masking and shifting right by 5 keeps seven bits, a code
    // from 0 to 127. For example, 3200 gives (3200 & 4064) >> 5 = 100, which is 'd'.
    o_c = (char)((4064 & ((4 * y + 11 * x) * (3 * f + 6 * x))) >> 5);

    // Codes below 33 move up by 48 into 48 to 80, and 127 becomes a space.
    if(33 > o_c) o_c += (char)48;
    if(127 == o_c) o_c = ' ';

    if("" == s_si) s_s += o_c.ToString();
    else if(o_c != s_si[x]) return "NG";
    }

if("" != s_si && 0 == s_s.Length) s_s = "OK";
return s_s;
}

public static string pwd32set_s(string s_si, AppContext z_ni) {
return pwd32_s("", s_si, z_ni.system_s + z_ni.lang_system_s);
}

public static bool pwd32check_b(string s_si, AppContext z_ni) {
// The 32-character check is keyed on the generated 64-character string, so it depends on the same
// setup_s and server_name_s.
if("OK" == pwd32_s(s_si, ComputePassword64("", z_ni.setup_s, z_ni.server_name_s), z_ni.system_s + z_ni.lang_system_s)) return true;
else return false;
}

private static string pwd32_s(string s_si, string compa_si, string compu_si) {
string j_s = compa_si,
    t_s = compu_si;
char o_c;
int a, b, x = 0, y = 11, f = 6;
string s_s = "";

x = 0;
for(; j_s.Length > x; x++) y += j_s[x] * (x + 4);
x = 0;
for(; t_s.Length > x; x++) f += t_s[x] * (x + 3);
int w = 0;
for(x = 0; 32 > x; x++) {
    if(y < 0) y = w - y;
    if(f < 0) f = w - f;
    a = f % j_s.Length;
    b = y % t_s.Length;
    f = j_s[a] * (x + f * 23) + a;
    y = t_s[b] * (x + y * 29) + b;
    o_c = (char)((4064 & ((57 * y + 24 * x) * (59 * f + 31 * x))) >> 5);

    if(33 > o_c) o_c += (char)48;
    if(127 == o_c) o_c = ' ';

    if("" == s_si) s_s += o_c.ToString();
    else if(o_c != s_si[x]) return "NG";
    }

if("" != s_si && 0 == s_s.Length) s_s = "OK";
return s_s;
}

private static string pwddb_s(string s_si, string s1_si, string s2_si, string s3_si, string out_si) {
int x = 0, y = 4, a = 3, c = 2, i, j, k, l;
string ss2_s = "1234567890",
       ss3_s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ",
       ss1_s = "abcdefghijklmnopqrstuvwxyz",
       ss0_s = " !\"#$%&'()=~|{`}*+_?><,./;:]@[-^\\",
       s_s = ss0_s + ss1_s + ss2_s + ss3_s,
       r_s = "";
int n = s_s.Length;
int o = 0;

if("IN" == out_si) {
    // IN pads the text to at least 15 characters and rotates it left by its character sum modulo
    // its length. OUT undoes this after decoding by rotating right by the same amount, since
    // rotation keeps the sum, and then trims the padding.
    s_si = s_si.PadRight(15);
    x = 0;
    for(i = 0; s_si.Length > i; i++) x += s_si[i];
    if(0 > x) x = o - x;
	x %= s_si.Length;
	if(0 != x) s_si = s_si.Substring(x) + s_si.Substring(0, x);
    }

for(i = 0; s1_si.Length > i; i++) y += s1_si[i] * (i + 11 + y) + 4;
for(i = 0; s2_si.Length > i; i++) a += s2_si[i] * (2 * i + 6 + a) + 3;
for(i = 0; s3_si.Length > i; i++) c += s3_si[i] * (3 * i + c);
for(i = 0; s_si.Length > i; i++) {
    if(y < 0) y = o - y;
    if(a < 0) a = o - a;
    if(c < 0) c = o - c;
    j = (int)a % s1_si.Length;
    k = (int)c % s2_si.Length;
    l = (int)y % s3_si.Length;
    y = s2_si[k] * (i + y + 23) + i * 11 + k * 6;
    a = (int)s3_si[l] * (i + a + 29) + (i * 4 + j * 3);
    c = s1_si[j] * (i + c + 14) + (i * 11 + l);
    // The offset x depends only on the key strings and the position i, never on the text, so IN
    // and OUT use the same shift at each i.
    x = 4 * (y + 11) - 3 * (int)(a + 6 - c);
    if(0 > x) x = o - x;
	x %= n;
    // IN adds the offset to the character's index in s_s modulo n (95), and OUT subtracts it. For
    // example, index 90 with offset 10 gives 5 on IN, and 5 minus 10 wraps back to 90 on OUT.
    j = (int)s_s.IndexOf((char)(s_si.Length > i ? s_si[i] : ' '));
    if("IN" == out_si) {
        x = j + x;
        if(x >= n) x = x - n;
        }
	else if("OUT" == out_si) {
		x = j - x;
		if(0 > x) x = x + n;
		}
    r_s += s_s[x];
    }
if("OUT" == out_si) {
	x = 0;
	for(i = 0; r_s.Length > i; i++) x += r_s[i];
	if(0 > x) x = o - x;
	if(0 != r_s.Length) x %= r_s.Length;
	if(0 != x) r_s = r_s.Substring(r_s.Length - x) + r_s.Substring(0, r_s.Length - x);
	r_s = r_s.TrimEnd();
	}
return r_s;
}

public static string ComputeDbPassword(string s_si, string s2_si, AppContext z_ni, string out_si) {
// Each mode name picks a different arrangement of system_s, server_name_s and setup_s as the three
// keys. An unknown mode returns an empty string.
if("_PASSWORD_REAL" == s2_si) return pwddb_s(s_si, z_ni.system_s + "Weltenex", z_ni.server_name_s + "WelviLia", z_ni.setup_s + "RalneZo", out_si);
if("_PASSWORD_TEST" == s2_si) return pwddb_s(s_si, z_ni.server_name_s + "JApan", z_ni.setup_s + "ValtaNia", z_ni.system_s + "ElraRo", out_si);
if("_PASSWORD_LINK" == s2_si) return pwddb_s(s_si, z_ni.setup_s + "NAgano", z_ni.system_s + "BravoRia", z_ni.server_name_s + "HAma", out_si);
return "";
}

public static string ComputePersonPassword(string person_si, string setup_si, string s_si) {
int[] w_ix, v_ix, v1_ix, y_ix;
int k, j, x = 4, y = 3, z = -1;
w_ix = new int[16];
v_ix = new int[16];
v1_ix = new int[16];
y_ix = new int[16];
char[] ss_c = new char[16];

person_si += "welvilia";
s_si += "valtania";
setup_si += "ralnezo";

k = j = 0;
// Each key string is read cyclically to fill 16 slots, with j restarting at 0 when it reaches the
// string's length.
for(; 16 > k; k++, j++) {
    if(s_si.Length <= j) j = 0;
    v_ix[k] = s_si[j] * (k + 23) * (j + 29);
    x += v_ix[k] * (j + 11);
    }
k = j = 0;
for(; 16 > k; k++, j++) {
    if(person_si.Length <= j) j = 0;
    w_ix[k] = person_si[j] * (k + 11) * (j + 4);
    y += w_ix[k] * (j + 6);
    }
k = j = 0;
for(; 16 > k; k++, j++) {
    if(setup_si.Length <= j) j = 0;
    v1_ix[k] += setup_si[j] * (k + 6) * (j + 3);
    z += v1_ix[j] - k - j;
    }

for(k = 0; 16 > k; k++) {
    for(j = 0; 16 > j; j++) {
        y_ix[k] = (int)(w_ix[j] * (x + k) / 8 - v_ix[j] * (y + j) / 24 + v1_ix[j] * (z + k + j) / 31);
        x += v_ix[j] * (k + j + 1);
        z += v1_ix[j] * (-k + j + 2);
        y += w_ix[j] * (k - j + 3);
        }
    }
for(k = 0; 16 > k; k++) {
    // Keeps bits 1 to 7 of the low byte, giving 0 to 127. Values under 32 gain 32, and 127 copies
    // the previous character (126 for the first), so every character lies in 32 to 126.
    y_ix[k] = ((y_ix[k] & 255) >> 1);
    if(32 > y_ix[k]) y_ix[k] += 32;
    if(127 == y_ix[k]) y_ix[k] = k > 0 ? (int)y_ix[k - 1] : 126;
    }
for(k = 0; 16 > k; k++) ss_c[k] = (char)y_ix[k];
return new string(ss_c);
}

public static string pwd15_setup_s(AppContext z_ni, string i_s) {return ComputePassword15("Z0" + z_ni.setup_s + "9A", z_ni.setup_s + "A90Z", i_s);}

public static string pwd15_server_name_s(AppContext z_ni, string i_s) {return ComputePassword15("valtania", z_ni.server_name_s, i_s);}

public static string ComputePassword15(string work1_si, string work2_si, string s_si) {
int[] w_ix, v_ix, v1_ix, y_ix;
int k, j, x = 9, y = 15, z = 5, pp = 0;
w_ix = new int[15];
v_ix = new int[15];
v1_ix = new int[15];
y_ix = new int[15];
char[] ss_c = new char[15];

work1_si += "lorronix";
s_si += "renneria4096123";
work2_si += "belnevio";

k = j = 0;
// Runs over all of s_si, which the suffix makes at least 15 characters. k wraps after 9, so only
// v_ix slots 0 to 9 are written, and from the second pass on pp=1 folds each slot's previous value
// into its new one.
for(j = 0, k = 0, pp = 0; s_si.Length > j; k++, j++) {
    if(9 < k) {
		k = 0;
		pp = 1;
		}
    v_ix[k] = s_si[j] * (k + 1) * (j + 2) * (0 == pp ? k : v_ix[k] + 2);
    x += v_ix[k] * (j + 3);
    }
k = j = 0;
for(; 15 > k; k++, j++) {
    if(work1_si.Length <= j) j = 0;
    w_ix[k] = work1_si[j] * (k + 4) * (j + 5);
    y += w_ix[k] * (j + 6);
    }
k = j = 0;
for(; 15 > k; k++, j++) {
    if(work2_si.Length <= j) j = 0;
    v1_ix[k] += work2_si[j] * (k + 7) * (j + 8);
    z += v1_ix[j] - k - j;
    }

for(k = 0; 15 > k; k++) {
    for(j = 0; 15 > j; j++) {
        y_ix[k] = (int)(w_ix[j] * (x + j) / 5 - v_ix[j] * (y + k) / 6 + v1_ix[j] * (z + k + j) / 7);
        x += v_ix[j] * (-k - j + 3);
        z += v1_ix[j] * (k - j + 4);
        y += w_ix[j] * (k + j + 5);
        }
    }
for(k = 0; 15 > k; k++) {
    y_ix[k] = ((y_ix[k] & 255) >> 1);
    if(32 > y_ix[k]) y_ix[k] += 32;
    if(127 == y_ix[k]) y_ix[k] = k > 0 ? (int)y_ix[k - 1] : 126;
    }
for(k = 0; 15 > k; k++) {
	ss_c[k] = (char)y_ix[k];
	// Backslash is replaced with 'y', so the result never contains one.
	if('\\' == ss_c[k]) ss_c[k] = 'y';
	}
return new string(ss_c);
}

}
