using UnityEngine;

/// <summary>A button with a text label as its first child.</summary>
public class TextButton : Button
{
	[SerializeField] private TextMesh m_label;
}
