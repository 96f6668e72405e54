/*
 * Panel for choosing a festival game: each button asks the UIKFRanking on the same object to start
 * that game, then hides the panel.
 */
using UnityEngine;

public class UIGameChoice : NUIBase 
{
	public	UIButton	bt_Sesese;
	public	UIButton	bt_PangPang;
	
	UIKFRanking			uiKFRanking;
	
	float zSort = -580.0f;
	
	public override void Start()
	{
		base.Start();
		
		EventDelegate.Set( bt_Sesese.onClick, OnSesese );
		EventDelegate.Set( bt_PangPang.onClick, OnPangPang );
		
		uiKFRanking = GetComponent<UIKFRanking>();
		
		this.Show(false);
	}

	public override void OnOpenEvent ()
	{	
		// Moves the panel to a fixed depth each time it opens.
		biPanel.transform.localPosition = new Vector3(0, 0, zSort);
	}
	
	void OnSesese()
	{
		uiKFRanking.StartGame( eKFGAME.SESESE );
		Show(false);
	}
	
	void OnPangPang()
	{
		uiKFRanking.StartGame( eKFGAME.PANGPANG );
		Show(false);
	}
}
