/*
 * Fills an ending card from the ending table and saves a snapshot of it as a PNG. SetData sets the
 * title, the grade mark, one job-rank star and the frame sprite, then loads the ending image from
 * an asset bundle. Once the texture is applied, RenderTextureSave is invoked one second later. It
 * renders the RTS layer through a temporary orthographic camera into a 450x600 render texture and
 * writes it under the persistent data path. szFileName holds the loaded asset name so that
 * OnDestroy can release it.
 */
using UnityEngine;
using System.IO;


public class SaveEndingCard : MonoBehaviour {
	
	private string szFileName = string.Empty;

	public UISprite spriteBG = null;
	public UITexture texture  = null;
	public UISprite spriteGrade   = null;
	public UILabel  labelTitle = null;
	public UISprite[] spriteStar = new UISprite[3];

	public void SetData( int endingId )
	{
		// Zero means no ending, and the card is left as it was.
		if ( endingId == 0 )
			return;
		
		GameTableStruct.PMO_ENDING_TABLE tbl = null;

		if ( Managers.table.m_tbl_Ending.TryGetValue( endingId, out tbl ) )
		{
			//상단
			if ( labelTitle )
				labelTitle.text =  tbl.szName;
			
			if ( spriteGrade )
				spriteGrade.spriteName = string.Format( "MUI_grademark{0:D2}", tbl.bEndingGradeType );
			
			for ( int a = 0; a < spriteStar.Length; ++a )
				spriteStar[a].gameObject.SetActive(false);
			
			// The table job rank starts at 1. With three stars, rank 1 lights star 0 and rank 5 is
			// clamped to star 2.
			int jobRank = Mathf.Clamp( tbl.bJobRank - 1, 0, spriteStar.Length - 1 );
			SetJobRank(jobRank);
			
			//이미지
			szFileName = TableHelper.GetAtlasName( tbl.szEl );
			AssetBundleManager.ObjectLoader.LoadObject(szFileName + "_png", new LoadCompleted( (TEX, PARAM) => {
				if(TEX != null)
				{
					Texture tex = TEX as Texture;
					if(tex != null)
					{
						if ( texture )
						{
							texture.mainTexture	= tex;
							texture.uvRect		= TableHelper.GetAtlasInfo( tbl.szEl, true );
													
							Invoke( "RenderTextureSave", 1.0f );
							return;
						}
					}
					
				}
				// Reached when the load gives no usable texture or no UITexture is set. Clearing
				// the name makes OnDestroy skip RemoveObject.
				szFileName = string.Empty;
			}), tbl.wEndIndex);

			//배경
			if ( spriteBG )
			{
				// Grade types 1 to 5 map to frames 00 to 04. Any other value keeps the current
				// sprite.
				switch ( tbl.bEndingGradeType )
				{
				case 1:     spriteBG.spriteName = "Card_Frame_00";  break;
				case 2:     spriteBG.spriteName = "Card_Frame_01";  break;
				case 3:     spriteBG.spriteName = "Card_Frame_02";  break;
				case 4:     spriteBG.spriteName = "Card_Frame_03";  break;
				case 5:     spriteBG.spriteName = "Card_Frame_04";  break;
				}
			}
		}
	}

	public void SetJobRank( int jobRank )
	{
		if ( spriteStar[jobRank] )
			spriteStar[jobRank].gameObject.SetActive(true);
	}

	public void RenderTextureSave()
	{
		RenderTexture tempRender = new RenderTexture( (int)450, (int)600, 32 ); 
		
		GameObject tempcam = new GameObject("EndingSaveCam");
		Camera captureCamera = tempcam.AddComponent<Camera>();

		captureCamera.clearFlags = CameraClearFlags.Depth;
		captureCamera.orthographicSize = 300f;
		captureCamera.farClipPlane = 0.01f;
		captureCamera.nearClipPlane = 0f;
		captureCamera.orthographic = true;
		captureCamera.cullingMask = 1 << LayerMask.NameToLayer("RTS");
		captureCamera.targetTexture = tempRender;
		captureCamera.Render();
		RenderTexture.active = tempRender;
		
		this.gameObject.transform.parent = tempcam.transform;
		
		Texture2D screenCaptureTexture = new Texture2D((int)450, (int)600, TextureFormat.RGB24, false);
		screenCaptureTexture.ReadPixels(new Rect(0f, 0f, 450f, 600f), 0, 0);
		screenCaptureTexture.Apply();
		RenderTexture.active = null;
		DestroyImmediate(tempRender);
		DestroyImmediate(tempcam); 
		byte[] pngData = screenCaptureTexture.EncodeToPNG();
		// The file name is fixed, so each capture overwrites the previous one.
		File.WriteAllBytes(AssetBundleHelper.persistentDataPath + "/capture_for_post_story.png", pngData);
		DestroyImmediate(screenCaptureTexture);
	}

	void OnDestroy()
	{
		if ( szFileName != string.Empty )
			AssetBundleManager.ObjectLoader.RemoveObject( szFileName + "_png" );
	}
}
