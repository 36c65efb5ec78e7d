using UnityEngine;

namespace Engine
{
	/// <summary>On a screen larger than the game's, sprites take their pictures from Resources/hd when there are.</summary>
	public static class SubstituteHDTextures
	{
		public static void SubstituteIfHDDevice(MonoBehaviour root)
		{
			if (UnityEngine.Screen.width <= App.ScreenWidth) return;
			foreach (Sprite sprite in root.GetComponentsInChildren<Sprite>())
			{
				Texture hd = sprite.texture != null ? Resources.Load<Texture>("hd/" + sprite.texture.name) : null;
				if (hd != null) sprite.texture = hd;
			}
		}
	}
}
