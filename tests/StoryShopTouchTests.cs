/*
 * Tests of the story, shop and touch screens, each reached with StartQuest from a quest and its
 * row. They check how each screen updates quest_data, item_data, money, zokusei_lv, battle_cloth
 * and girls_data.
 */
using UnityEngine;
using Xunit;

public class StoryShopTouchTests : Play
{
	[Fact]
	public void StoryPagesThenTheSpecialOpeningAndBackToTheMap()
	{
		StartQuest(2, 2);
		Assert.Equal("story", Mode());
		Assert.True(Drawn("StoryText"));
		Vector2 first = Frame("StoryText");
		Host.Tap("BtnAction");
		Assert.NotEqual(first, Frame("StoryText"));
		// On this page Chara2D_2 is tinted black.
		Assert.Equal(new Color(0, 0, 0).ToString(), Find("Chara2D_2").GetComponent<Renderer>().material.color.ToString());
		Assert.Equal(2, (int)Save.data.quest_data[2 * 2]);
		Assert.Equal(100, (int)Save.data.quest_data[2 * 2 + 1]);
		// Finishing story 2 opens seven quests spaced nine apart, starting at 72.
		foreach (int quest in new[] { 72, 81, 90, 99, 108, 117, 126 }) Assert.Equal(1, (int)Save.data.quest_data[quest * 2]);
		Host.Wait(1);
		Host.Tap("BtnBack");
		Host.Wait(1);
		Host.Tap("BtnAction");
		Assert.Equal("map", Mode());
		Assert.Equal(1, (int)Save.data.quest_data[3 * 2]);
		Assert.True(Drawn("BtnOk"));
	}

	[Fact]
	public void StoriesSixtyOneAndOneThirtyThreeChangeTheOutfit()
	{
		// Quest 61 sits on row 6 and its story sets battle_cloth 1. Quest 133, which it opens,
		// sits on row 7 and sets cloth 2.
		StartQuest(61, 6);
		Host.Tap("BtnAction");
		Assert.Equal(1, Save.data.battle_cloth);
		Host.Wait(1);
		Host.Tap("BtnAction");
		Assert.Equal("quest", Mode());
		Assert.Equal(1, (int)Save.data.quest_data[133 * 2]);
		Host.Wait(30);
		Pick(7);
		Host.Wait(1);
		Host.Tap("BtnAction");
		Host.Wait(1);
		Host.Tap("BtnAction");
		Assert.Equal(2, Save.data.battle_cloth);
	}

	[Fact]
	public void BuyWhenTheMoneyIsEnough()
	{
		StartQuest(4, 4);
		Assert.Equal("shop", Mode());
		Assert.False(Icon(1).transform.Find("Chara").GetComponent<Renderer>().enabled);
		Assert.Equal("100", Icon(0).transform.Find("Price").GetComponent<TextMesh>().text);
		// The first attempt buys nothing because money is short. With 250, the purchase costs 100
		// and leaves 150.
		Pick(2);
		Host.Wait(1);
		Host.Tap("BtnAction");
		Assert.Equal(0, (int)Save.data.item_data[33]);
		Save.data.money = 250;
		Host.Wait(1);
		Host.Tap("BtnAction");
		Assert.Equal(150, Save.data.money);
		Assert.Equal(1, (int)Save.data.item_data[33]);
		// Buying item 33 raises element level 0 to 15, and the Normal_lv label shows the new
		// value.
		Assert.Equal(15, (int)Save.data.zokusei_lv[0]);
		Assert.Equal("15", Text("Normal_lv"));
		Assert.False(Icon(2).transform.Find("Chara").GetComponent<Renderer>().enabled);
		Host.Wait(1);
		Host.Tap("BtnAction");
		Pick(0);
		Host.Wait(1);
		Host.Tap("BtnAction");
		Assert.Equal(1, (int)Save.data.quest_data[61 * 2]);
		Host.Tap("BtnBack");
		Assert.Equal("quest", Mode());
		Assert.Equal(2, (int)Save.data.quest_data[4 * 2]);
		// Integer arithmetic: 2*90 = 180 and 180/9 = 20, so the shop's percentage is 30.
		Assert.Equal(10 + 2 * 90 / 9, (int)Save.data.quest_data[4 * 2 + 1]);
		Assert.Equal(1, (int)Save.data.quest_data[5 * 2]);
	}

	[Fact]
	public void AffectionPaysOutHerCoinsAndStoresTheDay()
	{
		Save.data.girls_data[0] = 40;
		StartQuest(3, 3);
		Assert.Equal("touch", Mode());
		// Coins start at 100*41 = 4100. One tap pays out 4*410 = 1640, leaving 2460, and two more
		// taps empty it into money.
		Assert.Equal(100 * 41, Save.data.enemy_money);
		Host.Tap("BtnAction");
		Assert.Equal(100 * 41 - 4 * 410, Save.data.enemy_money);
		for (int i = 0; i < 2; i++) {
			Host.Wait(1);
			Host.Tap("BtnAction");
		}
		Assert.Equal(0, Save.data.enemy_money);
		Host.Wait(60);
		Assert.Equal(100 * 41, Save.data.money);
		Assert.True(Playing("BgmLove"));
		Host.Tap("BtnBack");
		Assert.Equal("quest", Mode());
		// The day of the visit is stored in girls_data[1].
		Assert.Equal(Time.data.DayTime(), (int)Save.data.girls_data[1]);
		Assert.Equal(20, (int)Save.data.quest_data[3 * 2 + 1]);
	}

	[Fact]
	public void AGirlAtFullHeartJoinsTheParty()
	{
		Save.data.girls_data[0] = 200;
		StartQuest(3, 3);
		// At 200 hearts, starting the quest adds her as monster 42 and shows a dialog that BtnOk
		// closes.
		Assert.Equal(1, (int)Save.data.monster_data[42 * 2]);
		Assert.True(Drawn("BtnOk"));
		Host.Tap("BtnOk");
		Assert.False(Drawn("BtnOk"));
	}
}
