/*
 * Parses and evaluates one script program. fetch_b walks z_n.program_a, whose records are three
 * entries each (program number, sequence, line text). It turns condition prefixes, COPY and NAME
 * blocks, three nested REPEAT loops, FROM, TABLE and join lines, and WORK and CONTROL declarations
 * into the public lists and join clauses held here. set_data_b resolves literals, numbers, hex
 * codes, underscore built-ins, prefixed names and this program's fields into a value and type
 * character; compute_b adds integer arithmetic on top of it, and old_data_b searches earlier
 * program_l instances in z_n.program_list_n. section swaps now_kind_s, now_a and now_cnt around a
 * call into section_n, and read_etc_b checks the version entries of z_n.fix_a. Failures set
 * z_n.err_s and return false.
 */
using System;


using System.Resources;

using System.Collections;

/// <summary>
/// One instance holds the state of one program; several can sit in z_n.program_list_n.a, which
/// old_data_b and the $_SQL_ names read from the second-to-last entry backwards.
/// </summary>
public class program_l

{

/// <summary>
/// Scratch result of the latest comma split; join_after_v and several fetch_b commands overwrite
/// it, so no value in it survives a later split.
/// </summary>
string[] sx;

/// <summary>
/// Loop indexes kept as fields; join_after_v uses i for the key loop and j for the index of the
/// newest join alias.
/// </summary>
int i = 0;

int j = 0;

/// <summary>
/// Join clause text assembled by join_after_v before it is added to join_a.
/// </summary>
string w_s = "";



/// <summary>
/// Kind last written to the trace by section, so a trace line appears only when the kind changes
/// between calls.
/// </summary>
string section_nld_kind_s = "";

/// <summary>
/// Text placed after SELECT when _SELECT1 is resolved; when empty, only "SELECT " precedes the
/// first column.
/// </summary>
string sql_select_s = "";



/// <summary>
/// Values returned by the _FIND_CHAR... and _FIND_STRING... names, each reported with type '+'.
/// </summary>
public    string    find_char_s = "";

public    string    find_char_not_s = "";

public    string    find_char_last_s = "";

public    string    find_char_last_not_s = "";

public    string    find_string_s = "";

public    string    find_string_not_s = "";

public    string    find_string_last_s = "";

public    string    find_string_last_not_s = "";

/// <summary>
/// Seven slots; _TEXT1 to _TEXT6 read indexes 1 to 6 through edit_b, so set_data_b never reads slot
/// 0.
/// </summary>
public    string[]  text_sx;

public    string[]  opt_org_sx;

    /// <summary>
    /// SET fields; _WHEREn reads where_s of set_a[n] for n from 1, and set_input_end_cnt holds the
    /// index of its last input entry.
    /// </summary>
    public    ArrayList set_a = new  ArrayList();

    /// <summary>
    /// DATA fields. The kind-searching find_name_b starts at index 1, while set_data_b and
    /// old_data_b scan from index 0, and _START returns the value of entry 0. Numbered names such
    /// as _SELECTn, _ORDERn, _GROUPn, _LEFTn and _n accept n from 1 to Count-1.
    /// </summary>
    public    ArrayList data_a = new  ArrayList();

    /// <summary>
    /// WORK fields; fetch_b adds a new data_l here for each WORK= line before it parses the
    /// declaration.
    /// </summary>
    public    ArrayList work_a = new  ArrayList();

    /// <summary>
    /// Section entries addressed by the BEGIN and END constants; the constructor adds the BEGIN
    /// entry, and fetch_b appends SET{...} text for inherited $ fields and '=' continuation lines
    /// to these entries.
    /// </summary>
    public    ArrayList etc_a = new  ArrayList();

    public    ArrayList form_a = new  ArrayList();

    public    ArrayList form_data_a = new  ArrayList();

    /// <summary>
    /// name_a, name_start_a and name_end_a are parallel lists: a NAME or NAME2 block name, the
    /// program_a index of its first record, and the index just past its last record, which COPY
    /// uses to replay the block.
    /// </summary>
    public    ArrayList name_a = new ArrayList();

    public    ArrayList name_start_a = new ArrayList();

    public    ArrayList name_end_a = new ArrayList();

    /// <summary>
    /// Saved copies of now_a, now_cnt and now_kind_s that section keeps while it points now_a at
    /// etc_a.
    /// </summary>
    public    ArrayList save_now_a = new ArrayList();

    public    ArrayList now_a = new ArrayList();

    public    ArrayList Font_name_a = new ArrayList();

    public    ArrayList font_a = new ArrayList();

    /// <summary>
    /// sql0_a holds result values as one flat list; _SQL_VALUE_n returns entry n-1 and derives its
    /// column from sql_column_cnt_ix[0].
    /// </summary>
    public    ArrayList sql0_a = new ArrayList();

    public    ArrayList sql1_a = new ArrayList();

    public    ArrayList sql2_a = new ArrayList();

    public    ArrayList sql3_a = new ArrayList();

    public    ArrayList msg_a = new ArrayList();



    /// <summary>
    /// Table entries filled by z_n.sql_n.set_table and searched by &amp; names; &amp;.NAME is
    /// expanded with table_alias_s before the search.
    /// </summary>
    public    ArrayList table_a = new ArrayList();

    /// <summary>
    /// One alias per FROM or joined table, in declaration order; join_after_v treats the last entry
    /// as the joined table's alias, and _FROMn reads entry n-1.
    /// </summary>
    public    ArrayList join_alias_my_a = new ArrayList();

    /// <summary>
    /// Parallel to join_alias_my_a: the alias each joined table links to, empty for the FROM table.
    /// </summary>
    public    ArrayList join_alias_other_a = new ArrayList();

    /// <summary>
    /// Key columns for the join being built, filled from the chosen index. join_key_othor_a starts
    /// as a copy, and JOIN_KEY can replace its entries position by position.
    /// </summary>
    public    ArrayList join_key_my_a = new ArrayList();

    public    ArrayList join_key_othor_a = new ArrayList();

    /// <summary>
    /// Generated clauses, one per FROM or join line, returned by _FROMn and counted by _FROM_COUNT.
    /// </summary>
    public    ArrayList join_a = new ArrayList();

    /// <summary>
    /// Every alias and table declared by FROM, TABLE or a join line, used to reject repeated
    /// aliases; a non-empty keep_alias_a also blocks a second FROM.
    /// </summary>
    public    ArrayList keep_table_a = new ArrayList();

    public    ArrayList keep_alias_a = new ArrayList();

public    bool sw_esc_b = true;

public    bool sw_click_program_b = false;

public    bool sw_resize_b = false;

public    bool sw_set_input_b = false;

public    bool sw_set_key_input_b = false;

/// <summary>
/// Must be true before _PERMISSION, _PERSON, _SECURITY, _PERSON_NAME or _PERSON_ADMIN can be
/// resolved; otherwise they fail with NOT READY.
/// </summary>
public    bool sw_security_b = false;

public    bool sw_text_b = true;



    public    readonly  int START = 0;

    public    readonly  int PERSON = 0;

    public    readonly  int PASSWORD = 1;



    /// <summary>
    /// Section indexes; fetch_b uses BEGIN and END as indexes into etc_a.
    /// </summary>
    public    readonly  int BEGIN = 0;

    public    readonly  int STOP_BEFORE = 1;

    public    readonly  int STOP_AFTER = 2;

    public    readonly  int END = 3;

    public    readonly  int SQL = 4;

    public    readonly  int COLOR = 5;

    public    readonly  int JUDGE = 6;



public data_l data_n;

/// <summary>
/// now_n receives the entry found by exit_b.
/// </summary>
public data_l now_n;

public  section_l  section_n;



public read_l read1_n;

public read_l read2_n;



public write_l write1_n;

public write_l write2_n;



public dir_l dir_n;

public dir_dir_l dir_dir_n;



 public    int rc = 0;



public serialport_l serialport1_n = null;

public serialport_l serialport2_n = null;



public data_l msg_data_n;



 public    int save_now_cnt = 0;

 public    int now_cnt = 0;

 public    int exit_cnt = 0;

 public    int click_now_cnt = 0;

    public string save_now_kind_s = "";

    /// <summary>
    /// Kind of the section being run; exit_b accepts jumps only in SET, DATA and START, and ! names
    /// are refused in kinds starting with STOP.
    /// </summary>
    public string now_kind_s = "";



 public    int keyboard_cnt = 0;

 public    int keyboard_start_cnt = 0;



 public    int sw_program_next = 0;

 public    int sw_x_scroll = 0;

 public    int scroll_x_offset = 0;

 public    int scroll_x_offset_now = 0;

 public    int scroll_y_offset = 0;

 public    int scroll_y_offset_now = 0;

 public    int scroll_cnt = 0;



 /// <summary>
 /// Indexes of the last input field in data_a and set_a, set by fetch_b for fields whose mark2 is
 /// blank, '/', '!' or '#'; fetch_b resets both to -1.
 /// </summary>
 public    int data_input_end_cnt;

 public    int set_input_end_cnt;



 public    int set_input_start = 0;

 public    int click_set_top = 0;

 public    int click_set_bottom = 0;



 public    int click_data_top = 0;

 public    int click_data_bottom = 0;



 public    int form_max = 0;

 public    int form_x_max = 0;

 public    int form_y_max = 0;

 public    int form_right_max = 0;



 public    int line_cnt = 0;

 public    int click_line_cnt = 0;



 public    int line_max;

 public    int line_default = 0;

 public    int line_start;

 public    int line_occurs = 0;

 public    int line_offset = 1;



 public    int column_cnt = 0;

 public    int click_column_cnt = 0;



 public    int column_max = 0;

 public    int column_occurs = 0;

 public    int cancel = 0;



 public    int data_key_cnt = 0;



 public    int form_column_offset = 0;

 public    int column_offset = 0;



 public    int scroll_cnt_start = 0;

 public    int scroll_cnt_max = 0;

 public    int scroll_x_line_top = 0;

 public    int scroll_y_line_top = 0;

 public    int sw_y_scroll = 0;



 public    int page_now = 0;

 public    int page_max = 0;

 public    int sw_msg = -1;



/// <summary>
/// Positions in CONTROL_SX and CONTROL_IX; each value must equal the index of the matching name in
/// CONTROL_SX, so CONTROL=ERROR sets CONTROL_IX[C_ERROR].
/// </summary>
public readonly  int C_0 = 0;

public readonly  int C_1 = 1;

public readonly  int C_2 = 2;

public readonly  int C_3 = 3;

public readonly  int C_BEGIN_ENTER = 4;

public readonly  int C_ERROR = 5;

public readonly  int C_ERROR_SQL = 6;

public readonly  int C_JUDGE = 7;

public readonly  int C_MAX = 8;

public readonly  int C_PROGRAM = 9;

public readonly  int C_PROGRAM_ERROR = 10;

public readonly  int C_PROGRAM_TEST = 11;

public readonly  int C_SCROLL = 12;

public readonly  int C_SMTP = 13;

public readonly  int C_SQL_DBO = 14;

public readonly  int C_SQL_OUT = 15;

public readonly  int C_SQL_LOGIN = 16;

public readonly  int C_SQL_TEST = 17;

public readonly  int C_WIDTH = 18;

public readonly  int C_HIGH = 19;

public readonly  int C_2_KEY = 20;

public readonly  int C_1_TABLE = 21;

public readonly  int C_1_PROGRAM = 22;

public readonly  int C_2_PROGRAM = 23;

public readonly  int C_3_PROGRAM = 24;

/// <summary>
/// Names accepted by CONTROL=, looked up with Array.IndexOf after trimming and upper-casing; the 25
/// entries line up by position with C_0 through C_3_PROGRAM.
/// </summary>
readonly string[] CONTROL_SX = {"0","1","2","3","BEGIN_ENTER","ERROR","ERROR_SQL","JUDGE",
"MAX","PROGRAM","PROGRAM_ERROR","PROGRAM_TEST","SCROLL","SMTP","SQL_DBO","SQL_OUT","SQL_LOGIN",
"SQL_TEST","WIDTH","HIGH","2_KEY","1_TABLE","1_PROGRAM","2_PROGRAM","3_PROGRAM"};

/// <summary>
/// One flag per CONTROL_SX name, set to 1 when named. C_3 starts at 2 and stays 2 until CONTROL=3
/// sets it to 1 or the first plain DATA field turns 2 into 0. With C_ERROR set, an unknown @ name
/// resolves to empty instead of failing.
/// </summary>
public readonly  int[] CONTROL_IX = new int[25];

/// <summary>
/// Changed by CONTROL=SQL_DBO, SQL_OUT or SQL_LOGIN; CONTROL=SQL_TEST sets sel_test_s instead.
/// </summary>
public string sel_s = "INP";
public string sel_test_s = "";

/// <summary>
/// Holds sw_data while a WORK= line is parsed, so the mode in effect before it is restored
/// afterwards.
/// </summary>
int sw_data_save = 0;

/// <summary>
/// Values for sw_data. SW_NON rejects '=' continuation lines, SW_BEGIN_END also copies them into
/// the END entry, and SW_ETC is set at the start for 'T' programs.
/// </summary>
readonly int SW_WORK = 3;

readonly int SW_NON = 0;

readonly int SW_BEGIN_END = 8;

readonly int SW_ETC = 9;

int  sw_data = 0;

/// <summary>
/// 1 between COMMENT_BEGIN and COMMENT_END lines; prefixes are still read, but the line is then
/// skipped.
/// </summary>
int  sw_comment = 0;

/// <summary>
/// Record index of the first line of the open NAME or NAME2 block, 0 when none is open.
/// </summary>
int name_start = 0;

int name2_start = 0;

/// <summary>
/// Three nested loops: REPEAT0 outermost, REPEAT in the middle, REPEAT2 innermost. For each, cnt is
/// the current pass, max the last pass and start the record index to jump back to.
/// </summary>
int repeat_start = 0;

int repeat_max = 0;

int repeat_cnt = 0;

int repeat2_start = 0;

int repeat2_max = 0;

int repeat2_cnt = 0;

int repeat0_start = 0;

int repeat0_max = 0;

int repeat0_cnt = 0;

/// <summary>
/// Index into z_n.program_a of the current record; it moves in steps of 3 because each record is
/// three entries.
/// </summary>
int program_cnt;



public int sql_limit_org = 0;



public string program_s = "";

public string w_data_dummy_s = "";

public string wmi_s = "";

public string code_s = "1";

public string date_s = "";

public string date_good_s = "";

public string datetime_good_s = "";

public string code39_s = "";

public string digit11_s = "";

public string jan_s = "";

public string full_size_s = "";

public string login_password_s = "";

public string login_id_s = "";

public string page_s = "";

public string table_s = "";

public string table_alias_s = "";

public string table_edit_s = "";

public string program_name_key_s = "";

public string program_name_key_sep_s = "";

public string program_name_data_s = "";

public string program_name_data_sep_s = "";

public string data_name_all_sep_s = "";

public string data_name_all_s = "";

public string edit_s = "";

public string datetime_s = "";

public string edit_error_s = "";

public string having_s = "";

public string environment_s = "";

public string space_s = "";

public string next_s = "";



/// <summary>
/// Keyword for the next _WHERE condition or _WHERE_AND. Each use that emits a condition switches it
/// to AND, and _WHERE1 or _WHERE##/$$ set it back to WHERE.
/// </summary>
public string where_and_s = "WHERE";

/// <summary>
/// The same pattern serves _ORDERn and _GROUPn: the first emitted item carries the keyword and
/// later ones a comma.
/// </summary>
public string order_by_s = "ORDER BY ";

public string group_by_s = "GROUP BY ";

public string program_permission_s = "ZZZY";

public string upper_s = "";

public string lower_s = "";

public string o_o_s = "";

public string arg_s = "";



/// <summary>
/// Permission codes; 'T' programs copy z_n.menu_permission_s into all three, and job_permission_s
/// is passed to mwpx_s and used to shorten default titles.
/// </summary>
public string sql_permission_s = "ZZZZ";

public string job_permission_s = "ZZZZ";

public string job_permission_default_s = "ZZZZ";



 public    int column = 0;

 public    int begin_line = 4;



 public    int line;

 public    int record_max = 0;



 public    int skip_cnt = -1;

 public    int line_now = 1;

 public    int record_cnt = 1;

 public    int record_start_cnt = 1;



 public    int y_maximum = 0;

 public    int y_largechange = 0;



 public    int file_record_cnt = 0;

 public    int file_column_cnt = 0;



/// <summary>
/// section_data_n receives '=' continuation lines and w_data_n is the field being declared;
/// w_dummy_n and w_data_dummy_n take the entry found by lookups made for their result flag or
/// value.
/// </summary>
data_l section_data_n = null;

data_l w_data_n = null;

data_l w_dummy_n = null;

data_l w_data_dummy_n = null;



    /// <summary>
    /// A stack of COPY frames: copy_end_a holds the program_a index where the copied block ends and
    /// copy_save_a the index to resume at. While the stack is non-empty, fetch_b skips its
    /// end-of-program test.
    /// </summary>
    ArrayList copy_end_a = new ArrayList();

    ArrayList copy_save_a = new ArrayList();



    string cmd_s = "";

    string name_name_s = "";

    string name2_name_s = "";

    string name_copy_s = "";

    /// <summary>
    /// Sequence text of the current record, shown in z_n.err2_s zero-padded to six characters.
    /// </summary>
    string seq_s = "";



    string usr_s = "";



z_l z_n;



/// <summary>
/// Pending join state. join_cmd_s is the join keyword (empty when none), join_table_s the joined
/// table, join_key_s the JOIN_KEY text and join_on_s the JOIN_ON lines; join_after_v consumes and
/// clears them.
/// </summary>
public string join_cmd_s = "";

public string join_table_s = "";

public string join_key_s = "";

public string join_on_s = "";



 public    int order_count = 0;



 public    int output_record_cnt = 0;

 public    int output_column_cnt = 0;



 /// <summary>
 /// Counters indexed 0 to 5. _SQL_COUNT, _SQL1_COUNT, _SQL2_COUNT, _PROGRAM_COUNT, _SQL_SET_COUNT
 /// and _SQL_REPEAT_COUNT read indexes 0 to 5 of sql_record_cnt_ix, and the matching _COLUMN names
 /// read sql_column_cnt_ix at the same index.
 /// </summary>
 public    int[] sql_record_cnt_ix = new int[6];

 public    int[] sql_cnt_ix = new int[6];

 public    int[] sql_column_cnt_ix = new int[6];

 public    int[] sw_sql_ix = new int[6];



    /// <summary>
    /// Creates the reader, writer, directory and section helpers, each built with z_n, and seeds
    /// etc_a with the BEGIN entry.
    /// </summary>
    public  program_l ( z_l z_ni, program_l program_ni ) {

z_n = z_ni;



read1_n = new read_l(z_n);

read2_n = new read_l(z_n);



write1_n = new write_l(z_n);

write2_n = new write_l(z_n);



    sw_sql_ix[3] = sw_sql_ix[2] = sw_sql_ix[1] = sw_sql_ix[0] = sw_sql_ix[4] = 0;



// 2 marks C_3 as not yet decided; see CONTROL_IX.
CONTROL_IX[C_3] = 2;



text_sx = new string[7];

opt_org_sx = new string[7];



dir_n = new dir_l(z_n);

dir_dir_n = new dir_dir_l(z_n);



section_n = new section_l(z_n);



// etc_a[BEGIN] must exist before fetch_b runs: 'T' programs use it as the continuation target, and
// inherited $ fields append SET text to it.
etc_a.Add(new data_l(" BEGIN", z_n));

    }

/// <summary>
/// Normalizes the two mode arguments before passing everything, plus z_n.db_s, to z_n.db_n.db_s.
/// Any real_test value other than "REAL" becomes "TEST" and any inp_out value other than "OUT"
/// becomes "INP", so a lower-case "real" counts as TEST.
/// </summary>
public  string  mwpx_s ( string s_si, string real_test_si, string inp_out_si, string permission_si ) {

if( "REAL" != real_test_si ) real_test_si = "TEST";

if( "OUT" != inp_out_si ) inp_out_si = "INP";

return z_n.db_n.db_s( s_si, real_test_si, inp_out_si, permission_si, z_n.db_s );

}

/// <summary>
/// Turns the pending join into one clause in join_a and clears the pending state. fetch_b calls it
/// when any command other than JOIN_KEY or JOIN_ON follows a join line, and at the end of the
/// program.
/// </summary>
void    join_after_v () {

string and_s = " ON  ";

string alias_my_s;

// JOIN_KEY entries replace the other side's key columns by position, and a blank entry keeps the
// column taken from the index. fetch_b has already checked that there are no more entries than key
// columns, which RemoveAt(i) depends on.
sx = join_key_s.Split( new char[]{','} );

for( i = 0; i < sx.Length; i++ ) {

if( "" != sx[i].Trim() ) {

join_key_othor_a.RemoveAt(i);

join_key_othor_a.Insert(i, sx[i].Trim());

}

}



// The joined table is the alias added last; join_alias_other_a at the same index is the alias it
// links to.
j = join_alias_my_a.Count - 1;

alias_my_s = (string)join_alias_my_a[j];



// A trailing 2 is dropped from the keyword. LEFT2 gives "LEFT OUTER JOIN", INNER gives "INNER
// JOIN" and COMMA gives a bare comma; for table T and alias B, LEFT gives "LEFT OUTER JOIN T B".
w_s = join_cmd_s.EndsWith("2") ? join_cmd_s.Substring(0, join_cmd_s.Length - 1) : join_cmd_s;

w_s = ( "COMMA" == join_cmd_s ? "," : w_s + ( "INNER" != w_s ? " OUTER" : "" ) + " JOIN " ) + join_table_s + " " + alias_my_s + System.Environment.NewLine;



// COMMA joins get no ON clause at all.
if( "COMMA" != join_cmd_s ) {

// One equality per key column, the first opened by ON and the rest by AND, e.g. "ON B.K1=A.K1 AND
// B.K2=A.K2" for aliases B and A.
for( i = 0; i < join_key_my_a.Count; i++ ) {

w_s += and_s + (string)join_alias_my_a[j] + "." + (string)join_key_my_a[i] + "=" + (string)join_alias_other_a[j] + "." + (string)join_key_othor_a[i] + System.Environment.NewLine;

and_s = " AND ";

}



// JOIN_ON text is added in parentheses after the key conditions, and it opens with ON when there
// were no keys.
if( "" != join_on_s.Trim() ) {

w_s += and_s + "(" + join_on_s + ")" + System.Environment.NewLine;

and_s = " AND ";

}



// Keywords without the trailing 2 also require the joined row's Z_CANCEL to be a single space.
if( ! join_cmd_s.EndsWith("2") ) {

w_s += and_s + (string)join_alias_my_a[j] + ".Z_CANCEL=' '" + System.Environment.NewLine;

}

}



// The pending state is reset so the next join line starts fresh; join aliases are kept, because
// later TABLE lines are checked against them.
join_a.Add(w_s);

join_cmd_s = "";

join_key_s = "";

join_on_s = "";

join_key_my_a.Clear();

join_key_othor_a.Clear();

}

/// <summary>
/// Evaluates one operand, or two joined by one of + - * / %, into a non-negative int in i_ir. Each
/// operand goes through set_data_b, so it may be a number or any resolvable name, and it must then
/// parse with z_n.to_int_b. For example "10%3" gives 1 and "3*4" gives 12. On failure z_n.err_s is
/// set, false is returned and i_ir is left unchanged.
/// </summary>
public  bool    compute_b ( ref int i_ir, string s_si ) {

char[] op_cx = { '+', '-', '*', '/', '%' } ;

int op_pos = 0, left = 0, right = 0;

string[] part_sx = {"",""};

string value_s = "";

char type_c = ' ';

if( -1 != (op_pos = s_si.IndexOfAny(op_cx))) {

// Splitting on every operator character means a second operator, as in "1+2+3", yields three parts
// and is rejected.
part_sx = s_si.Split(op_cx);

if( 2 !=  part_sx.Length ) {

z_n.err_s = "Only One(+-*/%)";

return       false;

}

if( ! set_data_b ( ref  value_s, ref  type_c, part_sx[0] ) ) {

z_n.err_s = "Data name \"" + part_sx[0]  + "\" is not found";

return       false;

}

if( ! z_n.to_int_b ( ref  left, value_s.Trim(),'-') ) {

z_n.err_s = "\"" + value_s.Trim() + "\" is not right(not numeric)";

return       false;

}

if( ! set_data_b ( ref  value_s, ref  type_c, part_sx[1] ) ) {

z_n.err_s = "Data name \"" + part_sx[1]  + "\" is not found";

return       false;

}

if( ! z_n.to_int_b ( ref  right, value_s.Trim(),'-') ) {

z_n.err_s = "\"" + value_s.Trim() + "\" is not right(not numeric)";

return       false;

}

// The operator is the first one found. The zero check comes after +, - and *, so only / and % are
// refused when the right side is 0.
if( '+' == s_si[op_pos] ) {

left += right;

} else if( '-' == s_si[op_pos] ) {

left -= right;

} else if( '*' == s_si[op_pos] ) {

left *= right;

} else if( 0 == right ) {

z_n.err_s = "\"" + s_si + "\" is not right(zero)";

return       false;

} else if( '/' == s_si[op_pos] ) {

left /= right;

} else {

left %= right;

}

} else {

if( ! set_data_b ( ref  value_s, ref  type_c, s_si ) ) {

z_n.err_s = "Data name \"" + s_si  + "\" is not found";

return       false;

}

if( ! z_n.to_int_b ( ref  left, value_s.Trim(),'-') ) {

z_n.err_s = "\"" + value_s.Trim() + "\" is not right(not numeric)";

return       false;

}

}

// Negative results are rejected, so callers receive counts and positions of 0 or more.
if( 0 > left ) {

z_n.err_s = "\"" + s_si + "=" + left + "\" is not right(minus)";

return       false;

}

i_ir = left;

return    true ;

}

/// <summary>
/// Runs the program text once from the first record up to z_n.program_a_max and builds this
/// instance's lists. It returns true at the end, or false after setting z_n.err_s, z_n.err2_s and
/// z_n.sw_err. Control moves by labels: L0 reads a record, L7 dispatches a command, L24 parses a
/// field declaration, L35 advances, L36 to L38 restart loops and L44 is the single error exit.
/// </summary>
public  bool    fetch_b (  ) {

string dot_name_s = "";

char dummy_type_c = ' ', old_type_c = ' ';

        int        sw_or = 0;



char[] sign_cx = { '+','-' };

string work_s, program_no_s, switch_s;

int idx, idx2;

data_l       switch_n;

 int    brace_start, brace_end, close_pos, sw_clear, alias1, alias2, alias3, alias4;

string dictionary_table_s, table_name_s, alias_table_s;

char alias_type_c;



work_s = "";

program_no_s = "";

switch_s = "";

idx = 0;

idx2 = 0;



// Resets the parse counters and screen limits so that a second call starts over; name lists,
// CONTROL_IX and the field lists are not cleared here.
z_n.prog_save_s = "";

sw_data = SW_NON;

sw_comment = 0;

column = 0;

line = begin_line;

name_start = 0;

name2_start = 0;



repeat_start = 0;

repeat_max = 0;

repeat_cnt = 0;



repeat2_start = 0;

repeat2_max = 0;

repeat2_cnt = 0;



repeat0_start = 0;

repeat0_max = 0;

repeat0_cnt = 0;



program_cnt = 0;

set_input_start = 0;

// -1 marks the keyboard, input-end, key and click counters as not set yet.
keyboard_start_cnt = keyboard_cnt = -1;

now_cnt = 0;

sw_program_next = 0;

set_input_end_cnt = data_input_end_cnt = data_key_cnt = -1;

set_input_start = 0;

click_set_top = -1;

click_set_bottom = -1;

click_data_top = -1;

click_data_bottom = -1;

sw_x_scroll = 0;

line_start = 4;

line_occurs = 0;

line_offset = 1;

column_max = 0;

column_occurs = 0;

form_column_offset = 0;

column_offset = 0;

scroll_cnt_start = 0;

// With scroll_y_line_top at int.MaxValue, offset_y_i returns 0 for every line until the value is
// lowered.
scroll_x_line_top = int.MaxValue;

scroll_y_line_top = int.MaxValue;

record_max = sw_y_scroll= 0;

record_cnt = record_start_cnt = 1;

sw_set_input_b = false;

sw_set_key_input_b = false;

page_now = 0;

page_max = 0;

line_now = 1;

// Page size starts at z_n.Y_MAX rows and z_n.X_MAX columns.
line_max = form_y_max = z_n.Y_MAX;

column_max = scroll_cnt_max = form_x_max = form_right_max = z_n.X_MAX;

program_s = "";

w_data_dummy_s = "";

wmi_s = "";

code39_s = "";

digit11_s = "";

jan_s  = "";

full_size_s = "";

page_s = "";



z_n.sw_program = -1;



// 'T' programs take every permission from the menu and collect continuation lines into
// etc_a[BEGIN] from the start. Setting program_s to NOT lets lines that need a program be
// processed and lets DATA declarations inherit $ names.
if( 'T' == z_n.program_c ) {

job_permission_default_s = job_permission_s = sql_permission_s = z_n.menu_permission_s;

sw_data = SW_ETC;

section_data_n = (data_l) etc_a[BEGIN];

w_data_n = section_data_n;

program_s = "NOT";

}



// Start of each record.
L0:;



sw_or = 0;



// The end test applies only when no COPY is active, because a COPY may point program_cnt at
// records appended to program_a. A pending join is flushed first, and L45 then restarts any
// unfinished loop.
if( 0 == copy_end_a.Count && program_cnt >= z_n.program_a_max ) {



if( "" != join_cmd_s ) {

join_after_v();

}



program_no_s = z_n.prog_s = seq_s = "";

goto       L45;

} else {

    // Reads the record's program number, sequence and text; the sequence and text are trimmed.
    program_no_s = (    string)z_n.program_a[program_cnt];



    seq_s = ((    string)z_n.program_a[program_cnt + 1]).Trim();

    z_n.prog_s = ((    string)z_n.program_a[program_cnt + 2]).Trim();

}



// Loop counters are substituted before parsing. $$, $- and $+ become repeat0_cnt (or repeat2_cnt
// when repeat0_cnt is 0) and that value minus or plus one; ##, #- and #+ do the same with
// repeat_cnt. With repeat_cnt 3, "F##" becomes "F3" and "#+" becomes "4".
if( 0 != repeat0_cnt ) {

z_n.prog_s = z_n.prog_s.Replace("$$", "" + repeat0_cnt).Replace("$-", "" + (repeat0_cnt - 1)).Replace("$+", "" + (repeat0_cnt + 1));

} else if( 0 != repeat2_cnt ) {

z_n.prog_s = z_n.prog_s.Replace("$$", "" + repeat2_cnt).Replace("$-", "" + (repeat2_cnt - 1)).Replace("$+", "" + (repeat2_cnt + 1));

}



if ( 0 != repeat_cnt ) {

z_n.prog_s = z_n.prog_s.Replace("##", "" + repeat_cnt).Replace( "#-", "" + (repeat_cnt - 1) ).Replace( "#+", "" + (repeat_cnt + 1) );

}



    // ~~ is replaced by the menu permission.
    z_n.prog_s = z_n.prog_s.Replace("~~", z_n.menu_permission_s);



// z_n.prog is the cursor into z_n.prog_s; the prefix tests below read from it and move it past
// what they accept.
z_n.prog = 0;



// Consumes condition prefixes one after another. Each test jumps to L5 when its condition holds,
// jumps to L6 when it fails, or falls through when the text does not have its form. sw_or tracks
// '|' alternatives: 1 means the chain so far has no true alternative, and 2 means one held.
while( true ) {



// A leading * makes the whole line a comment.
if( z_n.prog_left_b( "*" ) ) break;



if( z_n.prog_left_b( "COMMENT_BEGIN" ) ) {

sw_comment = 1;

break;

}



if( z_n.prog_left_b( "COMMENT_END" ) ) {

sw_comment = 0;

break;

}



// A line starting with '=' continues the current section. Its text after '=' is appended as a new
// line to section_data_n.section2_s, and in BEGIN_END mode also to the END entry of etc_a.
if( 1 != sw_comment && z_n.prog_left_b("=") ) {

if ( "" == program_s ) {

break;

}

if( SW_NON == sw_data ) {

z_n.err_s = "Not after DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END";

goto L44;

}

section_data_n.section2_s += z_n.prog_s.Substring(z_n.prog) + System.Environment.NewLine;



if( SW_BEGIN_END == sw_data ) {

data_l data_end_n = (data_l) etc_a[END];

data_end_n.section2_s += z_n.prog_s.Substring(z_n.prog) + System.Environment.NewLine;

}



break;

}



// %name+ or %name- tests a switch in z_n.sw_a: a value of "-" counts as minus, and any other value
// or a missing switch counts as plus. The line passes when the written sign equals that state, so
// %X- passes only when X is "-". If the sign search returns -1 or the cursor position itself,
// control goes to the error exit.
if( z_n.prog_left_b("%") ) {

switch_n = null;

if(  z_n.equal_b( idx = z_n.prog_s.IndexOfAny( sign_cx, z_n.prog ), -1, z_n.prog ) ) goto L44;

switch_s = z_n.prog_s.Substring( z_n.prog, idx - z_n.prog );

if(  z_n.get_name_b( ref switch_n, z_n.sw_a, switch_s ) ) {

switch_s = switch_n.data_s;

if( "-" != switch_s )

switch_s = "+";

} else {

switch_s = "+";

}

// The cursor moves past the sign before the comparison.
z_n.prog = idx + 1;



    if( z_n.prog_s[ idx ] == switch_s [ 0 ] ) {

    goto L5;

}

goto L6;

}

// A run of n digits followed by + or - compares with repeat_cnt zero-padded to n digits;
// sw_check_b gives the outcomes.
idx = z_n.prog;

while( z_n.prog_s.Length > idx && '0' <= z_n.prog_s[idx] && '9' >= z_n.prog_s[idx] ) {

idx++;

}

if( idx != z_n.prog ) {

if( 2 == (idx = sw_check_b( idx - z_n.prog, repeat_cnt.ToString("D" + (idx - z_n.prog)), "" ) ) ) {

goto L5;

}

if( 1 == idx ) {

goto L6;

}

}



// $ followed by digits does the same against repeat0_cnt, or against repeat2_cnt when repeat0_cnt
// is 0.
if( z_n.prog_left_b("$") ) {

idx = z_n.prog;

while( z_n.prog_s.Length > idx && '0' <= z_n.prog_s[idx] && '9' >= z_n.prog_s[idx] ) {

idx++;

}

if( idx != z_n.prog ) {

if( 0 != repeat0_cnt ) {

if( 2 == (idx = sw_check_b( idx - z_n.prog, repeat0_cnt.ToString("D" + (idx - z_n.prog)), "" ) ) ) {

goto L5;

}

} else if( 2 == (idx = sw_check_b( idx - z_n.prog, repeat2_cnt.ToString("D" + (idx - z_n.prog)), "" ) ) ) {

goto L5;

}

if( 1 == idx ) {

goto L6;

}



}

}



// Fixed-width prefixes are recognised by length: 1 character against z_n.OS_S or z_n.db_s, 2
// against z_n.lang_s, 3, 5 and 6 against program_s, 4 against z_n.test_s, and 10 and 11 against
// "MENU_" plus z_n.menu_kind_s. Each fires only when a sign follows exactly that many characters.
if( 2 == (idx = sw_check_b( 1, z_n.OS_S, z_n.db_s ))) {

goto L5;

}

if( 1 == idx ) {

goto L6;

}

if( 2 == (idx = sw_check_b( 2, z_n.lang_s, "" ) ) ) {

goto L5;

}

if( 1 == idx ) {

goto L6;

}



if( 2 == (idx = sw_check_b( 3, program_s, "" ))) {

goto L5;

}

if( 1 == idx ) {

goto L6;

}



if( 2 == (idx = sw_check_b( 4, z_n.test_s, "" ))) {

goto L5;

}

if( 1 == idx ) {

goto L6;

}



if( 2 == (idx = sw_check_b( 5, program_s , "" ))) {

goto L5;

}

if( 1 == idx ) {

goto L6;

}



if( 2 == (idx = sw_check_b( 6, program_s , "" ))) {

goto L5;

}

if( 1 == idx ) {

goto L6;

}



if( 2 == (idx = sw_check_b( 10, "MENU_" + z_n.menu_kind_s , "" ) ) ) {

goto L5;

}

if( 1 == idx ) {

goto L6;

}



if( 2 == (idx = sw_check_b( 11, "MENU_" + z_n.menu_kind_s , "" ) ) ) {

goto L5;

}

if( 1 == idx ) {

goto L6;

}



// No more prefixes: the line is skipped inside a comment block, or when the last '|' chain found
// no true alternative.
if( 1 == sw_comment || 1 == sw_or ) {

goto L35;

}



goto L7;

// Condition held. A following '|' sets sw_or to 2, so later failing alternatives of the same chain
// are ignored.
L5:;

if( z_n.prog_left_b( "|" ) ) {

sw_or = 2;

} else {

sw_or = 0;

}

continue;

// Condition failed. With '|' the next alternative is tried. Without it, the line still runs if an
// earlier alternative held; otherwise the loop breaks and the line is skipped. For %A+|%B+ with A
// false and B true, sw_or goes to 1, then 0, and the command runs.
L6:;

if( z_n.prog_left_b( "|" ) ) {

if( 0 == sw_or )

sw_or = 1;

continue;

}

if( 2 == sw_or ) {

sw_or = 0;

continue;

}



break;

}



goto L35;

L7:;



// Reads the command word up to '='; a line without one is skipped when program_s is empty.
if( !z_n.prog_word_b ( ref  cmd_s , "=" ) ) {

if ( "" == program_s ) {

goto L35;

}

} else {

cmd_s = cmd_s.ToUpper();



// JOIN_KEY and JOIN_ON must directly follow an INNER, LEFT, RIGHT or FULL line, because any other
// command flushes the pending join first. JOIN_KEY text accumulates across lines and may not list
// more columns than the index supplied.
if( "JOIN_KEY" == cmd_s  ) {

if ( "" == program_s ) {

goto L35;

}

if( "" == join_cmd_s || "COMMA" == join_cmd_s ) {

z_n.err_s = "\"INNER=,LEFT=,RIGHT=,FULL=\" is not found";

goto       L44;

}

join_key_s += z_n.prog_s.Substring(z_n.prog).Trim();

sx = join_key_s.Split( new char[]{','} );

if( sx.Length > join_key_my_a.Count ) {

z_n.err_s = "INDEX COUNT(" + join_key_my_a.Count + ") OVER";

goto       L44;

}

goto L35;

}



// JOIN_ON and JOIN_WHERE lines are joined with new lines and later wrapped in parentheses as one
// condition.
if( "JOIN_ON" == cmd_s || "JOIN_WHERE" == cmd_s ) {

if ( "" == program_s ) {

goto L35;

}

if( "" == join_cmd_s || "COMMA" == join_cmd_s ) {

z_n.err_s = "\"INNER=,LEFT=,RIGHT=,FULL=\" is not found";

goto       L44;

}

join_on_s += ( "" == join_on_s ? "" : System.Environment.NewLine ) + z_n.prog_s.Substring(z_n.prog);



goto L35;

}



if( "" != join_cmd_s ) {

// Any other command closes a pending join here, so its clause reaches join_a before this line has
// any effect.
join_after_v();

}



switch ( cmd_s ) {

// Replays a named block by pushing a return point and jumping to the block's first record. An @
// name that is not a local block is loaded from the ZZZZ_COPY rows of the ETC table. Those rows
// are appended to z_n.program_a and their range is cached in the z_n.copy_etc lists, so a later
// COPY of the same name reuses it.
case "COPY":

z_n.edit_b( ref z_n.prog_s, z_n.prog_s );

if( !data_set_b ( ref  name_copy_s ) ) goto L44;

z_n.space_cut_v ( ref  name_copy_s );



if( -1 == (idx = name_a.IndexOf(name_copy_s)) ) {



if( name_copy_s.StartsWith("@") ) {

if( -1 == (idx = z_n.copy_etc_name_a.IndexOf(name_copy_s))) {

// Each row has three columns ('9', a five-character sequence and the line text), matching the
// three-entry record layout. Names are compared with the trimmed first 25 characters of ZZZZ_KEY2,
// with any quotes in the name doubled.
if( 0 != z_n.sql_n.sql_dbo_zzzz( "SELECT '9'," + z_n.db_n.substr_s + "(ZZZZ_KEY2,26,5),ZZZZ_ETC FROM " + z_n.sql_n.m_real_dbo_zzzz_s() + "_ETC_TABLE WHERE ZZZZ_KEY1='ZZZZ_COPY' AND RTRIM("+z_n.db_n.substr_s+"(ZZZZ_KEY2,1,25))='" + name_copy_s.Substring(1).Replace("'", "''") + "' AND Z_CANCEL=' ' ORDER BY 2" )) {

z_n.err_s = "REAL ZZZZ_ETC_TABLE(ZZZZ_COPY)\"" + name_copy_s.Substring(1) + "\" is program error";

goto L44;

}



if( 0 == z_n.sql_n.sql_a.Count ) {

z_n.err_s = "REAL ZZZZ_ETC_TABLE(ZZZZ_COPY)\"" + name_copy_s.Substring(1) + "\" is not found";

goto L44;

}



z_n.copy_etc_name_a.Add(name_copy_s);

z_n.copy_etc_start_a.Add(z_n.program_a.Count);



for( idx = 0; idx < z_n.sql_n.sql_a.Count; idx++ ) {

z_n.program_a.Add(z_n.sql_n.sql_a[idx]);

}



z_n.sql_n.sql_a.Clear();



z_n.copy_etc_end_a.Add( z_n.program_a.Count) ;

idx = z_n.copy_etc_end_a.Count - 1;



}



// The cached @ block is also registered as a local name, so this program finds it through name_a
// next time.
name_a.Add ( z_n.copy_etc_name_a[ idx ]);

name_start_a.Add ( z_n.copy_etc_start_a[ idx ]);

name_end_a.Add ( z_n.copy_etc_end_a[ idx ]);

idx = name_end_a.Count - 1;



} else {

z_n.err_s = "\"NAME=" + name_copy_s + "\" is not found";

goto       L44;

}



}

// An empty block (end not after start) is skipped; pushed, program_cnt would step past its end,
// where the equality test at L35 never pops the frame.
if( (int)   name_end_a [ idx ] <= (int)   name_start_a [ idx ] ) {

goto L35;

}



// The resume point is the record after the COPY line, and the block runs until program_cnt equals
// its saved end.
copy_save_a.Add(program_cnt + 3);

copy_end_a.Add((int)   name_end_a [ idx ]);

program_cnt = (int)   name_start_a [ idx ];



goto L0;

// Passes the resolved value and table_a to z_n.sql_n.set_dictionary; a non-zero result aborts.
case "DICTIONARY":

if ( "" == program_s ) {

goto L35;

}

z_n.edit_b( ref z_n.prog_s, z_n.prog_s );

if( !data_set_b ( ref  work_s ) ) goto L44;



if( 0 != z_n.sql_n.set_dictionary( table_a, work_s ) ) {

goto L44;

}

goto L35;

// A NAME line closes any open NAME2 and NAME block, ending it at this record, then opens a new
// block at the next record. With NAME=A at index 30 and NAME=B at 60, A covers records 33 up to
// 60. An empty block or a repeated name aborts, and NAME= with no name only closes.
case "NAME":

if( 0 != name2_start ) {

if( name2_start == program_cnt ) {

z_n.err_s = "NAME=" + name2_name_s + " is Space";

goto       L44;

}

name_a.Add( name2_name_s );

name_start_a.Add( name2_start );

name_end_a.Add(program_cnt);

name2_start = 0;

}



if( 0 != name_start ) {

if( name_start == program_cnt ) {

z_n.err_s = "NAME=" + name_name_s + " is Space";

goto       L44;

}

name_a.Add( name_name_s );

name_start_a.Add( name_start );

name_end_a.Add(program_cnt);

name_start = 0;

}

z_n.edit_b( ref z_n.prog_s, z_n.prog_s );

if( !data_set_b ( ref  name_name_s ) ) goto L44;

z_n.space_cut_v ( ref  name_name_s );



if( -1 != name_a.IndexOf(name_name_s) ) {

z_n.err_s = "Same NAME=" + name_name_s + " is found";

goto       L44;

}



if( "" != name_name_s ) name_start = program_cnt + 3;



goto L35;

// NAME2 opens a second block that can overlap a NAME block. It is ignored while a COPY is
// replayed, and its name may not equal a registered name or the open NAME block's name.
case "NAME2":

if( copy_save_a.Count > 0 ) {

goto L35;

}

if( 0 != name2_start ) {

if( name2_start == program_cnt ) {

z_n.err_s = "NAME=" + name2_name_s + " is Space";

goto       L44;

}

name_a.Add(name2_name_s);

name_start_a.Add(name2_start);

name_end_a.Add(program_cnt);

name2_start = 0;

}

z_n.edit_b( ref z_n.prog_s, z_n.prog_s );

if( !data_set_b ( ref  name2_name_s ) ) goto L44;

z_n.space_cut_v ( ref  name2_name_s );



if( -1 != name_a.IndexOf(name2_name_s) || "" != name2_name_s && name_name_s == name2_name_s) {

z_n.err_s = "Same name=" + name2_name_s + " is found";

goto       L44;

}



if( "" != name2_name_s ) name2_start = program_cnt + 3;



goto L35;

// FROM=alias,table declares the base table once. The alias may not start with S, and a value with
// fewer than two parts is ignored. Join lines need table_alias_s, which FROM sets, so its clause
// is the first entry of join_a.
case "FROM":

if( 0 < keep_alias_a.Count ) {

z_n.err_s = "FROM ONLY ONE";

goto L44;

}



sx = z_n.prog_s.Substring(z_n.prog).Split( new char[]{','} );

if( 1 < sx.Length ) {

table_alias_s = z_n.alias_s ( sx[0].Trim() );

table_s = sx[1].Trim();



if( table_alias_s.StartsWith("S") ) {

z_n.err_s = "\"" + table_alias_s + "\" is not right(S...)";

goto L44;

}



join_alias_my_a.Add(table_alias_s);

join_alias_other_a.Add("");

join_a.Add("FROM " + table_s + " " + table_alias_s)    ;



keep_alias_a.Add(table_alias_s);

keep_table_a.Add(table_s);



if( 0 != z_n.sql_n.set_table ( table_a, "&" + table_alias_s, z_n.edit_s( table_s ), usr_s  ) ) {

goto L44;

}



// When set_table leaves z_value_sx[0] at "0", the Z_CANCEL_WHERE switch is set to minus.
if( "0" == z_n.sql_n.z_value_sx[0] ) {

z_n.set_name_data_b( z_n.sw_a, "Z_CANCEL_WHERE", "-" );

}



}

goto L35;

// A REPEAT line ends the previous REPEAT loop and heads a new one. An unfinished REPEAT2 loop is
// continued first, then this loop; only then is "max,first" read (defaults 0 and 1), and a loop
// starts only when max >= first. REPEAT=3 at index 12 sets max 3, cnt 1, start 15; the next REPEAT
// line jumps back to 15 with cnt 2, then 3, then parses its own argument.
case "REPEAT":

if( repeat2_cnt < repeat2_max ) {

goto       L38;

}



repeat2_cnt = repeat2_max = repeat2_start = 0;



if( repeat_cnt < repeat_max ) {

goto       L36;

}



repeat_cnt = repeat_max = repeat_start = 0;

z_n.edit_b( ref z_n.prog_s, z_n.prog_s );

if( !data_set_b ( ref  work_s ) ) goto L44;

z_n.space_cut_v(ref work_s);

sx = work_s.Split( new char[]{','} );

idx = 0;

idx2 = 1;

if ( 0 < sx.Length && !compute_b ( ref  idx, sx[0] ) ) goto L44;

if( 1 < sx.Length && !compute_b ( ref  idx2, sx[1] ) ) goto L44;



if ( idx >= idx2 ) {

repeat_max = idx;

repeat_cnt = idx2;

repeat_start = program_cnt + 3;

}



goto L35;

// Outermost loop: an unfinished REPEAT2 is continued first, then REPEAT, then this loop, before a
// new argument is read.
case "REPEAT0":

if( repeat2_cnt < repeat2_max ) {

goto       L38;

}



repeat2_cnt = repeat2_max = repeat2_start = 0;



if( repeat_cnt < repeat_max ) {

goto       L36;

}



repeat_cnt = repeat_max = repeat_start = 0;



if( repeat0_cnt < repeat0_max ) {

goto       L37;

}



repeat0_cnt = repeat0_max = repeat0_start = 0;



z_n.edit_b( ref z_n.prog_s, z_n.prog_s );

if( !data_set_b ( ref  work_s ) ) goto L44;



z_n.space_cut_v(ref work_s);

sx = work_s.Split( new char[]{','} );

idx = 0;

idx2 = 1;

if ( 0 < sx.Length && !compute_b ( ref  idx, sx[0] ) ) goto L44;

if( 1 < sx.Length && !compute_b ( ref  idx2, sx[1] ) ) goto L44;



if ( idx >= idx2 ) {

repeat0_max = idx;

repeat0_cnt = idx2;

repeat0_start = program_cnt + 3;

}

goto L35;

// Innermost loop: only its own loop is continued or started.
case "REPEAT2":

if( repeat2_cnt < repeat2_max ) {

goto       L38;

}



repeat2_cnt = repeat2_max = repeat2_start = 0;



z_n.edit_b( ref z_n.prog_s, z_n.prog_s );

if( !data_set_b ( ref  work_s ) ) goto L44;

z_n.space_cut_v(ref work_s);

sx = work_s.Split( new char[]{','} );

idx = 0;

idx2 = 1;

if ( 0 < sx.Length && !compute_b ( ref  idx, sx[0] ) ) goto L44;

if( 1 < sx.Length && !compute_b ( ref  idx2, sx[1] ) ) goto L44;



if ( idx >= idx2 ) {

repeat2_max = idx;

repeat2_cnt = idx2;

repeat2_start = program_cnt + 3;

}



goto L35;

// MINUS=%name and PLUS=%name set a switch in z_n.sw_a to "-" or "+". A value not of that form goes
// to the error exit with the current z_n.err_s.
case "MINUS":

z_n.edit_b( ref z_n.prog_s, z_n.prog_s );

if( !data_set_b ( ref  work_s ) ) goto L44;

z_n.space_cut_v(ref work_s);

if( work_s.Length < 2 || '%' != work_s[0] ) goto L44;

z_n.set_name_data_b( z_n.sw_a, work_s.Substring(1), "-" );

goto L35;

case "PLUS":

z_n.edit_b( ref z_n.prog_s, z_n.prog_s );

if( !data_set_b ( ref  work_s ) ) goto L44;

z_n.space_cut_v(ref work_s);

if( work_s.Length < 2 || '%' != work_s[0] ) goto L44;

z_n.set_name_data_b( z_n.sw_a, work_s.Substring(1), "+" );

goto L35;

// Join keywords need a program and a FROM alias. They then share the TABLE parsing at L10, which
// also records the join because join_cmd_s is now set.
case "FULL":

case "FULL2":

case "LEFT":

case "LEFT2":

case "RIGHT":

case "RIGHT2":

case "INNER2":

case "INNER":

case "COMMA":

if ( "" == program_s ) {

goto L35;

}

join_cmd_s = cmd_s;



if( "" == table_alias_s ) {

z_n.err_s = "\"PROGRAM=...TABLE\" is not found";

goto       L44;

}



goto L10;

case "TABLE":

if ( "" == program_s ) {

goto L35;

}

// The value is alias,table[,linked alias[,index]]. The alias may not start with S or repeat an
// alias already declared.
L10:;

sx = z_n.prog_s.Substring(z_n.prog).Split( new char[]{','} );

if( 2 > sx.Length ) {

z_n.err_s = "\",\" is not found";

goto       L44;

}

work_s = z_n.alias_s ( sx[0].Trim() );



if( work_s.StartsWith("S") ) {

z_n.err_s = "\"&S...\" is not right";

goto L44;

}



idx = 0;

while( idx < keep_alias_a.Count ) {

if( work_s == (string)keep_alias_a[idx] ) {

z_n.err_s = "Alias name\"&" + work_s +"\" is found";

goto       L44;

}

idx++;

}



keep_alias_a.Add(work_s);

keep_table_a.Add(sx[1].Trim() );



if( 0 != z_n.sql_n.set_table ( table_a, "&" + work_s, z_n.edit_s( sx[1].Trim() ), usr_s  ) ) {

goto L44;

}



// For a join, the new alias must also be new among join aliases. It links to the named alias, or
// to the FROM alias when the third part is empty, and the index part selects key columns.
if( "" != join_cmd_s ) {



idx = 0;

while( idx < join_alias_my_a.Count ) {

if( work_s == (string)join_alias_my_a[idx] ) {

z_n.err_s = "Alias name \"&" + work_s + "\" is found";

goto       L44;

}

idx++;

}



join_alias_my_a.Add(work_s);

join_table_s = sx[1].Trim();

// A linked alias that is not among join aliases aborts.
work_s = ( 2 < sx.Length ?  z_n.alias_s ( sx[2].Trim() ) : "" );



if( "" == work_s ) {

work_s = (string)join_alias_my_a[0];

} else {

for ( idx = 0 ; idx < join_alias_my_a.Count ; idx++ ) {

if( work_s == (string)join_alias_my_a[idx] ) {

break;

}

}

if( idx == join_alias_my_a.Count ) {

z_n.err_s = "Alias name \"&" + work_s + "\" is not found";

goto       L44;

}

}



join_alias_other_a.Add(work_s);



work_s = ( 3 < sx.Length ? sx[3].Trim() : "0" );

// "*" and COMMA joins take no key columns, so their clause relies on JOIN_ON alone; an empty index
// part means index 0.
if( "*" != work_s && "COMMA" != join_cmd_s ) {



    if ( "" == work_s ) work_s = "0";



    // The index must pass to_int_b with '+' and may not exceed 9.
    if( ! z_n.to_int_b ( ref  idx, work_s ,'+') ) {

z_n.err_s = "Index\"" + work_s + "\" is not right(not plus)";

goto       L44;

}



if( 9 < idx ) {

z_n.err_s = "INDEX(" + work_s + ")>9";

goto       L44;

}



idx = 0;

// z_n.sql_n.index_a is read as triples whose first entry is an index number and whose third is a
// column. Each column of the chosen index goes into both key lists, so by default both sides use
// the same column names.
while( idx < z_n.sql_n.index_a.Count ) {

if( work_s == (string)z_n.sql_n.index_a[idx] ) {

join_key_my_a.Add(z_n.sql_n.index_a[idx + 2]);

join_key_othor_a.Add(z_n.sql_n.index_a[idx + 2]);

}



idx += 3;

}



if( 0 == join_key_my_a.Count ) {

z_n.err_s = "Index\"" + work_s + "\" is not found";

goto       L44;

}



}



    }

goto L35;



default:

if ( "" == program_s ) {

goto L35;

}



// WORK= declares a work field: sw_data switches to SW_WORK for the declaration and is restored
// after it.
if( "WORK" == cmd_s ) {

sw_data_save = sw_data;

sw_data = SW_WORK;

work_a.Add(w_data_n = new data_l(z_n));

goto L24;

}



// CONTROL= takes a comma list of CONTROL_SX names, and each sets its flag; an unknown name aborts.
// The four SQL names must also pass z_n.menu_check_b before they set sel_s or sel_test_s.
if( "CONTROL" == cmd_s ) {

z_n.edit_b( ref z_n.prog_s, z_n.prog_s );

z_n.prog_word_b ( ref work_s , "\t" );

sx = work_s.ToUpper().Split( new char[]{','} );



for( idx = 0;sx.Length > idx;idx++ ) {

if( "" == sx[idx].Trim() ) continue ;



if( -1 == ( idx2 = Array.IndexOf(CONTROL_SX , sx[idx].Trim()) ) ) {

z_n.err_s = "CONTROL=\"" + sx[idx].Trim() + "\" is not right";

goto L44;

}

CONTROL_IX[idx2] = 1;



if( z_n.equal_b(idx2,C_SQL_DBO, C_SQL_OUT, C_SQL_LOGIN, C_SQL_TEST) ) {

if( !z_n.menu_check_b ( "CONTROL="+ sx[idx].Trim() , 0  ) )

    goto L44;



if( idx2 == C_SQL_DBO ) {

sel_s = "DBO";

} else if( idx2 == C_SQL_OUT ) {

sel_s = "OUT";

} else if( idx2 == C_SQL_LOGIN ) {

sel_s = "LOGIN";

} else if( idx2 == C_SQL_TEST ) {

sel_test_s = "TEST";

}

}



}



goto L35;



}

break;

}

}



// Any other non-empty command word is an error.
if( "" == cmd_s || '\0' == cmd_s[0] ) {

goto L35;

}

z_n.err_s = "COMMAND ERROR[" + cmd_s + "]";

goto L44;



// A field declaration has an optional {marks,alias,filler,color} group, the name up to the next
// '{' and the required {length1,length2,type1,type2} group. Up to six single-brace groups, an
// optional {{...}} block and a trailing title follow.
L24:;

z_n.edit_b( ref z_n.prog_s, z_n.prog_s );



if( !z_n.prog_left_b("{") ) {

// Without a leading brace, sx is a single empty string, so every option below counts as absent.
sx = "".Split( new char[] { ',' } );

} else {

if( !z_n.prog_word_b( ref work_s, "}" ) ) goto L44;

if( !z_n.edit_b( ref work_s, work_s ) ) goto L44;

sx = work_s.Split( new char[]{','} );

}



// Each mark character fills its own slot, and a repeat aborts at L42. mark1 takes K or *, mark2
// takes O N / ! # (O also calls org_color_v with "L"), mark3 builds < > = <= >= <> or takes one of
// L I E A C D, mark4 takes G and mark5 one digit 1 to 9. "K=3" gives mark1 K, mark3 "=" and mark5
// 3.
work_s = sx[0].Trim().ToUpper();

if( 0 < sx.Length && "" != sx[0].Trim() ) {



for( idx = 0; work_s.Length > idx; idx ++ ) {

if ( z_n.equal_b(work_s[idx],'K','*') ) {

if ( ' ' == w_data_n.mark1_c ) w_data_n.mark1_c = work_s[idx]; else goto L42;

} else if( z_n.equal_b(work_s[idx],'O','N','/','!','#') ) {

if ( ' ' == w_data_n.mark2_c ) { w_data_n.mark2_c = work_s[idx]; if ( 'O' == work_s[idx] ) w_data_n.org_color_v ( "L" , z_n ); } else goto L42;

} else if( '=' == work_s[idx] ) {

if ( z_n.equal_b(w_data_n.mark3_s,"","<",">") ) {

w_data_n.mark3_s += work_s[idx];

} else goto L42;

} else if( '>' == work_s[idx] ) {

if ( z_n.equal_b(w_data_n.mark3_s,"","<") ) {

w_data_n.mark3_s += work_s[idx];

} else goto L42;

} else if( z_n.equal_b(work_s[idx],'<','L','I','E','A','C','D') ) {

if ( "" == w_data_n.mark3_s ) {

w_data_n.mark3_s += work_s[idx];

} else goto L42;

} else if( 'G' == work_s[idx] ) {

if ( "" == w_data_n.mark4_s ) {

w_data_n.mark4_s += work_s[idx];

} else goto L42;

} else if( '1' <= work_s[idx] && '9' >= work_s[idx] ) {

if ( 0 == w_data_n.mark5 ) {

w_data_n.mark5 = System.Convert.ToInt32(work_s[idx]+"");

} else goto L42;

} else goto L42;



}

}



// The second option becomes the field's alias_s as written.
if( 1 < sx.Length && "" != sx[1].Trim() ) {

w_data_n.alias_s = sx[1].Trim();

}



// The filler must pass to_int_b with '+'; otherwise the declaration aborts at L43.
if( 2 < sx.Length && "" != sx[2].Trim() ) {

if( ! z_n.to_int_b ( ref  w_data_n.filler , sx[2].Trim(),'+') ) goto L43;

}



// A fourth option passes a color to org_color_v.
if( 3 < sx.Length && "" != sx[3].Trim() ) w_data_n.org_color_v ( sx[3].Trim() , z_n );



// The name runs up to the next '{'; without one, the rest of the line is the name.
if( !z_n.prog_word_b( ref work_s, "{" ) ) if ( z_n.prog_s.Length > z_n.prog ) {

work_s = z_n.prog_s.Substring(z_n.prog); z_n.prog = z_n.prog_s.Length;

}

work_s = work_s.ToUpper();



// Names starting with _, #, &, @, ! or ^ are refused; set_data_b treats these leading characters
// as built-in or prefixed lookups.
if( work_s.StartsWith("_") || work_s.StartsWith("#") || work_s.StartsWith("&") || work_s.StartsWith("@") || work_s.StartsWith("!") || work_s.StartsWith("^") ) {

z_n.err_s = "Data name \"" + work_s + "\" is not right(_,#,&,@,!,^...)";

goto L44;

}

// A $name declaration inherits the value of that name from an earlier program. DATA allows it only
// when program_s is NOT; other commands always allow it. Each such field appends SET{name=$name};
// to etc_a[BEGIN], and the stored name drops the $.
if( work_s.StartsWith("$") ) {

work_s = work_s.Substring(1).Trim();

if( ("NOT" == program_s && "DATA" == cmd_s ) || "DATA" != cmd_s ) {

if( old_data_b ( ref  w_dummy_n, ref  w_data_n.data_s , ref  old_type_c, work_s )  )

{



data_l data_n = (data_l) etc_a[BEGIN];

data_n.section1_s += "SET{" + work_s + "=$"  + work_s + "};";



} else {

goto L39;

}

} else {

goto L39;

}

}



// The name must be new across data_a (from index 1), set_a, work_a and table_a.
if( find_name_b ( ref w_data_dummy_n, ref  w_data_dummy_s, work_s ) ) {

z_n.err_s = "Same data name[" + work_s + "]" + w_data_dummy_s;

goto       L44;

}



    w_data_n.name_s = work_s;



    // The default title drops the permission prefix. With job_permission_s ZZZZ, "ZZZZ_QTY" and
    // "ZZZZQTY" both give QTY; other names keep dot_name_s as it is.
    dot_name_s = z_n.dot_string_s( w_data_n.name_s );

    if( dot_name_s.Length > 4 && dot_name_s.StartsWith(job_permission_s) ) {

idx = dot_name_s.IndexOf('_');

if( -1 == idx ) idx = 4; else idx++;



w_data_n.title_s = dot_name_s.Substring( idx );



} else {

w_data_n.title_s = dot_name_s;



}



if ( !z_n.prog_word_b ( ref work_s , "}" ) ) goto L44;

if ( ! z_n.edit_b ( ref  work_s, work_s ) ) goto L44;

sx = work_s.Split( new char[]{','} );

idx = 0;

// Size-group entries beginning with $ are replaced by their resolved value before they are parsed.
for (; sx.Length > idx;idx++ ) {

work_s = sx[idx].Trim();

if( "" == work_s || '$' != work_s[0] ) continue;



if( ! set_data_b ( ref  sx[idx], ref  dummy_type_c, work_s  ) ) goto L44;

}



// length1 and length2 must pass to_int_b with '+'; a missing part keeps the field's current value.
if ( 0 < sx.Length && ! z_n.to_int_b ( ref  w_data_n.length1, sx[0].Trim() , '+' ) ) goto L44;

if ( 1 < sx.Length && ! z_n.to_int_b ( ref  w_data_n.length2 , sx[1].Trim(),'+' ) ) goto L44;



// A blank type1 becomes a single space. A multi-character type1 may not contain + - D F T or E.
if ( 2 < sx.Length ) {

w_data_n.type1_s = ( "" == sx[2].Trim() ? " " : sx[2].Trim() );

if( 1 < w_data_n.type1_s.Length ) {

if( -1 != w_data_n.type1_s.IndexOf('+') ) goto L40;

if( -1 != w_data_n.type1_s.IndexOf('-') ) goto L40;

if( -1 != w_data_n.type1_s.IndexOf('D') ) goto L40;

if( -1 != w_data_n.type1_s.IndexOf('F') ) goto L40;

if( -1 != w_data_n.type1_s.IndexOf('T') ) goto L40;

if( -1 != w_data_n.type1_s.IndexOf('E') ) goto L40;

}

}



// type2 must be C, Z or E for type1 + and -, and I, L, K, X or * for any other type1.
if ( 3 < sx.Length ) {

work_s = sx[3].Trim();

if ( "" != work_s ) {

if ( z_n.equal_b(w_data_n.type1_s,"+","-") ) {

if ( z_n.equal_b( work_s,"C","Z","E") ) {

w_data_n.type2_c = work_s[0];

} else goto L41;

} else {

if ( z_n.equal_b( work_s,"I","L","K","X","*") ) {

w_data_n.type2_c = work_s[0];

} else goto L41;

}

}

}



// mark5 is added to length1, and length0, the display width, starts equal to it.
w_data_n.length1 += w_data_n.mark5;

w_data_n.length0 = w_data_n.length1;



if( 0 == w_data_n.length0 ) {



} else {



// The width is capped at 80 unless mark2 is N, then widened by type. For '+' with length1 7 and
// length2 2: 7 + 1 for the decimal point + (7-1-2)/3 = 1 separator gives 9, and '-' adds one more
// for the sign, giving 10. Type2 C or E adds no separators, and one more is added when every digit
// is a decimal.
if( 'N' != w_data_n.mark2_c && 80 < w_data_n.length1 ) w_data_n.length0 = 80;



switch( w_data_n.type1_s[0] ) {

    case '-':

w_data_n.length0++;

goto case '+';

    case '+':

if( 0 < w_data_n.length2 ) w_data_n.length0 += 1;

if( ! z_n.equal_b ( w_data_n.type2_c, 'C', 'E' ) ) w_data_n.length0 += ( w_data_n.length1 - 1 - w_data_n.length2 ) / 3;

if( w_data_n.length1 == w_data_n.length2 ) w_data_n.length0 += 1;

break;

    // Date widths are rounded up to fixed layouts: 8 or 9 become 10, and for E and T also 12-13
    // become 16, 14-16 become 19 and 17-22 become 23.
    case 'D':

if ( 7 < w_data_n.length0 && 10 > w_data_n.length0 ) 	w_data_n.length0 = 10;

break;

    case 'E':

case 'T':

if ( 7 < w_data_n.length0 && 10 > w_data_n.length0 ) 	w_data_n.length0 = 10;

if ( 11 < w_data_n.length0 && 14 > w_data_n.length0 ) 	w_data_n.length0 = 16;

else if ( 13 < w_data_n.length0 && 17 > w_data_n.length0 ) 	w_data_n.length0 = 19;

else if ( 16 < w_data_n.length0 && 23 > w_data_n.length0 ) 	w_data_n.length0 = 23;

break;

    case ',':

default:

break;

}



}



// Each optional group is read only when it opens with a single '{'. A '{{' found while peeking
// jumps straight to the section block, so groups cannot be skipped out of order. The cursor is
// moved back after each peek.
if( z_n.prog_left_b("{")) {

brace_start = z_n.prog;

if(z_n.prog_left_b("{")) goto L32;

z_n.prog = brace_start;

if( !z_n.prog_word_b( ref work_s, "}" ) ) goto L44;

w_data_n.check1_s = work_s ;

}



if( z_n.prog_left_b("{")) {

brace_start = z_n.prog;

if(z_n.prog_left_b("{")) goto L32;

z_n.prog = brace_start;

if( !z_n.prog_word_b( ref work_s, "}" ) ) goto L44;

w_data_n.check2_s = work_s ;

}



if( z_n.prog_left_b("{")) {

brace_start = z_n.prog;

if(z_n.prog_left_b("{")) goto L32;

z_n.prog = brace_start;

if( !z_n.prog_word_b( ref work_s, "}" ) ) goto L44;

w_data_n.message_s = work_s ;

}



if( z_n.prog_left_b("{")) {

brace_start = z_n.prog;

if(z_n.prog_left_b("{")) goto L32;

z_n.prog = brace_start;

if( !z_n.prog_word_b( ref work_s, "}" ) ) goto L44;

w_data_n.dictionary_check_s = work_s ;

}



if( z_n.prog_left_b("{")) {

brace_start = z_n.prog;

if(z_n.prog_left_b("{")) goto L32;

z_n.prog = brace_start;

if( !z_n.prog_word_b( ref work_s, "}" ) ) goto L44;

w_data_n.dictionary_table_s = work_s ;

}



if( z_n.prog_left_b("{")) {

brace_start = z_n.prog;

if(z_n.prog_left_b("{")) goto L32;

z_n.prog = brace_start;

if( !z_n.prog_word_b( ref work_s, "}" ) ) goto L44;

w_data_n.dictionary_left_s = work_s ;

}



// No further group: a '{{' here starts the section block, and anything else is left as the title.
brace_start = z_n.prog;

if( z_n.prog_left_b("{") && z_n.prog_left_b("{") ) {



} else {

z_n.prog = brace_start;

goto       L34;

}



// The section block ends at the first '}}'. Its text without that closing pair is stored trimmed
// in section1_s, and single '}' characters inside are kept.
L32:;

brace_start = z_n.prog;

L33:;



if( !z_n.prog_word_b( ref work_s, "}" ) ) goto L44;

brace_end = z_n.prog;

if(  ! z_n.prog_left_b("}")) goto L33;

w_data_n.section1_s = z_n.prog_s.Substring(brace_start,brace_end-brace_start-1).Trim() ;



L34:;



// Text after the groups replaces the default title.
if( z_n.prog_s.Length > z_n.prog ) w_data_n.title_s = z_n.prog_s.Substring( z_n.prog );



// Fields named Z_... without mark1 get '*' and, when mark2 is blank, O.
if ( ' ' == w_data_n.mark1_c && dot_name_s.StartsWith("Z_") ) {

w_data_n.mark1_c = '*';

if( ' ' == w_data_n.mark2_c ) w_data_n.mark2_c = 'O';

}



// Key fields (mark1 K) are added to program_name_key_s and plain DATA fields to
// program_name_data_s, both comma separated. The first plain field also moves CONTROL_IX[C_3] from
// 2 to 0.
if ( 'K' == w_data_n.mark1_c && "WORK" != cmd_s ) {

if( "DATA" == cmd_s ) data_key_cnt = data_a.Count - 1;



program_name_key_s += program_name_key_sep_s + dot_name_s;

program_name_key_sep_s = ",";

} else if( ' ' == w_data_n.mark1_c && "DATA" == cmd_s ) {

program_name_data_s += program_name_data_sep_s + dot_name_s;

program_name_data_sep_s = ",";



if( 2 == CONTROL_IX[C_3] ) CONTROL_IX[C_3]  = 0;



}



if( "DATA" == cmd_s ) {

data_name_all_s += data_name_all_sep_s + w_data_n.name_s;

data_name_all_sep_s = ",";

}



// Fields with mark2 blank, '/', '!' or '#' update the last-input index of their list.
if ( z_n.equal_b(w_data_n.mark2_c,' ', '/', '!','#') )

    if( "DATA" == cmd_s ) data_input_end_cnt = data_a.Count - 1; else if( "SET" == cmd_s ) set_input_end_cnt = set_a.Count - 1;



// Dictionary-linked fields are pruned by the four alias flags returned by z_n.alias_s, which also
// sets z_n.x_s.
sw_clear = alias1 = alias2 = alias3 = alias4 = 0;

z_n.x_s = z_n.alias_s ( ref  alias1, ref  alias2, ref  alias3, ref  alias4,w_data_n );

dictionary_table_s = table_name_s = alias_table_s = "";

alias_type_c = ' ';



// For SECTION1, SECTION2 or LISTBOX checks, a dictionary table equal to the current table, or
// alias4 of 0, clears the section and both checks. Otherwise &<x>.TABLE must name the dictionary's
// table. The section may then be emptied, or for SECTION2 an SQL_SET{...} is reduced to an empty
// SQL_SET{}.
if( z_n.equal_b( w_data_n.dictionary_check_s, "SECTION1", "SECTION2" ) || w_data_n.dictionary_check_s.StartsWith("LISTBOX") ) {

z_n.edit_b( ref dictionary_table_s, w_data_n.dictionary_table_s );

z_n.edit_b( ref table_name_s, table_s );



if( dictionary_table_s == table_name_s || 0 == alias4 ) {

sw_clear = 9;

w_data_n.section1_s = "";

} else if( set_data_b ( ref  alias_table_s, ref  alias_type_c,'&'+ z_n.x_s + ".TABLE") ) {

z_n.edit_b( ref table_name_s, alias_table_s );

if( dictionary_table_s != table_name_s ) {

z_n.err_s = "(&" + z_n.x_s + ")!='" + z_n.dot_string_s(dictionary_table_s) + "' Table name is not equal";

goto L44;

}

if( alias3 != 0 || alias1 != 0 || z_n.equal_b(w_data_n.mark2_c,'O','N') )

if( w_data_n.dictionary_check_s.StartsWith("LISTBOX") || z_n.equal_b(w_data_n.mark2_c,'O','N') ) {

w_data_n.section1_s = "";

} else if( "SECTION2" == w_data_n.dictionary_check_s ) {

// "SQL_SET{A,B}X" keeps its first 8 characters and everything from the closing brace, giving
// "SQL_SET{}X".
if( w_data_n.section1_s.StartsWith("SQL_SET{") ) {

if( 7 < (close_pos = w_data_n.section1_s.IndexOf('}')) ) {

w_data_n.section1_s = w_data_n.section1_s.Substring(0,8) + w_data_n.section1_s.Substring(close_pos);

}

}

}



}

} else {

// Other fields drop a check2 that is a SELECT statement, and a non-zero alias2 clears the section
// and both checks.
if( w_data_n.check2_s.ToUpper().Trim().StartsWith("SELECT ") ) w_data_n.check2_s = "";

if( 0 != alias2 ) {

w_data_n.section1_s = w_data_n.check2_s = w_data_n.check1_s = "";

}

}



if( 9 == sw_clear ) {

w_data_n.section1_s = w_data_n.check2_s = w_data_n.check1_s = "";

}



// Restores the mode saved by WORK.
if( "WORK" == cmd_s ) sw_data = sw_data_save;



// Next record. Reaching a COPY frame's end pops the frame and resumes after its COPY line; the
// loop pops every frame that ends at the same index, as with nested COPY lines at a block's end.
L35:;

program_cnt += 3;



while( true ) {

if( 1 > copy_end_a.Count ) {

break;

}

if( ! ( (int) copy_end_a[copy_end_a.Count - 1] == program_cnt )) {

break;

}

program_cnt = (int) copy_save_a[copy_save_a.Count - 1];

copy_end_a.RemoveAt(copy_end_a.Count - 1);

copy_save_a.RemoveAt(copy_save_a.Count - 1);

}



goto L0;

// Next loop pass: the counter is raised before jumping back, so the body sees cnt values from
// first up to max.
L36:;

repeat_cnt++;

program_cnt = repeat_start;

goto L0;

L37:;

repeat0_cnt++;

program_cnt = repeat0_start;

goto L0;



L38:;

repeat2_cnt++;

program_cnt = repeat2_start;

goto L0;

// Messages for a bad inherited name, type1, type2, mark character and filler; each then leaves
// through L44.
L39:;

z_n.err_s = "name[" + work_s + "] error";        goto       L44;

L40:;

z_n.err_s = "type1[" + sx[2].Trim() + "] error";        goto       L44;

L41:;

z_n.err_s = "type2[" + sx[3].Trim() + "] error";        goto       L44;

L42:;

z_n.err_s = "mark[" + sx[0][idx] + "] error";      goto       L44;

L43:;

z_n.err_s = "filler[" + sx[2].Trim() + "] not numeric or < 1";      goto       L44;



#region Last

// Single error exit. z_n.err2_s holds the program name from z_n.program_name_a (or "copy=@..."
// when no entry exists at that index), the sequence padded to six digits and the line text;
// sequence 12 shows as [000012]. sw_err becomes SW_ABORT.
L44:;

if( "" == program_no_s ) {

z_n.err2_s = "";

} else {



try{

idx = System.Convert.ToInt32(program_no_s);

} catch( Exception ) {

// A non-numeric program number is treated as 9.
idx = 9;

}



z_n.err2_s = ( z_n.program_name_a.Count > idx ? (string)z_n.program_name_a[idx] : "copy=@..." ) + " [" + seq_s.PadLeft(6,'0')+ "] " + z_n.prog_s;



}

z_n.err3_s = "";

z_n.sw_err = z_n.SW_ABORT;

return       false ;

// End of records. Unfinished loops continue innermost first, so a loop whose closing REPEAT line
// never comes still runs its passes up to the end of the program.
L45:;

#endregion

if ( repeat2_cnt < repeat2_max ) goto L38;

if ( repeat_cnt < repeat_max      ) goto L36;

if ( repeat0_cnt < repeat0_max    ) goto L37;



return       true;

}

/// <summary>
/// Reads the rest of the line up to a tab, runs it through z_n.edit_b, resolves a leading $ through
/// set_data_b and upper-cases the result. An empty value succeeds as is; false comes only from
/// edit_b or a failed $ lookup.
/// </summary>
bool    data_set_b ( ref  string s_sr ) {

char type_c = ' ';

z_n.prog_word_b ( ref  s_sr, "\t");

if ( "" == s_sr ) return    true;



if ( ! z_n.edit_b(  ref  s_sr, s_sr ) ) return    false;

if ( "" == s_sr ) return    true; else 

if( '$' == s_sr[0] ) if( ! set_data_b ( ref  s_sr, ref  type_c, s_sr ) ) return    false;



s_sr = s_sr.ToUpper();

return    true;

}

/// <summary>
/// Accepts a jump target in a SET, DATA or START section. now_a is searched from now_cnt onward, so
/// only the current or later entries qualify, and the current entry only for EXIT. On success
/// exit_cnt holds the target index; otherwise z_n.err_s names the command and target.
/// </summary>
public  bool    exit_b ( string s_si, string cmd_si ) {

 int    i = now_cnt;



if( z_n.equal_b( now_kind_s, "SET", "DATA", "START" ) ) {



if( find_name_b ( ref  i, ref  now_n, s_si, now_a ) ) {

if( i != now_cnt || "EXIT" == cmd_si ) {

exit_cnt = i;

return   true;

}

}

}

    z_n.err_s = cmd_si + "[" + s_si + "] Error";

return    false;

}

/// <summary>
/// Looks a name up in data_a (from index 1), set_a, work_a and table_a in that order and returns
/// the first match; kind_sr names the list searched last, so it is TABLE after a failure.
/// </summary>
public  bool    find_name_b ( ref  data_l data_nr, ref  string kind_sr, string s_si ) {

 int    i = 1;

kind_sr = "DATA";

if( find_name_b ( ref  i, ref  data_nr, s_si, data_a ) ) return    true;



i = 0;

kind_sr = "SET";

if( find_name_b ( ref  i, ref  data_nr, s_si, set_a ) ) return    true;



i = 0;

kind_sr = "WORK";

if( find_name_b ( ref  i, ref  data_nr, s_si, work_a ) ) return    true;



i = 0;

kind_sr = "TABLE";

if( find_name_b ( ref  i, ref  data_nr, s_si, table_a ) ) return    true;



return    false;

}

/// <summary>
/// Linear search from i_ir for an entry whose name_s equals the upper-cased name. On success i_ir
/// is the match index, so a call with i_ir+1 continues past it; on failure i_ir is -1 and data_nr
/// is null.
/// </summary>
public  bool    find_name_b ( ref  int i_ir, ref  data_l data_nr, string s_si, ArrayList a_ai ) {

s_si = s_si.ToUpper();

for( ; a_ai.Count > i_ir; i_ir++ ) {

if( ((data_l)a_ai[i_ir]).name_s == s_si ) {

data_nr = (data_l)a_ai[i_ir];

return    true;

}

}

i_ir = -1;

data_nr = null;

return    false;

}

 /// <summary>
 /// The horizontal offset applies only when horizontal scrolling is on and the line lies below
 /// click_set_bottom; lines up to it stay in place.
 /// </summary>
 public    int offset_x_i ( int line_ii ) {

if( 1 == sw_x_scroll && line_ii > click_set_bottom ) return scroll_x_offset;

return 0;

}

 /// <summary>
 /// The vertical offset applies from scroll_y_line_top downward when vertical scrolling is on.
 /// </summary>
 public    int offset_y_i ( int line_ii, int column_ii ) {

if( 1 == sw_y_scroll && line_ii >= scroll_y_line_top ) return scroll_y_offset;

return 0;

}

/// <summary>
/// Exact, case-sensitive match on name_s; returns the value and the first character of type1_s, or
/// a space for an empty type. On failure all three outputs are reset.
/// </summary>
public  bool    set_data_b ( ref  data_l data_nr, ref  string s_sr, ref  char c_cr, string s_si, ArrayList a_ai ) {

for( int pos = 0; a_ai.Count > pos; pos++ ) {

if( ((data_l)a_ai[pos]).name_s == s_si ) {

data_nr = (data_l)a_ai[pos];

s_sr = data_nr.data_s;

c_cr = ( 1 > data_nr.type1_s.Length ? ' ' : data_nr.type1_s[0] );

return    true;

}

}

data_nr = null;

s_sr = "";

c_cr = ' ';

return    false;

}

/// <summary>
/// Resolution with sw_ii 0, so a missing # name yields an empty value instead of an error.
/// </summary>
public  bool    set_data_b (ref string s_sr, ref char type_cr, string s_si  ) {

return    set_data_b ( ref  s_sr, ref  type_cr, s_si, 0 );

}

public  bool    set_data_b (ref string s_sr, ref char type_cr, string s_si, int sw_ii  ) {

 int    pos = 0;

 int    start = -1;

 int    length = -1;

 int    sw_like = 0;

 int    unicode_mode = 1;



string expr_s = "";

string value_s = "";

string property_s = "";

string name_s;

char delimiter_c = ' ';

type_cr = ' ';

s_sr = "";



data_l found_n = new data_l();



string like_s = " LIKE ";

string quote_s = "'";

string suffix_s = "";

string prefix_s = "";

 int    column_pos = 0;

string sw_value_s = "";

string like_kind_s = "";

string operator_s = "";

string operator2_s = "";

string left_s, right_s;

 int    alias1, alias2, alias3, alias4, sw_link, underscore_pos, program_no;



if( "" == s_si ) {

s_sr = "";

return    true;

}



// A value in single quotes is a literal, and doubled quotes inside become one, so 'it''s' gives
// it's.
if( s_si.Length > 1 && '\'' == s_si[0] && '\'' == s_si[s_si.Length-1] ) {

s_sr = s_si.Substring(1,s_si.Length-2).Replace("''","'");

return    true;

}



name_s = s_si.ToUpper().Trim();



// NAME[start] or NAME[start;length]: both parts go through compute_b, a start of 0 is refused, and
// ';;' selects unicode_mode 0. A '[' at index 0, or a blank name before it, leaves the whole text
// as a plain name.
if( 0 < (pos = s_si.IndexOf('[')) ) {



name_s = s_si.Substring(0,pos).Trim().ToUpper();

pos++;



if( "" == name_s ) {

name_s = s_si.ToUpper().Trim();

pos = 0;

} else {

if ( ! z_n.word_b ( ref  expr_s, ref  pos, ref  delimiter_c, s_si, ";]", 1 ) ) return    false;

if( ';' == delimiter_c ) {

while( true ) if( s_si.Length > pos && ' ' > s_si[pos] ) {

pos++;

} else {

break;

}

if( s_si.Length > pos && ';' == s_si[pos] ) {

unicode_mode = 0;

pos++;

}

}



if( ! compute_b ( ref  start, expr_s ) ) return    false;

if( 0 == start ) {

z_n.err_s = "\"(" + expr_s + ")=0\" is not right(Zero)";

return    false;

}



if( ';' == delimiter_c ) {

if ( ! z_n.word_b ( ref  expr_s, ref  pos, ref  delimiter_c, s_si, "]", 1 ) ) return    false;

if( ! compute_b ( ref  length, expr_s ) ) return    false;

}



goto L5;



}

}



decimal decimal_value = 0;

double double_value = 0;

 int    hex_value = 0;



// Anything that parses as a decimal or double is returned exactly as written with type '-',
// skipping property and substring handling.
if( z_n.to_decimal_b (ref  decimal_value, s_si, '-', 0 ) ) {

s_sr = s_si;

type_cr = '-';

goto L20;

}

if( z_n.to_double_b ( ref  double_value, s_si, 0 ) ) {

s_sr = s_si;

type_cr = '-';

goto L20;

}

value_s = s_si.ToUpper();

// 0X with one to four hex digits yields the single character with that code, e.g. 0X41 gives A; a
// non-hex digit sends the text on to name lookup.
if( value_s.StartsWith("0X") && 3 <= value_s.Length && 6 >= value_s.Length ) {

pos = 2;

for( ; value_s.Length > pos; pos++ ) {

if( -1 == z_n.hex(value_s[pos]) ) goto L5;

hex_value = hex_value * 16 + z_n.hex(value_s[pos]);

}

s_sr = System.Convert.ToString((char) hex_value) ;

goto L20;

}



L5:;

// An '@' after the first character splits off a property, as in QTY@LENGTH; names starting with @
// keep that character.
if( name_s.Length > 2 && -1 != (pos = name_s.IndexOf('@',1) ) ) {

property_s = name_s.Substring( pos ).ToUpper();

name_s = name_s.Substring(0,pos).ToUpper();

}



// Underscore names are built-in values. Most set value_s and go to L16, so only the @COUNT,
// @FORM_LENGTH and @LENGTH properties apply to them.
if( name_s.StartsWith("_") ) {



switch ( name_s ) {



case "_":

value_s = " ";

goto L16;

case "_A":

value_s = "@";

goto L16;

case "_ARG":

value_s = arg_s;

goto L16;

case "_C":

value_s = z_n.db_n.c_s;

goto L16;

case "_CL":

case "_CR":

value_s = "";

goto L16;

case "_CGI_INFO":

value_s = z_n.cgi_info_s;

goto L16;

case "_CGI_INFO_BEGIN":

value_s = z_n.cgi_info_begin_s;

goto L16;

case "_CGI_INFO_JOB":

value_s = z_n.cgi_info_job_s;

goto L16;

case "_CGI_INFO_END":

value_s = z_n.cgi_info_end_s;

goto L16;

case "_CHECK1_TYPE":

value_s = z_n.db_n.CHECK1_TYPE_S;

goto L16;

case "_CHECK2_TYPE1":

value_s = z_n.CHECK2_TYPE1_CHAR_S + "," + z_n.CHECK2_TYPE1_NCHAR_S + "," + 

z_n.CHECK2_TYPE1_DECIMAL_S + "," + z_n.CHECK2_TYPE1_DATETIME_S  + "," + z_n.CHECK2_TYPE1_FLOAT_S;

goto L16;

case "_CHECK2_TYPE1_CHAR":

value_s = z_n.CHECK2_TYPE1_CHAR_S;

goto L16;

case "_CHECK2_TYPE1_NCHAR":

value_s = z_n.CHECK2_TYPE1_NCHAR_S;

goto L16;

case "_CHECK2_TYPE1_DECIMAL":

value_s = z_n.CHECK2_TYPE1_DECIMAL_S;

goto L16;

case "_CHECK2_TYPE1_FLOAT":

value_s = z_n.CHECK2_TYPE1_FLOAT_S;

goto L16;

case "_CHECK2_TYPE1_DATETIME":

value_s = z_n.CHECK2_TYPE1_DATETIME_S;

goto L16;

case "_CHECK2_TYPE1_INT":

value_s = z_n.CHECK2_TYPE1_INT_S;

goto L16;

case "_CHECK2_TYPE2_CHAR":

value_s = z_n.CHECK2_TYPE2_CHAR_S;

goto L16;

case "_CHECK2_TYPE2_NCHAR":

value_s = z_n.CHECK2_TYPE2_NCHAR_S;

goto L16;

case "_CHECK2_TYPE2_DECIMAL":

value_s = z_n.CHECK2_TYPE2_DECIMAL_S;

goto L16;

case "_CODE":

value_s = code_s;

goto L16;

case "_CODE39":

value_s = code39_s;

goto L16;

case "_COMPUTER":

value_s = System.Environment.MachineName.ToUpper().Replace('-', '_');

goto L16;

case "_COMPUTER_NAME":

value_s = System.Environment.MachineName.ToUpper();

goto L16;

// _COUNTER reads the first entry of z_n.common_a, including its type.
case "_COUNTER":

value_s = ((data_l)z_n.common_a [ 0 ]).data_s;

type_cr = ((data_l)z_n.common_a [ 0 ]).type1_s[0];

goto L16;

case "_DATE":

value_s = date_s;

goto L16;

case "_DATE_GOOD":

value_s = date_good_s;

goto L16;

case "_DATETIME":

value_s = datetime_s;

goto L16;

case "_DATETIME_GOOD":

value_s = datetime_good_s;

goto L16;

case "_DIGIT11":

value_s = digit11_s;

goto L16;

case "_DB":

value_s = z_n.db_s;

goto L16;

case "_DB_ERROR":

value_s = z_n.db_error_s;

goto L16;

case "_DB_I_ERROR":

value_s = z_n.db_i_error_s;

goto L16;

case "_DB_SOFT":

value_s = z_n.db_soft_s;

goto L16;

// _DRIVES joins the first character of each logical drive name.
case "_DRIVES":

value_s = "";

string[] drive_sx = Environment .GetLogicalDrives();

for(int drive_no = 0; drive_no < drive_sx.Length; drive_no++) {

value_s += drive_sx[drive_no][ 0 ];

}

goto L16;

case "_E":

value_s = z_n.db_n.e_s;

goto L16;

case "_EC":

value_s = z_n.db_n.ec_s;

goto L16;

case "_EDIT":

value_s = edit_s;

goto L16;

case "_EDIT_ERROR":

value_s = edit_error_s;

goto L16;

case "_ENVIRONMENT":

value_s = environment_s;

goto L16;

case "_ERROR":

value_s = z_n.err_s;

goto L16;

case "_EXE_NAME":

value_s = z_n.exe_name_s;

goto L16;

case "_EXE_OPTION":

value_s = z_n.exe_option_s;

goto L16;

case "_EXE_PARAM":

value_s = z_n.exe_param_s;

goto L16;

case "_EXE_PATH":

value_s = z_n.exe_path_s;

goto L16;

case "_FIND_CHAR":

value_s = find_char_s;

type_cr = '+';

goto L16;

case "_FIND_CHAR_NOT":

value_s = find_char_not_s;

type_cr = '+';

goto L16;

case "_FIND_CHAR_LAST":

value_s = find_char_last_s;

type_cr = '+';

goto L16;

case "_FIND_CHAR_LAST_NOT":

value_s = find_char_last_not_s;

type_cr = '+';

goto L16;

case "_FIND_STRING":

value_s = find_string_s;

type_cr = '+';

goto L16;

case "_FIND_STRING_NOT":

value_s = find_string_not_s;

type_cr = '+';

goto L16;

case "_FIND_STRING_LAST":

value_s = find_string_last_s;

type_cr = '+';

goto L16;

case "_FIND_STRING_LAST_NOT":

value_s = find_string_last_not_s;

type_cr = '+';

goto L16;

case "_FROM":

value_s = ",";

type_cr = '+';

goto L16;

case "_FOR":

value_s = ",";

type_cr = '+';

goto L16;

case "_SETUP":

value_s= z_n.setup_s;

goto L16;

case "_SPACE":

value_s = space_s;

goto L16;

case "_SQL_FILE":

value_s = z_n.job_s + z_n.hh_s + z_n.mm_s;

goto L16;

case "_SQL_FILE_COUNT":

value_s = "" + file_record_cnt;

type_cr = '+';

goto L16;

case "_SQL_FILE_COLUMN":

value_s = "" + file_column_cnt;

type_cr = '+';

goto L16;

case "_FRAMEWORK":

value_s = z_n.FRAMEWORK_S;

goto L16;

case "_FROM_WORK":

value_s = "";

type_cr = '+';

goto L16;

case "_FROM_COUNT":

value_s = "" + join_a.Count;

type_cr = '+';

goto L16;

case "_FROM_DUAL":

value_s = z_n.db_n.from_dual_s;

goto L16;

case "_FULL_SIZE":

value_s = full_size_s;

goto L16;

case "_HAVING":

value_s = having_s;

goto L16;

case "_HHMM":

value_s = z_n.hh_s + z_n.mm_s;

goto L16;

case "_INP_OUT":

value_s = z_n.inp_out_s;

goto L16;

case "_INPUT":

value_s = z_n.input_c.ToString();

goto L16;

case "_INSTANCE":

value_s = z_n.instance_s;

goto L16;

case "_I":

value_s = z_n.os_drive_s +z_n.DIR_S + "I" + z_n.DIR_S + "BIN" + z_n.DIR_S;

goto L16;

case "_IV":

value_s = z_n.iv_s;

goto L16;

case "_JAN":

value_s = jan_s;

goto L16;

case "_JOB":

value_s = z_n.job_s;

goto L16;

case "_JOB_NAME":

value_s = z_n.job_name_s;

goto L16;

case "_JOB_PERMISSION":

value_s = job_permission_s;

goto L16;

case "_SQL_PERMISSION":

value_s = sql_permission_s;

goto L16;

case "_L":

value_s = "{";

goto L16;

case "_LANG_SYSTEM":

value_s = z_n.lang_system_s;

goto L16;

case "_LOCK1":

value_s = z_n.db_n.lock1_s;

goto L16;

case "_LOCK2":

value_s = z_n.db_n.lock2_s;

goto L16;

case "_LOGIN_ID":

value_s = login_id_s;

goto L16;

case "_LOGIN_ID_ADMIN":

value_s = z_n.db_n.admin_s;

goto L16;

case "_LOWER":

value_s = lower_s;

goto L16;

case "_M":

value_s = mwpx_s( "_M_" ,  z_n.real_test_s , "" , job_permission_s  );

goto L16;

case "_MX":

value_s = mwpx_s( "_MX" ,  z_n.real_test_s , "" , job_permission_s  );

goto L16;

case "_MENU_KIND":

value_s = z_n.menu_kind_s;

goto L16;

case "_MENU_PERMISSION":

value_s = z_n.menu_permission_s;

goto L16;

case "_MENU_SECURITY":

value_s = z_n.menu_security_s;

goto L16;

case "_N":

value_s = z_n.db_n.n_s;

goto L16;

case "_NEXT":

value_s = next_s;

goto L16;

case "_NEW_LINE":

value_s = System.Environment.NewLine;

goto L16;

case "_NOW_DATE":

value_s = z_n.db_n.now_date_s;

goto L16;

case "_NOW0":

value_s = z_n.db_n.now0_s;

goto L16;

case "_NOW8":

value_s = z_n.db_n.now8_s;

goto L16;

case "_NOW17":

value_s = z_n.db_n.now17_s;

goto L16;

case "_O":

value_s = o_o_s;

goto L16;



// _ORDER_COUNT falls back to the number of DATA entries after entry 0 when order_count is 0.
case "_ORDER_COUNT":

value_s = "" + ( 0 == order_count ? data_a.Count - 1 : order_count );

type_cr = '+';

goto L16;



case "_OS":

value_s = z_n.OS_S;

goto L16;

case "_OS_DRIVE":

value_s = z_n.os_drive_s;

goto L16;

case "_OS_VERSION":

value_s = z_n.os_ver_s;

goto L16;

case "_P":

value_s = z_n.DIR_S;

goto L16;

// _PASS_DAY takes characters 7 and 8 of z_n.pass_date_s, and is empty when that string is empty.
case "_PASS_DAY":

value_s = "" == z_n.pass_date_s ? "" : z_n.pass_date_s.Substring(6, 2);

goto L16;

case "_PASSWORD":

value_s = z_n.password_s;

goto L16;

case "_PASSWORD64_CHECK":

value_s = z_n.password64_check_s;

goto L16;

case "_PASSWORD_LINK":

value_s = z_n.password_s;

goto L16;

    case "_PAGE_SW":

        value_s = z_n.page_sw_s;

        goto L16;

    case "_PATH":

        value_s = z_n.path_s;

        goto L16;

// Person-related names fail with NOT READY until sw_security_b is set.
case "_PERMISSION":

if( ! sw_security_b ) {

z_n.err_s = "NOT READY(" + name_s + ")";

return    false;

}

value_s = z_n.person_permission_s;

goto L16;

case "_PERSON":

if( ! sw_security_b ) {

z_n.err_s = "NOT READY(" + name_s + ")";

return    false;

}

value_s = z_n.person_s;

goto L16;

case "_SECURITY":

if( ! sw_security_b ) {

z_n.err_s = "NOT READY(" + name_s + ")";

return    false;

}

value_s = z_n.person_security_s;

goto L16;

case "_PERSON_NAME":

if( ! sw_security_b ) {

z_n.err_s = "NOT READY(" + name_s + ")";

return    false;

}

value_s = z_n.person_name_s;

goto L16;

case "_PROGRAM_COUNT":

value_s = "" + sql_record_cnt_ix[3];

type_cr = '+';

goto L16;

case "_PROGRAM_NO":

value_s = "" + z_n.program_list_n.a.Count;

type_cr = '+';

goto L16;

case "_Q":

value_s = "?";

goto L16;

case "_R":

value_s = "}";

goto L16;

case "_READ1_DATA":

value_s = read1_n.data_s;

goto L16;

case "_READ2_DATA":

value_s = read2_n.data_s;

goto L16;

case "_REAL_TEST":

value_s = z_n.real_test_s;

    goto L16;

    case "_RECEIVE_LANG":

        value_s = z_n.receive_lang_s;

        goto L16;

    case "_RECEIVE_SYSTEM":

        value_s = z_n.receive_system_s;

        goto L16;

    case "_RECEIVE_JOB":

        value_s = z_n.receive_job_s;

        goto L16;

    case "_RECEIVE_PERSON":

        value_s = z_n.receive_person_s;

        goto L16;

    case "_RECEIVE_COMPUTER_NAME":

        value_s = z_n.receive_computer_name_s;

        goto L16;

    case "_RECEIVE":

        value_s = z_n.receive_s;

        goto L16;

    case "_RECEIVE_SW":

        value_s = z_n.receive_sw_s;

        goto L16;

    case "_REGISTRY":

        value_s = z_n.registry_s;

        goto L16;

    case "_REPEAT":

        value_s = z_n.db_n.repeat_s;

        goto L16;

    case "_S":

        value_s = "#";

        goto L16;

    case "_PERSON_ADMIN":

        if( ! sw_security_b ) {

            z_n.err_s = "NOT READY(" + name_s + ")";

            return false;

        }

        // Gives the security level for PERSON or ADMIN when the menu permission is ZZZZ or the
        // person's own, and for GUEST; otherwise empty.
        if ( z_n.equal_b(z_n.person_security_s,"PERSON","ADMIN") && z_n.equal_b(z_n.menu_permission_s,"ZZZZ",z_n.person_permission_s) || "GUEST" == z_n.person_security_s ) value_s = z_n.person_security_s; else value_s = "";

        type_cr = '+';

        goto L16;

    case "_SERVER":

        value_s = z_n.server_name_s.Replace('-', '_');

        goto L16;

    case "_SERVER_NAME":

        value_s = z_n.server_name_s;

        goto L16;

    case "_SET":

        value_s = z_n.set_s;

        goto L16;

    case "_SET1":

        value_s = z_n.db_n.set1_s ?? "";

        goto L16;

    case "_SET2":

        value_s = z_n.db_n.set2_s ?? "";

        goto L16;

    case "_SPLIT_COUNT":

        value_s = "" + z_n.split_count;

        type_cr = '+';

        goto L16;

    case "_SQL_1_UPDATE":

        value_s = "" + z_n.db_record_cnt;

        type_cr = '+';

        goto L16;

case "_SQL_COUNT":

value_s = "" + sql_record_cnt_ix[0];

type_cr = '+';

goto L16;

case "_SQL_COUNT_123":

value_s = "" + z_n.sql_count_123;

type_cr = '+';

goto L16;

case "_SQL_COLUMN":

value_s = "" + sql_column_cnt_ix[0];

type_cr = '+';

goto L16;

case "_SQL_DATETIME":

value_s = z_n.db_n.sql_datetime_s;

goto L16;

case "_SQL_LENGTH":

value_s = z_n.db_n.sql_length_s;

type_cr = '+';

goto L16;

case "_SQL_NCHAR":

value_s = z_n.db_n.sql_nchar_s;

goto L16;

case "_SQL_NULL":

value_s = z_n.db_n.sql_null_s;

goto L16;

case "_SQL_NVARCHAR":

value_s = z_n.db_n.sql_nvarchar_s;

goto L16;

case "_SQL_REPEAT_COUNT":

value_s = "" + sql_record_cnt_ix[5];

type_cr = '+';

goto L16;

case "_SQL_REPEAT_COLUMN":

value_s = "" + sql_column_cnt_ix[5];

type_cr = '+';

goto L16;

case "_SQL_SET_COUNT":

value_s = "" + sql_record_cnt_ix[4];

type_cr = '+';

goto L16;

case "_SQL_SET_COLUMN":

value_s = "" + sql_column_cnt_ix[4];

type_cr = '+';

goto L16;

case "_SQL_VARCHAR":

value_s = z_n.db_n.sql_varchar_s;

goto L16;

case "_SQL1_COUNT":

value_s = "" + sql_record_cnt_ix[1];

type_cr = '+';

goto L16;

case "_SQL1_COLUMN":

value_s = "" + sql_column_cnt_ix[1];

type_cr = '+';

goto L16;

case "_SQL2_COUNT":

value_s = "" + sql_record_cnt_ix[2];

type_cr = '+';

goto L16;

case "_SQL2_COLUMN":

value_s = "" + sql_column_cnt_ix[2];

type_cr = '+';

goto L16;

case "_START" :

value_s = ((data_l)data_a[0]).data_s;

goto L16;

case "_STRING_0_9" :

value_s = "0123456789";

goto L16;

case "_STRING_A_Z" :

value_s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

goto L16;

        case "_SUBSTR":

        value_s = z_n.db_n.substr_s;

        goto L16;

case "_SYSTEM":

value_s = z_n.system_s;

goto L16;

case "_TT":

value_s = "~~";

goto L16;

// _T and _TABLE fail as unknown names while table_alias_s or table_s is empty.
case "_T":

if ( "" == table_alias_s ) goto L12;



z_n.edit_b( ref  value_s, table_alias_s );

goto L16;

case "_TABLE":

if ( "" == table_s ) goto L12;



z_n.edit_b( ref  value_s, table_s );

goto L16;

    case "_TIMEOUT_CONNECT":

        value_s = z_n.timeout_connect + "";

        type_cr = '+';

        goto L16;

    case "_TIMEOUT_SQL":

        value_s = z_n.timeout_sql + "";

        type_cr = '+';

        goto L16;

case "_TODAY":

value_s = z_n.sql_n.sql_date_s() ;

goto L16;

case "_TODAY_CLIENT":

// Client-side date and time take the first 8 and 17 characters of z_n.datetime_s for the current
// time.
value_s = z_n.datetime_s( System.DateTime.Now,0).Substring(0,8) ;

goto L16;

case "_TODAY_TIME":

value_s = z_n.sql_n.sql_time_s() ;

goto L16;

case "_TODAY_TIME_CLIENT":

value_s = z_n.datetime_s( System.DateTime.Now,0).Substring(0,17) ;

goto L16;

case "_TRIM":

value_s = z_n.trim_s;

goto L16;

case "_UPPER":

value_s = upper_s;

goto L16;

case "_USER":

value_s =  Environment.UserName;

goto L16;

case "_USER_DOMAIN":

value_s =  Environment.UserDomainName;

goto L16;

case "_VERSION1":

value_s = "" + version_l.VERSION1;

type_cr = '+';

goto L16;

case "_VERSION2":

value_s = "" + version_l.VERSION2;

type_cr = '+';

goto L16;

case "_W":

value_s = mwpx_s( "_W_" ,  z_n.real_test_s , z_n.inp_out_s , job_permission_s  );

goto L16;

case "_WX":

value_s = mwpx_s( "_WX" ,  z_n.real_test_s , z_n.inp_out_s , job_permission_s  );

goto L16;

// _WHERE_AND returns the current keyword and then switches it to AND, so the first use gives WHERE
// and later ones AND.
case "_WHERE_AND":

value_s = where_and_s;

where_and_s = "AND";

goto L16;

case "_WINDOW":

value_s = z_n.window_s;

goto L16;

    case "_WMI":

value_s = wmi_s;

goto L16;

case "_WORK":

value_s = job_permission_s + z_n.inp_out_s.Substring(0, 1) + "T" + z_n.job_s + z_n.hh_s + z_n.mm_s;

goto L16;

case "_WORK_TABLE":

value_s = mwpx_s( "_WP" , z_n.real_test_s , z_n.inp_out_s , job_permission_s ) + "T" + z_n.job_s + z_n.hh_s + z_n.mm_s;

goto L16;

case "_X":

value_s = z_n.x_s;

goto L16;

case "_YEN":

value_s = "\\";

goto L16;

case "_Z_ALL_NAME":

value_s = z_n.z_all_name_s("");

goto L16;

case "_Z_ALL_NAME_VALUE":

value_s = z_n.z_all_name_s("'");

goto L16;

case "_Z_CREATE":

value_s = z_n.z_create_s();

goto L16;

case "_Z_INSERT_NAME":

value_s = z_n.z_insert_name_s();

goto L16;

case "_Z_INSERT_VALUE":

value_s = z_n.z_insert_value_s();

goto L16;

    case "_Z_UPDATE_ADD":

value_s = z_n.z_update_s("ADD", "");

goto L16;

case "_Z_UPDATE_CANCEL":

value_s = z_n.z_update_s("CANCEL", "");

goto L16;

    case "_Z_UPDATE_CHANGE":

value_s = z_n.z_update_s("CHANGE", "");

goto L16;

default:

pos = 1;

if( 0 < name_s.IndexOf('&') ) {

if( ! ( pos < name_s.Length ) ) goto L12;

if( z_n.equal_b(name_s[pos],'L','I','E') ) {

sw_value_s = "?";

operator_s = " LIKE ";

like_kind_s = name_s[pos]+"";

} else if( 'N' == name_s[pos] ) column_pos = 1;

else if( 'V' == name_s[pos] ) sw_value_s = "?";

else goto L12;

if( ! ( ( pos = pos + 1 ) < name_s.Length ) ) goto L12;

if( 'R' == name_s[pos] )

if( 0 == column_pos ) {

column_pos = 1  ;

pos ++;

} else goto L12;

if( 'C' == name_s[pos] ) {

column_pos = -9  ;

pos ++;

}

if( pos > name_s.Length ) goto L12;

if( "" == operator_s ) 

if( 'E' == name_s[pos] ) {

operator_s = "=" ;

pos ++;

} else if( 'G' == name_s[pos] ) {

operator_s = ">" ;

if( ( pos = pos + 1 ) < name_s.Length ) if( 'E' == name_s[pos] ) {

operator2_s = "=" ;

pos ++;

}

} else if( 'L' == name_s[pos] ) {

operator_s = "<" ;

if( ( pos = pos + 1 ) < name_s.Length ) if( 'E' == name_s[pos] ) {

operator2_s = "=" ;

pos ++;

} else if( 'G' == name_s[pos] ) {

operator2_s = ">" ;

pos ++;

}

}



if( ! ( pos < name_s.Length ) ) goto L12;

if( ! ( '&' == name_s[pos] ) ) goto L12;

pos ++;



left_s = name_s.Substring(pos);

right_s = name_s.Substring(pos);



if( 1 == column_pos ) column_pos = left_s.LastIndexOf('.');



// In value mode the target is looked up as $name in earlier programs, then in data_a, set_a and
// work_a, and z_n.sql_data_s formats it with the LIKE kind. found_n stays set, so field properties
// still apply. _VE&QTY gives QTY's aliased column, '=' and QTY's formatted value.
if( "?" == sw_value_s ) {

if( left_s.StartsWith("$") && old_data_b ( ref  found_n, ref  right_s, ref  type_cr, left_s.Substring(1) ) ) {

} else if ( set_data_b ( ref  found_n, ref  right_s, ref  type_cr, left_s, data_a ) ) {

} else if ( set_data_b ( ref  found_n, ref  right_s, ref  type_cr, left_s, set_a ) ) {

} else if ( set_data_b ( ref  found_n, ref  right_s, ref  type_cr, left_s, work_a ) ) {

} else goto L12;



right_s = z_n.sql_data_s ( found_n, like_kind_s  );

} else {

right_s = z_n.set_alias_column_name_s ( right_s );

}



if( 0 == column_pos ) left_s = z_n.set_alias_column_name_s ( left_s );



// The left side is the aliased target, the text after the target's last '.', or nothing for C.
value_s = ( -9 != column_pos ? left_s.Substring( 1 <= column_pos ? ++column_pos : 0  ) : "" ) + operator_s +operator2_s+ right_s;

goto L17;

} else if( name_s.StartsWith("_A_") ) {

// _A_X gives the letter's position in the alphabet, so _A_C gives 3.
value_s = "";

if( 4 == name_s.Length ) if( 'A' <= name_s[3] && 'Z' >= name_s[3] ) {

pos = name_s[3] - 'A' + 1;

value_s = "" + pos;

type_cr = '+';

goto L16;

}

goto       L12;

} else if( name_s.StartsWith("_A") && 2 < name_s.Length ) {

// _An gives the n-th letter for n from 1 to 26, so _A3 gives C.
value_s = "";

if( z_n.to_int_b ( ref  pos,name_s.Substring(2),'-') ) if( 0 < pos && 27 > pos ) {

value_s = ( (char) ( 'A' + pos - 1 ) ) + "";

goto L16;

}



goto       L12;

} else if( name_s.StartsWith("_SELECT") ) {



// _SELECTn gives column n as its edited select_s or its aliased name, prefixed by SELECT for n=1
// and by a comma otherwise; _SELECT## and _SELECT$$ give SELECT ' '.
if( z_n.equal_b( name_s, "_SELECT##", "_SELECT$$" ) ) {

value_s = "SELECT ' '";

goto L16;

} else if( name_s.Length > 7 && z_n.to_int_b ( ref  pos, name_s.Substring(7), '-' ) ) {

if( 1 > pos || data_a.Count <= pos ) {

z_n.err_s = "data count[" + pos + "]";

return    false;

}

} else {

goto       L12;

}

if( "" == ((data_l)data_a[pos]).select_s.Trim() ) value_s = z_n.set_alias_column_name_s( ((data_l)data_a[pos]).name_s ); else value_s = z_n.edit_s ( ((data_l)data_a[pos]).select_s.Trim() );



value_s = ( "_SELECT1" == name_s ? "SELECT " + ( "" == sql_select_s ? "" : z_n.edit_s(sql_select_s) + " " ) : "," ) +  value_s;

goto L16;

} else if( name_s.StartsWith("_TEXT") ) {

// _TEXT1 to _TEXT6 read text_sx through edit_b.
value_s = "";

if( name_s.Length > 5 && z_n.to_int_b ( ref  pos, name_s.Substring(5), '-' ) ) {

if( 0 < pos && 7 > pos) {

z_n.edit_b( ref  value_s, text_sx[pos] );

goto L16;

}

}

goto       L12;

} else if( name_s.StartsWith("_EXE_PARAMETER") ) {

// _EXE_PARAMETERn is 1-based into z_n.parameter_sx; out of range gives empty.
value_s = "";

if( z_n.to_int_b ( ref  pos, name_s.Substring(14), '-' ) ) {

if( 0 < pos && null != z_n.parameter_sx && pos - 1 < z_n.parameter_sx.Length  ) value_s = z_n.parameter_sx[pos-1];

}

goto L16;

} else if( name_s.StartsWith("_ORDER_BY") ) {

// _ORDER_BY1 gives ORDER BY 1, and _ORDER_BYn for other n gives ",n".
value_s = ( "_ORDER_BY1" == name_s ? "ORDER BY 1" : ( z_n.equal_b(name_s,"_ORDER_BY##","_ORDER_BY$$") ? " " : "," + name_s.Substring(9) ) );

goto L16;

} else if( name_s.StartsWith("_ORDER") ) {

// _ORDERn adds DESC when data_a[n].mark3_s is D and gives nothing when it is C; the first emitted
// item carries ORDER BY. _ORDER1, then _ORDER2 with mark3 D, give "ORDER BY 1" and ",2 DESC".
if( z_n.equal_b( name_s,"_ORDER##","_ORDER$$") ) {

value_s = " ";

order_by_s = "ORDER BY ";

goto L16;

} else if( name_s.Length > 6 && z_n.to_int_b ( ref  pos, name_s.Substring(6), '-' ) ) {

if( 1 == pos ) order_by_s = "ORDER BY "; 

expr_s = "";

if( data_a.Count > pos ) {

if( "C" == ((data_l)data_a[pos]).mark3_s ) {

value_s = "";

goto L16;

} else if( "D" == ((data_l)data_a[pos]).mark3_s ) {

expr_s = " DESC";

}

}

value_s = order_by_s + name_s.Substring(6) + expr_s;

order_by_s = ",";

goto L16;

}

} else if( name_s.StartsWith("_GROUP") ) {

// _GROUPn emits only fields with mark4 G, using the name or the edited select_s in parentheses;
// the first emitted item carries GROUP BY. An n past data_a aborts.
if( z_n.equal_b( name_s,"_GROUP##","_GROUP$$") ) {

value_s = " ";

group_by_s = "GROUP BY ";

goto L16;

} else if( name_s.Length > 6 && z_n.to_int_b ( ref  pos, name_s.Substring(6), '-' ) ) {

if( 1 == pos ) group_by_s = "GROUP BY ";

if( data_a.Count <= pos ) {

z_n.err_s = "data count[" + pos + "]";

return    false;

}

if( "G" != ((data_l)data_a[pos]).mark4_s ) {

value_s = "";

goto L16;

}

if( "" == ((data_l)data_a[pos]).select_s.Trim() ) value_s = ((data_l)data_a[pos]).name_s; else value_s = "(" + z_n.edit_s ( ((data_l)data_a[pos]).select_s.Trim() ) + ")";

value_s = group_by_s +  value_s;

group_by_s = ",";

goto L16;

}

} else if( name_s.StartsWith("_SQL_VALUE_") ) {

// _SQL_VALUE_n returns the n-th value of sql0_a, empty past the end. Its type comes from the data
// field of its column, 1 + (n-1) mod the column count, so 3 columns and n=5 use data_a[2].
if ( name_s.Length > 11 && z_n.to_int_b ( ref  pos, name_s.Substring(11), '-' ) ) {

if( 1 > pos ) {

z_n.err_s = "_SQL_VALUE_[" + pos + "]";

return    false;

}

} else {

goto       L12;

}



if( sql0_a.Count < pos ) value_s = ""; else value_s = (string)sql0_a[ pos = pos - 1 ];

pos = 1 + pos % sql_column_cnt_ix[0];

if( data_a.Count > pos ) type_cr = ((data_l)data_a[pos]).type1_s[0];

goto L16;

} else if( name_s.StartsWith("_M_") || name_s.StartsWith("_W_")) {

// Parts of _M_ and _W_ names become mwpx_s arguments by position: length 7 gives real/test, _W_
// with length 6 gives inp/out, and _W_ with length 11 gives both.
if( 7 == name_s.Length ) {

value_s = mwpx_s( name_s, name_s.Substring(3, 4), z_n.inp_out_s, job_permission_s );

goto L16;

} else if( name_s.StartsWith("_M_") ) {

goto L12;

} else if( 6 == name_s.Length ) {

value_s = mwpx_s( name_s, z_n.real_test_s, name_s.Substring(3, 3), job_permission_s );

goto L16;

} else if( 11 == name_s.Length && '_' == name_s[7] ) {

value_s = mwpx_s( name_s, name_s.Substring(3, 4), name_s.Substring(8, 3), job_permission_s );

goto L16;

} else {

goto L12;

}

} else if( name_s.StartsWith("_MP_") || name_s.StartsWith("_MX_") || name_s.StartsWith("_WP_") || name_s.StartsWith("_WX_")) {

// _MP_, _MX_, _WP_ and _WX_ names add a four-character permission. Length 8 gives the permission
// alone and 13 real/test plus permission; _WP_ and _WX_ also accept 12 (inp/out plus permission)
// and 17 (all three).
if( 8 == name_s.Length ) {

value_s = mwpx_s( name_s, z_n.real_test_s, z_n.inp_out_s, name_s.Substring(4, 4) );

goto L16;

} else if( 13 == name_s.Length && '_' == name_s[8] ) {

value_s = mwpx_s( name_s, name_s.Substring(4, 4), z_n.inp_out_s, name_s.Substring(9, 4) );

goto L16;

} else if( name_s.StartsWith("_MP_") || name_s.StartsWith("_MX_") ) {

goto L12;

} else if( 12 == name_s.Length && '_' == name_s[7] ) {

value_s = mwpx_s( name_s, z_n.real_test_s, name_s.Substring(4, 3), name_s.Substring(8, 4) );

goto L16;

} else if( 17 == name_s.Length && '_' == name_s[8] && '_' == name_s[12] ) {

value_s = mwpx_s( name_s, name_s.Substring(4, 4), name_s.Substring(9, 3), name_s.Substring(13, 4) );

goto L16;

} else {

goto L12;

}

}else if( name_s.StartsWith("_UNION_ALL") ) {

// _UNION_ALL1, _UNION_ALL## and _UNION_ALL$$ give nothing, and other numbers give UNION ALL.
if( z_n.equal_b( name_s, "_UNION_ALL1", "_UNION_ALL##", "_UNION_ALL$$" ) ) value_s = ""; else value_s = "UNION ALL";

goto L16;

} else if( name_s.StartsWith("_UNION") ) {

if( z_n.equal_b( name_s, "_UNION1", "_UNION##", "_UNION$$" ) ) value_s = ""; else value_s = "UNION";

goto L16;

} else if( name_s.StartsWith("_FROM") ) {

// _FROMn returns join_a[n-1] through edit_b, after z_n.x_s is set from that clause's alias.
if( z_n.equal_b( name_s, "_FROM##", "_FROM$$" ) ) {

value_s = " ";

goto L16;

} else if( name_s.Length > 5 && z_n.to_int_b ( ref  pos, name_s.Substring(5), '-' ) ) {

if( 1 > pos || join_a.Count < pos ) {

z_n.err_s = "_FROM" + pos + " _FROM_COUNT(" + join_a.Count + ") OVER";

return    false;

}

z_n.x_s = z_n.alias_s( (string) join_alias_my_a[pos-1] );

value_s = (string) join_a[pos-1];

z_n.edit_b( ref  value_s, value_s );

goto L16;

}

} else if( name_s.StartsWith("_WHERE") ) {

// _WHEREn wraps set_a[n].where_s in parentheses, with WHERE for the first non-empty condition and
// AND after it; _WHERE1 restarts the series. Where texts A=1 and B=2 give " WHERE(A=1)" and " AND
// (B=2)".
if( z_n.equal_b( name_s, "_WHERE##", "_WHERE$$" ) ) {

value_s = " ";

where_and_s = "WHERE";

goto L16;

} else if( name_s.Length > 6 && z_n.to_int_b ( ref  pos, name_s.Substring(6), '-' ) ) {

if( 1 > pos || set_a.Count <= pos ) {

z_n.err_s = "_WHERE" + pos + " _SET_COUNT(" + ( set_a.Count - 1 ) + ") OVER";

return    false;

}

if( 1 == pos ) where_and_s = "WHERE";

if( "" == ((data_l)set_a[pos]).where_s.Trim() ) value_s = ""; else {

value_s = " " + where_and_s + ( "AND" == where_and_s ? "  " : "" ) + "(" + ((data_l)set_a[pos]).where_s.Trim() + ")";

where_and_s = "AND";

}

goto L16;

}

} else if( name_s.StartsWith("_LEFT") ) {

// _LEFTn builds a LEFT OUTER JOIN to data_a[n]'s dictionary table only when alias4 is set, the
// other three flags are 0 and the check is SECTION2 or LISTBOX2; the ?_X? markers go through
// edit_b with the rest.
if( z_n.equal_b( name_s, "_LEFT##", "_LEFT$$" ) ) {

value_s = " ";

goto L16;

} else if( name_s.Length > 5 && z_n.to_int_b ( ref  pos, name_s.Substring(5), '-' ) ) {

if( 1 > pos || data_a.Count <= pos ) {

z_n.err_s = "_LEFT" + pos + " _DATA_COUNT(" + ( data_a.Count - 1 ) + ") OVER";

return    false;

}

alias1 = alias2 = alias3 = alias4 = 0;

z_n.x_s = z_n.alias_s ( ref  alias1, ref  alias2, ref  alias3, ref  alias4, (data_l)data_a[pos] );



if( alias3 != 0 || alias4 == 0 || alias2  != 0 || 0 != alias1 ) {

value_s = "";

goto L16;

}



if( ! ((data_l)data_a[pos]).dictionary_check_s.StartsWith("SECTION2") && ! ((data_l)data_a[pos]).dictionary_check_s.StartsWith("LISTBOX2") ) {

value_s = "";

goto L16;

}



value_s = "LEFT OUTER JOIN " + ((data_l)data_a[pos]).dictionary_table_s + " ?_X?" + System.Environment.NewLine + " ON  " + z_n.set_alias_s( ((data_l)data_a[pos]).name_s.Trim() ) + "." + z_n.dot_string_s( ((data_l)data_a[pos]).name_s ) + "=?_X?." + ((data_l)data_a[pos]).dictionary_left_s;

z_n.edit_b( ref  value_s, value_s );

goto L16;

}

}



// _n gives the aliased column name of data_a[n]; other unmatched underscore names leave the switch
// and reach the field lists.
if( name_s.Length > 1 && z_n.to_int_b ( ref  pos, name_s.Substring(1), '-' ) ) {

if( 1 > pos || data_a.Count <= pos ) {

z_n.err_s = "data count[" + pos + "]";

return    false;

}



value_s = z_n.set_alias_column_name_s ( ((data_l)data_a[pos]).name_s );



goto L16;

}

break;

}

} else {

// Prefixed names of two or more characters: ^ links, @ fixed values, & table entries, $ earlier
// programs, # common values and ! names.
pos = 0;

if ( name_s.Length > 1 ) {



sw_link = 0;



// ^NAME becomes @ZZZZ_LINK_NAME_<real/test>_<job permission>, and ^NAME_PERM uses PERM instead, so
// ^ABC_ZZZY looks up @ZZZZ_LINK_ABC_<real/test>_ZZZY. The found value is returned as I_ +
// z_n.system_s + _ + value.
if( name_s.StartsWith("^") ) {

sw_link = 1;



    underscore_pos = name_s.IndexOf('_');

    if ( 2 > underscore_pos || underscore_pos + 1 == name_s.Length ) {

        name_s = "@ZZZZ_LINK_" + name_s.Substring(1) + "_" + z_n.real_test_s + '_' +  job_permission_s ;

} else {

        name_s = "@ZZZZ_LINK_" + name_s.Substring(1,underscore_pos-1) + "_" + z_n.real_test_s + '_' +  name_s.Substring(underscore_pos+1) ;

}

}



// @ names read z_n.fix_a and are refused for 'F' programs; a missing one resolves to empty when
// CONTROL=ERROR was given.
if( name_s.StartsWith("@") ) {

if( 'F' == z_n.program_c ) {

z_n.err_s = "FILE JOB Data name \"" + s_si + "\" is not right(@...)";

return    false;

}



if( find_name_b ( ref  pos, ref  found_n, name_s.Substring(1), z_n.fix_a ) ) {

if ( 1 == sw_link ) {

value_s = "I_" + z_n.system_s + "_" + found_n.data_s;

goto L16;

} else goto       L14;

} else {

if( 0 != CONTROL_IX[C_ERROR] ) {

value_s = "";

goto L16;

}

goto L12;

}

} else if( name_s.StartsWith("&") ) {

if( find_name_b ( ref pos, ref found_n, name_s.StartsWith("&.") ? "&" + table_alias_s + name_s.Substring(1) : name_s, table_a ) ) {

goto L14;

}

goto L12;

} else if( name_s.StartsWith("$") ) {



// $NAME looks in earlier programs via old_data_b and is refused for 'T' programs. $_SQL_COUNT,
// $_SQL_COLUMN and $_SQL_VALUE_n read the nearest earlier program whose program_s is not NOT; when
// there is none, the value is empty.
if( 'T' == z_n.program_c ) {

z_n.err_s = "TIME Data name \"" + s_si + "\" is not right($...)";

return    false;

}



if( old_data_b ( ref  w_dummy_n, ref  value_s, ref  type_cr, name_s.Substring(1) ) ) {

goto L16;

} else if( z_n.equal_b( name_s, "$_SQL_COUNT", "$_SQL_COLUMN" ) || name_s.StartsWith("$_SQL_VALUE_") ) {



value_s = "";

for (program_no = z_n.program_list_n.a.Count - 2; !(0 > program_no); program_no--) {

if( "NOT" == ((program_l)z_n.program_list_n.a[program_no]).program_s ) continue;



if( name_s.StartsWith("$_SQL_VALUE_") ) {



if ( name_s.Length > 12 && z_n.to_int_b ( ref  pos, name_s.Substring(12), '-' ) ) {

if ( 1 > pos ) goto L12;

} else goto L12;



if( ((program_l)z_n.program_list_n.a[program_no]).sql0_a.Count < pos ) value_s = ""; else value_s = (string)((program_l)z_n.program_list_n.a[program_no]).sql0_a[ pos = pos - 1 ];

pos = 1 + pos % ((program_l)z_n.program_list_n.a[program_no]).sql_column_cnt_ix[0];

if( ((program_l)z_n.program_list_n.a[program_no]).data_a.Count > pos ) type_cr = ((data_l)((program_l)z_n.program_list_n.a[program_no]).data_a[pos]).type1_s[0];

goto L16;

} else if ( "$_SQL_COUNT" == name_s ) {

value_s = "" + ((program_l)z_n.program_list_n.a[program_no]).sql_record_cnt_ix[0];

type_cr = '+';

goto L16;

} else if ( "$_SQL_COLUMN" == name_s ) {

value_s = "" + ((program_l)z_n.program_list_n.a[program_no]).sql_column_cnt_ix[0];

type_cr = '+';

goto L16;

}

}

goto L16;

    } else {

goto L12;

    }



} else if( name_s.StartsWith("#") ) {



// # names read z_n.common_a and are refused for 'T' programs outside CGI mode; a missing one is an
// error only when sw_ii is 1.
if( 'T' == z_n.program_c && 0 == z_n.sw_cgi ) {

z_n.err_s = "TIME Data name \"" + s_si + "\" is not right(#...)";

return    false;

}



if( find_name_b ( ref  pos, ref  found_n, name_s.Substring(1), z_n.common_a ) ) {

goto L14;

} else if( 1 == sw_ii ) {

z_n.err_s = "\"#" + s_si + "\" is not found";

return    false;

} else {

value_s = "";

goto L16;

}

} else if( name_s.StartsWith("!") ) {



// ! names resolve to an empty value, and are refused for 'T' programs and inside STOP sections.
if( 'T' == z_n.program_c ) {

z_n.err_s = "TIME Data name \"" + s_si + "\" is not right(!...)";

return    false;

}



if( now_kind_s.StartsWith("STOP") ) {

z_n.err_s = "STOP Data name \"" + s_si + "\" is not right(!...)";

return    false;

}

goto L16;



}

}

}



// Plain names are looked up in data_a, set_a and work_a of this program, in that order.
if( set_data_b ( ref  found_n, ref  value_s, ref  type_cr, name_s, data_a ) ) {

goto       L17;

} else if( set_data_b ( ref  found_n, ref  value_s, ref  type_cr, name_s, set_a ) ) {

goto       L17;

} else if( set_data_b ( ref  found_n, ref  value_s, ref  type_cr, name_s, work_a ) ) {

goto       L17;

}

L12:;

z_n.err_s = "Data name \"" + s_si + "\" is not found";

return    false;

L13:;

z_n.err_s = "Property name \"" + property_s + "\" is not found";

return    false;

// Entries from the fix, table or common lists supply their value and first type character and keep
// found_n, so field properties apply.
L14:;



value_s = found_n.data_s;

type_cr = ( 1 > found_n.type1_s.Length ? ' ' : found_n.type1_s[0] );

goto L17;



// Built-in values have no field, so field properties fail at L13.
L16:;

found_n = null;



L17:;



// With a [start;length] suffix the value goes through z_n.set_unicode_s; a length of -1 means none
// was given.
if ( -1 == start ) {

s_sr = value_s;

} else {

s_sr = z_n.set_unicode_s ( value_s, start, length, unicode_mode );

}



// @COUNT, @FORM_LENGTH and @LENGTH measure the result after any substring; every other property
// needs a field.
if ( "" != property_s ) {

if( "@COUNT" == property_s ) {

s_sr = "" + z_n.unicode_length(s_sr);

type_cr = '+';

} else    if( "@FORM_LENGTH" == property_s ) {

s_sr = "" + z_n.form_length(s_sr);

type_cr = '+';

} else    if( "@LENGTH" == property_s ) {

s_sr = "" + s_sr.Length;

type_cr = '+';

} else {

if( null == found_n ) goto       L13;

if( "@ARG" == property_s ) {

s_sr = z_n.arg_set_s ( found_n.data_s );

type_cr = ' ';

} else     if( "@CODE" == property_s ) {

s_sr = ( (  "" == found_n.data_s ) ? "1" : "" + z_n.kind_code( found_n.data_s[0] ) );

type_cr = '+';

} else     if( "@CODE39" == property_s ) {

s_sr = z_n.code39_s( found_n.data_s );

type_cr = ' ';

} else     if( "@DATE_GOOD" == property_s ) {

s_sr = z_n.date_good_s( found_n.data_s, 0 );

type_cr = ' ';

} else     if( "@DATETIME" == property_s ) {

s_sr = z_n.datetime_edit_s( found_n.data_s, 2 );

type_cr = ' ';

} else     if( "@DATETIME_GOOD" == property_s ) {

s_sr = z_n.datetime_good_s( found_n.data_s );

type_cr = ' ';

} else     if( "@DIGIT11" == property_s ) {

s_sr = z_n.digit11_s( found_n.data_s );

type_cr = ' ';

} else     if( "@EDIT_ERROR" == property_s ) {

z_n.edit_b( ref s_sr, found_n.data_s );

type_cr = ' ';

} else     if( "@FULL_SIZE" == property_s ) {

s_sr = z_n.full_size_s( found_n.data_s );

type_cr = ' ';

} else     if( "@JAN" == property_s ) {

s_sr = z_n.jan_s( found_n.data_s );

type_cr = ' ';

} else     if( "@LENGTH0" == property_s ) {

s_sr =  found_n.length0 + "";

type_cr = '+';

} else     if( "@LENGTH1" == property_s ) {

s_sr = found_n.length1 + "";

type_cr = '+';

} else     if( "@LENGTH2" == property_s ) {

s_sr = found_n.length2 + "";

type_cr = '+';

} else     if( "@LOWER" == property_s ) {

// @LOWER and @UPPER act on the possibly shortened value, while most other properties read found_n
// directly.
s_sr = s_sr.ToLower();

type_cr = ' ';

} else     if( "@MARK1" == property_s ) {

s_sr = "" + found_n.mark1_c;

type_cr = ' ';

} else     if( "@MARK2" == property_s ) {

s_sr = "" + found_n.mark2_c;

type_cr = ' ';

} else     if( "@MARK3" == property_s ) {

s_sr = found_n.mark3_s;

type_cr = ' ';

} else     if( "@MARK4" == property_s ) {

s_sr = found_n.mark4_s;

type_cr = ' ';

} else     if( "@NEXT" == property_s ) {

s_sr = z_n.next_s( found_n.data_s );

type_cr = ' ';

} else     if( "@OLD" == property_s ) {

// @OLD returns data_save_s together with the field's type.
s_sr = found_n.data_save_s;

type_cr = ( 1 > found_n.type1_s.Length ? ' ' : found_n.type1_s[0] );

} else     if( "@SELECT" == property_s ) {

s_sr = found_n.select_s;

type_cr = ' ';

} else     if( "@SPACE" == property_s ) {

s_sr = "";

// @SPACE turns each character below a space into a space and leaves type_cr as found.
for( pos=0; pos < found_n.data_s.Length; pos ++ ) s_sr += ( ' ' > found_n.data_s[ pos ] ? ' ' : found_n.data_s[ pos ] );

} else     if( "@TRIM" == property_s ) {

s_sr = found_n.data_s.Trim();

type_cr = ' ';

} else     if( "@TITLE" == property_s ) {

s_sr = found_n.title_s;

type_cr = ' ';

} else     if( "@TYPE1" == property_s ) {

s_sr = found_n.type1_s + "";

type_cr = ' ';

} else     if( "@TYPE2" == property_s ) {

s_sr = found_n.type2_c + "";

type_cr = ' ';

} else     if( "@UPPER" == property_s ) {

s_sr = s_sr.ToUpper();

type_cr = ' ';

} else     if( "@WHERE" == property_s ) {

s_sr = found_n.where_s;

type_cr = ' ';

} else goto       L13;



}

}

L20:;



#region ?

if ( 0 == sw_like ) {

return    true;

}



s_sr = s_si + like_s + ( "'"  ==  quote_s ? z_n.db_n.n_s : "" ) + quote_s + prefix_s + ( "" == quote_s && "" == s_sr ? "0" : "") + s_sr + suffix_s + quote_s;

return    true;

#endregion

}

/// <summary>
/// Tests a fixed-width prefix of i_ii characters followed by a sign at the cursor. It returns 0,
/// leaving the cursor, when the text ends or has '=' within the width or no sign follows. It
/// returns 2 when the prefix equals s1_si or s2_si with '+' or differs with '-', and 1 otherwise.
/// With s1_si "03", "03+" and "05-" give 2, while "03-" and "05+" give 1.
/// </summary>
int     sw_check_b ( int i_ii, string s1_si, string s2_si ) {

 int    pos;

char sign_c;

for( pos = 0; pos < i_ii; pos++ ) {

if( z_n.prog_s.Length <= z_n.prog + pos || '=' == z_n.prog_s[z_n.prog + pos] ) return 0;

}



if( ! ( z_n.prog_s.Length > z_n.prog + i_ii && z_n.equal_b( z_n.prog_s[z_n.prog + i_ii], '+', '-' ) ) ) return 0;



if( z_n.prog_left_b( s1_si + "+" ) ) return 2;

if( z_n.prog_left_b( s1_si + "-" ) ) return 1;



if( "" != s2_si ) {

if( z_n.prog_left_b( s2_si + "+" ) ) return 2;

if( z_n.prog_left_b( s2_si + "-" ) ) return 1;

}



sign_c = z_n.prog_s[z_n.prog + i_ii];

z_n.prog += i_ii + 1;

return ( '-' == sign_c ? 2 : 1 );

}

/// <summary>
/// Searches earlier instances, from the second-to-last entry of z_n.program_list_n.a back to the
/// first, in data_a, set_a, work_a and table_a; &amp;.NAME uses each instance's own alias. With one
/// entry it succeeds with an empty value and leaves data_nr as it was; an empty name fails.
/// </summary>
bool    old_data_b ( ref  data_l data_nr, ref  string s_sr, ref  char type_cr, string name_si ) {

s_sr = "";

type_cr = ' ';

if( name_si.Length > 0 ) {

if( 1 == z_n.program_list_n.a.Count ) return    true;



for( int program_no = z_n.program_list_n.a.Count - 2; 0 <= program_no; program_no-- ) {

program_l program_n = (program_l)z_n.program_list_n.a[program_no];

string name_s = name_si.StartsWith("&.") ? "&" + program_n.table_alias_s + name_si.Substring(1) : name_si;



if( set_data_b ( ref  data_nr, ref  s_sr, ref  type_cr, name_s, program_n.data_a ) ) return    true;

if( set_data_b ( ref  data_nr, ref  s_sr, ref  type_cr, name_s, program_n.set_a ) ) return    true;

if( set_data_b ( ref  data_nr, ref  s_sr, ref  type_cr, name_s, program_n.work_a ) ) return    true;

if( set_data_b ( ref  data_nr, ref  s_sr, ref  type_cr, name_s, program_n.table_a ) ) return    true;

}

}

return    false;

}

 /// <summary>
 /// Runs section_n.section() with now_kind_s set to kind_si, now_a pointed at etc_a and now_cnt at
 /// cnt_ii, then restores the previous three values and returns the result. z_n.set_s is "S" for
 /// SET sections and empty otherwise, and is not restored.
 /// </summary>
 public    int section ( string kind_si, int cnt_ii ) {

 int    result;

save_now_kind_s = now_kind_s;

save_now_a = now_a;

save_now_cnt = now_cnt;



now_kind_s = kind_si;

now_a = etc_a;

now_cnt = cnt_ii;



if( section_nld_kind_s != now_kind_s ) {

z_n.trace_v( 0, "*=*=*(" + now_kind_s + ")*=*=*" );

section_nld_kind_s = now_kind_s;

}



z_n.set_s = ( "SET" == now_kind_s ? "S" : "" );



result = section_n.section();



now_kind_s = save_now_kind_s;

now_a = save_now_a;

now_cnt = save_now_cnt;



return result;

}

/// <summary>
/// With line_start 4, line_offset 2 and line_cnt 3, line is 8; column is column_offset times
/// column_cnt-1.
/// </summary>
public  void    set_line_column_v () {

line = line_start + line_offset * ( line_cnt - 1 );

column = column_offset * ( column_cnt - 1 );

}

public  bool    read_etc_b () {

 int    pos = 0;

 int    version = 0;

data_l fix_n = new data_l();



if( ! z_n.init_sw_b() ) return    false;



if( ! z_n.init_fix_b() ) return    false;



if( ! find_name_b ( ref  pos, ref  fix_n, "ZZZZ_VERSION1", z_n.fix_a ) ) {

z_n.err_s = "\"@ZZZZ_VERSION1\" is not found";

return    false;

}



if( ! z_n.to_int_b ( ref  version, fix_n.data_s, '+' ) ) {

z_n.err_s = "@ZZZZ_VERSION1 NOT NUMERIC";

return    false;

}



if( version != version_l.VERSION1 ) {

z_n.err_s = "@ZZZZ_VERSION1(" + version + ") != " + version_l.VERSION1 + " UNMATCH";

return    false;

}



if( "ZZZZ010511" != z_n.job_s && "ZZZZ010531" != z_n.job_s && "ZZZZ010121" != z_n.job_s && "ZZZZ010137" != z_n.job_s ) {

// The search continues from pos, where ZZZZ_VERSION1 was found, so ZZZZ_VERSION2 must come after
// it in z_n.fix_a.
if( ! find_name_b ( ref  pos, ref  fix_n, "ZZZZ_VERSION2", z_n.fix_a ) ) {

z_n.err_s = "\"@ZZZZ_VERSION2\" is not found";

return    false;

}



if( ! z_n.to_int_b ( ref  version, fix_n.data_s, '+' ) ) {

z_n.err_s = "@ZZZZ_VERSION2 NOT NUMERIC";

return    false;

}



if( version > version_l.VERSION2 ) {

z_n.err_s = "@ZZZZ_VERSION2(" + version + ") > " + version_l.VERSION2 + "OLD VERSION(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 OK)";

return    false;

}

}



return    true;

}

}
