/*
 * Shows the string of a localization key on the TextMesh this component requires, either set at
 * once by Create or, for an instance placed in a scene, looked up from its serialized key in
 * Awake.
 */
using UnityEngine;

/// <summary>A text mesh that shows the string of a localization key.</summary>
[RequireComponent(typeof(TextMesh))]
public class LocalizedText : GameElement
{
	[SerializeField] private string m_key;
	[SerializeField] private string m_table;

	public string Text
	{
		get { return GetComponent<TextMesh>().text; }
		set { GetComponent<TextMesh>().text = value; }
	}

	public static LocalizedText Create(string key, string table)
	{
		LocalizedText text = new GameObject(key).AddComponent<LocalizedText>();
		text.m_key = key;
		text.m_table = table;
		text.Text = Localization.GetString(key, table);
		return text;
	}

	public override void Awake()
	{
		base.Awake();
		// The key is still empty when Create's AddComponent wakes the component, so this lookup is
		// skipped there.
		if (!string.IsNullOrEmpty(m_key)) Text = Localization.GetString(m_key, m_table);
	}
}
