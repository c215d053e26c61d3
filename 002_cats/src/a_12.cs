/*
 * Stores one named field's value along with its type code, its position and its length limits, and
 * validates incoming text through set_i. The constructors upper-case the name and turn an empty
 * type code into a single space. set_i picks signed-decimal, floating or plain-text handling from
 * type1_s and reports problems through its return code and a message in z_ni.err_s.
 */
using System;

public class data_l
{
	public string font_s;
	public int line;
	public int column;
	public int length0;
	public int length1;
	public int length2;
	public int mark5;
	public string data_s             = string.Empty;
	public string data_save_s        = string.Empty;
	public string name_s             = string.Empty;
	public string title_s            = string.Empty;
	public string select_s           = string.Empty;
	public string section1_s         = string.Empty;
	public string section2_s         = string.Empty;
	public string check1_s           = string.Empty;
	public string check2_s           = string.Empty;
	public string click_s            = string.Empty;
	public string message_s          = string.Empty;
	/// <summary>
	/// compare_save_b and set_i read type1_s[0], so this must never be empty; the constructors map
	/// an empty type code to " " for that reason.
	/// </summary>
	public string type1_s            = " ";
	public string alias_s            = string.Empty;
	public string where_s            = string.Empty;
	public int filler                = 1;
	public int left_cnt              = -1;
	public char mark1_c              = ' ';
	public char mark2_c              = ' ';
	public string mark3_s            = string.Empty;
	public string mark4_s            = string.Empty;
	public string dictionary_check_s = string.Empty;
	public string dictionary_table_s = string.Empty;
	public string dictionary_left_s  = string.Empty;
	public string input_s            = string.Empty;
	public char type2_c              = ' ';

	public data_l()
	{
	}
	public data_l( z_l z_ni )
	{
		init_v( z_ni );
	}
	public data_l( string s_si, z_l z_ni )
	{
		init_v( z_ni );
		name_s = s_si.ToUpper();
	}
	public data_l( string s1_si, string s2_si, string s_si, z_l z_ni )
	{
		init_v( z_ni );
		name_s  = s1_si.ToUpper();
		data_s  = s2_si;
		type1_s = string.Empty == s_si ? " " : s_si;
	}
	public data_l( string s1_si, string s2_si, string s_si,
	               int line_ii, int column_ii, int length0_ii, int length1_ii, int length2_ii, z_l z_ni )
	{
		init_v( z_ni );
		name_s  = s1_si.ToUpper();
		data_s  = s2_si;
		type1_s = string.Empty == s_si ? " " : s_si;
		line    = line_ii;
		column  = column_ii;
		length0 = length0_ii;
		length1 = length1_ii;
		length2 = length2_ii;
	}

	private void init_v( z_l z_ni )
	{
	}

	public void org_color_v( string s_si, z_l z_ni )
	{
	}

	/// <summary>
	/// True when z_ni.compare returns 0 for s_si against data_save_s under the type's first
	/// character; the ref output in ss_t is discarded.
	/// </summary>
	public bool compare_save_b( string s_si, z_l z_ni )
	{
		string ss_t = string.Empty;
		return 0 == z_ni.compare( ref ss_t, s_si, type1_s[ 0 ], 0, 1, 0, data_save_s ) ? true : false;
	}

	/// <summary>
	/// Returns 0 on success. It returns 5 when decimal places were cut or text did not fit length1,
	/// and data_s still keeps the altered value in both cases. It returns 9 when the input cannot
	/// be parsed or the integer part is longer than length1.
	/// </summary>
	public int set_i( string s_si, z_l z_ni )
	{
		int length_i = 0;
		int m1j_t = 0;
		bool under_b = false;
		double double_d = 0;
		decimal decimal_d = new decimal(0);

		if( z_ni.equal_b( type1_s, "+", "-" ) )
		{
			if( !z_ni.to_decimal_b( ref decimal_d, s_si, type1_s[ 0 ], 1 ) )
			{
				return 9;
			}
			data_s = z_ni.numeric_revision_s( decimal_d.ToString() );
			// length_i becomes the number of characters before the point, so "123.456" gives 3.
			if( -1 == ( length_i = data_s.IndexOf( '.' ) ) )
			{
				length_i = data_s.Length;
			}
			else
			{
				if( 0 == length2 )
				{
					data_s = data_s.Substring( 0, length_i );
					under_b = true;
				}
				else
				{
					// With length2 = 2 and "123.456", three fraction digits exceed 2, so data_s
					// becomes "123.45" and the value is flagged as an underflow.
					if( length2 < data_s.Length - ( length_i + 1 ) )
					{
					data_s = data_s.Substring( 0, length_i + length2 + 1 );
					under_b = true;
					}
				}
			}
		}
		else
		{
			if( "F" == type1_s )
			{
				if( !z_ni.to_double_b( ref double_d, s_si, 1 ) )
				{
					return 9;
				}
				data_s = double_d.ToString();
			}
			else
			{
				data_s = s_si;
				if( 0 == length1 )
				{
					return 0;
				}
				// data_s takes the formatted result even when it differs from the input and 5 is
				// returned.
				data_s = z_ni.set_form_length_s( s_si, length1 );
				if( s_si != data_s )
				{
					z_ni.err_s = "Length Over[" + name_s + "=" + s_si + "]";
					return 5;
				}
				return 0;
			}
		}

		if( under_b )
		{
			z_ni.err_s = "Under Flow[" + name_s + "=" + s_si + "]" + length2;
			m1j_t = 5;
		}

		if( 0 != length2 )
		{
			length_i += length2;
		}
		// A leading minus is not counted as a digit. For example, "-12.5" with length2 = 1 gives 3
		// + 1 - 1 = 3, which fits length1 = 3.
		if( s_si.StartsWith("-") )
		{
			length_i -= 1;
		}
		// Overflow returns 9 and takes precedence over the underflow code 5 set above.
		if( 0 != length1 && length_i > length1 )
		{
			z_ni.err_s = "Over Flow[" + name_s + "=" + s_si + "]" + length1;
			return 9;
		}
		return m1j_t;
	}
}
