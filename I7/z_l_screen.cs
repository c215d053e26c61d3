using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

//*--------------------------------*
//* z_l : screen of I7MENU (font, brushes, language texts, painting, input state)
//*--------------------------------*
public partial class z_l
{
	public sc_l	sc_n;
	public form_l	form_n;
	public listbox_l	listbox_n;
	public paint_l	mouse_paint_n;
	public Graphics	Graphics_n;
	public Font	Font_n;
	public string	font_s     = FontFamily.GenericMonospace.Name;
	public string	font_org_s = FontFamily.GenericSansSerif.Name;
	public int	font_org_i = 10;
	public int	x_font2;
	public bool	sw_font_fix;

//  palette (Brush_nx)
	public Brush[]	Brush_nx = { new SolidBrush( Color.White ), new SolidBrush( Color.Black ), new SolidBrush( Color.DarkGray ) };
	public readonly int	BACKCOLOR = 0;
	public readonly int	BLACK     = 1;
	public readonly int	DARKGRAY  = 2;
	private const string	BRUSH_S   = " WNLRDYGBSAPFOMT";
	private readonly Color[]	BRUSH_COLOR_NX = { Color.White, Color.White, Color.White, Color.LightYellow, Color.Red, Color.LightSkyBlue,
		Color.Yellow, Color.LightGreen, Color.LightBlue, Color.Silver, Color.Aqua, Color.Plum, Color.Fuchsia, Color.Olive, Color.Maroon, Color.Teal };

//  screen size
	public readonly int	X_MAX = 80;
	public readonly int	Y_MAX = 25;
	public int	X_WIDTH;
	public int	Y_HIGH;
	public int	geta_font_high = 2;
	public int	form_x_desktop;
	public int	form_y_desktop;
	public int	x_now;
	public int	y_now;
	public int	scroll_x_now;
	public int	scroll_y_now;

//  language texts (LANG.TXT)
	public ArrayList	lang_a = new ArrayList();
	private ArrayList	lang_key_a = new ArrayList();
	public int	txt_run, txt_ok_0, txt_ok_1, txt_ok_2, txt_ok_3, txt_ng_1, txt_ng_data, txt_ng_find, txt_ng_none, txt_ng_same, txt_ng_xxxx, txt_xx_1;
	public int	txt_person, txt_password, txt_person_cnt, txt_password_cnt;
	public string	text_s    = string.Empty;
	public char	head_c    = 'N';
	public string	page_sw_s = string.Empty;

//  focus, mouse, keyboard
	public readonly int	FOCUS_START     = 0;
	public readonly int	FOCUS_OFF       = 1;
	public readonly int	FOCUS_OFF_TO_ON = 2;
	public readonly int	FOCUS_ON_TO_ON  = 3;
	public int	sw_focus;
	public int	sw_mouse;
	public int	sw_keyboard;
	public int	sw_on_keyboard;
	public bool	sw_on_listbox_b;
	public bool	sw_click_b;
	public int	sleep_count;
	public int	timer;
	public int	sw_beep;
	public char	input_c = ' ';

	private void init_screen_v()
	{
		Font_n  = new Font( font_s, 12, FontStyle.Regular, GraphicsUnit.Pixel );
		X_WIDTH = font_width( "W" );
		Y_HIGH  = Font_n.Height + geta_font_high;
	}

	public Brush Brush_n( char c_ci )
	{
		int i = BRUSH_S.IndexOf( char.ToUpper( c_ci ) );
		return new SolidBrush( BRUSH_COLOR_NX[-1 == i ? 0 : i] );
	}

	public int font_width( string s_si )
	{
		using( Bitmap Bitmap_n = new Bitmap( 1, 1 ) )
		using( Graphics Graphics_t = Graphics.FromImage( Bitmap_n ) )
		{
			return (int)Math.Round( Graphics_t.MeasureString( s_si, Font_n, PointF.Empty, StringFormat.GenericTypographic ).Width );
		}
	}

	public bool text_renderer_b( Graphics Graphics_ni, string s_si, int x_ii, int y_ii, Font Font_ni, Color Color_ni, Brush Brush_ni, float left_fi, float top_fi, int length_ii )
	{
		return text_renderer_b( 0, Graphics_ni, s_si, x_ii, y_ii, Font_ni, Color_ni, Brush_ni, left_fi, top_fi, length_ii, X_WIDTH, Y_HIGH );
	}

	public bool text_renderer_b( int printer_ii, Graphics Graphics_ni, string s_si, int x_ii, int y_ii, Font Font_ni, Color Color_ni, Brush Brush_ni,
		float left_fi, float top_fi, int length_ii, int xx_ii, int yy_ii )
	{
		if( null == Graphics_ni || 1 > x_ii || 1 > y_ii )
		{
			return false;
		}
		float x_f = xx_ii * ( x_ii - 1 ) - 1 + left_fi;
		float y_f = yy_ii * ( y_ii - 1 ) - 1 + top_fi;
		int length_i = Math.Max( length_ii, form_length( s_si ) );
		try
		{
			if( 1 == printer_ii )
			{
				Graphics_ni.DrawString( s_si, Font_ni, new SolidBrush( Color_ni ), x_f, y_f );
				return true;
			}
			Graphics_ni.FillRectangle( Brush_ni, x_f, y_f, 0 < length_ii ? xx_ii * ( length_i + 1 ) - 1 : xx_ii * length_i, yy_ii );
			TextRenderer.DrawText( Graphics_ni, s_si, Font_ni, new Point( (int)x_f, (int)y_f ), Color_ni, TextFormatFlags.NoPadding );
		}
		catch( Exception )
		{
			return false;
		}
		return true;
	}

	public void draw_string_v( Graphics Graphics_ni, int size_ii, string s_si, Font Font_ni, Brush Brush_ni, int x_ii, int y_ii )
	{
		Graphics_ni.DrawString( s_si, Font_ni, Brush_ni, x_ii, y_ii );
	}

//*--------------------------------*
//* language texts: <path>LANG.TXT, lines LL<TAB>KEY<TAB>TEXT
//*--------------------------------*
	public bool lang_b( string path_si )
	{
		read_l read_n = new read_l( this );
		if( !read_n.open_b( path_si + "LANG.TXT", "UTF-8" ) )
		{
			return false;
		}
		lang_a.Clear();
		lang_key_a.Clear();
		while( 0 == read_n.read() )
		{
			string[] s_sx = read_n.data_s.Split( '\t' );
			if( 3 != s_sx.Length || lang_s != s_sx[0] )
			{
				continue;
			}
			if( "FONT" == s_sx[1] )
			{
				font_org_s = s_sx[2];
			}
			else if( "FONT_SIZE" == s_sx[1] )
			{
				to_int_b( ref font_org_i, s_sx[2], '0' );
			}
			else
			{
				lang_key_a.Add( s_sx[1] );
				lang_a.Add( s_sx[2] );
			}
		}
		read_n.close_v();
		int[] i_ix = new int[16];
		string[] key_sx = { "RUN", "OK_0", "OK_1", "OK_2", "OK_3", "NG_1", "NG_DATA", "NG_FIND", "NG_NONE", "NG_SAME", "NG_XXXX", "XX_1", "PERSON", "PASSWORD" };
		for( int i = 0; i < key_sx.Length; i++ )
		{
			if( -1 == ( i_ix[i] = lang_key_a.IndexOf( key_sx[i] ) ) )
			{
				err_s = "LANG.TXT(" + lang_s + " " + key_sx[i] + ") is not found";
				return false;
			}
		}
		txt_run = i_ix[0]; txt_ok_0 = i_ix[1]; txt_ok_1 = i_ix[2]; txt_ok_2 = i_ix[3]; txt_ok_3 = i_ix[4];
		txt_ng_1 = i_ix[5]; txt_ng_data = i_ix[6]; txt_ng_find = i_ix[7]; txt_ng_none = i_ix[8]; txt_ng_same = i_ix[9]; txt_ng_xxxx = i_ix[10];
		txt_xx_1 = i_ix[11]; txt_person = i_ix[12]; txt_password = i_ix[13];
		txt_person_cnt   = form_length( (string)lang_a[txt_person] );
		txt_password_cnt = form_length( (string)lang_a[txt_password] );
		// the login fields on line 2 after their titles (program_l login: titles at 4 and 14+txt_person_cnt; program_l
		// password_b: error count at 6+column+txt_password_cnt): person 8, password 12 in any case ('!') shown as '*'
		foreach( data_l data_n in security_a )
		{
			data_n.line = 2;
			data_n.length0 = data_n.length1 = ( "PERSON" == data_n.name_s ? 8 : 12 );
			data_n.column = ( "PERSON" == data_n.name_s ? 5 + txt_person_cnt : 15 + txt_person_cnt + txt_password_cnt );
			data_n.type1_s = ( "PERSON" == data_n.name_s ? " " : "!" );
			data_n.type2_c = ( "PERSON" == data_n.name_s ? ' ' : '*' );
		}
		return true;
	}

	public string lang_find_s( string key_si )
	{
		int i = lang_key_a.IndexOf( key_si );
		return ( -1 == i ? key_si : (string)lang_a[i] );
	}

	public void title_bar_v()
	{
		text_s = job_s + " " + job_name_s + " " + system_s + ( "TEST" == test_s ? " (TEST)" : string.Empty );
		if( null != form_n )
		{
			form_n.Text = text_s;
		}
	}

	public void beep_v()
	{
		System.Media.SystemSounds.Beep.Play();
	}
}
