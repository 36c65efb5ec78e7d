/*
 * Plays the three minigame kinds through Play and reads their static state: MemoryGenerator's
 * cells and timer, slider pieces found by name through MouseResponder, and the puzzle's skip
 * button. Small helpers open memory pairs, read saved GameState values as floats, start levels,
 * and find the slider grid's gap and its neighbours by position. Tests usually open level 1 with
 * ToLevel first, set GameState values, and then call Start so that the new level reads them.
 * Scores, completion flags and hint or sand-watch counts are checked once the level has ended.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Memory (bonus level 5, first game), sliders (level 9) and puzzle (level 13).</summary>
public class MinigameTests
{
	static void OpenPair(Play play, string pairID)
	{
		// The matching cells are copied with ToList before clicking, because each click changes
		// isOpened, which a lazy Where would otherwise read mid-loop.
		foreach (MemoryGenerator.Cell cell in MemoryGenerator.gameCells.Where(c => c.pairID == pairID && !c.isOpened).ToList()) play.Click(cell.backImage);
	}

	static void OpenAllPairs(Play play)
	{
		// Pair IDs are collected once and made distinct, so each pair gets one OpenPair call, and
		// cards already open are skipped by OpenPair's isOpened filter.
		foreach (string pair in MemoryGenerator.gameCells.Select(c => c.pairID).Distinct().ToList()) OpenPair(play, pair);
	}

	static float Saved(string key)
	{
		// Whatever number type GameState.Get returns, its text is parsed into a float, so every
		// check compares floats.
		return float.Parse(GameState.Get(key).ToString());
	}

	/// <summary>Starts a level as the map does, after the test has set the saved state it needs.</summary>
	static void Start(Play play, int level, int index = -1)
	{
		// A negative index means no game index, so the one-argument StartLevel is called; bonus
		// level 5 is started with index 0. Frames then lets the level load before the test acts.
		if (index < 0) LevelController.StartLevel(level);
		else LevelController.StartLevel(level, index);
		play.Frames();
	}

	[Fact]
	public void MemoryAllPairsFoundWinsTheBonusGame()
	{
		using (Play play = new Play())
		{
			play.ToLevel(5, 0);
			Assert.Equal("Turn the cards over two at a time and find the pairs.", play.Text("m_text"));
			play.Click("m_btnOk");
			// layers="21": two pairs on layer 0, one on layer 1, all face down.
			Assert.Equal(new[] { 0, 0, 0, 0, 1, 1 }, MemoryGenerator.gameCells.Select(c => c.layer));
			Assert.DoesNotContain(MemoryGenerator.gameCells, c => c.isOpened);
			OpenAllPairs(play);
			Assert.All(MemoryGenerator.gameCells, c => Assert.True(c.isOpened));
			// The 3.5 s wait lets the win finish before scene_endlevel is checked.
			play.Wait(3.5f);
			Assert.Equal("scene_endlevel", play.TopName);
			// 3 pairs x 5, 500 without hints, the game's three-star score 100.
			Assert.Equal(615f, Saved("level_5_score"));
			Assert.True(GameState.Has("level_5_completed"));
		}
	}

	[Fact]
	public void MemoryCardsTurnBackHintsCostTheBonusAndTotalsAreKept()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1);
			// Level 1 is opened first so that a game is under way. The hint count and score total
			// set here are then read by the memory level started next.
			GameState.Set("hints_count", 3f);
			GameState.Set("score_total", 1000f);
			Start(play, 5, 0);
			play.Click("m_btnOk");
			List<MemoryGenerator.Cell> cells = MemoryGenerator.gameCells;
			MemoryGenerator.Cell a = cells[0];
			MemoryGenerator.Cell other = cells.First(c => c.layer == 0 && c.pairID != a.pairID);
			MemoryGenerator.Cell twin = cells.First(c => c != a && c.pairID == a.pairID);
			// With a and another layer-0 card face up, the click on a's twin is ignored, because
			// two cards are already open. After one second the unmatched pair turns back, and 3
			// pairs are still left.
			play.Click(a.backImage);
			play.Click(other.backImage);
			play.Click(twin.backImage);
			Assert.True(a.isOpened && other.isOpened && !twin.isOpened);
			play.Wait(1);
			Assert.False(a.isOpened || other.isOpened);
			Assert.Equal("3", IngamePanel.instance.m_textPairsLeft.Text);

			// A paid hint circles the pair of the top layer whose first card is turned.
			play.Wait(3);
			// cells[4] and cells[5] form the single layer-1 pair, following the layer order
			// checked in the first memory test. The childCount check finds the circle on both of
			// them and on no other card.
			play.Click(cells[4].backImage);
			play.Click("m_hintButton");
			Assert.All(cells, c => Assert.Equal(c.layer == 1 ? 1 : 0, c.backImage.transform.childCount));
			play.Click(cells[5].backImage);
			// Once the layer-1 pair and a's pair are found, 1 pair is left.
			OpenPair(play, a.pairID);
			Assert.Equal("1", IngamePanel.instance.m_textPairsLeft.Text);
			OpenAllPairs(play);
			play.Wait(3.5f);
			Assert.Equal("scene_endlevel", play.TopName);
			// With a hint used, the 500 bonus is lost: 3 pairs x 5 plus the three-star 100 make
			// 115. score_total gains only the 15 pair points, going from 1000 to 1015, and hints
			// fall from 3 to 2.
			Assert.Equal(115f, Saved("level_5_score"));
			Assert.Equal(1015f, Saved("score_total"));
			Assert.Equal(2f, Saved("hints_count"));
			Assert.Equal(1f, Saved("stats_hintsused"));
		}
	}

	[Fact]
	public void MemoryTimedGameLosesOnTimeRestartsAndScoresTimeLeft()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1, gameType: 1);
			// gameType 1 makes the level timed, and three sand watches are set before the memory
			// level starts.
			GameState.Set("sand_watch_count", 3f);
			Start(play, 5, 0);
			play.Click("m_btnOk");
			play.Wait(1);
			Timer timer = MemoryGenerator.levelTimer;
			// The panel shows minutes and two-digit seconds. For example, 599.4 s left gives
			// 599/60 = 9 and 599%60 = 59, shown as "9:59".
			Assert.Equal(string.Format("{0}:{1:00}", (int)timer.timeToFire / 60, (int)timer.timeToFire % 60), IngamePanel.instance.textTimeLeft);
			// Waiting the full 600 s runs the timer out. The two OKs close the time-over message
			// and then the help, and the restarted level has every card face down.
			play.Wait(600);
			Assert.Equal("Time is over!", play.Text("m_text"));
			play.Click("m_btnOk");
			play.Click("m_btnOk");
			Assert.Equal("scene_memory", play.TopName);
			Assert.DoesNotContain(MemoryGenerator.gameCells, c => c.isOpened);

			float left = MemoryGenerator.levelTimer.timeToFire;
			// A sand watch adds 20 s; a little time passes during the click, hence the lower bound
			// of 19.8.
			play.Click("m_sandWatch");
			Assert.InRange(MemoryGenerator.levelTimer.timeToFire - left, 19.8f, 20f);
			OpenAllPairs(play);
			play.Wait(3.5f);
			Assert.Equal("scene_endlevel", play.TopName);
			// In timed play the score is 15 for the pairs, plus 500 for using no hint, plus 50 per
			// second left in LevelController.lastTime. The three-star 100 is not added.
			Assert.Equal(515f + 50 * LevelController.lastTime, Saved("level_5_score"));
			// One sand watch used, two earned (SWcount of level 5).
			Assert.Equal(4f, Saved("sand_watch_count"));
		}
	}

	static List<Sprite> Pieces()
	{
		List<Sprite> pieces = new List<Sprite>();
		// Pieces are named slider_0, slider_1 and so on, and the loop stops at the first missing
		// number.
		for (int i = 0; MouseResponder.Named("slider_" + i) != null; i++) pieces.Add((Sprite)MouseResponder.Named("slider_" + i));
		return pieces;
	}

	/// <summary>The grid cell that no piece covers.</summary>
	static Vector3 Gap(List<Sprite> pieces)
	{
		// Each distinct x is a grid column and each distinct y a row. Of all column-row crossings,
		// the first with no piece on it is the gap. This needs pieces sitting on exact cell
		// positions, with every row and column holding at least one piece.
		IEnumerable<float> xs = pieces.Select(p => p.transform.position.x).Distinct();
		IEnumerable<float> ys = pieces.Select(p => p.transform.position.y).Distinct();
		return (from x in xs from y in ys select new Vector3(x, y, pieces[0].transform.position.z))
			.First(c => !pieces.Any(p => p.transform.position == c));
	}

	static bool NextTo(Sprite piece, Vector3 cell)
	{
		Vector3 d = piece.transform.position - cell;
		// A piece is next to the cell when the centres are one piece width apart and level, or one
		// piece height apart and aligned, each within 1 unit. For example, with size 100, a piece
		// at (300, 200) and a cell at (200, 200) give |dx| - 100 = 0 and dy = 0, so the result is
		// true.
		return Mathf.Abs(Mathf.Abs(d.x) - piece.size.x) < 1 && Mathf.Abs(d.y) < 1 || Mathf.Abs(d.x) < 1 && Mathf.Abs(Mathf.Abs(d.y) - piece.size.y) < 1;
	}

	[Fact]
	public void SlidersSolvedPictureCompletesTheLevelAndShowsTheStory()
	{
		using (Play play = new Play())
		{
			try
			{
				play.ToLevel(1);
				// Three pieces make a 2x2 grid. The static value is set back to 15 in finally, so
				// later tests get the full grid even if an assert fails.
				LevelController.sliderAttributes.pieces = 3;
				Start(play, 9);
				Assert.Equal("Slide the pieces into the gap until the picture is whole.", play.Text("m_text"));
				play.Click("m_btnOk");
				// Cycling the gap one way round the 2x2 grid comes back to the solved picture.
				Sprite last = null;
				for (int i = 0; i < 12 && play.TopName == "scene_sliders"; i++)
				{
					List<Sprite> pieces = Pieces();
					// Each step moves a neighbour of the gap other than the piece just moved, so
					// the gap keeps going round instead of stepping back. The 0.3 s wait lets the
					// slide end, and the loop stops once the scene changes, with 12 moves as a
					// cap.
					last = pieces.First(p => p != last && NextTo(p, Gap(pieces)));
					play.Click(last);
					play.Wait(0.3f);
				}
				Assert.Equal("scene_story", play.TopName);
				Assert.Equal("Behind the altar, a stone picture slid open.", play.Text("m_storyText"));
				Assert.True(GameState.Has("level_9_completed"));
				// A solved slider level scores 100 and records its mode as
				// LevelController.LevelMode.Sliders under levelMode_9.
				Assert.Equal(100f, Saved("level_9_score"));
				Assert.Equal((float)LevelController.LevelMode.Sliders, Saved("levelMode_9"));
			}
			finally
			{
				LevelController.sliderAttributes.pieces = 15;
			}
		}
	}

	[Fact]
	public void SlidersMoveOnlyNextToTheGapAndHelpOpensOnce()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1);
			Start(play, 9);
			play.Click("m_btnOk");
			// 15 pieces: a 4x4 grid with one gap.
			List<Sprite> pieces = Pieces();
			Assert.Equal(15, pieces.Count);
			// All 15 positions differ, so no two pieces overlap.
			Assert.Equal(15, pieces.Select(p => p.transform.position).Distinct().Count());
			Vector3 gap = Gap(pieces);
			Vector3[] before = pieces.Select(p => p.transform.position).ToArray();
			// A piece not next to the gap ignores the click: after the slide time every position
			// is unchanged.
			play.Click(pieces.First(p => !NextTo(p, gap)));
			play.Wait(0.3f);
			Assert.Equal(before, pieces.Select(p => p.transform.position));

			// A piece next to the gap slides into it; a click during the slide is ignored.
			Sprite piece = pieces.First(p => NextTo(p, gap));
			Vector3 from = piece.transform.position;
			play.Click(piece);
			// second is next to the cell that the first piece is leaving, and it is clicked while
			// that piece is still sliding.
			Sprite second = pieces.First(p => p != piece && NextTo(p, from));
			play.Click(second);
			play.Wait(0.3f);
			Assert.Equal(gap, piece.transform.position);
			// Apart from the moved piece, the positions match the earlier ones in the same order,
			// because before was built from the same pieces list.
			Assert.Equal(before.Where(v => v != from), pieces.Where(p => p != piece).Select(p => p.transform.position));

			// After a restart scene_sliders is on top at once, so the help is not shown a second
			// time.
			LevelController.RestartCurrentLevel();
			play.Frames();
			Assert.Equal("scene_sliders", play.TopName);
		}
	}

	[Fact]
	public void PuzzleSkipCompletesTheLevel()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1);
			GameState.Set("hints_count", 3f);
			Start(play, 13);
			Assert.Equal("message_dialog", play.TopName);
			Assert.Equal("Put the pieces of the picture together.", play.Text("m_text"));
			play.Click("m_btnOk");
			// The help dialog opens on the first start, and the background texture name shows
			// which picture the level uses.
			Assert.Equal("BG_2_ligt", play.Top.GetObject<Sprite>("background").texture.name);
			// Skip ends the puzzle at once: the story is shown, the level is flagged completed,
			// the score is 3, and hints go from 3 to 2.
			play.Click("m_skipButton");
			Assert.Equal("scene_story", play.TopName);
			Assert.Equal("The first mark was a ruined chapel by the sea.", play.Text("m_storyText"));
			Assert.True(GameState.Has("level_13_completed"));
			Assert.Equal(3f, Saved("level_13_score"));
			Assert.Equal(2f, Saved("hints_count"));
		}
	}

	[Fact]
	public void PuzzleSkipCostsAHintOnceNeedsOneAndHelpOpensOnce()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1, gameType: 1);
			GameState.Set("hints_count", 0f);
			Start(play, 13);
			play.Click("m_btnOk");
			// With no hints left, skip does nothing and the puzzle stays open.
			play.Click("m_skipButton");
			Assert.Equal("scene_puzzle_1", play.TopName);

			GameState.Set("hints_count", 2f);
			// On this second start, with two hints, the puzzle opens without the help, and 0.2 s
			// pass before skip is clicked. The skip costs one hint, from 2 to 1, sets useSkip, and
			// scores 1 in the timed mode.
			Start(play, 13);
			Assert.Equal("scene_puzzle_1", play.TopName);
			play.Wait(0.2f);
			play.Click("m_skipButton");
			Assert.Equal("scene_story", play.TopName);
			Assert.Equal(1f, Saved("level_13_score"));
			Assert.True(LevelController.useSkip);
			Assert.Equal(1f, Saved("hints_count"));

			// Skipping a completed level again is free.
			Start(play, 13);
			play.Wait(0.2f);
			play.Click("m_skipButton");
			Assert.Equal("scene_story", play.TopName);
			Assert.Equal(1f, Saved("hints_count"));
		}
	}
}
