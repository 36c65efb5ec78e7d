using UnityEngine;
using Actions;

/// <summary>A zone of a scene, such as a portal, that the player can be pointed to.</summary>
public class ActiveZone : GameElement
{
	public Vector2 globalPos
	{
		get { return transform.position; }
	}

	/// <summary>Moves to the local position over time seconds (at once for 0).</summary>
	public void MoveTo(Vector2 position, float time)
	{
		Vector3 target = new Vector3(position.x, position.y, transform.localPosition.z);
		if (time > 0) RunAction(LocalMoveTo.Create(time, target));
		else transform.localPosition = target;
	}
}
