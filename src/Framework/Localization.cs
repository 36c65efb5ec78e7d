using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, one string table a file under Resources/localization. A key without a table is looked
/// up in "common"; a key that is missing shows as the key.
/// </summary>
public static class Localization
{
	public const string DEFAULT_TABLE = "common";

	private static readonly Dictionary<string, StringTable> s_tables = new Dictionary<string, StringTable>();

	public static string GetString(string key, string table = null)
	{
		return Table(table)[key] ?? key;
	}

	public static Dictionary<string, string>.KeyCollection TableKeys(string table)
	{
		return Table(table).keys;
	}

	private static StringTable Table(string name)
	{
		name = name ?? DEFAULT_TABLE;
		StringTable table;
		if (!s_tables.TryGetValue(name, out table))
		{
			table = new StringTable();
			TextAsset file = Resources.Load<TextAsset>("localization/" + name);
			if (file != null) table.Parse(file.text);
			s_tables[name] = table;
		}
		return table;
	}
}
