/*
 * UIAbility holds an ability's displayed value together with a list of per-day changes. OneStep
 * steps through those changes, adding each to delta and pushing value plus delta to the buff
 * display for four abilities matched by their localized name. addDailyValue appends a change and
 * updates the running total and the rate against the daily maximum. AblilityValue and
 * ScheduleAbility only carry type and value fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAbility
{
	int maxDailyValue;
	List<float> listDailyValue = new List<float>();
	float totalDailyValue;  //DailyValue의 총합
	float rateDailyValue;    //MaxDailyValue에 대한 DailyValue의 총합 RATE
	
	public short				additionalBuffAbility;	//버프로 인해 상승하는 능력치의 양

	float min, max;
	public float value;
	/// <summary>
	/// Starts at -1, so the first OneStep reads entry 0.
	/// </summary>
	int curDaily;

	public byte byAbilityType;
	public string name;

	public float delta;

	public UIAbility(string name, int value)
	{
		this.name = name;
		this.value = value;
		maxDailyValue = 100;
		byAbilityType = 0;
		
		SetMinMax();
		
		delta = 0.0f;
		curDaily = -1;
		totalDailyValue = 0;
		listDailyValue.Clear();
	}
	
	public UIAbility(AblilityValue av)
	{
		// The display name comes from string table entry 10000 plus the ability type.
		this.name = Managers.table.m_tbl_String[10000 + av.byAbilityType].szText;
		this.value = GetAbilityValue(av.byAbilityType);
		maxDailyValue = av.nValueMax;
		byAbilityType = av.byAbilityType;
		
		SetMinMax();
		
		delta = 0.0f;
		curDaily = -1;

		totalDailyValue = 0;
		listDailyValue.Clear();
	}


	public float TotalDailyValue { get { return totalDailyValue; } }
	public float RateDailyValue { get { return rateDailyValue; } }

	public float curDailyDelta
	{
		get { return listDailyValue[curDaily]; }
	}

	/// <summary>
	/// Zeroes each entry but keeps the list length, the total and the rate unchanged.
	/// </summary>
	public void ClearDailyValue()
	{
		for (int i = 0; i < listDailyValue.Count; ++i)
			listDailyValue[i] = 0f;
	}

	/// <summary>
	/// Types below 71 are read as short values, and types 71 to 74 are scaled by 0.001. Any other
	/// type gives 0.
	/// </summary>
	float GetAbilityValue(byte byType)
	{
		float fValue = 0.0f;
		if(byType < 71)
			fValue = (short)Managers.FamilyData.child.ability.GetAbility(byType);
		else if(byType > 70 && byType < 75)
			fValue = (int)Managers.FamilyData.child.ability.GetAbility(byType) * 0.001f;

		return fValue;
	}

	/// <summary>
	/// The index stops at the last entry, so further calls add the last day's value again.
	/// </summary>
	public void OneStep()
	{
		//다음 값으로..
		if (listDailyValue.Count > (curDaily + 1))
			++curDaily;

		delta += listDailyValue[curDaily];
		//델타값 표시
		if (UIManager.Inst.ngBuff != null)
		{
			if (name == StringDefine.Get(10010))
				UIManager.Inst.ngBuff.UpdateScheduleStatesStress(value + delta);
			else if (name == StringDefine.Get(10001))
				UIManager.Inst.ngBuff.UpdateScheduleStatesHP(value + delta);
			else if (name == StringDefine.Get(10006))
				UIManager.Inst.ngBuff.UpdateScheduleStatesMoral(value + delta);
			else if (name == StringDefine.Get(10007))
				UIManager.Inst.ngBuff.UpdateScheduleStatesFaith(value + delta);
		}

		SetMinMax();
	}

	public void addDailyValue(float _value)
	{
		listDailyValue.Add(_value);
		totalDailyValue += _value;
		
		// The rate is the total against the maximum over all days. For example, entries of 80 and
		// 70 with a maximum of 100 give 150/200 = 0.75.
		rateDailyValue = totalDailyValue / ((float)maxDailyValue * listDailyValue.Count);
	}

	/// <summary>
	/// Brackets value, not value plus delta, in a band 100 wide: 257 gives min 200 and max 300.
	/// </summary>
	void SetMinMax()
	{
		min = (int)(value / 100) * 100;
		max = min + 100;
	}
}

public class AblilityValue
{
	public byte byAbilityType;
	public float fValue;
	public int nValueMax;

	public AblilityValue(byte byAbilityType, float fValue, int nValueMax)
	{
		this.byAbilityType = byAbilityType;
		this.fValue = fValue;
		this.nValueMax = nValueMax;
	}
}

public class ScheduleAbility
{
	public byte byAbilityType;
	public int nMinValue;
	public int nMaxValue;
}
