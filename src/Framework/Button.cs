using UnityEngine;

/// <summary>A clickable sprite. Disabled (enabled false), a click raises onDisabledClick instead.</summary>
public class Button : Sprite
{
	public System.Action<MouseResponder> onDisabledClick;

	public void Disable()
	{
		enabled = false;
	}

	/// <summary>Acts as a left click at that point.</summary>
	public void LeftMouseClick(Vector2 mousePos)
	{
		MouseClick();
	}

	protected override void MouseClick()
	{
		if (!enabled)
		{
			if (onDisabledClick != null) onDisabledClick(this);
			return;
		}
		base.MouseClick();
	}
}
