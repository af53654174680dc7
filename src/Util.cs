/*
 * Static helpers that find scene objects and their label or sprite components, map a 1-based mark
 * id to a name from a fixed list, wait by busy-looping, and build paths to streaming assets and
 * the cache folder.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Util {

	public static bool debug = false;
	
	public static GameObject find_object(string name, GameObject parent = null)
	{
		// The global search runs even when a parent is given. A matching child of the parent then
		// replaces it; otherwise the global result is kept.
		GameObject ret = GameObject.Find(name);
		if(parent != null) {
			if(parent.transform.FindChild(name) != null)
				ret = parent.transform.FindChild(name).gameObject;
		}
		
		if(ret == null) {
			return null;
		} else {
			return ret;
		}
	} 
	
	public static UILabel find_label(string name, GameObject parent = null) {
		GameObject go = find_object(name, parent);
		if(go == null)
			return null;
		
		return go.GetComponent<UILabel>();
	}
	
	public static UISprite find_sprite(string name, GameObject parent = null) {
		GameObject go = find_object(name, parent);
		if(go == null)
			return null;
		
		return go.GetComponent<UISprite>();
	}
	
	public static string get_mark_name_by_id(int mark_id) {
		// Ids are 1-based: 1 gives "mark_01" and 12 gives "mark_12". Any id outside 1..12 throws
		// ArgumentOutOfRangeException.
		return marks[mark_id - 1];
	}
	
	//#####################################################################
	private static List<string> marks = new List<string> {
		"mark_01",
		"mark_02",
		"mark_03",
		"mark_04",
		"mark_05",
		"mark_06",
		"mark_07",
		"mark_08",
		"mark_09",
		"mark_10",
		"mark_11",
		"mark_12"		
	};
	
	//#####################################################################
	public static void MyDelay(int seconds) {
		// Spins on the calling thread until the time passes, so on the main thread no frames run
		// meanwhile. Zero or negative seconds return at once.
		DateTime endTime = DateTime.Now + TimeSpan.FromSeconds(seconds);
		do {} while (DateTime.Now < endTime);
	}

	
	//#####################################################################
	// asset bundle
	//#####################################################################
	
	internal static string GetPath(string resource_name) {
		string url = Application.streamingAssetsPath;
		
		// For example, "foo" becomes streamingAssetsPath + "/foo.u3d".
		return url + "/" + resource_name + ".u3d";
	}
	
	internal static string GetCachePath() {
		// The trailing slash lets callers append a file name directly.
		return Application.persistentDataPath + "/";
	}
}
