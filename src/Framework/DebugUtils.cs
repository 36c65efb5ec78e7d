/// <summary>Logging helper.</summary>
public static class DebugUtils
{
	/// <summary>
	/// Passes the message unchanged to Unity's console log.
	/// </summary>
	public static void Log(object message)
	{
		UnityEngine.Debug.Log(message);
	}
}
