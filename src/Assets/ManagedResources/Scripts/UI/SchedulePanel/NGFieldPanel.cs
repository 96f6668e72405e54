/*
 * Drives the four region tabs above the field list. SelectChanged highlights the chosen tab button
 * and, for each of the four NGFieldItem slots, sets the region and recomputes the boss icon, the
 * clear mark and whether the entry can be picked, using Managers.FamilyData. Slot i is treated as
 * stage i of the selected region. Enabling the panel always resets it to BT_EAST.
 */
using UnityEngine;

public class NGFieldPanel : MonoBehaviour {
	private const int MAX_FIELD_COUNT = 4;
	private const string SELECT_SPRITE = "MiniButton03";
	private const string DESELECT_SPRITE = "MiniButton02";

	/// <summary>
	/// The array index doubles as the stage number in BossStage; both arrays are expected to hold
	/// MAX_FIELD_COUNT entries.
	/// </summary>
	public NGFieldItem[] fieldItems = new NGFieldItem[MAX_FIELD_COUNT];
	public UISprite[] fieldBtnSprite = new UISprite[MAX_FIELD_COUNT];

	/// <summary>
	/// Values 0 to 3 match the fieldBtnSprite indices and the hundreds part of the schedule indices
	/// read by NGFieldItem.
	/// </summary>
	public enum BT
	{
		BT_EAST = 0,
		BT_WEST,
		BT_SOUTH,
		BT_NORTH,
	}

	void Start () {
	}

    void OnEnable()
    {
        SelectChanged(BT.BT_EAST);
    }

	/// <summary>
	/// 지역 선택에 대한 함수.
	/// </summary>
	/// <param name="sel"></param>
	public void SelectChanged(BT sel)
	{
		ChangeBtnSprite(sel);
		
		for(int i=0; i<MAX_FIELD_COUNT; i++)
		{
			NGFieldItem field = fieldItems[i];
			if(field != null)
			{
				field.selectedBT = sel;
                BossStage(field, i, sel);
			}
		}
	}

	private void ChangeBtnSprite(BT sel)
	{
		for(int i=0; i<MAX_FIELD_COUNT; i++)
		{
			// No null check here, so every fieldBtnSprite entry must be assigned.
			if((int)sel == i)
				fieldBtnSprite[i].spriteName = SELECT_SPRITE;
			else
				fieldBtnSprite[i].spriteName = DESELECT_SPRITE;
		}
	}
	
	/// <summary>
	/// 보스 클리어 판단식.
	/// </summary>
	/// <param name="fieldItem">필드 아이템.</param>
    /// <param name="stage">스테이지</param>
    /// <param name="sel">어떤 탭인가?</param>
    private void BossStage(NGFieldItem fieldItem, int stage, BT sel)
	{
        byte byLow = 0;
        byte byHigh = 0;

        fieldItem.SetBossIcon(stage);
        fieldItem.SetFieldIcon();
        fieldItem.SetFieldName();

        if (sel == BT.BT_EAST)
        {
            // Progress is read only once byMaxArea reaches this region; otherwise byLow and byHigh
            // stay 0, so every stage shows not cleared and is disabled.
            if (Managers.FamilyData.byMaxArea >= 1)
            {
                byLow = Managers.FamilyData.byStage1;
                byHigh = Managers.FamilyData.byStage2;
            }

            // nSubType follows the tab, so NGFieldItem.SetSchedule adds 0, 100, 200 or 300 to its
            // index.
            fieldItem.nSubType = 0;
        }
        else if (sel == BT.BT_WEST)
        {
            if (Managers.FamilyData.byMaxArea >= 2)
            {
                byLow = Managers.FamilyData.byStage2;
                byHigh = Managers.FamilyData.byStage3;
            }

            fieldItem.nSubType = 1;
        }
        else if (sel == BT.BT_SOUTH)
        {
            if (Managers.FamilyData.byMaxArea >= 3)
            {
                byLow = Managers.FamilyData.byStage3;
                byHigh = Managers.FamilyData.byStage4;
            }

            fieldItem.nSubType = 2;
        }
        else if (sel == BT.BT_NORTH)
        {
            if (Managers.FamilyData.byMaxArea >= 4)
            {
                byLow = Managers.FamilyData.byStage4;
                byHigh = Managers.FamilyData.byStage5;
            }

            fieldItem.nSubType = 3;
        }

        // E.g. stage 1 with byLow 3 and byHigh 0: 3 > 2 gives the clear mark; byLow 1 never counts
        // as cleared on its own, and any non-zero byHigh marks every stage cleared. The names
        // match NGFieldItem's clear and not-clear constants.
        if ((byLow != 1 && byLow > (stage + 1)) || byHigh != 0)
            fieldItem.bossState.spriteName = "MUI_schedulelmark02";
        else
            fieldItem.bossState.spriteName = "MUI_schedulelmark01";

        // Stage i can be picked once byLow is at least i + 1; byLow 0 disables all four.
        fieldItem.FieldEnable((byLow >= (stage + 1)) ? true : false);
	}

	public void OnClick1()
	{
        // Each tab handler plays the button sound, then reselects with its own region.
        Managers.Audio.PushButtonSnd();
		SelectChanged(BT.BT_EAST);
	}

	public void OnClick2()
	{
        Managers.Audio.PushButtonSnd();
        SelectChanged(BT.BT_WEST);
	}

	public void OnClick3()
	{
        Managers.Audio.PushButtonSnd();
        SelectChanged(BT.BT_SOUTH);
	}

	public void OnClick4()
	{
        Managers.Audio.PushButtonSnd();
        SelectChanged(BT.BT_NORTH);
	}

	public void DeSelectAll()
	{
		for(int i=0; i<fieldItems.Length; i++)
		{
			if(fieldItems[i] != null)
				fieldItems[i].SetSelect(false);
		}
	}
}
