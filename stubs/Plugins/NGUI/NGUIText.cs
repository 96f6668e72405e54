// Stand-in for NGUI's NGUIText: symbol stripping and a plain text layout (half-width Latin, full-width CJK).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
	static readonly Regex mSymbol = new Regex(@"\[(-|/?[bisuc]|/?sub|/?sup|/url|url=[^\]]*|[0-9a-fA-F]{2}|[0-9a-fA-F]{6}|[0-9a-fA-F]{8})\]");

	public static string StripSymbols(string text)
	{
		return string.IsNullOrEmpty(text) ? text : mSymbol.Replace(text, "");
	}

	// Places each character of text: glyphs[i] = (left x, right x, line). Symbols take no room when encoding.
	// Lines break at '\n' and, when maxWidth > 0, before a character that would pass it. Returns the printed size.
	internal static Vector2 Layout(string text, int fontSize, float spacingX, bool encoding, float maxWidth, List<Vector3> glyphs)
	{
		glyphs.Clear();
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		float x = 0f, widest = 0f;
		int line = 0, skipTo = 0;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (encoding && i >= skipTo && c == '[')
			{
				Match m = mSymbol.Match(text, i);
				if (m.Success && m.Index == i) skipTo = i + m.Length;
			}
			if (i < skipTo || c == '\n')
			{
				glyphs.Add(new Vector3(x, x, line));
				if (c == '\n') { x = 0f; ++line; }
				continue;
			}
			float w = (c >= 0x1100 ? fontSize : fontSize * 0.5f) + spacingX;
			if (maxWidth > 0f && x > 0f && x + w > maxWidth) { x = 0f; ++line; }
			glyphs.Add(new Vector3(x, x + w, line));
			x += w;
			widest = Mathf.Max(widest, x);
		}
		return new Vector2(widest, (line + 1) * fontSize);
	}
}
