/*
 * Holds one reward as it is displayed: its type, text, amount, sprite name and item rate. The
 * constructor fills in the text and sprite from the type. Item rewards start with empty text and
 * sprite until SetItem looks the item up, and ability rewards get their text through SetAbilty.
 * The go field is not set here.
 */
using UnityEngine;

public class RewardInfo {
	public GameObject go;
	public RewardType type;
	public string szText;
	public int dwValue;
	public string spriteName;
	public byte bItemRate;
	
	// 기본 구조 생성
	public RewardInfo(RewardType type, int dwValue) {
		this.type = type;
		this.dwValue = dwValue;
		switch (type) {
		case RewardType.eTiara:			szText = StringDefine.Get(243);	spriteName = "5020001";		break;
		case RewardType.eGold:			szText = StringDefine.Get(244);	spriteName = "5010001";		break;
		case RewardType.eAbilty:		szText = string.Empty;	spriteName = "MUI_Reward3B"; 	break;
		case RewardType.eSociality:		szText = StringDefine.Get(4515);	spriteName = "MUI_Reward4B";	break;
		case RewardType.eItem:			szText = string.Empty;	spriteName = string.Empty;			break;
		case RewardType.eItemPet:		szText = string.Empty;	spriteName = string.Empty;			break;
		case RewardType.eRuby:			szText = StringDefine.Get(1066);	spriteName = "5000000";		break;
		case RewardType.eRouletteCoin:	szText = StringDefine.Get(245);	spriteName = "MUI_Reward7B";	break;
		// In these two cases the text is built from the dwValue argument, and the stored amount is
		// then set to 1; no sprite is assigned. For example, eExp with 120 yields the formatted
		// 120 in the text and a dwValue of 1.
		case RewardType.eEnding:		szText = Managers.FamilyData.GetFamilyBuff(dwValue); this.dwValue = 1;	break;
		case RewardType.eExp:			szText = string.Format(StringDefine.Get(231), dwValue);	this.dwValue = 1;	break;
		}
	}
	
	/// <summary>
	/// A failed lookup leaves type unchanged, shows the index itself as the text, and clears the
	/// sprite and rate.
	/// </summary>
	public void SetItem(int dwIdx) {
		GameTableStruct.ITEM_TABLE info;
		if (Managers.table.m_tbl_Item.TryGetValue(dwIdx, out info)) {
			szText = info.szName;
			// The icon number is turned into its decimal string to serve as the sprite name.
			spriteName = info.dwIconNumber + "";
			bItemRate = info.bItemRate;
			
			if (info.byItemType == (byte)eItemType.PET_ITEM) {
				// The type changes only to eItemPet; other item types keep whatever type the
				// constructor set.
				type = RewardType.eItemPet;
			}
			
			// 이장에서 티아라 이용권을 얻어 오면 dwValue에 개수가 회수에 있기 때문에 따로 처리한다.
			if (info.byItemType == (byte)eItemType.TIARA || 
				info.byItemType == (byte)eItemType.MB_RUBY || 
				info.byItemType == (byte)eItemType.ROULETTE) {
				dwValue = (int)info.dwSupplyCount;
			}
		} else {
			szText = dwIdx + "";
			spriteName = string.Empty;
			bItemRate = 0;
		}
	}
	
	public void SetAbilty(string strAbilty) {
		szText = strAbilty;
	}
}
