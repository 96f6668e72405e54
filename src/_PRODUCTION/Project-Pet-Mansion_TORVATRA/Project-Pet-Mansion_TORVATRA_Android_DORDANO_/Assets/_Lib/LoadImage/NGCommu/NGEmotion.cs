/*
 * Runs the in-room photo and emote menu for the player's character. While it is open, Update turns
 * the character through the current GameRoom or GameHouse state's conAnimation as long as one of
 * the two rotate buttons is held, and it closes the menu when neither state is current. SetActive
 * is the central toggle: it shows or hides this object, registers the Escape handler, sets the
 * zoom buttons and shows or hides the sibling panels. The button handlers each act on the menu or
 * the character. OnCapture starts the TakeScreenShot coroutine and sets bScreenshot, which pauses
 * Update until the coroutine or ScreenShotImgDelete clears it.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class NGEmotion : MonoBehaviour
{
	/// <summary>
	/// OnCapture hides this panel before the screen is captured, and it is shown again when the
	/// capture finishes or is deleted.
	/// </summary>
	public GameObject panel;
	/// <summary>
	/// These are hold buttons. Update compares each one's current scale with its UIButtonScale
	/// pressed scale; rotator1 turns the character one way and rotator2 the other.
	/// </summary>
	public GameObject rotator1;
	public GameObject rotator2;

	/// <summary>
	/// SetActive shows zoomPlus only at nZoom 0 and zoomMinus only at 1 or 2. The zoom handlers
	/// swap the two buttons when nZoom reaches 2 or 0.
	/// </summary>
	public GameObject zoomPlus;
	public GameObject zoomMinus;

	/// <summary>
	/// OnClearUI flips this button group on and off; SetActive, InitAndHide and OnUiHide set it
	/// back to visible.
	/// </summary>
	public GameObject goGroup;

	public GameObject goCapture;
	public GameObject goEmotion;
	public GameObject goCustomizing;

	public GameObject goClearUI;
	
	/// <summary>
	/// In the player's own room exactly one of these two is shown, chosen from the player's
	/// GroupDance flag. In a friend's room both are hidden.
	/// </summary>
	public GameObject goGroupDance;
	public GameObject goGroupDanceOff;


	/// <summary>
	/// Tracks whether goGroup is shown. OnClearUI flips it, and SetActive resets it to true
	/// whenever it gets past its guards.
	/// </summary>
	private bool bShowUI = true;
	/// <summary>
	/// True from OnCapture until TakeScreenShot finishes or ScreenShotImgDelete runs; while it is
	/// set, Update returns at once.
	/// </summary>
	private bool bScreenshot = false;
	/// <summary>
	/// Set through DisableShowUI. While it is true, SetActive ignores every call, so the menu can
	/// neither open nor close through it.
	/// </summary>
	private bool bDisableShowUI = false;

    /// <summary>
    /// TakeScreenShot sets all four paths: the file name, where the capture first lands, the
    /// screenshot folder and the final file. ScreenShotImgDelete deletes the last of these.
    /// </summary>
    private string szFilename = string.Empty;
    private string szPathFile = string.Empty;
    private string szFullPath = string.Empty;
    private string szFullPathFile = string.Empty;

	public UIEventListener listenerEmotion;	
	
	/// <summary>
	/// Start calls SetActive before caching the button components. The menu is active when Start
	/// runs, so SetActive's toggle hides it unless one of its guards returns first.
	/// </summary>
	void Start()
	{
		SetActive( false );

		uiButtonScaleRotator1 = rotator1.GetComponent<UIButtonScale>();
		uiButtonScaleRotator2 = rotator2.GetComponent<UIButtonScale>();
	}
	
	/// <summary>
	/// Start caches these, and Update reads them every frame, so Start must have run first.
	/// </summary>
	UIButtonScale uiButtonScaleRotator1 = null;
	UIButtonScale uiButtonScaleRotator2 = null;
	
	void Update()
	{
		if ( bScreenshot )
			return;
	
		// nRot is +1 while rotator1 is held, -1 while rotator2 is held and 0 otherwise; if both
		// are held, rotator1 wins.
		int nRot = 0;
		
		if ( uiButtonScaleRotator1.pressed == rotator1.transform.localScale )
			nRot = 1;
		else if ( uiButtonScaleRotator2.pressed == rotator2.transform.localScale )
			nRot = -1;

		
		// The angle per frame is nRot × deltaTime × Rad2Deg × 1.5, about 85.9 per second. At 60
		// fps one frame gives 1 × 0.0167 × 57.3 × 1.5 ≈ 1.43.
		if ( Managers.Procedure.CurrentStateType == typeof( GameRoom ) )
		{
			if ( nRot != 0 )
				( Managers.Procedure.CurrentComponent as GameRoom ).conAnimation.CharacterRotate( nRot * Time.deltaTime * Mathf.Rad2Deg * 1.5f );
		}
		else if ( Managers.Procedure.CurrentStateType == typeof( GameHouse ) )
		{
			if ( nRot != 0 )
				( Managers.Procedure.CurrentComponent as GameHouse ).conAnimation.CharacterRotate( nRot * Time.deltaTime * Mathf.Rad2Deg * 1.5f );
		}
		else
		{
			// Any other procedure state closes the menu. Once the object is inactive, Update no
			// longer runs.
			SetActive( false );
		}
	}
	
	/// <summary>
	/// Escape handler that SetActive passes to UIManager.SetEscClose.
	/// </summary>
	public void EscClose()
	{
		SetActive( false );
	}
	
	/// <summary>
	/// Holds the Time.time of the last accepted SetActive call. A second call in the same frame
	/// returns early, so two calls in one frame toggle the menu only once.
	/// </summary>
	float	fActiveTime = 0.0f;
	
	/// <summary>
	/// Toggles the menu and brings the UI around it into line. Past the guards, goGroup is set back
	/// to visible, then the new state sets the Escape registration, the zoom buttons, a zero
	/// rotation call, the sibling panels and the quest state. The cloth-changing call and the pet
	/// hiding at the end run unless the reward-box return below fires first.
	/// </summary>
	public void SetActive( bool bActive )
	{
		if ( fActiveTime == Time.time )
			return;
		if ( bDisableShowUI )
			return;
		
		fActiveTime = Time.time;
		
		bShowUI			= true;
		goGroup.SetActive( bShowUI );
		
		// The argument is overwritten here: bActive becomes the opposite of activeSelf, so the
		// check below always passes and each accepted call flips the menu whatever value was
		// passed.
		bActive			= !gameObject.activeSelf;
		
		UIManager.Inst.ngChangingAppearance.HideClick();
		
		if ( gameObject.activeSelf != bActive )
		{
			gameObject.SetActive( bActive );
			
			UIManager.Inst.SetEscClose( UIManager.NGType.Emotion, bActive, EscClose );
			
			panel.SetActive( true );
			
			if ( Camera.main )
			{
				if ( Camera.main.nearClipPlane != 0.1f )
					Camera.main.nearClipPlane	= 0.1f;
			}
        
			if ( Managers.Procedure != null )
			{
				// Both state branches sit under the GameRoom cast check, so neither runs unless
				// CurrentComponent casts to GameRoom.
				if ( (Managers.Procedure.CurrentComponent as GameRoom) != null )
				{			
					if ( (Managers.Procedure.CurrentComponent as GameRoom).conAnimation != null )
					{
						if ( Managers.Procedure.CurrentStateType == typeof( GameHouse ) )
						{
							zoomPlus.SetActive( ConAnimation.nZoom == 0 );
							zoomMinus.SetActive( (ConAnimation.nZoom == 1 || ConAnimation.nZoom == 2) );
							(Managers.Procedure.CurrentComponent as GameHouse).conAnimation.CharacterRotate( 0.0f );
						}
						else if ( Managers.Procedure.CurrentStateType == typeof( GameRoom ) )
						{
							zoomPlus.SetActive( ConAnimation.nZoom == 0 );
							zoomMinus.SetActive( (ConAnimation.nZoom == 1 || ConAnimation.nZoom == 2) );
							(Managers.Procedure.CurrentComponent as GameRoom).conAnimation.CharacterRotate( 0.0f );
						}
					}
				}
			}
        
			// When the reward box is open, the method returns here and leaves the status, menu,
			// quest and chat panels, the cloth-changing UI and the pets untouched.
			if ( UIManager.Inst.ngRewardBox.gameObject.activeSelf )
				return;
			// Sibling panels take the opposite state: hidden while this menu is open and shown
			// when it closes.
			if ( UIManager.Inst.ngStatus != null ) UIManager.Inst.ngStatus.gameObject.SetActive( !bActive );
			
			if ( Managers.Procedure.CurrentStateType == typeof( GameRoom ) )
			{
				// In a friend's room the friend menu is toggled and the emotion, customizing and
				// group-dance buttons are all hidden. In the player's own room the room menu is
				// toggled and those buttons are shown.
				if ( Managers.FriendRoomData.bIsFrienRoom )
				{
					if ( UIManager.Inst.ngFriendMenu != null ) UIManager.Inst.ngFriendMenu.gameObject.SetActive( !bActive );
					
					goEmotion.SetActive( false );
					goCustomizing.SetActive( false );
					
					goGroupDance.SetActive( false );
					goGroupDanceOff.SetActive( false );
				}
				else
				{
					if ( UIManager.Inst.ngRoomMenu != null ) UIManager.Inst.ngRoomMenu.gameObject.SetActive( !bActive );
					
					goEmotion.SetActive( true );
					goCustomizing.SetActive( true );
					
					// The off button is shown only when the manager and the player's entity both
					// exist and GroupDance is true; otherwise the on button is shown.
					if ( EntityMgr.Instance != null )
					{
						if ( EntityMgr.Instance.GetEntityMySelf() != null )
						{
							if ( EntityMgr.Instance.GetEntityMySelf().GroupDance == true )
							{
								goGroupDance.SetActive( false );
								goGroupDanceOff.SetActive( true );
							}
							else
							{
								goGroupDance.SetActive( true );
								goGroupDanceOff.SetActive( false );
							}
						}
						else
						{
							goGroupDance.SetActive( true );
							goGroupDanceOff.SetActive( false );
						}
					}
					else
					{
						goGroupDance.SetActive( true );
						goGroupDanceOff.SetActive( false );
					}
				}
			}

			if ( UIManager.Inst.ngQuest != null ) UIManager.Inst.ngQuest.ngEmotion( bActive );
			if ( UIManager.Inst.ngChatting != null ) UIManager.Inst.ngChatting.gameObject.SetActive( !bActive );
		}
		
		// Runs on both open and close and is given the new state.
		if ( UIManager.Inst.ngChangingAppearance )
			UIManager.Inst.ngChangingAppearance.ClothChangingAppearance( bActive );
			
		EntityMgr.Instance.petContainer.HideAllPetSNG();
	}
	
	/// <summary>
	/// Deletes the last moved screenshot if it exists, then undoes what OnCapture changed: it
	/// clears bScreenshot, shows the panel and turns the cloth-changing UI back on.
	/// </summary>
	public void ScreenShotImgDelete()
	{
        if (File.Exists(szFullPathFile))
        {
            File.Delete(szFullPathFile);
        }
		
		bScreenshot	= false;
		panel.SetActive( true );
		
		UIManager.Inst.ngChangingAppearance.ClothChangingAppearance( true );
	}
	
	/// <summary>
	/// Names the file PMM_ followed by the local time as yyyyMMddHHmmss and .png, asks Unity for a
	/// capture and waits one second. If the file then exists under persistentDataPath, it is moved
	/// into the PMMScreenshot subfolder (created if missing), passed to
	/// EtceteraAndroid.saveImageToGallery and announced in chat. Otherwise a different chat message
	/// is posted. Either way the coroutine ends by undoing OnCapture's changes.
	/// </summary>
	public IEnumerator TakeScreenShot()
	{
        szFilename = "PMM_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";
        szPathFile = string.Format(AssetBundleHelper.persistentDataPath + "/" + szFilename);
        szFullPath = string.Format(AssetBundleHelper.persistentDataPath + "/PMMScreenshot");
        szFullPathFile = string.Format(szFullPath + "/" + szFilename);
		
        // The check after the wait looks for this capture at szPathFile. The one-second delay
        // gives the capture time to be written, and if the file is not there yet the failure
        // message is shown.
        Application.CaptureScreenshot(string.Format("/" + szFilename));

		yield return new WaitForSeconds(1);

		// 이미지를 저장
        if (File.Exists(szPathFile))
        {
            if (!Directory.Exists(szFullPath))
            {
                DirectoryInfo dir = Directory.CreateDirectory(szFullPath);
            }
            // The file is moved, not copied, so afterwards it exists only in PMMScreenshot, which
            // is the path ScreenShotImgDelete removes.
            File.Move(szPathFile, szFullPathFile);
			bool isSave = EtceteraAndroid.saveImageToGallery(szFullPathFile, szFilename);

            UIManager.Inst.ngChatting.SysMessage(szFilename + " " + StringDefine.Get(8));
        }
        else
        {
            UIManager.Inst.ngChatting.SysMessage(szFilename + " " + StringDefine.Get(9));
        }
		
		bScreenshot = false;
		
		panel.SetActive( true );
		UIManager.Inst.ngChangingAppearance.ClothChangingAppearance( true );
	}
	
	/// <summary>
	/// Every On* handler except OnGroupDanceOff and OnTutoFurniture starts with this check: an open
	/// dialog makes it deactivate the object directly, bypassing SetActive, and return. Here the
	/// panel and cloth-changing UI are hidden, Update is paused and the selection effect is
	/// switched off in the same frame as the capture request. In a friend's room the effect
	/// switched off is the friend-room copy of the player.
	/// </summary>
	public void OnCapture()
	{
		if ( Managers.uiDialog.active )
		{
			gameObject.SetActive( false );
			return;
		}
	
		Managers.Audio.PushButtonSnd();

		panel.SetActive( false );
		UIManager.Inst.ngChangingAppearance.ClothChangingAppearance( false );

		bScreenshot = true;
		StartCoroutine( TakeScreenShot() );

		if ( Managers.FriendRoomData.bIsFrienRoom )
			Managers.FriendRoomData.friendMyself.selectUserFx.EnableFx( false );
		else
			EntityMgr.Instance.GetEntityMySelf().selectUserFx.EnableFx( false );

	}
	
	public void OnZoomPlus()
	{
		if ( Managers.uiDialog.active )
		{
			gameObject.SetActive( false );
			return;
		}
	
		Managers.Audio.PushButtonSnd();
		
		// nZoom+=1 writes the static before Clamp, and the clamped value is written again, so from
		// 2 it becomes 3 and is clamped back to 2. The buttons swap only on reaching 2; at 1 they
		// are left as they are.
		ConAnimation.nZoom = Mathf.Clamp( ConAnimation.nZoom+=1, 0, 2 );
		
		if ( ConAnimation.nZoom == 2 )
		{
			zoomPlus.SetActive( false );
			zoomMinus.SetActive( true );
		}
	}
	public void OnZoomMinus()
	{
		if ( Managers.uiDialog.active )
		{
			gameObject.SetActive( false );
			return;
		}
	
		Managers.Audio.PushButtonSnd();
		
		// The same pattern downward: 0 becomes -1 and is clamped back to 0. zoomPlus returns only
		// on reaching 0.
		ConAnimation.nZoom = Mathf.Clamp( ConAnimation.nZoom-=1, 0, 2 );
		
		if ( ConAnimation.nZoom == 0 )
		{
			zoomPlus.SetActive( true );
			zoomMinus.SetActive( false );
		}
	}
	
	/// <summary>
	/// Resets the zoom and toggles the menu through SetActive, then sets the furniture view to the
	/// opposite of FurnitureInfo's current visibility. Unlike most handlers, it plays no button
	/// sound.
	/// </summary>
	public void OnFurniture()
	{
		if ( Managers.uiDialog.active )
		{
			gameObject.SetActive( false );
			return;
		}
		
		ConAnimation.nZoom = 0;
		SetActive( false );
		
		if ( UIManager.Inst.ngChangingAppearance )
		{
			UIManager.Inst.ngChangingAppearance.ShowFurniture( !UIManager.Inst.ngChangingAppearance.FurnitureInfo.activeSelf );
		}
	}
	
	/// <summary>
	/// SendUserRoomPosX runs first. If the player's entity exists, its gravity is turned off and
	/// its look is copied into a new CharData: part names from the generator's current
	/// configuration, plus colours, tattoo and makeup values from its chardata. The PMO_Start scene
	/// is then loaded and the procedure switched to CharacterCustomizing. If the entity is missing,
	/// only the zoom reset, the close and the packet happen.
	/// </summary>
	public void OnCustomizing()
	{
		if ( Managers.uiDialog.active )
		{
			gameObject.SetActive( false );
			return;
		}
	
		Managers.Audio.PushButtonSnd();

		ConAnimation.nZoom = 0;
		
		SetActive( false );

		Managers.Packet.SendUserRoomPosX();

		EntityMyself	entityMyself	= EntityMgr.Instance.GetEntityMySelf();

		CharData	charData	= new CharData();

		if ( entityMyself != null )
		{
			entityMyself.entityGO.GetComponent<Rigidbody>().useGravity = false;
			
			charData.szName				= entityMyself.szCharName;
			charData.vPos				= Vector3.zero;
			charData.szBody				= entityMyself.gen.generator.currentConfiguration["body"].name;
			charData.szFace				= entityMyself.gen.generator.currentConfiguration["face"].name;
			charData.szHair				= entityMyself.gen.generator.currentConfiguration["hair"].name;
			
		    charData.bySkinClr	= entityMyself.gen.chardata.bySkinClr;
		    charData.byRimClr	= entityMyself.gen.chardata.byRimClr;
		    charData.byEyeClr	= entityMyself.gen.chardata.byEyeClr;
		    charData.byHairClr	= entityMyself.gen.chardata.byHairClr;
			charData.byTatoo	= entityMyself.gen.chardata.byTatoo;

			// New Custom, 캐릭터 메이크업 스타일
			charData.nCustomEyeShadow = entityMyself.gen.chardata.nCustomEyeShadow;
			charData.nCustomEyelashes = entityMyself.gen.chardata.nCustomEyelashes;
			charData.nCustomBrush = entityMyself.gen.chardata.nCustomBrush;
			charData.nCustomLib = entityMyself.gen.chardata.nCustomLib;
			charData.nCustomFace = entityMyself.gen.chardata.nCustomFace;
			charData.nCustomEyeBrowClr = entityMyself.gen.chardata.nCustomEyeBrowClr;
			
			Managers.Audio._skipSettinBGM = true;
			Managers.Audio._strCurSceneBGM = "Music/BG_Fields_Encounter02";
			AssetBundleManager.Instance.LoadScene( "PMO_Start" );
			
			// The data is handed over only when CurrentComponent exists and the current state's
			// name matches CharacterCustomizing; the height, scale state and breast type go with
			// it.
			Component c = Managers.Procedure.SetState( typeof(CharacterCustomizing) );
			Component c2 = Managers.Procedure.CurrentComponent;
			
			if ( c2 != null )
			{
				if ( Managers.Procedure.CurrentState.name == typeof( CharacterCustomizing ).Name )
				{
					(c2 as CharacterCustomizing).SetCharacterData( charData, entityMyself.nHeight, entityMyself.eScaleState, entityMyself.nBreastType );	
				}	
			}
		}
	}

	/// <summary>
	/// Closes the menu and opens the animation repeat player with the family child's repeat list
	/// and slot count.
	/// </summary>
	public void OnEmotion()
	{
		if ( Managers.uiDialog.active )
		{
			gameObject.SetActive( false );
			return;
		}
	
		Managers.Audio.PushButtonSnd();
		
		ConAnimation.nZoom = 0;

		SetActive( false );
		
		UIManager.Inst.ngAniRepeatPlayer.Show( true );
		UIManager.Inst.ngAniRepeatPlayer.SetData( Managers.FamilyData.child.byAniRepeat, Managers.FamilyData.child.byAniRepeatSlotCount );
	}
	
	/// <summary>
	/// GroupDanceOn's result decides the outcome. A result of 1 closes the menu, swaps to the off
	/// button and sends play state 1. A result of -1 or -2 opens a message box with its own text,
	/// and any other value does nothing visible.
	/// </summary>
	public void OnGroupDance()
	{
		if ( Managers.uiDialog.active )
		{
			gameObject.SetActive( false );
			return;
		}
	
		Managers.Audio.PushButtonSnd();
		
		int nRet = EntityMgr.Instance.GetEntityMySelf().GroupDanceOn();
		
		if ( nRet == 1 )
		{
			ConAnimation.nZoom = 0;
		
			SetActive( false );
		
			goGroupDance.SetActive( false );
			goGroupDanceOff.SetActive( true );
			
			PacketHandler.Instance.SendGroupDancePlay( 1 );
		}
		else
		{
			if ( nRet == -1 )
			{
				NGMessageBox.Inst.Open( StringDefine.Get(3500), StringDefine.Get(1234), NGMessageBox.eMessageBoxType.okey, null );
			}
			else if ( nRet == -2 )
			{
				NGMessageBox.Inst.Open( StringDefine.Get(3500), StringDefine.Get(1235), NGMessageBox.eMessageBoxType.okey, null );
			}
		}
		
	}
	
	/// <summary>
	/// Unlike OnGroupDance, this has no dialog check, no sound and no result check. It always stops
	/// the dance, swaps the buttons back and sends play state 0.
	/// </summary>
	public void OnGroupDanceOff()
	{
		EntityMgr.Instance.GetEntityMySelf().GroupDanceOff();
		
		goGroupDance.SetActive( true );
		goGroupDanceOff.SetActive( false );
		
		PacketHandler.Instance.SendGroupDancePlay( 0 );
	}

	/// <summary>
	/// Shows or hides goGroup and mirrors the same flag onto the cloth-changing UI, while the menu
	/// object itself stays active. The selection effect is switched off either way.
	/// </summary>
	public void OnClearUI()
	{
		if ( Managers.uiDialog.active )
		{
			gameObject.SetActive( false );
			return;
		}
	
		bShowUI = !bShowUI;
		goGroup.SetActive( bShowUI );

		if ( UIManager.Inst.ngChangingAppearance )
		{
			UIManager.Inst.ngChangingAppearance.ClothChangingAppearance( bShowUI );
		}

		if ( Managers.FriendRoomData.bIsFrienRoom )
			Managers.FriendRoomData.friendMyself.selectUserFx.EnableFx( false );
		else
			EntityMgr.Instance.GetEntityMySelf().selectUserFx.EnableFx( false );
	}
	
	/// <summary>
	/// Flips activeSelf directly, then calls SetActive, which flips it again from the new state.
	/// When SetActive gets past its guards, the object ends in its original state with SetActive's
	/// side effects applied.
	/// </summary>
	public void ActiveUpdate()
	{
		gameObject.SetActive( !gameObject.activeSelf );
		
		SetActive( !gameObject.activeSelf );
	}
	
	/// <summary>
	/// Acts only when the menu is open. It resets goGroup, turns off the cloth-changing UI and its
	/// FriendMenu, then deactivates the object directly, so SetActive's Escape registration and
	/// sibling panel changes are skipped.
	/// </summary>
	public void InitAndHide()
	{
		if ( gameObject.activeSelf == true )
		{
			bShowUI = true;
			goGroup.SetActive( bShowUI );
	
			if ( UIManager.Inst.ngChangingAppearance )
			{
				UIManager.Inst.ngChangingAppearance.ClothChangingAppearance( false );
				
				UIManager.Inst.ngChangingAppearance.FriendMenu.SetActive( false );
			}
	
			gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// The same direct close as InitAndHide, except it leaves FriendMenu alone and shows the status
	/// and chat panels again.
	/// </summary>
	public void OnUiHide()
	{
		if ( gameObject.activeSelf == true )
		{
			goGroup.SetActive( true );
	
			if ( UIManager.Inst.ngChangingAppearance )
			{
				UIManager.Inst.ngChangingAppearance.ClothChangingAppearance( false );
			}
	
			gameObject.SetActive( false );
			
			if ( UIManager.Inst.ngStatus ) UIManager.Inst.ngStatus.gameObject.SetActive( true );
			if ( UIManager.Inst.ngChatting ) UIManager.Inst.ngChatting.gameObject.SetActive( true );
		}
	}
	
	public void DisableShowUI( bool bDisable )
	{
		bDisableShowUI = bDisable;
	}


	//< Tutorial
	public void OnTutoFurniture()
	{
		// The same steps as OnFurniture, without the dialog check or the sound.
		ConAnimation.nZoom = 0;
		SetActive(false);
		
		if ( UIManager.Inst.ngChangingAppearance )
		{
			UIManager.Inst.ngChangingAppearance.ShowFurniture( !UIManager.Inst.ngChangingAppearance.FurnitureInfo.activeSelf );
		}
	}
	//> Tutorial
}
