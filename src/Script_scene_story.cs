/*
 * Shows the story pages that follow a puzzle or sliders level. Start hides most in-game panel
 * parts, reloads the last level's data to learn its mode, loads each texture under
 * story_pics/<group>/<chapter> and shows the first, and ShowText sets its localized text.
 * NextClick steps through the loaded pictures and, past the last one, fires the close button's
 * handlers. CloseClick leaves for the credits or the map. The fields group, chapter, index and
 * allFiles carry state between these handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Script_scene_story : QuestScene
{
	[SerializeField] private TextMesh m_storyText;
	[SerializeField] private TextButton m_btnClose;
	[SerializeField] private TextButton m_btnNext;
	[SerializeField] private Sprite m_layerImage;
	[SerializeField] private GameContainer m_textPanel;

	private List<string> randomMusic = new List<string> { "track01", "track02" };
	private List<Texture2D> allFiles = new List<Texture2D>();

	/// <summary>
	/// Passed to AlignWords for the first page and for every later page alike.
	/// </summary>
	private float TEXT_ALIGN_SIZE = 1100f;
	private string group = string.Empty;
	private int chapter, index;

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
        IngamePanel.instance.ResetScaleAndPosForLevelCompletePanel();
		
		m_textPanel.Hide();
		m_storyText.text = string.Empty;

		IngamePanel.Show();

		if (IngamePanel.instance != null)
		{
			IngamePanel.instance.m_skipButton.Hide();
			IngamePanel.instance.m_hintButton.Hide();
			IngamePanel.instance.m_hintFill.Hide();
			IngamePanel.instance.m_helpButton.Hide();
			IngamePanel.instance.m_returnButton.Hide();
			IngamePanel.instance.m_textCurrentScore.Hide();
			IngamePanel.instance.m_textHintsCount.Hide();
			IngamePanel.instance.m_textPairsLeft.Hide();
			IngamePanel.instance.m_textTimeLeft.Hide();
			IngamePanel.instance.m_textTotalScore.Hide();
			IngamePanel.instance.m_panel4.Hide();
			IngamePanel.instance.m_panel6.Hide();
			IngamePanel.instance.m_panel7.Hide();
			IngamePanel.instance.m_labelLevelScore.Hide();
			IngamePanel.instance.m_labelTotalScore.Hide();
			IngamePanel.instance.m_labelMathes.Hide();
			IngamePanel.instance.m_restartArrow.Hide();
			IngamePanel.instance.progresLine.Hide();
			IngamePanel.instance.s_starOne.Hide();
			IngamePanel.instance.s_starTwo.Hide();
			IngamePanel.instance.s_starThree.Hide();
			IngamePanel.instance.m_sandWatch.Hide();
			IngamePanel.instance.m_sandWatchBack.Hide();
			IngamePanel.instance.s_anchor_Icon.Hide();
			IngamePanel.instance.t_anchor_Num.Hide();
			IngamePanel.instance.t_firstCTof_Num.Hide();
			IngamePanel.instance.s_firstCToF_Icon.Hide();
			IngamePanel.instance.t_secondCTof_Num.Hide();
			IngamePanel.instance.s_secondCTOf_Icon.Hide();
			IngamePanel.instance.t_moves_Num_matchThree.Hide();
			IngamePanel.instance.t_moves_Labe_matchThree.Hide();
			IngamePanel.instance.m_matchHint.Hide();
			IngamePanel.instance.s_match_hint_anim.Hide();
			IngamePanel.instance.m_panel7.Hide();
			IngamePanel.instance.m_questArrow.Hide();
			IngamePanel.instance.m_panel1.Hide();
			IngamePanel.instance.m_panel8.Hide();
			IngamePanel.instance.t_chapter_labe.Hide();
			IngamePanel.instance.t_chapterNumber_labe.Hide();
			IngamePanel.instance.s_Tiles_Icon.Hide();
			IngamePanel.instance.t_tiles_num_matchThree.Hide();
			IngamePanel.instance.s_Empty_Tiles_Icon.Hide();
			IngamePanel.instance.t_Empty_tiles_num_matchThree.Hide();

			// For lastLevel "0" the level label, third panel, level number text and stars panel
			// are hidden as well.
			if (Profiles.current.lastLevel == "0")
			{
				IngamePanel.instance.t_level_labe.Hide();
				IngamePanel.instance.m_panel3.Hide();
				IngamePanel.instance.m_textLevelNumber.visible = false;
				IngamePanel.instance.m_satarsPanel.Hide();
			}
		}
	
		CreateBackground();
		
		AudioSystem.PlayMusic("story_song", null);
		AudioSystem.PlaySound("common/level_finish_1", false);

		// int.Parse throws if lastLevel is not a whole number; the loaded data sets levelMode and
		// the attributes read below.
		LevelController.LoadLevelData(int.Parse(Profiles.current.lastLevel), -1);

		// Group and chapter form both the picture folder and the localization key prefix. For a
		// Puzzle level with number 3 the folder is story_pics/a/3. Any other mode leaves group
		// empty and chapter 0.
		if (LevelController.levelMode == LevelController.LevelMode.Puzzle)
		{
			group = "a";
			chapter = LevelController.puzzleAttributes.number;
		}
		else if (LevelController.levelMode == LevelController.LevelMode.Sliders)
		{
			group = "b";
			chapter = LevelController.sliderAttributes.number;
		}

		foreach (var item in Resources.LoadAll<Texture2D>("story_pics/" + group + "/" + chapter))
		{
			allFiles.Add(item);
		}
		
		// Handlers are added each time Start runs; NextClick relies on CloseClick being subscribed
		// here.
		m_btnNext.onMouseClick += NextClick;
		m_btnClose.onMouseClick += CloseClick;

		// index starts at 0, so the first loaded texture matches the page that ShowText describes.
		m_layerImage.texture = allFiles[0];

		// The flag is removed before the dialog opens, so it does not trigger again unless set
		// anew; the story text appears only in the dialog's callback.
		if (GameState.Has("need_show_congrats"))
		{
			GameState.Remove("need_show_congrats");

			MessageDialog.DoShow("message_dialog", Localization.GetString("extra_hints", "common"), mr =>
			{
				ShowText();
			}, 10f);
		}
		else
		{
			ShowText();
		}
	}

	private void ShowText()
	{
		m_textPanel.Show();

		// The key drops the first "_small": a texture named intro_small gives IndexOf 5, Remove(5,
		// 6) leaves intro, and with group a and chapter 3 the key becomes a_3_intro.
		string name = allFiles[0].name;
		if (name.Contains("_small"))
		{
            int n = name.IndexOf("_small");
        	Debug.Log("n = " + n);
        	name = name.Remove(n, 6);
        	Debug.Log("str = " + name);
		}

		m_storyText.text = Localization.GetString(group + "_" + chapter + "_" + name, "stories");
		m_storyText.AlignWords(TEXT_ALIGN_SIZE);
	}

	private void NextClick(MouseResponder mr)
	{
		// index counts the pages already shown; once it reaches allFiles.Count no page is left.
		index++;

		// Past the last picture, the close button's click delegate is invoked directly with the
		// same responder, which runs CloseClick and any other subscribers.
		if (index < allFiles.Count)
		{
			AudioSystem.PlaySound("common/open_note", false);

			// As in ShowText, the "_small" suffix is dropped so the key matches the full-size
			// picture's key.
			m_storyText.text = Localization.GetString(group + "_" + chapter + "_" + allFiles[index].name.Replace("_small", string.Empty), "stories");
			m_storyText.AlignWords(TEXT_ALIGN_SIZE);
			
			m_layerImage.texture = allFiles[index];
		}
		else m_btnClose.onMouseClick(mr);
	}

	private void CloseClick(MouseResponder mr)
	{
		// Level 111 leads to the credits screen; every other level returns to the map.
		if (Profiles.current.lastLevel == 111.ToString())
		{
			App.LoadScreen("credits");
		}
		else App.LoadScreen("scene_map");
	}

	public static void CreateBackground()
	{
		Sprite bg = Sprite.Create("background", Shader.Find("vexillum/Sprites/Normal"),
			(Texture2D)Resources.Load("gui/common/level_bg"));
		bg.transform.parent = Scene.CurrentScene.transform;
		
		bg.HotSpotToCenter();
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
}
