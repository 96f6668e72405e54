using UnityEngine;

// 수확제 한 과목(전투, 그림, 춤, 요리)의 창: 참가자 목록, 순위표, 심사위원의 말.
// 대화 스크립트의 "Festival/event/<id>" 가 FestivalEvent 로 들어온다:
//   entry: 참가자 목록을 보인다
//   start: 과목을 시작한다 (서버의 순위가, 전투 과목은 전투의 끝도 올 때까지 대화를 멈춘다)
//   rank : 순위표를 보인다
//   end  : 창을 닫고 축제를 끝낸다
public class UIFestivalSubject : MonoBehaviour
{
	public UILabel labelSubject;
	public UILabel labelRival;
	public GameObject goEntry;
	public GameObject goRanking;
	public AthleteItem[] athleteItems;
	public AppraiserItem[] appraiserItems;

	[HideInInspector]
	public bool isRival = false;

	[HideInInspector]
	public int nFirstPlace = 0;
	[HideInInspector]
	public int nSecondPlace = 0;
	[HideInInspector]
	public int nMyPlace = 0;

	int nWaitResult = 0;	// 대화를 잇기 전에 기다리는 결과의 수

	// 과목의 심사 대사
	public void Load()
	{
		Managers.uiDialog.LoadSpeech((int)FestivalData.festivalType);
	}

	public void Init()
	{
		nWaitResult = 0;
		nFirstPlace = 0;
		nSecondPlace = 0;
		nMyPlace = 0;

		labelSubject.text = FestivalData.GetSubjectString(FestivalData.festivalType);
		labelRival.text = isRival ? FestivalData.GetRivalName(FestivalData.festivalType) : string.Empty;

		foreach (AthleteItem item in athleteItems)
			item.Init();

		goEntry.SetActive(false);
		goRanking.SetActive(false);
	}

	// true 면 대화를 멈추고 결과를 기다린다
	public bool FestivalEvent(string strid)
	{
		switch (strid)
		{
		case "entry":
			ShowEntry();
			return false;
		case "start":
			nWaitResult = (FestivalData.festivalType == FestivalType.BATTLE) ? 2 : 1;
			if (FestivalData.festivalType == FestivalType.BATTLE)
				Managers.Packet.sendFestivalFightRun();
			else
				Managers.Packet.sendFestivalEventStart((byte)FestivalData.festivalType);
			return true;
		case "rank":
			goEntry.SetActive(false);
			goRanking.SetActive(true);
			return false;
		case "end":
			goEntry.SetActive(false);
			goRanking.SetActive(false);
			Managers.Packet.sendFestivalEnd();
			return false;
		}
		return false;
	}

	void ShowEntry()
	{
		goRanking.SetActive(false);
		goEntry.SetActive(true);

		for (int i = 0; i < athleteItems.Length; ++i)
		{
			athleteItems[i].Init();
			if (i < FestivalData.athletes.Count)
				athleteItems[i].SetAthlete(FestivalData.athletes[i]);
		}
	}

	// 전투 과목이 끝났다 (승패는 GameBattle 이 보인다): 순위도 왔으면 멈춘 대화를 잇는다
	public void FestivalBattleEnd(byte result)
	{
		ContinueDialog();
	}

	// FestivalData.SetResultAthletes 가 순위를 받은 뒤 부른다
	public void SetRankingData()
	{
		for (int i = 0; i < athleteItems.Length; ++i)
		{
			AthleteItem item = athleteItems[i];
			item.Init();
			if (i >= FestivalData.rathletes.Count)
				continue;

			Athlete athlete = FestivalData.rathletes[i];
			item.SetAthlete(athlete);
			item.SetRankingData(FestivalData.festivalType, FestivalData.athletes.IndexOf(athlete) + 1);
			if (item.goWin)
				item.goWin.SetActive(athlete.id == nFirstPlace);
		}

		bool bJudge = FestivalData.festivalType != FestivalType.BATTLE;	// 전투 과목은 싸움으로 순위가 나서 심사위원이 없다
		for (int i = 0; i < appraiserItems.Length; ++i)
		{
			appraiserItems[i].gameObject.SetActive(bJudge);
			if (bJudge)
				appraiserItems[i].SetTalk(nMyPlace + 1, i, true, nMyPlace == 0, i);
		}

		ContinueDialog();
	}

	void ContinueDialog()
	{
		if (nWaitResult == 0 || --nWaitResult > 0)
			return;

		Managers.uiDialog.NextData();
	}
}
