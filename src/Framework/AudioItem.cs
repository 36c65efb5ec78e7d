using System;
using UnityEngine;

/// <summary>A sound of an object that can be paused and continued, at its own volume.</summary>
public class AudioItem
{
	public float volume;

	private readonly string m_path;
	private readonly GameObject m_owner;
	private bool m_playing;

	private AudioItem(string path, GameObject owner)
	{
		m_path = path;
		m_owner = owner;
	}

	public static AudioItem Create(string path, GameObject owner, Func<float> volumeGetter)
	{
		return new AudioItem(path, owner) { volume = volumeGetter() };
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
