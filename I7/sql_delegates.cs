/*
 * Declares twelve shared static string-to-int tables and three delegate signatures; nothing here
 * runs, so behaviour depends on whatever fills the tables and binds the delegates.
 */
using System.Collections;
using System.Collections.Generic;

internal class LookupTables {
    /// <summary>
    /// Static fields start null and nothing here assigns them, so each map must be set before any
    /// lookup.
    /// </summary>
    internal static Dictionary<string, int> Map1;
    internal static Dictionary<string, int> Map2;
    internal static Dictionary<string, int> Map3;
    internal static Dictionary<string, int> Map4;
    internal static Dictionary<string, int> Map5;
    internal static Dictionary<string, int> Map6;
    internal static Dictionary<string, int> Map7;
    internal static Dictionary<string, int> Map8;
    internal static Dictionary<string, int> Map9;
    internal static Dictionary<string, int> Map10;
    internal static Dictionary<string, int> Map11;
    internal static Dictionary<string, int> Map12;
}

internal delegate void close_v(int commit_ii);
/// <summary>
/// Its seven string parameters share one type, so a swapped argument still compiles.
/// </summary>
internal delegate int sql(ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si);
internal delegate void transaction_v(int commit_ii);
