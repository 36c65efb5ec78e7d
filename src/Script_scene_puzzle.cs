/*
 * Starts the puzzle level scene. It turns off skipping, shows the in-game panel and lets the panel
 * show or hide its parts, draws a background on the PERSPECTIVE layer and plays the puzzle song.
 * Help opens only when GameState.SetIfNot returns true for "help_puzzle_shown".
 */
using UnityEngine;
using System.Collections.Generic;

using PuzzleSystem;

public class Script_scene_puzzle : QuestScene
{
	private List<string> randomMusic = new List<string> { "track01", "track02" };
	public override void Awake()
	{
		base.Awake();
	}

	#region Startup / Shutdown / Update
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

		if(GameState.SetIfNot("help_puzzle_shown"))
		{
			IngamePanel.instance.OnHelpButton(IngamePanel.instance.m_helpButton);
		}
	}

	public static void CreateBackground()
	{
		Sprite bg = Sprite.Create("background", Shader.Find("vexillum/Sprites/Normal"),
			(Texture2D)Resources.Load("gui/common/BG_2_ligt"));
		bg.transform.parent = Scene.CurrentScene.transform;

		bg.HotSpotToCenter();
        // Unlike the memory, pairs and sliders backgrounds, this one is put on the PERSPECTIVE
        // layer and loads the BG_2_ligt texture.
        bg.gameObject.layer = LayerMask.NameToLayer("PERSPECTIVE");
		bg.transform.localPosition = new Vector3(
			960.0f,
			555.0f,
			0.0f);

		bg.visible = true;
		bg.ignoreMouse = true;
		bg.opacity = 1.0f;
		bg.Show();
	}
	#endregion
}
