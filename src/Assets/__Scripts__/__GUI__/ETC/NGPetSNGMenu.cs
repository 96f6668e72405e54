/*
 * Runs the small popup beside a selected pet, in Select mode (open pet help, or pay rubies to
 * finish the wait at once) or Food mode (feed one of two foods, or release the pet). A caller sets
 * the slot with SetSlot, which also prices the instant finish. It then places the popup with
 * SetPosition and picks a mode with SetMenuState, which writes labels and enable states and then
 * binds click handlers. Opening hides the status and room menus. Every deactivation, including the
 * close and feed paths, runs OnDisable, which releases the pet selection and shows those menus
 * again.
 */
using UnityEngine;
using System;

public enum ePetSNGMenu
{
	Select = 0,
	Food,
}

public class NGPetSNGMenu : MonoBehaviour
{
	/// <summary>
	/// The code reads indexes 0 to 2: entries 0 and 1 are the two main choices, and entry 2 is
	/// release in Food mode.
	/// </summary>
	public UIButton[] listButtons = new UIButton[MAX_BUTTONS];
	public UILabel[] listLabelText = new UILabel[MAX_BUTTONS];
	public UIEventListener[] listEventListener = new UIEventListener[MAX_BUTTONS];

	public GameObject goRuby;

	/// <summary>
	/// Ruby price of the instant finish. SetSlot replaces the starting 5 on each call, and the
	/// price becomes 0 when no pet data is found.
	/// </summary>
	private int PET_FOOD_EMMIDIATE_RUBY = 5;

	private const int MAX_BUTTONS = 4;
	private ePetSNGMenu state = ePetSNGMenu.Select;
	/// <summary>
	/// Every packet narrows this slot to a byte, and IsMaxLevel keys on it, so SetSlot must run
	/// before SetMenuState.
	/// </summary>
	private short sSelectSlot = 0;

	private Vector3 vMenuOffsetLeft = new Vector3(-0.2f, 0.1f, -2f);
	private Vector3 vMenuOffset = new Vector3(0.2f, 0.1f, -2f);
	private Vector3 vInitScale = new Vector3(0.0025f, 0.0025f, 0.0025f);

	private const int PET_FOOD_INDEX_1 = 2005004;
	private const int PET_FOOD_INDEX_2 = 2005005;

	private const int MAX_PET_LEVEL = 20;

	void Awake()
	{
		// At 1920 wide, 1280/1920 gives about 0.667; at 800 wide, (800+400)/1280 gives 0.9375.
		// SetPosition applies the scaled vInitScale.
		float BackgroundScale = 0;
		if (Screen.width >= 1280)
			BackgroundScale = 1280f / (float)Screen.width;
		else
			BackgroundScale = (float)(Screen.width + 400) / 1280f;

		vInitScale = vInitScale * BackgroundScale;
	}

	void OnEnable()
	{
		if( UIManager.Inst.ngEmptyCollider )
			UIManager.Inst.ngEmptyCollider.SetCurrentAcviecUI(gameObject);

		ActiveMainUI(false);
	}

	void OnDisable()
	{
		// The parameterless funcClose only releases the pet selection, so a path that just calls
		// SetActive(false) still releases it here.
		funcClose();
		ActiveMainUI(true);
	}

	void ActiveMainUI(bool bActive)
	{
		if (UIManager.Inst.ngStatus) UIManager.Inst.ngStatus.gameObject.SetActive(bActive);
		if (UIManager.Inst.ngRoomMenu) UIManager.Inst.ngRoomMenu.gameObject.SetActive(bActive);
	}

	public void SetSlot(short sSlot)
	{
		sSelectSlot = sSlot;

		PET_FOOD_EMMIDIATE_RUBY = GetImmediateRuby();
	}

	int GetImmediateRuby()
	{
		// Cost is base × (whole divisor units in the span + 1). Integer division truncates, so 2.5
		// units gives base × 3, and under one unit still costs base. Returns 0 when there is no
		// container or no pet at the slot.
		int iRuby = 0;
		if ( EntityMgr.Instance.petContainer != null)
		{
			NGPetSNG _ngPetSNG = EntityMgr.Instance.petContainer.GetPetSNG(sSelectSlot);
			if (_ngPetSNG != null)
			{
				TimeSpan tSpan = _ngPetSNG.timeSpan;

				int iBaseEmmidiateRuby = TableHelper.GetUseRuby((int)eTimeFlag.PetCompleteRuby);
				iRuby = (int)tSpan.TotalSeconds / (int)eTimeFlag.PetCompleteMinute10;

				iRuby = iBaseEmmidiateRuby * (iRuby + 1);
			}
		}
		return iRuby;
	}

	public void SetPosition(Vector3 petPos, Vector3 sngPos, bool bFlyingPet)
	{
		bool bSpaceOut = false;
		float fCharPos = 0f; // 캐릭터 위치로부터 펫 위치 상대값 -1.57 ~ 1.57 , x: 0 ~ 3.14 ~ 6.28
		float fMenuOffset = 0.3f;

		EntityMyself _me = EntityMgr.Instance.GetEntityMySelf();
		if (_me != null)
		{
			if (_me.entityGO)
			{
				// Stays 0 when the character or its object is missing.
				fCharPos = petPos.x - _me.entityGO.transform.position.x;

				// Space-out covers a pet more than 1.57 to the right, or less than 1.57 to the
				// left; both get an extra shift below.
				if (fCharPos > 1.57f || (fCharPos < 0f && fCharPos > -1.57f)) bSpaceOut = true;
			}
		}

		// 메뉴 오브젝트가 캐릭터와 겹치지 않도록 하는 연산
		fMenuOffset = Mathf.Lerp(0.3f, -0.11f, (fCharPos - .5f));

		// Mathf.Lerp above clamps t to 0..1, so fCharPos ≤ 0.5 gives 0.3, ≥ 1.5 gives -0.11, and
		// 1.0 gives 0.095. Here x becomes the pet's x plus that offset, while y and z build on
		// sngPos.
		gameObject.transform.localPosition = sngPos; //초기 위치를 펫오브젝트 좌표로 넘겨주고..
		Vector3 vPos = gameObject.transform.localPosition;
		if (bFlyingPet)
		{
			if (petPos.y < 0.1f)
				gameObject.transform.localPosition = new Vector3(petPos.x + fMenuOffset, vPos.y + 0.1f, vPos.z - 2f); //악명족 Z값이 플러스여서 보이지 않는 문제 해결..배경 푸른하늘이라 그런가?
			else
				gameObject.transform.localPosition = new Vector3(petPos.x + fMenuOffset, vPos.y - 0.2f, vPos.z - 2f); //악명족 Z값이 플러스여서 보이지 않는 문제 해결..배경 푸른하늘이라 그런가?
		}
		else
			gameObject.transform.localPosition = new Vector3(petPos.x + fMenuOffset, vPos.y + 0.1f, vPos.z - 2f); //악명족 Z값이 플러스여서 보이지 않는 문제 해결..배경 푸른하늘이라 그런가?

		if (bSpaceOut)
		{
			// A pet far right shifts the menu 1 left. For a pet just left, t = -fCharPos - 0.5 is
			// clamped, so -0.3 gives -0.6 and -1.0 gives -0.45.
			if (fCharPos > 0f) gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(-1f, 0f, 0f);
			else
			{
				float offsetX = Mathf.Lerp(-0.6f, -0.3f, (-1f * fCharPos - .5f));
				gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(offsetX, 0f, 0f);
			}
		}

		gameObject.transform.localScale = vInitScale;
	}
	
	/// <summary>
	/// 외부 호출 DGT 펫 버튼 클릭시,
	/// </summary>
	public void SetMenuState(ePetState petState)
	{
		// Complete leaves the menu closed with no ESC handler; Ing opens Select, and any other
		// state opens Food.
		if (petState == ePetState.Complete)
		{
			return;
		}
		else if (petState == ePetState.Ing)
		{
			SetMenuState(ePetSNGMenu.Select);
		}
		else
		{
			SetMenuState(ePetSNGMenu.Food);
		}

		gameObject.SetActive(true);

		UIManager.Inst.SetEscClose(UIManager.NGType.PetSNGMenu, true, EscClose);
	}
	/// <summary>
	/// 내부 호출
	/// </summary>
	public void SetMenuState(ePetSNGMenu newState)
	{
		state = newState;

		switch (state)
		{
			case ePetSNGMenu.Select:

				if (listLabelText[0] != null)
					listLabelText[0].text = StringDefine.Get(1414);
				if (listLabelText[1] != null)
					listLabelText[1].text = StringDefine.Get(1415);

				if (listButtons[0] != null)
					listButtons[0].isEnabled = true;
				if (listButtons[1] != null)
					listButtons[1].isEnabled = true;

				break;

			case ePetSNGMenu.Food:

				if (listLabelText[0] != null)
					listLabelText[0].text = string.Format(StringDefine.Get(1418), GetFoodCount_1());
				if (listLabelText[1] != null)
					listLabelText[1].text = string.Format(StringDefine.Get(1419), GetFoodCount_2());
				if (listLabelText[2] != null)
					listLabelText[2].text = StringDefine.Get(161);

				// Enabled only when that food is held somewhere and the selected pet is below
				// MAX_PET_LEVEL.
				if (listButtons[0] != null)
					listButtons[0].isEnabled = (GetFoodCount_1() > 0 && !IsMaxLevel(sSelectSlot)) ? true : false;
				if (listButtons[1] != null)
					listButtons[1].isEnabled = (GetFoodCount_2() > 0 && !IsMaxLevel(sSelectSlot)) ? true : false;
	
				break;
		}

		SetButtonFunc();
	}

	void SetButtonFunc()
	{
		switch (state)
		{
			case ePetSNGMenu.Select:

				// Select binds entries 0 and 1, then hides entries 0 and 2; entry 1's active state
				// is not changed here.
				if (listEventListener != null && listEventListener.Length >= 3)
				{
					if (listEventListener[0])
					{
						listEventListener[0].onClick = funcMenu_1;
					}
					if (listEventListener[1])
					{
						listEventListener[1].onClick = funcMenu_2;
					}

					if (listEventListener[0]) listEventListener[0].gameObject.SetActive(false);
					if (listEventListener[2]) listEventListener[2].gameObject.SetActive(false);
				}

				break;

			case ePetSNGMenu.Food:

				if (listEventListener != null && listEventListener.Length >= 3)
				{
					if (listEventListener[0] != null)
					{
						listEventListener[0].onClick = funcFood_1;
						listEventListener[0].gameObject.SetActive(true);
					}
					if (listEventListener[1] != null)
					{
						listEventListener[1].onClick = funcFood_2;
						listEventListener[1].gameObject.SetActive(true);
					}
					if (listEventListener[2] != null)
					{
						listEventListener[2].onClick = funcRelease;
						listEventListener[2].gameObject.SetActive(true);
					}
				}

				break;
		}
	}

	int GetFoodCount_1()
	{
		return EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(PET_FOOD_INDEX_1);
	}

	int GetFoodCount_2()
	{
		return EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(PET_FOOD_INDEX_2);
	}

	void funcMenu_1(GameObject go)
	{
		if (UIManager.Inst.ngPetHelpList != null)
		{
			UIManager.Inst.ngPetHelpList.ActiveHelpList();

			funcClose();
		}
	}

	void funcMenu_2(GameObject go)
	{
		// Too few rubies offers the ruby shop tab; otherwise an OK/Cancel box quotes the price set
		// at SetSlot.
		if (Managers.FamilyData.ruby < PET_FOOD_EMMIDIATE_RUBY)
			NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(1082), NGMessageBox.eMessageBoxType.okey, OnRubyShortageAnswer);
		else
		{
			// 루비가 충분할때.
			NGMessageBox.Inst.Open(StringDefine.Get(1415), string.Format(StringDefine.Get(1423), PET_FOOD_EMMIDIATE_RUBY),
									NGMessageBox.eMessageBoxType.okeycancel, OnImmediateCompleteAnswer);
		}
	}


	static void OnRubyShortageAnswer(NGMessageBox.eMessageBoxType param)
	{
		if (param == NGMessageBox.eMessageBoxType.okey)
		{
			UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
		}
	}


	void OnImmediateCompleteAnswer(NGMessageBox.eMessageBoxType param)
	{
		if (param == NGMessageBox.eMessageBoxType.okey)
		{
			Managers.Packet.SendPetFoodGet((byte)sSelectSlot, PET_FOOD_EMMIDIATE_RUBY);
			funcClose();
		}
	}

	void funcMenu_3(GameObject go)
	{
		funcClose();
	}

	void funcFood_1(GameObject go)
	{
		eSlotType eItemPos = eSlotType.noneType;
		// The out value names the store holding the food. The packet sends 0 for the main
		// inventory and 1 for any other store, plus the item's own slot.
		EquipItem _food = EntityMgr.Instance.playerInventory.FindItem_AtAllInven(PET_FOOD_INDEX_1, out eItemPos);

		if (_food == null)
			return;

		if (eItemPos == eSlotType.noneType)
			return;

		if(_food.sItemCount > 0)
		{
			if (Managers.Packet != null)
			{
				Managers.Packet.SendAddPetFood((byte)_food.sSlot, PET_FOOD_INDEX_1, (byte)sSelectSlot, (byte)((eItemPos == eSlotType.inven) ? 0 : 1));
			}

			// Runs even without a packet manager: it hides the menu and sets the pet to Eat.
			funcFood();
		}
	}

	void funcFood_2(GameObject go)
	{
		eSlotType eItemPos = eSlotType.noneType;
		EquipItem _food = EntityMgr.Instance.playerInventory.FindItem_AtAllInven(PET_FOOD_INDEX_2, out eItemPos);

		if (_food == null)
			return;

		if (eItemPos == eSlotType.noneType)
			return;

		if(_food.sItemCount > 0)
		{
			if (Managers.Packet != null)
			{
				Managers.Packet.SendAddPetFood((byte)_food.sSlot, PET_FOOD_INDEX_2, (byte)sSelectSlot, (byte)((eItemPos == eSlotType.inven) ? 0 : 1));
			}

			funcFood();
		}
	}

	void funcRelease(GameObject go)
	{
		if (EntityMgr.Instance.petContainer != null)
		{
			PetContainerInfo petinfo = EntityMgr.Instance.petContainer.GetPetInfo(sSelectSlot);
			if (petinfo != null)
			{
				if (petinfo.ngPetSNG)
				{
					// A pet that is still eating cannot be released, so a notice is shown and
					// nothing is sent.
					if (petinfo.ngPetSNG.IsPetFood())
					{
						NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(1426), NGMessageBox.eMessageBoxType.okey, null);
						return;
					}
				}
			}
		}

		// Sends the slot with zero coordinates, then removes the pet locally and releases the
		// selection.
		Managers.Packet.sendItemPetPosition((byte)sSelectSlot, 0, 0);

		if (EntityMgr.Instance.petContainer != null)
			EntityMgr.Instance.petContainer.ForceRemovePet(sSelectSlot);


		funcClose();
	}

	bool IsMaxLevel(short slot)
	{
		if (EntityMgr.Instance.playerInventory != null)
		{
			if (EntityMgr.Instance.playerInventory.PetItemList != null)
			{
				// A slot missing from PetItemList counts as below max, so food count alone governs
				// the buttons.
				if (EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(slot))
				{
					if (EntityMgr.Instance.playerInventory.PetItemList[slot].byLevel >= MAX_PET_LEVEL)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only the two count labels refresh; button enable states stay as SetMenuState left them.
	/// </summary>
	public void UpdateFoodCount()
	{
		if (listLabelText[0] != null)
			listLabelText[0].text = string.Format(StringDefine.Get(1418), GetFoodCount_1());
		if (listLabelText[1] != null)
			listLabelText[1].text = string.Format(StringDefine.Get(1419), GetFoodCount_2());
	}

	public void funcClose()
	{
		if (EntityMgr.Instance.petContainer != null)
		{
			EntityMgr.Instance.petContainer.PetSelectRelease();
		}
	}

	public void EscClose()
	{
		// Hiding triggers OnDisable, so ESC also releases the selection and restores the main UI.
		funcClose(null);
	}


	public void funcClose(GameObject go)
	{
		gameObject.SetActive(false);

		UIManager.Inst.SetEscClose(UIManager.NGType.PetSNGMenu, false, null);
	}

	void funcFood()
	{
		// Hiding runs OnDisable, releasing the selection, before the pet switches to Eat.
		gameObject.SetActive(false);

		UIManager.Inst.SetEscClose(UIManager.NGType.PetSNGMenu, false, null);

		if (EntityMgr.Instance.petContainer != null)
		{
			PetContainerInfo _info = EntityMgr.Instance.petContainer.GetPetInfo(sSelectSlot);
			if (_info != null && _info.ngPetSNG)
			{
				_info.ngPetSNG.SetState(ePetState.Eat);
			}
		}
	}
}
