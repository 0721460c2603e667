/*
 * Persistence tests. One plays a battle and a shop visit, then restarts the host on the same
 * folder and compares the reloaded fields. The other checks that player data alternates between
 * two numbered files and that PlayerDataVer records which file was used. It also checks that
 * loading falls back to the remaining file and to defaults when both files are gone.
 */
using System.IO;
using Xunit;

public class SaveTests : Play
{
	[Fact]
	public void ProgressSurvivesARestart()
	{
		Save.data.quest_data[4 * 2] = 1;
		ToQuests();
		Host.Tap("BtnAction");
		// The loop is bounded, so a battle that never ends fails the test instead of hanging it.
		for (int i = 0; i < 1000 && Mode() == "battle"; i++) {
			Host.Tap("BtnAction");
			Host.Wait(3);
		}
		Host.Wait(30);
		Pick(4);
		Host.Wait(1);
		Host.Tap("BtnAction");
		Pick(0);
		Host.Wait(1);
		Host.Tap("BtnAction");
		Host.Tap("BtnBack");
		int money = Save.data.money;
		Assert.True(money > 0);

		Host.Start(folder);
		Host.Wait(1);
		Assert.Equal(money, Save.data.money);
		Assert.Equal(2, (int)Save.data.quest_data[0]);
		Assert.Equal(1, (int)Save.data.quest_data[1 * 2]);
		Assert.Equal(1, (int)Save.data.quest_data[61 * 2]);
		Assert.Equal(1, (int)Save.data.item_data[0]);
		Assert.Equal(1, (int)Save.data.monster_data[3 * 2]);
		Assert.Equal(1, (int)Save.data.girls_data[0]);
	}

	[Fact]
	public void EachTableAlternatesItsFilesAndFallsBackToTheOther()
	{
		Save.data.money = 10;
		Save.data.SavePlayerData();
		Save.data.money = 20;
		Save.data.SavePlayerData();
		Save.data.SaveSystemData();
		// The first save went to PlayerData1 and the second to PlayerData0, which PlayerDataVer 0
		// records. The restart loads 20 from file 0.
		Assert.Equal(0, Save.data.PlayerDataVer);
		Assert.True(File.Exists(folder + "/PlayerData1.dat"));

		Host.Start(folder);
		Host.Wait(1);
		Assert.Equal(20, Save.data.money);
		// With file 0 gone, loading falls back to file 1, which holds 10, and sets PlayerDataVer
		// to 1.
		File.Delete(folder + "/PlayerData0.dat");
		Host.Start(folder);
		Host.Wait(1);
		Assert.Equal(10, Save.data.money);
		Assert.Equal(1, Save.data.PlayerDataVer);
		File.Delete(folder + "/PlayerData1.dat");
		Host.Start(folder);
		Host.Wait(1);
		// With neither file left, money starts from its default of 0.
		Assert.Equal(0, Save.data.money);

		Save.data.SaveSystemData();
		Assert.True(File.Exists(folder + "/SystemData.dat"));
		// ResetData also deletes SystemData.dat, not just the player files.
		Save.data.ResetData();
		Assert.False(File.Exists(folder + "/SystemData.dat"));
	}
}
