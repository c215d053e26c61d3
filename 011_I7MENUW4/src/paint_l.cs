/*
 * Holds one text item placed at a grid row and column, and draws it on a Graphics surface. set_b
 * stores the position and text, clones the font and brush, then paints at once through the short
 * on_paint_v. The long on_paint_v is meant to be called for items in row and column order, sharing
 * ref state between calls. Before drawing its own text it fills the background over the gap left
 * since the previous item ended, across any skipped rows and up to its own column. It then records
 * where its text ends for the next call.
 */
using System;
using System.Drawing;

public class paint_l {

public int Column = 0;
public int Row = 0;
public int length = 0;
public string data_s = "";

Brush Brush_n;
public Font Font_n;
public string font_s;

public paint_l(int y_ii, int x_ii, int length_ii, string data_si, string font_si, Font Font_ni, Brush Brush_ni, AppContext z_ni) {
set_b(y_ii, x_ii, length_ii, data_si, font_si, Font_ni, Brush_ni, z_ni);
}

public void on_paint_v(AppContext z_ni) {
// Passing -1 as the first ref value makes the long overload skip all gap filling and draw only
// this item.
float a = -1, i = -1, j = -1, x = -1;
on_paint_v(z_ni, ref a, ref i, ref j, x, z_ni.Graphics_n, 0, z_ni.X_WIDTH, z_ni.Y_HIGH, Font_n, 0, 0, 0);
}

public void on_paint_v(AppContext z_ni,
                ref float old_xx_fr,
                ref float old_yy_fr,
                ref float old_x_fr, float end_x,
                Graphics Graphics_ni, int printer_ii,
                float xx_fi, float yy_fi, Font Font_ni, float left_fi, float top_fi, float right_fi) {
if(null == Font_ni) Font_ni = Font_n;
int a = Column, i = Row;
if(z_ni.equal_b(1, z_ni.program_n.sw_y_scroll, z_ni.program_n.sw_x_scroll)) {
	if(!z_ni.program_n.scroll_set_b(ref a, ref i)) return;
    if(i > z_ni.program_n.form_y_max) if(0 == printer_ii || "NOT" != z_ni.program_n.program_s) return;
    if(a > z_ni.program_n.form_x_max) return;
    }

float j, x;

if(-1 == old_xx_fr) goto L0;
while(old_yy_fr < i) {
    j = old_x_fr + left_fi; x = end_x - old_x_fr;
    if(1 == printer_ii) {
        if(x + j > right_fi) x = right_fi - j;
        }
    else
        try {Graphics_ni.FillRectangle(z_ni.Brush_nx[z_ni.BACKCOLOR], j, yy_fi * (old_yy_fr - 1.0F) - 1.0F + top_fi, x, yy_fi);} catch(Exception) {}
    old_x_fr = 0;
    old_yy_fr = old_yy_fr + 1.0F;
    }
// The gap before this item on its row is filled only when it is at least one pixel wide. For
// example, with xx_fi 8, column 3 and old_x_fr 10, x is 8*2-1-10 = 5.
if(1.0F > (x = xx_fi * (a - 1) - 1.0F - old_x_fr)) goto L0;
j = old_x_fr + left_fi;
if(1 == printer_ii) {
    if(x + j > right_fi) x = right_fi - j;
    }
else
    try {Graphics_ni.FillRectangle(z_ni.Brush_nx[z_ni.BACKCOLOR], j, yy_fi * (old_yy_fr - 1) - 1 + top_fi, x, yy_fi);} catch(Exception) {}

L0:

j = xx_fi * (a - 1) - 1.0F + left_fi; x = xx_fi * (length + 1) - 1.0F;
if(1 == printer_ii) if(x + j > right_fi) x = right_fi - j;
// Records the right edge of this item's cell, so the next item on the same row fills its gap from
// here.
old_x_fr = xx_fi * (a - 1) - 1.0F + xx_fi * (length + 1) - 1.0F;

z_ni.text_renderer_b(printer_ii, Graphics_ni, data_s, a, i, Font_ni, Color.Black, Brush_n, left_fi, top_fi, length, (int)xx_fi, (int)yy_fi);
}

public void set_b(int y_ii, int x_ii, int length_ii, string data_si, string font_si, Font Font_ni, Brush Brush_ni, AppContext z_ni) {
Column = x_ii; Row = y_ii; length = length_ii; data_s = data_si;
Brush_n = (Brush)Brush_ni.Clone(); font_s = font_si; Font_n = (Font)Font_ni.Clone();
on_paint_v(z_ni);
}
}
