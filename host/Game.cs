using System;
using System.IO;
using UnityEngine;

/// <summary>Starts the game on the engine stand-in, as the Unity player would.</summary>
public static class Game
{
	/// <summary>Seconds of one frame.</summary>
	public const float FRAME = 1f / 30f;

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

	/// <summary>The repository's Assets folder, looked for upward from the program and from the working folder.</summary>
	static string FindAssets()
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string assets = Path.Combine(dir.FullName, "Assets");
				if (Directory.Exists(Path.Combine(assets, "Resources"))) return assets;
			}
		}
		throw new DirectoryNotFoundException("Assets/Resources not found");
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds - FRAME / 2; t += FRAME) StandIn.Step(FRAME);
	}
}
