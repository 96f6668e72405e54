/*
 * Handles the buttons of the field-screen menu bar. Every OnMenu handler plays the button sound
 * first, then may return early on guards such as auto schedule, event mode, tutorial step 10 or an
 * active tent. SetIcon_AutoPlay swaps the visible buttons while auto play runs, and TentToggle
 * disables button 1 while the tent is up. From Start, a repeating check turns the bar back on when
 * it is hidden in the field state with no dialog open.
 */
using UnityEngine;

public class NGFieldMenu : MonoBehaviour
{
	/// <summary>
	/// Seven entries. Index 1 is the tent button used by TentToggle, and index 5 shows only during
	/// auto play.
	/// </summary>
	public GameObject[] goMenus = new GameObject[7];
	
	[HideInInspector]
	public bool bReConnect = false;
	
	void Start()
	{
		if (EntityMyself.bAutoSchedule)
		{
			UIManager.Inst.ngFieldMenu.SetIcon_AutoPlay(true);
		}
		
		// The first check runs after 5 seconds, then every 2 seconds.
		InvokeRepeating("InvokeActiveFullMode", 5, 2f);
	}
	
	public void OnMenu1()
	{
		// 느낌표 텐트
		Managers.Audio.PushButtonSnd();

		// The press is ignored during auto schedule, event mode, an active target, tutorial step
		// 10 or a field event.
		if (EntityMyself.bAutoSchedule) { return; }
		if (Managers.eventMgr.IsEventMode()) { return; }
		if (EntityMgr.Instance.TargetEntity != null) { return; }		
		if (Managers.FamilyData.IsTutorial(10)) { return; }
        if (Managers.eventMgr.FieldEventCheck()) { return; }
		if (GameField.IsTentActive == false)
		{
			// 1일 이상 남았을 경우
			if (Managers.evnMgr._curRemainTime > 24f && Managers.evnMgr.RemainDate > 0)
			{
				// The dialog and action state start before the confirm box opens.
				// GameField.funcMakeTent runs on OK.
				EventScript.DialogStart();
				GameField.EnableActionState(0);
				UIManager.Inst.ngMessageBox.Open(string.Empty, StringDefine.Get(3002), NGMessageBox.eMessageBoxType.okeycancel, GameField.funcMakeTent);
			}
			else
			{
				// Without enough time left, two message boxes open one after the other.
				UIManager.Inst.ngMessageBox.Open(string.Empty, StringDefine.Get(3003), NGMessageBox.eMessageBoxType.okey);
				UIManager.Inst.ngMessageBox.Open(string.Empty, StringDefine.Get(93), NGMessageBox.eMessageBoxType.okey);
			}			
		}
	}

	public void OnMenu2()
	{
		// 텐트
		Managers.Audio.PushButtonSnd();
		
		if (GameField.IsTentActive == true) { return; }
		if (Managers.eventMgr.IsEventMode()) { return; }
		if (EntityMyself.bAutoSchedule) { return; }
		if (Managers.FamilyData.IsTutorial(10)) { return; }
		GameField.ReturnHomeMessage();
	}

	public void OnMenu3()
	{
		// 아이템
		Managers.Audio.PushButtonSnd();
		
		if (Managers.eventMgr.IsEventMode()) { return; }
		if (Managers.FamilyData.IsTutorial(10)) { return; }
		
		UIManager.Inst.ngStorage.Show(true);
	}

	public void OnMenu4()
	{
		Managers.Audio.PushButtonSnd();
		// This handler only clears the tent flag and never sets it, so the tent button is
		// re-enabled.
		if (GameField.IsTentActive == true)
		{
			GameField.IsTentActive = false;
		}
		
		TentToggle(GameField.IsTentActive);
	}

	public void OnMenu5()
	{
		// 미니맵
		Managers.Audio.PushButtonSnd();

		// The minimap cannot open while reconnecting.
		if (bReConnect) { return; }
		
		if (Managers.FamilyData.IsTutorial(10)) { return; }
		if (Managers.eventMgr.IsEventMode()) { return; }
		if (GameField.IsTentActive == true) { return; }		

		// Stop
		EntityMgr.Instance.ClearInput();
		
		if (UIManager.Inst.ngMinimap == null)
		{	
			// Integer division keeps the zone group, so 10234 becomes 10. Only groups 10 and 11
			// load the minimap.
			int longZoneID = Managers.Procedure.sCurZoneID / 1000;
			if (longZoneID == 10 || longZoneID == 11)
			{
				if (NGMinimap.isLoading == false)
				{
					// The static flag blocks duplicate load requests while the first one is still
					// running.
					NGMinimap.isLoading = true;
					UIManager.Inst.LoadFromPreLoad("Minimap");
				}
			}
		}
		else
		{
			UIManager.Inst.ngMinimap.Show(true);
		}		
	}

	public void OnMenu6()
	{
		// 오토 플레이
		Managers.Audio.PushButtonSnd();
		
		// Ending auto play restores the normal icons, ends the schedule and clears the minimap
		// selection.
		UIManager.Inst.ngFieldMenu.SetIcon_AutoPlay(false);
		EntityMyself em = EntityMgr.Instance.GetEntityMySelf();
		if (em != null) { em.AutoScheduleEnd(); }
		
		if (UIManager.Inst.ngMinimap != null)
		{
			UIManager.Inst.ngMinimap.UnSelectAllIcon();
		}
	}

	public void OnMenu7()
	{
		// 도움말
		Managers.Audio.PushButtonSnd();
		UIManager.Inst.ngHelper.ShowHelp(Managers.Procedure.sCurZoneID);
	}	
		
	public void TentToggle(bool bTent)
	{
		if (goMenus[1])
		{
			UIButton btn = goMenus[1].GetComponent<UIButton>();
			if (btn)
			{
				// The button is disabled while the tent is active.
				UIManager.SetBtnEnable(btn, !bTent);
			}
		}
	}

	public void SetIcon_AutoPlay(bool bAuto)
	{
		// Index 3 is left as it is in both modes.
		goMenus[0].SetActive(!bAuto);
		goMenus[1].SetActive(!bAuto);
		goMenus[2].SetActive(!bAuto);
		goMenus[4].SetActive(!bAuto);
		goMenus[6].SetActive(!bAuto);
		goMenus[5].SetActive(bAuto); 
	}
	
	void InvokeActiveFullMode()
	{
		// Only a hidden bar is reactivated.
		if (gameObject.activeSelf) { return; }  // 이미 활성화 

	    if (Managers.Procedure.CurrentStateType != typeof(GameField)) { return; }

		// The bar returns only when no dialog or send button is showing and full mode does not
		// keep the FieldMenu hidden.
		if (!Managers.uiDialog.active && !UIManager.Inst.ngSendButton.gameObject.activeSelf)
		{
			if (!UIManager.Inst.isFullModeDeactive(UIManager.NGType.FieldMenu))
				gameObject.SetActive(true);
		}
	}
}
