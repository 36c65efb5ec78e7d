/*
 * Dialog that lets the player pick one of two game modes through a pair of check boxes and stores
 * the choice in the current profile when OK is pressed. Start ticks the box for the stored mode,
 * each box click ticks that box, clears the other and refreshes the description, and OK applies
 * the choice at once or, inside a level when the mode would change, asks for confirmation first
 * and restarts the level on yes.
 */
using UnityEngine;

public class ModeSelect : RequestDialog<int>
{
    [SerializeField] private CheckBox m_checkBoxCasual = null;
    [SerializeField] private CheckBox m_checkBoxHard = null;
    [SerializeField] private TextMesh m_textDescription = null;
    [SerializeField] private Button   m_buttonOK = null;

    public override void Start()
    {
        base.Start();
        // Any stored type other than these two modes, such as -1 for none chosen yet, falls back
        // to the casual box.
        if (Profiles.current.options.gameType == Profiles.GameType.UNLIMITED)
        {
            m_checkBoxCasual.Value = true;
            RefreshDesc();
        }
        else if (Profiles.current.options.gameType == 1)
        {
            m_checkBoxHard.Value = true;
            RefreshDesc();
        }
        else
        {
            m_checkBoxCasual.Value = true;
            RefreshDesc();
        }

        // Clicking a box never unticks it: it is forced back on and the other box is cleared, so
        // the pair acts like radio buttons.
        m_checkBoxCasual.onChange += (a) =>
            {
                m_checkBoxCasual.Value = true;
                m_checkBoxHard.Value = !m_checkBoxCasual.Value;
                RefreshDesc();
            };

        m_checkBoxHard.onChange += (a) =>
            {
                m_checkBoxHard.Value = true;
                m_checkBoxCasual.Value = !m_checkBoxHard.Value;
                RefreshDesc();
            };
        m_buttonOK.onMouseClick += (ok) =>
            {

                bool confirmed = true;
                System.Action apply = null;
                // Outside a level, or when the ticked mode equals the stored one, confirmed stays
                // true and apply runs at the end of this handler.
                if (LevelController.isInLevel)
                {
                    if ((Profiles.current.options.gameType == Profiles.GameType.UNLIMITED && m_checkBoxHard.Value) || (Profiles.current.options.gameType == 1 && m_checkBoxCasual.Value))
                    {
                        Debug.Log(LevelController.levelsCount);
                        string dialog =  App.isPhone? "yesno_dialog_mobile" : "yesno_dialog";

                        // The confirmation is asynchronous, so the mode is saved and the dialog
                        // closed only once the answer arrives, and only a yes saves it.
                        confirmed = false;
                        RequestDialog<bool>.DoShow(dialog, (d) =>
                            {
                                confirmed = d.result;
                                // apply is assigned below before this handler returns, so it is
                                // set when the answer arrives; on no it only closes the dialog.
                                apply();
                                // On yes the current level restarts in the new mode, passing the
                                // bonus level index in match-three mode and
                                // LevelController.m_index otherwise.
                                if (d.result && IngamePanel.instance != null)
                                {
								if(LevelController.levelMode==LevelController.LevelMode.MatchThree)
								{
								IngamePanel.instance.OnResetButtonBonus(IngamePanel.instance.m_returnButton, LevelController.matchThreeAttributes.bonusLevelIndex);
								}
								else
								{
																	Debug.Log(LevelController.m_index);

								IngamePanel.instance.OnResetButtonBonus(IngamePanel.instance.m_returnButton, LevelController.m_index);
								}
									
                                    
                                }
                            }, Localization.GetString("changing_game_mode"));

                    }
                }

                apply = () =>
                {
                    if (confirmed)
                    {
                        if (m_checkBoxCasual.Value)
                        {
                            Profiles.current.options.gameType = Profiles.GameType.UNLIMITED;
                        }
                        else if (m_checkBoxHard.Value)
                        {
                            Profiles.current.options.gameType = 1;
                        }
                        else
                        {
                            // Reached only if neither box is ticked; -1 makes MainMenuScreen show
                            // its mode_select dialog before play.
                            Profiles.current.options.gameType = -1;
                        }
                        Profiles.current.Save();
                        // Hints start at 10 only when no count exists yet, so changing mode never
                        // refills them.
                        if (!GameState.Has("hints_count"))
                        {
                            GameState.Set("hints_count", 10f);
                        }
                    }
                    // The dialog closes whether or not the mode was saved.
                    Close();
                };
                if (confirmed) apply();
            };
    }

    /// <summary>
    /// With neither box ticked the description text is left unchanged.
    /// </summary>
    private void RefreshDesc()
    {
        if (m_checkBoxCasual.Value)
        {
            m_textDescription.text = Localization.GetString("mode_casual_desc");
        }
        else if (m_checkBoxHard.Value)
        {
            m_textDescription.text = Localization.GetString("mode_hard_desc");
        }
    }

    public override void FadeIn(float to)
    {
        base.FadeIn(to);
    }
    public override void FadeOut()
    {
        base.FadeOut();
    }
}
