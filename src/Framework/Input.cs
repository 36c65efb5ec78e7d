using UnityEngine;

/// <summary>The game's input: keys and mouse from Unity, and the multi-tap gesture.</summary>
public static class Input
{
	/// <summary>Taps closer together than this (seconds) count as one gesture.</summary>
	public const float TAP_INTERVAL = 0.3f;

	private static int s_taps;
	private static float s_lastTap = -1f;
	private static int s_tapFrame = -1;

	public static bool GetKeyDown(KeyCode key) { return UnityEngine.Input.GetKeyDown(key); }
	public static bool GetKeyUp(KeyCode key) { return UnityEngine.Input.GetKeyUp(key); }
	public static bool GetMouseButton(int button) { return UnityEngine.Input.GetMouseButton(button); }
	public static bool GetMouseButtonDown(int button) { return UnityEngine.Input.GetMouseButtonDown(button); }
	public static bool GetMouseButtonUp(int button) { return UnityEngine.Input.GetMouseButtonUp(button); }

	/// <summary>True in the frame of the count-th tap in quick succession.</summary>
	public static bool MultiTap(int count)
	{
		if (s_tapFrame != Time.frameCount && UnityEngine.Input.GetMouseButtonDown(0))
		{
			s_tapFrame = Time.frameCount;
			s_taps = Time.time - s_lastTap <= TAP_INTERVAL ? s_taps + 1 : 1;
			s_lastTap = Time.time;
		}
		return s_tapFrame == Time.frameCount && s_taps == count;
	}
}
