// Stand-in for NGUI's UISprite: a widget showing a named sprite of an atlas (name, atlas, type, fill amount).
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public delegate void OnUpdateAtlas(UISprite sprite);

	[HideInInspector][SerializeField] UIAtlas mAtlas;
	[HideInInspector][SerializeField] string mSpriteName;
	[HideInInspector][SerializeField] Type mType = Type.Simple;
	[HideInInspector][SerializeField] float mFillAmount = 1f;

	// The project's hook: called when the sprite name changes, so that it can pick the atlas holding that sprite.
	public OnUpdateAtlas onUpdateAtlas;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName == value) return;
			mSpriteName = value;
			if (onUpdateAtlas != null) onUpdateAtlas(this);
		}
	}

	public Type type { get { return mType; } set { mType = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	// Sizes a simple or filled sprite to its sprite data (made even), as NGUI does.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mType != Type.Simple && mType != Type.Filled) return;
		UISpriteData sp = GetAtlasSprite();
		if (sp == null) return;
		int x = Mathf.RoundToInt(mAtlas.pixelSize * (sp.width + sp.paddingLeft + sp.paddingRight));
		int y = Mathf.RoundToInt(mAtlas.pixelSize * (sp.height + sp.paddingTop + sp.paddingBottom));
		if ((x & 1) == 1) ++x;
		if ((y & 1) == 1) ++y;
		width = x;
		height = y;
	}
}
