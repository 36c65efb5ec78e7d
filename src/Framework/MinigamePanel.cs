using UnityEngine;

/// <summary>
/// The HUD panel of minigames, loaded by MinigameScene: its skip button lets the minigame on top solve itself
/// once skipCooldown, the time before the next skip, has run out.
/// </summary>
public class MinigamePanel : GenericPanel<MinigamePanel>
{
	// The skip's waiting time: a minute.
	public const float SKIP_COOLDOWN = 60f;

	public static float skipCooldown;

	[SerializeField] private Button m_btnSkip;

	void Start()
	{
		m_btnSkip.onMouseClick += OnSkipButton;
	}

	// Runs only while the panel is shown, so the cooldown counts down while it is.
	void Update()
	{
		if (skipCooldown > 0) skipCooldown -= Time.deltaTime;
	}

	private void OnSkipButton(MouseResponder button)
	{
		MinigameScene scene = App.screenStack.Top() as MinigameScene;
		if (skipCooldown > 0 || scene == null) return;
		skipCooldown = SKIP_COOLDOWN;
		scene.OnSkip();
	}
}
