/*
 * Runs the pair-finding level scene. Start draws the background, picks music and shows the level
 * number. LevelController.levelMode then chooses which HOGenerator method builds the field, using
 * values from LevelController's attribute objects, and help opens once the field exists. DoUpdate
 * goes to the base scene and then to HOGenerator, and OnFreeze stops a named coroutine before
 * freezing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class Script_scene_pairs : QuestScene
{
	/// <summary>
	/// As in the other scenes, duplicates set the odds: 4 of the 7 entries are track02 and 3 are
	/// track01.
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

		// Each mode gets only the attributes its generator takes. Tripples takes the same nine
		// values as Pairs, TripplesPairs and BigSmall drop isStaying, Halfs keeps the first four
		// and BlackWhite the first three. Heap alone reads heapAttributes instead of
		// pairsAttributes. A mode with no case here builds nothing.
		switch(LevelController.levelMode)
		{
		case LevelController.LevelMode.Pairs:
			HOGenerator.GeneratePairs(
				LevelController.pairsAttributes.groups,
				LevelController.pairsAttributes.fakeCount,
				LevelController.pairsAttributes.pairsCount,
				LevelController.pairsAttributes.isMoving,
				LevelController.pairsAttributes.isStaying,
				LevelController.pairsAttributes.createBombs,
				LevelController.pairsAttributes.countOfBombs,
				LevelController.pairsAttributes.createLeaves,
				LevelController.pairsAttributes.countOfLeaves);
			break;

		case LevelController.LevelMode.Tripples:
			HOGenerator.GenerateTripples(
				LevelController.pairsAttributes.groups,
				LevelController.pairsAttributes.fakeCount,
				LevelController.pairsAttributes.pairsCount,
				LevelController.pairsAttributes.isMoving,
				LevelController.pairsAttributes.isStaying,
				LevelController.pairsAttributes.createBombs,
				LevelController.pairsAttributes.countOfBombs,
				LevelController.pairsAttributes.createLeaves,
				LevelController.pairsAttributes.countOfLeaves);
			break;

		case LevelController.LevelMode.TripplesPairs:
			HOGenerator.GenerateTripplePairs(
				LevelController.pairsAttributes.groups,
				LevelController.pairsAttributes.fakeCount,
				LevelController.pairsAttributes.pairsCount,
				LevelController.pairsAttributes.isMoving,
				LevelController.pairsAttributes.createBombs,
				LevelController.pairsAttributes.countOfBombs,
				LevelController.pairsAttributes.createLeaves,
				LevelController.pairsAttributes.countOfLeaves);
			break;

		case LevelController.LevelMode.Halfs:
			HOGenerator.GenerateHalfs(
				LevelController.pairsAttributes.groups,
				LevelController.pairsAttributes.fakeCount,
				LevelController.pairsAttributes.pairsCount,
				LevelController.pairsAttributes.isMoving);
			break;

		case LevelController.LevelMode.BlackWhite:
			HOGenerator.GenerateBlackWhite(
				LevelController.pairsAttributes.groups,
				LevelController.pairsAttributes.fakeCount,
				LevelController.pairsAttributes.pairsCount);
			break;

		case LevelController.LevelMode.Heap:
			HOGenerator.GenerateHeap(
				LevelController.heapAttributes.groups,
				LevelController.heapAttributes.pairsCount,
				LevelController.heapAttributes.isDouble,
				LevelController.heapAttributes.isBW);
			break;

		case LevelController.LevelMode.BigSmall:
			HOGenerator.GenerateBigSmall(
				LevelController.pairsAttributes.groups,
				LevelController.pairsAttributes.fakeCount,
				LevelController.pairsAttributes.pairsCount,
				LevelController.pairsAttributes.isMoving,
				LevelController.pairsAttributes.createBombs,
				LevelController.pairsAttributes.countOfBombs,
				LevelController.pairsAttributes.createLeaves,
				LevelController.pairsAttributes.countOfLeaves);
			break;
		}
		
		// Runs after the switch, so the help panel opens over the field that was just built, on
		// every start of this scene.
		IngamePanel.instance.OnHelpButton(IngamePanel.instance.m_helpButton);
	}

	public override void DoUpdate(float timeDelta)
	{
		base.DoUpdate(timeDelta);
		// HOGenerator.Update takes no time step and runs after base.DoUpdate each time this method
		// is called.
		HOGenerator.Update();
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
    public override void OnFreeze()
    {
        // Unity's StopCoroutine by name only stops coroutines started under that name on the same
        // object, here Scene.CurrentScene; it runs before base.OnFreeze.
        Scene.CurrentScene.StopCoroutine("MoveRandomPiece");

        base.OnFreeze();
    }
	#endregion
}
