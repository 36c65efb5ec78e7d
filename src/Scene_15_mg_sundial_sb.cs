/*
 * Runs the star minigame scene, where the sphere gets its two figures from star attributes set by
 * the previous scene. A countdown timer ends the level unless the profile plays in Family mode.
 * Start resets the watch-usage flag, hooks the tutorial to pause and resume the timer, and enables
 * the sphere. Winning, or losing after at least one figure is done, scores the run, saves it and
 * loads the end-level scene. Losing with no figure done calls RestartCurrentLevel with the bonus
 * level index instead.
 */
using UnityEngine;
using System.Collections.Generic;

// THIS SCENE IS LOADED TO INITIALIZE MINIGAME ITSELF

public class Scene_15_mg_sundial_sb : MinigameScene
{
	[SerializeField] private mg_15_sphere m_astroSphere;

	private Timer     levelTimer;

	public override void Awake()
	{
		base.Awake();
		
		//set first and second figure in this new scene from the star attributes of the previous scene
		m_astroSphere.SetFigures(LevelController.starAtrributes.indexFigureFirst, LevelController.starAtrributes.indexFigureSecond);
	}
	
	public override void Start()
	{
		base.Start();
		GameState.Set("send_woch_used", 0f);
		IngamePanel.instance.m_onTutorialShow += () =>
		{
			if (levelTimer != null) levelTimer.Pause(true);
		};
		
		IngamePanel.instance.m_onTutorialClose += () =>
		{
			if (levelTimer != null) levelTimer.Pause(false);
		};

        IngamePanel.instance.ShowHideIngamePanelComponents();
		
		// The timer is created only if absent, on the current scene's object. The tutorial
		// handlers above check for null because they were subscribed before this point.
		if (levelTimer == null) levelTimer = Scene.CurrentScene.gameObject.AddComponent<Timer>();
		
		if (GameState.SetIfNot("first_game_in_stars"))
		{
			IngamePanel.instance.ShowTutorial(LevelController.LevelMode.Stars, new List<string> { Localization.GetString("help_stars", "help") });
		}
		
		////////solving game ending by time
		if (Profiles.current.options.gameType == GameType.Family)
		{
			// Family mode calls Init with no time or callback, so LoseLevel is not wired to this
			// timer.
			levelTimer.Init();
		}
		else
		{
			levelTimer.Init(LevelController.starAtrributes.baseTime, (t) => LoseLevel(), false);
		}
		
		// Remaining time is shown as minutes and zero-padded seconds, e.g. a timeToFire of 125
		// gives "2:05"; DoUpdate refreshes it every frame.
		IngamePanel.instance.textTimeLeft = string.Format("{0}:{1:00}", (int)levelTimer.timeToFire / 60, (int)levelTimer.timeToFire % 60);
		
		readyToPlay = false;
		
		IngamePanel.instance.textLevelNumber = Profiles.current.lastLevel;
		LevelController.levelMode = LevelController.LevelMode.Stars;
		// Each watch click adds its seconds to the remaining time.
		IngamePanel.instance.OnStarsWotchClick += (t)=>{levelTimer.timeToFire+=t;};
		
		ValidateLayers();
	}

	public override void OnSkip()
	{
		m_inputBlocker.Show();
		m_astroSphere.SkipMinigame();
	}
	
	void ValidateLayers()
	{
		SphereInit();
	}
	

	
	void SphereInit()
	{
		m_astroSphere.onMouseDown += (mr) =>
		{
		};
		
		m_astroSphere.onMouseUp += (mr) =>
		{
		};
		
		m_astroSphere.onWin += () =>
		{
            IngamePanel.instance.progresLine.frame = 1;
			CalculateScore();
			LevelController.SaveLevelScoreForStars();
            IngamePanel.instance.GetCorrectCountOfSW();
			App.LoadLevel("scene_endlevel");
		};
		
		m_astroSphere.onLampMove = () =>
		{
			PlaySound("stars/16_mg_resolve", false);
		};
		
		m_astroSphere.EnableMinigame();
	}
	
	public override void DoUpdate(float timeDelta)
	{
		base.DoUpdate(timeDelta);
			
		if (null != levelTimer && null != IngamePanel.instance)
		{
			IngamePanel.instance.textTimeLeft = string.Format("{0}:{1:00}", (int)levelTimer.timeToFire / 60, (int)levelTimer.timeToFire % 60);
		}
	}
	
	void LoseLevel()
	{
		Debug.Log ("Lose!");
		MessageDialog.DoShow("message_dialog", Localization.GetString("time_over", "common"), dialog => 
		{
            // With no completed figure the level restarts; otherwise the same scoring and
            // end-level path as onWin runs.
            if (m_astroSphere.FigureCompliteCount == 0)
            {
                LevelController.RestartCurrentLevel(LevelController.starAtrributes.bonusLevelIndex);
            }
            else
            {
                IngamePanel.instance.progresLine.frame = 1;
                CalculateScore();
                LevelController.SaveLevelScoreForStars();
                IngamePanel.instance.GetCorrectCountOfSW();
                App.LoadLevel("scene_endlevel");
            }
		}, 14f);
	}

	void CalculateScore()
	{
	    int wochusage;
		if (Profiles.current.options.gameType == GameType.Family)
		{
			LevelController.currentScore = 3000;
		}
		else
		{
			// Outside Family mode, each completed figure earns a third of the level's three-star
			// score, plus 10 once. For example, a three-star score of 3000 with two figures done
			// gives 1000 × 2 + 10 = 2010.
			float scoreCost = LevelController.GetThreeStarsScore(int.Parse(Profiles.current.lastLevel), LevelController.LevelMode.None)/3;
			LevelController.currentScore = (int)(scoreCost*m_astroSphere.FigureCompliteCount) + 10; 
		}
        // Start resets send_woch_used to 0. If it is still 0 here, 500 is added, but only after
        // scoreInStarscomplite has been recorded, so that field excludes the bonus.
        int.TryParse(GameState.Get("send_woch_used", 0).ToString(), out wochusage);
		LevelController.countStarsPictureComplite = m_astroSphere.FigureCompliteCount;
        LevelController.scoreInStarscomplite = LevelController.currentScore;
        if (wochusage == 0)
        {
            LevelController.currentScore += 500;
        }
	}
}
