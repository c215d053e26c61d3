/*
 * Turns strings into fixed-length printable codes by mixing character values through integer
 * arithmetic, and can check a given code against a freshly computed one. Every method is static
 * and keeps no state between calls. The z_l overloads only choose which fields of z_ni, plus fixed
 * words, serve as key strings. pwd64_s and pwd32_s either build a code (empty first argument) or
 * verify one, answering "OK" or "NG". pwddb_s is a reversible character shift that encodes with
 * "IN" and decodes with "OUT", and pwd_s and pwd15_s build 16- and 15-character codes.
 */
using System;


internal class password_l
{
	public password_l()
	{
	}

	/// <summary>
	/// Only verifies: an empty s_si yields "NG" here instead of a generated code, so generating
	/// needs the three-string overload.
	/// </summary>
	public static string pwd64_s( string s_si, z_l z_ni )
	{
		if( string.Empty == s_si )
		{
			return "NG";
		}

		return pwd64_s( s_si, z_ni.setup_s, z_ni.server_name_s  );
	}

	/// <summary>
	/// With empty s_si, returns the 64-character code derived from compa_si and compu_si; otherwise
	/// compares s_si with that code position by position, returning "NG" at the first mismatch. The
	/// fixed words around each argument keep both mixing strings non-empty, which the modulo steps
	/// need.
	/// </summary>
	public static string pwd64_s( string s_si, string compa_si, string compu_si  )
	{
		string s_t, s_u, s_tmp_1_t;
		char c_t;
		int a_t = 0, i_t = 8, j_t=31, k_t, l_t;
		string out_s = string.Empty;

		s_t = compa_si + "riVEr" + compa_si + "harborlinE";
		s_u = compu_si + "mapLe" + compu_si + "ceDAr";

		// Seeds i_t and j_t from every character; each step feeds the running value back in, so
		// both order and position matter.
		for( a_t = 0; a_t < s_t.Length; a_t++ )
		{
			i_t += s_t[ a_t ] * ( a_t + 8 + i_t );
		}
		for( a_t = 0; a_t < s_u.Length; a_t++ )
		{
			j_t += s_u[ a_t ] * ( a_t + 24 + j_t );
		}

		int issue_cnt_i = 0;
		for( a_t = 0; a_t < 64; a_t++ )
		{
			// C# % keeps the sign of the dividend, so negative accumulators are flipped to keep
			// k_t and l_t valid indices.
			if( i_t < 0 )
			{
				i_t = issue_cnt_i - i_t;
			}
			if( j_t < 0 )
			{
				j_t = issue_cnt_i - j_t;
			}

			k_t = j_t % s_t.Length;
			l_t = i_t % s_u.Length;

			j_t = s_t[ k_t ] * ( a_t + j_t + 11 ) +
			      ( a_t * 8 + k_t * 24 );
			i_t = s_u[ l_t ] * ( a_t + i_t + 6 ) +
			      a_t * 8 + l_t * 31;
			// Multiplication binds tighter than &, so the product is masked to bits 5 to 11 and
			// shifted down, giving 0 to 127; a masked value of 0x20 gives 1.
			c_t = (char)( ( 0x0fe0 &
			       (4 * i_t + 11 * a_t) * (3 * j_t + 6 * a_t) )>>5 );

			// Codes below '!' move up by 48 (1 becomes '1') and 127 becomes a space, so every
			// character lies between space and '~'.
			if( '!' > c_t )
			{
				c_t += (char)(48);
			}
			if( (char)(127) == c_t )
			{
				c_t = (char)(32);
			}

			if( string.Empty == s_si )
			{
				out_s += c_t.ToString();
			}
			else
			{
				if( c_t != s_si[ a_t ] )
				{
					return "NG";
				}
			}
		}
		// In check mode out_s stays empty, so reaching here means all 64 characters matched.
		if( string.Empty != s_si && string.Empty == out_s )
		{
			out_s = "OK";
		}
		return out_s;
	}

	public static string pwd32set_s( string s_si, z_l z_ni )
	{
		return pwd32_s( string.Empty, s_si, z_ni.system_s + z_ni.lang_system_s );
	}

	/// <summary>
	/// The code is checked against a key taken from the 64-character code of setup_s and
	/// server_name_s, so a code from pwd32set_s passes only if that call was given this same
	/// 64-character code.
	/// </summary>
	public static bool pwd32check_b( string s_si, z_l z_ni )
	{
		return ( "OK" == pwd32_s( s_si, password_l.pwd64_s( string.Empty, z_ni.setup_s, z_ni.server_name_s ), z_ni.system_s + z_ni.lang_system_s ) );
	}

	/// <summary>
	/// Same generate-or-verify scheme with 32 characters, but the keys are used as given; both must
	/// be non-empty, since their lengths are divisors below.
	/// </summary>
	private static string pwd32_s( string s_si, string compa_si, string compu_si  )
	{
		string s_t, s_u, s_tmp_1_t;
		char c_t;
		int a_t = 0, i_t = 11, j_t=6, k_t, l_t;
		string out_s = string.Empty;

		s_t = compa_si;

		s_u = compu_si;

		for( a_t = 0; a_t < s_t.Length; a_t++ )
		{
			i_t += s_t[ a_t ] * ( a_t + 4 );
		}
		for( a_t = 0; a_t < s_u.Length; a_t++ )
		{
			j_t += s_u[ a_t ] * ( a_t + 3 );
		}

		int issue_cnt_i = 0;
		for( a_t = 0; a_t < 32; a_t++ )
		{
			if( i_t < 0 )
			{
				i_t = issue_cnt_i - i_t;
			}
			if( j_t < 0 )
			{
				j_t = issue_cnt_i - j_t;
			}

			k_t = j_t % s_t.Length;
			l_t = i_t % s_u.Length;

			j_t = s_t[ k_t ] * ( a_t + j_t * 23 ) + k_t;
			i_t = s_u[ l_t ] * ( a_t + i_t * 29 ) + l_t;

			c_t = (char)( ( 0x0fe0 &
			       ( 57 * i_t + 24 * a_t ) * ( 59 * j_t + 31 * a_t )
			      )>>5 );

			if( '!' > c_t )
			{
				c_t += (char)(48);
			}
			if( (char)(127) == c_t )
			{
				c_t = (char)(32);
			}

			if( string.Empty == s_si )
			{
				out_s += c_t.ToString();
			}
			else
			{
				if( c_t != s_si[ a_t ] )
				{
					return "NG";
				}
			}
		}
		if( string.Empty != s_si && string.Empty == out_s )
		{
			out_s = "OK";
		}
		return out_s;
	}

	/// <summary>
	/// Shifts each character of s_si within the alphabet cc_s by a keystream that depends only on
	/// s1_si, s2_si, s3_si and the position, so "OUT" with the same keys undoes "IN". Any other
	/// out_si returns the keystream characters themselves.
	/// </summary>
	private static string pwddb_s( string s_si, string s1_si, string s2_si, string s3_si, string out_si )
	{
		int ii_t = 0;
		int i_t = 0, j_t, k_t;
		int c_t;
		string o_s = string.Empty;
		int ii1_t = 4, ii2_t = 3, ii3_t = 2;


		string n_s  =             "1234567890";
		string a_s  =             "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		string as_s =             "abcdefghijklmnopqrstuvwxyz";
		string c_s  = " !\"#$%&'()=~|{`}*+_?><,./;:]@[-^\\";
		// cc_s holds the 95 printable ASCII characters, space through '~', each once, so j_t is
		// 95.
		string cc_s = c_s + as_s + n_s + a_s;
		j_t = cc_s.Length;

		int issue_cnt_i = 0;

		// Encoding pads to at least 15 characters and rotates left by the character sum modulo the
		// length: "abc" plus 12 spaces sums to 678, 678 % 15 is 3, so "abc" moves to the end.
		if( "IN" == out_si )
		{
			s_si = s_si.PadRight( 15 );
			for( ii_t = 0, i_t = 0; i_t < s_si.Length; i_t++ )
			{
				ii_t += s_si[ i_t ];
			}
			if( ii_t < 0 )
			{
				ii_t = issue_cnt_i - ii_t;
			}
			ii_t = ii_t % s_si.Length;
			if( ii_t != 0 )
			{
				s_si = s_si.Substring( ii_t ) + s_si.Substring( 0, ii_t );
			}
		}

		// s1_si, s2_si and s3_si must be non-empty because their lengths are divisors in the loop
		// below.
		for( i_t = 0; i_t < s1_si.Length; i_t++ )
		{
			ii1_t += s1_si[ i_t ] * ( i_t + 11 + ii1_t ) + 4;
		}
		for( i_t = 0; i_t < s2_si.Length; i_t++ )
		{
			ii2_t += s2_si[ i_t ] * ( 2*i_t + 6 + ii2_t ) + 3;
		}
		for( i_t = 0; i_t < s3_si.Length; i_t++ )
		{
			ii3_t += s3_si[ i_t ] * ( 3*i_t + ii3_t );
		}

		for( i_t = 0; i_t < s_si.Length ; i_t++ )
		{
			if( ii1_t < 0 )
			{
				ii1_t = issue_cnt_i - ii1_t;
			}
			if( ii2_t < 0 )
			{
				ii2_t = issue_cnt_i - ii2_t;
			}
			if( ii3_t < 0 )
			{
				ii3_t = issue_cnt_i - ii3_t;
			}
			// Each accumulator advances from a character of a different key, chained in a ring, so
			// all three keys affect every position.
			int ii2_ti = ii2_t % s1_si.Length;
			int ii3_ti = ii3_t % s2_si.Length;
			int ii1_ti = ii1_t % s3_si.Length;
			ii1_t = s2_si[ ii3_ti ] * ( i_t + ii1_t + 23 ) +     ( i_t * 11 + ii3_ti * 6 );
			ii2_t = s3_si[ ii1_ti ] * ( i_t + ii2_t + 29 ) + ( i_t * 4  + ii2_ti * 3 );
			ii3_t = s1_si[ ii2_ti ] * ( i_t + ii3_t + 14 ) + ( i_t * 11 + ii1_ti );

			ii_t = 4 * ( ii1_t + 11 ) - 3 * ( ii2_t + 6 - ii3_t );
			if( ii_t < 0 )
			{
				ii_t = issue_cnt_i - ii_t;
			}
			ii_t = ii_t % j_t;
			c_t = cc_s.IndexOf( s_si.Length > i_t ? s_si[ i_t ] : ' ' );

			// Addition for "IN" and subtraction for "OUT" are both wrapped into 0 to 94, so they
			// cancel for the same keystream value.
			if( "IN" == out_si )
			{
				ii_t = c_t + ii_t;
				if( ii_t >= j_t )
				{
					ii_t -= j_t;
				}
			}
			else
			{
				if( "OUT" == out_si )
				{
					ii_t  = c_t - ii_t;
					if( ii_t < 0 )
					{
						ii_t += j_t;
					}
				}
			}

			o_s += cc_s [ ii_t ].ToString();
		}

		// A rotation leaves the character sum unchanged, so decoding recomputes the encoder's
		// shift from the decoded text and rotates right by it; TrimEnd then drops the padding,
		// along with any trailing spaces the input had.
		if( "OUT" == out_si )
		{
			for( ii_t = 0, i_t = 0; i_t < o_s.Length; i_t++ )
			{
				ii_t += o_s[ i_t ];
			}
			if( ii_t < 0 )
			{
				ii_t = issue_cnt_i - ii_t;
			}
			if( o_s.Length != 0 )
			{
				ii_t = ii_t % o_s.Length;
			}
			if( ii_t != 0 )
			{
				o_s = o_s.Substring( o_s.Length - ii_t ) + o_s.Substring( 0, o_s.Length - ii_t);
			}
			o_s = o_s.TrimEnd();
		}

		return o_s;
	}

	/// <summary>
	/// Picks key strings for one of three fixed names; any other s2_si returns an empty string
	/// without calling the cipher.
	/// </summary>
	public static string pwddb_s( string s_si, string s2_si, z_l z_ni, string out_si )
	{
		return "_PASSWORD_REAL" == s2_si ? pwddb_s( s_si,  z_ni.system_s     + "Oaks"    ,
		                                                   z_ni.server_name_s + "CEdar" ,
	                                                            z_ni.setup_s      + "MAple" , out_si ) :
		       "_PASSWORD_TEST" == s2_si ? pwddb_s( s_si,  z_ni.server_name_s + "JApan"   ,
		                                                   z_ni.setup_s       + "HarborlinE",
		                                                   z_ni.system_s      + "RiVEr"  , out_si ) :
		       "_PASSWORD_LINK" == s2_si ? pwddb_s( s_si,  z_ni.setup_s       + "NAgano"  ,
		                                                   z_ni.system_s      + "WilloW"  ,
		                                                   z_ni.server_name_s + "COve"    , out_si ) : string.Empty;
	}

	/// <summary>
	/// Builds a 16-character code; each input is extended by a word and read cyclically to fill a
	/// 16-entry array, and each fill also feeds a running salt.
	/// </summary>
	public static string pwd_s( string person_si, string setup_si, string s_si )
	{
		int[] personp_t, sp_t, setupp_t, outp_t;
		int i_t, j_t, salt_i;
		int salt1_i = 4, salt2_i = 3, salt3_i = -1;

		personp_t = new int [ 16 ];
		sp_t =      new int [ 16 ];
		setupp_t =  new int [ 16 ];
		outp_t =    new int [ 16 ];
		char[] out_c = new char [ 16 ];

		person_si  += "cedar";
		s_si       += "harborline";
		setup_si   += "maple";
		i_t = j_t = 0;
		while( 16 > i_t )
		{
			if( s_si.Length <= j_t )
			{
				j_t = 0;
			}
			sp_t[ i_t ] = (int)s_si[ j_t ] * ( i_t + 23 ) * ( j_t + 29 );
			salt1_i += sp_t[ i_t ] * (j_t + 11);
			i_t++;
			j_t++;
		}
		i_t = j_t = 0;
		while( 16 > i_t )
		{
			if( person_si.Length <= j_t )
			{
				j_t = 0;
			}
			personp_t[ i_t ] = (int)person_si[ j_t ] * ( i_t + 11 ) * ( j_t + 4 );
			salt2_i += personp_t[ i_t ] * (j_t + 6);
			i_t++;
			j_t++;
		}
		i_t = j_t = 0;
		while( 16 > i_t )
		{
			if( setup_si.Length <= j_t )
			{
				j_t = 0;
			}
			// j_t never exceeds i_t, so setupp_t[j_t] has already been filled when salt3_i reads
			// it.
			setupp_t[ i_t ] += (int)setup_si[ j_t ] * ( i_t + 6 ) * ( j_t + 3 );
			salt3_i += setupp_t[ j_t ] - i_t - j_t;
			i_t++;
			j_t++;
		}
		// The salts keep changing inside the inner loop, so each output entry depends on
		// everything computed before it.
		for( i_t = 0; i_t < 16 ; i_t++ )
		{
			for( j_t = 0; j_t < 16 ; j_t++ )
			{
				outp_t[ i_t ] = (int)( (
				    personp_t[ j_t ] *    ( salt1_i + i_t ) / 8
				  - sp_t[ j_t ] *         ( salt2_i + j_t ) / 24
				  + setupp_t[ j_t ] *     ( salt3_i + i_t + j_t ) / 31 ) );
				salt1_i += sp_t[ j_t ] *     ( i_t + j_t + 1 );
				salt3_i += setupp_t[ j_t ] * ( - i_t + j_t + 2 );
				salt2_i += personp_t[ j_t ] *( i_t - j_t + 3 );
			}
		}
		for( i_t = 0; i_t < 16 ; i_t++ )
		{
			// Keeping the low byte and halving gives 0 to 127; values under 0x20 move up by 32,
			// and 127 repeats the previous output (0x7e for the first), so all 16 characters are
			// printable.
			outp_t[ i_t ] = ( outp_t[ i_t ] & 0xff ) >> 1 ;
			if( 0x20 > outp_t[ i_t ] )
			{
				outp_t[ i_t ] += 32;
			}
			if( 0x7f == outp_t[ i_t ] )
			{
				outp_t[ i_t ] = ( 0 >= i_t ) ? 0x7e : outp_t[ i_t - 1 ];
			}
		}
		for( i_t = 0; i_t < 16 ; i_t++ )
		{
			out_c[ i_t ] = (char)outp_t[ i_t ];
		}

		return new string( out_c );
	}

	public static string pwd15_setup_s( z_l z_ni, string i_s )
	{
		return pwd15_s( "Z0" + z_ni.setup_s + "9A", z_ni.setup_s + "A90Z", i_s );
	}

	public static string pwd15_server_name_s( z_l z_ni, string i_s )
	{
		return pwd15_s( "harborline", z_ni.server_name_s, i_s );
	}

	/// <summary>
	/// Builds a 15-character code in the manner of pwd_s, with different constants and a ten-entry
	/// cycle for s_si.
	/// </summary>
	public static string pwd15_s( string work1_si, string work2_si, string s_si )
	{
		int[] work1p_t, sp_t, work2p_t, outp_t;
		int i_t, j_t, salt_i;
		int salt1_i = 9, salt2_i = 15, salt3_i = 5, issue_cnt_i = 0;

		work1p_t = new int [ 15 ];
		sp_t =      new int [ 15 ];
		work2p_t =  new int [ 15 ];
		outp_t =    new int [ 15 ];
		char[] out_c = new char [ 15 ];

		work1_si += "lakeside";
		s_si     += "meadowfield0000000";
		work2_si += "summit";
		i_t = j_t = 0; bool blank_b = false;
		// s_si, at least 18 characters after the suffix, is read completely into sp_t[0] to
		// sp_t[9], wrapping after index 9; later rounds multiply each entry by its previous value
		// plus 2. sp_t[10] to sp_t[14] stay 0, and the first-round factor i_t makes sp_t[0] start
		// at 0.
		while( j_t < s_si.Length )
		{
			if( 9 < i_t ) { i_t = 0; blank_b = true; }
			sp_t[ i_t ] =
				(int)s_si[ j_t ] * ( i_t + 1 ) * ( j_t + 2 )
		          * ( blank_b ? sp_t[ i_t ] + 2 : i_t );
			salt1_i += sp_t[ i_t ] * ( j_t + 3 );
			i_t++;
			j_t++;
		}
		i_t = j_t = 0;
		while( 15 > i_t )
		{
			if( work1_si.Length <= j_t )
			{
				j_t = 0;
			}
			work1p_t[ i_t ] = (int)work1_si[ j_t ] * ( i_t + 4 ) * ( j_t + 5 );
			salt2_i += work1p_t[ i_t ] * (j_t + 6);
			i_t++;
			j_t++;
		}
		i_t = j_t = 0;
		while( 15 > i_t )
		{
			if( work2_si.Length <= j_t )
			{
				j_t = 0;
			}
			work2p_t[ i_t ] += (int)work2_si[ j_t ] * ( i_t + 7 ) * ( j_t + 8 );
			salt3_i += work2p_t[ j_t ] - i_t - j_t;
			i_t++;
			j_t++;
		}
		for( i_t = 0; i_t < 15 ; i_t++ )
		{
			for( j_t = 0; j_t < 15 ; j_t++ )
			{
				outp_t[ i_t ] = (int)( (
				  work1p_t[ j_t ] *     ( salt1_i + j_t ) / 5
				  - sp_t[ j_t ] *       ( salt2_i + i_t ) / 6
				  + work2p_t[ j_t ] *   ( salt3_i + i_t + j_t ) / 7 ) );
				salt1_i += sp_t[ j_t ] *     ( -i_t - j_t + 3 );
				salt3_i += work2p_t[ j_t ] * ( i_t - j_t + 4 );
				salt2_i += work1p_t[ j_t ]*  ( i_t + j_t + 5 );
			}
		}
		for( i_t = 0; i_t < 15 ; i_t++ )
		{
			outp_t[ i_t ] = ( outp_t[ i_t ] & 0xff ) >> 1 ;
			if( 0x20 > outp_t[ i_t ] )
			{
				outp_t[ i_t ] += 32;
			}
			if( 0x7f == outp_t[ i_t ] )
			{
				outp_t[ i_t ] = ( 0 >= i_t ) ? 0x7e : outp_t[ i_t - 1 ];
			}
		}
		for( i_t =0; i_t < 15 ; i_t++ )
		{
			out_c[ i_t ] = (char)outp_t[ i_t ];
			// Backslash is replaced by 'y', so the code never contains one.
			if( (char)0x5c == out_c[ i_t ] )
			{
				out_c[ i_t ] = (char)'y';
			}
		}

		return new string( out_c );
	}
}
