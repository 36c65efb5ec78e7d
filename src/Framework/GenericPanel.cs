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

	void Awake()
	{
		s_instance = (T)this;
	}
}
