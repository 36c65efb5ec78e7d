using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The application: build flags, the virtual 1920x1080 screen, loading of levels and screens, the screen
/// stack, the mouse and the cursor.
/// </summary>
public static class App
{
	public enum Publisher
	{
		TeldeNor
	}

	// This build is the demo of the standard edition.
	public static readonly Publisher PUBLISHER = Publisher.TeldeNor;
	public static readonly bool DEMO = true;
	public static readonly bool COLLECTORS_EDITION = false;
	public static readonly bool CHEATS_ENABLED = false;
	public static readonly bool isPhone = false;

	public const int ScreenWidth = 1920;
	public const int ScreenHeight = 1080;

	public static readonly ScreenStack screenStack = new ScreenStack();
	public static bool useSystemCursor;

	private static Cursor.Type? s_overridenCursor;
	private static System.Action<Vector2> s_onTrackMove;
	private static System.Action<Vector2> s_onTrackFinish;
	private static Vector2 s_trackPosition;

	public static Vector3 mousePosition
	{
		get { return UnityEngine.Input.mousePosition; }
	}

	public static Vector2 mousePosition2D
	{
		get { return UnityEngine.Input.mousePosition; }
	}

	public static Cursor.Type? overridenCursor
	{
		get { return s_overridenCursor; }
	}

	/// <summary>Shows that cursor instead of the default one; null goes back to the default.</summary>
	public static void OverrideCursor(Cursor.Type? type = null)
	{
		s_overridenCursor = type;
	}

	public static void SetFullscreen(bool fullscreen)
	{
		UnityEngine.Screen.fullScreen = fullscreen;
	}

	/// <summary>The scene of a level name: its path when Levels lists one, else the name itself.</summary>
	public static string GetLevelName(string name)
	{
		string path;
		return Levels.List().TryGetValue(name, out path) ? path : name;
	}

	/// <summary>Replaces every open screen with the level; the current profile is saved on the way.</summary>
	public static void LoadLevel(string name)
	{
		if (Profiles.current != null) Profiles.current.Save();
		screenStack.Clear();
		Application.LoadLevelAdditive(GetLevelName(name));
	}

	/// <summary>Opens the screen on top of the open ones.</summary>
	public static void LoadScreen(string name)
	{
		Application.LoadLevelAdditive(GetLevelName(name));
	}

	/// <summary>Starts play at that level, with the in-game panel loaded.</summary>
	public static void StartPlaying(int level)
	{
		if (IngamePanel.instance == null) Application.LoadLevelAdditive(GetLevelName("ingame_panel"));
		LevelController.StartLevel(level);
	}

	/// <summary>Reports the mouse to onMove while it moves, and to onFinish when the button goes up.</summary>
	public static void TrackMouse(System.Action<Vector2> onMove, System.Action<Vector2> onFinish)
	{
		s_onTrackMove = onMove;
		s_onTrackFinish = onFinish;
		s_trackPosition = mousePosition2D;
	}

	internal static void UpdateMouseTracking()
	{
		if (s_onTrackMove == null && s_onTrackFinish == null) return;
		Vector2 position = mousePosition2D;
		if (position != s_trackPosition)
		{
			s_trackPosition = position;
			if (s_onTrackMove != null) s_onTrackMove(position);
		}
		if (!UnityEngine.Input.GetMouseButton(0))
		{
			System.Action<Vector2> onFinish = s_onTrackFinish;
			s_onTrackMove = null;
			s_onTrackFinish = null;
			if (onFinish != null) onFinish(position);
		}
	}
}
