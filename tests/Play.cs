using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the game through the host in a save folder of its own.</summary>
public abstract class Play : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected Play()
	{
		UnityEngine.Random.InitState(1);
		Host.Start(folder);
		Host.Wait(2);
	}

	public void Dispose() { Directory.Delete(folder, true); }

	protected static GameObject Find(string name, int n = 0) { return Host.Find(name, n); }
	protected static bool Drawn(string name, int n = 0) { return Find(name, n).GetComponent<Renderer>().enabled; }
	protected static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }
	protected static T Of<T>() where T : Component { return Find(typeof(T) == typeof(Save) || typeof(T) == typeof(GameSystem) ? "GameSystem" : typeof(T).Name).GetComponent<T>(); }
	protected static bool Playing(string sound) { return Find(sound).GetComponent<AudioSource>().isPlaying; }
}
