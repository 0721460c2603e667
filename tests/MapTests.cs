/*
 * Tests of the map screen, reached from the title with one BtnAction tap. They pick map rows and
 * check whether BtnAction enters the quest list, given quest_data, item_data and the weekday. They
 * also check how map_data and the icon's progress frame follow from the quests' percentages.
 */
using UnityEngine;
using Xunit;

public class MapTests : Play
{
	[Fact]
	public void PickAMapEnterItAndGoBack()
	{
		Host.Tap("BtnAction");
		Assert.Equal("map", Mode());
		Assert.True(Icon(0).transform.Find("Chara").GetComponent<Renderer>().enabled);
		Assert.False(Icon(1).transform.Find("Chara").GetComponent<Renderer>().enabled);
		Pick(0);
		Host.Wait(30);
		Assert.True(Drawn("text"));
		Host.Tap("BtnAction");
		Assert.Equal("quest", Mode());
		Host.Wait(30);
		Host.Tap("BtnBack");
		Assert.Equal("map", Mode());
		Host.Wait(30);
		Host.Tap("BtnBack");
		Assert.Equal("tittle", Mode());
	}

	[Fact]
	public void EachMapOpensByItsAccessRule()
	{
		// Opening quests 72 and 81 alone is not enough for map 1. It still stays shut until the
		// seven items below are owned.
		Save.data.quest_data[72 * 2] = 1;
		Save.data.quest_data[81 * 2] = 1;
		Host.Tap("BtnAction");
		Pick(1);
		Host.Wait(30);
		Host.Tap("BtnAction");
		Assert.Equal("map", Mode());
		foreach (int item in new[] { 33, 39, 45, 51, 57, 63, 69 }) Save.data.item_data[item] = 1;
		Host.Wait(1);
		Host.Tap("BtnAction");
		Assert.Equal("quest", Mode());
		Host.Wait(30);
		Host.Tap("BtnBack");
		Host.Wait(30);
		Pick(2);
		Host.Wait(30);
		Host.Tap("BtnAction");
		// Map 2 is entered only when WeekTime is 3, so the expected mode depends on the day the
		// test runs.
		Assert.Equal(Time.data.WeekTime() == 3 ? "quest" : "map", Mode());
	}

	[Fact]
	public void MapCompletionAveragesItsClearedQuests()
	{
		Save.data.quest_data[0] = 2;
		Save.data.quest_data[1] = 100;
		Save.data.quest_data[2] = 2;
		Save.data.quest_data[3] = 50;
		Host.Tap("BtnAction");
		// map_data[0] and the EXP frame are computed when the map screen opens, which is why the
		// quest entries are set before the first tap.
		Assert.Equal(18, (int)Save.data.map_data[0]);
		Assert.Equal(new Vector2(104 / 2048f * 10, -104 / 2048f).ToString(), Icon(0).transform.Find("EXP").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").ToString());
	}
}
