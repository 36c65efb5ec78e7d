using UnityEngine;
using Actions;

/// <summary>A screen that holds a level; the last one loaded is CurrentScene, the parent of spawned objects.</summary>
public class Scene : Screen
{
	public enum ZoneScrollType
	{
		Bottom
	}

	/// <summary>Children of a scene whose names start with this are its zone scroll arrows.</summary>
	public const string ARROW_PREFIX = "arrow";

	public static Scene CurrentScene;

	public override void Awake()
	{
		base.Awake();
		CurrentScene = this;
	}

	void OnDestroy()
	{
		if (CurrentScene == this) CurrentScene = null;
	}

	/// <summary>Moves the current scene's scroll arrows on that side by offset over time seconds.</summary>
	public static void MoveArrowScroll(ZoneScrollType type, float time, Vector3 offset)
	{
		if (CurrentScene == null) return;
		foreach (GameElement arrow in CurrentScene.GetObjects<GameElement>())
		{
			if (arrow.name.StartsWith(ARROW_PREFIX + type))
			{
				arrow.RunAction(LocalMoveTo.Create(time, arrow.transform.localPosition + offset));
			}
		}
	}
}
