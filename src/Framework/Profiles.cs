/*
 * Keeps the player profiles in memory and as XML: one file per profile with its name, its last
 * level, each Options field as an attribute and each state value with its type name, plus an index
 * file with the order of the names and the current one. Each static property and method reads the
 * files again through EnsureLoaded when persistentDataPath has changed. Changes stay in memory
 * until Profile.Save or Save writes them, while Remove deletes the file at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

/// <summary>
/// The player profiles, one file each under persistentDataPath/profiles, with the names in order and the
/// current one in profiles.xml. A profile holds its options and its GameState. A profile file that cannot
/// be read is left alone and its name is listed in corruptProfiles.
/// </summary>
public static class Profiles
{
	/// <summary>Values of options.gameType. ModeSelect offers UNLIMITED (casual, 0) and 1 (hard, timed).</summary>
	public static class GameType
	{
		public const int UNLIMITED = 0;
		public const int b45 = 2;
		public const int b30 = 3;
	}

	/// <summary>
	/// Write and Read go over every public field by reflection, so a new field is saved and loaded
	/// with no other change, provided Convert can parse its type from an invariant-culture string.
	/// </summary>
	public class Options
	{
		/// <summary>-1 until the player chooses a mode.</summary>
		public int gameType = -1;
		public bool fullScreen;
		public bool customCursor = true;
		public bool showHint = true;
		/// <summary>Seconds for the hint to refill.</summary>
		public float hintTime = 60f;
		public float musicVolume = 0.7f;
		public float soundVolume = 0.7f;
		public float interNoiseVolume = 1f;
		public float voiceVolume = 1f;
	}

	public class Profile
	{
		public string name;
		public string lastLevel = "0";
		public Options options = new Options();
		/// <summary>
		/// Each value is saved with its type's full name and read back through Type.GetType and
		/// Convert.ChangeType, so it needs a type such as bool, int, float or string; a value that
		/// fails marks the whole file corrupt on the next load.
		/// </summary>
		internal readonly Dictionary<string, object> state = new Dictionary<string, object>();

		public void Save()
		{
			Directory.CreateDirectory(Folder);
			Write(this).Save(FileOf(name));
			// Also rewrites the index, so a newly added profile is listed in it.
			SaveIndex();
		}

		/// <summary>Puts the options into effect: volumes, full screen and cursor.</summary>
		public void Apply()
		{
			AudioSystem.MusicVolume = options.musicVolume;
			AudioSystem.SoundVolume = options.soundVolume;
			App.SetFullscreen(options.fullScreen);
			App.useSystemCursor = !options.customCursor;
		}
	}

	private static readonly List<Profile> s_profiles = new List<Profile>();
	private static readonly List<string> s_corrupt = new List<string>();
	private static Profile s_current;
	/// <summary>
	/// The path the lists were read from; it is null at first, so the first access loads them.
	/// </summary>
	private static string s_loadedFrom;

	public static Profile current
	{
		get { EnsureLoaded(); return s_current; }
	}

	public static List<string> corruptProfiles
	{
		get { EnsureLoaded(); return s_corrupt; }
	}

	private static string Folder
	{
		get { return Path.Combine(Application.persistentDataPath, "profiles"); }
	}

	private static string IndexFile
	{
		get { return Path.Combine(Application.persistentDataPath, "profiles.xml"); }
	}

	private static string FileOf(string name)
	{
		return Path.Combine(Folder, name + ".xml");
	}

	public static IEnumerable<string> GetProfileNames()
	{
		EnsureLoaded();
		return s_profiles.Select(p => p.name).ToList();
	}

	/// <summary>Adds a new profile of that name; a name already there is kept as it is.</summary>
	public static void AddProfile(string name, bool makeCurrent)
	{
		EnsureLoaded();
		Profile profile = s_profiles.FirstOrDefault(p => p.name == name);
		if (profile == null)
		{
			profile = new Profile { name = name };
			s_profiles.Add(profile);
		}
		// Nothing is written here: an added profile reaches disk only through its Save or
		// Profiles.Save.
		if (makeCurrent) s_current = profile;
	}

	public static void SetCurrent(string name)
	{
		EnsureLoaded();
		// An unknown name leaves no current profile.
		s_current = s_profiles.FirstOrDefault(p => p.name == name);
	}

	/// <summary>Deletes the profile and its file.</summary>
	public static void Remove(string name)
	{
		EnsureLoaded();
		Profile profile = s_profiles.FirstOrDefault(p => p.name == name);
		if (profile == null) return;
		s_profiles.Remove(profile);
		if (s_current == profile) s_current = null;
		if (File.Exists(FileOf(name))) File.Delete(FileOf(name));
		SaveIndex();
	}

	public static void ApplyCurrent()
	{
		if (current != null) current.Apply();
	}

	/// <summary>Writes every profile and which one is current.</summary>
	public static void Save()
	{
		EnsureLoaded();
		foreach (Profile profile in s_profiles.ToList()) profile.Save();
		// With no profiles the loop writes nothing, so this call still records the empty list and
		// that no profile is current.
		SaveIndex();
	}

	private static void SaveIndex()
	{
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("profiles");
		if (s_current != null) root.SetAttribute("current", s_current.name);
		doc.AppendChild(root);
		foreach (Profile profile in s_profiles)
		{
			XmlElement item = doc.CreateElement("profile");
			item.SetAttribute("name", profile.name);
			root.AppendChild(item);
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		doc.Save(IndexFile);
	}

	/// <summary>Profiles are read again whenever persistentDataPath points somewhere new.</summary>
	private static void EnsureLoaded()
	{
		if (s_loadedFrom == Application.persistentDataPath) return;
		s_loadedFrom = Application.persistentDataPath;
		// Cleared first, so a reload replaces the lists; profiles not yet saved are dropped.
		s_profiles.Clear();
		s_corrupt.Clear();
		s_current = null;
		if (!Directory.Exists(Folder)) return;

		List<string> order = new List<string>();
		string currentName = null;
		if (File.Exists(IndexFile))
		{
			// A damaged index is ignored: the order stays empty and no profile becomes current.
			try
			{
				XmlDocument index = new XmlDocument();
				index.Load(IndexFile);
				currentName = index.DocumentElement.GetAttribute("current");
				foreach (XmlElement item in index.DocumentElement.GetElementsByTagName("profile")) order.Add(item.GetAttribute("name"));
			}
			catch (XmlException)
			{
			}
		}
		IEnumerable<string> files = Directory.GetFiles(Folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal);
		// Sorted by file path in ordinal order first, then stably by position in the index, with
		// names missing from it last; with an index of b, a and files a, b, c the order is b, a,
		// c.
		foreach (string file in files.OrderBy(f => { int i = order.IndexOf(Path.GetFileNameWithoutExtension(f)); return i < 0 ? int.MaxValue : i; }))
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(file);
				s_profiles.Add(Read(doc.DocumentElement));
			}
			catch (Exception e) when (e is XmlException || e is FormatException || e is InvalidCastException || e is OverflowException || e is NullReferenceException)
			{
				// The file stays on disk, but it is not in the list, so the next index written
				// leaves its name out.
				s_corrupt.Add(Path.GetFileNameWithoutExtension(file));
			}
		}
		// An empty or unknown current name, or one whose file was corrupt, gives null.
		s_current = s_profiles.FirstOrDefault(p => p.name == currentName);
	}

	private static XmlDocument Write(Profile profile)
	{
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("profile");
		root.SetAttribute("name", profile.name);
		root.SetAttribute("lastLevel", profile.lastLevel);
		doc.AppendChild(root);
		XmlElement options = doc.CreateElement("options");
		foreach (var field in typeof(Options).GetFields())
		{
			// Invariant culture writes a float such as 0.7 as "0.7" under any system locale, as
			// Read expects.
			options.SetAttribute(field.Name, Convert.ToString(field.GetValue(profile.options), CultureInfo.InvariantCulture));
		}
		root.AppendChild(options);
		XmlElement state = doc.CreateElement("state");
		foreach (KeyValuePair<string, object> pair in profile.state)
		{
			XmlElement value = doc.CreateElement("value");
			value.SetAttribute("key", pair.Key);
			value.SetAttribute("type", pair.Value.GetType().FullName);
			value.InnerText = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
			state.AppendChild(value);
		}
		root.AppendChild(state);
		return doc;
	}

	private static Profile Read(XmlElement root)
	{
		// A missing attribute reads as an empty string, so a file without lastLevel gets "" rather
		// than "0".
		Profile profile = new Profile { name = root.GetAttribute("name"), lastLevel = root.GetAttribute("lastLevel") };
		if (profile.name.Length == 0) throw new FormatException("profile without a name");
		// A file without an options or state element throws NullReferenceException, which
		// EnsureLoaded counts as corrupt.
		XmlElement options = (XmlElement)root.SelectSingleNode("options");
		foreach (var field in typeof(Options).GetFields())
		{
			// A missing attribute keeps the Options default.
			if (options.HasAttribute(field.Name))
			{
				// Text that does not parse, such as "abc" for a float, throws FormatException and
				// marks the file corrupt.
				field.SetValue(profile.options, Convert.ChangeType(options.GetAttribute(field.Name), field.FieldType, CultureInfo.InvariantCulture));
			}
		}
		foreach (XmlElement value in root.SelectSingleNode("state").ChildNodes.OfType<XmlElement>())
		{
			Type type = Type.GetType(value.GetAttribute("type"));
			if (type == null) throw new FormatException("unknown value type " + value.GetAttribute("type"));
			// A key that appears twice keeps its last value.
			profile.state[value.GetAttribute("key")] = Convert.ChangeType(value.InnerText, type, CultureInfo.InvariantCulture);
		}
		return profile;
	}
}
