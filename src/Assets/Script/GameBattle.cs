using UnityEngine;
using System.Collections.Generic;

// 턴 전투 상태 (전투 존, 축제의 전투 과목): 서버의 전투 패킷으로 양쪽 HP/MP 와 딸의 동작을 맞춘다.
public class GameBattle : MonoBehaviour
{
	public const int PLAYER = 0;
	public const int MONSTER = 1;

	protected BattleInfo[] battleInfo = new BattleInfo[2];
	protected bool bBattle = false;
	protected byte byTurnIndex = 0;
	protected byte byLastResult = 0;

	protected virtual void Awake()
	{
		ResetBattle();
	}

	protected virtual void Update()
	{
		foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
			en.Update();
	}

	protected virtual void FixedUpdate()
	{
		foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
			en.FixedUpdate();
	}

	public void ResetBattle()
	{
		for (int i = 0; i < battleInfo.Length; ++i)
			battleInfo[i] = new BattleInfo();
		bBattle = false;
		byTurnIndex = 0;
		byLastResult = 0;
	}

	protected void PlayMyAnimation(string szAni, WrapMode wrapMode)
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null)
			myself.PlayAnimation(szAni, true, wrapMode, true);
	}

	// 내 쪽 HP/MP 를 딸 데이터에 반영한다.
	protected void SetBattleInfo(BattleInfo[] arr)
	{
		for (int i = 0; i < battleInfo.Length && arr != null && i < arr.Length; ++i)
		{
			if (arr[i] == null)
				continue;
			battleInfo[i] = arr[i];
			if (arr[i].dwSid == EntityMgr.Instance.MySocketID || i == PLAYER)
			{
				Managers.FamilyData.child.dwHP = arr[i].dwCurHP;
				Managers.FamilyData.child.dwMP = arr[i].dwCurMP;
			}
		}
	}

	public virtual void ParserBattleStart(revPck_BattleStart pck)
	{
		bBattle = true;
		byTurnIndex = 0;
		if (UIManager.Inst.ngBattle != null)
			UIManager.Inst.ngBattle.gameObject.SetActive(true);
		PlayMyAnimation("Gact_Att_Ready", WrapMode.Loop);
	}

	public virtual void ParserBattleNewState(revPck_BattleNewState pck)
	{
		bBattle = pck.byBattleState == 1;
		SetBattleInfo(pck.battleArr);
		if (bBattle)
			PlayMyAnimation("Gact_Att_Ready", WrapMode.Loop);
	}

	public virtual void ParserBattleAction(revPck_BattleAction pck, byte attackType)
	{
		++byTurnIndex;
		PlayMyAnimation("Gact_Edu_Fight", WrapMode.Once);
		if (EntityMgr.Instance.TargetEntity != null)
			EntityMgr.Instance.TargetEntity.ActionChange("Mact_Damage", true);
	}

	public virtual void ParserBattleItemUse(revPck_BattleItemUse pck)
	{
		SetBattleInfo(pck.battleArr);
		PlayMyAnimation("Gact_Att_Item", WrapMode.Once);
	}

	public virtual void ParserBattleRestore(int dwHP, int dwMP)
	{
		battleInfo[PLAYER].dwCurHP = dwHP;
		battleInfo[PLAYER].dwCurMP = dwMP;
		Managers.FamilyData.child.dwHP = dwHP;
		Managers.FamilyData.child.dwMP = dwMP;
	}

	// 1: 승리
	public virtual void ParserBattleEnd(byte byResult)
	{
		bBattle = false;
		byLastResult = byResult;
		PlayMyAnimation(byResult == 1 ? "Gact_Att_Win" : "Gact_FEmo_039_Tired", WrapMode.Once);
		if (UIManager.Inst.ngBattle != null)
			UIManager.Inst.ngBattle.gameObject.SetActive(false);
	}
}
