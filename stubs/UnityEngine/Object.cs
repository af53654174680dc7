// Stand-in for Unity's Object, Component and Behaviour: a destroyed object equals null and is false in `if (obj)`;
// Destroy takes effect at the end of the frame (or after a delay), DestroyImmediate at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public static implicit operator bool(Object exists) => !IsNull(exists);
		public override bool Equals(object other) => other == null ? destroyed : ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => EngineLoop.ScheduleDestroy(obj, t);
		public static void DestroyImmediate(Object obj) => Lifecycle.DestroyNow(obj);
		/// <summary>
		/// This does nothing here, while Unity keeps the object alive when another scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
		public static Object Instantiate(Object original) => Cloner.Instantiate(original);

		// Components of the given type on active scene objects (prefab templates excluded), as an array of that type.
		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are collected, so asking for GameObject gives an empty array here,
			// while Unity returns the active GameObjects.
			var found = new List<Object>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.inScene || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		public static Object[] FindSceneObjectsOfType(Type type) => FindObjectsOfType(type);
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go == null ? null : go.transform;
		public override string name
		{
			get => go != null ? go.name : base.name;
			set { if (go != null) go.name = value; else base.name = value; }
		}
		public string tag { get => go.tag; set => go.tag = value; }

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get => enabledValue;
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb) Lifecycle.Sync(mb);
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
