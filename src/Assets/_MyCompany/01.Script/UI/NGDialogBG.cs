/*
 * Shows a dialog background texture and moves the dialog queue on through
 * Managers.uiDialog.NextData once the background is settled. Setting textureName to empty hides
 * the background. Setting it to the current name shows it again without reloading. A new name is
 * cached and loaded through AssetBundleManager, and OnLoadedObject applies the result only if it
 * is a Texture2D but advances the queue either way.
 */
using UnityEngine;

public class NGDialogBG : MonoBehaviour
{
	public UITexture textureBG;

	private string _textureName;

	public void Show( bool bActive )
	{
		gameObject.SetActive( bActive );
	}

	public string textureName
	{
		get
		{
			return _textureName;
		}
		set
		{
			if( string.IsNullOrEmpty( value ) )
			{
				Managers.uiDialog.NextData();
				gameObject.SetActive( false );
			}
			else
			{
				if( value.Equals( _textureName ) )
				{
					gameObject.SetActive( true );
					Managers.uiDialog.NextData();
				}
				else
				{
					_textureName = value;

					AssetBundleManager.ObjectLoader.LoadObject( value, OnLoadedObject, null );
				}
			}
		}
	}

	public void InitText()
	{
		// Clearing the cached name makes the next assignment of the same name reload the texture
		// instead of reusing the current one.
		_textureName = string.Empty;
		gameObject.SetActive( false );
	}

	void Awake()
	{
	}


	void OnEnable()
	{ }

	private void OnLoadedObject( object res, object param )
	{
		Texture2D resTexture = res as Texture2D;
		if( null != resTexture )
		{
			textureBG.mainTexture = resTexture;
			
			gameObject.SetActive( true );
		}

		Managers.uiDialog.NextData();
	}
}
