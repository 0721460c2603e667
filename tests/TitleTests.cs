/*
 * Tests of the title screen. The sound and help toggles write SystemData.dat, and reset asks
 * through a dialog before wiping the folder and replacing Save.data. The link prints its URL to
 * the console, and the back button and the Escape key request a quit.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : Play
{
	[Fact]
	public void SoundButtonSilencesMusicAndEffectsAndBringsThemBack()
	{
		Host.Tap("BtnSound");
		Assert.Equal(0, Save.data.sound_on);
		Assert.True(File.Exists(folder + "/SystemData.dat"));
		// Turning sound off stops the title music at once. Later, the help tap plays no effect
		// sound.
		Assert.False(Playing("BgmTittle"));
		Host.Wait(40);
		Host.Tap("BtnHelp");
		Assert.False(Playing("SEaction"));
		Host.Tap("BtnSound");
		Assert.Equal(1, Save.data.sound_on);
		Assert.True(Playing("BgmTittle"));
	}

	[Fact]
	public void HelpButtonFlipsHelpAndItsFrame()
	{
		Vector2 on = Frame("BtnHelp");
		Host.Tap("BtnHelp");
		Assert.Equal(0, Save.data.help_on);
		Assert.True(File.Exists(folder + "/SystemData.dat"));
		Host.Wait(1);
		Assert.NotEqual(on, Frame("BtnHelp"));
	}

	[Fact]
	public void ResetAsksFirstThenDeletesTheSavesAndStartsAgain()
	{
		Save.data.money = 500;
		Save.data.SavePlayerData();
		Save.data.SaveSystemData();
		Host.Tap("BtnReset");
		Assert.True(Drawn("BtnOk"));
		Host.Tap("BtnNg");
		Assert.False(Drawn("BtnOk"));
		Assert.True(File.Exists(folder + "/PlayerData1.dat"));

		// Reset replaces Save.data with a new instance, so references taken earlier point at the
		// old data.
		Save old = Save.data;
		Host.Tap("BtnReset");
		Host.Tap("BtnOk");
		Assert.Empty(Directory.GetFiles(folder));
		Host.Wait(2);
		Assert.NotSame(old, Save.data);
		Assert.Equal(0, Save.data.money);
		Assert.True(Drawn("Tittle"));
	}

	[Fact]
	public void LinkOpensTheStore()
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured to read the URL message. It is restored in finally, so a tap
		// that throws doesn't leave later output going into the buffer.
		Console.SetOut(output);
		try {
			Host.Tap("BtnLink");
		} finally {
			Console.SetOut(console);
		}
		Assert.StartsWith("open URL: https://", output.ToString());
	}

	[Fact]
	public void BackButtonQuits()
	{
		Host.Tap("BtnBack");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void BackKeyQuitsOnReleaseUnlessTheDialogIsShown()
	{
		Host.Tap("BtnReset");
		// Escape pressed while the reset dialog is open does not quit.
		Host.Key(KeyCode.Escape);
		Host.Wait(1);
		Assert.False(Engine.QuitRequested);
		Host.Tap("BtnNg");
		Host.Key(KeyCode.Escape);
		Assert.False(Engine.QuitRequested);
		// The quit happens only on the frame after the key, when it is released.
		Host.Wait(1);
		Assert.True(Engine.QuitRequested);
	}
}
