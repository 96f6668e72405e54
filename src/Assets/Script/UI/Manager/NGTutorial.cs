/*
 * Turns tutorial dialog lines into on-screen guides. SetDialog splits the line on '/', picks the
 * step object from the second field and the command from the third, and hides every step. It then
 * shows the chosen step and forwards the command by checking the step's concrete type. Lines
 * naming no known step, or an unknown command, advance the dialog at once. Step 6 runs apart from
 * this: ScheduleRestStart and ScheduleRestEnd show and hide the rest guide, and the end reports
 * the step done to the server.
 */
using UnityEngine;

// 튜토리얼 안내: 대화 스크립트의 "Tutorial/<단계>/<명령>/..." 줄에 맞춰 그 단계의 안내(버튼 테두리, 손가락)를 보인다.
// 단계: C0 (앨범 공통), C1 (펫 공통), 7, 8, 9. 명령: Active/<오브젝트>/<x,y,z> (8, 9 단계는 그 이름의 안내), Cursor/<x,y,z>, ShowInfo. "Tutorial/Hide" 는 모두 숨긴다.
// 안내를 누르면 단계 스크립트가 다음 대화로 넘긴다.
public class NGTutorial : MonoBehaviour
{
	public CTutorial00 tutorialGallery;
	public CTutorial01 tutorialPet;
	public TutorialStep07 tutorialStep07;
	public TutorialStep08 tutorialStep08;
	public TutorialStep09 tutorialStep09;
	public GameObject goScheduleRest;

	[HideInInspector]
	public bool bHatchingEffect = false;

	void Awake()
	{
		AllStepHide();
		if (goScheduleRest != null)
			goScheduleRest.SetActive(false);
	}

	public void SetDialog(string szTalk)
	{
		gameObject.SetActive(true);

		string[] ss = szTalk.Split('/');
		// Fewer than three fields, as in "Tutorial/Hide", leave step null, so every guide stays
		// hidden and the dialog moves on.
		MonoBehaviour step = (ss.Length > 2) ? GetStep(ss[1]) : null;

		// Hiding all steps first keeps at most one step's guide visible.
		AllStepHide();

		if (step == null)
		{
			Managers.uiDialog.NextData();
			return;
		}

		step.gameObject.SetActive(true);

		switch (ss[2])
		{
		case "Active":
			if (ss.Length > 4)
				SetActive(step, ss[3], ParseVector(ss[4]));
			break;
		case "Cursor":
			if (ss.Length > 3)
				CursorMove(step, ParseVector(ss[3]));
			break;
		case "ShowInfo":
			ShowInfo(step);
			break;
		default:
			Managers.uiDialog.NextData();
			break;
		}
	}

	MonoBehaviour GetStep(string szStep)
	{
		switch (szStep)
		{
		case "C0":	return tutorialGallery;
		case "C1":	return tutorialPet;
		case "7":	return tutorialStep07;
		case "8":	return tutorialStep08;
		case "9":	return tutorialStep09;
		}
		return null;
	}

	static Vector3 ParseVector(string sz)
	{
		string[] v = sz.Split(',');
		Vector3 vPos = Vector3.zero;
		// Missing or unparsable parts stay 0, so "1.5,,2" gives (1.5, 0, 2); parts past the third
		// are ignored.
		for (int i = 0; i < v.Length && i < 3; i++)
		{
			float f;
			if (float.TryParse(v[i], out f))
				vPos[i] = f;
		}
		return vPos;
	}

	void SetActive(MonoBehaviour step, string szObjName, Vector3 vPos)
	{
		if (step is CTutorial00)
			((CTutorial00)step).SetActive(szObjName, vPos);
		else if (step is CTutorial01)
			((CTutorial01)step).SetActive(szObjName, vPos);
		else if (step is TutorialStep07)
			((TutorialStep07)step).SetActive(szObjName, vPos);
		else
		{
			// Steps 8 and 9 reach this branch: the child with that name is turned on and the
			// cursor is moved to the given position.
			Transform trObj = step.transform.Find(szObjName);
			if (trObj != null)
				trObj.gameObject.SetActive(true);
			CursorMove(step, vPos);
		}
	}

	void CursorMove(MonoBehaviour step, Vector3 vPos)
	{
		if (step is CTutorial00)
			((CTutorial00)step).CursorMove(vPos);
		else if (step is CTutorial01)
			((CTutorial01)step).CursorMove(vPos);
		else if (step is TutorialStep07)
			((TutorialStep07)step).CursorMove(vPos);
		else if (step is TutorialStep08)
			((TutorialStep08)step).CursorMove(vPos);
		else if (step is TutorialStep09)
			((TutorialStep09)step).CursorMove(vPos);
	}

	void ShowInfo(MonoBehaviour step)
	{
		if (step is CTutorial00)
			((CTutorial00)step).ShowInfo();
		else if (step is CTutorial01)
			((CTutorial01)step).ShowInfo();
		else if (step is TutorialStep07)
			((TutorialStep07)step).ShowInfo();
	}

	// 지금 단계의 튜토리얼 대화를 이어 간다.
	public void DialogSetting()
	{
		gameObject.SetActive(true);
		// The dialog key comes from the current step number, so step 7 opens "Tutorial_7".
		Managers.uiDialog.SetDialog("Tutorial_" + Managers.FamilyData.nTutorialStep);
	}

	// 6단계: 휴식 스케줄이 도는 동안 안내를 보이고, 끝나면 단계를 마친다.
	public void ScheduleRestStart()
	{
		gameObject.SetActive(true);
		if (goScheduleRest != null)
			goScheduleRest.SetActive(true);
	}

	public void ScheduleRestEnd()
	{
		if (goScheduleRest != null)
			goScheduleRest.SetActive(false);
		Managers.Packet.CompleteTutorialStep(6);
	}

	public void AllStepHide()
	{
		MonoBehaviour[] steps = { tutorialGallery, tutorialPet, tutorialStep07, tutorialStep08, tutorialStep09 };
		foreach (MonoBehaviour step in steps)
		{
			if (step != null)
				step.gameObject.SetActive(false);
		}
	}

	public void closeTutorial()
	{
		AllStepHide();
		if (goScheduleRest != null)
			goScheduleRest.SetActive(false);
		gameObject.SetActive(false);
	}
}
