/*
 * Checks the title screen's object dump from Host.Show and the fresh save defaults. It then loads
 * a CSV table written into the Resources folder through TextLoad.
 */
using System;
using System.IO;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void StartsFreshOnTheTitleScreenWithItsMusic()
	{
		Host.Wait(30);
		string screen = Host.Show();
		foreach (string part in new[] { "Tittle", "TittleBack", "BtnLink", "BtnSound", "BtnReset", "BtnHelp", "BtnBack" })
			Assert.Contains("UI/" + part + " ", screen);
		Assert.Contains("UI/VersionName (0, 0) \"" + UnityEngine.Application.version + "\"", screen);
		Assert.Contains("sound BgmTittle 0.3", screen);
		Assert.Equal(1, Save.data.sound_on);
		Assert.Equal(1, (int)Save.data.quest_data[0]);

		string table = Path.Combine(AppContext.BaseDirectory, "Resources", "Text", "BlankLine.txt");
		// The blank line is skipped, the empty field loads as "", and the numbers load as ints.
		// LoadWide then reports the row width of 3.
		File.WriteAllText(table, "5,,7\n\n8,9,10\n");
		TextLoad load = Find("GameSystem").GetComponent<TextLoad>();
		Assert.Equal(new object[] { 5, "", 7, 8, 9, 10 }, load.Load("BlankLine").ToArray());
		Assert.Equal(3, load.LoadWide());
		File.Delete(table);
	}
}
