/// <summary>Random numbers for the game.</summary>
public static class Randomizer
{
	/// <summary>A float from min to max.</summary>
	public static float Float(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}
}
