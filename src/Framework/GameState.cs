/// <summary>Flags and progress of the current profile, saved with it. A flag set without a value holds true.</summary>
public static class GameState
{
	public static bool Has(string key)
	{
		return Profiles.current.state.ContainsKey(key);
	}

	public static object Get(string key, object defaultValue = null)
	{
		object value;
		return Profiles.current.state.TryGetValue(key, out value) ? value : defaultValue;
	}

	public static void Set(string key, object value = null)
	{
		Profiles.current.state[key] = value ?? true;
	}

	/// <summary>Sets the key unless it is there already; true if it was set now.</summary>
	public static bool SetIfNot(string key, object value = null)
	{
		if (Has(key)) return false;
		Set(key, value);
		return true;
	}

	public static void Remove(string key)
	{
		Profiles.current.state.Remove(key);
	}
}
