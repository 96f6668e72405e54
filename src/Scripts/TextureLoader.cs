/*
 * Loads textures by file name through AssetBundleManager.ObjectLoader and caches them in a static
 * dictionary shared by all callers. Load assigns a cached texture at once, or else starts
 * CoroutineLoad on UIManager's instance. That coroutine waits until no other load is running,
 * requests the file, and in the callback caches a non-null result and assigns it, or null, to the
 * target. Clear releases and destroys every cached texture.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TextureLoader 
{
	static Dictionary<string, Texture> dicTexture = new Dictionary<string, Texture>();
	static string strLoadFileName = string.Empty;

	private delegate void FuncLoadCompleted(string szFileName);

	public static void Clear()
	{
		foreach( string szFileName in dicTexture.Keys )
		{
			AssetBundleManager.ObjectLoader.RemoveObject(szFileName);
		}

		foreach( string szFileName in dicTexture.Keys )
		{
			if( dicTexture != null )
				GameObject.DestroyImmediate(dicTexture[szFileName], true);
		}

		dicTexture.Clear();
	}

	static IEnumerator CoroutineLoad(string szFileName, UITexture uiTexture)
	{
		// strLoadFileName acts as a one-slot lock that is reset to empty in the callback, so loads
		// run one at a time.
		while( strLoadFileName != string.Empty )
			yield return null;
		
		while( strLoadFileName == szFileName ) // 백그라운드 로드중이면.
			yield return null;

		strLoadFileName = szFileName;

		AssetBundleManager.ObjectLoader.LoadObject(szFileName, delegate(object param1, object param2)
		{ 
			strLoadFileName = string.Empty;
			
			if( param1 != null && !dicTexture.ContainsKey(szFileName) )
			{
				dicTexture.Add(szFileName, param1 as Texture);
			}
			
			if( uiTexture != null )
			{
				if( dicTexture.ContainsKey(szFileName) )
				{
					uiTexture.mainTexture = dicTexture[szFileName];
				}
				else
				{
					uiTexture.mainTexture = null;
				}
			}
		}, null);
	}

	public static void Load(string szFileName, UITexture uiTexture)
	{
		if( szFileName == null || szFileName == string.Empty)
		{
			if( uiTexture != null )
				uiTexture.mainTexture = null;
			return;
		}

		if( dicTexture.ContainsKey(szFileName) )
		{
			if( uiTexture != null )
			{
				uiTexture.mainTexture = dicTexture[szFileName];
			}
		}
		else
		{
			UIManager.Inst.StartCoroutine( CoroutineLoad(szFileName, uiTexture) );
		
		}
	}
}
