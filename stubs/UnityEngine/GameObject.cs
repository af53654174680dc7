// Stand-in for Unity's GameObject: name, tag, active state, components, Find by name or path, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every live GameObject in creation order (scene objects and prefab templates).
		internal static readonly List<GameObject> all = new List<GameObject>();
		// Set while the prefab loader or Instantiate builds objects: they are made as templates (nothing runs).
		internal static bool makingTemplates;

		internal bool template;
		internal bool dying;
		internal readonly List<Component> components = new List<Component>();
		bool activeSelfValue = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			template = makingTemplates;
			all.Add(this);
			Attach(new Transform());
		}

		internal bool inScene => !template && !dying && !destroyed;

		/// <summary>
		/// Any string is accepted here. Unity throws when the tag is not defined in the project's
		/// tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.go.activeSelfValue) return false;
				return true;
			}
		}
		[Obsolete("use SetActive / activeInHierarchy")]
		public bool active { get => activeInHierarchy; set => SetActive(value); }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			Lifecycle.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb) Lifecycle.Sync(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(transform, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			foreach (Component c in t.go.components)
				if (c is T x) list.Add(x);
			foreach (Transform child in t.children)
				if (includeInactive || child.go.activeSelfValue) Collect(child, includeInactive, list);
		}

		// By name, or by path "A/B/C" (the last names must be the object and its parents); active scene objects only.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in all)
			{
				if (!go.inScene || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i > 0 && t.parent != null && t.parent.go.name == parts[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in all)
				if (go.inScene && go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		public void SendMessage(string methodName) => Send(methodName, false, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Send(methodName, true, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, false, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, true, value, options);

		// Calls the method on every script of this object whatever its access, with the argument or without any.
		void Send(string methodName, bool hasArg, object value, SendMessageOptions options)
		{
			// There is no activeInHierarchy check, so an inactive object still receives the
			// message. Unity sends no messages to inactive objects.
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m0 = null, m1 = null;
				foreach (MethodInfo m in Lifecycle.Methods(c.GetType(), methodName))
				{
					int n = m.GetParameters().Length;
					if (n == 0 && m0 == null) m0 = m;
					if (n == 1 && m1 == null) m1 = m;
				}
				object[] args = null;
				MethodInfo target = null;
				if (m1 != null && hasArg && Fits(m1.GetParameters()[0].ParameterType, ref value)) { target = m1; args = new[] { value }; }
				else if (m0 != null) target = m0;
				else if (m1 != null)
				{
					Type pt = m1.GetParameters()[0].ParameterType;
					target = m1;
					args = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
				}
				if (target == null) continue;
				received = true;
				Lifecycle.Invoke(c, target, args);
			}
			// A missing receiver is logged as a warning here, while Unity logs it as an error.
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogWarning("SendMessage " + methodName + " has no receiver");
		}

		static bool Fits(Type t, ref object value)
		{
			if (value == null) return !t.IsValueType;
			if (t.IsInstanceOfType(value)) return true;
			if (t.IsPrimitive && value is IConvertible)
			{
				try { value = Convert.ChangeType(value, t); return true; } catch (Exception) { return false; }
			}
			return false;
		}
	}
}
