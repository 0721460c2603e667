/*
 * Unit tests that build components on new GameObjects outside the host's scenes. Chara gets five
 * model prefabs through reflection on its fields. DataSaveLoad writes stage, time, gold and clear
 * flags, and a fresh instance reads them back after a Host.Start on the same folder.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class ComponentTests : Play
{
	[Fact]
	public void CharaShowsOneCharacterThroughItsClips()
	{
		Chara chara = new GameObject("Chara").AddComponent<Chara>();
		string[] names = { "ToukoPfab", "FuuroPfab", "KaganyanPfab", "KamitsurePfab", "MeiPfab" };
		foreach (string name in names) {
			GameObject model = Engine.MakePrefab(new GameObject(name));
			model.AddComponent<Animation>();
			new GameObject("U_Char").AddComponent<Renderer>().transform.parent = model.transform;
			// Fields are set by name, so each string must match a public field of Chara.
			typeof(Chara).GetField(name).SetValue(chara, model);
		}
		chara.Make();
		Transform[] models = new Transform[5];
		for (int i = 0; i < 5; i++) {
			models[i] = chara.transform.Find(names[i] + "(Clone)");
			// After Make, every model's renderer stays off until View picks one.
			Assert.False(models[i].Find("U_Char").GetComponent<Renderer>().enabled);
		}
		Animation anim = models[2].GetComponent<Animation>();
		chara.View(2);
		Assert.True(models[2].Find("U_Char").GetComponent<Renderer>().enabled);
		Assert.False(models[0].Find("U_Char").GetComponent<Renderer>().enabled);
		Assert.True(anim.IsPlaying("stand_01.vmd"));
		chara.Anime("punch");
		Assert.True(anim.IsPlaying("attack_01.vmd"));

		chara.Anime("stand");
		chara.TouchAnime();
		Assert.True(anim.IsPlaying("stand_02.vmd"));
		// Waiting one clip length lets the touch clip finish. The second TouchAnime call then has
		// to start it again.
		Host.Wait((int)Animation.Length);
		Assert.False(anim.isPlaying);
		chara.TouchAnime();
		Assert.True(anim.IsPlaying("stand_02.vmd"));

		chara.Anime("touch_jump");
		chara.TouchAnimeSkip();
		Assert.Equal(3f, anim["stand_03.vmd"].speed);
		chara.WalkSpeed(0.5f);
		Assert.Equal(0.5f, anim["walk.vmd"].speed);
		chara.StopAnime();
		Assert.False(anim.isPlaying);
	}

	[Fact]
	public void DataSaveLoadKeepsStagesAcrossRuns()
	{
		DataSaveLoad data = new GameObject("DataSaveLoad").AddComponent<DataSaveLoad>();
		data.MakeStage(3);
		ArrayList clear = data.LoadClear();
		// The test relies on the list that LoadClear returns being the one that Save writes, so
		// editing it changes what is stored.
		clear[1] = 1;
		data.Save(2, 300, 500);
		data.SaveVarsion();
		Assert.Equal((int)System.DateTime.Now.DayOfWeek, data.WeekTime());

		// Restarting the host on the same folder makes the next instance load what was just
		// written.
		Host.Start(folder);
		DataSaveLoad later = new GameObject("DataSaveLoad").AddComponent<DataSaveLoad>();
		later.MakeStage(3);
		Assert.Equal(2, later.LoadStage());
		Assert.Equal(300, later.LoadTime());
		Assert.Equal(500, later.LoadGold());
		Assert.Equal(new object[] { 0, 1, 0 }, later.LoadClear().ToArray());
		Assert.Equal(1000, PlayerPrefs.GetInt("save"));
		later.Reset();
		Assert.Equal(0, later.LoadGold());
		Assert.Equal(new object[] { 0, 0, 0 }, later.LoadClear().ToArray());
	}
}
