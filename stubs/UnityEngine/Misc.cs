// Stand-in for UnityEngine (the Unity engine): Time, Resources (assets the example registers),
// PlayerPrefs (kept in a file), Input (one finger), Screen, Application, QualitySettings, Debug,
// the orthographic Camera and the attributes the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
	}

	public static class Resources
	{
		static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

		// Stub-only: the asset under that path; a GameObject's hierarchy leaves the scene.
		public static void Register(string path, Object asset)
		{
			assets.Add(new KeyValuePair<string, Object>(path, asset));
			GameObject g = asset as GameObject ?? (asset as Component)?.gameObject;
			if (g != null) g.asset = true;
		}
		internal static void Clear() { assets.Clear(); }

		public static Object Load(string path) { return Load<Object>(path); }
		public static T Load<T>(string path) where T : Object
		{
			foreach (var e in assets)
				if (e.Key == path)
				{
					if (e.Value is T t) return t;
					if (e.Value is GameObject g && g.GetComponent<T>() is T c) return c;
				}
			return null;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return assets.Where(e => (e.Key == path || e.Key.StartsWith(path + "/")) && e.Value is T)
				.Select(e => (T)e.Value).ToArray();
		}
		/// <summary>
		/// Does nothing and returns nothing in this stub. Unity unloads unreferenced assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> cache;

		// Stub-only: the file the values are kept in.
		public static string path
		{
			get
			{
				return file ?? (file = Path.Combine(Environment.GetFolderPath(
					Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Play", "PlayerPrefs.txt"));
			}
			set { file = value; cache = null; }
		}

		internal static void Drop() { cache = null; }

		// One line a key: type, key and value, separated by tabs, key and value URI-escaped.
		static Dictionary<string, object> Data
		{
			get
			{
				if (cache != null) return cache;
				cache = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						var inv = CultureInfo.InvariantCulture;
						cache[k] = p[0] == "i" ? int.Parse(v, inv) : p[0] == "f" ? float.Parse(v, inv) : (object)v;
					}
				return cache;
			}
		}

		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(path, Data.Select(e =>
				(e.Value is int ? "i" : e.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(e.Key) + "\t"
				+ Uri.EscapeDataString(Convert.ToString(e.Value, CultureInfo.InvariantCulture))));
		}

		static T Get<T>(string key, T fallback) { return Data.TryGetValue(key, out object v) && v is T t ? t : fallback; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		/// <summary>
		/// Values stay in memory until Save is called. Unity also writes them when the application
		/// quits, which this stub never does, so unsaved values vanish when Engine.Reset drops the
		/// cache.
		/// </summary>
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetFloat(string key, float value) { Data[key] = value; }
		public static void DeleteKey(string key) { Data.Remove(key); }
		public static void DeleteAll() { Data.Clear(); Save(); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	// One finger, set by the example; the mouse calls read the same finger.
	public static class Input
	{
		static bool down;
		static Touch finger;

		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount { get { return down ? 1 : 0; } }
		/// <summary>
		/// Any index gives the one finger in this stub, unlike Unity, which throws for an index
		/// past touchCount.
		/// </summary>
		public static Touch GetTouch(int index) { return finger; }
		public static Vector3 mousePosition { get { return finger.position; } }
		/// <summary>
		/// The button number is ignored here, so every button reads the finger, while Unity tells
		/// mouse buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return down && finger.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return down && finger.phase == TouchPhase.Ended; }
		public static float GetAxis(string axis)
		{
			if (!down || finger.phase != TouchPhase.Moved) return 0;
			return axis == "Mouse X" ? finger.deltaPosition.x * 0.1f : axis == "Mouse Y" ? finger.deltaPosition.y * 0.1f : 0;
		}

		// Stub-only: the finger touches, moves or leaves (screen pixels).
		public static void SetTouch(TouchPhase phase, Vector2 screenPosition)
		{
			finger.deltaPosition = down && phase == TouchPhase.Moved ? screenPosition - finger.position : Vector2.zero;
			finger.phase = phase;
			finger.position = screenPosition;
			down = true;
		}

		// After each frame: Began and Moved become Stationary, Ended becomes no touch.
		internal static void Advance()
		{
			if (finger.phase == TouchPhase.Ended || finger.phase == TouchPhase.Canceled) down = false;
			else finger.phase = TouchPhase.Stationary;
			finger.deltaPosition = Vector2.zero;
		}
		internal static void Clear() { down = false; finger = new Touch(); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Prints the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open url " + url); }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Orthographic: world, viewport (0..1) and screen (pixels) points by position and size.
	public class Camera : Behaviour
	{
		static Camera current;

		public float orthographicSize = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				if (!current || !current.isActiveAndEnabled || current.go.IsAsset)
					current = Engine.Live<Camera>().FirstOrDefault(c => c.enabled);
				return current;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = 2 * orthographicSize, w = h * aspect;
			return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			float h = 2 * orthographicSize, w = h * aspect;
			return new Vector3(c.x + (v.x - 0.5f) * w, c.y + (v.y - 0.5f) * h, c.z + v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
