using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A picture button of the map and the stars minigame. On the map a bonus level's button fans its games out
/// to PositionForBonusGame and back (IsCliced tells which), and each game shows the picture of its mode.
/// </summary>
public class JournalPicture : Sprite
{
	public bool IsCliced;
	public List<Vector3> PositionForBonusGame = new List<Vector3>();

	/// <summary>Shows the picture of that kind of game (map/bonus_games/&lt;mode&gt;).</summary>
	public void SetTextureForBonuseGame(LevelController.LevelMode mode)
	{
		texture = Resources.Load<Texture>("map/bonus_games/" + mode.ToString().ToLowerInvariant());
	}
}
