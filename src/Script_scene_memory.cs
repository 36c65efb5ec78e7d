/*
 * Sets up the memory level scene: on start it draws the shared background sprite, picks a music
 * track at random, shows the level number from the current profile, has MemoryGenerator build
 * memories from the level's layers and then opens the help panel. Each update goes to the base
 * scene first and then to MemoryGenerator.Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Script_scene_memory : QuestScene
{
	/// <summary>
	/// Repeated names weight the random pick: of the 7 entries, 3 are track01 and 4 are track02, so
	/// track02 is chosen with chance 4/7.
	/// </summary>
	private List<string> randomMusic = new List<string> { "track01", "track02", "track02", "track01", "track01", "track02", "track02" };

	public override void Awake()
	{
		base.Awake();
	}

	#region Startup / Shutdown / Update
	public override void Start()
	{
		base.Start();

		CreateBackground();
		
		AudioSystem.PlayMusic(randomMusic[UnityEngine.Random.Range(0, randomMusic.Count)], randomMusic);
		
		IngamePanel.instance.textLevelNumber = Profiles.current.lastLevel;
		MemoryGenerator.GenerateMemories(LevelController.memoryAttributes.layers);
		
		IngamePanel.instance.OnHelpButton(IngamePanel.instance.m_helpButton);
	}

	public override void DoUpdate(float timeDelta)
	{
		base.DoUpdate(timeDelta);

		MemoryGenerator.Update();
	}
	#endregion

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
