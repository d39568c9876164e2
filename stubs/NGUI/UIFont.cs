// Stand-in for the NGUI UI library: UIFont, measuring text with one width for every character.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored
	}

	// Width of a character, in units of the line height (a label's scale is its font size).
	public float charWidth = 0.5f;

	// Size of the printed text in line heights: widest line by number of lines. With encoding,
	// colour tags like [ff0000] and [-] take no room.
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text))
		{
			return Vector2.zero;
		}
		int lines = 1, chars = 0, widest = 0;
		for (int i = 0; i < text.Length; i++)
		{
			int tag = encoding ? TagLength(text, i) : 0;
			if (tag > 0)
			{
				i += tag - 1;
			}
			else if (text[i] == '\n')
			{
				lines++;
				chars = 0;
			}
			else
			{
				chars++;
				widest = Mathf.Max(widest, chars);
			}
		}
		return new Vector2(widest * charWidth, lines);
	}

	static int TagLength(string s, int i)
	{
		if (s[i] != '[')
		{
			return 0;
		}
		if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']')
		{
			return 3;
		}
		if (i + 7 >= s.Length || s[i + 7] != ']')
		{
			return 0;
		}
		for (int k = i + 1; k < i + 7; k++)
		{
			if (!System.Uri.IsHexDigit(s[k]))
			{
				return 0;
			}
		}
		return 8;
	}
}
