using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Music and sounds by name, with the player's volumes. They play on the sources of one object that lives
/// across scene loads: the music (music/NAME) on its first source, each sound (sounds/NAME) on a source of
/// its own that goes when the sound has run.
/// </summary>
public static class AudioSystem
{
	/// <summary>The name of the object that plays the music and the sounds.</summary>
	public const string OBJECT_NAME = "audio";

	// Until a profile's options are applied, those of a new profile.
	public static float SoundVolume = new Profiles.Options().soundVolume;

	private static float s_musicVolume = new Profiles.Options().musicVolume;
	private static Player s_player;

	/// <summary>Also sets the volume of the music that plays.</summary>
	public static float MusicVolume
	{
		get { return s_musicVolume; }
		set
		{
			s_musicVolume = value;
			if (s_player != null) s_player.music.volume = value;
		}
	}

	/// <summary>Plays the track: looped, or, with a playlist, moving on to the playlist's next track when it ends.</summary>
	public static void PlayMusic(string name, List<string> playlist = null)
	{
		GetPlayer().Play(name, playlist);
	}

	public static void StopMusic()
	{
		Player player = GetPlayer();
		player.playlist = null;
		player.music.Stop();
	}

	public static void PlaySound(string name, bool loop = false)
	{
		AudioSource sound = GetPlayer().gameObject.AddComponent<AudioSource>();
		sound.clip = Resources.Load<AudioClip>("sounds/" + name);
		sound.loop = loop;
		sound.volume = SoundVolume;
		sound.Play();
	}

	private static Player GetPlayer()
	{
		if (s_player == null)
		{
			GameObject go = new GameObject(OBJECT_NAME);
			Object.DontDestroyOnLoad(go);
			s_player = go.AddComponent<Player>();
			s_player.music = go.AddComponent<AudioSource>();
		}
		return s_player;
	}

	/// <summary>Moves the music on through its playlist and lets the sounds go when they have run.</summary>
	private class Player : MonoBehaviour
	{
		public AudioSource music;
		public List<string> playlist;
		private int m_track;

		public void Play(string name, List<string> playlist)
		{
			this.playlist = playlist;
			m_track = playlist == null ? 0 : playlist.IndexOf(name);
			PlayTrack(name);
		}

		private void PlayTrack(string name)
		{
			music.clip = Resources.Load<AudioClip>("music/" + name);
			music.loop = playlist == null;
			music.volume = s_musicVolume;
			music.Play();
		}

		private void Update()
		{
			foreach (AudioSource sound in GetComponents<AudioSource>())
			{
				if (sound != music && !sound.isPlaying) Destroy(sound);
			}
			if (playlist != null && !music.isPlaying)
			{
				m_track = (m_track + 1) % playlist.Count;
				PlayTrack(playlist[m_track]);
			}
		}
	}
}
