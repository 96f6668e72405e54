/*
 * Shows the friend who helps with a schedule and plays a short success animation for that friend.
 * SetFriendData picks the helper from the shared friend data and fills two copies of the portrait,
 * gender and best-friend badge: a resting group (goFriend) and an action group (goFriendAction).
 * StartFX hides the resting group, shows the action group with its tweens and spawns a copy of the
 * success effect. After a delay that depends on the schedule type, DeleteFX reverses this and
 * destroys the copy. bBestFriend links the two stages: SetBestFriend records it, and the FX
 * methods read it to decide whether to show the action badge.
 */
using UnityEngine;

public class NGScheduleFriend : MonoBehaviour
{
	public GameObject			goFriend;
	public UITexture			uiTextureFriend;
	public UISprite				uiSpriteFriendGender;
	public UISprite				uiSpriteBestFriend;

	public GameObject			goFriendAction;
	public UITexture			uiTextureFriendAction;
	public UISprite				uiSpriteFriendGenderAction;
	public UISprite				uiSpriteBestFriendAction;

	public GameObject			fxFriendSuccess;
	/// <summary>
	/// Clone of fxFriendSuccess made by SuccessEffect; DeleteFX destroys it.
	/// </summary>
	private GameObject			tempFX;
	
	/// <summary>
	/// Set only when uiSpriteBestFriend exists; StartFX and DeleteFX read it to decide whether the
	/// action badge takes part.
	/// </summary>
	private bool				bBestFriend = false;


	void Awake()
	{
		// The effect object serves only as a template for Instantiate, so it stays hidden.
		if (fxFriendSuccess)
			fxFriendSuccess.SetActive(false);
	}
	
	public void SetFriendData()
	{
		// Takes the first friend that is flagged as assistor or whose ID matches curHelpFriendId,
		// ignoring case. If none match, the displayed data is left unchanged.
		foreach (FriendData friend in Managers.FriendsData.dicAppFriendData.Values)
		{
			if (friend == null) continue;

			if (friend.bAssistor || friend.szUserID.ToLower() == Managers.FriendsData.curHelpFriendId.ToLower())
			{ 
				// Clears the flag, so the next call does not pick the same friend through
				// bAssistor alone.
				friend.bAssistor = false;
				SetFriendIcon(friend);
				SetGender(friend);
				SetBestFriend(friend);

				break;
			}
		}
	}

	private void SetFriendIcon(FriendData _data)
	{
		// Both textures must be assigned; otherwise neither is touched, and the portrait is not
		// shown.
		if (uiTextureFriend != null && uiTextureFriendAction != null)
		{
			if (_data.friendType == FRIEND_TYPE.FT_GUEST)
			{
				GameTableStruct.PREFER_TABLE tblPrefer = null;
				if (Managers.table.m_tbl_Prefer.TryGetValue (_data.byPrefer, out tblPrefer)) 
				{
					// Guests have no profile image, so their preferred icon is loaded
					// asynchronously under the table icon name plus "_png"; a null result falls
					// back to the shared placeholder tempImg.
					AssetBundleManager.ObjectLoader.LoadObject(tblPrefer.szIcon + "_png", delegate(object param1, object param2) { 
						Texture profileImage = param1 as Texture;


						if (profileImage != null)
						{
							uiTextureFriend.mainTexture = profileImage;
							uiTextureFriendAction.mainTexture = profileImage;
						}
						else
						{
							uiTextureFriend.mainTexture = KakaoManager.Instance.tempImg;
							uiTextureFriendAction.mainTexture = KakaoManager.Instance.tempImg;
						}										
					}, tblPrefer.dwIndex);
				} 
				else 
				{
					uiTextureFriend.mainTexture = KakaoManager.Instance.tempImg;
					uiTextureFriendAction.mainTexture = KakaoManager.Instance.tempImg;
				}
			}
			else
			{
				// Other friends use a cached profile image when one exists. Otherwise the
				// placeholder is shown at once and replaced when the asynchronous fetch returns a
				// texture.
				if (KakaoManager.Instance.dicProfileImg.ContainsKey(_data.szUserID))
				{
					uiTextureFriend.mainTexture = KakaoManager.Instance.GetProfileImg(_data.szUserID);
					uiTextureFriendAction.mainTexture = KakaoManager.Instance.GetProfileImg(_data.szUserID);
				}
				else
				{
					uiTextureFriend.mainTexture = KakaoManager.Instance.tempImg;
					uiTextureFriendAction.mainTexture = KakaoManager.Instance.tempImg;

					KakaoManager.Instance.GetProfileImg(_data.szUserID, delegate (string param) {
						Texture2D Img = KakaoManager.Instance.GetProfileImg(param);		

						if(Img != null)
						{
							uiTextureFriend.mainTexture = Img;
							uiTextureFriendAction.mainTexture = Img;
						}
					});
				}
			}

			// Only the resting portrait is activated here; the action portrait appears only
			// through StartFX.
			uiTextureFriend.gameObject.SetActive(true);
		}
	}
	
	private void SetGender(FriendData _data)
	{
		if(uiSpriteFriendGender)
		{
			// The sex value is formatted as two digits, e.g. bySex 1 gives "MUI_rankfriend01".
			uiSpriteFriendGender.spriteName = string.Format("MUI_rankfriend{0:D2}", _data.bySex);
			uiSpriteFriendGender.gameObject.SetActive(true);
		}
		if(uiSpriteFriendGenderAction)
		{
			uiSpriteFriendGenderAction.spriteName = string.Format("MUI_rankfriend{0:D2}", _data.bySex);
		}
	}
	
	private void SetBestFriend(FriendData _data)
	{
		if (uiSpriteBestFriend)
		{
			// Both sides set gives the mutual badge "MUI_rankfriend04". A badge sent only by this
			// side gives "MUI_rankfriend03". Otherwise no badge is shown.
			if (_data.revBF == true && _data.sendBF == true)
			{
				uiSpriteBestFriend.spriteName = "MUI_rankfriend04";
				uiSpriteBestFriend.gameObject.SetActive(true);
				bBestFriend = true;
			}
			else if (_data.sendBF == true)
			{
				uiSpriteBestFriend.spriteName = "MUI_rankfriend03";
				uiSpriteBestFriend.gameObject.SetActive(true);
				bBestFriend = true;
			}
			else
			{
				uiSpriteBestFriend.spriteName = null;
				uiSpriteBestFriend.gameObject.SetActive(false);
				bBestFriend = false;
			}
		}
		if (uiSpriteBestFriendAction)
		{
			if (_data.revBF == true && _data.sendBF == true)
			{
				uiSpriteBestFriendAction.spriteName = "MUI_rankfriend04";
			}
			else if (_data.sendBF == true)
			{
				uiSpriteBestFriendAction.spriteName = "MUI_rankfriend03";
			}
			else
			{
				uiSpriteBestFriendAction.spriteName = null;
			}
			// The action badge is prepared but kept hidden until StartFX shows it.
			uiSpriteBestFriendAction.gameObject.SetActive(false);
		}
	}

	public void SetActive(bool bActive)
	{
		if (gameObject)
			gameObject.SetActive(bActive);
		if (goFriend)
			goFriend.SetActive(bActive);

		// The action group is hidden whatever bActive is; only StartFX shows it.
		if (goFriendAction)
			goFriendAction.SetActive(false);

		if (UIManager.Inst.ngStatus != null)
		{
			UIManager.Inst.ngStatus.SetLeftButtonsDown(bActive);
		}
	}

	/// <summary>
	/// 이펙트 재생 시작
	/// </summary>
	public void StartFX()
	{
		// UI 세팅
		if (goFriend)
			goFriend.SetActive(false);

		// The resting badge is hidden along with the resting group, so only the animated copies
		// are visible.
		if (uiSpriteBestFriend)
			uiSpriteBestFriend.gameObject.SetActive(false);

		if (goFriendAction)
			goFriendAction.SetActive(true);

		if (uiTextureFriendAction)
		{
			// Tweens are started before the object is activated, so they run from their start
			// state as soon as it appears.
			PlayAllTweeners(uiTextureFriendAction.gameObject);
			uiTextureFriendAction.gameObject.SetActive(true);
		}

		if (bBestFriend && uiSpriteBestFriendAction)
		{
			PlayAllTweeners(uiSpriteBestFriendAction.gameObject);
			uiSpriteBestFriendAction.gameObject.SetActive(true);
		}

		SuccessEffect();
	}

	private void SuccessEffect()
	{
		if (fxFriendSuccess)
		{
			// The template is deactivated before cloning, so the clone starts inactive and shows
			// only after it is positioned.
			fxFriendSuccess.SetActive(false);
			tempFX = Instantiate(fxFriendSuccess) as GameObject;
			if(tempFX)
			{
				if (uiTextureFriendAction)
				{
					tempFX.transform.parent = uiTextureFriendAction.gameObject.transform;
					tempFX.transform.position = uiTextureFriendAction.gameObject.transform.position;
					// The clone takes the portrait's position, then moves 1 unit along negative z.
					tempFX.transform.position += new Vector3(0, 0, -1.0f);
				}
				
				tempFX.SetActive(true);
			}

			if (Managers.scheduleDialog.scheduleType == ScheduleType.Arbeit)
			{
				// Arbeit schedules keep the effect for 1.8 seconds; every other type keeps it for
				// 1.4 seconds.
				Invoke("DeleteFX", 1.8f);
			}
			else
			{
				Invoke("DeleteFX", 1.4f);
			}
		}
	}
	
	private void DeleteFX()
	{
		if (goFriend)
			goFriend.SetActive(true);

		if (uiSpriteBestFriend)
			uiSpriteBestFriend.gameObject.SetActive(true);

		if (goFriendAction)
			goFriendAction.SetActive(false);

		if (uiTextureFriendAction)
		{
			// Tweens are reset before hiding, so the next StartFX plays them again from the
			// beginning.
			ResetAllTweeners(uiTextureFriendAction.gameObject);
			uiTextureFriendAction.gameObject.SetActive(false);
		}
		if (bBestFriend)
		{
			if (uiSpriteBestFriendAction)
			{
				ResetAllTweeners(uiSpriteBestFriendAction.gameObject);
				uiSpriteBestFriendAction.gameObject.SetActive(false);
			}
		}

		if (tempFX)
			Destroy(tempFX);
	}

	/// <summary>
	/// 트위너 재생
	/// </summary>
	/// <param name="go"></param>
	private void PlayAllTweeners(GameObject go)
	{
		if (go)
		{
			// The true argument includes inactive children, which is needed because the target is
			// still hidden when this runs.
			UITweener[] arrayTweeners = go.GetComponentsInChildren<UITweener>(true) as UITweener[];
			foreach (var uiTween in arrayTweeners)
			{
				if (uiTween != null)
					uiTween.PlayForward();
			}
		}
	}

	/// <summary>
	/// 트위너 초기화
	/// </summary>
	/// <param name="go"></param>
	private void ResetAllTweeners(GameObject go)
	{
		if (go)
		{
			UITweener[] arrayTweeners = go.GetComponentsInChildren<UITweener>(true) as UITweener[];
			foreach (var uiTween in arrayTweeners)
			{
				if (uiTween != null)
					uiTween.ResetToBeginning();
			}
		}
	}
}
