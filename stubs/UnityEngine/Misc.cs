// Stand-in for Unity's Application, Screen, SystemInfo, attributes, and the plain state holders:
// colliders, camera, audio source, animation, particle system, gizmos.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying => true;

		// $SLOTS_DATA_DIR, default ~/.slots-data; created on first use.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("SLOTS_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".slots-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		public static void OpenURL(string url) => Console.WriteLine("[device] OpenURL " + url);

		// Sends OnApplicationQuit to every active script, saves PlayerPrefs, then asks the host to stop.
		public static void Quit()
		{
			foreach (MonoBehaviour b in EngineLoop.behaviours.ToArray())
				if (b.live && !b.destroyed) Lifecycle.Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
			EngineLoop.quitRequested = true;
		}
	}

	public static class Screen
	{
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => "stand-in-device-0001";
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider { }

	// Camera.main: the first active camera tagged MainCamera, or one made on demand.
	// Screen and world coordinates are the same here.
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null) return c;
				}
				return new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	// Plays for `length` seconds of game time. With playAutomatically it plays whenever its object becomes active;
	// at the end of the clip it sends eventFunction to its object, as an animation event does.
	public class Animation : Behaviour
	{
		internal static readonly List<Animation> playing = new List<Animation>();
		float endTime = -1f;
		bool wasActive;
		public float length { get; set; } = 1f;
		public bool playAutomatically { get; set; }
		public string eventFunction { get; set; }
		public bool isPlaying => Time.time < endTime;
		public bool Play() { endTime = Time.time + length; if (!playing.Contains(this)) playing.Add(this); return true; }
		public void Stop() { endTime = -1f; playing.Remove(this); }

		internal void Sync()
		{
			bool active = enabled && !destroyed && go.inScene && go.activeInHierarchy;
			if (active && !wasActive && playAutomatically) Play();
			else if (!active) Stop();
			wasActive = active;
		}

		internal static void EndClips()
		{
			foreach (Animation a in playing.ToArray())
			{
				if (a.isPlaying) continue;
				a.Stop();
				if (!a.destroyed && !string.IsNullOrEmpty(a.eventFunction)) a.gameObject.SendMessage(a.eventFunction);
			}
		}
	}

	public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4 }

	public class ParticleSystemRenderer : Component
	{
		public ParticleSystemRenderMode renderMode { get; set; }
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Color32 color { get; set; }
		}

		Particle[] particles = new Particle[0];
		public int maxParticles { get; set; } = 1000;
		public Color startColor { get; set; } = Color.white;
		public float startLifetime { get; set; } = 5f;

		public int GetParticles(Particle[] into)
		{
			int n = Math.Min(into.Length, particles.Length);
			Array.Copy(particles, into, n);
			return n;
		}
		public void SetParticles(Particle[] from, int size)
		{
			particles = new Particle[Math.Min(size, from.Length)];
			Array.Copy(from, particles, particles.Length);
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}

// `using UnityEngine.SocialPlatforms;` (Window_Help) needs the namespace to exist; nothing in it is used.
namespace UnityEngine.SocialPlatforms
{
	internal static class NamespaceMarker { }
}
