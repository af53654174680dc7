// Stand-in for Unity's Object.Instantiate: deep-copies a GameObject hierarchy with its components' fields,
// points references inside the copied hierarchy at the copies, then runs the life cycle on the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly HashSet<Type> engineTypes = new HashSet<Type>
			{ typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };

		internal static Object Instantiate(Object original)
		{
			if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component comp)
			{
				Copy(comp.go, out var map);
				return (Object)map[comp];
			}
			if (original is GameObject go) return Copy(go, out _);
			var clone = (Object)CloneShallow(original);
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static object CloneShallow(object o) =>
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

		// Builds the copy as a template (nothing runs), fills the fields, then brings it to life
		// (unless the prefab loader is building templates).
		static GameObject Copy(GameObject original, out Dictionary<object, object> map)
		{
			map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool loading = GameObject.makingTemplates;
			GameObject.makingTemplates = true;
			GameObject root;
			try { root = CopyTree(original, null, map); }
			finally { GameObject.makingTemplates = loading; }
			root.name = original.name + "(Clone)";
			var pairs = new List<KeyValuePair<object, object>>(map);
			foreach (var p in pairs)
				if (p.Key is Component src && !(src is Transform)) CopyFields(src, p.Value, map);
			if (loading) return root;
			foreach (var p in pairs)
				if (p.Value is GameObject g) g.template = false;
			Lifecycle.Refresh(root);
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var dst = new GameObject(src.name) { tag = src.tag };
			if (!src.activeSelf) dst.SetActive(false);
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			if (parent != null) dt.parent = parent;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children) CopyTree(child.go, dt, map);
			return dst;
		}

		// Every instance field of the component's own classes (not the engine's bookkeeping), plus Behaviour.enabled.
		// A field holding runtime state Unity would not serialise (a delegate, a dictionary, a plain class) keeps
		// the copy's own value, so that copies never share it with the original.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
			for (Type t = src.GetType(); t != null && !engineTypes.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src);
					if (v == null || v.GetType().IsValueType || Serialised(v)) f.SetValue(dst, CopyValue(v, map));
				}
		}

		static bool Serialised(object v) => v is string || v is Object || v is Array || IsList(v.GetType()) || IsData(v.GetType());
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		// A [Serializable] class or struct of the game or the stand-ins (not a System collection, not a delegate).
		static bool IsData(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
			&& (t.Namespace == null || !t.Namespace.StartsWith("System"));

		// Objects of the copied hierarchy map to their copies; arrays, lists and [Serializable] data are copied deeply;
		// anything else is kept.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				map[v] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (IsList(t))
			{
				var list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			if (!IsData(t)) return v;
			object data = CloneShallow(v);
			if (!t.IsValueType) map[v] = data;
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(data, CopyValue(f.GetValue(v), map));
			return data;
		}
	}
}
