/// <summary>The mode that plays without a time limit (Profiles.GameType.UNLIMITED).</summary>
public static class GameType
{
	public const int Family = Profiles.GameType.UNLIMITED;
}
