/*
 * Builds the end-of-level results screen. Start hides the in-game HUD, fills the stats rows from
 * LevelController and GameState according to level mode and game type, places a story picture and
 * text, and sets the OK button to leave the screen. Start then launches two timed flows: a
 * coroutine that steps the shared IngamePanel progress line toward the score ratio while lighting
 * small stars, and an action chain that pops the big stars one after another. After a four-second
 * wait, ShowRating fades the stats out and the rating in, with SetBotsScores ranking the player
 * among the opponents. The heights captured in Start are what SetBotsScores later hands out by
 * rank, so Start must run first.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Script_scene_endlevel : QuestScene
{
	List<String> randomMusic = new List<String>{"track01","track02"};


	/// <summary>
	/// Frame for landscape pictures; Start hides whichever of the two frames does not fit the
	/// picture and centres the picture on the other.
	/// </summary>
	[SerializeField]
	private Sprite m_layerBorderHor;
	
	[SerializeField]
	private Sprite m_layerBorderVert;
	

	[SerializeField]
	private TextButton m_btnOk;
	
	[SerializeField]
	private TextMesh m_levelTime;

	[SerializeField]
	private LocalizedText m_levelTimeText;
	
	[SerializeField]
	private TextMesh m_bonusScore;



	[SerializeField]
	private TextMesh m_totalCombo;
	
	[SerializeField]
	private TextMesh m_longestCombo;
	
	[SerializeField]
	private TextMesh m_crystalsFound;

	[SerializeField]
	private LocalizedText m_crystlFound_labe;

	[SerializeField]
	private TextMesh m_hintsUsed;
	
	[SerializeField]
	private TextMesh m_totalScore;


	
	
	[SerializeField]
	private TextMesh m_storyText;

	[SerializeField]
	private TextMesh t_timeLeftBonus;

	[SerializeField]
	private LocalizedText t_timeLeftBonusLabe;

	[SerializeField]
	private TextMesh t_noHintBonus;
	
	/// <summary>
	/// Big stars popped by Start; each one is considered only after the previous one has finished
	/// its pop.
	/// </summary>
	[SerializeField]
	private Sprite s_starOneBig;
	
	[SerializeField]
	private Sprite s_starTwoBig;
	
	[SerializeField]
	private Sprite s_starThreeBig;


	[SerializeField]
	private LocalizedText m_match_score_labe;
	[SerializeField]
	private TextMesh t_match_score_num;


	[SerializeField]
	private LocalizedText m_moves_left_bonus_labe;
	[SerializeField]
	private TextMesh t_moves_left_bonus_num;


	[SerializeField]
	private LocalizedText m_highest_matches_combo_labe;
	[SerializeField]
	private TextMesh t_highest_matches_combo_num;

	[SerializeField]
	private LocalizedText t_combo_score_labe;
	[SerializeField]
	private TextMesh t_combo_score_num;

	/// <summary>
	/// Stats container; it also carries the four-second delay action that leads into the rating.
	/// </summary>
	[SerializeField]
	private GameContainer m_stats;

	/// <summary>
	/// Hidden in Start and faded in by ShowRating.
	/// </summary>
	[SerializeField]
	private GameContainer m_rating;

	/// <summary>
	/// Opponent models. SetBotsScores writes indices 0 to 4, so at least five are needed, and the
	/// player is appended to this list when the rating is shown.
	/// </summary>
	[SerializeField]
	private List<PlayerModel> m_players;

	/// <summary>
	/// The player's own entry; its score comes from LevelController.currentScore and also feeds the
	/// in-game panel's current-score text.
	/// </summary>
	[SerializeField]
	private PlayerModel m_player;

	/// <summary>
	/// Rank slots. Start overwrites the serialized value with the Y positions of the player (slot
	/// 0) and each opponent in list order; after sorting, the i-th ranked model moves to slot i.
	/// </summary>
	[SerializeField]
	private float[] m_startPos;

	/// <summary>
	/// Shown instead of m_stats in Stars mode; ShowRating fades out whichever of the two is active.
	/// </summary>
	[SerializeField]
	private GameContainer m_starStats;

	[SerializeField]
	private TextMesh m_noCkockbonuse;
	[SerializeField]
	private TextMesh m_clockUsed;

	[SerializeField]
	private TextMesh m_timebonuse;
	[SerializeField]
	private TextMesh m_scoreNum;

	/// <summary>
	/// Set to 500 in Start and displayed only when no hints were used.
	/// </summary>
	private int noHintBonus;

	/// <summary>
	/// Kept so the progress coroutine can stop itself by reference.
	/// </summary>
	private IEnumerator _progresBarCoroutine;

	/// <summary>
	/// Width passed to AlignWords for the story text, both at first and after the picture fallback.
	/// </summary>
	private float TEXT_ALIGN_SIZE = 1120f;

	private int index;

	public Script_scene_endlevel()
	{
	}
	
	public override void Awake ()
	{
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
		App.OverrideCursor(Cursor.Type.Default);

		IngamePanel.Show ();
		m_starStats.Hide ();
		m_stats.Show ();
		m_rating.Hide ();

		// Sized one larger than the opponent list, which matches the list length after
		// SetBotsScores appends the player.
		m_startPos = new float[m_players.Count + 1];

		// Slot 0 takes the player's height, so whoever ranks first ends up where the player
		// started.
		m_startPos[0] = m_player.transform.position.y;
		int count = 1;
		foreach(PlayerModel model in m_players){
			m_startPos[count] = model.transform.position.y;
			count++;
		}

		m_player.SetName(Profiles.current.name);
		// The HUD is shared with the level scene; these elements are hidden so that panel4 remains
		// for the level-complete view. The block is skipped when no panel instance exists.
		if (IngamePanel.instance != null) {
			IngamePanel.instance.m_skipButton.Hide ();
			IngamePanel.instance.m_hintButton.Hide ();
			IngamePanel.instance.m_hintFill.Hide ();
			IngamePanel.instance.m_helpButton.Hide ();
			IngamePanel.instance.m_returnButton.Hide ();
			IngamePanel.instance.m_textCurrentScore.Hide ();
			IngamePanel.instance.m_textHintsCount.Hide ();
			IngamePanel.instance.m_textPairsLeft.Hide ();
			IngamePanel.instance.m_textTimeLeft.Hide ();
			IngamePanel.instance.m_textTotalScore.Hide ();
			IngamePanel.instance.m_panel6.Hide ();
			IngamePanel.instance.m_panel7.Hide ();
			IngamePanel.instance.m_questArrow.Hide ();
			IngamePanel.instance.m_panel1.Hide ();
			IngamePanel.instance.m_panel8.Hide ();
			IngamePanel.instance.m_labelLevelScore.Hide ();
			IngamePanel.instance.m_labelTotalScore.Hide ();
			IngamePanel.instance.m_labelMathes.Hide ();
			IngamePanel.instance.m_restartArrow.Hide ();
			IngamePanel.instance.m_sandWatch.Hide ();
			IngamePanel.instance.m_panel4.Show ();
			// In UNLIMITED games the time-left bonus row is hidden here and again below.
			if (Profiles.current.options.gameType == Profiles.GameType.UNLIMITED) {
				t_timeLeftBonusLabe.GetComponent<MeshRenderer> ().enabled = false;
				t_timeLeftBonus.GetComponent<MeshRenderer> ().enabled = false;
			}

			IngamePanel.instance.s_anchor_Icon.Hide();
			IngamePanel.instance.t_anchor_Num.Hide ();
			IngamePanel.instance.t_firstCTof_Num.Hide ();
			IngamePanel.instance.s_firstCToF_Icon.Hide ();
			IngamePanel.instance.t_secondCTof_Num.Hide ();
			IngamePanel.instance.s_secondCTOf_Icon.Hide ();

			IngamePanel.instance.t_moves_Num_matchThree.Hide();
			IngamePanel.instance.t_moves_Labe_matchThree.Hide();

			IngamePanel.instance.m_matchHint.Hide();
			IngamePanel.instance.s_match_hint_anim.Hide();
			IngamePanel.instance.s_match_highLightBG.Hide();


			IngamePanel.instance.m_sandWatchBack.Hide();

			IngamePanel.instance.s_Tiles_Icon.Hide();
			IngamePanel.instance.t_tiles_num_matchThree.Hide();
			IngamePanel.instance.s_Empty_Tiles_Icon.Hide();
			IngamePanel.instance.t_Empty_tiles_num_matchThree.Hide();

			IngamePanel.instance.ResetScaleAndPosForLevelCompletePanel();

			IngamePanel.instance.s_small_frame.Hide();
			IngamePanel.instance.m_satarsPanel.Hide();
		}

		m_crystlFound_labe.Show ();
		m_crystalsFound.GetComponent<MeshRenderer> ().enabled = true;

		noHintBonus = 500;

		AudioSystem.PlayMusic ("level_end");
		AudioSystem.PlaySound("common/level_finish_1");
		if(Profiles.current.options.gameType == Profiles.GameType.UNLIMITED){
			t_timeLeftBonus.GetComponent<MeshRenderer>().enabled=false;
		}else{
			// The time-left bonus is 50 points per unit of LevelController.lastTime, so 30 shows
			// as 1500.
			t_timeLeftBonus.text = (LevelController.lastTime*50).ToString();
		}

		// Modes other than MatchThree and Stars show the time-bonus and combo-score rows and hide
		// the three match-three rows.
		if (LevelController.levelMode != LevelController.LevelMode.MatchThree && LevelController.levelMode != LevelController.LevelMode.Stars) {
			m_match_score_labe.Hide();
			t_match_score_num.GetComponent<MeshRenderer>().enabled = false;

			m_highest_matches_combo_labe.Hide();
			t_highest_matches_combo_num.GetComponent<MeshRenderer>().enabled = false;

			m_moves_left_bonus_labe.Hide();
			t_moves_left_bonus_num.GetComponent<MeshRenderer>().enabled = false;

			t_timeLeftBonusLabe.Show();
			t_timeLeftBonusLabe.GetComponent<MeshRenderer>().enabled = true;
			t_timeLeftBonus.GetComponent<MeshRenderer>().enabled = true;

			t_combo_score_labe.Show();
			t_combo_score_num.GetComponent<MeshRenderer>().enabled = true;
		}else{
			// Stars mode replaces the whole stats container with m_starStats, so the rows set
			// above are not shown.
			if(LevelController.levelMode == LevelController.LevelMode.Stars){
				m_stats.Hide();
				int noCoockBonus = 500;

				m_starStats.Show();
				m_timebonuse.text = LevelController.countStarsPictureComplite + "/3";
				m_scoreNum.text = LevelController.scoreInStarscomplite.ToString();
				int ckockUsed = 0;
				// The clock count goes through ToString and TryParse, so a missing or unparsable
				// value counts as 0 and the 500 no-clock bonus is shown.
				int.TryParse(GameState.Get("send_woch_used",0).ToString(),out ckockUsed);
				if(ckockUsed == 0){m_noCkockbonuse.text = noCoockBonus.ToString();}
				m_clockUsed.text = ckockUsed.ToString();
			}else{
				m_match_score_labe.Show();
				t_match_score_num.GetComponent<MeshRenderer>().enabled = true;
				t_match_score_num.GetComponent<TextMesh>().text = LevelController.matchThreeAttributes.matchScore.ToString();


				
				m_highest_matches_combo_labe.Show();
				t_highest_matches_combo_num.GetComponent<MeshRenderer>().enabled = true;
				t_highest_matches_combo_num.text = LevelController.matchThreeAttributes.matchCombo.ToString();

				t_combo_score_labe.Hide();
				t_combo_score_num.GetComponent<MeshRenderer>().enabled = false;

				// Compares the enum's underlying values: only game types declared after UNLIMITED
				// show the moves-left row, while the text is filled in both branches.
				if(Profiles.current.options.gameType > Profiles.GameType.UNLIMITED){
					m_moves_left_bonus_labe.Show();
					t_moves_left_bonus_num.GetComponent<MeshRenderer>().enabled = true;
					t_moves_left_bonus_num.text = GameState.Get("moves_left_bonus", "0").ToString();
				}else{
					m_moves_left_bonus_labe.Hide();
					t_moves_left_bonus_num.GetComponent<MeshRenderer>().enabled = false;
					t_moves_left_bonus_num.text = GameState.Get("moves_left_bonus", "0").ToString();
				}



				t_timeLeftBonus.GetComponent<MeshRenderer>().enabled = false;
				t_timeLeftBonusLabe.Hide();
			}

		}

		// Regular story levels get their short story text keyed by level number; Memory,
		// MatchThree and Stars levels share one bonus-level text.
		if(LevelController.levelMode != LevelController.LevelMode.Memory
		   && LevelController.levelMode != LevelController.LevelMode.MatchThree && LevelController.levelMode != LevelController.LevelMode.Stars){
			m_storyText.text = Localization.GetString("level_"+Profiles.current.lastLevel, "stories_short");
		}else{
			m_storyText.text = Localization.GetString("story_bonus_level", "common");
		}
		m_storyText.AlignWords(TEXT_ALIGN_SIZE);
		int seconds;
		// TryParse leaves 0 on bad input; 125 seconds shows as 2:05.
		int.TryParse(GameState.Get("stats_leveltime", "0").ToString(), out seconds);
		
		m_levelTime.text = string.Format("{0}:{1:00}",seconds/60, seconds%60);
		// Only the label is hidden in UNLIMITED; the time value is still written.
		if(Profiles.current.options.gameType == Profiles.GameType.UNLIMITED){
			m_levelTimeText.Hide();
		}


		m_player.SetScore(LevelController.currentScore);
		// Round-tripping through decimal.Parse normalises the stored text, so "0150" shows as 150,
		// and it throws on non-numeric text; the total score below is handled the same way.
		m_bonusScore.text = decimal.Parse(GameState.Get("stats_comboscore", "0").ToString()).ToString();
		m_totalCombo.text = string.Format("{0}", GameState.Get("stats_totalcombos", "0").ToString());
		m_longestCombo.text = string.Format("{0}", GameState.Get("stats_longestcombo", "0").ToString());
		// The crystals row is hidden for Memory and MatchThree, though its text is still filled in
		// below.
		if(LevelController.levelMode == LevelController.LevelMode.Memory
		   || LevelController.levelMode == LevelController.LevelMode.MatchThree){
			m_crystlFound_labe.Hide ();
			m_crystalsFound.GetComponent<MeshRenderer> ().enabled = false;
		}

		m_crystalsFound.text = string.Format("{0} / {1}", GameState.Get("stats_crystalsfound", "0").ToString(), GameState.Get("stats_crystalstotal", "0").ToString());

		// int.Parse throws if the stored hint count is not an integer. With zero hints the bonus
		// is shown; otherwise the bonus text keeps what the scene holds.
		int hintsUsed = int.Parse(GameState.Get("stats_hintsused", "0").ToString());
		m_hintsUsed.text = hintsUsed.ToString();
		
		if(hintsUsed == 0){
			t_noHintBonus.text = noHintBonus.ToString();
		}
		m_totalScore.text = decimal.Parse(GameState.Get("score_total", "0").ToString()).ToString();

		// On the demo build, finishing level "14" marks the game complete and opens the demo
		// screen; every other case returns to the map. StopAllCoroutines ends the progress bar if
		// it is still running.
		m_btnOk.onMouseClick += delegate(MouseResponder a) {
			if (App.DEMO && Profiles.current.lastLevel == "14") {
				GameState.Set("GAME_COMPLETE");
				App.LoadLevel("demo_screen");
			}else{
				App.LoadScreen("scene_map");
			}


			StopAllCoroutines();
		};

		Texture2D img = null;

		// Story levels look for a picture named after the level; the bonus-style modes use the
		// shared _MEMORY picture.
		if(LevelController.levelMode != LevelController.LevelMode.Memory
		   && LevelController.levelMode != LevelController.LevelMode.MatchThree && LevelController.levelMode != LevelController.LevelMode.Stars){
			img = Resources.Load("story_pics_small/" + Profiles.current.lastLevel) as Texture2D;
		}else{
			img = Resources.Load("story_pics_small/" + "_MEMORY") as Texture2D;
		}

        // A story level without its own picture falls back to _MEMORY and to the bonus text, so
        // picture and text match. The _MEMORY texture must exist, because img is read without a
        // check below.
        if (img == null)
        {
            img = Resources.Load("story_pics_small/" + "_MEMORY") as Texture2D;
            m_storyText.text = Localization.GetString("story_bonus_level", "common");
            m_storyText.AlignWords(TEXT_ALIGN_SIZE);
        }


        Vector3 postionOfLevelIlustr = Vector3.zero;

		// A landscape picture keeps the horizontal frame; a square or portrait one keeps the
		// vertical frame. The picture is centred on the kept frame's position, offset by 1 on z.
		if (img.width > img.height) {
			m_layerBorderVert.Hide();
			postionOfLevelIlustr = m_layerBorderHor.transform.position;
		}else{
			m_layerBorderHor.Hide();
			postionOfLevelIlustr = m_layerBorderVert.transform.position;
		}

		// Created at runtime with the named shader, parented to the current scene, centred on its
		// hot spot and excluded from mouse hits.
		var story = Sprite.Create("illustration", Shader.Find("evnodor/Sprites/Normal"), img);

		story.transform.parent = Scene.CurrentScene.transform;
		story.HotSpotToCenter();
		story.transform.position = postionOfLevelIlustr + new Vector3(0,0,1);
		story.visible = true;
		story.ignoreMouse = true;
		story.opacity = 1f;
		story.Show();
		if (IngamePanel.instance != null) {
			IngamePanel.instance.textCurrentScore = m_player.GetScore;
		}
                      
		/* Обработка таррометра */
		float barX = ((float)LevelController.currentScore)/LevelController.GetThreeStarsScore(int.Parse(Profiles.current.lastLevel), LevelController.LevelMode.None);

		// barX is the score as a fraction of the level's three-star score: 4500 of 6000 gives
		// 0.75. Above 1 it is capped, so 9000 of 6000 shows a full bar. lastLevel must parse as an
		// int for this division.
		if(barX > 1){
			barX = 1.0f;
		}

		if(barX == 0){
			barX = 1.0f;
		}
		// The coroutine is stored before it starts, so it can refer to itself when it stops.
		_progresBarCoroutine = EndLelvelProgresCoroution(barX);
		StartCoroutine(_progresBarCoroutine);


		// Four seconds after Start, the rating replaces whichever stats container this mode
		// showed.
		m_stats.RunAction(
			Actions.Sequence.Create(
				Actions.Nop.Create(4.0f),
				Actions.CallFunc.Create(delegate{
					if(LevelController.levelMode != LevelController.LevelMode.Stars){
						ShowRating(m_stats);
					}else{
						ShowRating(m_starStats);
					}
				})
				)
			);


		// Each big star pops, scaling to 1.5 and back over 0.8 s, only if barX reaches its
		// threshold. The next star is checked only in the previous pop's completion callback, so
		// missing one threshold also skips the higher stars. These use barX directly, not the
		// bar's animated frame.
		if(!s_starOneBig.visible){
			if(barX >= LevelController.needProgresForOneStar){
				s_starOneBig.Show();
				s_starOneBig.RunAction(Actions.Sequence.Create(new Actions.SingleAction[]{
					Actions.ScaleTo.Create(0.4f, new Vector3(1.5f,1.5f)),
					Actions.ScaleTo.Create(0.4f, new Vector3(1.0f,1.0f)),
					Actions.CallFunc.Create(delegate{
						if(!s_starTwoBig.visible){
							if(barX >= LevelController.needProgresForTwoStar){
								s_starTwoBig.Show();
								s_starTwoBig.RunAction(Actions.Sequence.Create(new Actions.SingleAction[]{
									Actions.ScaleTo.Create(0.4f, new Vector3(1.5f,1.5f)),
									Actions.ScaleTo.Create(0.4f, new Vector3(1.0f,1.0f)),
									Actions.CallFunc.Create(delegate{
										if(!s_starThreeBig.visible){
											if(barX >= LevelController.needProgresForThreeStar){
												s_starThreeBig.Show();
												s_starThreeBig.RunAction(Actions.Sequence.Create(new Actions.SingleAction[]{
													Actions.ScaleTo.Create(0.4f, new Vector3(1.5f,1.5f)),
													Actions.ScaleTo.Create(0.4f, new Vector3(1.0f,1.0f)),
													Actions.CallFunc.Create(delegate{
														
													}
													)}));
											}
										}
									}
									)}));
							}
						}
					}
					)}));
			}
		}

	}

	/// <summary>
	/// Bot scores and ranked positions are set before the fade, so the rating is already ordered
	/// when it appears. The container fades out over 1.5 s, and then the rating is shown at zero
	/// opacity and fades in over 1.5 s. Called once, from Start's delayed action.
	/// </summary>
	private void ShowRating(GameContainer container){
		SetBotsScores();
		container.RunAction( 
		                    	Actions.Sequence.Create(
		                    		Actions.FadeOut.Create(1.5f),
		                    		Actions.CallFunc.Create(delegate{
		                    			container.Hide();
		                    			m_rating.Show();
		                    			m_rating.opacity = 0;
		                    			m_rating.RunAction(Actions.FadeIn.Create(1.5f));
		                    		})
		                    	)
		                    );
	}

	/// <summary>
	/// Advances IngamePanel.progresLine one frame per 0.01 s wait, counting up from its current
	/// frame to endFrame and lighting the small HUD stars as it passes their thresholds. It needs
	/// IngamePanel.instance, which it uses without a null check.
	/// </summary>
	IEnumerator EndLelvelProgresCoroution(float barX){

		// Linear target: with 101 frames and barX 0.75, endFrame = (int)(100 * 0.75) = 75.
		int endFrame = (int)((IngamePanel.instance.progresLine.framesCount - 1)*barX);
		IngamePanel.instance.StarsResetValue();
		float bandFrames = 0;


		// Stars mode lays the bar out in 30-frame bands. Past the one-star threshold the target is
		// 30 plus 30 frames per unit above it; past two stars it is 60 plus the same; past three
		// stars it returns to the linear value. With a two-star threshold of 0.6 and barX 0.7,
		// endFrame = 60 + (int)(0.1 * 30) = 63. At or below the one-star threshold the linear
		// value stands.
		if(LevelController.levelMode == LevelController.LevelMode.Stars){
			if(barX > LevelController.needProgresForOneStar){
				endFrame = 30;
				bandFrames = (barX - LevelController.needProgresForOneStar) * 30;
				endFrame += (int)bandFrames;
			}

			if(barX > LevelController.needProgresForTwoStar){
				endFrame = 60;
				bandFrames = (barX - LevelController.needProgresForTwoStar) * 30;
				endFrame += (int)bandFrames;
			}

			if(barX > LevelController.needProgresForThreeStar){
				endFrame = (int)((IngamePanel.instance.progresLine.framesCount - 1)*barX);
			}
			Debug.Log(endFrame);
		}
		
		while(IngamePanel.instance.progresLine.frame < endFrame){
			// The percentage is taken from the frame before the increment and divided by the full
			// frame count, so a star lights on the step after its threshold frame is reached.
			float currentPercent = (float)IngamePanel.instance.progresLine.frame / IngamePanel.instance.progresLine.framesCount;
			IngamePanel.instance.progresLine.frame++;

			if(!IngamePanel.instance.s_starOne.visible){
				if(currentPercent >= LevelController.needProgresForOneStar){
					IngamePanel.instance.s_starOne.visible = true;
				}
			}

			if(!IngamePanel.instance.s_starTwo.visible){
				// In Stars mode the second star is tied to frame 60, matching its 30-frames-per-band
				// layout; the linear mapping of other modes uses the percentage like the other stars.
				if(LevelController.levelMode == LevelController.LevelMode.Stars ? IngamePanel.instance.progresLine.frame >= 60 : currentPercent >= LevelController.needProgresForTwoStar){
					IngamePanel.instance.s_starTwo.visible = true;
				}
			}

			if(!IngamePanel.instance.s_starThree.visible){
				if(currentPercent >= LevelController.needProgresForThreeStar){
					IngamePanel.instance.s_starThree.visible = true;
				}
			}

			// Once the target frame is reached, the coroutine is ended through its stored
			// reference.
			yield return new WaitForSeconds(.01f);
			if(IngamePanel.instance.progresLine.frame >= endFrame){
				StopCoroutine(_progresBarCoroutine);
			}
		}
	}

	/// <summary>
	/// Loads the five opponents' scores for the current mode, then ranks everyone. Tripples,
	/// TripplesPairs, BigSmall, BlackWhite and Halfs all reuse the pairs scores; a mode without a
	/// case leaves the opponents' scores unchanged.
	/// </summary>
	private void SetBotsScores(){
		switch(LevelController.levelMode){
			case LevelController.LevelMode.MatchThree:
			m_players[0].SetScore(LevelController.matchThreeAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.matchThreeAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.matchThreeAttributes.Nostramus);
			m_players[3].SetScore(LevelController.matchThreeAttributes.KingEdward);
			m_players[4].SetScore(LevelController.matchThreeAttributes.Tom);
				break;
			case LevelController.LevelMode.Memory:
			m_players[0].SetScore(LevelController.memoryAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.memoryAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.memoryAttributes.Nostramus);
			m_players[3].SetScore(LevelController.memoryAttributes.KingEdward);
			m_players[4].SetScore(LevelController.memoryAttributes.Tom);
				break;
			case LevelController.LevelMode.Puzzle:
			m_players[0].SetScore(LevelController.puzzleAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.puzzleAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.puzzleAttributes.Nostramus);
			m_players[3].SetScore(LevelController.puzzleAttributes.KingEdward);
			m_players[4].SetScore(LevelController.puzzleAttributes.Tom);
				break;
			case LevelController.LevelMode.Sliders:
			m_players[0].SetScore(LevelController.sliderAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.sliderAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.sliderAttributes.Nostramus);
			m_players[3].SetScore(LevelController.sliderAttributes.KingEdward);
			m_players[4].SetScore(LevelController.sliderAttributes.Tom);
				break;
			case LevelController.LevelMode.Stars:
			m_players[0].SetScore(LevelController.starAtrributes.LordMarcus);
			m_players[1].SetScore(LevelController.starAtrributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.starAtrributes.Nostramus);
			m_players[3].SetScore(LevelController.starAtrributes.KingEdward);
			m_players[4].SetScore(LevelController.starAtrributes.Tom);
				break;
			case LevelController.LevelMode.Pairs:
			m_players[0].SetScore(LevelController.pairsAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.pairsAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.pairsAttributes.Nostramus);
			m_players[3].SetScore(LevelController.pairsAttributes.KingEdward);
			m_players[4].SetScore(LevelController.pairsAttributes.Tom);
				break;
			case LevelController.LevelMode.Tripples:
			m_players[0].SetScore(LevelController.pairsAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.pairsAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.pairsAttributes.Nostramus);
			m_players[3].SetScore(LevelController.pairsAttributes.KingEdward);
			m_players[4].SetScore(LevelController.pairsAttributes.Tom);
				break;
			case LevelController.LevelMode.TripplesPairs:
			m_players[0].SetScore(LevelController.pairsAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.pairsAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.pairsAttributes.Nostramus);
			m_players[3].SetScore(LevelController.pairsAttributes.KingEdward);
			m_players[4].SetScore(LevelController.pairsAttributes.Tom);
				break;
			case LevelController.LevelMode.BigSmall:
			m_players[0].SetScore(LevelController.pairsAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.pairsAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.pairsAttributes.Nostramus);
			m_players[3].SetScore(LevelController.pairsAttributes.KingEdward);
			m_players[4].SetScore(LevelController.pairsAttributes.Tom);
				break;
			case LevelController.LevelMode.BlackWhite:
			m_players[0].SetScore(LevelController.pairsAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.pairsAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.pairsAttributes.Nostramus);
			m_players[3].SetScore(LevelController.pairsAttributes.KingEdward);
			m_players[4].SetScore(LevelController.pairsAttributes.Tom);
				break;
			case LevelController.LevelMode.Halfs:
			m_players[0].SetScore(LevelController.pairsAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.pairsAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.pairsAttributes.Nostramus);
			m_players[3].SetScore(LevelController.pairsAttributes.KingEdward);
			m_players[4].SetScore(LevelController.pairsAttributes.Tom);
				break;
			case LevelController.LevelMode.Heap:
			m_players[0].SetScore(LevelController.heapAttributes.LordMarcus);
			m_players[1].SetScore(LevelController.heapAttributes.AdmiralKrigs);
			m_players[2].SetScore(LevelController.heapAttributes.Nostramus);
			m_players[3].SetScore(LevelController.heapAttributes.KingEdward);
			m_players[4].SetScore(LevelController.heapAttributes.Tom);
				break;
		}
		// Appending the player makes the list length equal to m_startPos, so this must run only
		// once; a second call would add the player again and index past m_startPos.
		m_players.Add(m_player);
		// Sorts by descending score; List.Sort is not stable, so equal scores may come out in
		// either order.
		m_players.Sort((PlayerModel x, PlayerModel y) => { return y.GetScore - x.GetScore; });
		
		// The i-th ranked model moves to the height captured for slot i, keeping its x and z.
		for(int i = 0; i < m_players.Count; i++){
				m_players[i].transform.position = new Vector3(m_players[i].transform.position.x, m_startPos[i], m_players[i].transform.position.z);
		}
	}
	
}
