// Stand-in for Unity's player loop (EngineLoop, the host's entry), the script life cycle, Time, Input and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Every MonoBehaviour in creation order.
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> endOfFrame = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> delayed = new List<KeyValuePair<float, Object>>();

		public static bool quitRequested;

		// One frame: Time, pending Starts, Updates, coroutines, animation ends, delayed destroys, end-of-frame destroys.
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			MonoBehaviour[] snap = behaviours.ToArray();
			foreach (MonoBehaviour b in snap)
			{
				if (b.started || !b.live || b.destroyed) continue;
				b.started = true;
				Lifecycle.Call(b, "Start");
			}
			foreach (MonoBehaviour b in snap)
				if (b.started && b.live && !b.destroyed) Lifecycle.Call(b, "Update");
			// Only Start and Update are sent each frame. Unity also sends FixedUpdate and
			// LateUpdate, which this loop never calls.
			Coroutine.ResumeAll();
			Animation.EndClips();
			foreach (var d in delayed.ToArray())
			{
				if (d.Key > Time.time) continue;
				delayed.Remove(d);
				Lifecycle.DestroyNow(d.Value);
			}
			while (endOfFrame.Count > 0)
			{
				Object[] dead = endOfFrame.ToArray();
				endOfFrame.Clear();
				foreach (Object o in dead) Lifecycle.DestroyNow(o);
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		// Input.GetKeyUp(key) is true during the next Step only.
		public static void RaiseKey(KeyCode key) => Input.raised.Add(key);

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			if (t <= 0) endOfFrame.Add(obj);
			else delayed.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}
	}

	// Awake / OnEnable / OnDisable / OnDestroy as Unity sends them, and reflective calls that never kill the loop.
	internal static class Lifecycle
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name declared on the type or its bases, whatever their access, most derived first.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
			return cache[(type, name)] = list.ToArray();
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		// Calls a parameterless message such as Awake or Update; an IEnumerator result runs as a coroutine.
		internal static void Call(MonoBehaviour b, string name)
		{
			foreach (MethodInfo m in Methods(b.GetType(), name))
			{
				if (m.GetParameters().Length != 0) continue;
				if (Invoke(b, m, null) is IEnumerator routine) b.StartCoroutine(routine);
				return;
			}
		}

		// Brings one behaviour in line with its object's state: Awake once when first active, OnEnable/OnDisable.
		internal static void Sync(MonoBehaviour b)
		{
			GameObject go = b.go;
			bool active = !b.destroyed && go != null && go.inScene && go.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			bool on = b.enabled && !b.destroyed && go != null && go.inScene && go.activeInHierarchy;
			if (on && !b.live) { b.live = true; Call(b, "OnEnable"); }
			else if (!on && b.live) { b.live = false; Call(b, "OnDisable"); }
			if (go != null && !go.activeInHierarchy) Coroutine.StopAll(b);
		}

		// After an object's active state or parent changed: every script below it.
		internal static void Refresh(GameObject go)
		{
			if (go == null || !go.inScene) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b) Sync(b);
				else if (c is Animation a) a.Sync();
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.go);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject go) DestroyObject(go);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c)
			{
				if (c.go != null && c.go.dying) return;
				if (c is MonoBehaviour b) Dispose(b);
				c.go?.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			if (go.dying) return;
			var tree = new List<GameObject>();
			Gather(go, tree);
			foreach (GameObject g in tree) g.dying = true;
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour b && b.live) { b.live = false; Call(b, "OnDisable"); }
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour b) Dispose(b);
			go.transform.parent?.children.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
				GameObject.all.Remove(g);
			}
		}

		static void Gather(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children) Gather(child.go, tree);
		}

		static void Dispose(MonoBehaviour b)
		{
			if (b.live) { b.live = false; Call(b, "OnDisable"); }
			Coroutine.StopAll(b);
			if (b.awoken) Call(b, "OnDestroy");
			b.destroyed = true;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// This is the sum of the dt values passed to Step, not the wall-clock time that Unity
		/// reports.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		internal static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}
	}

	/// <summary>
	/// Only two key codes exist here, with the same numbers as Unity's, which defines many more.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	/// <summary>
	/// Only GetKeyUp is offered, and keys come from EngineLoop.RaiseKey rather than from a device
	/// as in Unity.
	/// </summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> raised = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

		internal static void BeginFrame()
		{
			up.Clear();
			up.UnionWith(raised);
			raised.Clear();
		}
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go to standard output with a bracketed prefix rather than to Unity's console,
		/// and no stack trace is attached.
		/// </summary>
		public static void Log(object message) => Console.WriteLine("[log] " + message);
		public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
		public static void LogError(object message) => Console.WriteLine("[error] " + message);
		// Like Unity's console: exception type, message and the first stack line.
		public static void LogException(Exception e)
		{
			string stack = e.StackTrace ?? "";
			int nl = stack.IndexOf('\n');
			string first = (nl < 0 ? stack : stack.Substring(0, nl)).Trim();
			Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message + (first.Length > 0 ? " " + first : ""));
		}
	}
}
