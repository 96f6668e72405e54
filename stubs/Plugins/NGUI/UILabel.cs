// Stand-in for NGUI's UILabel: a text widget (text, font, size, spacing, overflow, effect); sizes itself as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[HideInInspector][SerializeField] string mText = "";
	[HideInInspector][SerializeField] int mFontSize = 16;
	[HideInInspector][SerializeField] Font mTrueTypeFont;
	[HideInInspector][SerializeField] UIFont mFont;
	[HideInInspector][SerializeField] bool mEncoding = true;
	[HideInInspector][SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[HideInInspector][SerializeField] Effect mEffectStyle = Effect.None;
	[HideInInspector][SerializeField] Color mEffectColor = Color.black;
	[HideInInspector][SerializeField] int mSpacingX;

	public string text { get { return mText; } set { if (mText != value) { mText = value ?? ""; ProcessText(); } } }
	public int fontSize { get { return mFontSize; } set { if (mFontSize != value) { mFontSize = value; ProcessText(); } } }
	/// <summary>
	/// Either font is only stored: layout reads mFontSize alone and nothing is re-measured, whereas
	/// NGUI lays the text out with the font that is set.
	/// </summary>
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; ProcessText(); } }

	public override int width { get { return base.width; } set { base.width = value; ProcessText(); } }

	float WrapWidth { get { return mOverflow == Overflow.ResizeFreely ? 0f : mWidth; } }

	// Measures the text and, for ResizeFreely / ResizeHeight, fits the widget to it (even sizes, as NGUI does).
	void ProcessText()
	{
		// NGUI's ShrinkContent lowers the printed size until the text fits, and its ClampContent
		// drops what overflows; here both only measure, so the text and the widget's size stay as
		// set.
		Vector2 printed = NGUIText.Layout(mText, mFontSize, mSpacingX, mEncoding, WrapWidth, new List<Vector3>());
		if (mOverflow == Overflow.ResizeFreely) mWidth = Even(printed.x);
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) mHeight = Even(printed.y);
	}

	static int Even(float v)
	{
		int i = Mathf.Max(2, Mathf.CeilToInt(v));
		return (i & 1) == 1 ? i + 1 : i;
	}

	// Fills highlight with one quad per line over characters [start, end) and caret with a thin quad at end (local coordinates).
	public void PrintOverlay(int start, int end, UIGeometry caret, UIGeometry highlight, Color caretColor, Color highlightColor)
	{
		if (caret != null) caret.Clear();
		if (highlight != null) highlight.Clear();
		List<Vector3> g = new List<Vector3>();
		NGUIText.Layout(mText, mFontSize, mSpacingX, mEncoding, WrapWidth, g);
		if (g.Count == 0) return;
		Vector4 d = drawingDimensions;
		float lineH = mFontSize;
		if (highlight != null)
		{
			for (int i = Mathf.Max(0, start); i < end && i < g.Count; )
			{
				int line = (int)g[i].z;
				float x0 = g[i].x, x1 = g[i].y;
				while (++i < end && i < g.Count && (int)g[i].z == line) x1 = g[i].y;
				Quad(highlight, d.x + x0, d.x + x1, d.w - line * lineH, highlightColor);
			}
		}
		if (caret != null)
		{
			Vector3 at = end < g.Count ? g[Mathf.Max(0, end)] : new Vector3(g[g.Count - 1].y, 0f, g[g.Count - 1].z);
			Quad(caret, d.x + at.x, d.x + at.x + 1f, d.w - at.z * lineH, caretColor);
		}
	}

	void Quad(UIGeometry geo, float x0, float x1, float top, Color c)
	{
		float bottom = top - mFontSize;
		geo.verts.Add(new Vector3(x0, bottom));
		geo.verts.Add(new Vector3(x0, top));
		geo.verts.Add(new Vector3(x1, top));
		geo.verts.Add(new Vector3(x1, bottom));
		for (int i = 0; i < 4; ++i) geo.cols.Add(c);
	}
}
