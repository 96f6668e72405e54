/*
 * Routes this sprite's onUpdateAtlas to the shared AtlasLink, which resolves its atlas from its
 * sprite name.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class AtlasLinkFunc : MonoBehaviour 
{
	void Awake()
	{
		GetComponent<UISprite>().onUpdateAtlas = UIManager.Inst.atlasLink.LinkItem;
	}
}
