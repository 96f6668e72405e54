/*
 * Fills a furniture item card from either an equipped item or a simple item record, or switches
 * the card to a shorter purchase form. Both SetData overloads look the item up in the item table
 * and return early if it is missing, which leaves the old labels in place. Each of the four
 * ability slots shows an NGUI color-tagged "name±value" line, or stays blank when its ability
 * index is 0. SetBuyData clears the name and option lines and shrinks the background height from
 * 196 to 120.
 */
using UnityEngine;

public class NGFurnitureItem : MonoBehaviour
{
	public UIEventListener eventListener;
	public UILabel labelItemName;
	public UILabel[] labelOption = new UILabel[4];
	public UILabel labelBuy;
	public UISprite itembg;

	public void SetData(EquipItem item)
	{
		GameTableStruct.ITEM_TABLE tbl;

		if(!(Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out tbl)))
			return;

		// A nonzero dwExp is also tried as an item id. When found, that entry's name replaces the
		// base name, but option names still come from the base entry tbl.
		GameTableStruct.ITEM_TABLE tbl_up = null;
		bool bitemup = false;
		if(item.dwExp > 0 && Managers.table.m_tbl_Item.TryGetValue(item.dwExp, out tbl_up))
			bitemup = true;

		labelBuy.text = string.Empty;
		itembg.height = 196;
		string strPlus = string.Empty;
		labelItemName.text = bitemup ? tbl_up.szName : tbl.szName;

		if (item.byAbilIndex1 != 0)
		{
			// Negative numbers already format with a minus sign, so "+" is added only for zero or
			// positive values. For example, value 5 gives "[80ff40]<option>+5 " and value -2 gives
			// "[80ff40]<option>-2 ".
			strPlus = item.sAblity1 < 0 ? string.Empty : "+";
			labelOption[0].text = string.Format("[80ff40]{0}{1}{2} ", tbl.OptionName((int)item.byAbilIndex1), strPlus, item.sAblity1);
		}
		else
		{
			labelOption[0].text = string.Empty;
		}

		if (item.byAbilIndex2 != 0)
		{
			strPlus = item.sAblity2 < 0 ? string.Empty : "+";
			labelOption[1].text = string.Format("[80ff40]{0}{1}{2} ", tbl.OptionName((int)item.byAbilIndex2), strPlus, item.sAblity2);
		}
		else
		{
			labelOption[1].text = string.Empty;
		}

		if (item.byAbilIndex3 != 0)
		{
			strPlus = item.sAblity3 < 0 ? string.Empty : "+";
			labelOption[2].text = string.Format("[80ff40]{0}{1}{2} ", tbl.OptionName((int)item.byAbilIndex3), strPlus, item.sAblity3);
		}
		else
		{
			labelOption[2].text = string.Empty;
		}

		if (item.byAbilIndex4 != 0)
		{
			strPlus = item.sAblity4 < 0 ? string.Empty : "+";
			labelOption[3].text = string.Format("[80ff40]{0}{1}{2} ", tbl.OptionName((int)item.byAbilIndex4), strPlus, item.sAblity4);
		}
		else
		{
			labelOption[3].text = string.Empty;
		}
	}

	public void SetData(SimpleItemData item)
	{
		GameTableStruct.ITEM_TABLE tbl;

		if (!(Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out tbl)))
			return;

		labelBuy.text = string.Empty;
		itembg.height = 196;
		string strPlus = string.Empty;
		// This overload has no upgrade lookup, so the base name is always shown.
		labelItemName.text = tbl.szName;

		if (item.byAbilIndex1 != 0)
		{
			strPlus = item.dwAblity1 < 0 ? string.Empty : "+";
			labelOption[0].text = string.Format("[80ff40]{0}{1}{2} ", tbl.OptionName((int)item.byAbilIndex1), strPlus, item.dwAblity1);
		}
		else
		{
			labelOption[0].text = string.Empty;
		}

		if (item.byAbilIndex2 != 0)
		{
			strPlus = item.dwAblity2 < 0 ? string.Empty : "+";
			labelOption[1].text = string.Format("[80ff40]{0}{1}{2} ", tbl.OptionName((int)item.byAbilIndex2), strPlus, item.dwAblity2);
		}
		else
		{
			labelOption[1].text = string.Empty;
		}

		if (item.byAbilIndex3 != 0)
		{
			strPlus = item.dwAblity3 < 0 ? string.Empty : "+";
			labelOption[2].text = string.Format("[80ff40]{0}{1}{2} ", tbl.OptionName((int)item.byAbilIndex3), strPlus, item.dwAblity3);
		}
		else
		{
			labelOption[2].text = string.Empty;
		}

		if (item.byAbilIndex4 != 0)
		{
			strPlus = item.dwAblity4 < 0 ? string.Empty : "+";
			labelOption[3].text = string.Format("[80ff40]{0}{1}{2} ", tbl.OptionName((int)item.byAbilIndex4), strPlus, item.dwAblity4);
		}
		else
		{
			labelOption[3].text = string.Empty;
		}
	}
	
	public void SetBuyData(string szName)
	{
		// The buyer-facing text is szName followed by string 108.
		labelBuy.text = szName + StringDefine.Get(108);
		itembg.height = 120;
		labelItemName.text = string.Empty;

		for(int i = 0; i < 4; ++i)
		{
			labelOption[i].text = string.Empty;
		}
	}
}
