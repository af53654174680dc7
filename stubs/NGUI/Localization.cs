// Stand-in for NGUI's Localization: one loaded table of "key = value" lines; Get gives the key itself when missing.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static readonly Dictionary<string, string> mTable = new Dictionary<string, string>();

	public static string language = "English";

	// One "key = value" per line; lines without '=' are skipped; "\n" written in a value is a line break.
	public static void Load(TextAsset asset)
	{
		mTable.Clear();
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			string key = line.Substring(0, eq).Trim();
			if (key.Length > 0) mTable[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	public static string Get(string key)
	{
		string value;
		return mTable.TryGetValue(key, out value) ? value : key;
	}
}
