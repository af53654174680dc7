// Stand-in for Unity's PlayerPrefs: one JSON object in $SLOTS_DATA_DIR/PlayerPrefs.json, read lazily,
// written on Save (and on Application.Quit). Ints as JSON integers, floats always with a decimal point, strings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return prefs;
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						JsonElement v = p.Value;
						if (v.ValueKind == JsonValueKind.String) prefs[p.Name] = v.GetString();
						else if (v.ValueKind == JsonValueKind.Number)
						{
							string raw = v.GetRawText();
							if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && v.TryGetInt32(out int i)) prefs[p.Name] = i;
							else prefs[p.Name] = v.GetSingle();
						}
					}
				return prefs;
			}
		}

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void SetFloat(string key, float value) => Prefs[key] = value;
		public static void SetString(string key, string value) => Prefs[key] = value ?? "";

		public static void DeleteKey(string key) => Prefs.Remove(key);
		public static void DeleteAll() => Prefs.Clear();

		public static void Save()
		{
			var sb = new StringBuilder("{\n");
			int n = 0;
			foreach (var p in Prefs)
			{
				sb.Append("  ").Append(JsonSerializer.Serialize(p.Key, plain)).Append(": ");
				if (p.Value is int i) sb.Append(i.ToString(CultureInfo.InvariantCulture));
				else if (p.Value is float f) sb.Append(FloatText(f));
				else sb.Append(JsonSerializer.Serialize((string)p.Value, plain));
				sb.Append(++n < Prefs.Count ? ",\n" : "\n");
			}
			sb.Append("}\n");
			// Writes every key to PlayerPrefs.json in the data folder, unlike Unity, which keeps
			// PlayerPrefs in platform storage such as the Windows registry or a macOS plist file.
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string FloatText(float f)
		{
			if (float.IsNaN(f) || float.IsInfinity(f)) f = 0f;
			string s = f.ToString("R", CultureInfo.InvariantCulture);
			if (s.IndexOf('.') >= 0) return s;
			int e = s.IndexOf('E');
			return e < 0 ? s + ".0" : s.Substring(0, e) + ".0" + s.Substring(e);
		}
	}
}
