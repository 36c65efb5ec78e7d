/*
 * Plays the pairs-style levels in scene_pairs and checks how HOGenerator lays them out and scores
 * them. The helpers read the board from Scene.CurrentScene. Groups and Count take sprites by name
 * prefix, so copies of one picture form one group, and Marked finds the pieces carrying the hint
 * circle. Find clicks a group and waits for it to leave, and Drag presses, moves and releases.
 * Each test opens a level with ToLevel and closes its help with m_btnOk; some start more levels
 * with LevelController.StartLevel followed by Frames, and check scores against figures traced from
 * the pair, combo, no-hint and three-star parts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Pairs-style levels (scene_pairs, HOGenerator): boards, matching, extras, win, loss, hints.</summary>
public class PairsTests
{
	/// <summary>The board's sprites whose names start so, grouped by name in the order they were made.</summary>
	static List<Sprite[]> Groups(string prefix = "pair_")
	{
		// GroupBy keeps the order in which names first appear, so g[0] of each group is its first
		// copy.
		return Scene.CurrentScene.GetObjects<Sprite>().Where(s => s.name.StartsWith(prefix))
			.GroupBy(s => s.name).Select(g => g.ToArray()).ToList();
	}

	static int Count(string prefix = "pair_")
	{
		// Count adds up single pieces, not groups: three pairs give 6.
		return Groups(prefix).Sum(g => g.Length);
	}

	static string PairsLeft
	{
		get { return IngamePanel.instance.m_textPairsLeft.Text; }
	}

	/// <summary>A piece the hint has marked carries a copy of the hint circle.</summary>
	static Sprite[] Marked()
	{
		// Only child 0 is checked, so a hint circle under any other child would not be found.
		return Scene.CurrentScene.GetObjects<Sprite>().Where(s => s.transform.childCount > 0 && s.transform.GetChild(0).name == "m_hintCircle").ToArray();
	}

	/// <summary>Clicks the pieces in turn, then waits until a found group has flown off.</summary>
	static void Find(Play play, IEnumerable<Sprite> pieces)
	{
		foreach (Sprite s in pieces) play.Click(s);
		play.Wait(0.7f);
	}

	static void Drag(Play play, Sprite piece, float dx, float dy)
	{
		play.Press(piece);
		play.Move(dx, dy);
		play.Release();
	}

	[Fact]
	public void PairsAreFoundTwoCopiesAtATimeAndTheLastPairWins()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1, gameType: 1);
			play.Click("m_btnOk");
			List<Sprite[]> pairs = Groups();
			// Level 1 has three pairs and two single decoys whose pictures are none of the pairs'.
			// Substring(5) drops the five-letter prefix "pair_" or "fake_" before the names are
			// compared.
			Assert.Equal(new[] { 2, 2, 2 }, pairs.Select(g => g.Length));
			List<Sprite[]> fakes = Groups("fake_");
			Assert.Equal(new[] { 1, 1 }, fakes.Select(g => g.Length));
			Assert.All(fakes.Concat(pairs), g => Assert.Matches("^(fake|pair)_[ab]_", g[0].name));
			Assert.Empty(fakes.Select(g => g[0].name.Substring(5)).Intersect(pairs.Select(g => g[0].name.Substring(5))));
			// The two copies of a pair are placed at least HOGenerator.MIN_DISTANCE apart.
			Assert.All(pairs, g => Assert.True(Vector2.Distance(g[0].transform.position, g[1].transform.position) >= HOGenerator.MIN_DISTANCE));

			// Two different pictures, or one copy clicked twice, make no pair.
			play.Click(pairs[0][0]);
			play.Click(pairs[1][0]);
			play.Click(pairs[1][0]);
			play.Click(pairs[1][0]);
			play.Wait(1);
			Assert.Equal(6, Count());
			Assert.Equal("3", PairsLeft);

			// 5 a pair, plus 5, 10, ... for each pair found within 5 s of the one before; the level starts
			// that clock at 455 s, so on the 600 s clock the first pair counts as one.
			Find(play, pairs[0]);
			// First pair: 5 plus a 5 combo, giving 10. The second, found right after, adds 5 plus
			// a 10 combo, giving 25. The six-second wait then breaks the chain, so the third pair
			// adds only 5, and comboScore ends at 5 + 10 = 15.
			Assert.Equal(5 + 5, LevelController.currentScore);
			Find(play, pairs[1]);
			Assert.Equal(10 + 5 + 10, LevelController.currentScore);
			Assert.Equal("1", PairsLeft);
			Assert.Equal(2, Count());
			play.Wait(6);
			Find(play, pairs[2]);
			Assert.Equal(15, HOGenerator.stats.comboScore);
			// The timed win adds 500 for using no hint and 50 per second left. totalScore includes
			// the pair points and the time part but not the 500.
			Assert.Equal(25 + 5 + 500 + LevelController.lastTime * 50, LevelController.currentScore);
			Assert.Equal(25 + 5 + LevelController.lastTime * 50, LevelController.totalScore);
			play.Wait(4);
			// 4 s after the win, scene_endlevel is the last scene loaded.
			Assert.Equal("scene_endlevel", StandIn.LoadedScenes().Last());
		}
	}

	[Fact]
	public void TriplesNeedThreeCopiesAndTriplesPairsAlternate()
	{
		using (Play play = new Play())
		{
			play.ToLevel(2);
			play.Click("m_btnOk");
			List<Sprite[]> triples = Groups();
			// Level 2 has two triples tagged "tripple" and two decoy pictures with two copies
			// each.
			Assert.Equal(new[] { 3, 3 }, triples.Select(g => g.Length));
			Assert.All(triples.SelectMany(g => g), s => Assert.Equal("tripple", s.tag));
			Assert.Equal(new[] { 2, 2 }, Groups("fake_").Select(g => g.Length));
			// Two of the three copies are not enough: the group stays and the counters do not
			// change until the third copy is found.
			Find(play, triples[0].Take(2));
			Assert.Equal("2", PairsLeft);
			Assert.Equal(6, Count());
			Find(play, triples[0].Skip(2));
			Assert.Equal("1", PairsLeft);
			Assert.Equal(3, Count());

			LevelController.StartLevel(3);
			play.Frames();
			play.Click("m_btnOk");
			List<Sprite[]> groups = Groups();
			// Level 3 alternates triple, pair, triple, pair. Of its 4 groups, 3 are left after the
			// pair is found, and 2 only once all three copies of the triple are found.
			Assert.Equal(new[] { 3, 2, 3, 2 }, groups.Select(g => g.Length));
			Assert.Equal(new[] { "tripple", "pair", "tripple", "pair" }, groups.Select(g => g[0].tag));
			Find(play, groups[1]);
			Find(play, groups[0].Take(2));
			Assert.Equal("3", PairsLeft);
			Find(play, groups[0].Skip(2));
			Assert.Equal("2", PairsLeft);
		}
	}

	[Fact]
	public void HalfsAreThePicturesCutInTwo()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			// The placeholders get a red left half and a blue right half before the level cuts them.
			foreach (Texture2D t in Resources.LoadAll<Texture2D>("ho_halfs"))
			{
				t.SetPixels(Enumerable.Range(0, t.width * t.height).Select(i => i % t.width < t.width / 2 ? Color.red : Color.blue).ToArray());
			}
			play.ToLevel(4);
			play.Click("m_btnOk");
			List<Sprite[]> pairs = Groups();
			// Each of the three pairs is one picture cut into a part_0 left half and a part_1
			// right half, each 60 by 100. The colours show that the left half holds only the red
			// side and the right half only the blue side.
			Assert.Equal(3, pairs.Count);
			foreach (Sprite[] pair in pairs)
			{
				Assert.Equal(new[] { "part_0", "part_1" }, pair.Select(s => s.tag));
				Texture2D left = (Texture2D)pair[0].texture, right = (Texture2D)pair[1].texture;
				Assert.Equal(new[] { 60, 100, 60, 100 }, new[] { left.width, left.height, right.width, right.height });
				Assert.All(left.GetPixels(0, 0, 60, 100), c => Assert.Equal(Color.red, c));
				Assert.All(right.GetPixels(0, 0, 60, 100), c => Assert.Equal(Color.blue, c));
			}
			// A decoy shows the left half of its picture.
			Assert.Equal(60, Groups("fake_")[0][0].width);
			Find(play, pairs[0]);
			Assert.Equal("2", PairsLeft);
			Assert.Equal(4, Count());
		}
	}

	[Fact]
	public void BlackAndWhiteCopiesAreOnTheLeftColourOnesOnTheRight()
	{
		using (Play play = new Play())
		{
			play.ToLevel(6);
			play.Click("m_btnOk");
			List<Sprite[]> pairs = Groups();
			Assert.Equal(3, pairs.Count);
			foreach (Sprite[] pair in pairs)
			{
				// In each pair the first copy uses the black-and-white shader and lies at or left
				// of UI.middle.x. The second uses the normal shader and lies at or right of it.
				Assert.Equal("vexillum/Sprites/Black and white", pair[0].material.shader.name);
				Assert.Equal("vexillum/Sprites/Normal", pair[1].material.shader.name);
				Assert.True(pair[0].transform.position.x <= UI.middle.x && pair[1].transform.position.x >= UI.middle.x);
			}
			Find(play, pairs[0]);
			Assert.Equal("2", PairsLeft);
		}
	}

	[Fact]
	public void HeapPiecesAreDraggedOffThePileAndAShortDragIsAClick()
	{
		using (Play play = new Play())
		{
			play.ToLevel(7);
			List<Sprite[]> pairs = Groups();
			Assert.Equal(6, Count());
			// Before the help is closed, all six pieces share the position UI.middle.
			Assert.All(pairs.SelectMany(g => g), s => Assert.Equal(new Vector2(UI.middle.x, UI.middle.y), (Vector2)s.transform.position));
			play.Click("m_btnOk");
			play.Wait(1);
			// The free hint has flown one pair off the pile; the others are still on it.
			Sprite[] onPile = pairs.First(g => g[0].transform.position.x == UI.middle.x);
			// A drag of 2000 units to the right is held at App.ScreenWidth -
			// HOGenerator.OFFSET_RIGHT, while the 100-unit move up is kept.
			Drag(play, onPile[0], 2000, 100);
			Assert.Equal(new Vector2(App.ScreenWidth - HOGenerator.OFFSET_RIGHT, UI.middle.y + 100), (Vector2)onPile[0].transform.position);
			// A drag of 0 and a drag of 10 units both count as clicks, so the two copies match,
			// leaving 2 pairs and 4 pieces.
			Drag(play, onPile[0], 0, 0);
			Drag(play, onPile[1], 10, 0);
			play.Wait(1);
			Assert.Equal("2", PairsLeft);
			Assert.Equal(4, Count());

			// Level 12 uses two heaps: every first copy starts on heap 1 and every second copy on
			// heap 2.
			LevelController.StartLevel(12);
			play.Frames();
			foreach (Sprite[] pair in Groups())
			{
				Assert.Equal(new Vector2(HOGenerator.HEAP_1_X, HOGenerator.HEAP_1_Y), (Vector2)pair[0].transform.position);
				Assert.Equal(new Vector2(HOGenerator.HEAP_2_X, HOGenerator.HEAP_2_Y), (Vector2)pair[1].transform.position);
			}
		}
	}

	[Fact]
	public void BigAndSmallMatchOnlyAcrossScales()
	{
		using (Play play = new Play())
		{
			play.ToLevel(8);
			play.Click("m_btnOk");
			Sprite[] pieces = Groups()[0];
			// The first group holds four pieces with scales 1, 0.5, 1, 0.5. Two big copies do not
			// match, so 4 stays on the panel. A big and a small copy do match, giving 3, and two
			// live pieces remain, counted through Unity's false for destroyed objects.
			Assert.Equal(new[] { 1f, 0.5f, 1f, 0.5f }, pieces.Select(s => s.scale.x));
			Find(play, new[] { pieces[0], pieces[2] });
			Assert.Equal("4", PairsLeft);
			Find(play, new[] { pieces[0], pieces[1] });
			Assert.Equal("3", PairsLeft);
			Assert.Equal(2, pieces.Count(s => s));
		}
	}

	[Fact]
	public void CrystalsBombsLeavesAndAMovingPiece()
	{
		using (Play play = new Play())
		{
			play.ToLevel(11);
			play.Click("m_btnOk");
			List<Sprite> board = Scene.CurrentScene.GetObjects<Sprite>();
			Sprite[] pieces = board.Where(s => s.name.StartsWith("pair_") || s.name.StartsWith("fake_")).ToArray();
			Sprite[] crystals = board.Where(s => s.name.StartsWith("crystal_")).ToArray();
			Sprite[] leaves = board.Where(s => s.name.StartsWith("leaf")).ToArray();
			Sprite bomb = board.Single(s => s.name == "bomb");

			// A piece moves every second.
			Vector3[] at = pieces.Select(s => s.transform.position).ToArray();
			play.Wait(1.1f);
			Assert.InRange(pieces.Where((s, i) => s.transform.position != at[i]).Count(), 1, 2);

			// Crystals lie just behind a picture; every 10 found give a hint.
			Assert.Equal(2, crystals.Length);
			Assert.All(crystals, c => Assert.Contains(pieces, p => p.transform.position.z == c.transform.position.z - 1));
			// crystalsCount is private and static, so reflection sets it to 8. The first crystal
			// brings it to 9 with no hint; the second brings it to 10 and gives one hint.
			typeof(HOGenerator).GetField("crystalsCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 8);
			int hints = LevelController.hintsCount;
			play.Click(crystals[0]);
			Assert.Equal(hints, LevelController.hintsCount);
			play.Click(crystals[1]);
			Assert.Equal(hints + 1, LevelController.hintsCount);
			// Half a second later both crystals are destroyed, and the stats count 2 found.
			play.Wait(0.5f);
			Assert.False(crystals[0] || crystals[1]);
			Assert.Equal(2, HOGenerator.stats.crystalsFound);

			// Leaves lie over the pieces; one dropped near the free slot a row down snaps to it.
			Assert.All(leaves, l => Assert.True(l.transform.position.z < pieces.Min(p => p.transform.position.z)));
			Vector3 leafAt = leaves[0].transform.position;
			// The drag goes 290 down when the leaf lies above y 500, and 290 up otherwise. The
			// leaf ends within 10 of the target y, and its x is back in its own column: the extra
			// 40 is undone by the snap.
			float dy = leafAt.y > 500 ? -290 : 290;
			Drag(play, leaves[0], 40, dy);
			play.Wait(0.2f);
			Assert.Equal(leafAt.y + dy, leaves[0].transform.position.y, 10f);
			Assert.Equal(leafAt.x, leaves[0].transform.position.x);

			// A bomb draws the pieces to it and scatters them.
			at = pieces.Select(s => s.transform.position).ToArray();
			Vector2 blast = bomb.transform.position;
			// The explosion sprite has 42 frames. After one second the bomb is gone, every piece
			// has moved and none lies on the blast point; a second later the explosion is gone
			// too.
			play.Click(bomb);
			Sprite explosion = Scene.CurrentScene.GetObject<Sprite>("bombExplosion");
			Assert.Equal(42, explosion.framesCount);
			play.Wait(1);
			Assert.False(bomb);
			Assert.All(pieces.Select((s, i) => s.transform.position != at[i] && (Vector2)s.transform.position != blast), Assert.True);
			play.Wait(1);
			Assert.False(explosion);
		}
	}

	[Fact]
	public void AStayingPieceRemainsAndJumpsWhenClicked()
	{
		using (Play play = new Play())
		{
			play.ToLevel(14);
			play.Click("m_btnOk");
			Sprite[] triple = Groups()[0];
			Find(play, triple);
			Assert.Equal("1", PairsLeft);
			// Of the found triple, only the first copy survives, as Unity's object test shows.
			// Clicking it makes it jump but finds nothing, so the panel still shows 1.
			Assert.Equal(new[] { true, false, false }, triple.Select(s => (bool)s));
			Vector3 at = triple[0].transform.position;
			play.Click(triple[0]);
			play.Wait(0.6f);
			Assert.NotEqual(at, triple[0].transform.position);
			Assert.Equal("1", PairsLeft);
		}
	}

	[Fact]
	public void AWinScoresSavesTheLevelShowsThePanelAndEndsTheLevel()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1);
			play.Click("m_btnOk");
			foreach (Sprite[] pair in Groups()) Find(play, pair);
			// Untimed: the pairs' points, 500 for using no hint and the level's three-star score.
			int points = 3 * 5 + HOGenerator.stats.comboScore;
			Assert.Equal(points + 500 + 100, LevelController.currentScore);
			Assert.Equal(points, LevelController.totalScore);
			// max_level becomes 1, and level_1_score holds the full currentScore including the 500
			// and the 100. score_total leaves those 600 out, while stats_levelscore includes them.
			Assert.Equal("1", GameState.Get("max_level").ToString());
			Assert.Equal((float)LevelController.currentScore, GameState.Get("level_1_score"));
			Assert.Equal((float)LevelController.LevelMode.Pairs, GameState.Get("levelMode_1"));
			Assert.True(GameState.Has("level_1_completed"));
			Assert.Equal(new[] { points + 600, 0, 2, 0, points },
				new[] { "stats_levelscore", "stats_hintsused", "stats_crystalstotal", "stats_crystalsfound", "score_total" }.Select(k => System.Convert.ToInt32(GameState.Get(k))));
			play.Wait(1);
			// One second on, the level-complete panel stands between y 550 and 570 while
			// scene_pairs is still loaded. 2.5 s later, scene_endlevel is the last scene loaded.
			Assert.InRange(IngamePanel.instance.m_levelCompletePanel.transform.position.y, 550, 570);
			Assert.Contains("scene_pairs", StandIn.LoadedScenes());
			play.Wait(2.5f);
			Assert.Equal("scene_endlevel", StandIn.LoadedScenes().Last());
		}
	}

	[Fact]
	public void WhenTheTimeRunsOutTheLevelRestarts()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1, gameType: 1);
			play.Click("m_btnOk");
			Sprite piece = Groups()[0][0];
			// After 599 s the level is still running; 1.5 s more runs out the 600 s timer.
			play.Wait(599);
			Assert.Equal("scene_pairs", play.TopName);
			play.Wait(1.5f);
			Assert.Equal("message_dialog", play.TopName);
			Assert.Equal("Time is over!", play.Text("m_text"));
			play.Click("m_btnOk");
			// OK restarts the level: the old pieces are destroyed, a new board of 6 is laid, the
			// timer is back near 600 and the help shows again.
			Assert.False(piece);
			Assert.Equal(6, Count());
			Assert.Equal(600f, HOGenerator.levelTimer.timeToFire, 0.5f);
			Assert.StartsWith("Find the pairs", play.Text("m_text"));
		}
	}

	[Fact]
	public void TheHintMarksAPairAndWithNoHintsLeftOnlySaysSo()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1);
			LevelController.hintsCount = 1;
			play.Click("m_btnOk");
			// Closing the help gives a free hint.
			Assert.Equal(1, LevelController.hintsCount);
			play.Wait(3);
			// After 3 s the free hint's circles are gone, so the paid hint's marks are the only
			// ones: two copies of one pair. The counter then reads 0 and hintsUsed is 1.
			Assert.Empty(Marked());
			play.Click("m_hintButton");
			Sprite[] marked = Marked();
			Assert.Equal(2, marked.Length);
			Assert.Equal(marked[0].name, marked[1].name);
			Assert.Equal("pair", marked[0].tag);
			Assert.Equal("0", IngamePanel.instance.m_textHintsCount.Text);
			Assert.Equal(1, HOGenerator.stats.hintsUsed);
			play.Wait(3);
			Assert.Empty(Marked());
			// With no hints left, the button marks nothing and hintsUsed stays 1.
			play.Click("m_hintButton");
			Assert.Empty(Marked());
			Assert.Equal(1, HOGenerator.stats.hintsUsed);
		}
	}

	[Fact]
	public void TheHintFindsAWholeGroupInEachMode()
	{
		using (Play play = new Play())
		{
			play.ToLevel(2);
			play.Click("m_btnOk");
			// Right after the help closes, the free hint marks a whole group: three copies in
			// triples, both halves in halfs, and one copy of each scale in big and small.
			Sprite[] marked = Marked();
			Assert.Equal(new[] { "tripple", "tripple", "tripple" }, marked.Select(s => s.tag));
			Assert.Single(marked.Select(s => s.name).Distinct());

			LevelController.StartLevel(4);
			play.Frames();
			play.Click("m_btnOk");
			marked = Marked();
			Assert.Equal(new[] { "part_0", "part_1" }, marked.Select(s => s.tag));
			Assert.Single(marked.Select(s => s.name).Distinct());

			// Big and small: one of each scale.
			LevelController.StartLevel(8);
			play.Frames();
			play.Click("m_btnOk");
			marked = Marked();
			Assert.Equal(new[] { 1f, 0.5f }, marked.Select(s => s.scale.x).OrderByDescending(x => x));
			Assert.Single(marked.Select(s => s.name).Distinct());

			// On a heap, and with staying pieces, the marked pieces are also flown to the hint places.
			LevelController.StartLevel(7);
			play.Frames();
			play.Click("m_btnOk");
			play.Wait(0.5f);
			marked = Marked();
			Assert.Single(marked.Select(s => s.name).Distinct());
			Assert.Equal(new[] { new Vector2(380, 570), new Vector2(1520, 570) }, marked.Select(s => (Vector2)s.transform.position).OrderBy(p => p.x));

			LevelController.StartLevel(14);
			play.Frames();
			play.Click("m_btnOk");
			play.Wait(0.5f);
			marked = Marked();
			// With staying pieces, a triple is flown to three places, the third at (1000, 875)
			// between the two heap places.
			Assert.Equal(new[] { new Vector2(380, 570), new Vector2(1000, 875), new Vector2(1520, 570) }, marked.Select(s => (Vector2)s.transform.position).OrderBy(p => p.x));
		}
	}

	[Fact]
	public void AReplayWithAHintScoresNoBonusAndKeepsTheBestScore()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1);
			play.Click("m_btnOk");
			foreach (Sprite[] pair in Groups()) Find(play, pair);
			// best is the first, hint-free score, which includes the 500 bonus.
			int best = LevelController.currentScore;
			play.Wait(4);

			LevelController.StartLevel(1);
			play.Frames();
			play.Click("m_btnOk");
			LevelController.hintsCount = 1;
			play.Click("m_hintButton");
			foreach (Sprite[] pair in Groups()) Find(play, pair);
			// The replay with a hint scores the pairs, the combo and the 100, but not the 500, so
			// it is lower. The saved level score keeps best, and max_level stays 1.
			Assert.Equal(3 * 5 + HOGenerator.stats.comboScore + 100, LevelController.currentScore);
			Assert.Equal(1, GameState.Get("stats_hintsused"));
			Assert.True(best > LevelController.currentScore);
			Assert.Equal((float)best, GameState.Get("level_1_score"));
			Assert.Equal("1", GameState.Get("max_level").ToString());
		}
	}

	[Fact]
	public void WinningLevelFourOpensTheBonusLevelAfterIt()
	{
		using (Play play = new Play())
		{
			play.ToLevel(4);
			play.Click("m_btnOk");
			foreach (Sprite[] pair in Groups()) Find(play, pair);
			play.Wait(4);
			// Winning level 4 raises max_level to 5 and marks bonus level 5 as completed with a
			// score of -1.
			Assert.Equal(5f, GameState.Get("max_level"));
			Assert.Equal(-1f, GameState.Get("level_5_score"));
			Assert.True(GameState.Has("level_5_completed"));
		}
	}
}
