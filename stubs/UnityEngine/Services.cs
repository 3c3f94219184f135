// Stand-in for Unity's services: Time, Input, Screen, PlayerPrefs (one file in the host's folder), Resources (the
// host's Resources folder and its prefabs), Application, WWW (file: URLs only), WaitForSeconds, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Fixed at 0.02 with no setter in this stub; in Unity this is only the default and can be
		/// changed.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get { return (float)now; } }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1;
		internal static void Advance(float real)
		{
			realtimeSinceStartup += real;
			deltaTime = real * timeScale;
			now += deltaTime;
		}
	}

	public enum KeyCode { A, D, M, R, S }
	public enum TouchPhase { Began, Moved }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Vector3 next;
		internal static bool nextPressed, pressed, wasPressed;
		internal static GameObject nextOver;
		internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Always empty here, whereas Unity lists the current touches on touch devices.
		/// </summary>
		public static Touch[] touches { get { return new Touch[0]; } }
		/// <summary>
		/// Only button 0 is simulated in this stub; other buttons always give false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		internal static void Advance()
		{
			wasPressed = pressed;
			pressed = nextPressed;
			mousePosition = next;
			keys = nextKeys;
			nextKeys = new HashSet<KeyCode>();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size in this stub; Unity reports the actual screen or window size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
	}

	public static class PlayerPrefs
	{
		internal static string folder = ".";
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		static Dictionary<string, string> strings = new Dictionary<string, string>();
		static string File { get { return Path.Combine(folder, "playerprefs.json"); } }

		internal static void Open(string path)
		{
			folder = path;
			DeleteAll();
			if (!System.IO.File.Exists(File)) return;
			Dictionary<string, JsonElement> all = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File));
			foreach (KeyValuePair<string, JsonElement> e in all)
				if (e.Value.ValueKind == JsonValueKind.Number) ints[e.Key] = e.Value.GetInt32(); else strings[e.Key] = e.Value.GetString();
		}

		public static int GetInt(string key) { int v; return ints.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { strings.Remove(key); ints[key] = value; }
		public static string GetString(string key) { string v; return strings.TryGetValue(key, out v) ? v : ""; }
		public static void SetString(string key, string value) { ints.Remove(key); strings[key] = value; }
		public static void DeleteAll() { ints.Clear(); strings.Clear(); }
		public static void Save()
		{
			Dictionary<string, object> all = ints.ToDictionary(p => p.Key, p => (object)p.Value);
			foreach (KeyValuePair<string, string> p in strings) all[p.Key] = p.Value;
			Directory.CreateDirectory(folder);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (Engine.prefabs.TryGetValue(path, out prefab)) return type.IsInstanceOfType(prefab) ? prefab : null;
			string file = new[] { ".txt", ".json", ".png" }.Select(e => Path.Combine(Engine.ResourcesFolder, path + e)).FirstOrDefault(System.IO.File.Exists);
			Object asset = file == null ? null : Asset(file);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Engine.ResourcesFolder, path);
			IEnumerable<string> files = Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal) : new[] { dir + ".png" }.Where(System.IO.File.Exists);
			return files.Select(Asset).OfType<T>().ToArray();
		}

		static Object Asset(string file)
		{
			Object asset;
			if (loaded.TryGetValue(file, out asset)) return asset;
			string name = Path.GetFileNameWithoutExtension(file);
			if (file.EndsWith(".png")) asset = new Sprite { name = name, texture = Texture2D.Read(file) };
			else asset = new TextAsset { name = name, text = System.IO.File.ReadAllText(file) };
			return loaded[file] = asset;
		}
	}

	public static class Application
	{
		public static string dataPath { get { return Engine.DataPath; } }
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		public static void LoadLevel(string name) { Engine.LoadLevel(Engine.SceneIndex(name)); }
		/// <summary>
		/// Only records the URL in this stub instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedURLs.Add(url); }
	}

	public class WWW
	{
		public readonly Texture2D texture;
		public WWW(string url)
		{
			if (url.StartsWith("file://") && System.IO.File.Exists(url.Substring(7))) texture = Texture2D.Read(url.Substring(7));
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug
	{
		public static void Log(object message) { Write("" + message); }
		/// <summary>
		/// Marks errors only with an "Error: " text prefix here, where Unity logs at error level
		/// without changing the text.
		/// </summary>
		public static void LogError(object message) { Write("Error: " + message); }
		internal static void Write(string line)
		{
			Engine.Log.Add(line);
			Engine.Output.WriteLine(line);
		}
	}
}
