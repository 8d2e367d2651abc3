/*
 * Checks the save file in each test's own data folder: a first start writes the defaults, an empty
 * or broken file is replaced by defaults at once, a change made through the menu is read back on
 * the next start, and Save writes only when Dirty is set.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveGameTest : WorldTest
{
	string SaveFile { get { return Path.Combine(DataDir, "saveGame.dat"); } }

	[Fact]
	public void FirstStartWritesDefaultsAndNextStartReadsAChangeBack()
	{
		Start();
		Assert.Contains("\"musicOn\":true", File.ReadAllText(SaveFile));

		Run("toggle Music", "press Play");
		// Resetting the host and clearing Output makes the second Start read only the file, so the
		// mixer line checked below comes from the loaded music setting.
		Host.Reset();
		Output.GetStringBuilder().Clear();
		Start();
		Assert.False(GameGlobals.Instance.MusicOn);
		Assert.Contains("mixer: musicVol = -80", Output.ToString());
	}

	[Theory]
	[InlineData("")]
	[InlineData("{\"musicOn\": tru")]
	public void EmptyOrMalformedFileGivesDefaultsWrittenAtOnce(string text)
	{
		File.WriteAllText(SaveFile, text);
		Start();
		Assert.True(GameGlobals.Instance.MusicOn);
		Assert.Equal(18, GameGlobals.Instance.SaveGame.SaveGameData.levelHiScore.Length);
		Assert.Contains("\"musicOn\":true", File.ReadAllText(SaveFile));
	}

	[Fact]
	public void SaveWritesOnlyWhenDirtyOrForced()
	{
		Start();
		var saveGame = GameGlobals.Instance.SaveGame;
		saveGame.SaveGameData.currentLevel = 5;
		saveGame.Save();
		// Without Dirty set, this Save leaves the file holding the currentLevel of 0 written at
		// start.
		Assert.Contains("\"currentLevel\":0", File.ReadAllText(SaveFile));
		saveGame.Dirty = true;
		saveGame.Save();
		Assert.Contains("\"currentLevel\":5", File.ReadAllText(SaveFile));
	}
}
