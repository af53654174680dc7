// Stand-in for Unity's Resources: reads the folder "Resources" beside the game assembly. TextAsset from any file,
// GameObject prefab templates from the .json prefab files, blank named placeholders for every other asset type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
		static readonly HashSet<string> building = new HashSet<string>();

		public static Object Load(string path) => Load(path, null);
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		// type null: a .json under a folder named "prefabs" is a GameObject, any other file a TextAsset.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path, systemTypeInstance);
			return file == null ? null : LoadFile(file, systemTypeInstance);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var list = new List<T>();
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return list.ToArray();
			var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
			files.Sort(StringComparer.Ordinal);
			foreach (string file in files)
			{
				if (file.EndsWith(".meta") || (typeof(T) == typeof(GameObject) && !file.EndsWith(".json"))) continue;
				if (LoadFile(file, typeof(T)) is T t) list.Add(t);
			}
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

		// The file whose name without extension is the last part of the path (a .json first when a prefab is wanted).
		static string FindFile(string path, Type type)
		{
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path), found = null;
			foreach (string file in Directory.GetFiles(dir))
			{
				if (file.EndsWith(".meta") || !string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) continue;
				if (type == typeof(GameObject) && file.EndsWith(".json")) return file;
				if (found == null || string.CompareOrdinal(file, found) < 0) found = file;
			}
			return found;
		}

		static Object LoadFile(string file, Type type)
		{
			if (type == null || type == typeof(Object))
			{
				string parent = Path.GetFileName(Path.GetDirectoryName(file));
				type = file.EndsWith(".json") && string.Equals(parent, "prefabs", StringComparison.OrdinalIgnoreCase)
					? typeof(GameObject) : typeof(TextAsset);
			}
			if (loaded.TryGetValue((file, type), out Object o) && o) return o;
			string name = Path.GetFileNameWithoutExtension(file);
			if (type == typeof(GameObject) && file.EndsWith(".json"))
			{
				if (!building.Add(file)) return null; // a prefab that names itself, directly or not
				try { o = PrefabLoader.Load(file, name); }
				catch (Exception e) { Debug.LogError("prefab " + file + ": " + e.Message); }
				finally { building.Remove(file); }
			}
			else if (type == typeof(TextAsset)) o = new TextAsset(File.ReadAllBytes(file)) { name = name };
			else
			{
				o = Placeholder(type, name);
				if (o is Texture2D tex) tex.LoadImage(File.ReadAllBytes(file));
			}
			if (o != null) loaded[(file, type)] = o;
			return o;
		}

		// An asset named in a prefab: the Resources file of that name, else one shared blank placeholder per name.
		internal static Object Asset(Type type, string name)
		{
			Object o = Load(name, type);
			if (o != null) return o;
			if (!loaded.TryGetValue((name, type), out o) || !o) loaded[(name, type)] = o = Placeholder(type, name);
			return o;
		}

		// A blank asset of that type and name; a component type comes on a template GameObject of that name.
		internal static Object Placeholder(Type type, string name)
		{
			if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				bool was = GameObject.makingTemplates;
				GameObject.makingTemplates = true;
				try
				{
					var go = new GameObject(name);
					return type == typeof(GameObject) ? go : go.AddComponent(type);
				}
				finally { GameObject.makingTemplates = was; }
			}
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
			if (type == typeof(Material)) return new Material(Shader.Find("Unlit/Texture")) { name = name };
			if (type == typeof(TextAsset)) return new TextAsset(new byte[0]) { name = name };
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}
