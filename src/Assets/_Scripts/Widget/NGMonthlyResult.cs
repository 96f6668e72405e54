/*
 * Monthly settlement panel. Show(true) fills in the child's body figures, the body-type gauge,
 * blood-type text, month title and family result cap. It then calls UpdateInfo, which loads the
 * month data and builds ability and item reward rows. UpdateInfo also captures the four totals and
 * finally clears the month data. Update then counts those totals up one label at a time, each over
 * fAniDeltaStart seconds. OnClose removes the rows, advances the dialog queue, hides the panel and
 * queues tutorial, special-purchase and salary follow-ups depending on the child's date.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NGMonthlyResult : MonoBehaviour
{
	public UILabel labelTitle;
	public UILabel labelIncome;
	public UILabel labelExpenditure;
	public UILabel labelFamilyPoint;
	public UILabel labelSum;
	public UILabel labelBlood;
	public UILabel labelBodyType;
	public UILabel labelBloodName;
	public StatusDetailItem itemHeight;
	public StatusDetailItem itemWeight; 
	public StatusDetailItem itemBreast;
	public StatusDetailItem itemWaist;
	public StatusDetailItem itemHip;
	public UISprite sprWeight;
	
	public UIScrollView scrollviewAbility;
	public UIScrollView scrollviewItem;
	public UIGrid gridAbility;
	public UIGrid gridItem;
	public RewardAbility baseRewardAbility;
	public RewardItem baseRewardItem;
	/// <summary>
	/// Reward rows created by UpdateInfo; ClearList destroys them.
	/// </summary>
	private List<RewardAbility> listAbility = new List<RewardAbility>();
	private List<RewardItem> listItem = new List<RewardItem>();
	
	/// <summary>
	/// Totals captured by UpdateInfo that Update animates from zero into the labels.
	/// </summary>
	private int daltaIncome;
	private int daltaExpense;
	private int daltaSum;
	private int daltaFamily;
	
	private const float fAniDeltaStart = 0.5f;
	private float fAniDelta;
	/// <summary>
	/// Index of the label currently counting up, 0-3 in order: income, expense, sum, family point.
	/// A value of 4 means done.
	/// </summary>
	private int nAniDelta = 0;
	
	/// <summary>
	/// Stays 1 when the family rank has no row in the family table.
	/// </summary>
	private uint dwFamilyResultMax = 1;



	void Start ()
	{
		
	}
	
	public void InitInfo()
	{
		itemHeight.labelTitle.text = StringDefine.Get(10073); //신장
		itemWeight.labelTitle.text = StringDefine.Get(4009); //체중
		itemBreast.labelTitle.text = StringDefine.Get(10071); //가슴
		itemWaist.labelTitle.text = StringDefine.Get(4008); //허리
		itemHip.labelTitle.text = StringDefine.Get(4010); //엉덩이
	}

	
	public void Show (bool bShow)
	{


		gameObject.SetActive (bShow);
		UIManager.Inst.ShowUI (UIManager.NGType.MonthlyResult, bShow);
		UIManager.Inst.SetEscClose (UIManager.NGType.MonthlyResult, bShow, OnClose);
		// Hiding also hides the RewardBox and skips all data work.
		if (!bShow) {
			UIManager.Inst.ShowUI(UIManager.NGType.RewardBox, false);
			return;
		}
		
		// Resets both scroll views to their start before new rows are added.
		UICommon.SetDragAmount (scrollviewAbility, 0.0f, 0.0f);
		UICommon.SetDragAmount (scrollviewItem, 0.0f, 0.0f);
		
		ChildData child = Managers.FamilyData.child;
		if (child != null) {
			// Height, bust and hip abilities are divided by 100, and weight by 1000. Each is
			// truncated to an int for display.
			float fHeight = (int)child.ability.GetAbility (PlayerData.ABILITY_TYPE.HEIGHT) * 0.01f;
			float fWeight = (int)child.ability.GetAbility (PlayerData.ABILITY_TYPE.WEIGHT) * 0.001f;
			itemHeight.Set (StringDefine.Get(10073), (int)fHeight, 171);
			itemWeight.Set (StringDefine.Get(4009), (int)fWeight, 80);
			itemBreast.Set (StringDefine.Get(10071), (int)((int)child.ability.GetAbility (PlayerData.ABILITY_TYPE.BUST) * 0.01f), 127);
			itemWaist.Set (StringDefine.Get(4008), child.Waist, 78);
			itemHip.Set (StringDefine.Get(4010), (int)((int)child.ability.GetAbility (PlayerData.ABILITY_TYPE.HIP) * 0.01f), 127);
			
			// Weight is compared with (height - 100) * 0.85. For height 160 and weight 51 the
			// ratio is 51 / 51 = 1.0, which falls in the middle band and gives a fill of 0.4 +
			// (0.1 / 0.2) * 0.32 = 0.56.
			float fBMI = fWeight / ((fHeight - 100) * 0.85f);
			// Bands map to gauge ranges: below 0.9 fills 0-0.4, 0.9-1.1 fills 0.4-0.72, and above
			// 1.1 starts at 0.72 and reaches 1.0 at a ratio of 1.3.
			if (fBMI < 0.9f) {
				labelBodyType.text = StringDefine.Get(213);
				sprWeight.fillAmount = (fBMI / 0.9f) * 0.4f;
			} else if (fBMI > 1.1f) {
				labelBodyType.text = StringDefine.Get(215);
				sprWeight.fillAmount = 0.72f + ((fBMI - 1.1f) / 0.2f) * 0.28f;
			} else {
				labelBodyType.text = StringDefine.Get(214);
				sprWeight.fillAmount = 0.4f + ((fBMI - 0.9f) / 0.2f) * 0.32f;
			}
			
			labelBloodName.text = string.Format (StringDefine.Get (24), Managers.FamilyData.child.BloodName ());
			// The bracketed hex codes are NGUI color tags. A blood value outside the four cases
			// leaves the previous text.
			switch (child.blood) {
			case (int)ChildConditionType.A:
				labelBlood.text = string.Format ("{0} [0000ff]+3\n[ffffff]{1} [ff0000]+2", StringDefine.Get(10006), StringDefine.Get(10010));
				break;
			case (int)ChildConditionType.B:
				labelBlood.text = string.Format ("{0} [0000ff]-2", StringDefine.Get(10010));
				break;
			case (int)ChildConditionType.AB:
				labelBlood.text = StringDefine.Get(70);
				break;
			case (int)ChildConditionType.O:
				labelBlood.text = string.Format ("{0} [0000ff]+2", StringDefine.Get(10009));
				break;
			}
			
			// The title shows the previous month, so a current Month of 1 wraps to 12.
			int nShowMonth = child.curDate.Month - 1;
			if (nShowMonth == 0) {
				nShowMonth = 12;
			}			
			labelTitle.text = string.Format (StringDefine.Get(17), nShowMonth);
			

			dwFamilyResultMax = 1;
			GameTableStruct.PMO_FAMILY_TABLE outfamilyrank = null;
			if( Managers.table.m_tbl_Family.TryGetValue((int)Managers.FamilyData.FamilyRank, out outfamilyrank) )
			{
				dwFamilyResultMax = outfamilyrank.dwFamilyResultMax;
			}
			
		}
		
		// Animation state and labels are reset before UpdateInfo, so each label starts blank and
		// counts up from zero.
		nAniDelta = 0;
		fAniDelta = fAniDeltaStart;
		labelIncome.text = string.Empty;
		labelExpenditure.text = string.Empty;
		labelSum.text = string.Empty;
		labelFamilyPoint.text = string.Empty;
		UpdateInfo ();

		// Setting this flag makes NGMonthlyQuest.SetQuest send the request rather than build rows.
		Managers.FamilyData.bUpdateMainQuestReq = true;
		Managers.FamilyData.MainQuestReq ();

		// 월정산 아이템 튜토리얼
		if (Managers.FamilyData.IsTutorial (10)) {
			// Passing true includes inactive panels, so every child panel is raised to dialog
			// depth.
			UIPanel[] panellist = gameObject.GetComponentsInChildren<UIPanel>(true);
			if( panellist != null)
			{
				foreach(UIPanel panel in panellist)
				{
					panel.depth = (int)UI_DEPTH.DIALOG;
				}
			}

		}
	}
	
	void Update ()
	{
		// Stops touching the labels once all four have finished.
		if (nAniDelta >= 4) {
			return;
		}
		fAniDelta -= Time.deltaTime;
		fAniDelta = Mathf.Clamp (fAniDelta, 0.0f, fAniDeltaStart);
		// The rate grows from 0 to 1 over 0.5 s. After 0.25 s with daltaIncome 200 the rate is
		// 0.5, and the label shows "+100".
		float fDeltaRate = (fAniDeltaStart - fAniDelta) / fAniDeltaStart;
		switch (nAniDelta) {
		case 0:
			// The format puts a "+" before positive values and a "-" before negative ones, and
			// shows zero as "0".
			labelIncome.text = string.Format ("{0:+0;-0;0;}", (int)(daltaIncome * fDeltaRate));
			break;
		case 1:
			labelExpenditure.text = string.Format ("{0:+0;-0;0;}", (int)(daltaExpense * fDeltaRate));
			break;
		case 2:
			labelSum.text = string.Format ("{0:+0;-0;0;}", (int)(daltaSum * fDeltaRate));
			break;
		case 3:
			labelFamilyPoint.text = string.Format ("{0:+0;-0;0;}", (int)(daltaFamily * fDeltaRate));
			break;
		}
		// The clamp lets the timer reach exactly 0, so this equality check fires. It then rearms
		// the timer for the next label.
		if (fAniDelta == 0) {
			fAniDelta = fAniDeltaStart;
			nAniDelta++;
		}
	}

	// 새로 월정산 리스트갱신
	void UpdateInfo ()
	{
		MonthData monthData = Managers.FamilyData.child.monthData;
		// Load takes the field by ref and works on a local copy, which is the one read below;
		// changes are not written back to the child.
		MonthData.Load (ref monthData);

		MonthData monthDelta = monthData.GetMonthDelta();

		// Removes rows from any earlier showing before new ones are added.
		ClearList ();
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.STAMINA, monthData.LastStamina, monthDelta.LastStamina);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.STRENGTH, monthData.LastStrength, monthDelta.LastStrength);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.INTELLIGENCE, monthData.LastIntelligence, monthDelta.LastIntelligence);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.GRACE, monthData.LastGrace, monthDelta.LastGrace);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.CHARM, monthData.LastCharm, monthDelta.LastCharm);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.MORALITY, monthData.LastMorality, monthDelta.LastMorality);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.FAITH, monthData.LastFaith, monthDelta.LastFaith);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.DESTINY, monthData.LastDestiny, monthDelta.LastDestiny);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.SENSITIVITY, monthData.LastSensitivity, monthDelta.LastSensitivity);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.STRESS, monthData.LastStress, monthDelta.LastStress);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.ATTACKSKILL, monthData.LastAttackskill, monthDelta.LastAttackskill);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.ATTACKPOWER, monthData.LastAttackpower, monthDelta.LastAttackpower);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.DEFENCE, monthData.LastDefence, monthDelta.LastDefence);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.MAGICSKILL, monthData.LastMagicskill, monthDelta.LastMagicskill);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.MAGICPOWER, monthData.LastMagicpower, monthDelta.LastMagicpower);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.MAGICDEFENCE, monthData.LastMagicdefence, monthDelta.LastMagicdefence);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.MANNER, monthData.LastManner, monthDelta.LastManner);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.ART, monthData.LastArt, monthDelta.LastArt);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.SPEECH, monthData.LastSpeech, monthDelta.LastSpeech);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.COOK, monthData.LastCook, monthDelta.LastCook);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.CLEANING, monthData.LastCleaning, monthDelta.LastCleaning);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.PERSONALITY, monthData.LastPersonality, monthDelta.LastPersonality);
		AddRewardAbility ((int)PlayerData.ABILITY_TYPE.MOTHERHOOD, monthData.LastMotherhood, monthDelta.LastMotherhood);
		// Reposition lays out the newly parented rows in the grid.
		gridAbility.Reposition ();

		foreach (var data in monthData.listItem) {
			AddRewardItem (data);
		}
		gridItem.Reposition ();
		
		daltaIncome = monthData.income;
		daltaExpense = monthData.expense;
		// The sum adds expense to income as stored. Its color follows the income color when the
		// sum is at least 0, and the expenditure color otherwise.
		daltaSum = daltaIncome + daltaExpense;
		daltaFamily = monthDelta.LastFamilyPoint;
		
		if (daltaSum >= 0) {
			labelSum.color = labelIncome.color;
		} else {
			labelSum.color = labelExpenditure.color;
		}

		// Clears the month data only after every value above has been read from it.
		MonthData.Clear( ref Managers.FamilyData.child.monthData );
		

	}
	
	void AddRewardAbility(int abilityType, int nValue, int nDelta)
	{
		// Abilities that did not change this month get no row.
		if (nDelta == 0)
			return;
		
		RewardAbility obj = (RewardAbility)Instantiate (baseRewardAbility);
		obj.transform.parent = gridAbility.transform;
		obj.gameObject.SetActive (true);
		// The type is padded to two digits, so type 7 gives "AbilityType07".
		obj.name = "AbilityType" + abilityType.ToString ("00");
		obj.Set (abilityType, nValue, nDelta);
		listAbility.Add (obj);
	}

	void AddRewardItem(MonthData.DataValue dataValue)
	{
		RewardItem obj = (RewardItem)Instantiate (baseRewardItem);
		obj.transform.parent = gridItem.transform;
		obj.gameObject.SetActive (true);
		// The item type is padded to eight digits in the row name.
		obj.name = "RewardItem" + dataValue.Type.ToString ("00000000");
		obj.Set (dataValue.Type, dataValue.Value);
		listItem.Add (obj);
	}

	/// <summary>
	/// Clears the rows and advances the dialog queue before hiding. The follow-up dialogs below are
	/// queued after the panel is closed.
	/// </summary>
	public void OnClose()
	{
		ClearList ();
		Managers.uiDialog.NextData ();
		Show (false);
		
		if( Managers.FamilyData.nTutorialStep == 9 )
		{//가족 자격 획득 후 OK 누르면 튜토리얼 툴팁 출력
		UIManager.Inst.ngTutorial.DialogSetting ();
		}

		if( UIManager.Inst.ngSpecialPurchase != null )
		{
			UIManager.Inst.ngSpecialPurchase.OpenSpecialPurchase ();
		}

		// On October 1 it clears the monthly stat container and queues the "Salary" dialog.
		if (Managers.FamilyData.child.curDate.Month == 10) {
			if (Managers.FamilyData.child.curDate.Day == 1) {
				Managers.FamilyData.child.monthlyStatContainer.Clear();
				Managers.uiDialog.SetDialog ("Salary",  DialogExcuteType.AddExcute);
			}
		}
		
		// On the first day of any month with salary still owed, it queues "Salary_ok" and sets
		// OnSalaryEnd to run when that dialog ends.
		if (Managers.FamilyData.child.curDate.Day == 1 && Managers.FamilyData.nRemainSalary > 0) {
			Managers.uiDialog.SetDialogEndFunc (OnSalaryEnd);
			Managers.uiDialog.SetDialog ("Salary_ok", DialogExcuteType.AddExcute);
		}
		
		
	}
	
	void OnSalaryEnd()
	{
		// Opens an OK box showing the remaining salary amount; RemaimSalary receives the result.
		NGMessageBox.Inst.Open (StringDefine.Get (4536), Managers.FamilyData.nRemainSalary.ToString () + StringDefine.Get (1054), NGMessageBox.eMessageBoxType.okey, RemaimSalary);
	}
	
	static void RemaimSalary(NGMessageBox.eMessageBoxType param)
	{
		// OK moves nSalarygold into gold, refreshes the storage and shop views, and zeroes the
		// remaining salary. Any other result leaves both values as they are.
		if (param == NGMessageBox.eMessageBoxType.okey) {
			if (Managers.FamilyData.nSalarygold > 0) {
				Managers.FamilyData.gold += Managers.FamilyData.nSalarygold;
				Managers.FamilyData.nSalarygold = 0;
				UIManager.Inst.ngStorage.UpdateInfo ();
				UIManager.Inst.ngShop.UpdateInfo ();
			}
			Managers.FamilyData.nRemainSalary = 0;
		}
	}
	
	void ClearList()
	{
		// Destroys each row's GameObject, then empties both lists so a later call finds nothing to
		// destroy.
		foreach (var data in listAbility) {
			Destroy (data.gameObject);
		}
		foreach (var data in listItem) {
			Destroy (data.gameObject);
		}
		listAbility.Clear ();
		listItem.Clear ();
	}
}
