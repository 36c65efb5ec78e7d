using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The stars game, third game of bonus level 5, with the three figures of the Stars scene (their star
/// paths are scene content, so they draw no stars here; the turning, snapping and scoring do not need them).
/// </summary>
public class StarsTests
{
	/// <summary>
	/// Starts the stars game as the map's button "207" does. Unless asked not to, the tutorial is closed and the
	/// input open.
	/// </summary>
	static mg_15_sphere Begin(Play play, int gameType, bool ready = true)
	{
		play.ToLevel(1, gameType: gameType);
		LevelController.StartLevel(5, 2);
		play.Frames();
		if (ready)
		{
			play.Click("m_buttonOk");
			play.Wait(0.6f);
		}
		return GameObject.Find("m_astroSphere").GetComponent<mg_15_sphere>();
	}

	static bool[] Lit(mg_15_sphere sphere)
	{
		return sphere.GetObjects<JournalPicture>().Select(i => i.visible).ToArray();
	}

	static float Wrap(float degrees)
	{
		return (degrees % 360 + 540) % 360 - 180;
	}

	/// <summary>
	/// The host's press on the sphere and a drag that turns it to off degrees (about x) from the figure's angle,
	/// then released unless asked not to. A pixel of drag turns a degree: across turns y, up and down turns x.
	/// </summary>
	static void Turn(Play play, mg_15_sphere sphere, float off, bool release = true)
	{
		// The angle back from Unity's decomposition (x past 90 degrees reads 180 - x, with y and z turned by 180).
		Vector3 e = sphere.transform.localEulerAngles;
		float x = e.z == 180 ? 180 - e.x : e.x, y = e.z == 180 ? e.y - 180 : e.y;
		play.Press(sphere);
		play.Move(Wrap(y), Wrap(x) + off);
		play.Wait(2);
		if (!release) return;
		play.Release();
		play.Wait(1);
	}

	static void SolveAll(Play play, mg_15_sphere sphere)
	{
		for (int i = 0; i < 3; i++)
		{
			Turn(play, sphere, 5);
			play.Wait(3);
		}
	}

	static float Saved(string key)
	{
		return float.Parse(GameState.Get(key).ToString());
	}

	[Fact]
	public void StarsStartChoosesTheFiguresWaitsForTheTutorialAndOpensInputLater()
	{
		using (Play play = new Play())
		{
			mg_15_sphere sphere = Begin(play, 1, false);
			Assert.Equal(new[] { 0, 1, 2 }, sphere.CurrentFigures);
			Assert.Equal("0/3", IngamePanel.instance.m_starsText.Text);

			// A drag before input opens (half a second after the start) does not turn the sphere.
			Vector3 angle = sphere.transform.localEulerAngles;
			Turn(play, sphere, 0);
			Assert.Equal(angle, sphere.transform.localEulerAngles);

			// The stars tutorial is open on the first game, and the level timer waits for it.
			Tutorial tutorial = play.Control("m_buttonOk").transform.parent.GetComponent<Tutorial>();
			Assert.Equal("Turn the sphere until the stars draw the figure.", tutorial.GetComponentsInChildren<TextMesh>().First(t => t.name == "m_text").text);
			Assert.Equal("10:00", IngamePanel.instance.textTimeLeft);
			play.Click("m_buttonOk");
			play.Wait(0.6f);
			Assert.Equal("9:59", IngamePanel.instance.textTimeLeft);

			LevelController.RestartCurrentLevel(2);
			play.Frames();
			Assert.Equal("Stars", play.TopName);
			Assert.Null(MouseResponder.Named("m_buttonOk"));
		}
	}

	[Fact]
	public void StarsDragTurnsTheSphereIndicatorsLightAndReleaseSnapsTheFigure()
	{
		using (Play play = new Play())
		{
			mg_15_sphere sphere = Begin(play, 1);
			Turn(play, sphere, 50, false);
			Assert.Equal(new[] { true, true, false, false, false }, Lit(sphere));
			play.Move(0, -40);
			play.Wait(2);
			Assert.Equal(new[] { true, true, true, true, false }, Lit(sphere));
			play.Release();
			play.Wait(1);
			Assert.Equal(new[] { true, true, true, true, true }, Lit(sphere));
			Assert.Equal(Vector3.zero, sphere.transform.localEulerAngles);
			Assert.Equal("1/3", IngamePanel.instance.m_starsText.Text);

			// The next figure comes at a new angle.
			play.Wait(3);
			Assert.NotEqual(Vector3.zero, sphere.transform.localEulerAngles);
			Assert.DoesNotContain(true, Lit(sphere));
			Assert.Equal("1/3", IngamePanel.instance.m_starsText.Text);
		}
	}

	[Fact]
	public void StarsThreeFiguresWinTheGame()
	{
		using (Play play = new Play())
		{
			mg_15_sphere sphere = Begin(play, 1);
			SolveAll(play, sphere);
			Assert.Equal("scene_endlevel", play.TopName);
			// A third of the three-star score (100) a figure, 10, and 500 without the sand watch.
			Assert.Equal(609f, Saved("level_5_score"));
			Assert.Equal(3, LevelController.countStarsPictureComplite);
		}
	}

	[Fact]
	public void StarsTimeOutRestartsAndSkipSolvesTheRest()
	{
		using (Play play = new Play())
		{
			Begin(play, 1);
			Screen game = play.Top;
			play.Wait(601);
			Assert.Equal("Time is over!", play.Text("m_text"));
			Assert.Null(MouseResponder.Named("m_btnSkip"));
			play.Click("m_btnOk");
			Assert.Equal("Stars", play.TopName);
			Assert.NotEqual(game, play.Top);
			Assert.False(GameState.Has("level_5_score"));
		}
		using (Play play = new Play())
		{
			mg_15_sphere sphere = Begin(play, 1);
			Turn(play, sphere, 5);
			play.Wait(3);
			// The minigame panel's skip waits for its cooldown, then solves the figures left.
			play.Click("m_btnSkip");
			play.Wait(10);
			Assert.Equal("Stars", play.TopName);
			play.Wait(MinigamePanel.SKIP_COOLDOWN);
			play.Click("m_btnSkip");
			play.Wait(10);
			Assert.Equal("scene_endlevel", play.TopName);
			Assert.Equal(609f, Saved("level_5_score"));
			Assert.Equal(3, LevelController.countStarsPictureComplite);
			Assert.Null(MouseResponder.Named("m_btnSkip"));
		}
	}

	[Fact]
	public void StarsReleaseFarFromTheFigureDoesNothingAndTimeOutScoresWhatIsDone()
	{
		using (Play play = new Play())
		{
			mg_15_sphere sphere = Begin(play, 1);
			Turn(play, sphere, 20);
			Assert.Equal("0/3", IngamePanel.instance.m_starsText.Text);
			Assert.Equal(new[] { true, true, true, false, false }, Lit(sphere));

			Turn(play, sphere, 5);
			Assert.Equal("1/3", IngamePanel.instance.m_starsText.Text);
			play.Wait(601);
			play.Click("m_btnOk");
			Assert.Equal("scene_endlevel", play.TopName);
			Assert.Equal(543f, Saved("level_5_score"));
		}
	}

	[Fact]
	public void StarsSandWatchAddsTimeAndCostsTheBonusAndTheCasualModeHasNoTimeLimit()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			GameState.Set("sand_watch_count", 3f);
			mg_15_sphere sphere = Begin(play, 1);
			play.Click("m_sandWatch");
			Assert.Equal("10:19", IngamePanel.instance.textTimeLeft);
			SolveAll(play, sphere);
			Assert.Equal(109f, Saved("level_5_score"));
		}
		using (Play play = new Play())
		{
			mg_15_sphere sphere = Begin(play, 0);
			play.Wait(610);
			Assert.Equal("Stars", play.TopName);
			SolveAll(play, sphere);
			Assert.Equal("scene_endlevel", play.TopName);
			Assert.Equal(3500f, Saved("level_5_score"));
			Assert.Equal(3000, LevelController.scoreInStarscomplite);
		}
	}
}
