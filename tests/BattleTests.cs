/*
 * Tests of the battle screen. Each test opens a quest through StartQuest and drives it with taps
 * and frame waits. It then checks the mode string, Save.data fields, drawn sprites and playing
 * sounds. Fight taps the action button until the mode leaves "battle". ResumeAfterAPause checks
 * that resuming from a pause shifts battle_time_keep. All tests share the static Save.data, so
 * they rely on the base constructor's fresh folder and random seed of 1.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BattleTests : Play
{
	/// <summary>Dashes until the battle is over and the quest list is back; true if GOAL showed.</summary>
	static bool Fight()
	{
		bool goal = false;
		// frames grows by 5 per pass, so the loop gives up after 1200 passes. This keeps a battle
		// that never ends from hanging the run.
		for (int frames = 0; Mode() == "battle" && frames < 6000; frames += 5) {
			Host.Tap("BtnAction");
			Host.Wait(3);
			// OR-accumulates, so GOAL counts if it was drawn on any pass, even if it is hidden
			// again before the loop ends.
			goal |= Drawn("GOAL");
		}
		return goal;
	}

	/// <summary>Resumes with that button after a 0.6 s pause, which must move the timer's mark by as much.</summary>
	static void ResumeAfterAPause(string button)
	{
		// The mark is set to now and a copy is kept, so the later difference is only what the
		// resume added.
		long keep = Save.data.battle_time_keep = Time.data.DateTime();
		System.Threading.Thread.Sleep(600);
		Host.Tap(button);
		// The range brackets the 600 ms sleep with slack for thread scheduling.
		Assert.InRange(Save.data.battle_time_keep - keep, 55, 99);
	}

	[Fact]
	public void WinTheFirstQuest()
	{
		StartQuest(0, 0);
		Assert.Equal("battle", Mode());
		Assert.True(Drawn("START"));
		Host.Wait(40);
		Assert.True(Playing("BgmBoss"));
		Assert.Equal(130 + 20, Save.data.enemy_HPmax);
		Assert.True(Fight());
		Assert.Equal("quest", Mode());
		// quest_data holds two entries per quest: the state at quest*2 and a percentage at
		// quest*2+1. Winning sets state 2 here, and quests 1 and 2 are opened with state 1.
		Assert.Equal(2, (int)Save.data.quest_data[0]);
		Assert.Equal(1, (int)Save.data.quest_data[1 * 2]);
		Assert.Equal(1, (int)Save.data.quest_data[2 * 2]);
		Assert.True(Save.data.money > 0);
		Assert.True((int)Save.data.monster_data[1 * 2] >= 1);
		Assert.Equal(1, (int)Save.data.monster_data[3 * 2]);
		// monster_data[id*2+1] holds a fighter's stored exp. Fighter 0 keeps 5 after this win.
		Assert.Equal(5, (int)Save.data.monster_data[0 * 2 + 1]);
		Assert.True(File.Exists(folder + "/QuestData1.dat"));
		Assert.True(File.Exists(folder + "/MonsterData1.dat"));
	}

	[Fact]
	public void PickTheFighterFromTheListThatDragsAndFlicksOn()
	{
		// monster_data[id*2] is the fighter's level. Row 5's entry stays 0, so picking it keeps
		// fighter 0. Row 4, set to 3, is taken along with that level.
		Save.data.monster_data[4 * 2] = 3;
		StartQuest(0, 0);
		Host.Wait(2);
		Pick(5);
		Host.Wait(1);
		Assert.Equal(0, Save.data.battle_chara);
		Pick(4);
		Host.Wait(2);
		Assert.Equal(4, Save.data.battle_chara);
		Assert.Equal(3, Save.data.battle_lv);
		// Dragging and then waiting lets the list flick and scroll until an icon with id 42 exists
		// in the scene.
		Host.Drag("CharaIconPfab(Clone)", -15, 5);
		Host.Wait(60);
		Assert.Contains(Engine.SceneObjects(), o => o.name == "CharaIconPfab(Clone)" && o.GetComponent<CharaIcon>().GetId() == 42);
	}

	[Fact]
	public void HitsBreakByTheElementRate()
	{
		StartQuest(0, 0);
		Host.Wait(1);
		UI ui = Find("UI").GetComponent<UI>();
		Field field = Find("Field").GetComponent<Field>();
		Assert.Equal(1, ui.MatchZokusei(1, 3));
		Save.data.bornus_zokusei = 1;
		Assert.Equal(206, ui.BornusZokuseiATK());
		field.Break();
		Assert.True(Playing("SEdamage"));
		Vector2 strong = Frame("PlayerBreak");
		// Setting the bonus element from 1 to 8 turns the same Break from a damage sound into a
		// miss, with a different PlayerBreak frame.
		Save.data.bornus_zokusei = 8;
		field.Break();
		Assert.True(Playing("SEmiss"));
		Assert.NotEqual(strong, Frame("PlayerBreak"));
	}

	[Fact]
	public void LevelsRiseUpToTheElementLevel()
	{
		StartQuest(0, 0);
		Host.Wait(1);
		UI ui = Find("UI").GetComponent<UI>();
		// This is far more exp than needed. The level stops at 10, and the leftover 1596 appears
		// both in battle_exp and in fighter 0's monster_data entry.
		Save.data.battle_exp = 100000;
		ui.CheckLVUP();
		Assert.Equal(10, Save.data.battle_lv);
		Assert.Equal(1596, Save.data.battle_exp);
		Assert.Equal(1596, (int)Save.data.monster_data[1]);
		Assert.True(Drawn("PlayerLVMax"));
	}

	[Fact]
	public void LuckyLastEnemiesGiveHeartsAndCaughtOnesNoBall()
	{
		Save.data.monster_data[5 * 2] = 16;
		Save.data.monster_data[1 * 2] = 1;
		Save.data.monster_data[3 * 2] = 1;
		StartQuest(0, 0);
		Host.Wait(1);
		Assert.Equal(105, Save.data.bornus_LUK);
		Fight();
		Assert.Equal(5, (int)Save.data.girls_data[0]);
		Assert.Equal(0, Save.data.battle_chara);
	}

	[Fact]
	public void TimeRunningOutRunsAway()
	{
		StartQuest(1, 1);
		Host.Wait(2);
		Assert.True(Drawn("RunawayTime"));
		Host.Wait(40);
		Assert.True(Playing("BgmBattle"));
		// Moving the mark back by 2100 makes the elapsed time pass the limit on the next frame.
		Save.data.battle_time_keep -= 2100;
		Host.Wait(1);
		Assert.True(Drawn("RUNAWAY"));
		// The wait is bounded, so a run-away that never finishes fails the assertion instead of
		// hanging.
		for (int i = 0; i < 1000 && Mode() == "battle"; i++) Host.Wait(1);
		Assert.Equal("quest", Mode());
		Assert.Equal(1, (int)Save.data.quest_data[1 * 2]);
	}

	[Fact]
	public void PauseDialogLeavesOrResumes()
	{
		StartQuest(0, 0);
		Host.Wait(2);
		// BtnBack opens the pause dialog. BtnNg closes it and stays in battle, while BtnOk leaves
		// to the quest list.
		Host.Tap("BtnBack");
		Assert.True(Drawn("BtnOk"));
		ResumeAfterAPause("BtnNg");
		Assert.False(Drawn("BtnOk"));
		Assert.Equal("battle", Mode());
		Host.Tap("BtnBack");
		Host.Tap("BtnOk");
		Assert.Equal("quest", Mode());
	}

	[Fact]
	public void BonusPanelAndHelpTip()
	{
		StartQuest(0, 0);
		Host.Wait(2);
		Assert.True(Drawn("Help"));
		Host.Tap("Help");
		Assert.False(Drawn("Help"));
		Assert.Equal(1, (int)Save.data.help_data[0]);
		Host.Tap("SlideHelp");
		Assert.True(Drawn("PoseBack2"));
		Assert.True(Drawn("Bornus"));
		ResumeAfterAPause("BtnAction");
		Assert.False(Drawn("PoseBack2"));
	}
}
