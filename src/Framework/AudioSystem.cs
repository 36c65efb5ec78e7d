using System.Collections.Generic;

/// <summary>
/// Music and sounds by name, with the player's volumes. No clip files ship with the game, so nothing is
/// heard; the system keeps what it was asked to play.
/// </summary>
public static class AudioSystem
{
	public static float MusicVolume = 1f;
	public static float SoundVolume = 1f;

	private static string s_music;
	private static List<string> s_playlist;
	private static string s_lastSound;

	/// <summary>The track playing now, or null.</summary>
	public static string music
	{
		get { return s_music; }
	}

	/// <summary>The last sound played.</summary>
	public static string lastSound
	{
		get { return s_lastSound; }
	}

	/// <summary>Plays the track; with a playlist, the next tracks come from it.</summary>
	public static void PlayMusic(string name, List<string> playlist = null)
	{
		s_music = name;
		s_playlist = playlist;
	}

	public static void StopMusic()
	{
		s_music = null;
		s_playlist = null;
	}

	public static void PlaySound(string name, bool loop = false)
	{
		s_lastSound = name;
	}
}
