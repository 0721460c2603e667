using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scene, runs its frames and passes on the player's taps and
/// keys, read as typed commands; `show` prints the screen.
/// </summary>
public static class Host
{
	/// <summary>Frames are paced to Application.targetFrameRate, as on the phone; tests run them at once.</summary>
	public static bool Paced;
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double next;

	/// <summary>Builds the scene with its saves in the given folder.</summary>
	public static void Start(string saveFolder)
	{
		Directory.CreateDirectory(saveFolder);
		Application.persistentDataPath = Path.GetFullPath(saveFolder).TrimEnd(Path.DirectorySeparatorChar);
		Engine.QuitRequested = false;
		Engine.SceneBuilder = Scene.Build;
		Engine.LoadScene();
	}

	public static void Wait(int frames)
	{
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) {
			if (Paced && Application.targetFrameRate > 0) {
				next += 1000.0 / Application.targetFrameRate;
				double ahead = next - clock.Elapsed.TotalMilliseconds;
				if (ahead > 0) System.Threading.Thread.Sleep((int)ahead);
				else next = clock.Elapsed.TotalMilliseconds;
			}
			Engine.Frame();
		}
	}

	/// <summary>The n-th (from 0) active object of that name.</summary>
	public static GameObject Find(string name, int n = 0)
	{
		GameObject go = Engine.SceneObjects().Where(o => o.name == name).Skip(n).FirstOrDefault();
		if (go == null) throw new ArgumentException("no object " + name + " [" + n + "]");
		return go;
	}

	/// <summary>Presses on the object for one frame and releases the next.</summary>
	public static void Tap(string name, int n = 0)
	{
		Vector3 p = Find(name, n).transform.position;
		Input.SetTouch(p, true);
		Wait(1);
		Input.SetTouch(p, false);
		Wait(1);
	}

	/// <summary>Presses on the object, moves the pointer dx to the right over ten frames and releases.</summary>
	public static void Drag(string name, float dx, int n = 0)
	{
		Vector3 p = Find(name, n).transform.position;
		Input.SetTouch(p, true);
		Wait(1);
		for (int i = 1; i <= 10; i++) {
			Input.SetTouch(p + new Vector3(dx * i / 10, 0, 0), true);
			Wait(1);
		}
		Input.SetTouch(p + new Vector3(dx, 0, 0), false);
		Wait(1);
	}

	/// <summary>Holds a key for one frame.</summary>
	public static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Wait(1);
		Input.SetKey(key, false);
	}

	/// <summary>The screen: each enabled Renderer with its texture offset, colour and text, then each playing sound.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Engine.SceneObjects()) {
			Renderer r = go.GetComponent<Renderer>();
			if (r == null || !r.enabled) continue;
			sb.Append(go.transform.path).Append(' ').Append(r.material.GetTextureOffset("_MainTex"));
			Color c = r.material.color;
			if (c.r != 1 || c.g != 1 || c.b != 1) sb.Append(" colour ").Append(c);
			TextMesh t = go.GetComponent<TextMesh>();
			if (t != null) sb.Append(" \"").Append(t.text).Append('"');
			sb.AppendLine();
		}
		foreach (GameObject go in Engine.SceneObjects()) {
			AudioSource a = go.GetComponent<AudioSource>();
			if (a != null && a.isPlaying) sb.Append("sound ").Append(go.name).Append(' ').Append(a.volume.ToString("0.###")).AppendLine();
		}
		return sb.ToString();
	}

	/// <summary>Runs one typed command; false ends the program.</summary>
	public static bool Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		switch (w[0]) {
		case "tap": Tap(w[1], w.Length > 2 ? int.Parse(w[2]) : 0); break;
		case "drag": Drag(w[1], float.Parse(w[2]), w.Length > 3 ? int.Parse(w[3]) : 0); break;
		case "key": Key(Enum.Parse<KeyCode>(w[1])); break;
		case "wait": Wait(int.Parse(w[1])); break;
		case "show": Console.Write(Show()); break;
		case "quit": return false;
		default: Console.WriteLine("commands: tap NAME [N], drag NAME DX [N], key NAME, wait N, show, quit"); break;
		}
		return !Engine.QuitRequested;
	}

	public static void Main(string[] args)
	{
		Paced = true;
		Start(args.Length > 0 ? args[0] : "save");
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				if (!Command(line.Trim())) break;
			} catch (ArgumentException e) when (e.GetType() == typeof(ArgumentException)) {
				Console.WriteLine(e.Message);
			}
		}
	}
}
