/*
 * Shows or hides the ranking screen. Showing activates panelRanking only among the four
 * sub-panels; hiding deactivates the root and all four.
 */
using UnityEngine;

public class NGRanking : MonoBehaviour {

	public PanelRanking panelRanking;
	public PanelGift panelGift;
	public PanelPester panelPester;
	public PanelRecommendFriend panelRecommendFriend;

	/// <summary>
	/// Static, so one value is shared by every instance; it starts empty.
	/// </summary>
	public static string szVisitButtonID = string.Empty;

	public void Show(bool bShow)
	{
		if( bShow )
		{
			gameObject.SetActive ( true );
			panelRanking.gameObject.SetActive ( true );
			panelGift.gameObject.SetActive ( false );
			panelPester.gameObject.SetActive ( false );
			panelRecommendFriend.gameObject.SetActive ( false );
		}
		else
		{
			gameObject.SetActive ( false );
			panelRanking.gameObject.SetActive ( false );
			panelGift.gameObject.SetActive ( false );
			panelPester.gameObject.SetActive ( false );
			panelRecommendFriend.gameObject.SetActive ( false );
		}
		
	}
	
}
