/*
 * Starts the sliders level scene. It disables skipping, shows and adjusts the in-game panel, draws
 * the background, plays the puzzle song and builds the slider game. Help opens only when
 * GameState.SetIfNot returns true for "help_sliders_shown".
 */
using UnityEngine;
using System.Collections.Generic;

using PuzzleSystem;

public class Script_scene_sliders : QuestScene
{
	private List<string> randomMusic = new List<string> { "track01", "track02"};

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();

		AudioSystem.PlayMusic("puzzle_song", null);
		LevelController.useSkip = false;
		IngamePanel.Show();

		if (IngamePanel.instance != null)
		{
			IngamePanel.instance.ShowHideIngamePanelComponents();
		}

		CreateBackground();

		AudioSystem.PlayMusic("puzzle_song", null);

		// Group "b" is the group the story scene uses for Sliders levels, where the same
		// sliderAttributes.number becomes the chapter.
		SlidersGame.GenerateSliders("b", LevelController.sliderAttributes.number, LevelController.sliderAttributes.pieces);

		if(GameState.SetIfNot("help_sliders_shown"))
		{
			IngamePanel.instance.OnHelpButton(IngamePanel.instance.m_helpButton);
		}
	}

	public static void CreateBackground()
	{
		Sprite bg = Sprite.Create("background", Shader.Find("vexillum/Sprites/Normal"),
			(Texture2D)Resources.Load("gui/common/level_bg"));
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
