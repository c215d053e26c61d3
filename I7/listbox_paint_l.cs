/*
 * Shows a borderless pop-up list of allowed values for the current input field and paints the
 * form's text cells. listbox() builds the flat data_a array from the field's check2_s (a comma
 * list or a SELECT query), or switches to expression checking when check1_s holds parentheses.
 * key_down_b, position_b and set_b then move the selection and hand the chosen value to the
 * keyboard object through auto_v. paint_list_l keeps its cells sorted by row and column so one
 * paint pass can fill the background between consecutive cells through the shared old_* positions.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO.Ports;
using System.Data.OleDb;
using System.Data.OracleClient;
using IBM.Data.DB2;
using Npgsql;
using System.Windows.Forms;
/// <summary>
/// A focus arriving on the list is sent back to z_n.sc_n up to focus_count times; clear_v resets
/// the counter, so after three redirects the list keeps focus.
/// </summary>
public class listbox2_l
	:ListBox
{private z_l z_n;
 /// <summary>
 /// Counts redirected focus events since the last clear_v.
 /// </summary>
 public int sw_listbox_focus;
 private int focus_count= 3;
 public listbox2_l
  (z_l z_ni)
 {z_n= z_ni;
 }
 protected override void OnGotFocus
  (EventArgs e_ni)
 {if (focus_count> sw_listbox_focus)
   {sw_listbox_focus++;
    z_n.sc_n.Focus();
    z_n.sw_focus= z_n.FOCUS_ON_TO_ON;
    z_n.sw_mouse= 2;
   }
 }
}
public class listbox_l
	:Form
{private int[] length_max_ix= new int[2];
 private z_l z_n;
 private int x,xl,y,yl,col;
 private int length_max,check_cnt;
 private char check_c;
 private Point point;
 /// <summary>
 /// Flat value list: with offset 2, data_a[i] is a value and data_a[i+1] its comment; a "\0" entry
 /// marks an empty query result.
 /// </summary>
 public ArrayList data_a= new ArrayList();
 /// <summary>
 /// Entries per list row: 1 or 2 for lists, 0 for check mode, -1 when nothing is built.
 /// </summary>
 public int offset= -1;
 public int sw;
 /// <summary>
 /// Row index of the selection, so the value sits at data_a[now_cnt*offset].
 /// </summary>
 public int now_cnt= -1;
 public string comment_s= "";
 public string check1_s= "";
 public listbox2_l listbox_n;
 public listbox_l
  (z_l z_ni)
 {z_n= z_ni;
  listbox_n= new listbox2_l(z_ni);
  ShowInTaskbar= false;
  listbox_n.BorderStyle= BorderStyle.None;
  listbox_n.Location= new Point(0,1);
  // One list row is as tall as one form line minus the font offset, matching the y and yl sizing
  // in listbox().
  listbox_n.ItemHeight= z_n.Y_HIGH-z_n.geta_font_high;
  listbox_n.Name= "LISTBOX";
  listbox_n.TabIndex= 0;
  Load+= on_load_v;
  ControlBox= false;
  ShowIcon= false;
  MaximizeBox= false;
  MinimizeBox= false;
  Controls.Add(listbox_n);
  ResumeLayout();
  z_n.form_n.AddOwnedForm(this);
 }
 private void on_load_v
  (Object o_ni,EventArgs e_ni)
 {listbox_n.MouseDown+= new MouseEventHandler(listbox_mouse_down_v);
  listbox_n.KeyUp+= new KeyEventHandler(listbox_key_up_v);
 }
 /// <summary>
 /// A click takes the item under the mouse; START and JUDGE fields accept it as Enter, other fields
 /// as Tab.
 /// </summary>
 private void listbox_mouse_down_v
  (Object o_ni,MouseEventArgs e_ni)
 {set_b(z_n.equal_b(z_n.program_n.now_kind_s,"START","JUDGE")? Keys.Enter:Keys.Tab);
  try
  {z_n.program_n.keyboard_n.caret_set_v();
  }
  catch (Exception)
  {}
 }
 private void listbox_key_up_v
  (Object o_ni,KeyEventArgs e_ni)
 {if (e_ni.KeyCode== Keys.Escape)
   {z_n.sc_n.Focus();
    z_n.sw_focus= z_n.FOCUS_ON_TO_ON;
   }
  else
  set_b(e_ni.KeyCode== Keys.Enter? Keys.Enter:Keys.None);
 }
 /// <summary>
 /// Returns true when the key was consumed. Escape always goes on to sc_n; with offset 0 the key
 /// only runs check_b.
 /// </summary>
 public bool key_down_b
  (Keys Keys_ni)
 {if (Keys_ni== Keys.Escape)
   {z_n.sc_n.main_v(Keys_ni,false,1);
    return true;
   }

  if (0> offset)
   return false;

  if (offset== 0)
   return check_b();

  int i;
  // PageDown and PageUp step one row and wrap: with offset 2 and 6 entries, PageDown from row 2
  // gives i= 6, which is past the end, so the selection returns to row 0.
  if (Keys_ni== Keys.PageDown)
   {i= ++now_cnt*offset;
    if (data_a.Count<= i)
     {i= now_cnt= 0;
     }
   }
  else 
  if (Keys_ni== Keys.PageUp)
   {i= --now_cnt*offset;
    if (0> i)
     {i= data_a.Count-offset;
      // PageUp from row 0 goes to the last row: Count-offset is the last value index, and dividing
      // by offset turns it back into a row.
      now_cnt= i/offset;
     }
   }
  else 
  if (Keys_ni== Keys.Enter || Keys_ni== Keys.Tab
   || Keys_ni== Keys.Down)
   return set_b(Keys_ni);
  else
   {if (0< listbox_n.Items.Count)
     listbox_n.SetSelected(0,false);
    // Any other key clears the highlight on the first row and tries to take a value from the
    // selection or the typed text.
    return set_b(Keys.None);
   }
  // The placeholder test reads data_a at now_cnt; if that element is "\0" the key is consumed with
  // nothing selected.
  if ("\0"!= (string) data_a[now_cnt])
   listbox_n.SetSelected(now_cnt,true);
  else 
  return true;
 
  return set_b(Keys.None);
 }
 /// <summary>
 /// Selects the row whose value equals the typed text and loads its comment; in check mode it
 /// validates instead.
 /// </summary>
 public bool position_b()
 {int i;
  string s;

  s= z_n.program_n.keyboard_n.key_s();
  comment_s= "";
  if (sw== 1)
   return check_b();

  for (i= 0; data_a.Count> i; i+= offset)
   {if ((string) data_a[i]== s)
     {int j;
      j= i/offset;
      listbox_n.SelectedIndex= j;
      now_cnt= j;
      if (offset== 2 && data_a.Count> i+1)
       comment_s= (string) data_a[i+1];

      return true;
     }
   }

  // SetSelected throws on an empty list, so the exception is swallowed.
  try
  {listbox_n.SetSelected(0,false);
  }
  catch (Exception)
  {}
  return false;
 }
 public bool set_b
  (Keys Keys_ni)
 {int i;
  string s;

  // When no row is selected the negative index sends the lookup to the typed text; if nothing
  // matches, i ends at Count and the call returns false.
  i= listbox_n.SelectedIndex*offset;
  if (i< 0)
   {s= z_n.program_n.keyboard_n.key_s();
    for (i= 0; data_a.Count> i; i+= offset)
     {if (s== (string) data_a[i])
       break;
     }
   }

  if (0> i || i>= data_a.Count)
   return false;

  if (offset== 2 && data_a.Count> i+1)
   comment_s= (string) data_a[i+1];
  else
  comment_s= "";
  // The value must fit the field's length0, and it must reach length2 unless type1_s is "+", "-"
  // or "F".
  if (((string) data_a[i]).Length> z_n.program_n.now_n.length0)
   return false;

  if (z_n.program_n.now_n.length2> 0 && ((string) data_a[i]).Length< z_n.program_n.now_n.length2
   && "+"!= z_n.program_n.now_n.type1_s && "-"!= z_n.program_n.now_n.type1_s
   && "F"!= z_n.program_n.now_n.type1_s)
   return false;

  // auto_v writes the value into the field; returning false when key_s differs afterwards treats a
  // refused write as no selection.
  z_n.program_n.keyboard_n.auto_v(1,(string) data_a[i]);
  if (Keys_ni!= Keys.Enter)
  z_n.sw_on_keyboard= z_n.SW_ON;
  if ((string) data_a[i]!= z_n.program_n.keyboard_n.key_s())
  return false;

  // None and Down stay in the list; Enter or Tab goes to sc_n to leave the field, and false is
  // returned.
  switch (Keys_ni)
  {case Keys.None:
   case Keys.Down:
    return true;
  }

  z_n.sc_n.main_v(Keys_ni,false,1);
  return false;
 }
 /// <summary>
 /// Hides the window only when it was shown (sw 2), and resets the focus redirect counter.
 /// </summary>
 public void clear_v()
 {if (sw== 2)
   {Hide();
    z_n.sw_mouse= 2;
   }
  sw= 0;
  listbox_n.sw_listbox_focus= 0;
 }
 /// <summary>
 /// Returns 0 after building the list, 1 when no list is needed or check mode was set, and 9 on an
 /// edit or query error.
 /// </summary>
 public int listbox(int line,int column,Keys Keys_ni)
 {int i,j;
  string s= "";
  bool select_b= false;

  clear_v();
  data_a.Clear();
  comment_s= "";
  check1_s= "";
  now_cnt= offset= -1;
  length_max_ix[0]= length_max_ix[1]= 0;
  if (!z_n.edit_b(ref s,z_n.program_n.now_n.check2_s))
  return 9;
  // A non-empty check2_s, or any START field, gives value and comment pairs; a SELECT query
  // instead sets offset to its column count.
  if (""!= s || "START"== z_n.program_n.now_kind_s)
   {offset= 2;
    if (z_n.equal_left_b("SELECT ",s))
     {if (z_n.sql_n.sql_usr(data_a,s,z_n.inp_out_s)!= 0)
       return 9;

      if (z_n.db_record_cnt== 0)
       {data_a.Add("\0");
        if (z_n.db_column_cnt== 2)
         data_a.Add("\0");
       }
      if (1> z_n.db_column_cnt || z_n.db_column_cnt> 2)
       {z_n.err_s= "CHECK=SELECT ...Row count(1 or 2)";
        return 9;
       }
      offset= z_n.db_column_cnt;
      select_b= true;
     }
   }
  else
   {if (!z_n.edit_b(ref s,z_n.program_n.now_n.check1_s))
     return 9;
    if (""== s)
     return 1;
    // A '(' makes check1_s a range expression: '}' is appended as the end mark and key_down_b
    // calls check_b.
    if ((i= s.IndexOf('('))!= -1)
     {check1_s= s+"}";
      sw= 1;
      offset= 0;
      return 1;
     }
    offset= 1;
   }
  if (!select_b)
   {string[] work;
    work= s.Split(',');
    for (i= 0; i< work.Length; i++)
     data_a.Add(work[i].Trim());
   }

  // j cycles over the columns of one row, so length_max_ix ends with the widest value and the
  // widest comment.
  i= j= 0;
  for (; i< data_a.Count; i++)
   {length_max= z_n.form_length((string) data_a[i]);
    if (j== 0 && (string) data_a[i]== z_n.program_n.now_n.data_s)
     now_cnt= i/offset;
    if (length_max_ix[j]< length_max)
     length_max_ix[j]= length_max;
    if (++j>= offset)
     j= 0;
   }
  
  // Width is both columns plus the "=" separator, between 12 and X_MAX characters: values of 5 and
  // comments of 8 give 14, so xl is 15 character widths.
  length_max= length_max_ix[0]+length_max_ix[1]+1;
  if (length_max< 12)
   length_max= 12;
  if (z_n.X_MAX< length_max)
   length_max= z_n.X_MAX;
  xl= z_n.X_WIDTH*(length_max+1);

  // An empty query result counts as zero rows; more than 21 rows caps the height at 22 and widens
  // the window by two character widths.
  i= data_a.Count/offset;
  if (i> 0 && "\0"== (string) data_a[0])
   i= 0;
  if (i<= 21)
   col= i;
  else
  {col= 22;
   xl+= z_n.X_WIDTH*2;
  }
  y= z_n.Y_HIGH-z_n.geta_font_high;
  yl= (z_n.Y_HIGH-z_n.geta_font_high)*col+1;
  // The list goes to the form's right edge when the field column leaves room for it or the field
  // line is below the list rows plus three; otherwise it goes to the left edge.
  if (z_n.X_MAX-length_max> column-z_n.program_n.scroll_y_offset
   || col+3< line)
   x= z_n.X_WIDTH*z_n.X_MAX-xl;
  else
  x= 0;
  listbox_n.Items.Clear();
  // Each row shows its value padded to the value column width, then "=" and the comment when rows
  // are pairs; placeholder rows are left out.
  for (i= 0; data_a.Count> i; i+= offset)
   {if ("\0"!= (string) data_a[i])
     listbox_n.Items.Add((string) data_a[i]+
      "".PadRight(length_max_ix[0]-
      z_n.form_length((string) data_a[i]))+
      (offset!= 1 && data_a.Count> i+1?
      "="+(string) data_a[i+1]:""));
   }

  listbox_n.Font= z_n.Font_n;
  Text= z_n.program_n.now_n.title_s;
  ClientSize= new Size(xl,yl);
  listbox_n.ClientSize= new Size(xl,yl);
  point= z_n.form_n.DesktopLocation;

  z_n.sw_on_listbox_b= true;
  SetDesktopLocation(point.X+x,point.Y+y);
  sw= 2;
  // A Down key builds the list and sets sw 2 without showing the window.
  if (Keys_ni!= Keys.Down)
   {Show();
    if (0<= now_cnt)
    listbox_n.SetSelected(now_cnt,true);
    // Size and position are set again once the window is shown.
    ClientSize= new Size(xl,yl);
    listbox_n.ClientSize= new Size(xl,yl);
    point= z_n.form_n.DesktopLocation;
    SetDesktopLocation(point.X+x,point.Y+y);
   }

  z_n.sw_on_listbox_b= false;
  return 0;
 }
 /// <summary>
 /// Keeps the pop-up at the same offset from the owner form.
 /// </summary>
 public void move_v()
 {if (sw== 0)
   return;

  point= z_n.form_n.DesktopLocation;
  SetDesktopLocation(point.X+x,point.Y+y);
 }
 /// <summary>
 /// Reads check1_s from check_cnt up to the next delimiter in s_si, stores the delimiter in check_c
 /// and moves past it; false means none is left.
 /// </summary>
 private bool check_word_b
  (ref string s_sr,string s_si)
 {int i;

  i= check_cnt;
  if ((check_cnt= check1_s.IndexOfAny(
      s_si.ToCharArray(),i))== -1)
   return false;
  check_c= check1_s[check_cnt];
  s_sr= check1_s.Substring(i,check_cnt-i);
  check_cnt++;
  return true;
 }
 /// <summary>
 /// For "A,(1,9)}" the tokens are "A" ended by ',', "" by '(', "1" by ',', "9" by ')' and "" by
 /// '}'. A result of 9 from compare always fails the check.
 /// </summary>
 private bool check_b()
 {string s1,s2;
  int i;
  s1= s2= "";
  check_c= ' ';
  check_cnt= 0;
  if (""== check1_s)
   return true;
  while (true)
   {if (!check_word_b(ref s1,"(,}"))
     return false;
    // A range must begin right after a delimiter; a lower bound that compares as 0 skips its upper
    // bound.
    if (check_c== '(')
     {if (""!= s1)
       {z_n.err_s= "not Space ("+s1+"(";
        return false;
       }
      if (!check_word_b(ref s1,",)"))
       return false;
      if (""!= s1)
       {if ((i= z_n.compare(ref s2,z_n.program_n.keyboard_n.key_s(),
          z_n.program_n.now_n.type1_s[0],0,0,1,s1))== 0)
         {if (!check_word_b(ref s1,")"))
           return false;
         }
        else
        if (i== 9)
         return false;
       }
      // An empty upper bound accepts the input; any other result except 0 ends the check.
      if (check_c== ',')
       {if (!check_word_b(ref s1,")"))
         return false;
        if (""== s1)
         return true;
        if ((i= z_n.compare(ref s2,z_n.program_n.keyboard_n.key_s(),
           z_n.program_n.now_n.type1_s[0],1,0,0,s1))!= 0)
         return i!= 9;
       }
     }
    else
    {if ((i= z_n.compare(ref s2,z_n.program_n.keyboard_n.key_s(),
       z_n.program_n.now_n.type1_s[0],0,1,0,s1))== 0)
      return true;
     // A plain term with a result other than 0 or 9 passes on to the next term only after a ',';
     // after '}' the check fails.
     if (i== 9)
      return false;
     if (check_c== ',')
      continue;
     break;
    }
    // Only a ',' or the closing '}' may follow a range.
    if (!check_word_b(ref s1,",}"))
     return false;
    if (""!= s1)
     {z_n.err_s= "not Space("+s1+")";
      return false;
     }
   }

  return false;
 }
}
/// <summary>
/// One text cell at 1-based row y and column x, length characters wide, with its own cloned font
/// and brush.
/// </summary>
public class paint_l
{public int x,y,length;
 private Brush Brush_n;
 public Font Font_n;
 public string font_s;
 public string data_s= "";
 public paint_l(int y_ii,int x_ii,int length_ii,
  string data_si,string font_si,Font Font_ni,Brush Brush_ni,z_l z_ni)
 {set_b(y_ii,x_ii,length_ii,data_si,font_si,Font_ni,Brush_ni,z_ni);
 }
 /// <summary>
 /// Repaints this cell alone; the -1 start values turn off background filling between cells.
 /// </summary>
 public void on_paint_v
  (z_l z_ni)
 {float old_xx_fr= -1;
  float old_yy_fr= -1;
  float old_x_fr= -1;
  float old_length_fr= -1;
  on_paint_v(z_ni,ref old_xx_fr,ref old_yy_fr,ref old_x_fr,old_length_fr,z_ni.Graphics_n,0,z_ni.X_WIDTH,z_ni.Y_HIGH,Font_n,0,0,0);
 }
 /// <summary>
 /// The old_* values carry the end of the previous cell from call to call so the gap up to this
 /// cell is filled with the back color. With printer_ii 1 the fill widths are only clipped to
 /// right_fi and nothing is drawn.
 /// </summary>
 public void on_paint_v
  (z_l z_ni,ref float old_xx_fr,ref float old_yy_fr,ref float old_x_fr,
   float end_x,Graphics Graphics_ni,int printer_ii,
   float xx_fi,float yy_fi,Font Font_ni,float left_fi,float top_fi,float right_fi)
 {int xx_i,yy_i;
  float old_length_fr,xx_fr;

  if (Font_ni== null)
   Font_ni= Font_n;

  xx_i= x;
  yy_i= y;

  if (z_ni.equal_b(1,z_ni.program_n.sw_y_scroll,z_ni.program_n.sw_x_scroll))
   {if (!z_ni.program_n.scroll_set_b(ref xx_i,ref yy_i))
     return;

    // Cells below the form are skipped, except when printing with program_s "NOT".
    if (yy_i> z_ni.program_n.form_y_max)
     {if (printer_ii== 0 || z_ni.program_n.program_s!= "NOT")
       return;
     }
    if (xx_i> z_ni.program_n.form_x_max)
     return;
   }

  // Rows between the previous cell and this one are filled to end_x; each fill starts at column 0
  // after the first row.
  if (old_xx_fr!= -1)
   {while (old_yy_fr< yy_i)
     {xx_fr= old_x_fr+left_fi;
      old_length_fr= end_x-old_x_fr;
      if (printer_ii== 1)
       {if (xx_fr+old_length_fr> right_fi)
        old_length_fr= right_fi-xx_fr;
       }
      else
       {try
        {Graphics_ni.FillRectangle(z_ni.Brush_nx[z_ni.BACKCOLOR],
         xx_fr,-1+top_fi+yy_fi*(old_yy_fr-1),
         old_length_fr,yy_fi);
        }
        catch (Exception)
        {}
       }
      old_x_fr= 0;
      old_yy_fr++;
     }
    // Fills the rest of the current row from the previous cell's end to this cell's start, if that
    // is at least one pixel.
    old_length_fr= xx_fi*(xx_i-1)-1-old_x_fr;
    if (1<= old_length_fr)
     {xx_fr= old_x_fr+left_fi;
      if (printer_ii== 1)
       {if (xx_fr+old_length_fr> right_fi)
        old_length_fr= right_fi-xx_fr;
       }
      else
      {try
       {Graphics_ni.FillRectangle(z_ni.Brush_nx[z_ni.BACKCOLOR],
        xx_fr,-1+top_fi+yy_fi*(old_yy_fr-1),
        old_length_fr,yy_fi);
       }
       catch (Exception)
       {}
      }
     }
   }

  // With an 8-pixel width, x 3 and length 4, the cell starts at 15 and is 39 wide, so old_x_fr
  // becomes 54 for the next cell.
  xx_fr= xx_fi*(xx_i-1)-1+left_fi;
  old_length_fr= xx_fi*(length+1)-1;
  if (printer_ii== 1)
   {if (xx_fr+old_length_fr> right_fi)
    old_length_fr= right_fi-xx_fr;
   }
  old_x_fr= xx_fi*(xx_i-1)-1+xx_fi*(length+1)-1;
  z_ni.text_renderer_b(printer_ii,Graphics_ni,
   data_s,xx_i,yy_i,Font_ni,Color.Black,Brush_n,
   left_fi,top_fi,length,(int) xx_fi,(int) yy_fi);
 }
 public void set_b(int y_ii,int x_ii,int length_ii,
  string data_si,string font_si,Font Font_ni,Brush Brush_ni,z_l z_ni)
 {x= x_ii;
  y= y_ii;
  length= length_ii;
  data_s= data_si;
  Brush_n= (Brush) Brush_ni.Clone();
  font_s= font_si;
  Font_n= (Font) Font_ni.Clone();
  on_paint_v(z_ni);
 }
}
/// <summary>
/// Cells are kept in row and column order, which the gap filling in paint_l depends on.
/// </summary>
public class paint_list_l
{public ArrayList paint_a= new ArrayList();
 public paint_list_l()
 {}
 /// <summary>
 /// Stores a new Graphics for sc_n in z_ni.Graphics_n, which single-cell repaints also draw with.
 /// </summary>
 public void on_paint_v
  (z_l z_ni)
 {z_ni.Graphics_n= z_ni.sc_n.CreateGraphics();
  on_paint_v(z_ni,z_ni.Graphics_n,0,z_ni.X_WIDTH,z_ni.Y_HIGH,null,0,0,0);
 }
 public void on_paint_v
  (z_l z_ni,Graphics Graphics_ni,int printer_ii,
   float xx_fi,float yy_fi,Font Font_ni,float left_fi,float top_fi,float right_fi)
 {float old_xx_fr,old_yy_fr,old_x_fr,end_x;
  old_xx_fr= old_yy_fr= old_x_fr= 0;
  end_x= (z_ni.program_n.form_x_max)*(xx_fi+1);
  for (int x_i= 0;
   paint_a.Count> x_i;x_i++)
   ((paint_l) paint_a[x_i]).on_paint_v(z_ni,ref old_xx_fr,ref old_yy_fr,ref old_x_fr,end_x,Graphics_ni,printer_ii,
    xx_fi,yy_fi,Font_ni,left_fi,top_fi,right_fi);
  // On screen, rows after the last cell are filled to form_y_max so no old text remains.
  while (printer_ii== 0 && old_yy_fr<= z_ni.program_n.form_y_max)
   {try
   {Graphics_ni.FillRectangle(z_ni.Brush_nx[z_ni.BACKCOLOR],
     old_x_fr+left_fi,-1+top_fi+yy_fi*(old_yy_fr-1),
     end_x-old_x_fr,yy_fi);
   }
   catch (Exception)
   {}
    old_x_fr= 0;
    old_yy_fr++;
   }
  z_ni.program_n.keyboard_n.caret_v();
 }
 /// <summary>
 /// Removes every cell on row y_ii; stepping x_i back keeps the element that shifts into the freed
 /// slot from being skipped.
 /// </summary>
 public void remove_v
  (int y_ii)
 {for (int x_i= 0;
   paint_a.Count> x_i;x_i++)
   {if (y_ii== ((paint_l) paint_a[x_i]).y)
    {paint_a.RemoveAt(x_i);
     x_i--;
    }
   }
 }
 /// <summary>
 /// Inserts before the first later cell, updates a cell at the same position, or appends; each new
 /// or changed cell paints at once.
 /// </summary>
 public void add_v
  (string data_si,int y_ii,int x_ii,int length_ii,
   string font_si,Font Font_ni,Brush Brush_ni,z_l z_ni)
 {paint_l pt;

  // Tabs and line breaks become '?', so none of them reaches the renderer.
  data_si= data_si.Replace('\t','?').
   Replace('\r','?').Replace('\n','?');
  for (int x_i= 0;
   paint_a.Count> x_i;x_i++)
   {pt= (paint_l) paint_a[x_i];
    if (y_ii< pt.y || (y_ii== pt.y && x_ii< pt.x))
     {paint_a.Insert(x_i,
       new paint_l(y_ii,x_ii,length_ii,data_si,font_si,Font_ni,Brush_ni,z_ni));
      return;
     }

    if (y_ii== pt.y && x_ii== pt.x)
     {pt.set_b(y_ii,x_ii,length_ii,data_si,font_si,Font_ni,Brush_ni,z_ni);
      return;
     }
   }

  paint_a.Add(new paint_l(y_ii,x_ii,length_ii,data_si,font_si,Font_ni,Brush_ni,z_ni));
 }
 public void clear_v()
 {paint_a.Clear();
 }
}
