/*
 * Pause menu pushed onto the screen stack during play. While it is open it freezes the in-game
 * panel and overrides the cursor, saving the earlier override so that Close can restore it.
 * Leaving the screen unfreezes the panel. A static flag lets DoShow load the menu only once until
 * the instance is destroyed.
 */
using System;
using UnityEngine;

public class IngameMenuScreen : Screen
{
    [SerializeField]
    private ColorPlane m_fade;
    [SerializeField]
	private TextButton m_btnContinue;
	[SerializeField]
	private TextButton m_btnOptions;
	[SerializeField]
	private TextButton m_btnMainMenu;
    [SerializeField]
    private TextButton m_btnMap;

    /// <summary>
    /// Set by DoShow and cleared in Destroy, so repeated DoShow calls while the menu exists load
    /// nothing.
    /// </summary>
    private static bool m_showed = false;

    private Cursor.Type? m_prevCursorOverride;

    public override void Awake()
    {
        base.Awake();

        m_btnContinue.onMouseClick += Close;
        m_btnMainMenu.onMouseClick += OnExitToMainMenu;
        m_btnOptions.onMouseClick += OnOptionsButton;
        m_btnMap.onMouseClick += OnMapButton;
    }

    public override void Start()
    {
        base.Start();

        z = -7000;

        m_prevCursorOverride = App.overridenCursor;
        App.OverrideCursor();

        if (IngamePanel.instance != null)
        {
            IngamePanel.instance.Freeze();
        }
    }

    public void Close(MouseResponder closeZone)
    {
        if (m_screenStack != null)
        {
            // The buttons and the fade plane stop taking mouse input before the pop, so no further
            // clicks reach the menu while it leaves the stack.
            DisableAll();
            m_screenStack.Pop(this);
            App.OverrideCursor(m_prevCursorOverride);
        }
    }

    public override void Destroy()
    {
        base.Destroy();

        m_showed = false;
    }

    public override void OnLeave()
    {
        if (IngamePanel.instance != null)
        {
            IngamePanel.instance.UnFreeze();
        }

        base.OnLeave();
    }

    public override void OnResignTop()
    {
        // Fades out while another screen covers it and fades back in when it becomes the top
        // screen again.
        FadeOut();

        base.OnResignTop();
    }

    public override void OnBecameTop()
    {
        FadeIn();

        base.OnBecameTop();
    }

    private void DisableAll()
    {
        m_btnContinue.Disable();
		m_btnOptions.Disable();
		m_btnMainMenu.Disable();
		m_btnMap.Disable();
        m_fade.ignoreMouse = true;
    }

    private void OnExitToMainMenu(MouseResponder button)
    {
        // Phones use a separate yes/no dialog key. Only a yes result hides the panels and loads
        // the main menu.
        string key = App.isPhone ? "yesno_dialog_mobile" : "yesno_dialog";
        RequestDialog<bool>.DoShow(key, (dialog) =>
        {
            if (dialog.result)
            {
                IngamePanel.Hide();
                GenericPanel<MinigamePanel>.Hide();
                App.LoadLevel("main_menu");
            }
        }, Localization.GetString("want_to_exit_to_mainmenu"));
    }

    private void OnOptionsButton(MouseResponder button)
    {
        App.LoadScreen("options");
    }

    private void OnHelpButton(MouseResponder button)
    {
        App.LoadScreen("main_menu_help");
    }

    private void OnMapButton(MouseResponder button)
    {
        GameObject map = GameObject.Find("scene_map");

        // Loads the map screen only if no object named scene_map exists, then closes the menu in
        // both cases.
        if (map == null)
        {
            App.LoadScreen("scene_map");
        }

        Close(button);
    }

    public override void DoUpdate(float timeDelta)
    {
        base.DoUpdate(timeDelta);
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes the menu only while it is the top screen of its stack.
            if (m_screenStack != null && m_screenStack.Top() == this)
            {
                Close(null);
            }

        }
    }

    public static void DoShow()
    {
        if (!m_showed)
        {
            App.LoadScreen("ingame_menu");
            m_showed = true;
        }
    }
}
