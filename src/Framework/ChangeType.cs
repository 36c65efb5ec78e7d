/// <summary>How a sprite sheet animation plays.</summary>
public enum ChangeType
{
	None,
	StartToEnd,
	StartToEndCycled
}
