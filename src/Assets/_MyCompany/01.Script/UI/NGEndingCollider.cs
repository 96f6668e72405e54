/*
 * Toggles ending mode: the collider shows while the room menu and status UI hide, and IsEnding
 * reports the flag.
 */
using UnityEngine;

public class NGEndingCollider : MonoBehaviour {

	private bool bEndingMode = false;

	public void SetEndingMode( bool bEnding )
	{
		gameObject.SetActive( bEnding );
		bEndingMode = bEnding;

		UIManager.Inst.ngRoomMenu.gameObject.SetActive( !bEnding );
		UIManager.Inst.ngStatus.gameObject.SetActive( !bEnding );
	}

	public bool IsEnding()
	{
		return bEndingMode;
	}
}
