using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Actions;

/// <summary>Making text meshes, fading them and wrapping their words.</summary>
public static class TextMeshExtensions
{
	/// <summary>Average width of a character, and height of a line, at character size 1.</summary>
	public const float CHAR_WIDTH = 10f;
	public const float LINE_HEIGHT = 20f;

	/// <summary>
	/// A text mesh of that font and size (10 is character size 1); wrap breaks its words at wrapWidth, and
	/// name names its object.
	/// </summary>
	public static TextMesh CreateTextMesh(string text, string fontName, float size, bool wrap = false, float wrapWidth = 0, string name = null)
	{
		GameObject go = new GameObject(string.IsNullOrEmpty(name) ? "text_" + fontName : name);
		TextMesh textMesh = go.AddComponent<TextMesh>();
		textMesh.characterSize = size / 10f;
		textMesh.text = text;
		if (wrap) textMesh.AlignWords(wrapWidth);
		return textMesh;
	}

	public static void FadeInOldWay(this TextMesh textMesh, float to, float time)
	{
		Fader(textMesh).RunAction(FadeTo.Create(time, to));
	}

	public static void FadeOutOldWay(this TextMesh textMesh, float time)
	{
		Fader(textMesh).RunAction(FadeTo.Create(time, 0f));
	}

	private static GameElement Fader(TextMesh textMesh)
	{
		GameElement element = textMesh.GetComponent<GameElement>();
		if (element == null)
		{
			element = textMesh.gameObject.AddComponent<GameElement>();
			element.ignoreMouse = true;
		}
		return element;
	}

	/// <summary>Breaks the text into lines no wider than width.</summary>
	public static void AlignWords(this TextMesh textMesh, float width)
	{
		float charWidth = CHAR_WIDTH * (textMesh.characterSize > 0 ? textMesh.characterSize : 1f);
		int perLine = Mathf.FloorToInt(width / charWidth);
		StringBuilder result = new StringBuilder();
		foreach (string paragraph in textMesh.text.Replace("\r", string.Empty).Split('\n'))
		{
			if (result.Length > 0) result.Append('\n');
			int lineLength = 0;
			foreach (string word in paragraph.Split(' '))
			{
				if (word.Length == 0) continue;
				if (lineLength > 0 && lineLength + 1 + word.Length > perLine)
				{
					result.Append('\n');
					lineLength = 0;
				}
				else if (lineLength > 0)
				{
					result.Append(' ');
					lineLength++;
				}
				result.Append(word);
				lineLength += word.Length;
			}
		}
		textMesh.text = result.ToString();
	}

	/// <summary>Breaks the text into lines no wider than width, with smaller characters until it fits height.</summary>
	public static void AlignWords(this TextMesh textMesh, float width, float height)
	{
		if (textMesh.characterSize <= 0) textMesh.characterSize = 1f;
		textMesh.AlignWords(width);
		while (textMesh.text.Split('\n').Length * LINE_HEIGHT * textMesh.characterSize * textMesh.lineSpacing > height && textMesh.characterSize > 0.1f)
		{
			textMesh.text = textMesh.text.Replace('\n', ' ');
			textMesh.characterSize *= 0.9f;
			textMesh.AlignWords(width);
		}
	}
}
