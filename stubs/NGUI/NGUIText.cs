// Stand-in for NGUI's NGUIText (library not available): text measuring with the settings the caller
// puts in its static fields. Glyph sizes are not known here, so a character is taken as half the font
// size wide and a line as the font size high.
using UnityEngine;

public static class NGUIText
{
	public static UIFont bitmapFont;
	public static Font dynamicFont;
	public static int fontSize = 16;
	public static float fontScale = 1f;
	public static float spacingX = 0f;
	public static float spacingY = 0f;
	public static int rectWidth = 1000000;
	public static int rectHeight = 1000000;
	public static int regionWidth = 1000000;
	public static int regionHeight = 1000000;

	public static float CharacterWidth { get { return fontSize * fontScale * 0.5f + spacingX; } }

	public static float LineHeight { get { return fontSize * fontScale + spacingY; } }

	/// <summary>Size of the text after wrapping to regionWidth.</summary>
	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		float charWidth = CharacterWidth;
		int perLine = charWidth > 0f ? Mathf.Max(1, (int)(regionWidth / charWidth)) : int.MaxValue;
		float maxWidth = 0f;
		int lines = 0;
		string[] parts = text.Split('\n');
		for (int i = 0; i < parts.Length; ++i)
		{
			int len = VisibleLength(parts[i]);
			int wrapped = len == 0 ? 1 : (len + perLine - 1) / perLine;
			lines += wrapped;
			float w = Mathf.Min(len, perLine) * charWidth;
			if (w > maxWidth) maxWidth = w;
		}
		return new Vector2(maxWidth, lines * LineHeight - spacingY);
	}

	/// <summary>Length without [colour] and [-] markup.</summary>
	public static int VisibleLength(string line)
	{
		int count = 0;
		for (int i = 0; i < line.Length; ++i)
		{
			if (line[i] == '[')
			{
				int end = line.IndexOf(']', i);
				if (end > i && end - i <= 9)
				{
					i = end;
					continue;
				}
			}
			++count;
		}
		return count;
	}
}
