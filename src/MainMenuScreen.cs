using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class MainMenuScreen : Screen
{
    #region private members

    [SerializeField] private Button m_playButton = null;
    [SerializeField] private Button m_optionsButton = null;
    [SerializeField] private Button m_exitButton = null;
    [SerializeField] private TextButton m_btnProfile = null;
    [SerializeField] private TextButton m_btnProfile2 = null;
    [SerializeField] private TextButton m_creditsButton = null;
    [SerializeField] private TextButton m_mapButton = null;
    [SerializeField] private TextMesh m_playerName = null;
    #endregion

    //===============================================

    #region Main Methods

    public override void Awake()
    {
        base.Awake();
        LevelController.isInLevel = false;
        m_playButton.onMouseClick          += OnPlayButton;
        m_exitButton.onMouseClick          += OnExitButton;
        m_optionsButton.onMouseClick       += OnOptionsButton;
        m_btnProfile.onMouseClick          += OnProfileButton;
        m_btnProfile2.onMouseClick         += OnProfileButton;
        m_creditsButton.onMouseClick       += OnCreditsButton;
        m_mapButton.onMouseClick           += OpenMap;


        if (Profiles.current != null)
            m_playerName.text = Profiles.current.name;
    }
    int index = 0;
    void PlayAnimationRandom(Sprite anim)
    {
        AddTimer(Randomizer.Float(5.0f, 8.0f), (timer) =>
            {
                anim.Show();
                anim.PlayAnimation(ChangeType.StartToEnd).onFinish += () => { anim.Hide(); PlayAnimationRandom(anim); };
            });
    }

    private void SetLeftButtonsPositions()
    {
    }

    public override void Start()
    {
        base.Start();
        AudioSystem.PlayMusic("track01");

        SetLeftButtonsPositions();

        GenericPanel<InventoryPanel>.Hide();
        GenericPanel<MinigamePanel>.Hide();
        IngamePanel.Hide();
		if (IngamePanel.instance != null) IngamePanel.instance.ResetScaleAndPosForLevelCompletePanel();


        if (Profiles.corruptProfiles.Count > 0)
        {
            ReportCorruptedProfiles();
        }
        else
        {
            ShowNewProfileDialog();
        }
        Profiles.ApplyCurrent();
        ShowGameFinishMessage();
        NotificationCenter.AddObserver("LastProfileDelete", notify =>
        {
            m_playerName.text = string.Empty;
        });

        Resources.UnloadUnusedAssets();
    }

    public override void DoUpdate(float timeDelta)
    {
        base.DoUpdate(timeDelta);
    }

    public virtual void OnDestroy()
    {
        NotificationCenter.RemoveAllObserversByNotifiName("LastProfileDelete");
		NotificationCenter.RemoveAllObserversByNotifiName("ProfileChoosed");
    }

    public override void OnResignTop()
    {
        base.OnResignTop();
    }

    public override void OnBecameTop()
    {
        m_playerName.text = Profiles.current != null ? Profiles.current.name : string.Empty;
        base.OnBecameTop();
    }

    public override void FadeIn(float to)
    {
        base.FadeIn(to);
        if (m_playerName != null)
            m_playerName.FadeInOldWay(to, 0.25f);
    }

    public override void FadeOut()
    {
        base.FadeOut();
        if (m_playerName != null)
            m_playerName.FadeOutOldWay(0.25f);

    }

    #endregion

    //===============================================

    #region Control on buttons
    //===============================================
    void OnSolvelixMoreGamesClick(MouseResponder m)
    {
        App.LoadScreen("more_solvelix_games");
    }
    private void OnPlayButton(MouseResponder button)
    {
        AudioSystem.StopMusic();
        if (Profiles.current != null)
        {
            if (Profiles.current.options.gameType == -1)
                RequestDialog<int>.DoShow(@"mode_select", (a) =>
                {
                    PlayGame();

                });
            else
            {
                PlayGame();



            }
        }
    }
    private void OnExitButton(MouseResponder button)
    {
        string dialog = App.isPhone ? "yesno_dialog_mobile" : "yesno_dialog";

        RequestDialog<bool>.DoShow(dialog, (d) =>
        {
            if (d.result)
            {
                m_exitButton.ignoreMouse = true;
                Application.Quit();
            }
        }, Localization.GetString("want_to_exit"));
    }

    private void OnOptionsButton(MouseResponder button)
    {
        if (Profiles.current != null)
            App.LoadScreen("options");
    }
    private void OnCreditsButton(MouseResponder m)
    {
        App.LoadScreen("credits");
    }
    private void OpenMap(MouseResponder m)
    {
        if (App.DEMO && GameState.Has("GAME_COMPLETE"))
            App.LoadLevel("demo_screen");
        else
        {
            // The map uses the in-game panel from its start on, so the panel loads first.
            if (IngamePanel.instance == null)
                Application.LoadLevelAdditive(App.GetLevelName("ingame_panel"));
            App.LoadScreen("scene_map");
        }
    }


    void OnExtrasButtonClick(MouseResponder m)
    {
        if (Profiles.current != null)
        {
			if (App.COLLECTORS_EDITION)
            {
                App.LoadLevel("bonus_gameplay_screen");

            }
            else
            {
                MessageDialog.DoShow("message_dialog", Localization.GetString("extra_buy_the_game", "common"), null, 7.0f);
            }
        }
    }
    #endregion
    void OnProfileButton(MouseResponder m)
    {
        App.LoadScreen("profiles");
    }

    void ShowGameFinishMessage()
    {
        if (Profiles.current != null)
        {
            if (App.COLLECTORS_EDITION)
            {
                if (GameState.Has("STANDART_GAME_HAS_COMPLETE") && !GameState.Has("SHOW_SE_FINISHED_MESSAGE"))
                {
                    AddTimer(1, a => {
                        MessageDialog.DoShow("message_dialog", Localization.GetString("standart_game_finished", "common"), null, 7.0f);
                        GameState.Set("SHOW_SE_FINISHED_MESSAGE", true);
                    });
                }

                if (GameState.Has("COLLECTORS_GAME_HAS_COMPLETE") && !GameState.Has("SHOW_CE_FINISHED_MESSAGE"))
                {
                    AddTimer(1, a => {
                        MessageDialog.DoShow("message_dialog", Localization.GetString("ce_is_complete", "common"), null, 7.0f);
                        GameState.Set("SHOW_CE_FINISHED_MESSAGE", true);
                    });
                }
            }
            else
            {
                if (GameState.Has("STANDART_GAME_HAS_COMPLETE") && !GameState.Has("SHOW_SE_FINISHED_MESSAGE"))
                {
                    AddTimer(1, a => {
                        MessageDialog.DoShow("message_dialog", Localization.GetString("ce_is_complete", "common"), null, 7.0f);
                        GameState.Set("SHOW_SE_FINISHED_MESSAGE", true);
                    });
                }
            }
        }
    }
    void PlayGame()
    {
        if (GameState.SetIfNot("PrewStoryComplet"))
        {
            if (IngamePanel.instance == null)
                Application.LoadLevelAdditive(App.GetLevelName("ingame_panel"));
            Profiles.current.lastLevel = 0.ToString();
            LevelController.puzzleAttributes.number = 0;
			LevelController.levelMode = LevelController.LevelMode.Puzzle;
            App.LoadLevel("scene_story");
        }
        else
        {
            App.StartPlaying(1);
        }
    }
    #region private methods
    void ReportCorruptedProfiles()
    {
        int count = Profiles.corruptProfiles.Count;
        int i = 0;
        System.Action<MessageDialog> showNextCorruptProfile = null;
        showNextCorruptProfile = (a) =>
        {
            string name = Profiles.corruptProfiles[i];

            MessageDialog.DoShow("message_dialog", '"' + name + '"' + ' ' + Localization.GetString("PROFILE_CORRUPT", "common"), (i == count - 1) ? (m) =>
            {
                m_inputBlocker.Hide();
                ShowNewProfileDialog();
                Profiles.corruptProfiles.Clear();
            } : showNextCorruptProfile);
            ++i;
        };

        m_inputBlocker.Show();
        AddTimer(0.5f, (timer) => showNextCorruptProfile(null));
    }

    void ShowNewProfileDialog()
    {
        if (Profiles.current == null)
        {
            m_inputBlocker.Show();
            AddTimer(0.5f, (timer) =>
            {
                m_inputBlocker.Hide();
                RequestDialog<string>.DoShow("newProfile", (dialog) =>
                {
                    if (dialog.result != string.Empty)
                    {
                        Profiles.AddProfile(dialog.result, true);
                        Profiles.Save();
                    }
                }, null, true);
            });
        }
        else
        {
            m_playerName.text = Profiles.current.name;
			Profiles.current.options.fullScreen = UnityEngine.Screen.fullScreen;
        }
    }
    #endregion
}
