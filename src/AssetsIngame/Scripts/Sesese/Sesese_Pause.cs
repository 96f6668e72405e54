using UnityEngine;

// 세세샤샤 일시정지 창 (계속, 다시하기, 나가기, 크기 바꾸기, 도움말)
public class Sesese_Pause : MonoBehaviour
{
	public UIPanel panelPopupMenu;

	[HideInInspector]
	public bool bGameRestart = false;

	void Start()
	{
		panelPopupMenu.gameObject.SetActive(false);
	}

	public void ShowPause(bool bShow)
	{
		panelPopupMenu.gameObject.SetActive(bShow);
		Time.timeScale = bShow ? 0f : 1f;

		// 다시하기: 티아라를 쓰고 게임 시작을 서버에 청한다
		if (!bShow && bGameRestart)
		{
			Sesese_StateMobile.Inst.game.GameEnd(false);
			Managers.kingdomFestival.Send_GameStart(eKFGAME.SESESE);
		}
	}
}
