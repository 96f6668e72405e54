using UnityEngine;

// 수확제: 방에서 대화 스크립트로 축제를 신청하고(GameRoom), 축제 중 이벤트와 보상을 처리한다(GameFestival).
public class UIFestival
{
	const byte FESTIVAL_ZONE_TYPE = 6;

	// 대화 "Festival/event/종류". 방에서는 축제 신청, 축제 중에는 과목 이벤트.
	// 서버 응답을 기다려야 하면 true (대화를 멈춘다)
	public bool funcFestivalEvent(string strid)
	{
		if (Managers.Procedure.CurrentStateType == typeof(GameFestival))
			return UIManager.Inst.ngFestival != null && UIManager.Inst.ngFestival.funcFestivalEvent(strid);

		// 과목 고르기 창: 고른 과목을 신청하면 서버가 신청 결과(TgCheck)를 보낸다
		if (strid == "subject")
		{
			UIManager.Inst.LoadFestivalSubject(true);
			return false;
		}

		byte byType;
		if (!byte.TryParse(strid, out byType) || byType == 0)
			return false;

		Managers.Packet.SendTgCheck(byType);
		return true;
	}

	// 신청 결과: 성공이면 상대 축제 종류를 받고 축제 존으로 간다.
	public void SendRunFestivalPck(byte byResult, byte byType)
	{
		if (byResult != 1)
		{
			// 대화로 신청했으면 멈춘 대화를 잇고, 과목 창으로 신청했으면 새 대화를 연다
			bool bWaiting = Managers.uiDialog.active;
			Managers.uiDialog.SetDialog("Festival_fail", DialogExcuteType.AddExcute);
			if (bWaiting)
				Managers.uiDialog.NextData();
			return;
		}

		Managers.FamilyData.child.festivalType = byType;
		FestivalData.festivalType = (FestivalType)byType;
		Managers.Packet.SendTgRivalType();
		Managers.uiDialog.EndDialog();

		foreach (GameTableStruct.ZONE_TABLE zone in Managers.table.m_tbl_Zone.Values)
		{
			if (zone.byZoneType == FESTIVAL_ZONE_TYPE)
			{
				Managers.Procedure.ZoneChange((short)zone.zoneid, 0);
				return;
			}
		}
	}

	// 상대가 아직 축제를 고르는 중
	public void funcFestival()
	{
		Managers.uiDialog.SetDialog("Festival_rival_wait", DialogExcuteType.AddExcute);
	}

	// 축제 보상
	public void Reward(revPck_TgReward rp)
	{
		Managers.FamilyData.pckSimuationReward = rp;
		Managers.uiDialog.SetDialog("Festival_reward", DialogExcuteType.AddExcute);
	}
}
