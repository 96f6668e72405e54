/*
 * Drives the speech-bubble indicator over a room pet. It sets the pet's feeding state (Hungry,
 * Ing, Complete, FriendHelp, Menu) and the matching icon, background colour and remaining-time
 * label. While time remains, Update counts a TimeSpan down once per second and switches to
 * Complete when it reaches zero. It also queues friends who helped, and shows a short slider
 * animation after each help result. Clicks either send help or food requests to the server or open
 * the pet menu. savedState keeps the last state that is not Menu, so the menu can be closed back
 * to it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NGPetSNG : MonoBehaviour
{
	const float ONE_SECOND = 1.0f;
	const float EFFECT_TIME = 1.0f;
	/// <summary>
	/// Reward item chosen by SetFriendHelpReward when nExp is exactly 1000. Any other value uses
	/// PET_FOOD_INDEX_2.
	/// </summary>
	const int PET_FOOD_INDEX_1 = 2005004; // 펫밥(heart_1); 1000exp
	const int PET_FOOD_INDEX_2 = 2005005; // 펫밥(heart_2); 500exp
	const int FRIEND_HELP_REWARD = 2005002;

	public UIProgressBar uiProgressBar;
	public UISprite uiSpriteIcon;
	public UISprite uiSpriteBack;
	public UILabel uiLabelRemain;
	public GameObject goRemainCount;
	public UISprite uiSpriteArrow;
	public UISlider uiSliderExp;
	public UILabel uiLabelDelta;
	public GameObject goFriend;
	public UITexture uiTextureFriend;
	public UISprite uiSpriteFriendGender;
	public UISprite uiSpriteBestFriend;

	/// <summary>
	/// Time left until feeding completes. Update only counts down while this value is positive.
	/// </summary>
	public TimeSpan timeSpan;
	/// <summary>
	/// A step of minus one second, added in AddSecond.
	/// </summary>
	TimeSpan addTimeSpan;
	/// <summary>
	/// Scaled once in Awake to match the screen width.
	/// </summary>
	Vector3 vInitScale = new Vector3(0.005f, 0.005f, 0.005f);
	float fDelta = 0f;

	[HideInInspector]
	public short sPetSlot = 0;
	[HideInInspector]
	public int nExp = 0;

	/// <summary>
	/// Timer shared by both the friend-help effect and the friend-check effect.
	/// </summary>
	float fDeltaEffect = 0f;
	bool bFriendCheckEffect = false;
	bool bFriendHelpEffect = false;
	bool bFriendHelpSuccess = false;
	/// <summary>
	/// Accounts of friends who helped and have not been checked yet, processed in order, first in
	/// first out.
	/// </summary>
	List<string> listHelpFriend = new List<string>();

	Color ING_COLOR = new Color(150f / 255f, 150f / 255f, 255f / 255f, 255f / 255f);
	Color COMPLETE_COLOR = new Color(240f / 255f, 180f / 255f, 75f / 255f, 255f / 255f);
	Color FRIENDHELP_COLOR = new Color(150f / 255f, 150f / 255f, 255f / 255f, 255f / 255f);
	Color DEFAULT_COLOR = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);

	ePetState state;
	[HideInInspector]
	public ePetState savedState;

	Vector3 vParentPos;

	bool bFlyingPet = false;


	//===============================================
	// Unity Event Functions
	//===============================================
	void Awake()
	{
		addTimeSpan = new TimeSpan(0, 0, -1);

		listHelpFriend.Clear();

		float fRate = 0f;
		if (Screen.width < 1280)
		{
			// For example, a width of 960 gives (960+400)/1280 = 1.0625, and a width of 1920 gives
			// 1280/1920 ≈ 0.667.
			fRate = (Screen.width + 400f) / 1280f;
		}
		else
		{
			fRate = 1280f / Screen.width;
		}
		vInitScale *= fRate;
	}

	void Update()
	{
		if (timeSpan.TotalSeconds > 0.0)
		{
			fDelta += Time.deltaTime;
			// Time beyond one second is dropped when fDelta resets to zero, so the countdown can
			// run slightly slower than real time.
			if (fDelta > ONE_SECOND)
			{
				AddSecond();

				fDelta = 0f;
			}

			// Completed
			if (timeSpan.TotalSeconds <= 0.0)
			{
				SetState(ePetState.Complete);
				// Rebuilds the state from the pet's current inventory exp. If that exp is 0,
				// SetData switches to Hungry instead of Complete.
				SetData(sPetSlot, 0, GetPetExp());

				UIManager.Inst.ngPetPanel.petPanelEat.SetState(ePetState.Complete, this);
			}
		}

		// Friend Help Results
		if (bFriendHelpEffect == true)
		{
			fDeltaEffect += Time.deltaTime;
			SliderEffect(fDeltaEffect, EFFECT_TIME);

			if (fDeltaEffect > EFFECT_TIME)
			{
				fDeltaEffect = 0f;
				bFriendHelpEffect = false;

				if (bFriendHelpSuccess == true)
				{
					FriendHelpSuccess();
				}
				else
				{
					FriendHelpFail();
				}
			}
		}

		// Pet Help Results
		if (bFriendCheckEffect == true)
		{
			fDeltaEffect += Time.deltaTime;
			SliderEffect(fDeltaEffect, EFFECT_TIME);

			if (fDeltaEffect > EFFECT_TIME)
			{
				fDeltaEffect = 0f;
				bFriendCheckEffect = false;

				FriendCheckEffectEnd();
			}
		}
	}

	void AddSecond()
	{
		timeSpan = timeSpan.Add(addTimeSpan);
		if (uiLabelRemain != null)
		{
			// Shows only hours and minutes. For example, 1h05m30s is shown as "01:05".
			uiLabelRemain.text = string.Format("{0:00}:{1:00}", timeSpan.Hours, timeSpan.Minutes);
		}
	}

	public void SetPosition(Vector3 rootPos)
	{
		vParentPos = rootPos;

		gameObject.transform.position = GetSNGPosition(rootPos);
		gameObject.transform.localScale = vInitScale;
	}

	Vector3 GetSNGPosition(Vector3 rootPos)
	{
		Vector3 vPos = rootPos;
		float fDistOwner = 0f;

		float fHeight = vPos.y + 0.9f;
		if (bFlyingPet == true)
		{
			// Example: with root y 0.5 on a flying pet, the height is 0.5+0.9+0.4 = 1.8, which the
			// clamp below cuts to 1.6.
			fHeight += 0.4f;
		}
		if (fHeight > 1.6f)
		{
			fHeight = 1.6f;
		}

		EntityMyself entity = EntityMgr.Instance.GetEntityMySelf();
		if (entity != null)
		{
			// Shifts the bubble away from the owner by 30% of their x distance. An owner 2 units
			// to the right of the pet moves the bubble 0.6 left.
			fDistOwner = (entity.entityGO.transform.position - rootPos).x * -0.3f;
		}
		vPos = new Vector3(vPos.x + fDistOwner, fHeight, vPos.z + 0.9f);

		return vPos;
	}

	public ePetState GetState()
	{
		return state;
	}

	public void SetState(ePetState newState)
	{
		state = newState;

		// In a friend's room a completed bubble is hidden, because only the owner can collect the
		// food.
		if (Managers.FriendRoomData.bIsFrienRoom == true)
		{
			if (state == ePetState.Complete)
			{
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(true);
			}
		}
		else
		{
			gameObject.SetActive(true);
		}

		// Menu is an overlay, so savedState keeps the underlying state for funcClose and for the
		// menu's own setup.
		if (state != ePetState.Menu)
		{
			savedState = state;
		}

		if (uiSpriteArrow)
		{
			uiSpriteArrow.gameObject.SetActive((state == ePetState.Menu));
		}
		if (uiProgressBar)
		{
			uiProgressBar.gameObject.SetActive(false);
		}
		if (uiLabelDelta)
		{
			uiLabelDelta.gameObject.SetActive(false);
		}
		if (goFriend)
		{
			goFriend.gameObject.SetActive(state == ePetState.FriendHelp);
		}

		SetIcon(state);
		SetBackground();
		// Checking savedState as well keeps the timer visible while the menu is opened over a pet
		// that is still eating.
		ActiveRemainTime((state == ePetState.Ing) || (savedState == ePetState.Ing));

		if (state == ePetState.Menu)
		{
			PetMenuActive();
		}
	}

	void SetIcon(ePetState state)
	{
		string sprName = string.Empty;

		switch (state)
		{
			case ePetState.Hungry:
				sprName = "MUI_helpicon12";
				break;

			case ePetState.Ing:
				// While the pet is eating, a visitor in a friend's room sees a different icon from
				// the owner's.
				sprName = (Managers.FriendRoomData.bIsFrienRoom) ? "MUI_helpicon15" : "MUI_helpicon13";
				break;

			case ePetState.Eat:
				sprName = "MUI_helpicon13";
				break;

			case ePetState.Complete:
				sprName = "MUI_helpicon14";
				break;
		}

		if (uiSpriteIcon != null)
		{
			if (state == ePetState.None)
			{
				uiSpriteIcon.gameObject.SetActive(false);
			}
			else
			{
				uiSpriteIcon.gameObject.SetActive(true);
			}

			if (state == ePetState.Menu)
			{
				// The menu shows the icon of the state it was opened over. FriendHelp has no case
				// above, so it sets an empty sprite name.
				SetIcon(savedState);
				uiSpriteIcon.gameObject.SetActive(true);
			}
			else
			{
				uiSpriteIcon.spriteName = sprName;
			}
		}
	}

	void SetBackground()
	{
		if (uiSpriteBack != null)
		{
			// The background copies the icon's visibility. Its colour stays as it is while the
			// menu is open.
			uiSpriteBack.gameObject.SetActive(uiSpriteIcon.gameObject.activeSelf);
			if (uiSpriteBack.gameObject.activeSelf)
			{
				Color color;

				switch (state)
				{
					default:
						color = DEFAULT_COLOR;
						break;

					case ePetState.FriendHelp:
						color = FRIENDHELP_COLOR;
						break;

					case ePetState.Ing:
					case ePetState.Eat:
						color = ING_COLOR;
						break;

					case ePetState.Complete:
						color = COMPLETE_COLOR;
						break;

					case ePetState.Menu:
						color = uiSpriteBack.color;
						break;
				}

				uiSpriteBack.color = color;
			}
		}
	}

	public void SetFriendIcon(string szAccount, bool bAdd)
	{
		if (bAdd == true)
		{
			listHelpFriend.Add(szAccount);
		}

		// The friend's portrait is looked up only when the queue holds exactly one entry, which is
		// the friend now shown. The user id is compared without regard to case.
		if (listHelpFriend.Count == 1)
		{
			foreach (FriendData data in Managers.FriendsData.dicAppFriendData.Values)
			{
				if (data.szUserID.ToLower() == szAccount.ToLower())
				{
					SetFriendIcon(data);
					SetGender(data);
					SetBestFriend(data);
					break;
				}
			}
		}

		SetState(ePetState.FriendHelp);
	}

	void SetFriendIcon(FriendData _data)
	{
		// Friends of type 2 show an icon from the prefer table, loaded asynchronously, and fall
		// back to the placeholder image if the load or the lookup fails.
		if (_data.friendType == 2)
		{
			GameTableStruct.PREFER_TABLE preferdata = null;

			if (Managers.table.m_tbl_Prefer.TryGetValue(_data.byPrefer, out preferdata))
			{
				AssetBundleManager.ObjectLoader.LoadObject(preferdata.szIcon + "_png", delegate (object param1, object param2) {

					Texture tex = param1 as Texture;
					if (tex != null)
					{
						uiTextureFriend.mainTexture = tex;
					}
					else
					{
						uiTextureFriend.mainTexture = KakaoManager.Instance.tempImg;
					}

				}, preferdata.dwIndex);

			}
			else
			{
				uiTextureFriend.mainTexture = KakaoManager.Instance.tempImg;
			}

		}
		else if (KakaoManager.Instance.dicProfileImg.ContainsKey(_data.szUserID) == true)
		{
			uiTextureFriend.mainTexture = KakaoManager.Instance.GetProfileImg(_data.szUserID);
		}
		else
		{
			// Shows the placeholder at once, then swaps in the profile image when the asynchronous
			// fetch returns it.
			uiTextureFriend.mainTexture = KakaoManager.Instance.tempImg;
			KakaoManager.Instance.GetProfileImg(_data.szUserID, delegate (string param)
			{
				Texture2D tImg = KakaoManager.Instance.GetProfileImg(param);
				if (tImg != null)
				{
					uiTextureFriend.mainTexture = tImg;
				}
			});
		}
	}

	void SetGender(FriendData _data)
	{
		if (uiSpriteFriendGender)
		{
			// For example, bySex 1 gives "MUI_rankfriend01".
			uiSpriteFriendGender.spriteName = string.Format("MUI_rankfriend{0:D2}", _data.bySex);
		}
	}

	void SetBestFriend(FriendData _data)
	{
		if (uiSpriteBestFriend)
		{
			// Flags in both directions give sprite 04, and sendBF alone gives sprite 03. Any other
			// case hides the mark.
			if (_data.revBF && _data.sendBF)
			{
				uiSpriteBestFriend.spriteName = "MUI_rankfriend04";
				uiSpriteBestFriend.gameObject.SetActive(true);
			}
			else
			{
				if (_data.sendBF)
				{
					uiSpriteBestFriend.spriteName = "MUI_rankfriend03";
					uiSpriteBestFriend.gameObject.SetActive(true);
				}
				else
				{
					uiSpriteBestFriend.spriteName = null;
					uiSpriteBestFriend.gameObject.SetActive(false);
				}
			}
		}
	}

	public void ClearListHelpFriend()
	{
		if (listHelpFriend != null)
		{
			listHelpFriend.Clear();
		}
	}

	public void SetData(short slot, int remainTime, int exp)
	{
		sPetSlot = slot;
		nExp = exp;

		// No exp means no food was given, so the pet is Hungry whatever remainTime says.
		if (nExp == 0)
		{
			SetState(ePetState.Hungry);
		}
		else
		{
			if (remainTime > 0)
			{
				timeSpan = GetTimeSpan(remainTime);
			}

			// Zero time or a target already in the past counts as Complete. The timer label is
			// refreshed after the state is set.
			if ((remainTime == 0) || (timeSpan.TotalSeconds < 0))
			{
				SetState(ePetState.Complete);
			}
			else
			{
				SetState(ePetState.Ing);
			}
		}

		SetRemainTime(state, remainTime);
	}

	TimeSpan GetTimeSpan(int remainTime)
	{
		// remainTime is taken as seconds after this fixed base, and the result is the gap to the
		// local clock. A negative span means the target time has already passed.
		DateTime targetDateTime = new DateTime(1970, 1, 1, 9, 0, 0);
		targetDateTime = targetDateTime.AddSeconds((double)remainTime);

		TimeSpan span = targetDateTime - DateTime.Now;
		return span;
	}

	void SetRemainTime(ePetState state, int remainTime)
	{
		if (state == ePetState.Ing)
		{
			if (Managers.FriendRoomData.bIsFrienRoom == true)
			{
				ActiveRemainTime(false);
			}
			else
			{
				ActiveRemainTime(true);
				if (uiLabelRemain != null)
				{
					uiLabelRemain.text = string.Format("{0:00}:{1:00}", timeSpan.Hours, timeSpan.Minutes);
				}
			}
		}
		else
		{
			ActiveRemainTime(false);
		}
	}

	void ActiveRemainTime(bool bActive)
	{
		if (goRemainCount)
		{
			goRemainCount.SetActive(bActive);
		}
		if (uiLabelRemain)
		{
			uiLabelRemain.gameObject.SetActive(bActive);
		}
	}

	int GetPetExp()
	{
		PlayerItemContainer inven = EntityMgr.Instance.playerInventory;
		// Returns the stored exp of the pet item in this slot, or 0 if the slot is empty.
		if (inven.PetItemList.ContainsKey(sPetSlot))
		{
			EquipItem item = inven.PetItemList[sPetSlot];
			if (item != null)
			{
				return item.dwExp;
			}
		}

		return 0;
	}

	void funcPetClick(GameObject go)
	{
		// A click is ignored while input is held, a dialog or the pet menu is open, a help effect
		// is playing, or a player is selected.
		if ((UIManager.Inst.ngRoomInput.bInputPressed == true) || (Managers.uiDialog.active == true))
		{
			return;
		}

		if (UIManager.Inst.ngPetSNGMenu)
		{
			if (UIManager.Inst.ngPetSNGMenu.gameObject.activeSelf == true)
			{
				return;
			}
		}

		if ((bFriendHelpEffect == true) || (bFriendCheckEffect == true))
		{
			return;
		}

		if (GameRoom.Inst.GetSelectPlayer() != null)
		{
			return;
		}

		if (Managers.FriendRoomData.bIsFrienRoom == true)
		{
			// A visitor can only help a pet that is still eating.
			if (state == ePetState.Ing)
			{
				Managers.Packet.SendPetHelp(Managers.FriendRoomData.szUserSid, (byte)sPetSlot);
			}
		}
		else
		{
			if (EntityMgr.Instance.petContainer != null)
			{
				EntityMgr.Instance.petContainer.SetPetStatus(sPetSlot);
			}

			// Checking savedState as well lets the food be collected even if the last state shown
			// was the menu.
			if ((state == ePetState.Complete) || (savedState == ePetState.Complete))
			{
				Managers.Packet.SendPetFoodGet((byte)sPetSlot, 0);
			}
			else if (state == ePetState.FriendHelp)
			{
				if ((listHelpFriend == null) || (listHelpFriend.Count == 0))
				{
					SetState(ePetState.Complete);
				}
				else
				{
					SendPetHelpCheck();
				}
			}
			else
			{
				SetState(ePetState.Menu);
			}
		}
	}

	public void SendPetHelpCheck()
	{
		if ((listHelpFriend == null) || (listHelpFriend.Count == 0))
		{
			SetState(ePetState.Complete);
		}
		else
		{
			// Sends a check for the oldest queued helper and then removes that entry. Each later
			// call handles the next helper until the queue is empty.
			Managers.Packet.SendPetHelpCheck((byte)sPetSlot, listHelpFriend[0]);
			listHelpFriend.Remove(listHelpFriend[0]);
		}
	}

	public void funcClose(GameObject go)
	{
		SetState(savedState);
	}

	public void PetMenuActive()
	{
		if (UIManager.Inst.ngPetSNGMenu)
		{
			UIManager.Inst.ngPetSNGMenu.SetSlot(sPetSlot);
			UIManager.Inst.ngPetSNGMenu.SetPosition(vParentPos, gameObject.transform.position, bFlyingPet);
			UIManager.Inst.ngPetSNGMenu.SetMenuState(savedState);
		}
	}

	public bool IsPetFood()
	{
		// Every state other than Hungry, including Ing and Complete, counts as having food.
		if (savedState == ePetState.Hungry)
		{
			return false;
		}

		return true;
	}

	public void SetFlyingPet(bool bFly)
	{
		bFlyingPet = bFly;
	}

	//=======================================
	// Friend Help Effect
	//
	public void FriendHelpEffect(byte bySuccess)
	{
		// Update animates the slider for EFFECT_TIME seconds and then calls FriendHelpSuccess or
		// FriendHelpFail.
		bFriendHelpEffect = true;
		bFriendHelpSuccess = (bySuccess == 1);
		fDeltaEffect = 0f;
	
		if (uiSpriteIcon)
		{
			uiSpriteIcon.gameObject.SetActive(false);
		}
		if (uiSliderExp)
		{
			uiSliderExp.gameObject.SetActive(true);
		}
	}

	void FriendHelpSuccess()
	{
		if (uiSpriteIcon)
		{
			uiSpriteIcon.gameObject.SetActive(true);
		}
		if (uiSliderExp)
		{
			uiSliderExp.gameObject.SetActive(false);
		}

		FriendHelpRewardEffect();
	}

	void FriendHelpFail()
	{
		NGMessageBox.Inst.Open(StringDefine.Get(1406), StringDefine.Get(1407), NGMessageBox.eMessageBoxType.okey, delegate (NGMessageBox.eMessageBoxType param) {

			if (param == NGMessageBox.eMessageBoxType.okey)
			{
				ActiveFalse();
			}

		});
	}

	void SliderEffect(float value, float max)
	{
		if (uiSliderExp)
		{
			// For example, 0.5 s of a 1 s effect gives 0.5. Values past the end are held at 1.
			uiSliderExp.value = Mathf.Clamp(value / max, 0f, 1f);
		}
	}

	public void FriendHelpRewardEffect()
	{
		SetFriendHelpReward();
		UIManager.Inst.ngReward.ShowReward(StringDefine.Get(1408), ActiveFalse);
	}

	void ActiveFalse()
	{
		gameObject.SetActive(false);
	}

	void SetFriendHelpReward()
	{
		GameTableStruct.ITEM_TABLE itemData = null;

		int nIndex = (nExp == 1000) ? PET_FOOD_INDEX_1 : PET_FOOD_INDEX_2;

		if (Managers.table.m_tbl_Item.TryGetValue(nIndex, out itemData))
		{
			// Adds the reward item bBasicOptionType02 times, using the item table entry chosen by
			// nExp.
			for (int i = 0; i < itemData.bBasicOptionType02; i++)
			{
				UIManager.Inst.ngReward.AddItem(itemData.IBasicOptionValue02);
			}
		}
	}

	//=======================================
	// Pet Help Effect
	//
	public void FriendCheckEffect(byte byResult)
	{
		if (uiTextureFriend)
		{
			uiTextureFriend.gameObject.SetActive(false);
		}
		if (uiSliderExp)
		{
			uiSliderExp.gameObject.SetActive(true);
		}

		bFriendCheckEffect = true;
		fDeltaEffect = 0f;

		UIManager.Inst.ngPetPanel.petPanelEat.FriendCheckEffect();
	}

	void FriendCheckEffectEnd()
	{
		if (uiSliderExp)
		{
			uiSliderExp.gameObject.SetActive(false);
		}

		// When no helpers are left, the bubble goes back to Ing if time remains, or to Complete.
		// Otherwise it shows the next queued friend, and passes bAdd false so that friend is not
		// added to the queue twice.
		if ((listHelpFriend == null) || (listHelpFriend.Count == 0))
		{
			if (timeSpan.TotalSeconds > 0.0)
			{
				SetState(ePetState.Ing);
				UIManager.Inst.ngPetPanel.petPanelEat.SetState(ePetState.Ing, this);
			}
			else
			{
				SetState(ePetState.Complete);
				UIManager.Inst.ngPetPanel.petPanelEat.SetState(ePetState.Complete, this);
			}
		}
		else if (listHelpFriend.Count > 0)
		{
			SetState(ePetState.FriendHelp);
			SetFriendIcon(listHelpFriend[0], false);
			UIManager.Inst.ngPetPanel.petPanelEat.SetFriendTexture();
		}
		else if (timeSpan.TotalSeconds > 0.0)
		{
			SetState(ePetState.Ing);
			UIManager.Inst.ngPetPanel.petPanelEat.SetState(ePetState.Ing, this);
		}
		else
		{
			SetState(ePetState.Complete);
			UIManager.Inst.ngPetPanel.petPanelEat.SetState(ePetState.Complete, this);
		}
	}


	//=======================================
	// Others
	//
	public void FoodGetEffect()
	{
		UIManager.Inst.ngReward.AddExp(nExp);
		UIManager.Inst.ngReward.ShowReward(StringDefine.Get(1409), null);

		// Cleared so the same exp is not shown again after the food has been collected.
		nExp = 0;
	}
}
