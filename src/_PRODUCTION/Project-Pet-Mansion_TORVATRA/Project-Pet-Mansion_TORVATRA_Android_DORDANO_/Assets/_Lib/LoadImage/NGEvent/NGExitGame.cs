/*
 * Pages through the images of MEventPathImage.eventBanner10 in a popup. Show starts each banner's
 * image load when the popup opens and destroys the images when it closes, then polls every 0.3 s
 * through InvokeImage while no texture is set. Next and Prev wrap the index, tapping the image
 * opens its link, and OnButton_Exit saves and quits the application.
 */
using UnityEngine;
using System;

public class NGExitGame : MonoBehaviour
{
	public UITexture texImage;
	public UILabel labelNumber;
	
	private int nIndex = 0;
	
	void Start()
	{
		nIndex = 0;
		
		texImage.mainTexture = null;
		UIEventListener.Get( texImage.gameObject ).onClick = funcLink;
	}

	public void Show( bool bActive )
	{
		if ( gameObject.activeSelf == bActive )
			return;
		
		gameObject.SetActive( bActive );

		if ( bActive )
		{
		    foreach( EventBanner eventBanner in MEventPathImage.eventBanner10 )
            {
				Coroutine c = StartCoroutine( eventBanner.LoadImage( null ));
            }
        }
        else
        {
    	    foreach( EventBanner tempEventBanner in MEventPathImage.eventBanner10 )
            {
				tempEventBanner.DestroyImage();
            }
        }

		
		Invoke("InvokeImage", 0.3f);
	}
	
	void InvokeImage()
	{
		if ( texImage.mainTexture == null )
			UpdateTexture();

		if ( texImage.mainTexture == null )
		{
			Invoke("InvokeImage", 0.3f);
		}
	}
	
	void UpdateTexture()
	{
		if ( MEventPathImage.eventBanner10.Count > 0 )
		{
			// The clamp keeps the index valid if the list has shrunk. The label is 1-based, so
			// index 0 of 3 shows 1 / 3.
			nIndex = Mathf.Clamp( nIndex, 0, MEventPathImage.eventBanner10.Count-1 );

			labelNumber.text = string.Format( "{0} / {1}", nIndex+1, MEventPathImage.eventBanner10.Count );
		
			texImage.mainTexture = MEventPathImage.eventBanner10[nIndex].Image;
		}
		else
		{
			labelNumber.text = string.Empty;
		}
	}
	
	public void OnButton_Cancel()
	{
		texImage.mainTexture = null;
		Show( false );
	}

	public void OnButton_Exit()
	{
		Managers.Packet.SendUserRoomPosX();
		MenuMgr.Save();
		Managers.ThreadKill();
		
		Application.Quit();
	}
	
	public void OnButton_Next()
	{
		// Wraps around: with 3 banners, index 2 becomes 3, which exceeds 2, so it goes back to 0.
		// Prev takes 0 to -1 and then to 2.
		if ( ++nIndex > MEventPathImage.eventBanner10.Count-1 )
		{
			nIndex = 0;
		}
		
		UpdateTexture();
	}

	public void OnButton_Prev()
	{
		if ( --nIndex < 0 )
		{
			nIndex = MEventPathImage.eventBanner10.Count-1;
		}
		
		UpdateTexture();
	}
	
	void funcLink( GameObject obj )
	{
		if ( MEventPathImage.eventBanner10[nIndex].popup.Link == null || MEventPathImage.eventBanner10[nIndex].popup.Link == string.Empty )
			return;
			
    	string szUrl = WWW.UnEscapeURL( MEventPathImage.eventBanner10[nIndex].popup.Link );
    	
    	if ( szUrl.ToLower().IndexOf("http://") == 0 )
    	{
    		URLData.OpenURL( eURLData.urlCustom, szUrl );
    	}
	}
}
