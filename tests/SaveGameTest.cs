using System.IO;
using Xunit;

public class SaveGameTest : WorldTest
{
	string SaveFile { get { return Path.Combine(DataDir, "saveGame.dat"); } }

	[Fact]
	public void FirstStartWritesDefaultsAndNextStartReadsAChangeBack()
	{
		SaveGame.Instance.Load();
		Assert.True(File.Exists(SaveFile));
		Assert.True(SaveGame.Instance.SaveGameData.musicOn);

		SaveGame.Instance.SaveGameData.musicOn = false;
		SaveGame.Instance.SaveGameData.levelHiScore[2] = 1234;
		SaveGame.Instance.Save(true);

		UnityEngine.Host.Reset();
		SaveGame.Instance.Load();
		Assert.False(SaveGame.Instance.SaveGameData.musicOn);
		Assert.Equal(1234, SaveGame.Instance.SaveGameData.levelHiScore[2]);
	}

	[Theory]
	[InlineData("")]
	[InlineData("{\"musicOn\": tru")]
	public void EmptyOrMalformedFileGivesDefaultsWrittenAtOnce(string text)
	{
		File.WriteAllText(SaveFile, text);
		SaveGame.Instance.Load();
		Assert.True(SaveGame.Instance.SaveGameData.musicOn);
		Assert.Equal(18, SaveGame.Instance.SaveGameData.levelHiScore.Length);
		Assert.Contains("\"musicOn\":true", File.ReadAllText(SaveFile));
	}

	[Fact]
	public void SaveWritesOnlyWhenDirtyOrForced()
	{
		SaveGame.Instance.Load();
		SaveGame.Instance.SaveGameData.currentLevel = 5;
		SaveGame.Instance.Save();
		Assert.Contains("\"currentLevel\":0", File.ReadAllText(SaveFile));
		SaveGame.Instance.Dirty = true;
		SaveGame.Instance.Save();
		Assert.Contains("\"currentLevel\":5", File.ReadAllText(SaveFile));
	}
}
