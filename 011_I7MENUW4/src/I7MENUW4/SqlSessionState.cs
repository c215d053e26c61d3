using System.Collections.Generic;
class SqlSessionState
{
	internal static Dictionary<string, int> CommandCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> UserCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> PasswordCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> QueryCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> FileCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> AddCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> EncodeCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> DataCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> SessionCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> TransactionCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> CloseCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> CommitCounts = new Dictionary<string, int>();

	internal static Dictionary<string, int> ErrorCounts = new Dictionary<string, int>();
}
