/// <summary>The in-game debug console; this build has no way to open it.</summary>
public static class Console
{
	public static bool visible;
}
