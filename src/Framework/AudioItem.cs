using System;
using UnityEngine;

/// <summary>A sound of an object that can be paused and continued, at its own volume.</summary>
public class AudioItem
{
	public float volume;

	private readonly GameObject m_owner;
	private bool m_playing;

	private AudioItem(GameObject owner)
	{
		m_owner = owner;
	}

	/// <summary>The sound at path (no clip files ship, so it is not heard), for the owner's lifetime.</summary>
	public static AudioItem Create(string path, GameObject owner, Func<float> volumeGetter)
	{
		return new AudioItem(owner) { volume = volumeGetter() };
	}

	public bool playing
	{
		get { return m_playing && m_owner; }
	}

	/// <summary>Plays on from where it stopped.</summary>
	public void Continue()
	{
		m_playing = true;
	}
}
