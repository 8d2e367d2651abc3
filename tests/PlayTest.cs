using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayTest : WorldTest
{
	// From the map: spot 1 (or the spot given), the level dialog's Play, and the tiles shown.
	void OpenLevel(Level level = null, int index = 0)
	{
		if (level != null)
			LevelDefs.levelDefs[index] = level;
		Start();
		Run("press Play", "wait 0.5");
		ClickOn("Spot" + (index + 1));
		// 1.5 s lets the board's tiles appear before the test looks at them.
		Run("press Play", "wait 1.5");
	}

	static Tile[] Tiles()
	{
		// Only tiles on active objects count, so tiles that went are left out.
		return Host.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Tile>()).Where(t => t != null).ToArray();
	}

	/// <summary>
	/// Rows and columns count from 1: column 2 of row 1 is the second character of the first level
	/// string. Single throws unless exactly one tile sits there.
	/// </summary>
	static Tile At(int row, int column) { return Tiles().Single(t => t.GridY == row && t.GridX == column); }

	static int Active(string prefix) { return Host.Objects.Count(go => go.name.StartsWith(prefix) && go.activeInHierarchy); }

	/// <summary>
	/// The line is a regular expression.
	/// </summary>
	int Count(string line) { return Regex.Matches(Output.ToString(), line).Count; }

	// Clicks equal tiles two by two until a pair goes; a pair that doesn't go is deselected.
	bool MatchAPair()
	{
		foreach (var a in Tiles())
			foreach (var b in Tiles().Where(b => b != a && b.value == a.value))
			{
				Click(a);
				Click(b);
				// A joined pair clears Highlight1; a pair with no path leaves b selected, so a
				// second click on b deselects it.
				if (!Find("Highlight1").activeSelf)
				{
					// 0.3 s lets the pair go before the next search.
					Run("wait 0.3");
					return true;
				}
				Click(b);
			}
		return false;
	}

	[Fact]
	public void LevelIsLaidOutInPairsAndAMatchedPairGoesWithItsPath()
	{
		OpenLevel();
		Assert.Equal("Play", Host.Scene);
		var level = LevelDefs.levelDefs[0];
		var tiles = Tiles();
		Assert.Equal(level.data.Cast<int>().Count(cell => cell > 0), tiles.Length);
		Assert.All(tiles, t => Assert.True(level.data[t.GridY, t.GridX] > 0));
		// Every kind comes in an even number, so the board can be cleared.
		Assert.All(tiles.GroupBy(t => t.value), kind => Assert.Equal(0, kind.Count() % 2));

		Click(tiles[0]);
		Assert.True(Find("Highlight1").activeSelf);
		Click(tiles[0]);
		Assert.False(Find("Highlight1").activeSelf);

		Assert.True(MatchAPair());
		Assert.Equal(tiles.Length - 2, Tiles().Length);
		// One pair scores 100, shown in five digits.
		Assert.Equal("00100", Text("ScoreCount"));
		Assert.Contains("sound: match", Output.ToString());

		// A full board holds more pairs than there are tile kinds, so kinds come round again.
		LevelDefs.levelDefs[0] = new Level(90, 0, 0, 0, Enumerable.Repeat(new string('#', 15), 8).ToArray());
		// Restart builds the board again from the changed definition.
		Run("press Pause", "wait 0.5", "press Restart", "wait 2");
		Assert.Equal(120, Tiles().Length);
		Assert.All(Tiles().GroupBy(t => t.value), kind => Assert.Equal(0, kind.Count() % 2));
	}

	[Fact]
	public void PathsTakeAtMostTwoTurnsThroughEmptyCellsAndLanesAndQuickMatchesAreCombos()
	{
		OpenLevel(new Level(90, 1, 1, 1,
			"...........###.",
			".#..#......###.",
			"...............",
			".#.....#.#.....",
			"...............",
			"....#..#.#.....",
			".##............",
			".##............"));
		// Each row is row, column, kind. Each kind is one pair, placed to need a straight line,
		// one turn, two turns, the lane round the board, or no path.
		int[,] kinds = { { 2, 2, 1 }, { 2, 5, 1 }, { 4, 2, 2 }, { 6, 5, 2 }, { 4, 8, 3 }, { 6, 10, 3 }, { 4, 10, 5 }, { 6, 8, 5 },
			{ 1, 12, 4 }, { 1, 14, 4 }, { 1, 13, 6 }, { 2, 12, 6 }, { 2, 13, 7 }, { 2, 14, 7 }, { 7, 2, 8 }, { 8, 3, 8 }, { 7, 3, 9 }, { 8, 2, 9 } };
		for (int i = 0; i < kinds.GetLength(0); i++)
			At(kinds[i, 0], kinds[i, 1]).value = kinds[i, 2];

		// Diagonal in a block of four: no path, so the second click becomes the selection.
		var blocked = At(8, 3);
		Click(At(7, 2));
		Click(blocked);
		// No tile went: all 18 remain.
		Assert.Equal(18, Tiles().Length);
		Assert.Equal(blocked.transform.position, Find("Highlight1").transform.position);
		// The second click deselects it so the next pairs start clean.
		Click(blocked);

		// Straight, then one turn within 4 s: a combo.
		foreach (var (from, to, dots) in new[] { (At(2, 2), At(2, 5), 2), (At(4, 2), At(6, 5), 3) })
		{
			Click(from);
			Click(to);
			Assert.Equal(dots, Active("Dot"));
		}
		// The second match came within 4 s of the first, so it counts as a combo.
		Assert.Equal(1, Count("sound: combo"));
		Assert.Equal("x2", Text("Combo"));

		// Two turns, after 4 s: no combo.
		Run("wait 4.5");
		Click(At(4, 8));
		Click(At(6, 10));
		Assert.Equal(4, Active("Dot"));
		Assert.Equal(1, Count("sound: combo"));

		// Two turns through the lane above the board, round the tile between.
		var left = At(1, 12);
		Click(left);
		Click(At(1, 14));
		Assert.Equal(4, Active("Dot"));
		// A dot above the top row shows the path left the board through its lane.
		Assert.Contains(Host.Objects, go => go.name.StartsWith("Dot") && go.transform.position.y > left.transform.position.y + 0.5f);
		Run("wait 0.5");
		// Four pairs went: 18 - 8 = 10.
		Assert.Equal(10, Tiles().Length);
		// Four pairs at 100 each; the combo adds nothing here.
		Assert.Equal("00400", Text("ScoreCount"));
	}

	[Fact]
	public void WithNoMoveLeftTheBoardIsRearrangedToHaveOne()
	{
		OpenLevel(new Level(90, 1, 1, 1, ".##..#", ".##..#"));
		// Kinds 1 and 2 sit diagonally in a block of four, so once kind 3 goes no move is left.
		int[,] kinds = { { 1, 2, 1 }, { 2, 3, 1 }, { 1, 3, 2 }, { 2, 2, 2 }, { 1, 6, 3 }, { 2, 6, 3 } };
		for (int i = 0; i < kinds.GetLength(0); i++)
			At(kinds[i, 0], kinds[i, 1]).value = kinds[i, 2];
		Click(At(1, 6));
		Click(At(2, 6));
		Assert.Contains("No more moves", Output.ToString());
		Run("wait 0.3");
		Assert.True(MatchAPair());
		Assert.True(MatchAPair());
		Assert.Empty(Tiles());
	}

	[Fact]
	public void TimeRunsDownTicksInTheLastSecondsAndFailsAtZero()
	{
		// 11 s with two tiles and no bonuses; the test runs the clock out.
		OpenLevel(new Level(11, 0, 0, 0, "#.#"));
		var bar = Find("TimeMask").GetComponent<RectTransform>();
		Run("wait 5");
		// The time bar moves from near -3.6 at full time towards -140.5 at zero.
		Assert.InRange(bar.anchoredPosition.y, -140.5f, -3.6f);
		Assert.False(Find("FailDialog").activeSelf);
		Run("wait 6");
		// Ticks sound only in the last seconds: 9 in 11 s.
		Assert.Equal(9, Count("sound: timetick"));
		Assert.True(Find("FailDialog").activeSelf);
		Assert.Contains("sound: fail", Output.ToString());
		Assert.Equal(-140.5f, bar.anchoredPosition.y);

		Run("press Restart", "wait 1.5");
		Assert.False(Find("FailDialog").activeSelf);
		Assert.Equal(2, Tiles().Length);
		Assert.True(bar.anchoredPosition.y > -20);
	}

	[Fact]
	public void ClearedBoardCountsUpTheWinAndSavesTheHighScore()
	{
		OpenLevel();
		while (MatchAPair())
		{
		}
		Assert.Empty(Tiles());
		Run("wait 0.5");
		Assert.Contains("sound: win", Output.ToString());
		Assert.True(Find("WinDialog").activeSelf);
		// The win counts up from 0.
		Assert.Equal("0", Text("WinTime"));

		// The first Next finishes the count-up and stays on the win dialog; the second leaves for
		// the map.
		Run("press Next", "wait 0.1");
		Assert.Equal("Play", Host.Scene);
		int score = int.Parse(Text("WinScore")), time = int.Parse(Text("WinTime")), combo = int.Parse(Text("WinCombo"));
		// Seven pairs at 100 each.
		Assert.Equal(700, score);
		Assert.Equal("500", Text("WinLevel"));
		Assert.Equal(0, time % 100);
		Assert.InRange(time, 100, 8900);
		Assert.Equal(0, combo % 100);
		// The total adds the 500 level bonus of level 1 to the score, time and combo bonuses, each
		// a multiple of 100.
		int total = score + time + 500 + combo;
		Assert.Equal(total.ToString(), Text("WinTotal"));
		Assert.Equal(total, GameGlobals.Instance.SaveGame.SaveGameData.levelHiScore[0]);
		// The save file holds the new total as the first high score.
		Assert.Contains("\"levelHiScore\":[" + total + ",", System.IO.File.ReadAllText(System.IO.Path.Combine(DataDir, "saveGame.dat")));

		Run("press Next", "wait 1");
		Assert.Equal("Map", Host.Scene);
		Assert.Equal(1, GameGlobals.Instance.CurrentLevel);
		Assert.True(Find("Spot2").activeSelf);
	}

	[Fact]
	public void WinBonusesFollowTheLevelAndCombosAndALowerScoreKeepsTheHighScore()
	{
		// Levels 1 and 2 are scored so spot 3 is open; 999999 is more than this level can give.
		Save(data => { data.levelHiScore[0] = data.levelHiScore[1] = 1; data.levelHiScore[2] = 999999; });
		// Four tiles, two pairs: 200 score, and the quick second match gives the 100 combo bonus.
		OpenLevel(new Level(90, 0, 0, 0, "####"), 2);
		Assert.True(MatchAPair());
		Assert.True(MatchAPair());
		Run("wait 3");
		Assert.Equal("200", Text("WinScore"));
		Assert.Equal("1000", Text("WinLevel"));
		Assert.Equal("100", Text("WinCombo"));
		Assert.Equal(999999, GameGlobals.Instance.SaveGame.SaveGameData.levelHiScore[2]);
	}

	[Fact]
	public void HintMarksAJoinablePairBombRemovesOneAndShuffleSwapsTiles()
	{
		OpenLevel();
		// Pressing twice while a hint shows spends one hint and plays one sound.
		Run("press Hint", "press Hint");
		Assert.Equal("2", Text("HintCount"));
		Assert.Equal(1, Count("sound: hint"));
		var hinted = new[] { Find("Hint1"), Find("Hint2") }.Select(go => go.GetComponent<HintHighlight>().Tile).ToArray();
		Assert.Equal(hinted[0].value, hinted[1].value);
		Click(hinted[0]);
		Click(hinted[1]);
		Assert.False(Find("Hint1").activeSelf);

		Run("wait 0.3", "press Bomb");
		Assert.Equal("2", Text("BombCount"));
		// The bomb removes a pair: 14 - 2 - 2 = 10.
		Assert.Equal(2, Active("Explosion"));
		Run("wait 0.3");
		Assert.Equal(10, Tiles().Length);

		var cells = Tiles().ToDictionary(t => t, t => (t.GridX, t.GridY));
		// Pause is ignored while the shuffle runs.
		Run("press Shuffle", "press Pause");
		Assert.Equal("2", Text("ShuffleCount"));
		Assert.False(Find("PauseDialog").activeSelf);
		Run("wait 2");
		// The same cells stay filled, but at least one tile has moved.
		Assert.Equal(cells.Values.OrderBy(c => c), Tiles().Select(t => (t.GridX, t.GridY)).OrderBy(c => c));
		Assert.Contains(Tiles(), t => cells[t] != (t.GridX, t.GridY));
		Assert.True(MatchAPair());

		// One kind left: the bomb takes the selected first tile (never the last), so a click on the last
		// during the explosion selects it instead of joining it with the tile that goes.
		foreach (var tile in Tiles())
			tile.value = 1;
		Click(Tiles()[0]);
		Run("press Bomb");
		Click(Tiles().Last());
		Run("wait 0.3");
		// 10 - 2 from the match - 2 from the bomb = 6.
		Assert.Equal(6, Tiles().Length);
		Assert.True(Find("Highlight1").activeSelf);
	}

	[Fact]
	public void BonusesWithTheirCountsAtZeroDoNothing()
	{
		OpenLevel(new Level(90, 0, 0, 0, "##.##"));
		Click(At(1, 1));
		// Zero counts: no tile goes, the selection stays, and no sound plays.
		Run("press Hint", "press Bomb", "press Shuffle", "wait 1.5");
		Assert.Equal(4, Tiles().Length);
		Assert.True(Find("Highlight1").activeSelf);
		Assert.DoesNotMatch("sound: (hint|bomb|shuffle)", Output.ToString());
		// Pause still works, so the ignored presses left nothing blocked.
		Run("press Pause");
		Assert.True(Find("PauseDialog").activeSelf);
	}

	[Fact]
	public void PauseStopsTheTimeUntilContinueAndRestartsOrLeaves()
	{
		OpenLevel();
		var bar = Find("TimeMask").GetComponent<RectTransform>();
		Run("press Pause", "wait 0.5");
		Assert.True(Find("PauseDialog").activeSelf);
		var paused = bar.anchoredPosition.y;
		Run("wait 3");
		// The time bar stays still while paused.
		Assert.Equal(paused, bar.anchoredPosition.y);
		Run("toggle Music");
		Assert.Contains("mixer: musicVol = -80", Output.ToString());
		Run("press Continue", "wait 2");
		Assert.False(Find("PauseDialog").activeSelf);
		Assert.True(bar.anchoredPosition.y < paused);

		Run("key Escape", "wait 0.5");
		Assert.True(Find("PauseDialog").activeSelf);
		paused = bar.anchoredPosition.y;
		// Escape also closes the pause dialog and lets time run again.
		Run("key Escape", "wait 1");
		Assert.True(bar.anchoredPosition.y < paused);
		// Losing focus pauses the game and opens the dialog.
		Run("pause on", "wait 0.5");
		Assert.True(Find("PauseDialog").activeSelf);

		var tiles = Tiles();
		Run("press Restart", "wait 2");
		Assert.False(Find("PauseDialog").activeSelf);
		Assert.Equal(tiles.Length, Tiles().Length);
		// Restart builds new tile objects.
		Assert.DoesNotContain(tiles, Tiles().Contains);

		Run("key Escape", "wait 0.5", "press Menu", "wait 0.5");
		Assert.Equal("Menu", Host.Scene);
	}
}
