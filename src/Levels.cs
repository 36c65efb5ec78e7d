/*
 * Lazily builds one shared map from level name to scene asset path, created on the first List
 * call.
 */
using System.Collections.Generic;

public static class Levels
{
	static Dictionary<string, string> s_levelsList = null;

	static void Create()
	{
		s_levelsList = new Dictionary<string,string>();
		s_levelsList.Add("scene_pairs", "Assets/scenes/scene_pairs/scene_pairs.unity");
	}
	
	public static Dictionary<string, string> List()
	{
		if (s_levelsList == null)
		{
			Create();
		}
		return s_levelsList;
	}
}
