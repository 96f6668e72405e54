// Stand-in for NGUI's UIAtlas: a texture's list of named sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[HideInInspector][SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[HideInInspector][SerializeField] float mPixelSize = 1f;

	public float pixelSize { get { return mPixelSize; } set { mPixelSize = value; } }
	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value; } }

	/// <summary>
	/// NGUI first asks a replacement atlas; this stub has none.
	/// </summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in mSprites) if (s.name == name) return s;
		return null;
	}
}
