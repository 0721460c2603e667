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
	}
}
