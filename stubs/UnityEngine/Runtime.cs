// A plain stand-in for the Unity engine (not Unity): assets, PlayerPrefs kept in a file, time,
// logging, the application, input, the screen and the components the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Material : Object { public Texture mainTexture; }
	public class TextAsset : Object { public string text; }
	public class Renderer : Component { public Material material = new Material(); }
	public class Collider : Component { public bool enabled = true; }
	public class Camera : Behaviour { public float fieldOfView = 60f; }
	public class Light : Behaviour { }
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Registers an asset under a path, as Unity's Resources folders hold it.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) Engine.Prefab(go);
			assets[path] = asset;
		}

		/// <summary>A registered asset, else a data file of Resources/ as a TextAsset, else a blank texture.</summary>
		public static Object Load(string path)
		{
			if (assets.TryGetValue(path, out Object asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(file);
			file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
			if (file != null) return new TextAsset { name = path, text = File.ReadAllText(file) };
			return new Texture { name = path };
		}

		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		/// <summary>The file the values are kept in between runs; none keeps them in memory only.</summary>
		public static string FilePath;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (FilePath != null && File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : (object)p[2];
					}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
		public static IEnumerable<KeyValuePair<string, object>> All { get { return Values.OrderBy(p => p.Key); } }

		public static void Save()
		{
			if (FilePath == null) return;
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName { get; internal set; }
		/// <summary>Loads the scene at the end of the frame, as Unity does.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>No touch screen: the host's input is the mouse and keys.</summary>
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool mouseDown, mouseUp;
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		/// <summary>The host's input: a key pressed this frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		/// <summary>The host's input: the mouse button goes down at a point.</summary>
		public static void MouseDown(float x, float y) { mousePosition = new Vector3(x, y, 0); mouseDown = true; }
		/// <summary>The host's input: the mouse button comes up.</summary>
		public static void MouseUp() { mouseUp = true; }

		internal static void EndFrame() { keysDown.Clear(); mouseDown = mouseUp = false; }
	}
}
