/*
 * Fills a schedule tooltip from its schedule table entry. It shows the name, the cost, up to six
 * ability changes, a success rate for part-time jobs and education, per-grade progress rows and
 * the highlighted family rank. A missing table entry hides the tooltip. The static rate helpers
 * read the child's current abilities, so they give the rate for the present state.
 */
using UnityEngine;

// 스케줄 툴팁: 이름, 비용, 오르내리는 능력치, 성공률, 등급별 진행(NGScheduleTooltipItem), 가문 등급(NGScheduleTooltipFamily).
public class NGScheduleTooltip : MonoBehaviour
{
	public const string FAIL_COLOR = "[FF5555]";
	private const string SUCCESS_COLOR = "[00FF0E]";

	public UILabel uiLabelName;
	public UILabel uiLabelCost;
	public UILabel uiLabelSuccessRate;
	public UILabel[] uiLabelAbility = new UILabel[6];
	public NGScheduleTooltipItem[] tooltipItem = new NGScheduleTooltipItem[5];
	public NGScheduleTooltipFamily[] tooltipFamily = new NGScheduleTooltipFamily[5];

	public void SetScheduleData(int index, int nDays)
	{
		GameTableStruct.SCHEDULE_TABLE tbl = null;
		if (!Managers.table.m_tbl_Schedule.TryGetValue(index, out tbl))
		{
			gameObject.SetActive(false);
			return;
		}

		uiLabelName.text = tbl.szName;
		if (tbl.bytype == (byte)ScheduleType.Dungeon)
			NGScheduleItem.SetCost(uiLabelCost, tbl.wcost, index);	// 휴식·바캉스는 목록의 줄과 같은 값
		else
			uiLabelCost.text = (tbl.wcost * Mathf.Max(nDays, 1)).ToString();

		SetAbility(0, tbl.byability1, tbl.nminvalue1, tbl.nmaxvalue1);
		SetAbility(1, tbl.byability2, tbl.nminvalue2, tbl.nmaxvalue2);
		SetAbility(2, tbl.byability3, tbl.nminvalue3, tbl.nmaxvalue3);
		SetAbility(3, tbl.byability4, tbl.nminvalue4, tbl.nmaxvalue4);
		SetAbility(4, tbl.byability5, tbl.nminvalue5, tbl.nmaxvalue5);
		SetAbility(5, tbl.byability6, tbl.nminvalue6, tbl.nmaxvalue6);

		int nRate = -1;
		if (tbl.bytype == (byte)ScheduleType.Arbeit)
			nRate = GetAlbaSuccess(tbl.byreqability1, tbl.wreqvalue1, tbl.byreqability2, tbl.wreqvalue2);
		else if (tbl.bytype == (byte)ScheduleType.Education)
			nRate = GetEduSuccess();

		// A rate of -1 means this type has no rate, and the label is blanked. Above 50 uses the
		// success color and 50 or less the fail color, so 50 shows as "[FF5555]50%".
		uiLabelSuccessRate.text = nRate < 0 ? string.Empty : (nRate > 50 ? SUCCESS_COLOR : FAIL_COLOR) + nRate.ToString() + "%";

		// The index carries category and subtype: 20305 gives type 2 and subtype 3.
		int nType = index / 10000;
		int nSubType = (index % 10000) / 100;
		for (int i = 0; i < tooltipItem.Length; i++)
		{
			if (tooltipItem[i] != null)
				tooltipItem[i].SetState(nType, nSubType, i + 1);
		}

		for (int i = 0; i < tooltipFamily.Length; i++)
		{
			if (tooltipFamily[i] != null)
				tooltipFamily[i].SetFamilyRank(i == Managers.FamilyData.FamilyRank - 1);
		}
	}

	private void SetAbility(int nSlot, byte byAbility, int nMin, int nMax)
	{
		if (nSlot >= uiLabelAbility.Length || uiLabelAbility[nSlot] == null)
			return;

		if (byAbility == 0)
		{
			uiLabelAbility[nSlot].text = string.Empty;
			return;
		}

		// The signed format puts a sign on both ends, so min -2 and max 5 read "-2~+5", and zero
		// shows as 0.
		uiLabelAbility[nSlot].text = string.Format("{0} {1:+0;-0;0}~{2:+0;-0;0}", Ability.GetAbilityString(byAbility), nMin, nMax);
	}

	/// <summary>
	/// 아르바이트 성공률: 요구 능력치마다 (현재 / 요구) 비율, 그 평균 (0 ~ 100).
	/// </summary>
	public static int GetAlbaSuccess(byte reqAbil_1, ushort reqValue_1, byte reqAbil_2, ushort reqValue_2)
	{
		int nCount = 0;
		float fSum = 0f;

		if (reqAbil_1 != 0 && reqValue_1 != 0)
		{
			fSum += GetReqRate(reqAbil_1, reqValue_1);
			nCount++;
		}

		if (reqAbil_2 != 0 && reqValue_2 != 0)
		{
			fSum += GetReqRate(reqAbil_2, reqValue_2);
			nCount++;
		}

		// With no requirements, the job rate is 100.
		if (nCount == 0)
			return 100;

		// Abilities at 50 of 100 and 120 of 80 give rates 0.5 and 1 (capped), an average of 0.75,
		// shown as 75.
		return Mathf.RoundToInt(fSum / nCount * 100f);
	}

	private static float GetReqRate(byte reqAbil, ushort reqValue)
	{
		object value = Managers.FamilyData.child.ability.GetAbility(reqAbil);
		if (value == null)
			return 0f;

		// Having more than required counts as 1, so surplus ability cannot lift the rate above
		// 100.
		return Mathf.Clamp01(System.Convert.ToSingle(value) / reqValue);
	}

	/// <summary>
	/// 교육 성공률: 스트레스가 최대치에 가까울수록 떨어진다 (0 ~ 100).
	/// </summary>
	public static int GetEduSuccess()
	{
		object value = Managers.FamilyData.child.ability.GetAbility(AbilityType.Stress);
		if (value == null)
			return 100;

		int nMax, nType;
		NGEstimate.AbilityMax(AbilityType.Stress, out nMax, out nType);

		// Stress 30 of a max of 100 gives 70; stress at or over the max gives 0.
		return Mathf.RoundToInt((1f - Mathf.Clamp01(System.Convert.ToSingle(value) / nMax)) * 100f);
	}
}
