/*
 * Keeps paint_l items sorted by row, then column, and repaints them in that order so each item can
 * fill the background gap from the previous one through shared ref state. After all items are
 * drawn on screen, it clears the rest of each remaining row down to form_y_max, then repositions
 * the caret. add_v replaces an item in the same cell or inserts it before the first later one.
 */
using System.Collections;
using System.Drawing;

public class paint_list_l {

public ArrayList paint_a = new ArrayList();

public void on_paint_v(AppContext z_ni) {
z_ni.Graphics_n = z_ni.sc_n.CreateGraphics();
on_paint_v(z_ni, z_ni.Graphics_n, 0, z_ni.X_WIDTH, z_ni.Y_HIGH, null, 0, 0, 0);
}

public void on_paint_v(AppContext z_ni,
                Graphics Graphics_ni, int printer_ii,
                float xx_fi, float yy_fi, Font Font_ni, float left_fi, float top_fi, float right_fi) {
float old_xx_fr = 0, old_yy_fr = 0, old_x_fr = 0;
// Right edge used for row fills: form_x_max columns of xx_fi+1 pixels each.
float end_x = z_ni.program_n.form_x_max * (xx_fi + 1);
int i;
for(i = 0; i < paint_a.Count; i++) {
    ((paint_l)paint_a[i]).on_paint_v(z_ni, ref old_xx_fr, ref old_yy_fr, ref old_x_fr, end_x, Graphics_ni, printer_ii, xx_fi, yy_fi, Font_ni, left_fi, top_fi, right_fi);
    }
while(0 == printer_ii) {
    if(old_yy_fr > z_ni.program_n.form_y_max) break;
    try {Graphics_ni.FillRectangle(z_ni.Brush_nx[z_ni.BACKCOLOR], old_x_fr + left_fi, yy_fi * (old_yy_fr - 1) - 1 + top_fi, end_x -old_x_fr, yy_fi);}
    catch(System.Exception) {}
    old_x_fr = 0;
    old_yy_fr++;
    }
z_ni.program_n.keyboard_n.caret_v();
}

public void remove_v(int y_ii) {
// a-- keeps the index on the element that shifted into the removed slot.
for(int a = 0; a < paint_a.Count; a++) if(y_ii == ((paint_l)paint_a[a]).Row) {paint_a.RemoveAt(a); a--;}
}

public void add_v(string data_si, int y_ii, int x_ii, int length_ii, string font_si, Font Font_ni, Brush Brush_ni, AppContext z_ni) {
// Tabs and line breaks become '?' so each item stays on one line.
data_si = data_si.Replace('\t', '?').Replace('\r', '?').Replace('\n', '?');
for(int a = 0; a < paint_a.Count; a++) {
    paint_l paint_n = (paint_l)paint_a[a];
    if(y_ii > paint_n.Row || (y_ii == paint_n.Row && x_ii > paint_n.Column)) continue;
    if(y_ii == paint_n.Row && x_ii == paint_n.Column) paint_n.set_b(y_ii, x_ii, length_ii, data_si, font_si, Font_ni, Brush_ni, z_ni);
    else paint_a.Insert(a, new paint_l(y_ii, x_ii, length_ii, data_si, font_si, Font_ni, Brush_ni, z_ni));
    return;
    }

paint_a.Add(new paint_l(y_ii, x_ii, length_ii, data_si, font_si, Font_ni, Brush_ni, z_ni));
}

public void clear_v() {paint_a.Clear();}

}
