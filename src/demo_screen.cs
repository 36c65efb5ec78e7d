/*
 * Shows a demo screen that hides the in-game and inventory panels on start and returns to the main
 * menu when its button is clicked.
 */
using UnityEngine;

public class demo_screen : Screen
{
    [SerializeField]
    private Button m_btnMainMenu;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();

        IngamePanel.Hide();
        InventoryPanel.Hide();

        m_btnMainMenu.onMouseClick += (MouseResponder responder) => 
        {
            App.LoadLevel("main_menu");
        };
    }

    private void LoadFrame(int index)
    {
        AudioSystem.PlaySound("common/btn_click_sound");
    }
}
