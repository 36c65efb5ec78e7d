/// <summary>A quest scene that holds a minigame, which the player may skip.</summary>
public class MinigameScene : QuestScene
{
	protected bool readyToPlay;

	protected void PlaySound(string name, bool loop)
	{
		AudioSystem.PlaySound(name, loop);
	}

	/// <summary>The player skips the minigame; the minigame solves itself.</summary>
	public virtual void OnSkip()
	{
	}
}
