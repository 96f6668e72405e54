/*
 * Fills an item reward slot from either a RewardInfo or an item-table id, setting the icon, title,
 * amount and grade badge. labelTitle and labelValue are optional; without a value label, the
 * amount is appended to the title.
 */
using UnityEngine;

public class RewardItem : MonoBehaviour
{
	public UISprite sprItem;
	public UISprite sprGrade;
	public UILabel labelTitle;
	public UILabel labelValue;
	
	public void Set(RewardInfo rewardInfo)
	{
		sprItem.spriteName = rewardInfo.spriteName;
		if(labelTitle)
		{
			labelTitle.text = rewardInfo.szText;			
		}
		// Amounts of 1 or less show nothing. Above 1 the amount goes into labelValue, or is
		// appended to the title as, for example, " x3".
		if(rewardInfo.dwValue > 1)
		{
			if(labelValue)
			{
				labelValue.text = rewardInfo.dwValue.ToString();				
			}
			else
			{
				labelTitle.text += " x" + rewardInfo.dwValue.ToString();		
			}
		}
		else
		{
			if(labelValue)
			{
				labelValue.text = string.Empty;
			}
		}

		// Pets use their own badge set for rates 1–7. Other items use itemgrade00–04 for rates
		// 1–5, numbered one below the rate. Any other rate clears the badge.
		if(rewardInfo.type == RewardType.eItemPet)
		{
			switch(rewardInfo.bItemRate)
			{
			default:
					sprGrade.spriteName = string.Empty;
					break;
			case 1:
					sprGrade.spriteName = "MUI_gradeicon01";
					break;
			case 2:
					sprGrade.spriteName = "MUI_gradeicon02";	
					break;
			case 3:
					sprGrade.spriteName = "MUI_gradeicon03";	
					break;
			case 4:
					sprGrade.spriteName = "MUI_gradeicon04";	
					break;
			case 5:
					sprGrade.spriteName = "MUI_gradeicon05";
					break;
			case 6:
					sprGrade.spriteName = "MUI_gradeicon06";
					break;
			case 7:
					sprGrade.spriteName = "MUI_gradeicon07";
					break;
			}
			
		}
		else
		{
			switch(rewardInfo.bItemRate)
			{
			default:
					sprGrade.spriteName = string.Empty;
					break;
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
			case 5:
					sprGrade.spriteName = "MUI_itemgrade04";
					break;
			}
		}
	}

	public void Set(int dwIdx, int dwValue)
	{
		GameTableStruct.ITEM_TABLE tblItem;
		// An id missing from the item table hides the whole slot and leaves its widgets as they
		// were.
		if(Managers.table.m_tbl_Item.TryGetValue(dwIdx, out tblItem))
		{
			// The icon sprite is named by the table's icon number written as text.
			sprItem.spriteName = tblItem.dwIconNumber.ToString();
			if(labelTitle)
			{
				labelTitle.text = tblItem.szName;	
			}
			
			if(dwValue > 1)
			{
				if(labelValue)
				{
					labelValue.text = dwValue.ToString();				
				}
				else
				{
					labelTitle.text += " x" + dwValue.ToString();		
				}
			}
			else
			{
				if(labelValue)
				{
					labelValue.text = string.Empty;
				}
			}

			switch(tblItem.bItemRate)
			{
			default:
					sprGrade.spriteName = null;
					break;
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
			case 5:
					sprGrade.spriteName = "MUI_itemgrade04";
					break;
			}
		}
		else
		{
			gameObject.SetActive(false);
			return;
		}
	}
}
