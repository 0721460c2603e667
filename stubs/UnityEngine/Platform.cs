// A plain stand-in for the Unity engine: input, the application, logs, PlayerPrefs and resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Home, Menu }

	public enum RuntimePlatform { Android }

	/// <summary>The phone's touch screen and keys; the host sets them before each frame.</summary>
	public static class Input
	{
		static bool held, wasHeld;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		/// <summary>For the host: where the finger is and whether it touches the screen.</summary>
		public static void SetTouch(Vector3 position, bool down) { mousePosition = position; held = down; }
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		internal static void EndFrame() { wasHeld = held; }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string version = "1.0";
		/// <summary>The save folder, without a separator at its end, as the engine gives it.</summary>
		public static string persistentDataPath = "save";
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel(string name) { Engine.reload = true; }
		public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Kept in a file in persistentDataPath, a key=value a line.</summary>
	public static class PlayerPrefs
	{
		static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Read()
		{
			Dictionary<string, int> d = new Dictionary<string, int>();
			if (File.Exists(File_))
				foreach (string line in File.ReadAllLines(File_)) {
					int i = line.LastIndexOf('=');
					if (i > 0) d[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
				}
			return d;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> d = Read();
			d[key] = value;
			List<string> lines = new List<string>();
			foreach (var kv in d) lines.Add(kv.Key + "=" + kv.Value);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(File_, lines);
		}

		public static int GetInt(string key) { return Read().TryGetValue(key, out int v) ? v : 0; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>Reads Resources/PATH.txt beside the program.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
		}
	}
}
