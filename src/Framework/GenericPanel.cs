using UnityEngine;

/// <summary>A HUD panel of which one instance is loaded at a time.</summary>
public class GenericPanel<T> : MonoBehaviourEx where T : GenericPanel<T>
{
	private static T s_instance;

	public static bool visible
	{
		get { return s_instance != null && s_instance.gameObject.activeSelf; }
	}

	public static void Hide()
	{
		if (s_instance != null) s_instance.gameObject.SetActive(false);
	}

	/// <summary>Shows the loaded panel; false when none is loaded.</summary>
	public static bool Show()
	{
		if (s_instance == null) return false;
		s_instance.gameObject.SetActive(true);
		return true;
	}

	void Awake()
	{
		s_instance = (T)this;
	}
}
