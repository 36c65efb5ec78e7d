using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game, started as the host starts it (same scene table, same stand-in) with profiles in a
/// temporary folder and a fixed seed, and driven as the host drives it.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly string data;

	public Play(int seed = 1, string data = null)
	{
		this.data = data ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Game.Boot(this.data, seed);
		Check();
	}

	public Screen Top
	{
		get { return App.screenStack.Top(); }
	}

	public string TopName
	{
		get { return Top != null ? Top.name : null; }
	}

	public void Wait(float seconds)
	{
		Game.Wait(seconds);
		Check();
	}

	public void Frames(int count = Game.SETTLE_FRAMES)
	{
		for (int i = 0; i < count; i++) StandIn.Step(Game.FRAME);
		Check();
	}

	/// <summary>The control the host's commands would reach by that name.</summary>
	public MouseResponder Control(string name)
	{
		MouseResponder control = MouseResponder.Named(name);
		Assert.True(control != null, "no control " + name + " on " + TopName);
		return control;
	}

	public void Click(string name)
	{
		Click(Control(name));
	}

	public void Click(MouseResponder control)
	{
		Assert.True(control.reachable, control.name + " cannot be reached");
		StandIn.mousePosition = control.transform.position;
		MouseResponder.Click(control);
		Frames();
	}

	/// <summary>Mouse on the control, button held down (the host's press).</summary>
	public void Press(MouseResponder control)
	{
		Assert.True(control.reachable, control.name + " cannot be reached");
		StandIn.mousePosition = control.transform.position;
		StandIn.mouseButton = true;
		MouseResponder.PressByName(control);
		Frames();
	}

	/// <summary>Mouse over the control (the host's enter).</summary>
	public void Enter(MouseResponder control)
	{
		StandIn.mousePosition = control.transform.position;
		MouseResponder.Enter(control);
		Frames();
	}

	public void Move(float dx, float dy)
	{
		StandIn.mousePosition += new Vector3(dx, dy, 0);
		Frames();
	}

	public void Release()
	{
		StandIn.mouseButton = false;
		Frames();
	}

	public void Type(string text)
	{
		StandIn.TypeText(text);
		Frames();
	}

	public void Key(KeyCode key)
	{
		StandIn.PressKey(key);
		Frames();
	}

	/// <summary>Text of the TextMesh of that name in the top screen.</summary>
	public string Text(string name)
	{
		return Top.GetComponentsInChildren<TextMesh>().First(t => t.name == name).text;
	}

	/// <summary>Logos over, profile Bob made, main menu on top.</summary>
	public void ToMainMenu(string profile = "Bob")
	{
		if (TopName != "main_menu") Wait(8);
		if (TopName == "newProfile")
		{
			Type(profile);
			Click("m_btnOk");
		}
		Assert.Equal("main_menu", TopName);
	}

	/// <summary>
	/// A returning player (prologue seen) in that mode presses Play, which starts level 1 with the in-game
	/// panel; another level is then started as the map's buttons start it.
	/// </summary>
	public void ToLevel(int level, int index = -1, int gameType = 0)
	{
		ToMainMenu();
		Profiles.current.options.gameType = gameType;
		GameState.Set("PrewStoryComplet");
		Click("m_playButton");
		if (level != 1 || index >= 0)
		{
			if (index < 0) LevelController.StartLevel(level);
			else LevelController.StartLevel(level, index);
			Frames();
		}
	}

	void Check()
	{
		if (StandIn.exceptions.Count > 0)
		{
			Exception[] errors = StandIn.exceptions.ToArray();
			StandIn.exceptions.Clear();
			throw new AggregateException(errors);
		}
	}

	public void Dispose()
	{
		StandIn.Reset();
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}
}
