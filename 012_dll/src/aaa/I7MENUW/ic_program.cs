/*
 * Formats data values for on-screen output and assembles SQL join clauses. The display overloads
 * turn an item's raw string into its shown form and queue it on paint_list_o at the item's offset
 * from a base line and column. Numeric items get decimal padding, thousands separators and zero
 * suppression, and date or time items go through z.datetime_edit. join_after reads the join_*
 * fields filled before it is called, appends one finished JOIN clause to join_a, then empties the
 * per-join key lists and strings for the next join.
 */
using System;

public partial class ic_program {

    /// <summary>
    /// Queues fixed text such as a title, using the shared font of z and the brush chosen by the
    /// colour character, with no editing here.
    /// </summary>
    public void display( string i_s, int i_line, int i_column, int i_length0, char i_color_c ) {
                                         //タイトル出力
        paint_list_o.add( i_s, i_line, i_column, i_length0, z.font_s, z.font_o, z.brush( i_color_c ), z );
    }
    public void display( int i_edit ) {
        // Takes now_o as the item and the current line and column fields as the base position.
        display( i_edit, now_o, line, column );
    }
    public void display( int i_edit, ic_data i_data_o, int i_line, int i_column ) {
        int i, j;
        String s_s = i_data_o.data_s;
        // Items marked N are skipped entirely, so nothing is queued and the brush is not reset.
        if( 'N' == i_data_o.mark2_c ) return;
        // An i_edit of 0 or an empty value skips editing, but the raw string is still truncated
        // and drawn below.
        if( 0 != i_edit && "" != s_s ) {                    //データ編集有
            if( z.equal( i_data_o.type1_s, "+", "-" ) ) {
                // Unless type2_c is Z or E, a value made only of 0, dot and minus, e.g. "-0.00",
                // is blanked so that zero shows as spaces.
                if( true != z.equal( i_data_o.type2_c, 'Z', 'E' ) ) {
                                                            // 数字替換え
                    for( i = 0; s_s.Length > i; i++ ) {
                        if( true != z.equal( s_s[i],'0','.','-' ) ) break;
                    }
                    if( s_s.Length <= i ) s_s = "";
                }
                if( "" != s_s ) {
                    i = s_s.LastIndexOf( '.' );
                    // Afterwards i is the length of the integer part. With length2 0 the fraction
                    // is dropped; otherwise a dot is added if missing and the fraction is padded
                    // or cut to length2 digits, so "12.3" with length2 2 becomes "12.30".
                    if( 0 == i_data_o.length2 ) {
                        if( -1 != i ) s_s = s_s.Substring( 0, i );
                        else i = s_s.Length;
                    }
                    else {
                        if( -1 == i ) {
                            i = s_s.Length;
                            s_s += ".";
                        }
                        if( s_s.Length - i - 1 < i_data_o.length2 )
                            s_s += "".PadRight( i_data_o.length2 - (s_s.Length - i - 1), '0' );
                        else if( s_s.Length - i - 1 > i_data_o.length2 )
                            s_s = s_s.Substring( 0, i_data_o.length2 + i + 1 );
                    }
                    if( true != z.equal( i_data_o.type2_c, 'C', 'E' ) ) {
                        // Commas are skipped for C and E. i becomes the integer digit count
                        // without a leading minus, j the comma count, and commas are added only if
                        // that many spare columns remain in length0.
                        if( 1 < s_s.Length && '-' == s_s[0] ) i--;
                        j = (i - 1) / 3;
                        if( 0 < j && i_data_o.length0 - s_s.Length >= j ) {
                            // j counts the digits before the next comma and becomes -1 at the last
                            // integer digit; "-1234567.5" gives i 7, two commas and a start of 1,
                            // producing "-1,234,567.5".
                            j = i % 3;
                            if( 0 == j ) j = 3;
                            String t_s = s_s;
                            s_s = "";
                            for( i = 0; t_s.Length > i; i++ ) {
                                s_s += t_s[i];
                                if( i + 1 == t_s.Length || '.' == t_s[i+1] ) j = -1;
                                if( -1 != j && '-' != t_s[i] ) j--;
                                if( 0 == j ) {
                                    s_s += ",";
                                    j = 3;
                                }
                            }
                        }
                    }
                }
                s_s = s_s.PadLeft( i_data_o.length0 );
                // A value wider than length0 becomes a row of question marks.
                if( i_data_o.length0 < s_s.Length ) s_s = "".PadLeft( i_data_o.length0, '?' );
                else if( -1 != s_s.LastIndexOf( '.' ) ) {
                    // Trailing zeros and then a bare dot are removed, so "  2.50" becomes "  2.5"
                    // and "  3.00" becomes "  3"; index 0 is never examined.
                    for( i = s_s.Length - 1; 0 < i; i-- ) {
                        if( '0' == s_s[i] ) s_s = s_s.Substring( 0, i );
                        else {
                            if( '.' == s_s[i] ) s_s = s_s.Substring( 0, i );
                            break;
                        }
                    }
                }
            }
            else if( z.equal( i_data_o.type1_s, "D", "T", "E" ) ) {
                                                            // 日付時刻編集
                if( z.equal( s_s.Length, 8, 12, 14, 17 ) ) {
                    int t1;
                    t1 = 0;
                    // A D item given 17 characters keeps only its first 8.
                    if( "D" == i_data_o.type1_s && 17 == s_s.Length ) s_s = s_s.Substring( 0, 8 );
                    // t1 becomes 1 only when length0 reaches 10, 16, 19 or 23 for a value of 8,
                    // 12, 14 or 17 characters.
                    if( 8 == s_s.Length && 10 <= i_data_o.length0 ) t1 = 1;
                    else if( 12 == s_s.Length && 16 <= i_data_o.length0 ) t1 = 1;
                    else if( 14 == s_s.Length && 19 <= i_data_o.length0 ) t1 = 1;
                    else if( 17 == s_s.Length && 23 <= i_data_o.length0 ) t1 = 1;
                    s_s = z.datetime_edit( s_s, t1 );
                }
            }
        }
        // Mode 2 keeps whatever brush_o holds; every other mode restores it from a clone of
        // org_brush_o.
        if( 2 != i_edit ) i_data_o.brush_o = (System.Drawing.Brush)i_data_o.org_brush_o.Clone();
        if( s_s.Length > i_data_o.length0 ) s_s = s_s.Substring( 0, i_data_o.length0 );
        paint_list_o.add( z.set_display( i_data_o.type2_c, s_s ),
            i_line + i_data_o.line, i_column + i_data_o.column, 
            i_data_o.length0, i_data_o.font_s, i_data_o.font_o, i_data_o.brush_o, z );
                                                            // 出力データ登録
    }
    void join_after() {                      //内部結合結果
        String d_s = " ON  ";

        // sx, i, j and w_s are class fields, not locals, so their earlier values are overwritten.
        sx = join_key_s.Split( new char[]{','} );
        for( i = 0; sx.Length > i; i++ ) {
            if( "" != sx[i].Trim() ) {        // 結合キー文字列対象
                // join_key_othor_a must already hold an entry at each such position, since
                // RemoveAt throws otherwise; blank entries keep the existing key.
                join_key_othor_a.RemoveAt( i );
                join_key_othor_a.Insert( i, sx[i].Trim() );
            }
        }
        // The alias lists are not cleared here, so each call uses the most recently added alias
        // pair.
        j = join_alias_my_a.Count - 1;        // 対象となる最後のデータテーブル番号
                                              // 対象となるデータテーブル文字列セット
        w_s = join_cmd_s.EndsWith("2")        // LEFT2 RIGHT2は 内部結合ＳＱＬに３文字設定しておく
            ? join_cmd_s.Substring(0, join_cmd_s.Length-1) : join_cmd_s;
        w_s = w_s +
            ("INNER" != w_s ? " OUTER" : "") + " JOIN " + join_table_s + " " +
                (string)join_alias_my_a[j] + System.Environment.NewLine;

                                              // 結合キー文字列セット
        for( i = 0; i < join_key_my_a.Count; i++ ) {
            // The first condition takes the ON prefix and later ones AND; key ID with aliases B
            // and A gives " ON  B.ID=A.ID".
            w_s = w_s + d_s + (string)join_alias_my_a[j] + "." + (string)join_key_my_a[i] + 
                "=" + (string)join_alias_other_a[j] + "." + (string)join_key_othor_a[i]
                + System.Environment.NewLine;
            d_s = " AND ";
        }

        if( "" != join_on_s.Trim() ) {        // ＯＮ文字列
            w_s = w_s + d_s + "(" + join_on_s + ")" + System.Environment.NewLine;
            d_s = " AND ";
        }
        // Commands ending in 2 omit the Z_CANCEL filter; with no keys and no ON text the filter
        // itself carries the ON prefix.
        if ( false == join_cmd_s.EndsWith("2") ) {
            w_s = w_s + d_s + (string)join_alias_my_a[j] + ".Z_CANCEL=' '" +
                System.Environment.NewLine;
        }
        join_a.Add( w_s );               // 結合文字列
        join_cmd_s = "";                 // 後始末
        join_key_s = "";
        join_on_s = "";
        join_key_my_a.Clear( );
        join_key_othor_a.Clear( );
    }
}
