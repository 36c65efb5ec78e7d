/// <summary>The game's mouse cursors.</summary>
public class Cursor
{
	public enum Type
	{
		Default,
		Hand,
		lightningHintAnim
	}
}
