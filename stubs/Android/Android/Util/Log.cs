// Stand-in for the Android host (Mono.Android): android.util.Log, the logcat. Entries are kept in
// memory (the last 1000, Log.Entries, "I/tag: message") and also written to standard error when the
// setting LANVITIA_LOGCAT is "1".
using System;
using System.Collections.Generic;

namespace Android.Util;

public static class Log
{
	static readonly List<string> entries = new List<string> ();
	static readonly bool echo = System.Environment.GetEnvironmentVariable ("LANVITIA_LOGCAT") == "1";

	/// <summary>Stand-in: the latest log lines, oldest first.</summary>
	public static IReadOnlyList<string> Entries {
		get {
			lock (entries)
				return entries.ToArray ();
		}
	}

	static int Write (char level, string? tag, string? msg)
	{
		var line = $"{level}/{tag}: {msg}";
		lock (entries) {
			if (entries.Count == 1000)
				entries.RemoveAt (0);
			entries.Add (line);
		}
		if (echo)
			Console.Error.WriteLine (line);
		return line.Length;
	}

	public static int Verbose (string? tag, string? msg) => Write ('V', tag, msg);
	public static int Debug (string? tag, string? msg) => Write ('D', tag, msg);
	public static int Info (string? tag, string? msg) => Write ('I', tag, msg);
	public static int Warn (string? tag, string? msg) => Write ('W', tag, msg);
	public static int Error (string? tag, string? msg) => Write ('E', tag, msg);
	public static int Error (string? tag, string? msg, Exception? tr) => Write ('E', tag, msg + Environment.NewLine + tr);
}
