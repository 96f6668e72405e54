// 펫 창에 보여 줄 펫(또는 알) 하나의 정보 (NGPetPanel 이 만들고 NGPet 이 보여 준다)
public class PetData
{
	public byte byStorageType;
	public short wSlot;
	public int dwIndex;
	public string szName = string.Empty;
	public string szIconName = string.Empty;
	public byte byLevel;
	public int dwExp;
	public int nEnchant;
	public byte byGrade;
	public ePetType petType = ePetType.None;
	public bool bSelect;
	public float fPosX;
	public float fPosY;

	// 보유 펫: 인벤 아이템, 강화 수치, 방 안 위치
	public PetData(EquipItem item, int enchant, float posX, float posY, byte storageType)
	{
		byStorageType = storageType;
		wSlot = item.sSlot;
		dwIndex = item.dwItemID;
		byLevel = item.byLevel;
		dwExp = item.dwExp;
		nEnchant = enchant;
		fPosX = posX;
		fPosY = posY;
		petType = ePetType.LandPet;

		// Name, icon and grade come from the item table; without a row they stay empty and zero.
		GameTableStruct.ITEM_TABLE tbl;
		if (Managers.table.m_tbl_Item.TryGetValue(dwIndex, out tbl))
		{
			szName = tbl.szName;
			szIconName = tbl.dwIconNumber.ToString();
			byGrade = tbl.bItemRate;
		}

		// The pet table is scanned for a row whose dwPetID equals the item id; if none matches,
		// petType stays LandPet.
		foreach (GameTableStruct.PET_TABLE pet in Managers.table.m_tbl_Pet.Values)
		{
			if (pet.dwPetID == dwIndex)
			{
				petType = (ePetType)pet.dPetMoveType;
				break;
			}
		}
	}

	// 알
	public PetData(byte level, int exp)
	{
		// An egg has no inventory item, so it takes NGPetPanel's egg slot and gets its icon from
		// the egg experience table by level.
		wSlot = NGPetPanel.EGG_SLOT;
		byLevel = level;
		dwExp = exp;
		petType = ePetType.Egg;
		szIconName = GetEggIcon(level);
	}

	public string GetEggIcon(byte level)
	{
		GameTableStruct.EGG_EXP_TABLE tbl;
		if (Managers.table.m_tbl_EggExp.TryGetValue(level, out tbl))
			return tbl.dwEggIcon1.ToString();
		// Empty when the level has no egg experience row.
		return string.Empty;
	}
}
