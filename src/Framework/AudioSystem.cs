using System.Collections.Generic;

/// <summary>
/// Music and sounds by name, with the player's volumes. No clip files ship with the game, so nothing is
/// heard.
/// </summary>
public static class AudioSystem
{
	public static float MusicVolume = 1f;
	public static float SoundVolume = 1f;

	public static void PlayMusic(string name, List<string> playlist = null)
	{
	}

	public static void StopMusic()
	{
	}

	public static void PlaySound(string name, bool loop = false)
	{
	}
}
