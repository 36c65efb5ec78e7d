/// <summary>The HUD panel of minigames; skipCooldown is the time before the next skip.</summary>
public class MinigamePanel : GenericPanel<MinigamePanel>
{
	public static float skipCooldown;
}
