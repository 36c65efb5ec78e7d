using UnityEngine;

/// <summary>A flat coloured quad over the whole screen, used for fades and to catch the mouse.</summary>
public class ColorPlane : GameElement
{
	public override Rect screenRect
	{
		get { return new Rect(0, 0, App.ScreenWidth, App.ScreenHeight); }
	}
}
