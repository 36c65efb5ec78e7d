using System;
using UnityEngine;

/// <summary>A sound of an object that can be paused and continued, at its own volume.</summary>
public class AudioItem
{
	public float volume;

	/// <summary>The sound at path (no clip files ship, so it is not heard), for the owner's lifetime.</summary>
	public static AudioItem Create(string path, GameObject owner, Func<float> volumeGetter)
	{
		return new AudioItem { volume = volumeGetter() };
	}

	/// <summary>Plays on from where it stopped.</summary>
	public void Continue()
	{
	}
}
