/*
 * Shows a full-screen loading image above the rest of the NGUI interface on one object that
 * survives scene loads. Inst finds or creates that object, and Init builds its panel and texture
 * child. StartCoroutineTextureLoading fills the texture array through the asset bundle loader.
 * LoadingImg2 then shows the object with one of the loaded images, and DestroyLoadingImg releases
 * the images and the object.
 */
using UnityEngine;
using System.Collections;

public class UIKFLoading : MonoBehaviour {
	
	static UIKFLoading instance;
	
	bool bInit = false;
	UITexture uiTexture;
	
	string[] uiTexName = {
		"KFUILoading03_png",
		"KFUILoading04_png" };
	Texture[] texture = null;

	bool bLoading = false;

	public static UIKFLoading Inst
	{
		get
		{
			// If an object named __Loading already exists, the component is added without Init, so
			// it has no texture child until Init is called. OnDestroy clears this field so that
			// the next access builds a new object.
			if( null == instance )
			{
				GameObject go = GameObject.Find( "__Loading" );
				if( go )
				{
					instance = go.AddComponent<UIKFLoading>();
				}
				else
				{
					instance = (new GameObject( "__Loading" )).AddComponent<UIKFLoading>();
					instance.Init();
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		DontDestroy();
	}

	public void Init()
	{
		if( false == bInit )
		{
			bInit = true;
			
			// 사용하고 있는 카메라 중 가장 앞쪽 카메라가 깊이 설정 수름
			UIPanel panel = gameObject.AddComponent<UIPanel>();
			panel.depth = 99999998;
			
			uiTexture = (new GameObject( "UILoading1" )).AddComponent<UITexture>();
			uiTexture.transform.parent = transform;
			uiTexture.transform.localPosition = Vector3.zero;
			uiTexture.mainTexture = null;
			uiTexture.width = 1280;
			uiTexture.height = 720;
			
			NGUITools.SetLayer( gameObject, 9 );
		}
		
		// 기기 종횡비에 따라 크기 조절.
		// 비율낮은 것은 1.7777(16:9)보다 높다.
		float ratio = (float)Screen.height / (float)Screen.width;
		float scaleY = Mathf.Max( ratio * 1.7777777f, 1 );
		transform.localScale = new Vector3( 1, scaleY, 1 );
	}
	
	public void DontDestroy()
	{
		DontDestroyOnLoad( gameObject );
	}
	
	public void DestroyLoadingImg()
	{
		for( int i=0; i<uiTexName.Length; ++i )
		{
			texture[i] = null;
			AssetBundleManager.ObjectLoader.RemoveObject( uiTexName[i] );
		}
		texture = null;
		
		Destroy( gameObject );
	}

	public void LoadingImg2(bool visible)
	{
		gameObject.SetActive( visible );
		if( visible )
		{
			//랜덤으로 이미지 변경
			int randomImg = Random.Range( 0, 2 );
			if( texture[randomImg] != null )
			{
				uiTexture.mainTexture = texture[randomImg];
			}
		}
	}
	
	public void StartCoroutineTextureLoading()
	{
		if( texture != null )
			return;
		
		texture = new Texture[uiTexName.Length];
		
		for( int i=0; i<uiTexName.Length; ++i )
		{
			Coroutine coroutine = StartCoroutine( Load( uiTexName[i], i ) );
		}
	}
	
	IEnumerator Load(string name, int index)
	{
		// Each Load waits while the flag is set, so requests go to the loader one at a time. The
		// flag is released as soon as LoadObject returns.
		while( bLoading )
			yield return null;
		bLoading = true;
		AssetBundleManager.ObjectLoader.LoadObject( name, delegate(object param1, object param2) {
			// param1 : texture
			Texture tmp = param1 as Texture;
			if( tmp != null )
			{
				texture[index] = tmp;
			}
		}, null );
		bLoading = false;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
