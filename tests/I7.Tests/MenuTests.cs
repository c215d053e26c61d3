using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// I7MENU in file mode and setup mode: form_l starts sc_l, which runs the definition text through program_l and section_l
public class MenuTests
{
	static string dir_s()
	{
		test_l.tree_s();
		string dir = Path.Combine( Path.GetTempPath(), "menu_" + Guid.NewGuid().ToString( "N" ) );
		Directory.CreateDirectory( dir );
		return dir;
	}

	static string data_s( z_l z, string name_si )
	{
		foreach( data_l data_n in z.program_n.data_a )
		{
			if( name_si == data_n.name_s )
			{
				return data_n.data_s;
			}
		}
		return null;
	}

	static string screen_s( z_l z )
	{
		string s = string.Empty;
		foreach( paint_l paint_n in z.program_n.paint_list_n.paint_a )
		{
			s += paint_n.y + "," + paint_n.x + ":" + paint_n.data_s + "\n";
		}
		return s;
	}

	static readonly string[]	A_SX = {
		"* a screen of three items",
		"PROGRAM=NOT",
		"DATA={O}NAME{10,,,L}Name",
		"=WRITE1_OPEN{?#OUT?}{ADD}{UTF-8,U};WRITE1{'NAME',NAME};WRITE1_CLOSE{};",
		"DATA=AGE{3,0,+}{(1,120)}Age",
		"DATA=KIND{1}{}{1,Apple,2,Banana}Kind",
		"BEGIN",
		"=SET{NAME='ABC'};SET{AGE=42};",
		"END",
		"=WRITE1_OPEN{?#OUT?}{ADD}{UTF-8,U};WRITE1{'END',AGE,KIND};WRITE1_CLOSE{};" };

	static sc_l a_n( out z_l z, out string out_s )
	{
		string dir = dir_s();
		File.WriteAllLines( Path.Combine( dir, "A.TXT" ), A_SX );
		out_s = Path.Combine( dir, "OUT.TXT" );
		return test_l.start_n( out z, dir, "A.TXT", "OUT=" + out_s, "ZZZZ_ABORT=NO" );
	}

	[Fact]
	public void version_writes_the_version_file()
	{
		test_l.tree_s();
		Assert.Equal( 0, form_l.Main( new string[] { "VERSION", "VERSION" } ) );
		Assert.Equal( "7\t38", File.ReadAllText( "/home/I/TMP/VERSION_MENU.TXT" ).Trim( '\uFEFF', '\r', '\n' ) );
	}

	[Fact]
	public void file_mode_shows_the_defined_screen_and_takes_input()
	{
		z_l z;
		string out_s;
		sc_l sc_n = a_n( out z, out out_s );
		Assert.Equal( 'F', z.program_c );
		Assert.Contains( "4,1:Name\n4,6:ABC\n5,1:Age\n5,6:42\n6,1:Kind\n6,6:\n", screen_s( z ) );
		Assert.Equal( "AGE", ( (data_l)z.program_n.data_a[z.program_n.now_cnt] ).name_s );
		test_l.key_v( sc_n, Keys.Back );
		test_l.type_v( sc_n, "7" );
		test_l.key_v( sc_n, Keys.Return );
		Assert.Equal( "72", data_s( z, "AGE" ) );
		Assert.Contains( "5,6: 72\n", screen_s( z ) );
		test_l.key_v( sc_n, Keys.Escape );
		Assert.Null( z.program_n );
		Assert.False( z.form_n.Visible );
	}

	[Fact]
	public void choice_list_takes_only_its_values()
	{
		z_l z;
		string out_s;
		sc_l sc_n = a_n( out z, out out_s );
		test_l.key_v( sc_n, Keys.Return );
		Assert.Equal( "KIND", ( (data_l)z.program_n.data_a[z.program_n.now_cnt] ).name_s );
		Assert.NotEqual( 0, z.listbox_n.sw );
		test_l.type_v( sc_n, "9" );
		test_l.key_v( sc_n, Keys.Return );
		Assert.Equal( "KIND", ( (data_l)z.program_n.data_a[z.program_n.now_cnt] ).name_s );
		Assert.Equal( string.Empty, data_s( z, "KIND" ) );
		test_l.key_v( sc_n, Keys.Back );
		test_l.type_v( sc_n, "2" );
		test_l.key_v( sc_n, Keys.Return );
		Assert.Equal( "2", data_s( z, "KIND" ) );
	}

	[Fact]
	public void field_input_checks_type_and_range()
	{
		z_l z;
		string out_s;
		sc_l sc_n = a_n( out z, out out_s );
		test_l.key_v( sc_n, Keys.Back ); test_l.key_v( sc_n, Keys.Back );
		test_l.type_v( sc_n, "A" );
		Assert.Equal( "42", data_s( z, "AGE" ) );
		test_l.type_v( sc_n, "200" );
		test_l.key_v( sc_n, Keys.Return );
		Assert.Equal( "AGE", ( (data_l)z.program_n.data_a[z.program_n.now_cnt] ).name_s );
		test_l.key_v( sc_n, Keys.Back ); test_l.key_v( sc_n, Keys.Back ); test_l.key_v( sc_n, Keys.Back );
		test_l.type_v( sc_n, "30" );
		test_l.key_v( sc_n, Keys.Return );
		Assert.Equal( "30", data_s( z, "AGE" ) );
		Assert.Equal( "KIND", ( (data_l)z.program_n.data_a[z.program_n.now_cnt] ).name_s );
		// Backspace at the end of the text deletes its last character
		sc_n = a_n( out z, out out_s );
		test_l.key_v( sc_n, Keys.End );
		test_l.key_v( sc_n, Keys.Back );
		test_l.key_v( sc_n, Keys.Return );
		Assert.Equal( "4", data_s( z, "AGE" ) );
	}

	[Fact]
	public void sections_run_through_section_l()
	{
		z_l z;
		string out_s;
		sc_l sc_n = a_n( out z, out out_s );
		test_l.key_v( sc_n, Keys.Return );
		test_l.type_v( sc_n, "1" );
		test_l.key_v( sc_n, Keys.Return );
		test_l.key_v( sc_n, Keys.Escape );
		Assert.Equal( "NAME\tABC\nNAME\tABC\nEND\t42\t1\n", File.ReadAllText( out_s ).TrimStart( '\uFEFF' ) );
	}

	[Fact]
	public void errors_go_to_the_abort_file_when_asked()
	{
		string dir = dir_s();
		string abort_s = Path.Combine( test_l.root_s, "TMP", "ZZZZ_ABORT.TXT" );
		File.Delete( abort_s );
		File.WriteAllLines( Path.Combine( dir, "E.TXT" ), new string[] { "PROGRAM=NOT", "DATA=X{1}X", "BEGIN", "=ERROR{stopped by the script};" } );
		z_l z;
		test_l.start_n( out z, dir, "E.TXT", "ZZZZ_ABORT=NO" );
		Assert.Null( z.program_n );
		Assert.StartsWith( "stopped by the script ", File.ReadAllText( abort_s ).TrimStart( '\uFEFF' ) );
		File.WriteAllLines( Path.Combine( dir, "F.TXT" ), new string[] { "PROGRAM=NOT", "NOSUCH=1" } );
		test_l.start_n( out z, dir, "F.TXT", "ZZZZ_ABORT=NO" );
		Assert.Contains( "COMMAND ERROR[NOSUCH] F.TXT [000001] NOSUCH=1", File.ReadAllText( abort_s ) );
	}

	[Fact]
	public void setup_mode_allows_the_setup_names_only_with_its_first_line()
	{
		string dir = dir_s();
		Directory.CreateDirectory( Path.Combine( dir, "I_SERVER" ) );
		string[] set_sx = { "* SET_I.TXT TALVONOR", "PROGRAM=NOT", "DATA=X{1}X", "BEGIN", "=SET{_SETUP='ABCD'};SET{_SYSTEM='STP'};SET{_DB_SOFT='P'};" };
		File.WriteAllLines( Path.Combine( dir, "I_SERVER", "SET_I.TXT" ), set_sx );
		z_l z;
		test_l.start_n( out z, dir, "EN", "30/600", "I_SERVER/SET_I.TXT", "ZZZZ_ABORT=NO" );
		Assert.Equal( 1, z.sw_setup );
		Assert.Equal( " (SETUP)", z.person_s );
		Assert.Equal( "ABCD|STP|P", z.setup_s + "|" + z.system_s + "|" + z.db_s );
		set_sx[0] = "* SET_I.TXT";
		File.WriteAllLines( Path.Combine( dir, "I_SERVER", "SET_I.TXT" ), set_sx );
		test_l.start_n( out z, dir, "EN", "30/600", "I_SERVER/SET_I.TXT", "ZZZZ_ABORT=NO" );
		Assert.Equal( -1, z.sw_setup );
		Assert.Equal( "|STP", z.setup_s + "|" + z.system_s );
	}

	[Fact]
	public void write_system_refuses_a_wrong_key()
	{
		string dir = dir_s();
		Directory.CreateDirectory( Path.Combine( dir, "I_SERVER" ) );
		string bin_s = Path.Combine( test_l.root_s, "BIN" ) + "/" + Environment.MachineName.ToUpper() + "_WRS";
		File.Delete( bin_s + ".I" );
		File.WriteAllText( bin_s + ".CFG", string.Empty );
		File.WriteAllLines( Path.Combine( dir, "I_SERVER", "SET_I.TXT" ), new string[] { "* SET_I.TXT TALVONOR", "PROGRAM=NOT", "DATA=X{1}X", "BEGIN",
			"=SET{_SYSTEM='WRS'};SET{_SETUP='ABCD'};WRITE_SYSTEM{" + new string( 'A', 64 ) + "};" } );
		z_l z;
		test_l.start_n( out z, dir, "EN", "30/600", "I_SERVER/SET_I.TXT", "ZZZZ_ABORT=NO" );
		Assert.Equal( string.Empty, File.ReadAllText( bin_s + ".I" ) );
		Assert.False( z.option_b( Path.Combine( test_l.root_s, "BIN" ) + "/", Environment.MachineName.ToUpper() + "_WRS.I" ) );
	}

	[Fact]
	public void copy_paste_and_print_of_the_screen()
	{
		z_l z;
		string out_s;
		sc_l sc_n = a_n( out z, out out_s );
		MethodInfo down_n = typeof( sc_l ).GetMethod( "key_down_v", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof( object ), typeof( PreviewKeyDownEventArgs ) }, null );
		MethodInfo press_n = typeof( sc_l ).GetMethod( "key_press_v", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof( object ), typeof( KeyPressEventArgs ) }, null );
		down_n.Invoke( sc_n, new object[] { sc_n, new PreviewKeyDownEventArgs( Keys.A | Keys.Control ) } );
		press_n.Invoke( sc_n, new object[] { sc_n, new KeyPressEventArgs( '\x01' ) } );
		string copy_s = Clipboard.GetText();
		Assert.Contains( "Name ABC", copy_s );
		Assert.Contains( "Age  42", copy_s );
		Clipboard.SetText( "7" );
		test_l.key_v( sc_n, Keys.Back ); test_l.key_v( sc_n, Keys.Back );
		down_n.Invoke( sc_n, new object[] { sc_n, new PreviewKeyDownEventArgs( Keys.V | Keys.Control ) } );
		press_n.Invoke( sc_n, new object[] { sc_n, new KeyPressEventArgs( '\x16' ) } );
		test_l.key_v( sc_n, Keys.Return );
		Assert.Equal( "72", data_s( z, "AGE" ) );
		using( System.Drawing.Bitmap page_n = new System.Drawing.Bitmap( 850, 1100 ) )
		using( System.Drawing.Graphics Graphics_n = System.Drawing.Graphics.FromImage( page_n ) )
		{
			typeof( sc_l ).GetMethod( "print_v", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof( object ), typeof( System.Drawing.Printing.PrintPageEventArgs ) }, null )
				.Invoke( sc_n, new object[] { sc_n, new System.Drawing.Printing.PrintPageEventArgs( Graphics_n, new System.Drawing.Rectangle( 50, 50, 750, 1000 ), new System.Drawing.Rectangle( 0, 0, 850, 1100 ), new System.Drawing.Printing.PageSettings() ) } );
			int dark_i = 0;
			for( int y = 50; y < 400; y++ )
			{
				for( int x = 50; x < 800; x++ )
				{
					if( 128 > page_n.GetPixel( x, y ).R )
					{
						dark_i++;
					}
				}
			}
			Assert.True( 100 < dark_i );
		}
	}

	[Fact]
	public void udp_message_and_auto_enter_timer_press_enter()
	{
		string dir = dir_s();
		File.WriteAllLines( Path.Combine( dir, "U.TXT" ), new string[] { "PROGRAM=NOT", "DATA=A{3}A", "DATA=B{3}B", "DATA=C{3}C", "BEGIN", "=RECEIVE{07};" } );
		z_l z;
		test_l.start_n( out z, dir, "U.TXT", "ZZZZ_ABORT=NO" );
		Assert.Equal( "A", ( (data_l)z.program_n.data_a[z.program_n.now_cnt] ).name_s );
		z_l sender_n = new z_l();
		Assert.Equal( 0, sender_n.socket_n.send( "07", Environment.MachineName, "hello from B", sender_n ) );
		for( int i = 0; i < 50 && "B" != ( (data_l)z.program_n.data_a[z.program_n.now_cnt] ).name_s; i++ )
		{
			System.Threading.Thread.Sleep( 100 );
			Application.DoEvents();
		}
		Assert.Equal( "hello from B", z.receive_s );
		Assert.Equal( "B", ( (data_l)z.program_n.data_a[z.program_n.now_cnt] ).name_s );
		z.program_n.section_n.section( "START", new data_l( "SLEEP", z ) { section1_s = "SLEEP{1};" } );
		for( int i = 0; i < 50 && "C" != ( (data_l)z.program_n.data_a[z.program_n.now_cnt] ).name_s; i++ )
		{
			System.Threading.Thread.Sleep( 100 );
			Application.DoEvents();
		}
		Assert.Equal( "C", ( (data_l)z.program_n.data_a[z.program_n.now_cnt] ).name_s );
	}

	// the wire is a socat pseudo terminal pair, the port its one end; I7MENU runs as its own program, with the serial device stand-in preloaded
	[Fact]
	public void serial_ports_talk_to_the_far_end_and_report_a_missing_port()
	{
		string dir = dir_s(), port_s = Path.Combine( dir, "COM1" ), far_s = Path.Combine( dir, "COM1_FAR" ), out_s = Path.Combine( dir, "OUT.TXT" );
		File.WriteAllLines( Path.Combine( dir, "S.TXT" ), new string[] { "PROGRAM=NOT", "DATA={O}ANSWER{4}Answer", "DATA={O}ERROR{120}Error", "BEGIN",
			"=SERIALPORT1_OPEN{?#PORT?,9600,NONE,8,ONE}{UTF-8}SET{ERROR=_ERROR};SERIALPORT1_WRITE{'PING'};SERIALPORT1_WRITE{0X0A};SERIALPORT1_READ{ANSWER}{4};SERIALPORT1_CLOSE{};",
			"=SERIALPORT2_OPEN{?#PORT?_NO,9600}{}SET{ERROR=_ERROR};",
			"=WRITE1_OPEN{?#OUT?}{ADD}{UTF-8,U};WRITE1{ANSWER,ERROR};WRITE1_CLOSE{};" } );
		Process socat_n = Process.Start( new ProcessStartInfo( "socat", "pty,raw,echo=0,link=" + port_s + " pty,raw,echo=0,link=" + far_s ) { UseShellExecute = false } );
		try
		{
			for( int i = 0; i < 50 && !( File.Exists( port_s ) && File.Exists( far_s ) ); i++ )
			{
				System.Threading.Thread.Sleep( 100 );
			}
			string line_s = string.Empty;
			System.Threading.Tasks.Task far_n = System.Threading.Tasks.Task.Run( () => {
				// one stream each way: a ReadWrite FileStream of Mono sends what it has read back on its first write
				using( FileStream read_n = new FileStream( far_s, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1 ) )
				{
					for( int c; !line_s.EndsWith( "\n" ) && -1 != ( c = read_n.ReadByte() ); )
					{
						line_s += (char)c;
					}
				}
				using( FileStream write_n = new FileStream( far_s, FileMode.Open, FileAccess.Write, FileShare.ReadWrite ) )
				{
					write_n.Write( new byte[] { (byte)'P', (byte)'O', (byte)'N', (byte)'G' }, 0, 4 );
				}
			} );
			ProcessStartInfo info_n = new ProcessStartInfo( "mono", "\"" + Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "I7MENU.exe" ) + "\" S.TXT PORT=" + port_s + " OUT=" + out_s + " ZZZZ_ABORT=NO" );
			info_n.UseShellExecute = false;
			info_n.WorkingDirectory = dir;
			info_n.EnvironmentVariables["LD_PRELOAD"] = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "libserialport_stub.so" );
			using( Process menu_n = Process.Start( info_n ) )
			{
				if( !menu_n.WaitForExit( 60000 ) )
				{
					menu_n.Kill();
				}
				Assert.True( far_n.Wait( 1000 ) );
				Assert.Equal( "PING\n", line_s );
				Assert.Equal( "PONG\tserialport(" + port_s + "_NO)No such file or directory\n", File.ReadAllText( out_s ).TrimStart( '\uFEFF' ) );
				Assert.Equal( 0, menu_n.ExitCode );
			}
		}
		finally
		{
			socat_n.Kill();
			socat_n.WaitForExit();
			socat_n.Dispose();
		}
	}

	[Fact]
	public void fetch_b_keeps_the_lines_whose_conditions_match_and_refuses_a_wrong_item()
	{
		string dir = dir_s();
		File.WriteAllLines( Path.Combine( dir, "C.TXT" ), new string[] {
			"PROGRAM=NOT",
			"EN+DATA=A{1}A",
			"JA+DATA=B{1}B",
			"U+DATA=C{1}C",
			"W+DATA=D{1}D",
			"%SW1-DATA=E{1}E",
			"JA+|EN+DATA=F{1}F",
			"COMMENT_BEGIN",
			"DATA=G{1}G",
			"COMMENT_END",
			"* DATA=H{1}H" } );
		z_l z;
		test_l.start_n( out z, dir, "C.TXT", "ZZZZ_ABORT=NO" );
		string name_s = string.Empty;
		foreach( data_l data_n in z.program_n.data_a )
		{
			name_s += data_n.name_s + ",";
		}
		Assert.Equal( "_START,A,C,F,", name_s );
		File.WriteAllLines( Path.Combine( dir, "D.TXT" ), new string[] { "PROGRAM=NOT", "DATA={KK}A{1}A" } );
		test_l.start_n( out z, dir, "D.TXT", "ZZZZ_ABORT=NO" );
		Assert.Null( z.program_n );
		Assert.Contains( "D.TXT [000001] DATA={KK}A{1}A", File.ReadAllText( Path.Combine( test_l.root_s, "TMP", "ZZZZ_ABORT.TXT" ) ) );
	}
}
