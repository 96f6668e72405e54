/*
 * ShowResult(true) resets the labels and starts a one-second count in Update, which draws both
 * scores at the elapsed fraction and, once full, shows win or lose. ShowResult(false) hides the
 * panel and, if bGameRestart is set, asks for a new Sesese game.
 */
using UnityEngine;

// 세세샤샤 결과 창: 내 점수와 상대 점수를 올려 세고 승패를 보인다
public class Sesese_Result : MonoBehaviour
{
	public UIPanel panelResult;
	public UILabel txtMyScore;
	public UILabel txtEnemyScore;
	public GameObject goWin;
	public GameObject goLose;

	[HideInInspector]
	public bool bGameRestart = false;

	bool bResultEff = false;
	float fTime = 0f;
	const float COUNT_TIME = 1.0f;

	void Start()
	{
		panelResult.gameObject.SetActive(false);
	}

	void Update()
	{
		if (!bResultEff)
			return;

		fTime += Time.deltaTime;
		// Example: with 1200 points, 0.5 s in shows 600; Clamp01 stops the count at the final
		// score.
		float rate = Mathf.Clamp01(fTime / COUNT_TIME);
		txtMyScore.text = string.Format("{0:N0}", Mathf.RoundToInt(Sesese_StateMobile.Inst.nTotalScore * rate));
		txtEnemyScore.text = string.Format("{0:N0}", Mathf.RoundToInt(Sesese_StateMobile.Inst.nEnemyScore * rate));

		if (rate >= 1f)
		{
			bResultEff = false;
			// A tie counts as a win.
			bool bWin = Sesese_StateMobile.Inst.nTotalScore >= Sesese_StateMobile.Inst.nEnemyScore;
			goWin.SetActive(bWin);
			goLose.SetActive(!bWin);
		}
	}

	public bool GetResultEff()
	{
		return bResultEff;
	}

	public void ShowResult(bool bShow)
	{
		panelResult.gameObject.SetActive(bShow);

		if (bShow)
		{
			goWin.SetActive(false);
			goLose.SetActive(false);
			txtMyScore.text = "0";
			txtEnemyScore.text = "0";
			fTime = 0f;
			bResultEff = true;
		}
		else if (bGameRestart)
		{
			Managers.kingdomFestival.Send_GameStart(eKFGAME.SESESE);
		}
	}
}
