using UnityEngine;

/// <summary>A quest scene that holds a minigame, which the player may skip.</summary>
public class MinigameScene : QuestScene
{
	protected bool readyToPlay;

	public override void Start()
	{
		base.Start();
		// The minigame's HUD loads with the first minigame, as the in-game panel does with the first level.
		if (!GenericPanel<MinigamePanel>.Show()) Application.LoadLevelAdditive(App.GetLevelName("minigame_panel"));
		MinigamePanel.skipCooldown = MinigamePanel.SKIP_COOLDOWN;
	}

	// The HUD is shown only while the minigame is on top, so that its skip button is not left over other screens.
	public override void OnBecameTop()
	{
		base.OnBecameTop();
		GenericPanel<MinigamePanel>.Show();
	}

	public override void OnResignTop()
	{
		GenericPanel<MinigamePanel>.Hide();
		base.OnResignTop();
	}

	public override void OnLeave()
	{
		GenericPanel<MinigamePanel>.Hide();
		base.OnLeave();
	}

	protected void PlaySound(string name, bool loop)
	{
		AudioSystem.PlaySound(name, loop);
	}

	/// <summary>The player skips the minigame; the minigame solves itself.</summary>
	public virtual void OnSkip()
	{
	}
}
