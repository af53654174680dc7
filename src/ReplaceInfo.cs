/*
 * Stores, for one special mark, which strip positions on which reels it takes over. The strip's
 * original ids are saved at construction. MakeReplace writes either the replacement or the saved
 * originals into the shared BarabanInfo strips, so the change persists for every later spin.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class ReplaceInfo
{
	public int mark_id;

	public EExtraMarkType markType;

	public Dictionary<int, BarabanReplaceInfo> replaces = new Dictionary<int, BarabanReplaceInfo>();

	public class BarabanReplaceInfo
	{
		/// <summary>
		/// Both maps are keyed by strip index; original holds the id present when the config was
		/// read.
		/// </summary>
		public Dictionary<int, int> original = new Dictionary<int, int>();

		public Dictionary<int, int> replacement = new Dictionary<int, int>();

		public BarabanReplaceInfo() { }
	}

	/// <summary>
	/// barabans must already be parsed, since the original ids are read from them. A repeated reel
	/// id, or a repeated strip index on one reel, throws on Add.
	/// </summary>
	public ReplaceInfo(JSON json, Dictionary<int, BarabanInfo> barabans, Dictionary<int, MarkInfo> marks_info)
	{
		mark_id = json.ToInt("id");

		markType = marks_info[mark_id].markType;

		JSON[] ads_barabans = json.ToArray<JSON>("barabans");

		for (int i = 0; i < ads_barabans.Length; i ++)
		{
			int baraban_id = ads_barabans[i].ToInt("baraban_id");
			int[] mark_ids = ads_barabans[i].ToArray<int>("marks");

			BarabanReplaceInfo bri = new BarabanReplaceInfo();
			for (int m = 0; m < mark_ids.Length; m ++)
			{
				bri.original.Add(mark_ids[m], barabans[baraban_id].marks[mark_ids[m]]);
				bri.replacement.Add(mark_ids[m], mark_id);
			}
			replaces.Add(baraban_id, bri);
		}
	}

	public void MakeReplace(Dictionary<int, BarabanInfo> barabans, int count)
	{
		foreach(KeyValuePair<int, BarabanReplaceInfo> kvp in replaces)
		{
			// Any positive count switches positions to the special mark; zero or less restores the
			// originals.
			if (count > 0)
			{
				// replace
				foreach(KeyValuePair<int, int> replace in kvp.Value.replacement)
				{
					barabans[kvp.Key].marks[replace.Key] = replace.Value;
				}
			}
			else
			{
				foreach(KeyValuePair<int, int> replace in kvp.Value.original)
				{
					barabans[kvp.Key].marks[replace.Key] = replace.Value;
				}
			}
		}
	}
}
