/*
 * Button handlers for the pause popup, result screen, message panel and tutorial, reaching every
 * UI object through Sesese_StateMobile.Inst.game. Pause and result handlers do nothing once that
 * screen's bGameRestart flag is set, so a restart already requested blocks further presses. Result
 * handlers also wait until GetResultEff returns false. The exit paths stop all sounds, call
 * GameEnd(false) and return to the lobby.
 */
using UnityEngine;

public class Sesese_ButtonMessage : MonoBehaviour {
	
	public void OnGamePause()
	{
		ClaySoundManager.Inst.Play("click");
		Sesese_StateMobile.Inst.game.uiPause.ShowPause(true);
	}
	
	public void OnPopupContinue()
	{
		if (Sesese_StateMobile.Inst.game.uiPause.bGameRestart == false)
		{
			ClaySoundManager.Inst.Play("click");
			Sesese_StateMobile.Inst.game.uiPause.ShowPause(false);
		}
	}
	
	/// <summary>
	/// Needs GetTiria() of at least 1. The restart flag is set before the popup is hidden, and it
	/// also locks out Continue, Exit and size change.
	/// </summary>
	public void OnPopupRestart()
	{
		if (Managers.kingdomFestival.GetTiria () >= 1)
			if (Sesese_StateMobile.Inst.game.uiPause.bGameRestart == false)
			{
				ClaySoundManager.Inst.Play("click");
				Sesese_StateMobile.Inst.game.uiPause.bGameRestart = true;
				Sesese_StateMobile.Inst.game.uiPause.ShowPause(false);
			}
	}
	
	public void OnPopupExit()
	{
		if (Sesese_StateMobile.Inst.game.uiPause.bGameRestart == false)
		{
			// Stopping all sounds first lets the click that follows play.
			ClaySoundManager.Inst.StopAll();
			ClaySoundManager.Inst.Play("click");
			Sesese_StateMobile.Inst.game.uiPause.ShowPause(false);
			
			Sesese_StateMobile.Inst.game.GameEnd(false);
			
			Managers.kingdomFestival.Go_Lobby();
		}
	}
	
	/// <summary>
	/// Swaps the game panel and then closes the popup.
	/// </summary>
	public void OnPopupSizeChange()
	{
		if (Sesese_StateMobile.Inst.game.uiPause.bGameRestart == false)
		{
			ClaySoundManager.Inst.Play("click");
			Sesese_StateMobile.Inst.game.GamePanelChange();
			
			Sesese_StateMobile.Inst.game.uiPause.ShowPause(false);
		}
	}
	
	/// <summary>
	/// The popup menu is hidden before the tutorial opens, and it is not reopened here.
	/// </summary>
	public void OnHelp()
	{
		ClaySoundManager.Inst.Play("click");
		Sesese_StateMobile.Inst.game.uiPause.panelPopupMenu.gameObject.SetActive(false);
		Sesese_StateMobile.Inst.game.uiTutorial.ShowTutorial(true, false);
	}
	
	/// <summary>
	/// Both checks must pass, so presses during the result effect or after a restart request are
	/// ignored.
	/// </summary>
	public void OnResultRestart()
	{
		if (Sesese_StateMobile.Inst.game.uiResult.GetResultEff() == false)
			if (Sesese_StateMobile.Inst.game.uiResult.bGameRestart == false)
			{
				ClaySoundManager.Inst.Play("click");
				Sesese_StateMobile.Inst.game.uiResult.bGameRestart = true;
				Sesese_StateMobile.Inst.game.uiResult.ShowResult(false);
			}
	}
	
	public void OnResultExit()
	{
		if (Sesese_StateMobile.Inst.game.uiResult.GetResultEff() == false)
			if (Sesese_StateMobile.Inst.game.uiResult.bGameRestart == false)
			{
				ClaySoundManager.Inst.StopAll();
				ClaySoundManager.Inst.Play("click");
				Sesese_StateMobile.Inst.game.uiResult.ShowResult(false);
				
				Sesese_StateMobile.Inst.game.GameEnd(false);
				
				Managers.kingdomFestival.Go_Lobby();
			}
	}
	
	public void OnMessageExit()
	{
		ClaySoundManager.Inst.Play("click");
		ClaySoundManager.Inst.StopAll();
		
		Sesese_StateMobile.Inst.game.panelMessage.gameObject.SetActive(false);
		
		Managers.kingdomFestival.Go_Lobby();
	}
	
	public void OnTutorial()
	{
		Sesese_StateMobile.Inst.game.uiTutorial.ClickTutorial();
	}
}
