/*
 * Drives a full-screen fade overlay through a state machine that Update advances each frame: fade
 * in to opaque, hold opaque in eEventBG, fade out, then deactivate in eNone. There are three
 * start/end pairs: EventStart/EventEnd, SceneChangeStart/SceneChangeEnd and
 * SceneInfoStart/SceneInfoEnd. Each start sets its own flag, and each end acts only if that flag
 * is set, so an unmatched end call does nothing. Scene info adds a panel showing the current
 * schedule's name and notices. A watchdog forces all ends if a start gets no matching end within
 * ten seconds, and a separate load-info mode swaps the fade sprite for a loading panel.
 */
using UnityEngine;

public class NGEventFade : MonoBehaviour
{
	/// <summary>
	/// Update changes alpha only in eFadeOut and eFadeIn; eEventBG holds the overlay, eLoadInfo
	/// leaves it untouched, and eNone deactivates the object on the next frame.
	/// </summary>
	public enum EventState
	{
		eFadeOut = 0,
		eFadeIn,
		eEventBG,
		eLoadInfo,
		eNone
	}

	public UISprite spriteBG;
	/// <summary>
	/// Seconds for one full fade; the scene end paths and a finished fade out set it back to 1.
	/// </summary>
	public float fFadeTime = 1f;
	private UIPanel panelFade;
	private EventState eState = EventState.eNone;
	/// <summary>
	/// Only the alpha channel of this white color is ever changed, and it is copied to spriteBG
	/// each frame of a fade or hold.
	/// </summary>
	private Color fadeColor = Color.white;
	private float fTime = 0f;

	public GameObject goSceneInfo;
	public GameObject goLoadInfo;

	public UILabel labelTop;
	public UILabel[] labelNotice;

	// fade out 씬 로딩 된 다음 fade in 할 때 리소스가 unload 되어 깜빡거림 방지
	public bool bUnloadResource = false;

	/// <summary>
	/// Stamped from DateTime.Now.Ticks by EventFadeStart and compared by UpdateEventFade; zero
	/// while no fade is pending.
	/// </summary>
	private long lEventFadeStartTicks = 0;
	private bool bEventFade = false;
	private bool bEventStart = false;
	private bool bSceneInfo = false;

	// 장면연출 외에 쓰이고 있음.
	public bool IsDone()
	{
		// True only while the overlay is held opaque, after a fade in completes or straight after
		// a scene change or scene info start.
		return (eState == EventState.eEventBG);
	}

	public bool IsEnd()
	{
		return (eState == EventState.eNone);
	}

	void Awake()
	{
		panelFade = GetComponent<UIPanel>();
	}

	//미니게임이 실행중인경우 장면연출을 띄우지 않는다..
	private bool bScheduleSceneInfo = false;

	public bool IsScheduleSceneInfo()
	{
		return bScheduleSceneInfo;
	}

	public void SetScheduleSceneInfo( bool bFlag )
	{
		bScheduleSceneInfo = bFlag;
	}

	public void InitEventFade() 
	{
		EventEnd();
	}

	public void EventStart()
	{
		bEventStart = true;

		gameObject.SetActive( true );
		// Restarting at zero makes the fade in begin from fully transparent even if a fade out was
		// still running.
		fTime = 0f;
		eState = EventState.eFadeIn;

		EventFadeStart();
	}

	public void EventEnd()
	{
        // Acts only if EventStart ran since the last end, so repeated EventEnd calls start no
        // second fade out.
        if( bEventStart )
        {
            bEventStart = false;

			gameObject.SetActive( true );
            fTime = 0f;
            eState = EventState.eFadeOut;

            EventFadeEnd();
        }
	}

	bool bSceneChangeStart = false;
	public void SceneChangeStart()
	{
		bSceneChangeStart = true;
		ShowFront();
		// Unlike EventStart, there is no fade in here: alpha jumps to 1 and the state goes
		// straight to the opaque hold.
		fadeColor.a = 1f;
		gameObject.SetActive( true );
		eState = EventState.eEventBG;

		EventFadeStart();
	}

	public void SceneChangeEnd()
	{
		if( bSceneChangeStart )
		{
			bSceneChangeStart = false;
			ShowFront();
            fTime = 0f;
			fFadeTime = 1f;	// normal time
			gameObject.SetActive( true );
			eState = EventState.eFadeOut;

			EventFadeEnd();
		}
	}

	#region SceneInfo
	public void SceneInfoStart()
	{
		if( bSceneInfo )
			return;

		// Skipped while bScheduleSceneInfo is set; the flag is toggled only through
		// SetScheduleSceneInfo.
		if( bScheduleSceneInfo )
			return;

		// An open scene change is ended first, so its flag cannot later trigger a second fade out.
		if( bSceneChangeStart )
			SceneChangeEnd();

		bSceneInfo = true;

		// With dwCurSchedule 0 this is a plain scene-change cover without the info panel; any
		// other schedule makes the overlay opaque at once and fills the schedule panel.
		if( Managers.FamilyData.dwCurSchedule == 0 )
		{
			SceneChangeStart();
		}
		else
		{
			ShowFront();
			fadeColor.a = 1f;
			gameObject.SetActive( true );
			eState = EventState.eEventBG;
			SetSceneInfo( true );

			EventFadeStart();
		}
	}

	public void SceneInfoEnd()
	{
		// Does nothing while bScheduleSceneInfo is set, so the overlay stays up until the flag is
		// cleared and this is called again.
		if( bSceneInfo && !bScheduleSceneInfo )
		{
			bSceneInfo = false;

			if( Managers.FamilyData.dwCurSchedule == 0 )
				SceneChangeEnd();
			else
			{
				// Cleared here so that a later SceneChangeEnd does not start another fade out.
				bSceneChangeStart = false;
				ShowFront();
				fTime = 0f;
				fFadeTime = 1f;	// normal time
				gameObject.SetActive( true );
				eState = EventState.eFadeOut;
				
				SetSceneInfo( false );
				EventFadeEnd();
			}
		}
	}

	private void SetSceneInfo( bool bActive )
	{
		if( bActive )
		{
			goSceneInfo.SetActive( true );

			GameTableStruct.SCHEDULE_TABLE schedule_table = null;
			// A schedule id missing from the table hides the panel instead of showing stale text.
			if( Managers.table.m_tbl_Schedule.TryGetValue( Managers.FamilyData.dwCurSchedule, out schedule_table ) )
			{
				labelTop.spacingX = 0;
				labelTop.text = schedule_table.szName;
				// 글자가 450 넘어가면 글자 사이를 벌려주자~~.
				labelTop.spacingX = Mathf.Clamp( (450 - labelTop.width) / (labelTop.text.Length + 2), -100, 450 );

				// The category is the schedule id divided by 10000, so 60002 gives case 6; ids
				// outside categories 1 to 9 leave the notice labels as they were.
				switch( Managers.FamilyData.dwCurSchedule / 10000 )
				{
					case 1:
						labelNotice[0].text = StringDefine.Get( 261 );//"오시는 도중 별일 없는 것 같아요...";
						labelNotice[1].text = StringDefine.Get( 263 );
						labelNotice[2].text = string.Empty;
						break;
					case 2:
						labelNotice[0].text = StringDefine.Get( 260 );//"귀여운 동물을 만났어요!";
						labelNotice[1].text = StringDefine.Get( 262 );
						labelNotice[2].text = string.Empty;
						break;
					case 3:
						labelNotice[0].text = StringDefine.Get( 264 );//"힘들겠지만 무작정 들어 가 볼까요?";
						labelNotice[1].text = StringDefine.Get( 265 );
						labelNotice[2].text = string.Empty;
						break;
					case 4:
						labelNotice[0].text = StringDefine.Get( 268 );//일을 하면~~
						labelNotice[1].text = StringDefine.Get( 269 );
						labelNotice[2].text = StringDefine.Get( 270 );
						break;
					case 5:
						labelNotice[0].text = StringDefine.Get( 266 );//"생각했던 것보다 일이 힘들어요...";
						labelNotice[1].text = StringDefine.Get( 267 );
						labelNotice[2].text = string.Empty;
						break;
					case 6:
						if( Managers.FamilyData.dwCurSchedule == 60002
						   || Managers.FamilyData.dwCurSchedule == 60003 )
						{
							labelNotice[0].text = StringDefine.Get( 260 );//"귀여운 동물을 만났어요!";
							labelNotice[1].text = StringDefine.Get( 262 );
							labelNotice[2].text = string.Empty;
						}
						else
						{
							labelNotice[0].text = StringDefine.Get( 261 );//"오시는 도중 별일 없는 것 같아요...";
							labelNotice[1].text = StringDefine.Get( 263 );
							labelNotice[2].text = string.Empty;
						}
						break;
					case 7:
						labelNotice[0].text = StringDefine.Get( 271 );//학교를 가면~~
						labelNotice[1].text = StringDefine.Get( 272 );
						labelNotice[2].text = StringDefine.Get( 274 );
						break;
					case 8:
						labelNotice[0].text = StringDefine.Get( 278 );//식당에 오면~~
						labelNotice[1].text = string.Empty;
						labelNotice[2].text = string.Empty;
						break;
					case 9:
						labelNotice[0].text = StringDefine.Get( 280 );//건강센터에 오면~~
						labelNotice[1].text = string.Empty;
						labelNotice[2].text = string.Empty;
						break;

				}
			}
			else
			{
				goSceneInfo.SetActive( false );
			}
		}
		else
		{
			goSceneInfo.SetActive( false );
		}
	}
	#endregion
	#region EventFadeTime 을 Packet 도중 에러가났을때 체크를 해서.. 강제로(밖에서) 끝냄. 
	private void EventFadeStart()
	{
		bEventFade = true;
		lEventFadeStartTicks = System.DateTime.Now.Ticks;
	}

	private void EventFadeEnd()
	{
		bEventFade = false;
		lEventFadeStartTicks = 0;
	}

	/// <summary>
	/// Each end method acts only on its own open flag, so calling all three closes just what is
	/// still open.
	/// </summary>
	private void EventFadeForceEnd()
	{
		EventEnd();
		SceneChangeEnd();
		SceneInfoEnd();
	}

	private void UpdateEventFade()
	{
		if( bEventFade )
		{
			// DateTime ticks are 100 ns, so 100000000 ticks is ten seconds without an end call.
			if( System.DateTime.Now.Ticks - lEventFadeStartTicks > 100000000 )
			{
				EventFadeForceEnd();
			}
		}
	}
	#endregion

	public void Update()
	{
		float alpha = 0f;
		switch( eState )
		{
		case EventState.eFadeOut:
			// With fFadeTime 1, alpha reaches 0.05 after about 0.95 s, and the fade then snaps to
			// 0 and moves to eNone.
			alpha = Mathf.Lerp( 1f, 0f, fTime / fFadeTime );
			fadeColor.a = UICore.ClampRateCos( alpha, 0f, 1f );
			spriteBG.color = fadeColor;

			// 1f는 너무 길어서, 0.95f로 처리한다.
			if( alpha <= 0.05f )
			{
				fTime = 0f;
				fadeColor.a = 0f;
				eState = EventState.eNone;
				fFadeTime = 1f;	// normal time
			}
			else
			{
				fTime += Time.deltaTime;
			}

			break;

		case EventState.eFadeIn:
			// At the default fade time, alpha reaches 0.98 after about 0.98 s, and the overlay
			// then snaps to fully opaque.
			alpha = Mathf.Lerp( 0f, 1f, fTime / fFadeTime );
			fadeColor.a = UICore.ClampRateCos( alpha, 0f, 1f );
			spriteBG.color = fadeColor;

			// 0.95시간이 길어서 // 경험상 0.96이 넘어가면 뚝 끊겨서 보인다. 되도록 0.965f이하이면 무조건 안보여야 함
			if( alpha >= 0.98f )
			{
				fTime = 0f;
				fadeColor.a = 1f;
				eState = EventState.eEventBG;

				if( bUnloadResource )
				{
					// Runs once while the screen is fully covered, and the flag is cleared so the
					// next fade in does not unload again.
					AsyncOperation async = Resources.UnloadUnusedAssets();
					bUnloadResource = false;
				}
			}
			else
			{
				fTime += Time.deltaTime;
			}			

			break;

		case EventState.eEventBG:
			spriteBG.color = fadeColor;
			break;

		case EventState.eLoadInfo:
			break;

		case EventState.eNone:
			// Deactivating stops Update, so the overlay stays hidden until a start or LoadInfoShow
			// turns it on again.
			gameObject.SetActive( false );
			break;
		}

		// The watchdog only runs on frames where the object is active, which every start ensures.
		UpdateEventFade();
	}

	public void ShowFront()
	{
	}

	public void ShowBack()
	{
	}

	/// <summary>
	/// Showing hides the fade sprite and scene panel behind the loading panel and parks the state
	/// in eLoadInfo; hiding restores both and deactivates the overlay.
	/// </summary>
	public void LoadInfoShow( bool bShow )
	{
		if( bShow )
		{
			gameObject.SetActive( true );
			goLoadInfo.SetActive( true );
			spriteBG.gameObject.SetActive( false );
			goSceneInfo.SetActive( false );
			eState = EventState.eLoadInfo;
		}
		else
		{
			eState = EventState.eNone;
			goLoadInfo.SetActive( false );
			spriteBG.gameObject.SetActive( true );
			goSceneInfo.SetActive( true );
			gameObject.SetActive( false );
		}
	}
}
