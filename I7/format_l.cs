using System;

//*--------------------------------*
//* format_l : layout of a program with no FORM lines (program_l.fetch_b)
//*   MENU and NOT : one item a line, its title before it
//*   OUTPUT/INPUT : a title line, then one line a record, items side by side
//*--------------------------------*
public static class format_l
{
	public static void format( z_l z_ni )
	{
		program_l p = z_ni.program_n;
		bool list_b = !( 'M' == z_ni.program_c || "NOT" == p.program_s );
		int line_i = 0, title_i = 0, i;
		int column_i = ( "INPUT" == p.program_s ? 14 : "OUTPUT" == p.program_s && 1 == p.CONTROL_IX[p.C_0] ? 3 : 1 );

		for( i = 1; i < p.data_a.Count; i++ )
		{
			title_i = Math.Max( title_i, z_ni.form_length( ( (data_l)p.data_a[i] ).title_s ) );
		}
		for( i = 1; i < p.data_a.Count; i++ )
		{
			data_l data_n = (data_l)p.data_a[i];
			if( 'N' == data_n.mark2_c )
			{
				continue;
			}
			data_l title_n = new data_l( z_ni );
			title_n.data_s = data_n.title_s;
			title_n.length0 = title_n.length1 = z_ni.form_length( data_n.title_s );
			title_n.org_color_v( "N", z_ni );
			if( list_b )
			{
				title_n.line = 0;
				data_n.line = 1;
				title_n.column = data_n.column = column_i;
				column_i += Math.Max( data_n.length0, title_n.length0 ) + 1;
			}
			else
			{
				title_n.line = data_n.line = line_i++;
				title_n.column = 1;
				data_n.column = title_i + 2;
				column_i = Math.Max( column_i, data_n.column + data_n.length0 );
			}
			if( 0 < title_n.length0 )
			{
				p.form_data_a.Add( title_n );
			}
		}
		if( p.form_x_max < column_i )
		{
			p.form_x_max = Math.Min( column_i, z_ni.form_x_desktop );
			p.sw_resize_b = true;
		}

		if( !list_b )
		{
			foreach( data_l title_n in p.form_data_a )
			{
				p.display_v( 1, title_n, p.line_offset + p.line_start - 1, p.column_offset );
			}
			p.line_max = p.line_start + line_i - 1;
			if( p.line_max > p.form_y_max || 0 == p.CONTROL_IX[p.C_HIGH] )
			{
				p.form_y_max = Math.Min( p.line_max, z_ni.form_y_desktop );
				p.sw_resize_b = true;
			}
			for( i = 1; i < p.data_a.Count; i++ )
			{
				p.display_v( 1, (data_l)p.data_a[i], p.line_offset + p.line_start - 1, p.column_offset );
			}
			return;
		}

		p.sw_y_scroll = 2;
		p.sw_resize_b = true;
		p.y_largechange = 1;
		p.y_maximum = 0;
		( (data_l)p.data_a[0] ).line = 1;
		p.line_offset = 1;
		p.line_start = ( 4 > p.click_set_bottom ? 5 : p.click_set_bottom + 2 );
		p.click_data_top = p.line_start - 1;
		p.line_occurs = ( ( 0 == p.CONTROL_IX[p.C_HIGH] ? z_ni.form_y_desktop : p.form_y_max ) - p.click_data_top - 2 ) / p.line_offset;
		if( 0 != p.line_default && p.line_occurs > p.line_default )
		{
			p.line_occurs = p.line_default;
		}
		if( 1 > p.line_occurs )
		{
			p.line_occurs = 1;
		}
		foreach( data_l title_n in p.form_data_a )
		{
			p.display_v( title_n.data_s, p.line_start + title_n.line, title_n.column, title_n.length0, 'N' );
		}
		string line_s = string.Empty.PadRight( z_ni.X_MAX, '=' );
		p.click_data_bottom = p.line_start + p.line_occurs + 1;
		p.form_y_max = p.click_data_bottom + 1;
		p.paint_list_n.add_v( line_s, p.click_data_top, 1, z_ni.X_MAX, z_ni.font_s, z_ni.Font_n, z_ni.Brush_nx[z_ni.BACKCOLOR], z_ni );
		p.paint_list_n.add_v( line_s, p.click_data_bottom, 1, z_ni.X_MAX, z_ni.font_s, z_ni.Font_n, z_ni.Brush_nx[z_ni.BACKCOLOR], z_ni );
		p.column_occurs = 1;
	}
}
