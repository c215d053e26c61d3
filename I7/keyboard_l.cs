using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;


//*********************************************************
// キー入力
//*********************************************************
public class keyboard_l {
    private z_l z_n;                            // 制御情報
    private data_l data_n;                      // 項目情報
    private ArrayList key_a = new ArrayList();  // データ
    private ArrayList w_a = new ArrayList();    // データ
    private bool sw_insert_b;                   // 挿入モード
    private int key_copy_start = -1;            // 複写の開始位置(ﾕﾆｺｰﾄﾞ)
    private int line;                           // 表示行
    private int column;                         // 表示列
    private int form;                           // 文字位置
    private int form_length;                    // 全文字数
    private int unicode;                        // ｶｰｿﾙ位置(ﾕﾆｺｰﾄﾞ)
    private int form_old;                       // 前文字数
    private int key_copy_form;                  // 複写の開始位置(文字)
    private int sw_err;
    private string type_s;
    private decimal w_d;
    private double w_o;
    private string w_s;

    private char[] today_c8 = new char[8];

    public int sw_surrogate;
    private char surrogate_c = ' ';

//*********************************************************
// 初期値設定
//*********************************************************
    public keyboard_l(z_l z_ni) {
        z_n = z_ni;
        w_a = new ArrayList(key_a);
    }


//*********************************************************
// 項目画面表示
//*********************************************************
    private void display_v() {
        z_n.program_n.paint_list_n.add_v(
            z_n.set_display_s(data_n.type2_c, z_n.to_string_s(key_a)),
            line,
            column,
            data_n.length0,
            data_n.font_s,
            data_n.Font_n,
            data_n.Brush_n,
            z_n);
    }


//*********************************************************
// 作成キー入力処理
//*********************************************************
    public void auto_v(
        int sw_ii,
        string s_si) {
        if (1 == sw_ii) {
            w_a.Clear();
            key_a = new ArrayList(w_a);
            form_old = form_length = form = unicode = 0;
        }

        if ("J" == type_s) {
            s_si = z_n.full_size_s(s_si);
        }

        foreach (char code_c in s_si) {
            if (key_press_v(
                32 <= code_c ? code_c : '?') != 2)
                break;
        }
        w_a = new ArrayList(key_a);

        if (1 == sw_ii) {
            keyboard_ok_v();
            form_old = form_length = form = unicode = 0;
        }

        display_v();
    }


//*********************************************************
// 型の全取得判定
//*********************************************************
    private bool check_change_type_all_b() {
        if (1 < type_s.Length) {
            char char_c;
            for (int i = 0; i < w_a.Count; i++) {
                char_c = (char)w_a[i];
                if (0 != check_key_s(
                    ref char_c,
                    get_type_s(i),
                    i,
                    data_n)) {
                    return false;
                }
                w_a[i] = char_c;
            }
        }
        return true;
    }


//*********************************************************
// 入力長の判定
//*********************************************************
    private bool check_length_b() {
        w_s = z_n.to_string_s(w_a);
        if (z_n.form_length(w_s) > data_n.length0) {
            return false;
        }

        if (z_n.equal_b(type_s, "-", "+")) {
            if (string.Empty == w_s) {
                return true;
            } else if (w_s.EndsWith(".")
                || w_s.EndsWith("-")) {
                w_s = w_s + "0";
            }

            try {
                w_d = Convert.ToDecimal(w_s);
            } catch (Exception) {
                return false;
            }
            w_s = w_d.ToString();

            int wi_i = w_s.IndexOf('.');
            if (0 != data_n.length2
                && -1 != wi_i
                && data_n.length2 < (w_s.Length - wi_i - 1)) {
                return false;
            }

            int y1_i;
            if (-1 == wi_i) {
                y1_i = w_s.Length;
            } else {
                y1_i = wi_i;
            }

            int i_i;
            if (w_s.StartsWith("-")) {
                y1_i--;
                i_i = 1;
            } else {
                i_i = 0;
            }
            if (y1_i > (data_n.length1 - data_n.length2)) {
                if (data_n.length1 - data_n.length2 != 0) {
                    return false;
                }
                if ("0" != w_s.Substring(i_i, y1_i)) {
                    return false;
                }
            }

            return true;
        }

        if (w_s.Length > data_n.length1) {
            return false;
        }

        return true;
    }


//*********************************************************
// 型取得
//*********************************************************
    private char get_type_s(
        int i_ii) {
        return i_ii >= type_s.Length
            ? type_s[type_s.Length - 1]
            : type_s[i_ii];
    }


//*********************************************************
// キー入力 (挿入かはShift、切出しはCtrl押したとき入力する)
//*********************************************************
    public int key_press_v(
        char c_ci) {

// 制御(メッセージ表示)
        if (sw_err == 1) {
            z_n.program_n.display_msg_v(1);
            sw_err = 0;
        }

// 制御(コード判定)
        int i_i = z_n.kind_code(c_ci);    // キー入力文字判定
        int sw_i_i = 2;    // 再判定
        int unicode_i = unicode;
        int form_i = form;
        if (0 == sw_surrogate
            && z_n.SURROGATE == i_i) {
            surrogate_c = c_ci;
            sw_surrogate = 1;
            return sw_i_i;
        }
        if (1 == sw_surrogate
            && z_n.SURROGATE != i_i) {
            goto key_err;
        }


// 制御(複写)
        if (-1 != key_copy_start) {
            display_v();
            key_copy_start = -1;
        }


// 制御(文字判定)
        if (0 != check_key_s(
            ref c_ci,
            get_type_s(unicode_i),
            unicode_i,
            data_n)) {
            goto key_err;
        }

// 処理(※作成部)
        w_a = new ArrayList(key_a);
        if (sw_insert_b
            && 0 != form_old) {    // (挿入中)
            w_a.Insert(unicode_i, c_ci);

            if (1 == sw_surrogate) {
                w_a.Insert(
                    unicode_i,
                    surrogate_c);
            }
            if (check_length_b() == false) {
                goto key_err;
            }

            form_i += z_n.form_length(c_ci);
            unicode_i++;
            if (1 == sw_surrogate) {
                unicode_i++;
            }

        } else {
            if (z_n.UNION == i_i) {    // (合成文字入力)
                if (0 == unicode_i) {
                    goto key_err;
                }
                int i_x;
                if (unicode_i >= w_a.Count) {
                    w_a.Add(c_ci);
                } else {
                    w_a.Insert(unicode_i, c_ci);

                    if (w_a.Count > data_n.length0) {
                        i_x = unicode_i + 1;
                        if (z_n.SURROGATE ==
                            z_n.kind_code((char)w_a[i_x])) {
                            w_a.RemoveAt(i_x++);
                        }
                        if (w_a.Count > i_x) {
                            w_a.RemoveAt(i_x++);
                        }
                        for (; w_a.Count > i_x; i_x++) {
                            if (z_n.UNION == z_n.kind_code(
                                (char)w_a[i_x])) {
                                w_a.RemoveAt(i_x);
                            } else {
                                break;
                            }
                        }
                    }
                }

                string substring_s = string.Empty;
                i_x = unicode_i;
                for (; 0 <= i_x; i_x--) {
                    substring_s =
                        ((char)w_a[i_x]).ToString() + substring_s;
                    if (z_n.UNION != z_n.kind_code(
                        (char)w_a[i_x])) {
                        break;
                    }
                }
                if (z_n.SURROGATE == z_n.kind_code((char)w_a[i_x])) {
                    goto key_err;
                }
                if (z_n.font_width(substring_s)
                    > z_n.font_width(
                        substring_s.Substring(1, 1))) {
// 処理(特殊文字の入力される全角)
                    goto key_err;
                }

            } else if (unicode_i >= w_a.Count) {    // 最後
                if (1 == sw_surrogate) {
                    w_a.Add(surrogate_c);
                }

                w_a.Add(c_ci);
            } else {    // (通常)
// 処理(※作成前)
                int old_i = unicode;
                int old_code_i = z_n.kind_code((char)w_a[old_i]);
                if (z_n.equal_b(old_code_i,
                    z_n.UNION, z_n.KANA)
                    ) {
                    old_code_i = z_n.HALF;
                }

                int next_i = -1;
                for (; ; ) {    // ｵﾘｼﾞﾅﾙまたは合成文字の次
                    if (w_a.Count > old_i + 1) {
                        next_i = z_n.kind_code((char)w_a[old_i + 1]);
                        if (z_n.UNION == next_i) {
                            w_a.RemoveAt(old_i + 1);
                        } else {
                            break;
                        }
                    } else {
                        next_i = -1;
                        break;
                    }
                }
                if (z_n.KANA == next_i) {
                    next_i = z_n.HALF;
                }

// 処理(※作成部)
                w_a[old_i++] =
                    (z_n.SURROGATE != i_i) ? c_ci : surrogate_c;

                // (半角)
                if (z_n.HALF == i_i) {
                    if (z_n.HALF == old_code_i) {
                        goto union_remove;
                    } else if (z_n.FULL == old_code_i) {
                        if (-1 != next_i) {
                            w_a.Insert(old_i++, ' ');
                        }
                        goto union_remove;
                    } else {    // (特殊文字)
                        w_a[old_i] = ' ';
                        goto length_check;
                    }

                    // (全角)
                } else if (z_n.FULL == i_i) {
                    if (z_n.HALF == old_code_i) {
                        if (-1 == next_i) {
                            goto union_remove;
                        } else if (z_n.HALF == next_i) {
                            w_a.RemoveAt(old_i);
                            goto union_remove;
                        }
                        w_a[old_i++] = ' ';
                        if (z_n.FULL == next_i) {
                            goto union_remove;
                        }
                        w_a.RemoveAt(old_i);
                        goto length_check;

                    } else if (z_n.FULL == old_code_i) {
                        goto union_remove;
                    } else {    // (特殊文字)
                        w_a.RemoveAt(old_i);
                        goto length_check;
                    }

                    // (特殊文字)
                } else {
                    if (z_n.HALF == old_code_i) {
                        if (-1 == next_i) {
                            w_a.Add(c_ci);
                            goto union_remove;
                        }
                        w_a[old_i++] = c_ci;
                        if (z_n.HALF == next_i) {
                            goto union_remove;
                        } else if (z_n.FULL == next_i) {
                            if (w_a.Count != old_i) {
                                w_a.Insert(old_i++, ' ');
                            }
                            goto union_remove;
                        }
                        w_a[old_i] = ' ';
                        goto length_check;

                    } else if (z_n.FULL == old_code_i) {
                        if (-1 == next_i) {
                            w_a.Add(c_ci);
                        } else {
                            w_a.Insert(old_i++, c_ci);
                        }
                    } else {    // (特殊文字)
                        w_a[old_i] = c_ci;
                        goto length_check;
                    }
                }

                union_remove:
                while (w_a.Count > old_i) {
                    if (z_n.UNION == z_n.kind_code(
                        (char)w_a[old_i])) {
                        w_a.RemoveAt(old_i);
                    } else {
                        break;
                    }
                }
            }
            length_check:

// 処理(※作成部)
            if (check_length_b() == false) {
                goto key_err;
            }

// 処理(※再作成)
            if (form_i + z_n.form_length(c_ci) < data_n.length0) {
                unicode_i += sw_surrogate + 1;
                form_i += z_n.form_length(c_ci);
                sw_i_i = 2;
            } else {
// 処理(最終判定)
                if (fin_check_b(w_a) == false) {
                    goto key_err;
                }
// 処理(フィールドがないフォームの場合)
                if ('/' == ((data_l)z_n.program_n.now_a[
                    z_n.program_n.now_cnt]).mark2_c
                    && z_n.equal_b(
                    z_n.program_n.now_kind_s,
                    "DATA",
                    "JUDGE",
                    "SET")
                    ) {
                    sw_i_i = 1;
                } else {
                    keyboard_ok_v();
                    sw_i_i = 0;
                }
            }
        }

// 処理(訂正)
        form_length += z_n.form_length(c_ci) - form_old;
        key_a = new ArrayList(w_a);
        form = form_i;
        unicode = unicode_i;
        display_v();

        sw_surrogate = 0;
        return sw_i_i;

        key_err:    // 制御(異常なエラー)
        z_n.beep_v();
        display_err();
        sw_surrogate = 0;
        return -1;
    }


//*********************************************************
// 項目エラー表示
//*********************************************************
    private void display_err() {
// 制御(メッセージ表示)
        if (z_n.SW_OFF == z_n.sw_err) {
            z_n.sw_err = z_n.SW_ERROR;
        }
        if (string.Empty == z_n.err_s) {
            z_n.err_s = "*(INPUT)*";
        }
        if (z_n.SW_ERROR == z_n.sw_err) {
            z_n.program_n.display_msg_v(1);
            z_n.sw_err = z_n.SW_OFF;
            z_n.err_s = string.Empty;
            sw_err = 1;
        }
    }


//*********************************************************
// キー修正　※ヌルは処理しない
//    (PGMしかもってないけど)
//*********************************************************
    public int check_key_s(
        ref char c_cr,
        char type_ci,
        int i_ii,    // 文字位置(ﾕﾆｺｰﾄﾞ)
        data_l data_ni)
    {
        if (data_ni.type2_c == 'X'
            && z_n.equal_b(c_cr,'{','}')) {
            goto output_err;
        } else if (data_ni.type2_c == 'I'
            && z_n.equal_b(c_cr,'I','O','i','o')) {
            goto output_err;
        } else if ('!' == type_ci) {
            goto output_ok;
        } else if (z_n.HALF == z_n.kind_code(c_cr)) {    // 半角
            if ('J' == type_ci) {
                if ('!' <= c_cr && '~' >= c_cr) {
                    c_cr = (char)(c_cr + 65248);
                    goto output_ok;
                } else {
                    goto output_err;
                }
            }

        } else if (z_n.KANA != z_n.kind_code(c_cr)) {    // 全角
            if ('J' != type_ci) {
                if ("EN" != z_n.lang_s) {
                    if (z_n.find_char_b(type_ci, "*/")) {
                        goto output_ok;
                    }
                    if (z_n.FULL == z_n.kind_code(c_cr)
                        && z_n.find_char_b(type_ci, "N:")) {
                        goto output_ok;
                    }
                }
                if ((65281 <= c_cr) && (65374 >= c_cr)) {
                    c_cr = (char)(c_cr - 65248);
                } else {
                    goto output_err;
                }
            } else {
                goto output_ok;
            }

        } else {    // カタカナ
            if (data_ni.type2_c == 'K') {
                goto output_ok;
            } else {
                goto output_err;
            }
        }


        if (':' == type_ci) {    // フォルダ/ファイル名文字列
            if (z_n.find_char_b(c_cr, " \\/:*?\"<>|'")) {
                goto output_err;
            }

        } else if (char.IsDigit(c_cr)) {    // 数値
            if (0 == i_ii && z_n.find_char_b(type_ci, "MN")) {
                goto output_err;    // 先頭アンダーバー
            }
            if ('Z' == type_ci) {
                goto output_err;    // 先頭アンダーバー(DBF用)
            }

        } else {
            if (z_n.find_char_b(type_ci, "9DT")) {
                goto output_err;
            }

            if ('.' == c_cr) {
                if (z_n.find_char_b(type_ci, "+-")) {
                    if (0 != data_ni.length2) {    // 少数
                        goto output_ok;
                    }
                    goto output_err;
                } else if ('F' == type_ci) {
                    goto output_ok;
                }
            }
            if ('-' == c_cr) {
                if ('-' == type_ci) {    // 数値(-付き)
                    if (0 == i_ii) {
                        goto output_ok;
                    }
                    goto output_err;
                } else if ('+' == type_ci) {    // 数値(-なし)
                    goto output_err;
                } else if ('F' == type_ci) {    // 倍精度浮動小数点
                    goto output_ok;
                }
            }
            if (char.ToUpper(c_cr) == 'E' || c_cr == '+') {
                if ('F' == type_ci) {    // 倍精度浮動小数点
                    goto output_ok;
                }
            }

            if (z_n.find_char_b(type_ci, "+-F")) {
                goto output_err;
            }


            if (char.IsLetter(c_cr)) {    // 小文字/大文字
                if (char.IsLower(c_cr)) {
                    if (z_n.find_char_b(type_ci, "!"))
                        goto output_ok;
                    if ('L' == data_ni.type2_c)
                        goto output_ok;
                }
                if (z_n.find_char_b(type_ci, " ABCHIMNSUVZ/*#")) {
                    c_cr = char.ToUpper(c_cr);
                    goto output_ok;
                }
                goto output_err;
            }

            if (z_n.find_char_b(type_ci, "AZ")) {
                goto output_err;
            }
            if (z_n.find_char_b(type_ci, " SU")
                && z_n.find_char_b(c_cr, "]`~{}")) {
                goto output_err;
            }

            if (z_n.find_char_b(type_ci, "MN")) {    //　アンダーバー含む
                if ('_' == c_cr && 0 != i_ii) {
                    goto output_ok;
                }
                goto output_err;
            } else if ('C' == type_ci) {
                if ('-' == c_cr) {
                    goto output_ok;
                }
                goto output_err;
            } else if ('B' == type_ci) {
                if (z_n.find_char_b(c_cr, "-. $/+%")) {
                    goto output_ok;
                }
                goto output_err;
            } else {
                if ('I' == type_ci
                    && z_n.find_char_b(c_cr, " \\/:*?\"<>|'")) {
                    goto output_err;
                }
                if (' ' == c_cr && z_n.find_char_b(type_ci, "UV")) {
                    goto output_err;    // 空白不可
                }
            }
        }

        output_ok:
        if (string.Empty != data_n.input_s) { // INPUT句を実行する。
            z_n.input_c = c_cr;
            z_n.program_n.section_n.section(
                "INPUT",
                data_n);
            if (z_n.SW_ERROR == z_n.sw_err) {
                goto output_err;
            }
        }

        return 0;
        output_err:
        if (z_n.SW_OFF == z_n.sw_err) {
            z_n.sw_err = z_n.SW_ERROR;
            z_n.err_s = c_cr.ToString() + " *(INPUT)*";
        }
        return 1;
    }


//*********************************************************
// 制御キー入力 (挿入かはShift、切出しはCtrl押したとき入力する)
//*********************************************************
    public int key_down_v(
        Keys Keys_ni,
        bool shift_bi,
        bool control_bi) {

// 制御(メッセージ表示)
        if (sw_err == 1) {
            z_n.program_n.display_msg_v(1);
            sw_err = 0;
        }

// 制御(複写の終了位置設定)
        if ((Keys_ni == Keys.Right     // 右カーソル
            || Keys_ni == Keys.Left  // 左カーソル
            || Keys_ni == Keys.End)    // Endキー
            && shift_bi) {    // Shift押下
        } else if (-1 != key_copy_start) {    // 複写の開始位置が設定されている
            display_v();
            key_copy_start = -1;
        }

// 制御(キー判定)
        switch (Keys_ni) {
        case Keys.Delete:    // deleteキー
            goto delete;

        case Keys.Back:    // backspaceキー
            goto back;

        case Keys.Left:    // 左カーソル
            goto left;

        case Keys.Right:    // 右カーソル
            goto right;

        case Keys.Home:    // Homeキー
            goto home;

        case Keys.End:    // Endキー
            goto end;

        case Keys.Insert:    // insertキー
            goto insert;

        case Keys.Up:    // 上カーソル
            goto key_fin;

        case Keys.Prior:    // PageUp
            goto key_ok;

        case Keys.Down:    // 下カーソル
            goto key_fin;

        case Keys.Next:    // PageDown
            goto key_ok;

        default:
            goto key_fin;
        }


// 処理(バックスペース)
        back:
        if (0 != unicode) {
            if (false == control_bi) {
                unicode--;
                form = form - z_n.form_length((char)key_a[unicode]);
                if (char.IsSurrogate((char)key_a[unicode])
                    && 0 < unicode) {    // 特殊文字
                    unicode--;
                }
                form_old = z_n.form_length((char)key_a[unicode]);
                goto delete;
            }

            if (z_n.find_char_b(get_type_s(unicode), "MN")
                && unicode < w_a.Count
                && (((char)w_a[unicode] == '_')
                || char.IsDigit((char)w_a[unicode]))) {
                goto key_ok;    // ｱﾝﾀﾞｰﾊﾞｰ
            }
            w_a = new ArrayList(key_a);
            w_a.RemoveRange(0, unicode);
            if (check_length_b() == false)
                goto key_ok;
            if (check_change_type_all_b() == false)
                goto key_ok;
            key_a = new ArrayList(w_a);

            form_length = z_n.form_length(z_n.to_string_s(w_a));
            form = unicode = 0;
            display_v();
        }
        goto key_ok;


// 処理(左移動)
        left:
        if (0 != unicode) {
            unicode--;
            if (char.IsSurrogate((char)key_a[unicode])
                && 0 < unicode) {
                unicode--;    // 特殊文字
            }

            for (; ;) {
                if (0 < unicode
                    && z_n.UNION == z_n.kind_code(
                        (char)key_a[unicode])) {
                    unicode--;
                } else {
                    break;
                }
            }
            form -= z_n.form_length((char)key_a[unicode]);

            if (shift_bi) {
                key_copy_v(0);    // 複写
            }
        } else {
            goto key_fin;
        }
        goto key_ok;


        // 処理(右移動)
        right:
        if (0 != form_old && (
            form + form_old < data_n.length0)) {
            if (shift_bi
                && -1 == key_copy_start) {
                key_copy_start = unicode;    // 複写の開始位置設定
                key_copy_form = form;
            }

            if (char.IsSurrogate((char)key_a[unicode])) {    // 特殊文字
                unicode++;
            }
            form += form_old;
            unicode++;

            for (; ;) {
                if (unicode < key_a.Count
                    && z_n.UNION == z_n.kind_code(
                        (char)key_a[unicode])) {
                    unicode++;
                } else {
                    break;
                }
            }

            if (shift_bi) {
                key_copy_v(0);    // 複写
            }
        }else{
            if(!shift_bi){goto key_fin;}
        }
        goto key_ok;


// 処理(挿入/上書き)
        insert:
        if (sw_insert_b == false) {
            sw_insert_b = true;
        } else {
            sw_insert_b = false;
        }
        goto key_ok;


// 処理(deleteキー)
        delete:
        if (0 == form_old) {
            goto key_ok;
        }
        if (z_n.find_char_b(get_type_s(unicode), "MN")) {
            if (0 == unicode && w_a.Count > 1) {
                if ((((char)w_a[1] == '_')
                    || char.IsDigit((char)w_a[1]))) {
                    goto key_ok;    // ｱﾝﾀﾞｰﾊﾞｰ
                }
            }
        }
        if (false == control_bi) {
            w_a = new ArrayList(key_a);
            if (char.IsSurrogate((char)w_a[unicode])) {
                w_a.RemoveAt(unicode);    // 特殊文字
            }
            w_a.RemoveAt(unicode);

            for (; ;) {
                if (unicode < w_a.Count
                    && z_n.UNION == z_n.kind_code((char)w_a[unicode])) {
                    w_a.RemoveAt(unicode);
                } else {
                    break;
                }
            }
            form_length -= form_old;

        } else {
            w_a = new ArrayList(key_a);
            w_a.RemoveRange(unicode, w_a.Count - unicode);
            form_length = z_n.form_length(z_n.to_string_s(w_a));
        }

        if (check_length_b() == false)
            goto key_ok;
        if (check_change_type_all_b() == false)
            goto key_ok;
        key_a = new ArrayList(w_a);
        display_v();
        goto key_ok;


// 処理(先頭)
        home:
        if ("START" == z_n.program_n.now_kind_s) {
            goto key_fin;
        }
        if (0 == key_a.Count || 0 == unicode) {
            goto key_ok;
        }
        unicode = form = 0;
        goto key_ok;


// 処理(終端)
        end:
        if ("START" == z_n.program_n.now_kind_s) {
            goto key_fin;
        }
        if (0 == key_a.Count) {
            goto key_ok;
        }
        if (shift_bi && -1 == key_copy_start) {
            key_copy_start = unicode;    // 複写の開始位置設定
            key_copy_form = form;
        }
        unicode = key_a.Count - 1;

        form = z_n.form_length(z_n.to_string_s(key_a), unicode);
        if (form + z_n.form_length((char)key_a[unicode])
            < data_n.length0) {
            form += z_n.form_length((char)key_a[unicode]);
            unicode++;
        }

        if (shift_bi) {
            key_copy_v(1);    // 複写
        }


// 処理(訂正部)
        key_ok:
        return 1;


        key_fin:
        w_a = new ArrayList(key_a);

// 制御(最終項目の判定)
        if (Keys.Left.Equals(Keys_ni)  // 左カーソル
            || Keys.Escape.Equals(Keys_ni)  // Escキー
            || Keys.Up.Equals(Keys_ni)  // 上カーソル
            || Keys.Tab.Equals(Keys_ni) && shift_bi) {    // Shift Tab
        } else {
            if (z_n.equal_b(
                ((data_l)z_n.program_n.now_a[
                z_n.program_n.now_cnt]).mark2_c, '/')    // フィールドがないフォーム
                && z_n.equal_b(
                z_n.program_n.now_kind_s,
                "DATA",
                "JUDGE",
                "SET")
                && !Keys.Enter.Equals(Keys_ni)  // Enter以外
                ) {
            } else if (fin_check_b(w_a)) {
                goto ready;
            }

            z_n.beep_v();
            display_err();
            return 1;
        }

// 日付の並び替え
        if (z_n.equal_b(type_s, "D", "T", "E") &&
            "Y" != z_n.date_ymd_s) {
            if (7 < key_a.Count) {

                w_a[0] = key_a[4];
                w_a[1] = key_a[5];
                w_a[2] = key_a[6];
                w_a[3] = key_a[7];
                if ("D" == z_n.date_ymd_s) {
                    w_a[4] = key_a[2];
                    w_a[5] = key_a[3];
                    w_a[6] = key_a[0];
                    w_a[7] = key_a[1];
                } else {
                    w_a[4] = key_a[0];
                    w_a[5] = key_a[1];
                    w_a[6] = key_a[2];
                    w_a[7] = key_a[3];
                }
            }
        }

// 表示
        ready:
        keyboard_ok_v();
        return 0;
    }


//*********************************************************
// 文字列決定
//*********************************************************
    private void keyboard_ok_v() {
        data_n.data_s = z_n.to_string_s(w_a);
        caret_v(z_n.SW_OFF);
        z_n.sw_keyboard = 0;
    }


//*********************************************************
// 文字列決定時の判定
//*********************************************************
    private bool fin_check_b(ArrayList a_ai) {
        int i_i, i_x, length_i;
        int date_i = -1, time_i = -1, min_i = -1;
        string s_s = string.Empty;

// 内部 処理(数値の0を除去)
        length_i = z_n.to_string_s(a_ai).Length;
        if (z_n.equal_b(type_s, "-", "+")) {    // 数値符
            i_i = a_ai.IndexOf('.');

// 整数部分
            if (-1 == i_i) {
                i_i = a_ai.Count;
            }
            i_i--;
            for (i_x = 0; i_i > i_x; i_x++) {
                if ('-' == (char)a_ai[i_x]) {
                    continue;
                } else if ('0' == (char)a_ai[i_x]) {
                    a_ai.RemoveAt(i_x);
                    i_x--;
                    i_i--;
                } else {
                    break;
                }
            }

            if (-1 != a_ai.IndexOf('.')) {
                for (i_x = a_ai.Count - 1;
                    0 <= i_x;
                    i_x--) {    // 少数部分
                    if ('0' == (char)a_ai[i_x]) {
                        a_ai.RemoveAt(i_x);
                    } else {
                        break;
                    }
                }
            }

            if (0 < a_ai.Count
                && '.' == (char)a_ai[a_ai.Count - 1]) {
                a_ai.RemoveAt(a_ai.Count - 1);
            }

            length_i = z_n.to_string_s(a_ai).Length;
        }


// 最終判定
        if ("-" == type_s && 0 < length_i && '-' == (char)a_ai[0]) {
            foreach (char c_ci in a_ai) {
                if ('1' <= c_ci && '9' >= c_ci) {
                    goto final;
                }
            }
            return false;
        }
        if ("+" == type_s) {
            foreach (char c_ci in a_ai) {
                if ('-' == c_ci) {
                    return false;
                }
            }
        }

        if ("F" == type_s) {
            s_s = z_n.to_string_s(a_ai);
            if (string.Empty == s_s) {
                return true;
            }
            try {
                w_o = Convert.ToDouble(s_s);
            } catch (Exception) {
                return false;
            }
            s_s = w_o.ToString();

            if (s_s.Length > data_n.length0) {
                return false;
            }

            return true;
        }

        final:
        if (data_n.length2 > length_i
            && !z_n.equal_b(type_s, "+", "-", "F")) {
            return false;
        }

        if (!z_n.equal_b(type_s, "D", "T", "E")) {
            return true;
        }



// 内部 解析移行

// 通常
        today_c8 = new char[8];
        if ("D" == type_s
            || 17 > data_n.length1
            && "E" == type_s) {
            if (!z_n.equal_b(length_i, 0, 2, 4, 8)) {
                return false;
            }
            s_s = z_n.sql_n.sql_date_s();
        } else {
            if (!z_n.equal_b(length_i, 0, 2, 4, 8, 12, 14, 17)) {
                return false;
            }
            s_s = z_n.sql_n.sql_time_s();
        }

        if (0 == length_i) {
            if (z_n.equal_b(type_s, "D", "T")
                && 0 == data_n.length2) {
                return true;
            }
            a_ai.Clear();
            for (i_i = 0; s_s.Length > i_i; i_i++) {
                a_ai.Add(s_s[i_i]);
            }

        } else {

// 分析
            date_i = time_i = min_i = i_x = -1;
            for (i_i = 0; 8 > i_i; i_i++) {
                today_c8[i_i] = s_s[i_i];
            }
            if (2 == length_i) {    // 時
                time_i = 0;

            } else if (4 == length_i) {    // 日/時分
                if ("D" != z_n.date_ymd_s) {
                    min_i = 0;
                    time_i = 2;
                } else {
                    time_i = 0;
                    min_i = 2;
                }

            } else if (6 == length_i) {    // 年月/日時分秒
                if ("Y" == z_n.date_ymd_s) {
                    i_x = 0;
                    min_i = 2;
                    time_i = 4;
                } else if ("M" == z_n.date_ymd_s) {
                    min_i = 0;
                    time_i = 2;
                    i_x = 4;
                } else {
                    time_i = 0;
                    min_i = 2;
                    i_x = 4;
                }

            } else if (8 <= length_i) {    // 年月日/日時分秒ﾐﾘ秒
                if ("Y" == z_n.date_ymd_s) {
                    date_i = 0;
                    i_x = 2;
                    min_i = 4;
                    time_i = 6;
                } else if ("M" == z_n.date_ymd_s) {
                    min_i = 0;
                    time_i = 2;
                    date_i = 4;
                    i_x = 6;
                } else {
                    time_i = 0;
                    min_i = 2;
                    date_i = 4;
                    i_x = 6;
                }
            }


// 代入
            if (date_i != -1) {
                for (i_i = 0; 2 > i_i; i_i++) {
                    today_c8[i_i] = (char)a_ai[date_i++];
                }
            }
            if (i_x != -1) {
                for (i_i = 2; 4 > i_i; i_i++) {
                    today_c8[i_i] = (char)a_ai[i_x++];
                }
            }
            if (min_i != -1) {
                for (i_i = 4; 6 > i_i; i_i++) {
                    today_c8[i_i] = (char)a_ai[min_i++];
                }
            }
            if (time_i != -1) {
                for (i_i = 6; 8 > i_i; i_i++) {
                    today_c8[i_i] = (char)a_ai[time_i++];
                }
            }

// 判定
            if (new string(today_c8)
                != z_n.date_good_s(new string(today_c8), 0)) {
                return false;
            }

// 設定
            for (i_i = 0; today_c8.Length > i_i; i_i++) {
                if (a_ai.Count > i_i) {
                    a_ai[i_i] = today_c8[i_i];
                } else {
                    a_ai.Add(today_c8[i_i]);
                }
            }
        }

// T型・E型は時分秒を代入する。
        if ("T" == type_s
            || 16 < data_n.length1
            && "E" == type_s) {
            for (i_i = a_ai.Count; 17 > i_i; i_i++) {
                a_ai.Add('0');
            }
            if (z_n.to_string_s(a_ai)
                != z_n.datetime_good_s(z_n.to_string_s(a_ai))) {
                return false;
            }
        }

        return true;
    }


//*********************************************************
// カーソル設定
//*********************************************************
    public void caret_set_v() {
        if (0 != z_n.sw_keyboard
            || z_n.SW_OFF != z_n.sw_on_keyboard) {
            caret_v();
            z_n.sw_on_keyboard = z_n.SW_OFF;
            z_n.sw_keyboard = 1;
        }
    }


//*********************************************************
// カーソル設定(シングル)
//*********************************************************
    public void caret_v() {
        caret_v(
            z_n.FOCUS_OFF == z_n.sw_focus
            || z_n.SW_OFF == z_n.sw_on_keyboard
            && 0 == z_n.sw_keyboard
            ? z_n.SW_OFF : z_n.SW_ON);
    }


//*********************************************************
// カーソル設定(カスタム)
//*********************************************************
    public void caret_v(
        int on_ii) {    // 表示状態 (反転/なし)

        if (0 == z_n.sw_keyboard && z_n.SW_OFF == z_n.sw_on_keyboard) {
            return;
        }

        string s_s;
        int wi_i = column + form;
        int wline_i = line;
        if (z_n.program_n.scroll_set_b(ref wi_i, ref wline_i) == false) {
            return;
        }

        if (key_a.Count > unicode) {
            s_s = string.Empty + ((char)key_a[unicode]);
            if (char.IsSurrogate((char)key_a[unicode]) &&
                key_a.Count > unicode + 1) {
                s_s = s_s + ((char)key_a[unicode + 1]);
            } else {
                for (int i_i = unicode + 1;
                    key_a.Count > i_i;
                    i_i++) {
                    if (z_n.UNION != z_n.kind_code((char)key_a[i_i])) {
                        break;
                    }
                    s_s = s_s + ((char)key_a[i_i]);
                }
            }

            form_old = z_n.form_length(s_s[0]);

        } else {
            s_s = " ";
            form_old = 0;
        }

        z_n.text_renderer_b(
            z_n.Graphics_n,
            z_n.set_display_s(data_n.type2_c, s_s),
            wi_i,
            wline_i,
            data_n.Font_n,
            z_n.SW_ON == on_ii ? Color.White : Color.Black,
            z_n.SW_ON == on_ii ? (sw_insert_b
            ? z_n.Brush_nx[z_n.DARKGRAY] : z_n.Brush_nx[z_n.BLACK])
            : data_n.Brush_n,
            0,
            0,
            0);
    }


//*********************************************************
// カーソルが入力済み最終文字か
//*********************************************************
    public bool end_position_b() {
        if (form + form_old >= data_n.length0 || form_old == 0) {
            return true;
        }

        return false;
    }


//*********************************************************
// カーソル位置(ﾕﾆｺｰﾄﾞ)取得
//*********************************************************
    public int get_unicode() {
        return unicode;
    }


//*********************************************************
// カーソル表示行取得
//*********************************************************
    public int caret_line() {
        return line;
    }


//*********************************************************
// カーソル表示列取得
//*********************************************************
    public int caret_column() {
        return column;
    }


//*********************************************************
// カーソル表示列取得(項目終端)
//*********************************************************
    public int caret_column_end_b() {
        return column + data_n.length0;
    }


//*********************************************************
// カーソル表示列取得(文字位置)
//*********************************************************
    public int caret_column_form() {
        return column + form;
    }


//*********************************************************
// カーソルの文字長
//*********************************************************
    public int caret_length() {
        return key_a.Count <= unicode
            ? 1 : z_n.form_length(key_a[unicode].ToString());
    }


//*********************************************************
// カーソル表示・情報初期値設定
//*********************************************************
    public void keyboard_v(
        data_l data_ni,
        int line_ii,
        int column_ii,
        int unicode_ii,
        int sw_caret_keep_ii,
        string kind_si) {    // SET句

// ※確定情報を保証する
        z_n.sql_n.sql_close_v(z_n.COMMIT, 1);
        key_copy_start = -1;    // 複写の開始位置初期化

// 設定
        line = line_ii + data_ni.line;
        column = column_ii + data_ni.column;

        data_n = data_ni;
        sw_insert_b = false;
        type_s = !z_n.equal_b(data_n.type1_s, " ", string.Empty)
            ? data_n.type1_s : !("SET" == kind_si) ? "S" : "/";
        set_key_s(data_n.data_s, 0, sw_caret_keep_ii);

// 通常
        if (z_n.equal_b(type_s, "+", "-", "D", "T", "E")) {
            display_v();
        }

// 制御(ｶｰｿﾙ表示)
        z_n.sw_on_keyboard = z_n.SW_ON;
        caret_v();

// 制御(日本語対応)
        if (z_n.find_char_b(type_s[0], "*J") && ("EN" != z_n.lang_s)) {
            z_n.sc_n.ImeMode = ImeMode.On;
        } else {
            z_n.sc_n.ImeMode = ImeMode.Off;
        }
    }


//*********************************************************
// カーソル文字列返却
//*********************************************************
    public string key_s() {
        return z_n.to_string_s(key_a);
    }


//*********************************************************
// カーソル文字列設定
//*********************************************************
    public void set_key_s(
        string s_si,
        int unicode_ii,
        int sw_caret_keep_ii) {
        key_a.Clear();

// 通常
        if (false == z_n.equal_b(type_s, "D", "T", "E")
            || "Y" == z_n.date_ymd_s
            || 8 > s_si.Length) {
            for (int i_i = 0; s_si.Length > i_i
                && data_n.length0 > i_i; i_i++) {
                key_a.Add(s_si[i_i]);
            }

        } else {    // 日付型は斜線を代入する。
            int old_i, i_i;
            if ("M" == z_n.date_ymd_s) {
                old_i = 4;
                i_i = 6;
            } else {
                old_i = 6;
                i_i = 4;
            }
            int x1_i;
            for (x1_i = 0; 2 > x1_i; x1_i++) {
                key_a.Add(s_si[old_i++]);
            }
            for (x1_i = 0; 2 > x1_i; x1_i++) {
                key_a.Add(s_si[i_i++]);
            }
            for (x1_i = 0; 4 > x1_i; x1_i++) {
                key_a.Add(s_si[x1_i]);
            }
            if (z_n.equal_b(type_s, "T", "E")
                && 8 < s_si.Length) {
                for (x1_i = 8; s_si.Length > x1_i
                    && data_n.length0 > x1_i; x1_i++) {
                    key_a.Add(s_si[x1_i]);
                }
            }
        }

        w_a = new ArrayList(key_a);

// 通常
        if (z_n.SW_OFF == sw_caret_keep_ii) {
            form_length = z_n.form_length(s_si);
            unicode = unicode_ii;
            if (0 == unicode) {
                form = 0;
            } else {
                form = z_n.form_length(s_si, unicode);
            }
        }
    }


//*********************************************************
// キー情報複写 Backspace/Leftキー押下時、Endキー押下時、Shift+):Ctrl+c
//*********************************************************
    public void key_copy_v(
        int i_ii) {    // 終端文字加算数

        if (-1 == key_copy_start
            || key_copy_start >= unicode + i_ii) {
            return;
        }

        int i_i;
        string s_s = string.Empty;
        int length_i = 0;
        for (i_i = key_copy_start;
            i_i < unicode + i_ii && i_i < key_a.Count; i_i++) {
            s_s = s_s + key_a[i_i];
            length_i += z_n.form_length((char)key_a[i_i]);
        }

        if (string.Empty == s_s) {
            return;
        }

        if (false == z_n.text_renderer_b(
            z_n.Graphics_n,
            s_s,
            column + key_copy_form,
            line,
            data_n.Font_n,
            Color.Black,
            z_n.Brush_n('D'),
            0,
            0,
            0)) {
            return;
        }

        Clipboard.SetDataObject(s_s, true);
    }


//*********************************************************
// ｺﾋﾟー (文字検索処理 内容は特殊文字・日本語文字無)
//*********************************************************
    public void ctrl_c_v() {
        int i_i;
        string s_s = string.Empty;
        int length_i = 0;
        for (i_i = unicode;
            i_i < key_a.Count; i_i++) {
            s_s = s_s + key_a[i_i];
            length_i += z_n.form_length((char)key_a[i_i]);
        }

        Clipboard.SetDataObject(s_s, true);
    }
}
