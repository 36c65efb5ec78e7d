using UnityEngine;

/// <summary>Edges and middle of the 1920x1080 virtual screen.</summary>
public static class UI
{
	public static readonly float leftSide = 0f;
	public static readonly float bottomSide = 0f;
	public static readonly float topSide = App.ScreenHeight;
	public static readonly Vector2 middle = new Vector2(App.ScreenWidth / 2f, App.ScreenHeight / 2f);
}
