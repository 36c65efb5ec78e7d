/*
 * Starts the match-three level scene. It draws its own background, picks music at random, shows
 * the level number, fills the field through MatchThreeGenerator and then picks at most one help
 * message or tutorial for the level. The help choice is an else-if chain, so the first branch that
 * matches wins: a first-time tutorial, then anchor, first-count, tile and empty-tile hints.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Scene_match_three : QuestScene
{
	public int[] countOfShips;
	public Vector3 startPos;
	
	/// <summary>
	/// 4 of the 7 entries are track02 and 3 are track01, which sets the odds of the random pick.
	/// </summary>
	private List<string> randomMusic = new List<string> { "track01", "track02", "track02", "track01", "track01", "track02", "track02" };

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();

		CreateBackground();

		// UnityEngine.Random.Range with int arguments excludes its upper bound, so the index runs
		// from 0 to Count - 1.
		AudioSystem.PlayMusic(randomMusic[UnityEngine.Random.Range(0, randomMusic.Count)], randomMusic);
		
		IngamePanel.instance.textLevelNumber = Profiles.current.lastLevel;
		
		MatchThreeGenerator.FillInField();

		// When SetIfNot returns true for this key, the four tutorial pages show and help_match_1
		// follows when the tutorial's callback runs; no other help is shown that time.
		if (GameState.SetIfNot("match_long_help_shown"))
		{
			List<string> helpPages = new List<string>();
			helpPages.Add(Localization.GetString("Help_match_tutorial_1", "help"));
			helpPages.Add(Localization.GetString("Help_match_tutorial_2", "help"));
			helpPages.Add(Localization.GetString("Help_match_tutorial_3", "help"));
			helpPages.Add(Localization.GetString("Help_match_tutorial_4", "help"));
			IngamePanel.instance.ShowTutorial(
				LevelController.LevelMode.MatchThree,
				helpPages,
				delegate()
				{
					MessageDialog.DoShow("message_dialog", Localization.GetString("help_match_1", "help"), delegate(MessageDialog mr) { }, 10.0f);
				},
				0,
				2
			);
		}
		else if (LevelController.matchThreeAttributes.isAnchor)
		{
			// The dialog's callback is empty, so closing it changes nothing in the game.
			MessageDialog.DoShow("message_dialog", Localization.GetString("help_match_3", "help"), delegate(MessageDialog mr) { }, 10.0f);
		}
		else if (LevelController.matchThreeAttributes.firstCToF > 0)
		{
			MessageDialog.DoShow("message_dialog", Localization.GetString("help_match_1", "help"), delegate(MessageDialog mr) { }, 10.0f);
		}
		else if (LevelController.matchThreeAttributes.isTiles)
		{
			MessageDialog.DoShow("message_dialog", Localization.GetString("help_match_4", "help"), delegate(MessageDialog mr) { }, 10.0f);
		}
		else if (LevelController.matchThreeAttributes.isEmptyTiles && GameState.SetIfNot("match_2_help_show"))
		{
			GameState.SetIfNot("Show_all_tuttorial_matchtree");
			var helpPages = new List<string>
			{
				Localization.GetString("Help_match_tutorial_1", "help"),
				Localization.GetString("Help_match_tutorial_2", "help"),
				Localization.GetString("Help_match_tutorial_3", "help"),
				Localization.GetString("Help_match_tutorial_4", "help")
			};
			IngamePanel.instance.ShowTutorial(
				LevelController.LevelMode.MatchThree,
				helpPages,
				() =>
				{
					MessageDialog.DoShow("message_dialog", Localization.GetString("help_match_2", "help"), delegate(MessageDialog mr) { }, 10.0f);
				},
				3,
				3
			);
		}
		else if(LevelController.matchThreeAttributes.isEmptyTiles)
		{
			MessageDialog.DoShow("message_dialog", Localization.GetString("help_match_2", "help"), delegate(MessageDialog mr) { }, 10.0f);
		}
	}

	public static void CreateBackground()
	{
		Sprite bg = Sprite.Create("background", Shader.Find("vexillum/Sprites/Normal"),
			(Texture2D)Resources.Load("gui/common/bg_match"));
		bg.transform.parent = Scene.CurrentScene.transform;

		bg.HotSpotToCenter();
		bg.transform.localPosition = new Vector3(
			960.0f,
			555.0f,
			0.0f);

		bg.visible = true;
		bg.ignoreMouse = true;
		bg.opacity = 1.0f;
		bg.Show();
	}
}
