/*
 * Music and effect tests. They read the AudioSource state and volume of the named sound objects as
 * screens change.
 */
using UnityEngine;
using Xunit;

public class SoundTests : Play
{
	static float Volume(string sound) { return Find(sound).GetComponent<AudioSource>().volume; }

	[Fact]
	public void EachScreenPlaysItsTrackAfterTheOldOneFades()
	{
		Assert.True(Playing("BgmTittle"));
		Host.Tap("BtnAction");
		Host.Wait(10);
		// Within 10 frames the title track fades below 0.3. The map track waits until the title
		// track has stopped.
		Assert.True(Volume("BgmTittle") < 0.3f);
		Assert.False(Playing("BgmMap"));
		Host.Wait(30);
		Assert.False(Playing("BgmTittle"));
		Assert.True(Playing("BgmMap"));
		Host.Tap("BtnAction");
		Host.Wait(5);
		Host.Tap("BtnAction");
		Host.Wait(40);
		Assert.True(Playing("BgmBoss"));
	}

	[Fact]
	public void EventsDipTheMusicAndTheirEndRaisesIt()
	{
		StartQuest(2, 2);
		Host.Wait(200);
		// While the event runs, the map music is held at 0.2. Three back taps end the event, and
		// it returns to 0.3.
		Assert.Equal(0.2f, Volume("BgmMap"), 2);
		Host.Tap("BtnBack");
		Host.Wait(1);
		Host.Tap("BtnBack");
		Host.Wait(1);
		Host.Tap("BtnBack");
		Host.Wait(200);
		Assert.Equal(0.3f, Volume("BgmMap"), 2);
	}

	[Fact]
	public void EffectsPlayAtHalfTheirRate()
	{
		// Indices 0 and 3 play SEcoin and SEaction, whose volumes show the full and half rates.
		SE.sedata.Play(0);
		SE.sedata.Play(3);
		Assert.Equal(1f, Volume("SEcoin"));
		Assert.Equal(0.5f, Volume("SEaction"));
	}
}
