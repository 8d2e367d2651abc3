using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTest : WorldTest
{
	[Fact]
	public void StartSetsUpTheGlobalsAndReachesTheMenuWithItsMusic()
	{
		Start();
		Assert.Equal("Menu", Host.Scene);
		Assert.Equal("menu", GameGlobals.Instance.MusicPlayer.CurrentMusicClip.name);
		Assert.True(File.Exists(Path.Combine(DataDir, "saveGame.dat")));
		// Music defaults to on, which sets the mixer to 0; turned off, it is -80.
		Assert.Contains("mixer: musicVol = 0", Output.ToString());
		Assert.Contains("sound: branch", Output.ToString());
	}

	[Fact]
	public void MusicToggleSetsMixerAndSaveHelpLeadsToHelpAndEscapeQuits()
	{
		Start();
		Run("toggle Music");
		Assert.Contains("mixer: musicVol = -80", Output.ToString());
		Assert.False(GameGlobals.Instance.SaveGame.SaveGameData.musicOn);
		Run("wait 5");
		Assert.Contains("sound: wood", Output.ToString());

		Run("press Help", "wait 0.5");
		Assert.Equal("Help", Host.Scene);

		// A fresh start, so Escape is pressed on the menu itself.
		Host.Reset();
		Start();
		Run("key Escape");
		Assert.False(Host.Running);
	}

	[Fact]
	public void PlayingMusicIsNotRestartedAndUnknownSoundPlaysNothing()
	{
		Start();
		Host.Load("Menu");
		Run("wait 0.1");
		// Two parts mean "music: menu" was written once: reloading the menu with its clip playing
		// must not start it again.
		Assert.Equal(2, Output.ToString().Split("music: menu").Length);

		var before = Output.ToString().Length;
		GameGlobals.Instance.PlaySound("no such sound");
		Assert.Equal(before, Output.ToString().Length);
		GameGlobals.Instance.PlaySoundRnd(new[] { "wood1", "wood2" });
		Assert.Matches("sound: wood[12]", Output.ToString().Substring(before));
	}

	[Theory]
	[InlineData("cs-CZ", true)]
	[InlineData("de-DE", false)]
	public void SupportedSystemLanguageIsTaken(string culture, bool taken)
	{
		// The culture is restored in finally so a failing start leaves other tests on the system
		// culture.
		var system = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		try
		{
			Start();
		}
		finally
		{
			CultureInfo.CurrentUICulture = system;
		}
		Assert.Equal(taken, Output.ToString().Contains("language: cs"));
		// An unsupported culture writes no language line at all.
		Assert.Equal(taken, Output.ToString().Contains("language:"));
	}
}
