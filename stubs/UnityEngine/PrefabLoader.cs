// Stand-in for Unity's prefab deserialisation: builds a template GameObject hierarchy from a .json prefab file
// (format in the project's contract) and sets the components' fields whatever their access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static bool gameAssemblyTried;

		internal static GameObject Load(string file, string fileName)
		{
			var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
			{
				bool was = GameObject.makingTemplates;
				GameObject.makingTemplates = true;
				try
				{
					var pending = new List<KeyValuePair<object, JsonElement>>();
					GameObject root = Build(doc.RootElement, null, fileName, pending);
					foreach (var p in pending) SetFields(p.Key, p.Value, root, fileName);
					return root;
				}
				finally { GameObject.makingTemplates = was; }
			}
		}

		static GameObject Build(JsonElement e, Transform parent, string fileName, List<KeyValuePair<object, JsonElement>> pending)
		{
			var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : fileName);
			if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
			if (e.TryGetProperty("active", out JsonElement active) && active.ValueKind == JsonValueKind.False) go.SetActive(false);
			if (e.TryGetProperty("position", out JsonElement pos)) go.transform.localPosition = (Vector3)Convert(pos, typeof(Vector3), null, fileName);
			if (e.TryGetProperty("scale", out JsonElement scale)) go.transform.localScale = (Vector3)Convert(scale, typeof(Vector3), null, fileName);
			if (parent != null) go.transform.parent = parent;
			if (e.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement c in comps.EnumerateArray())
				{
					string typeName = c.GetProperty("type").GetString();
					Type type = Resolve(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogError("prefab " + fileName + ": unknown component type " + typeName);
						continue;
					}
					Component comp = type == typeof(Transform) ? go.transform : go.AddComponent(type);
					pending.Add(new KeyValuePair<object, JsonElement>(comp, c));
				}
			if (e.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement c in children.EnumerateArray()) Build(c, go.transform, fileName, pending);
			return go;
		}

		// "type" by class name: the global namespace first, then any namespace, in every loaded assembly.
		internal static Type Resolve(string name)
		{
			if (types.TryGetValue(name, out Type found)) return found;
			if (!gameAssemblyTried)
			{
				gameAssemblyTried = true;
				try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
			}
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in assemblies)
				if ((found = a.GetType(name)) != null) break;
			if (found == null)
				foreach (Assembly a in assemblies)
				{
					Type[] all;
					try { all = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types; }
					foreach (Type t in all)
						if (t != null && t.Name == name) { found = t; break; }
					if (found != null) break;
				}
			if (found != null) types[name] = found;
			return found;
		}

		static void SetFields(object target, JsonElement e, GameObject root, string fileName)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				if (p.Name == "type") continue;
				FieldInfo field = null;
				PropertyInfo prop = null;
				// Readonly fields are written here too, which Unity's serializer never does.
				for (Type t = target.GetType(); t != null && field == null; t = t.BaseType)
					field = t.GetField(p.Name, Members);
				// When no field has the name, a writable property is set instead, while Unity's
				// serializer fills fields only and never calls property setters.
				for (Type t = target.GetType(); t != null && field == null && prop == null; t = t.BaseType)
				{
					prop = t.GetProperty(p.Name, Members);
					if (prop != null && !prop.CanWrite) prop = null;
				}
				if (field == null && prop == null)
				{
					Debug.LogWarning("prefab " + fileName + ": " + target.GetType().Name + " has no field " + p.Name);
					continue;
				}
				object value = Convert(p.Value, field != null ? field.FieldType : prop.PropertyType, root, fileName);
				if (field != null) field.SetValue(target, value);
				else prop.SetValue(target, value);
			}
		}

		static float F(JsonElement a, int i, float dflt) => i < a.GetArrayLength() ? a[i].GetSingle() : dflt;

		static object Convert(JsonElement e, Type t, GameObject root, string fileName)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool)) return e.GetBoolean();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t == typeof(Vector2)) return new Vector2(F(e, 0, 0), F(e, 1, 0));
			if (t == typeof(Vector3)) return new Vector3(F(e, 0, 0), F(e, 1, 0), F(e, 2, 0));
			if (t == typeof(Color)) return new Color(F(e, 0, 0), F(e, 1, 0), F(e, 2, 0), F(e, 3, 1));
			if (t == typeof(Color32)) return (Color32)new Color(F(e, 0, 0), F(e, 1, 0), F(e, 2, 0), F(e, 3, 1));
			if (t == typeof(Rect)) return new Rect(F(e, 0, 0), F(e, 1, 0), F(e, 2, 0), F(e, 3, 0));
			if (t.IsArray)
			{
				Array a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Convert(x, t.GetElementType(), root, fileName), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0], root, fileName));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(t)) return Reference(e.GetString(), t, root, fileName);
			if (e.ValueKind == JsonValueKind.Object)
			{
				object o = Activator.CreateInstance(t, true);
				SetFields(o, e, root, fileName);
				return o;
			}
			if (t == typeof(object))
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Number ? (object)e.GetDouble() : e.GetBoolean();
			Debug.LogWarning("prefab " + fileName + ": cannot read a " + t.Name + " from " + e.GetRawText());
			return null;
		}

		// A path inside the prefab ("" = the root) for objects and components; otherwise another prefab
		// (GameObject) or an asset by name (a blank placeholder when there is no such file).
		static object Reference(string path, Type t, GameObject root, string fileName)
		{
			GameObject inside = path == "" ? root : root.transform.Find(path)?.gameObject;
			if (t == typeof(GameObject))
			{
				if (inside != null) return inside;
				GameObject other = Resources.Load<GameObject>(path);
				if (other == null) Debug.LogWarning("prefab " + fileName + ": no object or prefab " + path);
				return other;
			}
			if (typeof(Component).IsAssignableFrom(t) && inside != null)
			{
				Component c = inside.GetComponent(t);
				if (c == null) Debug.LogWarning("prefab " + fileName + ": no " + t.Name + " on " + path);
				return c;
			}
			return Resources.Asset(t, path);
		}
	}
}
