using UnityEngine;
using Xunit;

public class MapTest : WorldTest
{
	[Fact]
	public void MapShowsScoredSpotsAndClickedLevelAndLeavesForTheMenu()
	{
		// With levels 1 and 2 scored, spots 1 to 3 are open and spot 3, the next to play, is drawn
		// as the last spot.
		Save(data => { data.levelHiScore[0] = 1500; data.levelHiScore[1] = 2000; });
		Start();
		Run("press Play", "wait 0.5");
		Assert.Equal("Map", Host.Scene);
		Assert.True(Find("Spot3").activeSelf);
		Assert.False(Find("Spot4").activeSelf);
		Assert.False(Find("Spot18").activeSelf);
		Assert.Equal("spot", Find("Spot2").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("last spot", Find("Spot3").GetComponent<SpriteRenderer>().sprite.name);

		// Spot4 is inactive, so a click on it must open no dialog.
		ClickOn("Spot4");
		Assert.False(Find("LevelDialog").activeSelf);
		ClickOn("Spot2");
		var level = LevelDefs.levelDefs[1];
		Assert.True(Find("LevelDialog").activeSelf);
		// Spot2 is level index 1, so the dialog shows number 2 and the stored 2000.
		Assert.Equal(new[] { "2", level.time.ToString(), level.hint.ToString(), level.bomb.ToString(), level.shuffle.ToString(), "2000" },
			new[] { Text("Level"), Text("Time"), Text("Hints"), Text("Bombs"), Text("Shuffles"), Text("HiScore") });
		Assert.Equal(1, GameGlobals.Instance.CurrentLevel);
		Assert.Equal(Find("Spot2").transform.position, Find("Hero").transform.position);

		Run("key Escape", "wait 0.5");
		Assert.False(Find("LevelDialog").activeSelf);
		Assert.Equal("Map", Host.Scene);
		Run("press Menu", "wait 0.5");
		Assert.Equal("Menu", Host.Scene);
	}

	[Fact]
	public void HeroWalksToTheNextSpotAfterAWinAndCongratsShowOnce()
	{
		// A pending walk starts at spot 1: after 0.3 s the hero is still on the way, and by 0.8 s
		// it stands on spot 2.
		Save(data => { data.levelHiScore[0] = 1500; data.movePlayer = true; });
		Start();
		GameGlobals.Instance.ShowCongrats = true;
		Run("press Play", "wait 0.3");
		Assert.Equal(1, GameGlobals.Instance.CurrentLevel);
		Assert.NotEqual(Find("Spot2").transform.position, Find("Hero").transform.position);
		Assert.True(Find("CongratsDialog").activeSelf);
		Run("wait 0.5");
		Assert.Equal(Find("Spot2").transform.position, Find("Hero").transform.position);
		Assert.False(GameGlobals.Instance.MovePlayer);

		Run("press CloseCongrats", "wait 0.5");
		Assert.False(Find("CongratsDialog").activeSelf);
		// Congrats show once, so coming back to the map must not bring the dialog back.
		Run("press Menu", "wait 0.5", "press Play", "wait 0.5");
		Assert.False(Find("CongratsDialog").activeSelf);
		Assert.Equal(Find("Spot2").transform.position, Find("Hero").transform.position);
	}
}
