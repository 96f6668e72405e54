using UnityEngine;

// 대화의 이벤트 스크립트: 조건 분기(Condition)의 결과와, 필드에서 대화가 시작되고 끝날 때의 처리
public class EventScript
{
	public string m_resultString1 = string.Empty;
	public string m_resultString2 = string.Empty;
	public int RAND_VALUE = 0;

	// "결과1:결과2|결과1:결과2|..." 에서 하나를 무작위로 고른다. RAND_VALUE 는 고른 순번 (보이스 선택에도 쓰인다)
	public void Parsing(string script)
	{
		string[] choices = script.Split('|');
		RAND_VALUE = Random.Range(0, choices.Length);

		string[] results = choices[RAND_VALUE].Split(':');
		m_resultString1 = results[0];
		m_resultString2 = results.Length > 1 ? results[1] : string.Empty;
	}

	// 필드에서 대화/메시지가 뜨는 동안 필드 메뉴를 숨긴다 (NGFieldMenu 가 대화가 끝나면 다시 켠다)
	public static void DialogStart()
	{
		if (UIManager.Inst != null && UIManager.Inst.ngFieldMenu != null)
			UIManager.Inst.ngFieldMenu.gameObject.SetActive(false);
	}

	public static void DialogEnd()
	{
		if (Managers.Procedure != null && Managers.Procedure.CurrentStateType == typeof(GameField))
			GameField.EnableActionState(1);
	}

	public static void ShowEventReward(OnEndCallback func)
	{
		UIManager.Inst.ngReward.ShowReward(StringDefine.Get(StringKey.UICommonUT), func);
	}

	// 무사수행 준비가 끝났다: 시작을 요청한다 (응답 ParserScheduleBattleTrainingStart 가 필드로 옮긴다)
	public static void ParserScheduleBattleTrainingReady(revPck_BattleTrainingReady pck)
	{
		Managers.Packet.sendScheduleBattleTrainingStart(new sendPck_BattleTrainingStart());
	}
}
