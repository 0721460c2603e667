/*
 * Tests of the quest list. Each quest kind is started from its row, and the resulting mode shows
 * which start rule applied: plain battles, item-gated quests, affection quests that need enough
 * hearts, stories and the shop.
 */
using UnityEngine;
using Xunit;

public class QuestTests : Play
{
	[Fact]
	public void PickAQuestSeeItsGirlAndStartIt()
	{
		ToQuests();
		Assert.Equal("quest", Mode());
		Assert.False(Icon(1).transform.Find("Chara").GetComponent<Renderer>().enabled);
		Pick(0);
		Host.Wait(30);
		Assert.True(Drawn("Chara2D"));
		Assert.True(Drawn("HeartMeter"));
		Assert.True(Drawn("text3"));
		Host.Tap("BtnAction");
		Assert.Equal("battle", Mode());
	}

	[Fact]
	public void BattleProgressIsTheShareOfItsEnemiesCaught()
	{
		Save.data.monster_data[1 * 2] = 1;
		ToQuests();
		// With monster 1 caught, quest 0's percentage becomes 50 and quest 1's stays 0. Both are
		// computed as the list opens.
		Assert.Equal(50, (int)Save.data.quest_data[0 * 2 + 1]);
		Assert.Equal(0, (int)Save.data.quest_data[1 * 2 + 1]);
	}

	[Fact]
	public void EachKindStartsByItsRule()
	{
		// Quest 5 stays on the list until item 0 is owned. After it is set, the tap on the next
		// frame starts the battle.
		StartQuest(5, 5);
		Assert.Equal("quest", Mode());
		Save.data.item_data[0] = 1;
		Host.Wait(1);
		Host.Tap("BtnAction");
		Assert.Equal("battle", Mode());
	}

	[Fact]
	public void AffectionNeedsATenthOfTheHeart()
	{
		// 19 hearts falls short and 20 passes. 20 is a tenth of the 200 used for a full heart
		// elsewhere.
		Save.data.girls_data[0] = 19;
		StartQuest(3, 3);
		Assert.Equal("quest", Mode());
		Save.data.girls_data[0] = 20;
		Host.Wait(1);
		Host.Tap("BtnAction");
		Assert.Equal("touch", Mode());
	}

	[Fact]
	public void StoryAndShopStartByTheirKind()
	{
		// Quest 2 is opened as well, so its row exists when the shop is left.
		Save.data.quest_data[2 * 2] = 1;
		StartQuest(4, 4);
		Assert.Equal("shop", Mode());
		Host.Tap("BtnBack");
		Host.Wait(30);
		Pick(2);
		Host.Wait(1);
		Host.Tap("BtnAction");
		Assert.Equal("story", Mode());
	}
}
