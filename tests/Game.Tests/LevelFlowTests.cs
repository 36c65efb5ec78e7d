/*
 * Drives the game's level flow end to end through a Play session opened in a using block. Each
 * test sets profile and GameState values directly, clicks controls by name, waits simulated
 * seconds, then checks the top scene, panel labels and LevelController state. Covered are the
 * story on a new profile, the map's zones, door, level and bonus buttons, the panel's restart
 * button, the game types, the sand watch, the progress bar stars and the end-of-level ranking.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFlowTests
{
	[Fact]
	public void PlayOnANewProfileTellsTheStoryOfLevelZeroThenOpensTheMap()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			play.Click("m_playButton");
			play.Click("m_buttonOK");
			// A new profile has not seen the story, so Play opens scene_story with level 0 as the
			// last level, and the panel already exists.
			Assert.Equal("scene_story", play.TopName);
			Assert.NotNull(IngamePanel.instance);
			Assert.Equal("0", Profiles.current.lastLevel);
			Assert.Equal("Long ago a traveller found an old map in the attic.", play.Text("m_storyText"));
			play.Click("m_btnNext");
			Assert.Equal("Its marks led far away, to places nobody had seen for years.", play.Text("m_storyText"));
			play.Click("m_btnNext");
			Assert.Equal("scene_map", play.TopName);
		}
	}

	[Fact]
	public void PlayForAReturningPlayerStartsPlayingWithThePanel()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			Profiles.current.options.gameType = 0;
			// With this flag set the story is skipped, and game type 0 starts level 1 straight
			// away in scene_pairs.
			GameState.Set("PrewStoryComplet");
			play.Click("m_playButton");
			Assert.Equal("scene_pairs", Scene.CurrentScene.name);
			Assert.True(IngamePanel.instance.m_visible);
			Assert.Equal("1", Profiles.current.lastLevel);
		}
	}

	[Fact]
	public void TheMapOpensFromTheMainMenuOnTheZoneOfTheHighestLevel()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			// max_level 12 makes the map open on zone_2 rather than zone_1.
			GameState.Set("max_level", 12f);
			play.Click("m_mapButton");
			Assert.Equal("scene_map", play.TopName);
			Assert.NotNull(GameObject.Find("zone_2"));
			// The chapter label is checked only after a short wait.
			play.Wait(0.2f);
			Assert.Equal("2", IngamePanel.instance.t_chapterNumber_labe.Text);
			play.Click("arrowPrev");
			Assert.NotNull(GameObject.Find("zone_1"));
			// The test expects zone_2 after two arrowNext clicks from zone_1, so the arrows go no
			// further than the zone of max_level 12.
			play.Click("arrowNext");
			play.Click("arrowNext");
			Assert.NotNull(GameObject.Find("zone_2"));
		}
	}

	[Fact]
	public void TheDoorOpensWhenTheZonesLevelsHoldTheirStarsAndLeadsToTheNextZone()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			Profiles.current.lastLevel = "9";
			GameState.Set("max_level", 9f);
			// Level 9 is left unscored here, so zone 1 is one level short.
			foreach (int level in new[] { 1, 2, 3, 4, 6, 7, 8 }) GameState.Set("level_" + level + "_score", 100f);
			// Passing level 4 scores the bonus level -1 (no stars): its three games count instead.
			GameState.Set("level_5_score", -1f);
			// One level short of its stars, the door stays shut.
			play.Click("m_mapButton");
			play.Wait(1.2f);
			// A shut door has no click handler, so onMouseClick stays null.
			Assert.Null(play.Control("s_btnDoor").onMouseClick);
			Assert.Equal("1", play.Text("zoneProgresNum"));

			GameState.Set("level_9_score", 100f);
			GameState.Set("max_level", 10f);
			// Leaving zone_1 and coming back shows it again, so the door is judged against level
			// 9's new score.
			play.Click("arrowNext");
			play.Click("arrowPrev");
			play.Wait(0.2f);
			play.Click("s_btnDoor");
			play.Wait(1.2f);
			Assert.NotNull(GameObject.Find("zone_2"));
			// Button 11 being present proves the door led on to zone_2.
			Assert.NotNull(MouseResponder.Named("11"));
		}
	}

	[Fact]
	public void AMapButtonStartsItsLevelAndShowsTheStarsOfItsScore()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			Profiles.current.options.gameType = 0;
			GameState.Set("max_level", 1f);
			GameState.Set("level_1_score", 70f);
			play.Click("m_mapButton");
			Transform button1 = GameObject.Find("zone_1").transform.GetChild(0);
			// A score of 70 gives level 1's button exactly two star children, in this order.
			Assert.Equal(new[] { "StarOne", "StarTwo" }, Enumerable.Range(0, button1.childCount).Select(i => button1.GetChild(i).name));
			play.Wait(1.2f);
			// With max_level 1, button 2 is the next open level, and it starts in Tripples mode
			// under game type 0.
			play.Click("2");
			Assert.Equal("scene_pairs", Scene.CurrentScene.name);
			Assert.Equal("2", Profiles.current.lastLevel);
			Assert.Equal(LevelController.LevelMode.Tripples, LevelController.levelMode);
		}
	}

	[Fact]
	public void ABonusButtonFansOutItsThreeGamesAndStartsTheOneChosen()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			Profiles.current.options.gameType = 0;
			GameState.Set("max_level", 4f);
			GameState.Set("level_4_score", 100f);
			play.Click("m_mapButton");
			play.Wait(1.2f);
			play.Click("5");
			play.Wait(0.5f);
			// Choosing 205 from the fanned-out games starts scene_memory with bonusLevelIndex 0,
			// while lastLevel stays 5.
			play.Click("205");
			Assert.Equal("scene_memory", Scene.CurrentScene.name);
			Assert.Equal("5", Profiles.current.lastLevel);
			Assert.Equal(0, LevelController.memoryAttributes.bonusLevelIndex);
		}
	}

	[Fact]
	public void ThePanelsRestartButtonReopensTheLevel()
	{
		using (Play play = new Play())
		{
			play.ToLevel(7);
			play.Click("m_btnOk");
			// The scene is kept by reference so NotSame can prove the restart loaded a new Scene,
			// not the same one again.
			Scene heap = Scene.CurrentScene;
			play.Click("m_returnButton");
			Assert.NotSame(heap, Scene.CurrentScene);
			Assert.Equal("7", Profiles.current.lastLevel);
			Assert.Equal(LevelController.LevelMode.Heap, LevelController.levelMode);
		}
	}

	[Fact]
	public void TheGameTypeShortensTheLevel()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			Profiles.current.options.gameType = Profiles.GameType.b30;
			// The pairs data is reset before each load so the second load starts from defaults,
			// not from the b30 values.
			LevelController.ResetLevelDataPairs();
			LevelController.LoadLevelData(1);
			Assert.Equal(480, LevelController.pairsAttributes.baseTime);
			Profiles.current.options.gameType = Profiles.GameType.b45;
			LevelController.ResetLevelDataPairs();
			LevelController.LoadLevelData(1);
			Assert.Equal(0, LevelController.pairsAttributes.baseTime);
		}
	}

	[Fact]
	public void TheSandWatchGivesTimeInTheTimedMode()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			GameState.Set("sand_watch_count", 2);
			play.ToLevel(1, gameType: 1);
			play.Click("m_btnOk");
			// The sand watch's first child shows the count left, 2 here.
			Assert.Equal("2", IngamePanel.instance.m_sandWatch.transform.GetChild(0).GetComponent<TextMesh>().text);
			float left = HOGenerator.levelTimer.timeToFire;
			play.Click("m_sandWatch");
			// The lower bound 19.5 leaves room for the timer to run down during the click's
			// frames; each of the two watches adds 20.
			Assert.InRange(HOGenerator.levelTimer.timeToFire, left + 19.5f, left + 20f);
			Assert.Equal(1, LevelController.sandWatchCount);
			Assert.Equal("+20", IngamePanel.instance.t_time_plus.Text);
			// The last one gives time too; a click with none left does not.
			left = HOGenerator.levelTimer.timeToFire;
			play.Click("m_sandWatch");
			Assert.InRange(HOGenerator.levelTimer.timeToFire, left + 19.5f, left + 20f);
			left = HOGenerator.levelTimer.timeToFire;
			play.Click("m_sandWatch");
			// With no watch left the timer only runs down, by at most 0.2 during the click.
			Assert.InRange(HOGenerator.levelTimer.timeToFire, left - 0.2f, left);
			Assert.Equal("0", IngamePanel.instance.m_sandWatch.transform.GetChild(0).GetComponent<TextMesh>().text);
		}
	}

	[Fact]
	public void TheProgressBarLightsAStarAtEachThreshold()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1);
			// 65 passes the two-star threshold of 60 but not the three-star one.
			LevelController.currentScore = 65;
			IngamePanel.instance.ProgresBarAction();
			Assert.True(IngamePanel.instance.s_starOne.visible);
			Assert.True(IngamePanel.instance.s_starTwo.visible);
			Assert.False(IngamePanel.instance.s_starThree.visible);
			// Past two stars (60) the bar counts from frame 60, a frame per thirtieth of the way to three (98.3).
			Assert.Equal(63, IngamePanel.instance.progresLine.frame);
		}
	}

	[Fact]
	public void TheEndOfLevelRanksThePlayerAndLeadsOn()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1);
			LevelController.currentScore = 1500;
			GameState.Set("stats_leveltime", 125);
			App.LoadLevel("scene_endlevel");
			play.Frames();
			// 125 seconds are 2 × 60 + 5, shown as minutes and zero-padded seconds.
			Assert.Equal("2:05", play.Text("m_levelTime"));
			// The ranking rows are read only after this wait.
			play.Wait(4.1f);
			List<PlayerModel> rows = play.Top.GetComponentsInChildren<PlayerModel>().ToList();
			// Six ranking rows are shown, and the row scoring 1500 shows the profile's name and
			// that score.
			Assert.Equal(6, rows.Count);
			Assert.Equal(new[] { "Bob", "1500" }, rows.Single(r => r.GetScore == 1500).GetComponentsInChildren<TextMesh>().Select(t => t.text));
			play.Click("m_btnOk");
			Assert.Equal("scene_map", play.TopName);

			// With lastLevel 14 the same OK button ends the game instead: it sets GAME_COMPLETE,
			// opens demo_screen and hides the panel.
			Profiles.current.lastLevel = "14";
			App.LoadLevel("scene_endlevel");
			play.Frames();
			play.Click("m_btnOk");
			Assert.True(GameState.Has("GAME_COMPLETE"));
			Assert.Equal("demo_screen", play.TopName);
			Assert.False(IngamePanel.instance.m_visible);
		}
	}
}
