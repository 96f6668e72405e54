/*
 * Collects rewards into a list and shows them as a popup, with an optional spinning random-box
 * reveal first. Add* calls merge entries by text, and most also record the reward in the child's
 * month data. OpenRandomBox must come before ShowReward: it fills the circular grid and sets
 * AniTime, so ShowReward keeps item icons hidden and delays its timers. While the box is active,
 * Update rotates the grid along acRandomBoxCurve, then reveals the item and the option panel.
 * InvokeClear runs the caller's callback, reports to chat, destroys spawned objects and resets the
 * timing state.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGReward : MonoBehaviour
{
	public UILabel labelTitle;
	public RewardItem baseItem;
	public RewardItem baseItemPet;
	public RewardImage baseImage;
	public UILabel baseText;
	public UIEventListener listenerReward;

	public GameObject goRandomBox;
	public UIGridCircle gcRandomBoxGrid;
	public RewardItem goRandomBoxItem;
	public AnimationCurve acRandomBoxCurve;

	public GameObject goOption;
	public GameObject[] goPosition1 = new GameObject[1];
	public GameObject[] goPosition2 = new GameObject[2];
	public GameObject[] goPosition3 = new GameObject[3];

	private OnEndCallback	clickBtn;
	private List<RewardInfo> rewardInfoList = new List<RewardInfo>();
    public UILabel[] labelOption = new UILabel[4];

	/// <summary>
	/// The final curve key is written as a fraction of this value in SetGridCircle, so curve values
	/// map onto this angle range.
	/// </summary>
	private const int		MaxAngle = 720;
	/// <summary>
	/// Zero means no random-box animation is pending; time counts up to it, and equality of the two
	/// marks the animation as finished.
	/// </summary>
	private float			AniTime = 0f;
	private float			time = 0f;

	void Awake()
	{
		time = AniTime = 0f;

		listenerReward.onClick = OnClickReward;
	}

	void Update()
	{
		// The spin only runs while the random box is visible, which SetGridCircle turns on.
		if (goRandomBox.activeSelf == true)
		{
			if (time < AniTime)
			{
				// Clamping lands time exactly on AniTime, so the equality test below fires once
				// and later frames skip the block.
				time = Mathf.Clamp(time + Time.deltaTime, 0f, AniTime);
				if (0f == (AniTime - time))
				{
					goRandomBox.SetActive(false);
					// Reveals the first entry's object, which ShowReward left inactive for items
					// while AniTime was non-zero.
					if (rewardInfoList[0].type == RewardType.eItem || rewardInfoList[0].type == RewardType.eItemPet)
					{
						rewardInfoList[0].go.SetActive(true);
					}
					OptionView();
				}

				float a = UICore.ClampRate(acRandomBoxCurve.Evaluate(time), 0f, MaxAngle);
				gcRandomBoxGrid.transform.localRotation = Quaternion.Euler(new Vector3(0f, a, 0f));
			}
		}
	}

	private void Add(RewardInfo info)
	{
		// Entries with matching szText are summed and the new info is dropped; for example, two
		// gold rewards of 100 and 50 with the same text become one entry worth 150.
		foreach (RewardInfo temp in rewardInfoList)
		{
			if (temp.szText == info.szText)
			{
				temp.dwValue += info.dwValue;
				return;
			}
		}
		rewardInfoList.Add(info);
	}

	public void AddGold(int gold)
	{
		// Gold is both queued for display and recorded in month data.
		Add(new RewardInfo(RewardType.eGold, gold));
        Managers.FamilyData.child.monthData.AddGold(gold);
	}

    // 아이템 지급
	public void AddItem(int dwItem)
	{
		// Each call adds one item, so repeated calls for an item with the same text raise dwValue
		// instead of adding entries.
		RewardInfo info = new RewardInfo(RewardType.eItem, 1);
		info.SetItem(dwItem);
		Add(info);

        Managers.FamilyData.child.monthData.AddItem(dwItem, 1);
        if (EntityMgr.Instance.playerInventory.GetEmptySlotCount() == 0)
        {
            // 인벤토리 꽉찼을때 빈슬롯이 없을때 우편 조회
            Managers.Packet.sendLoadLetter();
        }
	}

    /// <summary>
    /// Same display entry as AddItem, but skips the month-data record and the full-inventory mail
    /// check.
    /// </summary>
    public void AddItemNoSave(int dwItem)
    {
        RewardInfo info = new RewardInfo(RewardType.eItem, 1);
        info.SetItem(dwItem);
        Add(info);
    }

	public void OpenRandomBox( int dropID, int dwItem )
	{
		RewardInfo info = new RewardInfo(RewardType.eItem, 1);
		info.SetItem(dwItem);
		// The won item is queued like AddItem; the drop table only decides what the spinning grid
		// shows.
		Add(info);

        Managers.FamilyData.child.monthData.AddItem(dwItem, 1);

        GameTableStruct.DROPITEM_TABLE item;
        // If dropID is missing from the table, no animation is set up and the item appears at once
        // in ShowReward.
        if (Managers.table.m_tbl_DropItem.TryGetValue(dropID, out item) == true)
        {
            SetGridCircle(dwItem,
            item.nItemIndex1,
            item.nItemIndex2,
            item.nItemIndex3,
            item.nItemIndex4,
            item.nItemIndex5,
            item.nItemIndex6,
            item.nItemIndex7,
            item.nItemIndex8,
            item.nItemIndex9,
            item.nItemIndex10,
            item.nItemIndex11,
            item.nItemIndex12,
            item.nItemIndex13,
            item.nItemIndex14,
            item.nItemIndex15,
            item.nItemIndex16,
            item.nItemIndex17,
            item.nItemIndex18,
            item.nItemIndex19,
            item.nItemIndex20,
            item.nItemIndex21,
            item.nItemIndex22,
            item.nItemIndex23,
            item.nItemIndex24,
            item.nItemIndex25,
            item.nItemIndex26,
            item.nItemIndex27,
            item.nItemIndex28,
            item.nItemIndex29,
            item.nItemIndex30
            );
        }
	}

    public void AddTiara(int count)
	{
		Add(new RewardInfo(RewardType.eTiara, count));
        // Recorded in month data under a fixed item ID.
        Managers.FamilyData.child.monthData.AddItem(5020001, count);
	}

    // 루비
    public void AddRuby(int count)
    {
        Add(new RewardInfo(RewardType.eRuby, count));
        Managers.FamilyData.child.monthData.AddItem(5000000, count);
    }
	public void AddSociality(int dwValue)
	{
		Add(new RewardInfo(RewardType.eSociality, dwValue));
	}

	public void AddAbility(int dwAbility, int dwValue)
	{
		RewardInfo info = new RewardInfo(RewardType.eAbilty, dwValue);
		// Text comes from the ability name, so rewards for the same ability merge while different
		// abilities stay separate.
		info.SetAbilty(Ability.GetAbilityString(dwAbility));
		Add(info);
	}

	public void AddRouletteCoin(int dwValue)
	{
		Add(new RewardInfo(RewardType.eRouletteCoin, dwValue));
	}

	public void AddEnding(int dwValue)
	{
		Add(new RewardInfo(RewardType.eEnding, dwValue));
	}

	public void AddExp(int dwValue)
	{
		Add(new RewardInfo(RewardType.eExp, dwValue));
	}

	public void ShowReward(string title, OnEndCallback func)
	{
		// Ignored while already showing; queued rewards stay in the list until the popup closes.
		if (gameObject.activeSelf == true)
		{
			return;
		}

		GameObject[] position = null;
		// The entry count picks a layout; with more than three entries the three-slot layout is
		// used, and the loop below stops at its length, so later entries get no display object.
		switch (rewardInfoList.Count)
		{
			case 0: return;
			case 1: position = goPosition1; break;
			case 2: position = goPosition2; break;
			default: position = goPosition3; break;
		}

		clickBtn = func;

		gameObject.SetActive(true);
		labelTitle.text = title;
		for (int iIndex = 0; (iIndex < rewardInfoList.Count) && (iIndex < position.Length); ++iIndex)
		{
			RewardInfo info = rewardInfoList[iIndex];
			switch (info.type)
			{
				case RewardType.eTiara:
				case RewardType.eGold:
				case RewardType.eAbilty:
				case RewardType.eSociality:
                case RewardType.eRuby:
				case RewardType.eRouletteCoin:
					info.go = (GameObject)Instantiate(baseImage.gameObject);
					info.go.SetActive(true);
					info.go.GetComponent<RewardImage>().Set(info);
					break;

				case RewardType.eItem:
					info.go = (GameObject)Instantiate(baseItem.gameObject);
					info.go.GetComponent<RewardItem>().Set(info);
                    // While a box animation is pending the icon stays hidden until Update finishes
                    // the spin.
                    if ( 0f == AniTime )
                    {
                        info.go.SetActive(true);
                    }
					break;

                case RewardType.eItemPet:
                    info.go = (GameObject)Instantiate(baseItemPet.gameObject);
                    info.go.GetComponent<RewardItem>().Set(info);
                    if (0f == AniTime)
                    {
                        info.go.SetActive(true);
                    }
                    break;

				case RewardType.eEnding:
				case RewardType.eExp:
					{
						info.go = (GameObject)Instantiate(baseText.gameObject);
						info.go.SetActive(true);
						UILabel label = info.go.GetComponent<UILabel>();
						label.text = info.szText;
						// The count is appended only above 1: an exp value of 1 shows just the
						// text, while 30 shows "text 30".
						if (info.dwValue > 1)
						{
							label.text += " " + info.dwValue;
						}
					}
					break;
			}

			info.go.transform.parent = gameObject.transform;
			info.go.transform.localPosition = position[iIndex].transform.position;
		}

		// Clears timers from any earlier popup before scheduling. With no box the popup closes
		// after 2 seconds; if the last curve key is at 3 seconds, AniTime is 4, the sound plays at
		// 4 and the close happens at 6.
		CancelInvoke();
		Invoke("InvokeClear", 2f + AniTime);
        // 보상받을때 메달 획득 사운드 나오는 타이밍
        Invoke("ReceiveRewardSnd", AniTime);
	}

    public void ReceiveRewardSnd()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.ReceiveRewardSnd();
        }
    }

	public void InvokeClear()
	{
		// The callback is nulled after use so a click and the timer cannot run it twice.
		if (clickBtn != null)
		{
			clickBtn();
			clickBtn = null;
		}
		// Chat receives the list before it is cleared below.
		UIManager.Inst.ngChatting.RewardMessage( rewardInfoList, labelTitle.text );
		for (int iIndex = 0; iIndex < rewardInfoList.Count; ++iIndex)
		{
			DestroyImmediate(rewardInfoList[iIndex].go);
		}
		rewardInfoList.Clear();

		int Count = gcRandomBoxGrid.transform.childCount;
		// Walks backwards because destroying a child shifts later indices; inactive children are
		// kept.
		for (int i = Count - 1; i >= 0; i--)
		{
			if(gcRandomBoxGrid.transform.GetChild(i).gameObject.activeSelf == true)
				DestroyImmediate(gcRandomBoxGrid.transform.GetChild(i).gameObject);
		}

		gameObject.SetActive(false);
		// Resetting both to zero makes the next popup show items immediately unless OpenRandomBox
		// runs again.
		time = AniTime = 0f;
		if (UIManager.Inst.ngRoomMenu.gameObject.activeSelf == true)
		{
			UIManager.Inst.ngRoomMenu.SetSafeTime();
		}

        goOption.SetActive(false);
        // Stops OptionView from showing a stale item on the next reveal.
        Managers.FamilyData.sLastAddItemInvenSlot = -1;
	}

	private void OnClickReward(GameObject go)
	{
		// Clicks close the popup only once the spin has ended; with no box both values are zero,
		// so any click closes.
		if (time == AniTime)
		{
			InvokeClear();
		}
	}

	private void SetGridCircle(int dwItem, params uint[] dwItemIDs)
	{
		// index ends at the last position matching dwItem, and maxCount counts only non-zero IDs.
		int index = -1;
		int maxCount = 0;
		for (int i = 0; i < dwItemIDs.Length; ++i)
		{
			maxCount += (0 < dwItemIDs[i]) ? 1 : 0;

			if (dwItemIDs[i] == dwItem)
			{
				index = i;
			}
		}

		if (index == -1)
		{
			// The won item is not among the candidates, so no animation runs and AniTime stays
			// zero.
			return;
		}

		goRandomBox.SetActive(true);

		// The animation lasts one second past the curve's last key.
		AniTime = acRandomBoxCurve[acRandomBoxCurve.length - 1].time + 1;
		time = 0f;

		// Each candidate gets an equal slice of a turn. With 8 candidates move is 45; for index 2
		// the final key value is -90/720 = -0.125.
		float move = (360f / maxCount);
		Keyframe key = acRandomBoxCurve[acRandomBoxCurve.length - 1];
		key.value = -(index * move) / 720f;
		// Replaces the last key so the curve ends on the won item's slice.
		int moveid = acRandomBoxCurve.MoveKey(acRandomBoxCurve.length - 1, key);

		for (int i = 0; i < dwItemIDs.Length; ++i)
		{
			if (dwItemIDs[i] == 0)
			{
				continue;
			}

			GameObject go = (GameObject)Instantiate(goRandomBoxItem.gameObject);
			go.SetActive(true);
			go.transform.parent = gcRandomBoxGrid.transform;
			go.GetComponent<RewardItem>().Set((int)dwItemIDs[i], 1);
		}

		// Lays the spawned items out on the circle, then offsets the grid by its start position.
		Vector3 Min = gcRandomBoxGrid.Reposition();
		gcRandomBoxGrid.transform.position = -gcRandomBoxGrid.startPosition;
	}

	private void OptionView()
	{
		// A negative slot means no recently added inventory item to describe.
		if (Managers.FamilyData.sLastAddItemInvenSlot< 0)
			return;

		for (int i = 0; i < 4; ++i)
			labelOption[i].text = string.Empty;

		EquipItem eq;
		if (EntityMgr.Instance.playerInventory.InvenList.TryGetValue(Managers.FamilyData.sLastAddItemInvenSlot, out eq) == false)
			return;

		GameTableStruct.ITEM_TABLE item;
		if (Managers.table.m_tbl_Item.TryGetValue(eq.dwItemID, out item) == false)
			return;

		// Items with a zero bItemRate show no option panel.
		if (item.bItemRate == 0)
			return;

		int OptionCount = 0;

		string strPlus = string.Empty;

		// The four base options fill labels first; random abilities only take whatever labels
		// remain, up to four in total.
		if (item.bBasicOptionType01 != 0)
		{
			// A "+" is added for zero or positive values, while negative values carry their own
			// sign; a value of 5 gives "Name+5 ".
			strPlus = item.IBasicOptionValue01 >= 0 ? "+" : string.Empty;
			labelOption[OptionCount].text = string.Format("{0}{1}{2} ", item.OptionName(item.bBasicOptionType01), strPlus, item.IBasicOptionValue01);
			OptionCount++;
		}
		if (item.bBasicOptionType02 != 0)
		{
			strPlus = item.IBasicOptionValue02 >= 0 ? "+" : string.Empty;
			labelOption[OptionCount].text = string.Format("{0}{1}{2} ", item.OptionName(item.bBasicOptionType02), strPlus, item.IBasicOptionValue02);
			OptionCount++;
		}
		if (item.bBasicOptionType03 != 0)
		{
			strPlus = item.IBasicOptionValue03 >= 0 ? "+" : string.Empty;
			labelOption[OptionCount].text = string.Format("{0}{1}{2} ", item.OptionName(item.bBasicOptionType03), strPlus, item.IBasicOptionValue03);
			OptionCount++;
		}
		if (item.bBasicOptionType04 != 0)
		{
			strPlus = item.IBasicOptionValue04 >= 0 ? "+" : string.Empty;
			labelOption[OptionCount].text = string.Format("{0}{1}{2} ", item.OptionName(item.bBasicOptionType04), strPlus, item.IBasicOptionValue04);
			OptionCount++;
		}
		if (eq.byAbilIndex1 != 0 && OptionCount < 4)
		{
			strPlus = eq.sAblity1 >= 0 ? "+" : string.Empty;
			labelOption[OptionCount].text = string.Format("{0}{1}{2} ", item.OptionName(eq.byAbilIndex1), strPlus, eq.sAblity1);
			OptionCount++;
		}
		if (eq.byAbilIndex2 != 0 && OptionCount < 4)
		{
			strPlus = eq.sAblity2 >= 0 ? "+" : string.Empty;
			labelOption[OptionCount].text = string.Format("{0}{1}{2} ", item.OptionName(eq.byAbilIndex2), strPlus, eq.sAblity2);
			OptionCount++;
		}
		if (eq.byAbilIndex3 != 0 && OptionCount < 4)
		{
			strPlus = eq.sAblity3 >= 0 ? "+" : string.Empty;
			labelOption[OptionCount].text = string.Format("{0}{1}{2} ", item.OptionName(eq.byAbilIndex3), strPlus, eq.sAblity3);
			OptionCount++;
		}
		if (eq.byAbilIndex4 != 0 && OptionCount < 4)
		{
			strPlus = eq.sAblity4 >= 0 ? "+" : string.Empty;
			labelOption[OptionCount].text = string.Format("{0}{1}{2} ", item.OptionName(eq.byAbilIndex4), strPlus, eq.sAblity4);
			OptionCount++;
		}

		bool IsOptionView = true;
		UISprite TempSprite = goOption.GetComponent<UISprite>();
		if (TempSprite != null)
		{
			// Panel height grows with the number of filled labels; with none the panel is hidden.
			// If the object has no UISprite, the panel is shown regardless of the count.
			if (OptionCount == 1)
				TempSprite.height = 70;
			else if (OptionCount == 2)
				TempSprite.height = 110;
			else if (OptionCount == 3)
				TempSprite.height = 155;
			else if (OptionCount == 4)
				TempSprite.height = 200;
			else
				IsOptionView = false;
		}
		goOption.SetActive(IsOptionView);
	}
}
