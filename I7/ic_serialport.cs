using System;
using System.IO.Ports;
using System.Text;

/**************************************************************************/
/*! @file		ic_serialport.cs
    @brief		ic_bas: serialport クラス

    serialport の open, read, write を行う
*/
/**************************************************************************/
public class ic_serialport
{
	ic_z z;
	SerialPort
		sp_o = null;

	public string
		file_s = "",
		data_s = "";

	/************************************************************************/
	/*! @brief      コンストラクタ
    <pre>
	<引数>
		i_z 			システム情報
</pre>
  */
	/**********************************************************************/
	public ic_serialport(ic_z i_z)
	{
		z = i_z;
	}
	/************************************************************************/
	/*! @brief      serialport に書き込む
    <pre>
	<引数>
		i_data_s			書き込むデータ
	<戻り値>
	<br>            正常終了                   true
	<br>            入出力エラー               false
</pre>
  */
	/**********************************************************************/
	public bool write(string i_data_s)
	{
		if (null == sp_o)
		{
			z.err_s = "Write/Not Open";
			return false;
		}
		try
		{
			sp_o.Write(i_data_s);
		}
		catch (Exception e)
		{
			z.err_s = "write(" + file_s + ")" + e.Message;
			close();
			return false;
		}
		return true;
	}


	/************************************************************************/
	/*! @brief      serialport から読み込む
    <pre>
	<引数>
		i_i 	   読み込むバイト数
	<戻り値>
	  <br>            正常終了                   0
	  <br>            入出力エラー               5
</pre>
  */
	/**********************************************************************/
	public int read(int i_i)
	{
		if (null == sp_o)
		{
			z.err_s = "serialport/Not Open";
			return 5;
		}

		try
		{
			char[] data_c = new char[i_i];
			int read_i = sp_o.Read(data_c, 0, i_i);
			data_s = new string(data_c, 0, read_i);
		}
		catch (Exception e)
		{
			z.err_s = "serialport(" + file_s + ")" + e.Message;
			close();
			return 5;
		}

		return 0;
	}
	/************************************************************************/
	/*! @brief      serialport を開く
    <pre>
	<引数>
		i1_s		"file_s,baudRate,parity,dataBits,stopBits"
		<br>					file_s		ファイル名
		<br>					baudRate	ボーレート（規定値：9600）
		<br>					parity		EVEN,MARK,NONE,ODD,SPACE（規定値：NONE）
		<br>					dataBits	データビット長（規定値：8）
		<br>					stopBits	NONE,ONE,ONEPOINTFIVE,TWO（規定値：ONE）
		i2_s		Encoding  （例:"utf-8"）
	<戻り値>
	  <br>            正常終了                   true
	  <br>            入出力エラー               false
</pre>
  */
	/**********************************************************************/
	public bool open(string i1_s, string i2_s)
	{
		if (null != sp_o)
		{
			z.err_s = "serialport(" + file_s + ")/serialporty open";
			return false;
		}

		// コードデータ展開
		string[] arg_sx = i1_s.Split(new char[1] {','});

		file_s = arg_sx[0];
		int baudRate = 9600;
		if (1 < arg_sx.Length) if (!z.to_int(ref baudRate, arg_sx[1], '-')) return false;
		Parity parity;

		switch ((2 < arg_sx.Length) ? arg_sx[2].ToUpper() : "NONE")
		{
			case "EVEN": parity = Parity.Even; break;
			case "MARK": parity = Parity.Mark; break;
			case "NONE": parity = Parity.None; break;
			case "ODD": parity = Parity.Odd; break;
			case "SPACE": parity = Parity.Space; break;
			default:
					z.err_s = "serialport(Parity=" + arg_sx[2] + ")NG(EVEN,MARK,NONE,ODD,SPACE)";
					return false;
		}

		int dataBits = 8;
		if (3 < arg_sx.Length) if (!z.to_int(ref dataBits, arg_sx[3], '-')) return false;
		StopBits stopBits;
		switch ((4 < arg_sx.Length) ? arg_sx[4].ToUpper() : "ONE")
		{
			case "NONE": stopBits = StopBits.None; break;
			case "ONE": stopBits = StopBits.One; break;
			case "ONEPOINTFIVE": stopBits = StopBits.OnePointFive; break;
			case "TWO": stopBits = StopBits.Two; break;
			default:
					z.err_s = "serialport(StopBits=" + arg_sx[4] + ")NG(NONE,ONE,ONEPOINTFIVE,TWO)";
					return false;
		}

		// 接続
		try
		{
			sp_o = new SerialPort(file_s, baudRate, parity, dataBits, stopBits);
			if ("" != i2_s) sp_o.Encoding = z.encoding(i2_s);
			sp_o.Open();
			sp_o.DtrEnable = true;
			sp_o.RtsEnable = true;
			}
		catch (Exception e)
		{
			z.err_s = "serialport(" + file_s + ")" + e.Message;
			close();
			sp_o = null;
			return false;
		}

		return true;
	}
	/************************************************************************/
	/*! @brief      serialport を閉じる
    <pre>
</pre>
  */
	/**********************************************************************/
	public void close()
	{
		try
		{
			if (null != sp_o)
			{
				sp_o.Close();
				sp_o.Dispose();
				sp_o = null;
			}
		}
		catch(Exception){}
	}


}
