// Stand-in for NGUI's UITexture: a widget showing a whole texture (texture, uv rectangle).
using UnityEngine;

public class UITexture : UIWidget
{
	[HideInInspector][SerializeField] Texture mTexture;
	[HideInInspector][SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	// Sizes the widget to its texture, as NGUI does.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex == null) return;
		int w = Mathf.RoundToInt(tex.width * mRect.width), h = Mathf.RoundToInt(tex.height * mRect.height);
		if ((w & 1) == 1) ++w;
		if ((h & 1) == 1) ++h;
		width = w;
		height = h;
	}
}
