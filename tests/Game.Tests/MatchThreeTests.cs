using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>The match-three child of bonus level 5: board, swaps, bombs, goals, hints, win, loss, test board.</summary>
public class MatchThreeTests
{
	static readonly string[] COLOURS = { "MatchWhite", "MatchBlue", "MatchRed", "MatchGreen", "MatchPurple", "MatchYellow" };

	/// <summary>
	/// A returning player with ten hints opens bonus level 5 on its match-three child, as the map's bonus button
	/// does; variant changes the level's attributes before the scene starts, as another scenario entry would.
	/// The level's help is closed.
	/// </summary>
	static void Level(Play play, int gameType = 0, Action<LevelController.MatchThreeAttributes> variant = null, bool helpSeen = true)
	{
		play.ToLevel(1, -1, gameType);
		GameState.Set("hints_count", 10f);
		if (helpSeen) GameState.Set("match_long_help_shown");
		LevelController.StartLevel(5, 1);
		if (variant != null) variant(LevelController.matchThreeAttributes);
		// The generator reads isTestMatch once per run (a static initialiser); each test stands for a fresh run.
		typeof(MatchThreeGenerator).GetField("_isTestMatch", BindingFlags.NonPublic | BindingFlags.Static)
			.SetValue(null, LevelController.matchThreeAttributes.isTestMatch);
		play.Frames();
		if (helpSeen && play.TopName == "message_dialog") play.Click("m_btnOk");
	}

	static void TestBoard(LevelController.MatchThreeAttributes a)
	{
		a.isTestMatch = true;
	}

	/// <summary>The piece shown in that cell of the 7x11 board (row 0 at the top).</summary>
	static Chips At(int row, int column)
	{
		return GameObject.Find("chips").GetComponentsInChildren<Chips>()
			.Single(c => c.Row == row && c.Column == column && c.GetComponent<MeshRenderer>().enabled);
	}

	static string[,] Board()
	{
		string[,] tags = new string[7, 11];
		for (int r = 0; r < 7; r++) for (int c = 0; c < 11; c++) tags[r, c] = At(r, c).tag;
		return tags;
	}

	static bool HasLine(string[,] b)
	{
		for (int r = 0; r < 7; r++)
			for (int c = 0; c < 11; c++)
				if (b[r, c].StartsWith("Match") && (c < 9 && b[r, c] == b[r, c + 1] && b[r, c] == b[r, c + 2]
					|| r < 5 && b[r, c] == b[r + 1, c] && b[r, c] == b[r + 2, c])) return true;
		return false;
	}

	/// <summary>Frames until the turn is over: input is back, the level-complete panel is in or a dialog is up.</summary>
	static void Settle(Play play)
	{
		for (int i = 0; i < 600 && play.TopName == "scene_match_three" && Scene.CurrentScene.m_inputBlocker.gameObject.activeSelf
			&& IngamePanel.instance.m_levelCompletePanel.transform.localScale.x != 0.7f; i++) play.Frames(1);
		play.Frames(1);
	}

	/// <summary>Press on one piece, drag into its neighbour, let go; the turn plays out.</summary>
	static void Swap(Play play, int row, int column, int toRow, int toColumn)
	{
		MouseResponder to = At(toRow, toColumn).GetComponent<MouseResponder>();
		play.Press(At(row, column).GetComponent<MouseResponder>());
		play.Enter(to);
		play.Release();
		Settle(play);
	}

	/// <summary>The panel's match hint, then a press on the piece.</summary>
	static void Erase(Play play, Chips chip)
	{
		play.Click("m_matchHint");
		play.Press(chip.GetComponent<MouseResponder>());
		play.Release();
		Settle(play);
	}

	/// <summary>A designer's testMatch.xml in root, beside the data folder, which the game prefers to its own.</summary>
	static void DesignerBoard(Play play, string root, IEnumerable<int> cells)
	{
		Directory.CreateDirectory(Path.Combine(root, "Assets"));
		Directory.CreateSymbolicLink(Path.Combine(root, "Assets", "Resources"), Path.Combine(Application.dataPath, "Resources"));
		File.WriteAllText(Path.Combine(root, "testMatch.xml"), "<game><levels>" + string.Join(",", cells) + "</levels></game>");
		StandIn.SetPaths(Path.Combine(root, "Assets"), play.data);
	}

	static string Panel(Func<IngamePanel, LocalizedText> text)
	{
		return text(IngamePanel.instance).Text;
	}

	[Fact]
	public void TheBoardIsDealtFromTheSixColoursWithoutLinesAndThePanelCountsTheGoals()
	{
		using (Play play = new Play())
		{
			Level(play, helpSeen: false);
			// The search for a possible move swaps only in its copy of the board, which is not heard.
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "swap_fishek");
			Transform tutorial = play.Control("m_buttonOk").transform.parent;
			Assert.Equal("Swap two chips next to each other to make a line of three.", tutorial.GetComponentsInChildren<TextMesh>().First(t => t.name == "m_text").text);
			play.Click("m_buttonOk");
			Assert.Equal(Localization.GetString("help_match_1", "help"), play.Text("m_text"));
			play.Click("m_btnOk");

			string[,] board = Board();
			Assert.False(HasLine(board));
			int[] counts = COLOURS.Select(t => board.Cast<string>().Count(b => b == t)).ToArray();
			Assert.Equal(new[] { 13, 13, 13, 13, 13, 12 }, counts);
			foreach (Chips chip in GameObject.Find("chips").GetComponentsInChildren<Chips>())
				Assert.Equal((Array.IndexOf(COLOURS, chip.tag) + 1).ToString(), chip.GetComponent<Sprite>().texture.name);

			Assert.Equal("20", Panel(p => p.t_moves_Num_matchThree));
			Assert.Equal("10", Panel(p => p.t_firstCTof_Num));
			Assert.Equal("1", IngamePanel.instance.s_firstCToF_Icon.texture.name);
			Assert.False(GameElement.IsShown(IngamePanel.instance.t_anchor_Num));
			Assert.False(GameElement.IsShown(IngamePanel.instance.t_tiles_num_matchThree));
		}
	}

	[Fact]
	public void ASwapThatMakesALineClearsScoresAndRefillsOtherwiseItIsUndone()
	{
		using (Play play = new Play())
		{
			Level(play, variant: TestBoard);
			Chips white = At(0, 0), blue = At(0, 1);
			Swap(play, 0, 0, 0, 1);
			play.Wait(0.5f);
			Assert.Same(white, At(0, 0));
			Assert.Same(blue, At(0, 1));
			Assert.Equal(new Vector3(351, 922, -500), white.transform.localPosition);
			Assert.Equal("20", Panel(p => p.t_moves_Num_matchThree));

			Chips[] line = { At(4, 1), At(5, 0), At(6, 0) };
			Swap(play, 4, 1, 4, 0);
			Assert.All(line, c => Assert.False(c));
			string[,] board = Board();
			Assert.False(HasLine(board));
			Assert.Equal("21", Panel(p => p.t_moves_Num_matchThree));
			Assert.True(LevelController.currentScore >= 30);
			Assert.Equal(LevelController.currentScore.ToString(), Panel(p => p.m_textCurrentScore));
		}
	}

	[Theory]
	[InlineData(2, 8, 3, 8, "FourDestroy", 1)]
	[InlineData(0, 3, 1, 3, "FiveDestroy", 2)]
	public void ALongerLineLeavesABombThatADoubleClickSetsOff(int row, int column, int toRow, int toColumn, string type, int radius)
	{
		using (Play play = new Play())
		{
			Level(play, variant: TestBoard);
			Swap(play, row, column, toRow, toColumn);
			Chips bomb = At(toRow, toColumn);
			Assert.Equal("Bomb", bomb.tag);
			Assert.Equal(type, bomb.Type);

			// The blast is bombExplosion's pattern for that size: (2 radius + 1)^2 cells row by row, 1 = hit.
			string file = File.ReadAllText(Path.Combine(Application.dataPath, "Resources/match_three/bombExplosion/bombExplosion.xml"));
			int[] pattern = XElement.Parse(file).Element("explosions").Elements().ElementAt(radius - 1)
				.Attribute("expl").Value.Split(',').Select(int.Parse).ToArray();
			List<Chips> hit = new List<Chips>(), spared = new List<Chips>();
			for (int i = 0, side = 2 * radius + 1; i < pattern.Length; i++)
			{
				int r = toRow + i / side - radius, c = toColumn + i % side - radius;
				if (r >= 0 && r < 7 && c >= 0 && c < 11) (pattern[i] > 0 ? hit : spared).Add(At(r, c));
			}
			Assert.Contains(bomb, hit);
			play.Click(bomb.GetComponent<MouseResponder>());
			play.Click(bomb.GetComponent<MouseResponder>());
			play.Wait(0.8f);
			Assert.All(hit, c => Assert.False(c.GetComponent<MeshRenderer>().enabled));
			Assert.All(spared, c => Assert.True(c.GetComponent<MeshRenderer>().enabled));
			Settle(play);
			Assert.All(hit, c => Assert.False(c));
			Assert.False(HasLine(Board()));
		}
	}

	[Fact]
	public void GoalsCountDownAsTheirChipsClearAndAnyGoalAtZeroWins()
	{
		using (Play play = new Play())
		{
			Level(play, variant: a => { a.isTestMatch = true; a.isTiles = true; a.isEmptyTiles = true; a.tilesLevelNum = 1; });
			Assert.Equal("1", Panel(p => p.t_tiles_num_matchThree));
			Assert.Equal("4", Panel(p => p.t_Empty_tiles_num_matchThree));
			Assert.True(GameElement.IsShown(IngamePanel.instance.t_Empty_tiles_num_matchThree));

			// The white line down column 0 uncovers both cells of the hidden tile (matchTiles level_1).
			Swap(play, 4, 1, 4, 0);
			Assert.True(int.Parse(Panel(p => p.t_firstCTof_Num)) <= 7);
			Assert.Equal("0", Panel(p => p.t_tiles_num_matchThree));
			Assert.True(int.Parse(Panel(p => p.t_Empty_tiles_num_matchThree)) <= 2);
			Assert.Equal(new Vector3(0.7f, 0.7f, 1), IngamePanel.instance.m_levelCompletePanel.transform.localScale);
		}
	}

	[Fact]
	public void ThePanelsMatchHintErasesAChipForAHint()
	{
		using (Play play = new Play())
		{
			Level(play, variant: TestBoard);
			// Column 1 falls into a white line, cleared in a second round that costs nothing more.
			Chips chip = At(6, 1), white = At(4, 1);
			Erase(play, chip);
			Assert.False(white);
			Assert.False(chip);
			Assert.Equal(9, LevelController.hintsCount);
			Assert.Equal("9", Panel(p => p.m_textHintsCount));
			Assert.Equal("20", Panel(p => p.t_moves_Num_matchThree));
			Assert.False(IngamePanel.instance.s_match_hint_anim.GetComponent<MeshRenderer>().enabled);

			// Without a hint left the panel's hint is not armed.
			LevelController.hintsCount = 0;
			play.Click("m_matchHint");
			Assert.False(IngamePanel.instance.s_match_hint_anim.GetComponent<MeshRenderer>().enabled);
		}
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void AWonLevelSetsOffItsBombsThenScoresAndEnds(int gameType)
	{
		using (Play play = new Play())
		{
			Level(play, gameType, a => { a.isTestMatch = true; a.countFirstCToF = 3; });
			Swap(play, 2, 8, 3, 8);
			Chips bomb = At(3, 8);
			Swap(play, 4, 1, 4, 0);
			Assert.Equal("0", Panel(p => p.t_firstCTof_Num));
			Assert.Equal(new Vector3(0.7f, 0.7f, 1), IngamePanel.instance.m_levelCompletePanel.transform.localScale);
			Assert.True(bomb);
			play.Wait(10);
			Assert.False(bomb);
			Assert.Equal("scene_endlevel", play.TopName);
			// No hint used: +500; casual: + the three-star score (100), timed: + 250 a move left (18); + the longest combo.
			int score = LevelController.matchThreeAttributes.matchScore + 500 + (gameType == 0 ? 100 : 18 * 250)
				+ MatchThreeGenerator.stats.longestCombo;
			Assert.Equal(score, Convert.ToInt32(GameState.Get("stats_levelscore")));
			Assert.Equal(score, Convert.ToInt32(GameState.Get("level_5_score")));
			Assert.True(GameState.Has("level_5_completed"));
			Assert.Equal("5", GameState.Get("max_level").ToString());
		}
	}

	[Fact]
	public void InTheTimedModeRunningOutOfMovesRestartsTheLevel()
	{
		using (Play play = new Play())
		{
			Level(play, 1, a => { a.isTestMatch = true; a.moves = 1; });
			Assert.Equal("1", Panel(p => p.t_moves_Num_matchThree));
			Chips chip = At(0, 0);
			Swap(play, 4, 1, 4, 0);
			Assert.Equal("0", Panel(p => p.t_moves_Num_matchThree));
			Assert.Equal(Localization.GetString("moves_over", "common"), play.Text("m_text"));
			play.Click("m_btnOk");
			Assert.False(chip);
			Assert.Equal("20", Panel(p => p.t_moves_Num_matchThree));
		}
	}

	[Fact]
	public void WithIsTestMatchTheBoardIsReadFromTestMatch()
	{
		using (Play play = new Play())
		{
			Level(play, variant: TestBoard);
			string file = File.ReadAllText(Path.Combine(Application.dataPath, "Resources/match_three/testMatch.xml"));
			int[] cells = XElement.Parse(file).Element("levels").Value.Split(',').Select(int.Parse).ToArray();
			string[,] board = Board();
			for (int i = 0; i < 77; i++) Assert.Equal(COLOURS[cells[i]], board[i / 11, i % 11]);
		}
	}

	// ---------------------------------------------------------------- rules the jobs rest on

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ASwapOrThePaidHintAlsoSetsABombOff(bool hint)
	{
		using (Play play = new Play())
		{
			Level(play, variant: TestBoard);
			Swap(play, 2, 8, 3, 8);
			Chips bomb = At(3, 8);
			Chips under = At(4, hint ? 8 : 7);
			if (hint) Erase(play, bomb);
			else Swap(play, 3, 8, 3, 7);
			Assert.False(bomb);
			Assert.False(under);
			Assert.Equal(hint ? 9 : 10, LevelController.hintsCount);
		}
	}

	[Fact]
	public void ABombInTheRangeOfAnotherGoesOffWithItAndEachChipCountsOnce()
	{
		string root = Path.Combine(Path.GetTempPath(), "m3-" + Guid.NewGuid().ToString("N"));
		try
		{
			using (Play play = new Play())
			{
				// Green drops into row 6 for a line of five, then red moves into column 3 for a line of four.
				DesignerBoard(play, root, new[] { 0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 2, 3, 4, 5, 0, 1, 2, 3, 4, 5, 0, 4, 5, 0, 1, 2, 3, 4, 5,
					0, 1, 2, 0, 1, 2, 1, 4, 5, 0, 1, 2, 3, 4, 2, 3, 4, 5, 0, 1, 2, 3, 4, 5, 0, 4, 5, 3, 1, 2, 3, 4, 5, 0, 1, 2, 3, 3, 1, 3,
					3, 5, 0, 1, 2, 3, 4 });
				Level(play, variant: a => { a.isTestMatch = true; a.firstCToF = 6; a.countFirstCToF = 20; });
				Swap(play, 5, 2, 6, 2);
				Swap(play, 5, 2, 5, 3);
				Chips five = At(6, 2), four = At(6, 3);
				Assert.Equal(new[] { "FiveDestroy", "FourDestroy" }, new[] { five.Type, four.Type });
				List<Chips> yellow = GameObject.Find("chips").GetComponentsInChildren<Chips>().Where(c => c.tag == "MatchYellow").ToList();
				int goal = int.Parse(Panel(p => p.t_firstCTof_Num));
				play.Click(five.GetComponent<MouseResponder>());
				play.Click(five.GetComponent<MouseResponder>());
				play.Wait(0.8f);
				Assert.False(four.GetComponent<MeshRenderer>().enabled);
				int hit = yellow.Count(c => !c.GetComponent<MeshRenderer>().enabled);
				Assert.Equal(3, hit);
				Assert.Equal(goal - hit, int.Parse(Panel(p => p.t_firstCTof_Num)));
			}
		}
		finally
		{
			if (Directory.Exists(root)) Directory.Delete(root, true);
		}
	}

	[Fact]
	public void AnAnchorIsCollectedOnTheLastRow()
	{
		using (Play play = new Play())
		{
			Level(play, variant: a => { a.isTestMatch = true; a.isAnchor = true; a.anchorsOnLevel = 1; a.anchorsOnMoment = 1; });
			Assert.Equal("1", Panel(p => p.t_anchor_Num));
			Chips anchor = GameObject.Find("chips").GetComponentsInChildren<Chips>().Single(c => c.tag == "Anchor");
			Assert.Equal(0, anchor.Row);
			// Hints erase the chips under it until it reaches the bottom row.
			while (anchor && anchor.Row < 6)
			{
				Erase(play, At(6, anchor.Column));
			}
			Assert.False(anchor);
			Assert.Equal("0", Panel(p => p.t_anchor_Num));
			Assert.Equal(new Vector3(0.7f, 0.7f, 1), IngamePanel.instance.m_levelCompletePanel.transform.localScale);
		}
	}

	[Fact]
	public void EmptyTilesCountEveryGrassHitAndWinAtZero()
	{
		using (Play play = new Play())
		{
			Level(play, variant: a => { a.isTestMatch = true; a.isEmptyTiles = true; a.tilesLevelNum = 1; });
			Swap(play, 4, 1, 4, 0);
			Assert.Equal("2", Panel(p => p.t_Empty_tiles_num_matchThree));
			// The grass left takes two hits, one a match although its cell's title has two parts: the first
			// turns it into one-hit grass.
			Sprite grass = GameObject.Find("grassParent").GetComponentsInChildren<Sprite>().Single();
			Erase(play, At(6, 1));
			Assert.Equal("1", Panel(p => p.t_Empty_tiles_num_matchThree));
			Assert.Equal("1", grass.texture.name);
			Erase(play, At(6, 1));
			Assert.Equal("0", Panel(p => p.t_Empty_tiles_num_matchThree));
			Assert.False(grass);
			Assert.Equal(new Vector3(0.7f, 0.7f, 1), IngamePanel.instance.m_levelCompletePanel.transform.localScale);
		}
	}

	[Fact]
	public void ABoardWithNoMoveLeftSaysSoAndRestarts()
	{
		string root = Path.Combine(Path.GetTempPath(), "m3-" + Guid.NewGuid().ToString("N"));
		try
		{
			using (Play play = new Play())
			{
				// No swap makes a line.
				DesignerBoard(play, root, Enumerable.Range(0, 77).Select(i => (2 * (i / 11) + i % 11) % 6));
				Level(play, variant: TestBoard);
				Assert.Equal("MatchGreen", At(0, 3).tag);
				Chips chip = At(0, 0);
				Assert.Equal(Localization.GetString("no_more_potential_matches", "common"), play.Text("m_text"));
				play.Click("m_btnOk");
				Assert.False(chip);
				Assert.Equal("scene_match_three", Scene.CurrentScene.name);
			}
		}
		finally
		{
			if (Directory.Exists(root)) Directory.Delete(root, true);
		}
	}
}
