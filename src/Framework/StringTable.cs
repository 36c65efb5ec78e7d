using System.Collections.Generic;
using System.IO;

/// <summary>
/// A table of "key = value" lines, as in splash.ini and the localization files. Blank lines and lines that
/// start with '#' or ';' are skipped; "\n" in a value stands for a line break.
/// </summary>
public class StringTable
{
	private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

	/// <summary>The keys in the order of the file.</summary>
	public Dictionary<string, string>.KeyCollection keys
	{
		get { return m_values.Keys; }
	}

	public string this[string key]
	{
		get
		{
			string value;
			return m_values.TryGetValue(key, out value) ? value : null;
		}
	}

	public void Load(string path)
	{
		Parse(File.ReadAllText(path));
	}

	public void Parse(string text)
	{
		foreach (string raw in text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line[0] == '#' || line[0] == ';') continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) throw new InvalidDataException("not a key = value line: " + line);
			m_values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}
}
