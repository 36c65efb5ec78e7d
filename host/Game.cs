using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Starts the game on the engine stand-in, as the Unity player would.</summary>
public static class Game
{
	/// <summary>Seconds of one frame.</summary>
	public const float FRAME = 1f / 30f;

	/// <summary>
	/// Frames run after an input, so that its effects take place: a scene loads at the end of a frame, starts
	/// in the next, and what it opens in its start loads at that frame's end and starts in the third.
	/// </summary>
	public const int SETTLE_FRAMES = 3;

	/// <summary>A fresh start: profiles saved under dataFolder, random numbers from seed, then the first scene.</summary>
	public static void Boot(string dataFolder, int seed)
	{
		StandIn.Reset();
		StandIn.SetPaths(FindAssets(), dataFolder);
		UnityEngine.Random.InitState(seed);
		SceneTable.Register();
		Application.LoadLevel(LogoScreen.START_SEQUENCE[0]);
		StandIn.Step(FRAME);
	}

	/// <summary>The repository's Assets folder, as the build recorded it.</summary>
	static string FindAssets()
	{
		AssemblyMetadataAttribute assets = typeof(Game).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "Assets");
		return Path.GetFullPath(assets.Value);
	}

	public static void Settle()
	{
		for (int i = 0; i < SETTLE_FRAMES; i++) StandIn.Step(FRAME);
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds - FRAME / 2; t += FRAME) StandIn.Step(FRAME);
	}
}
