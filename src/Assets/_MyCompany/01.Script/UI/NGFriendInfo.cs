/*
 * Opens and closes the friend info window. Show toggles the object, reports the state to UIManager
 * and, while the window is visible, registers EscClose as its ESC handler so ESC hides it again.
 * IsShow reads activeSelf.
 */
using UnityEngine;


public class NGFriendInfo : MonoBehaviour
{
    public enum eFriendInfoTab
	{
		FriendAll = 0,
		FriendGame,
		FriendKakao,
		Invite,
        RecommendFriend
	}

	public static bool isLoading = false;
	public static string szVisitButtonID = string.Empty;

	public PanelFriendInfo panelFriendInfo = null;

	public PanelMyFriend panelMyFriend = null;
	public PanelMyFriend panelMyFriendGame = null;
	public PanelMyFriend panelMyFriendKakao = null;
	public PanelRecommendFriend panelRecommendFriend = null;

	public PanelInvite panelInvite = null;

	public void EscClose()
	{
		Show( false );
	}

	public void Show( bool bActive )
	{
		gameObject.SetActive( bActive );
		UIManager.Inst.ShowUI( UIManager.NGType.FriendInfo, bActive );
		// Passing bActive also removes the ESC registration when the window hides.
		UIManager.Inst.SetEscClose( UIManager.NGType.FriendInfo, bActive, EscClose );
	}

	public bool IsShow()
	{
		return gameObject.activeSelf;
	}
}
