using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start. It plays the Unity player's part: loads the first scene, steps frames of 1/30 s and feeds the
/// mouse and keyboard from commands read one a line from standard input:
/// click NAME, press NAME, enter NAME, move DX DY, release, key KEYCODE, type TEXT, wait SECONDS,
/// focus on|off, show, quit. After each command it prints the top screen.
/// Options: --data DIR (where profiles are saved), --seed N.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
		int seed = Environment.TickCount;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
			else return Usage();
		}
		if (args.Length % 2 != 0) return Usage();

		Game.Boot(data, seed);
		Report();
		string line;
		while (!StandIn.quitRequested && (line = System.Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			if (line == "quit") break;
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				System.Console.WriteLine("error: " + e.Message);
			}
			Report();
		}
		return 0;
	}

	static int Usage()
	{
		System.Console.Error.WriteLine("usage: Host [--data DIR] [--seed N]");
		return 2;
	}

	static void Run(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		switch (command)
		{
			case "click":
			case "press":
			case "enter":
				MouseResponder target = MouseResponder.Named(arg);
				if (target == null)
				{
					System.Console.WriteLine("no control " + arg);
					return;
				}
				StandIn.mousePosition = target.transform.position;
				if (command == "click") MouseResponder.Click(target);
				else if (command == "enter") MouseResponder.Enter(target);
				else
				{
					StandIn.mouseButton = true;
					MouseResponder.PressByName(target);
				}
				break;
			case "move":
				string[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				StandIn.mousePosition += new Vector3(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture), 0);
				break;
			case "release":
				StandIn.mouseButton = false;
				break;
			case "key":
				StandIn.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				break;
			case "type":
				StandIn.TypeText(arg);
				break;
			case "focus":
				StandIn.SetFocus(arg == "on");
				break;
			case "wait":
				Game.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
				return;
			case "show":
				Show();
				return;
			default:
				System.Console.WriteLine("unknown command " + command);
				return;
		}
		Game.Settle();
	}

	static void Report()
	{
		foreach (Exception e in StandIn.exceptions) System.Console.WriteLine("error: " + e.Message);
		StandIn.exceptions.Clear();
		Screen top = App.screenStack.Top();
		System.Console.WriteLine("[" + (top != null ? top.name : "-") + "]" + (StandIn.quitRequested ? " quit" : string.Empty));
	}

	static void Show()
	{
		System.Console.WriteLine("scenes: " + string.Join(", ", StandIn.LoadedScenes()));
		System.Console.WriteLine("stack: " + string.Join(", ", App.screenStack.Screens().Select(s => s.name)));
		// One a name: the frontmost, which a click by that name reaches.
		var controls = MouseResponder.Controls().Where(r => r is Button || r.onMouseClick != null || r.onMouseDown != null || r.onMouseEnter != null)
			.GroupBy(r => r.name).Select(g => g.OrderBy(r => r.transform.position.z).First()).ToList();
		System.Console.WriteLine("controls: " + string.Join(", ", controls.Select(r => r.name)));
		System.Console.WriteLine("positions: " + string.Join(", ", controls.Select(r => Mathf.RoundToInt(r.transform.position.x) + " " + Mathf.RoundToInt(r.transform.position.y))));
		// The music first: it is the first source of the audio system's object.
		var playing = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).OrderBy(a => a.name != AudioSystem.OBJECT_NAME);
		System.Console.WriteLine("audio: " + string.Join(", ", playing.Select(a => a.clip.name + " " + a.volume.ToString("0.##", CultureInfo.InvariantCulture))));
		Texts("texts", App.screenStack.Top());
		if (IngamePanel.instance != null && IngamePanel.instance.m_visible) Texts("panel", IngamePanel.instance);
		if (MinigamePanel.visible) Texts("minigame panel", GameObject.Find("minigame_panel").GetComponent<MinigamePanel>());
	}

	/// <summary>The visible texts below the object, a line headed by what they belong to.</summary>
	static void Texts(string heading, Component holder)
	{
		if (holder == null) return;
		var texts = holder.GetComponentsInChildren<TextMesh>().Where(t => t.text.Length > 0 && GameElement.IsShown(t)).Select(t => t.name + ": " + t.text.Replace("\n", " "));
		System.Console.WriteLine(heading + ": " + string.Join(" | ", texts));
	}
}
