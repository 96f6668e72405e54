/*
 * Drives one inventory slot widget. SetItem looks up the item's table row, picks the icon and a
 * grade frame, and shows the count, or blanks the slot when there is no item or no row. Clicking a
 * filled slot makes it the storage window's selection and, in sell or inherit check mode, adds it
 * to the sell checks. The new-item badge is driven by isNewItem, so a flag set while the slot is
 * hidden is applied on OnEnable.
 */
using UnityEngine;

public class InvenItem : MonoBehaviour
{
	private const string CHECK_ON = "Mui_Checkbox01";
	private const string CHECK_OFF = "Mui_Checkbox00";
	[HideInInspector]
	public eSlotType	type;
	private EquipItem _item;
	private GameTableStruct.ITEM_TABLE _tblItem;
	/// <summary>
	/// Table row for the item whose ID is stored in dwExp. It is used only for the icon, and only
	/// when SetItem found it in that same call.
	/// </summary>
	private GameTableStruct.ITEM_TABLE _tblExItem = null;
    public UISprite sprImage;
    public UILabel labelItemCount;
    public UISprite sprGrade;
    public UISprite sprNewItem;
    public UISprite sprItemBackground;
    public UISprite sprCheck;

    public UIEventListener listenerOnClickItem;
    private bool isNewItem = false;
    private void Start()
    {
        listenerOnClickItem.onClick = OnClickItem;
    }
    private void OnEnable()
    {
        // Applies a flag that SetNew set while the object was inactive.
        if (sprNewItem != null && sprNewItem.gameObject.activeSelf != isNewItem)
            sprNewItem.gameObject.SetActive(isNewItem);
    }
    private void OnDisable()
    {
        // Hiding the slot drops the new flag, so the badge lasts only until the slot is next
        // disabled.
        isNewItem = false;
        if (sprNewItem != null && sprNewItem.gameObject.activeSelf)
            sprNewItem.gameObject.SetActive(false);
    }

    public EquipItem GetEquipItem()
    {
        return _item;
    }
    public GameTableStruct.ITEM_TABLE GetItemTable()
    {
        return _tblItem;
    }

	void OnClickItem( GameObject go )
	{
        // Empty slots (no item, or ID 0) ignore clicks and never become the selection.
        if (_item == null || _item.dwItemID == 0)
            return;

		UIManager.Inst.ngStorage.SetSelectItem( this );
		if( UIManager.Inst.ngStorage.bSellCheckMode || UIManager.Inst.ngStorage.bInheritCheckMode )
		{
				// Only equipment and pet slots take part in check mode; clicks on other slot types
				// just select.
				if (type == eSlotType.equipInvenType || type == eSlotType.petInvenType)
				{
					UIManager.Inst.ngStorage.AddSellCheck( _item.sSlot, _item.dwItemID, _item.sItemCount );
				}
        }
    }

	public void SetItem( EquipItem item )
	{
		_item = item;
		bool bValid = false;
		bool bValidExItem = false;
		if (_item != null)
		{
			// If the ID has no table row, bValid stays false and the else branch clears the slot
			// as if it were empty.
			bValid = Managers.table.m_tbl_Item.TryGetValue(_item.dwItemID, out _tblItem);
			// When dwExp is nonzero and byValue is zero, the icon comes from the row keyed by
			// dwExp instead of the item's own row.
			if( _item.dwExp > 0 && _item.byValue == 0 )
			{
				Managers.table.m_tbl_Item.TryGetValue(_item.dwExp, out _tblExItem);
				if( _tblExItem != null )
					bValidExItem = true;
			}
		}
		if (_item != null && bValid)
		{
			sprImage.spriteName = bValidExItem ? _tblExItem.dwIconNumber.ToString() : _tblItem.dwIconNumber.ToString();
			// Grade sprite by rate: for example, rate 3 gives "MUI_itemgrade02". Any rate outside
			// 1 to 4 shows no frame.
			switch (_tblItem.bItemRate)
			{
			case 1:
				sprGrade.spriteName = "MUI_itemgrade00";
				break;
			case 2:
				sprGrade.spriteName = "MUI_itemgrade01";
				break;
			case 3:
				sprGrade.spriteName = "MUI_itemgrade02";
				break;
			case 4:
				sprGrade.spriteName = "MUI_itemgrade03";
				break;
			default:
				sprGrade.spriteName = null;
				break;
			}
			if(labelItemCount != null)
			{
				// A single item shows no number. For example, a count of 1 gives an empty label
				// and 5 gives "5".
				if (_item.sItemCount > 1)
				{
					labelItemCount.text = _item.sItemCount.ToString();
				}
				else
				{
					labelItemCount.text = null;
				}
            }
        }
        else
        {
            _tblItem = null;
			// A cleared slot that is the current selection also clears the selection, so the
			// storage window never points at an empty slot.
			if (UIManager.Inst.ngStorage != null && UIManager.Inst.ngStorage.selectItem == this )
				UIManager.Inst.ngStorage.SetSelectItem( null );
			sprImage.spriteName = null;
			sprGrade.spriteName = null;
			if(labelItemCount != null)
            {
				labelItemCount.text = null;
            }
        }
    }

	public void SetNew(bool bNew)
	{
		isNewItem = bNew;
		if (sprNewItem != null && sprNewItem.gameObject.activeSelf != isNewItem)
			sprNewItem.gameObject.SetActive(isNewItem);
	}

	public void SellItem(short count)
	{
        // A count of 0, or a count at least as large as the number held, empties the slot. For
        // example, 3 held and a count of 3 leaves 0. Otherwise only the label changes, and
        // _item.sItemCount is left as it is.
        if (count == 0 || _item.sItemCount - count <= 0)
        {
            SetItem(null);
        }
        else
        {
			if(labelItemCount != null)
            {
				labelItemCount.text = count.ToString();
			}
        }
		SetNew( false );
	}

	/// <summary>
	/// Re-reads the table and refreshes the sprites for the same item.
	/// </summary>
	public void UpdateItem()
	{
		SetItem(_item);
	}

	public bool IsNew()
	{
		return isNewItem;
	}

	public void SellCheckMode( bool bActive )
	{
		// The checkbox appears only on slots that hold an item, even when check mode is on.
		if( sprCheck )
		{
			if( _item != null )
				sprCheck.gameObject.SetActive( bActive );
			else sprCheck.gameObject.SetActive( false );
		}
	}

	public void SetSellCheck( bool bCheck )
	{
		if( sprCheck )
		{
			sprCheck.spriteName = bCheck ? CHECK_ON : CHECK_OFF;
		}
	}
}
