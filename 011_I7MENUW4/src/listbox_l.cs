/*
 * Provides a popup form that lists the allowed values for the field being edited and fills the
 * chosen value into the keyboard buffer. listbox builds the flat list data_a from the field's
 * check strings or a SELECT query, then sizes, places and shows the form. key_down_b, position_b
 * and the mouse and key handlers all route a selection through set_b, which checks its length and
 * writes it. When the check string holds brackets, no list is shown: PopupState 1 makes check_b
 * test the typed value against check1_s instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class listbox_l : Form {
AppContext z_n;

int x;
int xl;
int y;
int yl;
int length_max;
int col = 0;
int[] length_max_ix = new int[2];
int check_cnt;
char check_c;

Point point;

public listbox2_l listbox_n;
/// <summary>
/// Flat list read in strides of offset: the value at a, and its comment at a + 1 when offset is 2.
/// </summary>
public System.Collections.ArrayList data_a = new System.Collections.ArrayList();
/// <summary>
/// -1 means no list, 0 means the bracket check in check1_s, and 1 or 2 is the stride through
/// data_a.
/// </summary>
public int offset = -1;
public int now_cnt = -1;
public int PopupState = 0;
public string comment_s = "";
public string check1_s = "";

public listbox_l(AppContext z_ni) {
z_n = z_ni;

listbox_n = new listbox2_l(z_ni);
ShowInTaskbar=false;
listbox_n.BorderStyle = BorderStyle.None;
listbox_n.Location = new Point(0, 1);
listbox_n.ItemHeight = z_n.Y_HIGH - z_n.geta_font_high;
listbox_n.Name = "LISTBOX";
listbox_n.TabIndex = 0;
Load += new System.EventHandler(this.on_load_v);
ControlBox = false;
ShowIcon = false;
MaximizeBox = false;
MinimizeBox = false;
this.Controls.Add(listbox_n);
this.ResumeLayout();
z_n.form_n.AddOwnedForm(this);
}

void on_load_v(object o_ni, EventArgs e_ni) {
listbox_n.MouseDown += new MouseEventHandler(listbox_mouse_down_v);
listbox_n.KeyUp += new KeyEventHandler(listbox_key_up_v);
}

void listbox_mouse_down_v(object o_ni, MouseEventArgs e_ni) {
// In START or JUDGE mode a click commits like Enter, otherwise it commits like Tab.
set_b(z_n.equal_b(z_n.program_n.now_kind_s, "START", "JUDGE") ? Keys.Enter : Keys.Tab);
try {z_n.program_n.keyboard_n.caret_set_v();} catch(Exception) {}
}

void listbox_key_up_v(object o_ni, System.Windows.Forms.KeyEventArgs e_ni) {
if(Keys.Escape == e_ni.KeyCode) {z_n.sc_n.Focus(); z_n.sw_focus = z_n.FOCUS_ON_TO_ON;}
else set_b(Keys.Enter == e_ni.KeyCode ? Keys.Enter : Keys.None);
}

public bool key_down_b(Keys Keys_ni) {
if(Keys.Escape == Keys_ni) {
    z_n.sc_n.main_v(Keys_ni, false, 1);
    return true;
    }
if(0 > offset) return false;
if(0 == offset) return check_b();

int a, j;
// Page Down and Page Up step one row and wrap. With 6 entries and offset 2, Page Up from row 0
// gives a = 4 and lands on row 2.
if(Keys.Next == Keys_ni) {
    now_cnt = j = now_cnt + 1;
    a = j * offset;
    if(data_a.Count <= a) {
        now_cnt = j = 0; a = j;
        }
    }
else if(Keys.Prior == Keys_ni) {
    now_cnt = j = now_cnt - 1;
    a = j * offset;
    if(0 > a) {
        a = data_a.Count - offset;
        now_cnt = a / offset;
        }
    }
else {
    // Other keys clear row 0's selection so set_b falls back to matching the typed text.
    if(Keys.Enter == Keys_ni || Keys.Tab == Keys_ni || Keys.Down == Keys_ni) return set_b(Keys_ni);
    if(0 < listbox_n.Items.Count) listbox_n.SetSelected(0, false);
    goto L0;
    }
// The "\0" row, added when a query returns no rows, is never selected.
if("\0" != (string)data_a[now_cnt]) listbox_n.SetSelected(now_cnt, true);
else return true;
L0:

return set_b(Keys.None);
}

public bool position_b() {
int a;
string i = z_n.program_n.keyboard_n.key_s();
comment_s = "";
if(1 == PopupState) return check_b();
// Only the first column of each row is compared with the typed text.
for(a = 0; data_a.Count > a; a += offset) if((string)data_a[a] == i) {
    now_cnt = listbox_n.SelectedIndex = a / offset;
    if(2 == offset && data_a.Count > a + 1) comment_s = (string)data_a[a + 1];
    return true;
    }
try {listbox_n.SetSelected(0, false);} catch(Exception) {}
return false;
}

public bool set_b(Keys Keys_ni) {
// SelectedIndex is -1 when nothing is selected, which makes a negative and starts a search for the
// typed text. If no entry matches, the loop ends with a equal to Count and the method returns
// false.
int a = listbox_n.SelectedIndex * offset;
if(0 > a) {
    string i = z_n.program_n.keyboard_n.key_s();
    for(a = 0; data_a.Count > a; a += offset) if(i == (string)data_a[a]) break;
    }
if(0 > a || data_a.Count <= a) return false;
if(2 == offset && data_a.Count > a + 1) comment_s = (string)data_a[a + 1]; else comment_s = "";
// Rejects a value longer than length0, and one shorter than length2 unless type1_s is "+", "-" or
// "F".
if(z_n.program_n.now_n.length0 < ((string)data_a[a]).Length) return false;
if(0 < z_n.program_n.now_n.length2 && ((string)data_a[a]).Length < z_n.program_n.now_n.length2 && "+" != z_n.program_n.now_n.type1_s && "-" != z_n.program_n.now_n.type1_s && "F" != z_n.program_n.now_n.type1_s) return false;
z_n.program_n.keyboard_n.auto_v(1, (string)data_a[a]);
if(Keys.Enter != Keys_ni) {
	z_n.sw_on_keyboard = 1;	
}
// Fails when the keyboard buffer does not end up holding the value.
if((string)data_a[a] != z_n.program_n.keyboard_n.key_s()) return false;
// Enter and Tab are passed to the screen handler after the value is written, so the caller gets
// false. None and Down just report success.
if(Keys.None != Keys_ni && Keys.Down != Keys_ni) {
    z_n.sc_n.main_v(Keys_ni, false, 1);
    return false;
    }
return true;
}

public void clear_v() {
// The form is hidden only when it is shown (state 2).
if(2 == PopupState) {
    this.Hide();
    z_n.sw_mouse = 2;
    }
PopupState = 0;
listbox_n.sw_listbox_focus = 0;
}

/// <summary>
/// Returns 9 on error, 1 when no list is shown (no check, or the bracket check), and 0 once the
/// list is built.
/// </summary>
public int listbox(int line, int column, Keys Keys_ni) {
int a, i;
string j = "";

clear_v();
data_a.Clear();
comment_s = "";
check1_s = "";
offset = now_cnt = -1;
length_max_ix[0] = length_max_ix[1] = 0;

if(!z_n.edit_b(ref j, z_n.program_n.now_n.check2_s)) return 9;
// check2_s comes first. check1_s is read only when check2_s is empty, and never in START mode.
if("" == j && "START" != z_n.program_n.now_kind_s) {
	if(!z_n.edit_b(ref j, z_n.program_n.now_n.check1_s)) return 9;
	if("" == j) return 1;
	if(-1 != j.IndexOf('(')) {
		// The "}" terminator is what lets check_b detect the end of the last item.
		check1_s = j + "}";
		PopupState = 1;
		offset = 0;
		return 1;
		}
	offset = 1;
	foreach(string s_s in j.Split(new char[] {','})) data_a.Add(s_s.Trim());
	}
else {
	// A plain check2_s is read as value,comment pairs, for example "A,Apple,B,Banana".
	offset = 2;
	if(z_n.equal_left_b("SELECT ", j)) {
		if(0 != z_n.sql_n.sql_usr(data_a, j, z_n.inp_out_s)) return 9;
		// "\0" placeholders keep data_a non-empty when the query returns no rows.
		if(0 == z_n.db_record_cnt) {data_a.Add("\0"); if(2 == z_n.db_column_cnt) data_a.Add("\0");}
		if(1 > z_n.db_column_cnt || 2 < z_n.db_column_cnt) {z_n.err_s = "CHECK=SELECT ...Row count(1 or 2)"; return 9;}
		offset = z_n.db_column_cnt;
		}
	else foreach(string s_s in j.Split(new char[] {','})) data_a.Add(s_s.Trim());
	}

// i cycles through the columns, so length_max_ix holds the widest value and the widest comment.
// now_cnt marks the row equal to the field's current data.
for(a = i = 0; data_a.Count > a; a++) {
    length_max = z_n.form_length((string)data_a[a]);
    if(0 == i && (string)data_a[a] == z_n.program_n.now_n.data_s) now_cnt = a / offset;
    if(length_max_ix[i] < length_max) length_max_ix[i] = length_max;
    i++; if(i >= offset) i = 0;
    }
// The extra 1 leaves room for "=". The width is clamped to between 12 and X_MAX characters.
length_max = length_max_ix[0] + length_max_ix[1] + 1;
if(12 > length_max) length_max = 12;
if(z_n.X_MAX < length_max) length_max = z_n.X_MAX;
xl = z_n.X_WIDTH * (length_max + 1);
a = data_a.Count / offset;
if(0 < a && "\0" == (string)data_a[0]) a = 0;
// More than 21 rows shows 22 and adds two character widths.
if(21 < a) {
    col = 22;
    xl += z_n.X_WIDTH * 2;
    }
else col = a;
y = z_n.Y_HIGH - z_n.geta_font_high;
yl = (z_n.Y_HIGH - z_n.geta_font_high) * col + 1;
// The form is placed either against the right edge (X_WIDTH * X_MAX - xl) or at x = 0, one row
// height below the main form's top.
if(z_n.X_MAX - length_max > column - z_n.program_n.scroll_y_offset || col + 3 < line)
    x = z_n.X_WIDTH * z_n.X_MAX - xl;
else
    x = 0;
listbox_n.Items.Clear();

for(a = 0; data_a.Count > a; a += offset) if("\0" != (string)data_a[a])
    listbox_n.Items.Add(
         (string)data_a[a] +
        "".PadRight(length_max_ix[0] - z_n.form_length((string)data_a[a])) +
        (1 == offset || data_a.Count <= a + 1 ? "" : "=" + data_a[a + 1]));
listbox_n.Font = z_n.Font_n;
Text = z_n.program_n.now_n.title_s;
ClientSize = new Size(xl, yl);
listbox_n.ClientSize = new Size(xl, yl);
point = z_n.form_n.DesktopLocation;
z_n.sw_on_listbox_b = true;
SetDesktopLocation(point.X + x, point.Y + y);
PopupState = 2;
// With Down, the list is laid out but not shown. After Show, size and location are applied again
// and the current row is selected.
if(Keys.Down != Keys_ni) {
    Show();
    if(0 <= now_cnt) listbox_n.SetSelected(now_cnt, true);
    ClientSize = new Size(xl, yl);
    listbox_n.ClientSize = new Size(xl, yl);
    point = z_n.form_n.DesktopLocation;
    SetDesktopLocation(point.X + x, point.Y + y);
    }
z_n.sw_on_listbox_b = false;
return 0;
}

public void move_v() {
if(0 == PopupState) return;
// Keeps the popup at the same offset when the main form moves.
point = z_n.form_n.DesktopLocation;
SetDesktopLocation(point.X + x, point.Y + y);
}

bool check_word_b(ref string s_sr, string s_si) {
int a = check_cnt;
// Scans from check_cnt to the next of the given delimiters. It returns the text before it, stores
// the delimiter in check_c and steps past it.
if(-1 == (check_cnt = check1_s.IndexOfAny(s_si.ToCharArray(), a))) return false;
check_c = check1_s[check_cnt];
s_sr = check1_s.Substring(a, check_cnt - a);
check_cnt++;
return true;
}

/// <summary>
/// Walks check1_s as comma-separated items ending in "}". Each item is a single word or
/// "(low,high)" and is tested against the typed text with compare, where 9 means error. The walk
/// returns false when the items run out.
/// </summary>
bool check_b() {
string i = "", j = "";
int a;
check_c = ' ';
check_cnt = 0;
if("" == check1_s) return true;
for(;;) {
    if(!check_word_b(ref i, "(,}")) return false;
    if('(' == check_c) {
        if("" != i) {z_n.err_s = "not Space " + i + "("; return false;}
        if(!check_word_b(ref i, ",)")) return false;
        if("" != i) {
            a = z_n.compare(ref j, z_n.program_n.keyboard_n.key_s(), z_n.program_n.now_n.type1_s[0], 0, 0, 1, i);
            // A zero on the lower bound skips the upper bound and goes to the next item.
            if(0 == a) {
                if(!check_word_b(ref i, ")")) return false;
                goto L0;
                }
            if(9 == a) return false;
            }
        if(',' == check_c) {
            if(!check_word_b(ref i, ")")) return false;
            // An empty upper bound, or any result other than 0 or 9, accepts the value.
            if("" != i) {
                a = z_n.compare(ref j, z_n.program_n.keyboard_n.key_s(), z_n.program_n.now_n.type1_s[0], 1, 0, 0, i);
                if(0 == a) goto L0;
                if(9 == a) return false;
                }
            return true;
            }
        }
    else {
        a = z_n.compare(ref j, z_n.program_n.keyboard_n.key_s(), z_n.program_n.now_n.type1_s[0], 0, 1, 0, i);
        if(0 == a) return true;
        if(9 == a) return false;
        if(',' == check_c) {continue;}
        break;
        }
L0:
    if(!check_word_b(ref i, ",}")) return false;
    // Only "," or "}" may follow a closing ")".
    if("" != i) {z_n.err_s = "not Space(" + i + ")"; return false;}
    }

return false;
}

}
