using System;
using System.IO;
using System.Reflection;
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
	protected static Vector2 Frame(string name) { return Find(name).GetComponent<Renderer>().material.GetTextureOffset("_MainTex"); }
	protected static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }
	protected static bool Playing(string sound) { return Find(sound).GetComponent<AudioSource>().isPlaying; }
	protected static string Mode() { return (string)typeof(GameSystem).GetField("mode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find("GameSystem").GetComponent<GameSystem>()); }

	/// <summary>Taps the list entry of that row, while the list starts at its first page.</summary>
	protected static void Pick(int row) { Host.Tap("CharaIconPfab(Clone)", row + 2); }
	protected static GameObject Icon(int row) { return Find("CharaIconPfab(Clone)", row + 2); }

	/// <summary>Opens the quest, then starts it from its row in the first map's quest list.</summary>
	protected static void StartQuest(int quest, int row)
	{
		Save.data.quest_data[quest * 2] = 1;
		ToQuests();
		Pick(row);
		Host.Wait(1);
		Host.Tap("BtnAction");
		Host.Wait(1);
	}

	/// <summary>From the title screen to the quest list of the first map.</summary>
	protected static void ToQuests()
	{
		Host.Tap("BtnAction");
		Host.Wait(30);
		Host.Tap("BtnAction");
		Host.Wait(30);
	}
}
