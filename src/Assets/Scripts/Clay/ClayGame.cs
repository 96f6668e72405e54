/*
 * Drives the clay game's session flow: it registers the server game-request callback, shows the
 * tutorial on the first run or otherwise starts at once, resets game data on each start, and
 * handles restarts and the two-page help screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClayGame : MonoBehaviour
{
	public int fps;
	public int count;
	private float ftime;
	
	private NUIMain nuiMain;
	private ClayShooting clayShooting;

	public GameObject uiTutorial;

	public GameObject objTutorialSkip02;
	
	bool	bFirstTutorialStart = true;
	public UISprite sprHelp;
	int helpPage;
	float fTimeSkip;

	// Use this for initialization
	void Awake()
	{
		nuiMain = GetComponent<NUIMain>();
		clayShooting = GetComponent<ClayShooting>();
		Init();
	}

	void Init()
	{
		Managers.kingdomFestival.OnRecv_GameReq = recv_GameReq;
	}

	IEnumerator Start()
	{
		Managers.kingdomFestival.LoadingImg(false);
		yield return 0;

		ClayState.Inst.game = this;

        // The key defaults to 1, so the tutorial shows on the first run only; the key is cleared
        // at once, and GameStart waits until the tutorial closes.
        if( PlayerPrefs.GetInt( "Tutorial_PangPang", 1 ) == 1 ) {
			uiTutorial.SetActive( true );
			objTutorialSkip02.transform.parent.gameObject.SetActive( false );
			helpPage = 0;
			bFirstTutorialStart = true;
			PlayerPrefs.SetInt( "Tutorial_PangPang", 0 );
			PlayerPrefs.Save();
		} else {
			GameStart();
		}
	}
	
	/// <summary>
	/// fps holds the number of fixed steps in the last second, not rendered frames.
	/// </summary>
	void FixedUpdate()
	{
		ftime += Time.deltaTime;
		if( ftime > 1f )
		{
			fps = count;
			count = 0;
			ftime = 0f;
		}
		count++;
	}
	
	void Update()
	{
		if( uiTutorial.activeSelf )
		{
			// The skip prompt blinks, toggling every 0.3 seconds of RealTime.
			fTimeSkip += RealTime.deltaTime;
			if( 0.3f < fTimeSkip )
			{
				fTimeSkip = 0f;
				objTutorialSkip02.SetActive( !objTutorialSkip02.activeSelf );
			}
		}
	}
	
	public void GameStart()
	{
		ClayState.Inst.gameData.hp = 2;
		ClayState.Inst.gameData.feverChance = 0f;
		ClayState.Inst.gameData.bulletCount = ClayState.Inst.gameData.maxBullet;
		ClayState.Inst.gameData.dynamiteCount = 3;
		ClayState.Inst.gameData.Score = 0;
		ClayState.Inst.gameData.comboScore = 0;
		nuiMain.UpdateHp();
		nuiMain.Show(true);
		clayShooting.GameStart();
	}
	
	public void GameReStart()
	{
		GetComponent<NUIResult>().Show( false );
		GetComponent<NUIPause>().Show( false );
		
		clayShooting.GameStop();
		clayShooting.Clear_ShootClay();
		GameStart();
	}
	
	public void ShowHelp()
	{
		bFirstTutorialStart = false;
		uiTutorial.SetActive(true);
		objTutorialSkip02.transform.parent.gameObject.SetActive( false );
		helpPage = 0;
		sprHelp.spriteName = "Tutorial01_04";
	}
	
	public void OnTutorialClick()
	{
		// Page 0 advances to the second image and reveals the skip prompt; page 1 closes.
		if( helpPage == 0 ) {
			helpPage = 1;
			sprHelp.spriteName = "Tutorial02_04";
			objTutorialSkip02.transform.parent.gameObject.SetActive( true );
		} else if( helpPage == 1 ) {
			OnTutorialClose();
		}
	}
	
	public void OnTutorialClose()
	{
		uiTutorial.SetActive( false );

		// Only a first-run tutorial starts the game; help opened through ShowHelp just closes.
		if( bFirstTutorialStart )
			GameStart();
	}
	public void recv_GameReq(byte byResult, int gameType)
	{
		// A zero result is ignored; any other value restarts the game.
		if(byResult == 0)
			return;

		GameReStart();
	}
}
