/*
 * Runs the appearance-change window in two modes. For an equipped slot, SetData lists that slot's
 * design-change entries, clicks preview them on the room or the character, and OK asks to spend
 * rubies and sends the change. For an empty slot, SetSelectBuyData lists store items of that type,
 * and OK opens the shop on the chosen one. bySlot, byGrade and bBuy, set by these two methods,
 * steer every later click. DeleteItem restores the equipped look outside buy mode, destroys the
 * icons and hides the window.
 */
using System.Collections.Generic;
using GameTableStruct;
using UnityEngine;

// 모습 바꾸기 창: 장착한 가구/옷의 디자인을 골라 미리 보고 루비로 바꾼다. 빈 칸이면 상점 상품을 보여 준다.
public class CAWindow : MonoBehaviour
{
	public UILabel labelTitle;

	public UISprite sprGrade;

	public UIGrid grid;

	public CAItemIcon baseIcon;

	public PanelWallPatt panelWallPatt;

	public UIEventListener listenerOK;

	public UIEventListener listenerClose;

	[HideInInspector]
	public GameObject objSelectWallPatt;

	[HideInInspector]
	public int nDesignChangePattID;

	private byte bySlot;

	private byte byGrade;

	private bool bBuy;

	private CAItemIcon selectIcon;

	private List<GameObject> listIcon = new List<GameObject>();

	private void Awake()
	{
		// The template stays hidden; AddIcon shows its clones, and closing goes through EscClose
		// so the preview is restored.
		baseIcon.gameObject.SetActive(false);
		listenerOK.onClick = OnClickOK;
		listenerClose.onClick = delegate
		{
			EscClose();
		};
	}

	/// <summary>
	/// Returns 0 when the item may be chosen, else a reason code. Code 1 means the child is too
	/// young, 2 means ability 77 is above a nonzero bReqBody, and 3 means the item grade is above
	/// byRate. Code 4 means there is no table row, or the id is the equipped item or its current
	/// look (dwExp).
	/// </summary>
	public static int CheckItem(int nItemId, byte byRate, EquipItem equipItem)
	{
		ITEM_TABLE value;
		if (!Managers.table.m_tbl_Item.TryGetValue(nItemId, out value))
		{
			return 4;
		}
		if (Managers.FamilyData.child.age < value.bReqAge)
		{
			return 1;
		}
		if (value.bReqBody != 0 && value.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility(77))
		{
			return 2;
		}
		if (value.bItemRate > byRate)
		{
			return 3;
		}
		if (equipItem != null && (equipItem.dwItemID == nItemId || equipItem.dwExp == nItemId))
		{
			return 4;
		}
		return 0;
	}

	public void SetOff()
	{
		base.gameObject.SetActive(false);
	}

	public void SetData(ChangingAppearance.FurnitureData data)
	{
		SetData(data, false, false);
	}

	public void SetData(ChangingAppearance.FurnitureData data, bool bDress, bool bCloth)
	{
		bBuy = false;
		bySlot = data.bySlot;
		byGrade = data.byGrade;
		ClearIcon();
		labelTitle.text = ITEM_TABLE.TypeName(bySlot);
		SetGradeIcon();
		// Only design-change rows whose item type equals the slot get an icon.
		foreach (DESIGNCHANGE_TABLE value in Managers.table.m_tbl_DesignChange.Values)
		{
			if (TableHelper.GetItemType((int)value.dwID) == bySlot)
			{
				AddIcon(value.szMDName, (int)value.dwID, value.dwIconNumber, value.bItemGroup);
			}
		}
		// The wall pattern panel is shown only for the wall slot.
		bool flag = bySlot == (byte)UIIconType.WallSlot;
		panelWallPatt.gameObject.SetActive(flag);
		if (flag)
		{
			panelWallPatt.SetData();
		}
		grid.Reposition();
	}

	public void SetSelectBuyData(string szName, short slot)
	{
		bBuy = true;
		bySlot = (byte)slot;
		// Buy mode has no equipped grade, so 0 clears the grade sprite.
		byGrade = 0;
		ClearIcon();
		labelTitle.text = szName;
		SetGradeIcon();
		panelWallPatt.gameObject.SetActive(false);
		// Store tab 5 is used for furniture slots and 2 otherwise; each store item of this slot's
		// type that has an item table row becomes an icon.
		foreach (STORE_TABLE value in TableHelper.GetStoreTabType((byte)(IsFurniture() ? 5 : 2)))
		{
			ITEM_TABLE value2;
			if (TableHelper.GetItemType((int)value.dwItemIndex) == bySlot && Managers.table.m_tbl_Item.TryGetValue((int)value.dwItemIndex, out value2))
			{
				AddIcon(value2.szName, (int)value2.dwID, value2.dwIconNumber, value2.byItemType);
			}
		}
		grid.Reposition();
	}

	// 빈 칸에 산 아이템이 장착되면 그 등급으로 디자인 목록을 다시 보여 주고, 방에 놓이면 (ParserItemMove) 놓인 모습을 고른다.
	public void RefreshRateIcon(int itemID)
	{
		// Items of another slot type are ignored.
		if (TableHelper.GetItemType(itemID) != bySlot)
		{
			return;
		}
		if (bBuy)
		{
			// In buy mode, the bought item's grade rebuilds the list through SetData, which also
			// leaves buy mode.
			SetData(new ChangingAppearance.FurnitureData(bySlot, Managers.table.m_tbl_Item[itemID].bItemRate, false), bySlot == (byte)UIIconType.Dress, !IsFurniture());
			return;
		}
		// Outside buy mode, only the grade sprite follows the new item.
		byGrade = Managers.table.m_tbl_Item[itemID].bItemRate;
		SetGradeIcon();
		if (bySlot != (byte)UIIconType.WallSlot)
		{
			return;
		}
		// 벽지가 방에 놓였으면 놓인 무늬를 누른 것처럼 고른다.
		foreach (Transform child in panelWallPatt.objGrid.transform)
		{
			if (child.gameObject.activeSelf && child.GetComponent<CAItemIcon>().GetRate() == EnvHouseCommon.nPattIndex)
			{
				UIEventListener.Get(child.gameObject).onClick(child.gameObject);
			}
		}
	}

	public void DeleteItem(bool bRestore)
	{
		// Buy mode never previewed anything, so there is nothing to restore.
		if (bRestore && !bBuy)
		{
			RestoreLook();
		}
		ClearIcon();
		if (panelWallPatt.gameObject.activeSelf)
		{
			panelWallPatt.DeleteItem();
			panelWallPatt.gameObject.SetActive(false);
		}
		// Dropped so a later OK can't send an old wall pattern choice.
		objSelectWallPatt = null;
		UIManager.Inst.ngChangingAppearance.ChangeWnd_SetActive(false);
		if (IsFurniture())
		{
			UIManager.Inst.ngChangingAppearance.ShowFurniture(true);
		}
	}

	public void EscClose()
	{
		DeleteItem(true);
	}

	private bool IsFurniture()
	{
		// Furniture is the inclusive UIIconType range WallSlot to Window02Slot; every other slot
		// is treated as character clothing.
		return bySlot >= (byte)UIIconType.WallSlot && bySlot <= (byte)UIIconType.Window02Slot;
	}

	private void SetGradeIcon()
	{
		if (sprGrade != null)
		{
			// Sprite names are zero-based: grade 1 gives MUI_itemgrade00 and grade 3 gives
			// MUI_itemgrade02, while grade 0 clears the sprite.
			sprGrade.spriteName = byGrade > 0 ? ("MUI_itemgrade0" + (byGrade - 1)) : string.Empty;
		}
	}

	private void AddIcon(string szName, int nID, uint dwIconNumber, byte byGroup)
	{
		ITEM_TABLE value;
		// Rate is 0 when the id has no item table row.
		byte rate = Managers.table.m_tbl_Item.TryGetValue(nID, out value) ? value.bItemRate : (byte)0;
		GameObject gameObject = Object.Instantiate(baseIcon.gameObject) as GameObject;
		gameObject.name = szName;
		// Each clone goes under the grid with its local position and scale reset.
		gameObject.transform.parent = grid.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.SetActive(true);
		gameObject.GetComponent<CAItemIcon>().SetIcon(rate, (int)dwIconNumber, byGroup, nID, 0);
		UIEventListener.Get(gameObject).onClick = OnClickIcon;
		// Tracked so ClearIcon can destroy it.
		listIcon.Add(gameObject);
	}

	private void ClearIcon()
	{
		foreach (GameObject item in listIcon)
		{
			Object.Destroy(item);
		}
		listIcon.Clear();
		// selectIcon pointed at a destroyed icon, so it is dropped too.
		selectIcon = null;
	}

	private void OnClickIcon(GameObject obj)
	{
		if (selectIcon != null)
		{
			// Only one icon stays highlighted.
			selectIcon.SelectIcon(false);
		}
		selectIcon = obj.GetComponent<CAItemIcon>();
		selectIcon.SelectIcon(true);
		// In buy mode a click only selects; nothing is previewed.
		if (bBuy)
		{
			return;
		}
		// The wall slot goes to the pattern panel, other furniture is equipped into the room slot,
		// and clothing goes onto the player's character.
		if (bySlot == (byte)UIIconType.WallSlot)
		{
			panelWallPatt.WallSelectBG(obj);
		}
		else if (IsFurniture())
		{
			EnvHouseCommon.EquipSlotItem((UIIconType)bySlot, selectIcon.nID);
		}
		else
		{
			EquipCharacter(selectIcon.nID);
		}
	}

	private void OnClickOK(GameObject obj)
	{
		Managers.Audio.PushButtonSnd();
		if (bBuy)
		{
			ITEM_TABLE value;
			// Opens the matching shop tab on the chosen item, unless it is furniture whose family
			// index has a family table row above the player's family rank.
			if (selectIcon != null && Managers.table.m_tbl_Item.TryGetValue(selectIcon.nID, out value))
			{
				// 상점의 가구 상품처럼, 패밀리 등급이 모자라면 살 수 없다 (ShopItem 의 잠금)
				if (IsFurniture() && Managers.table.m_tbl_Family.ContainsKey(value.bFamilyIndex) && value.bFamilyIndex > Managers.FamilyData.FamilyRank)
				{
					NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(4122), NGMessageBox.eMessageBoxType.okey, null);
					return;
				}
				UIManager.Inst.ngShop.Show(IsFurniture() ? NGShop.eShopTab.Furniture : NGShop.eShopTab.Dress);
				UIManager.Inst.ngShop.panelItemInfo.SetItemInfo(value);
			}
			return;
		}
		EquipItem equipItem;
		// Nothing to change without an item equipped in this slot.
		if (!EntityMgr.Instance.playerInventory.EquipItemList.TryGetValue(bySlot, out equipItem))
		{
			return;
		}
		bool bWall = bySlot == (byte)UIIconType.WallSlot;
		// Needs a selected design, or, for the wall slot, a chosen pattern.
		if (selectIcon == null && !(bWall && objSelectWallPatt != null))
		{
			return;
		}
		// A pattern-only wall change keeps the current look: dwExp when above 0, else the item id,
		// so dwExp 0 with dwItemID 5001 sends 5001.
		int nItemId = (selectIcon != null) ? selectIcon.nID : ((equipItem.dwExp > 0) ? equipItem.dwExp : equipItem.dwItemID);
		// Pattern-only changes skip CheckItem.
		int num = (selectIcon != null) ? CheckItem(nItemId, byGrade, equipItem) : 0;
		if (num > 0)
		{
			int[] array = new int[4] { 1048, 1049, 1122, 2004029 };
			// Codes 1 to 4 pick message ids at num - 1, so code 3 shows the third id.
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(array[num - 1]), NGMessageBox.eMessageBoxType.okey, null);
			return;
		}
		// The ruby cost key is 100 plus the slot, so slot 12 reads key 112.
		int ruby = TableHelper.GetUseRuby(100 + bySlot);
		string message = UICore.Postposition(string.Format(StringDefine.Get(33009), ITEM_TABLE.TypeName(bySlot), ruby));
		NGMessageBox.Inst.Open(string.Empty, message, NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param != NGMessageBox.eMessageBoxType.okey)
			{
				return;
			}
			// Rubies are checked only after the player confirms, against the balance at that
			// moment; too few shows a caution and sends nothing.
			if (Managers.FamilyData.ruby < ruby)
			{
				UIManager.Inst.ngChangingAppearance.CautionMessage();
			}
			else if (bWall)
			{
				// A wall change also sends the pattern id and the pattern and wall colors packed
				// by Color_To_DWORD.
				Managers.Packet.SendItemChangeAppearanceWall(bySlot, nDesignChangePattID, UIManager.Inst.ngCustomizing.Color_To_DWORD(EnvHouseCommon.cColorPatt), nItemId, UIManager.Inst.ngCustomizing.Color_To_DWORD(EnvHouseCommon.cColorWall));
			}
			else
			{
				Managers.Packet.SendItemChangeAppearance(bySlot, nItemId);
			}
		});
	}

	// 미리 보기를 지금 장착한 모습으로 되돌린다.
	private void RestoreLook()
	{
		EquipItem value;
		if (!EntityMgr.Instance.playerInventory.EquipItemList.TryGetValue(bySlot, out value))
		{
			return;
		}
		// The same look rule as OnClickOK: dwExp when above 0, else the item id.
		int num = (value.dwExp > 0) ? value.dwExp : value.dwItemID;
		if (IsFurniture())
		{
			// Furniture is re-equipped with its stored value, level, position enchant and wall
			// color.
			EnvHouseCommon.EquipSlotItem((UIIconType)bySlot, num, value.byValue, value.byLevel, value.dwPosEnchant, value.dwWallColor);
		}
		else
		{
			EquipCharacter(num);
		}
	}

	private void EquipCharacter(int itemID)
	{
		EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
		// Skipped when the player entity is missing or its shape hasn't loaded.
		if (entityMySelf != null && entityMySelf.IsShapeLoad)
		{
			entityMySelf.gen.EquipItem(bySlot, itemID);
		}
	}
}
