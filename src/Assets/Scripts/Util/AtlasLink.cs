/*
 * Maps each sprite name to the index of the atlas in atlasItem that contains it, building the map
 * once in Awake. LinkItem then points a UISprite at that atlas by the sprite's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasLink : MonoBehaviour 
{
	public UIAtlas[] atlasItem = new UIAtlas[3];

	Dictionary<string, int> dicItem = new Dictionary<string, int>();

	void Awake()
	{
		for(int iAtlas = 0; iAtlas < atlasItem.Length; ++iAtlas)
		{
			List<UISpriteData> list = atlasItem[iAtlas].spriteList;
			foreach(UISpriteData data in list)
			{
				// On duplicate names the earlier atlas wins.
				if(!(dicItem.ContainsKey(data.name)))
				{
					dicItem.Add(data.name, iAtlas); 
				}
			}
		}
	}

	public void LinkItem(UISprite uiSprite)
	{
		// Names that are not in any atlas leave the sprite's atlas unchanged.
		if(dicItem.ContainsKey(uiSprite.spriteName))
		{
			uiSprite.atlas = atlasItem[dicItem[uiSprite.spriteName]];
		}
	}
}
