using System;
using UnityEngine;

/// <summary>A sound of an object that can be paused and continued, at its own volume.</summary>
public class AudioItem
{
	private AudioSource m_source;

	public float volume
	{
		get { return m_source.volume; }
		set { m_source.volume = value; }
	}

	/// <summary>The sound at path, on a source of the owner that goes with it, at the getter's volume.</summary>
	public static AudioItem Create(string path, GameObject owner, Func<float> volumeGetter)
	{
		AudioSource source = owner.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>(path);
		source.volume = volumeGetter();
		return new AudioItem { m_source = source };
	}

	/// <summary>Plays on unless it is playing: nothing pauses it, so it starts again once it has run out.</summary>
	public void Continue()
	{
		if (!m_source.isPlaying) m_source.Play();
	}
}
