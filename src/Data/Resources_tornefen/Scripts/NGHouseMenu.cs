/*
 * Handles the house view buttons. OnMenu1 leaves for the room zone: in a friend room it stops the
 * visiting avatar and re-sends the visit for the viewed account, and otherwise it re-enables room
 * input and stops the player's own entity. OnMenu2 and OnMenu3 step a zoom level kept in
 * zoomState, which is clamped to 0..3 and reset to Normal on each enable.
 */
using UnityEngine;

public class NGHouseMenu : MonoBehaviour
{
	eHouseZoomState zoomState = eHouseZoomState.Normal;
	void OnEnable()
	{
		zoomState = eHouseZoomState.Normal;
	}

	public void OnMenu1()
	{
		if (Managers.FriendRoomData.bIsFrienRoom) {
			Managers.Procedure.ZoneChange(GameProcedure.eZoneChangeType.eZone_Room, 0);
			
			if (Managers.FriendRoomData.friendMyself != null)
				Managers.FriendRoomData.friendMyself.StopMove();
			
			if (Managers.FriendRoomData.data != null)
				Managers.Packet.sendFriendVisit(Managers.FriendRoomData.data.strAccount);
		}
		else {
			if (UIManager.Inst.ngRoomInput) {
				UIManager.Inst.ngRoomInput.gameObject.SetActive(true);
			}
			
			Managers.Procedure.ZoneChange(GameProcedure.eZoneChangeType.eZone_Room, 0);
			
			EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
			
			if (entityMySelf != null) {
				entityMySelf.StopMove();
			}
		}
	}

	public void OnMenu2()
	{
		Managers.Audio.PushButtonSnd();

		// The level is clamped, so at 3 it stays at 3, but HouseZoom is still called with 3.
		zoomState = (eHouseZoomState)(Mathf.Clamp((int)zoomState + 1, 0, 3));
		
		if ( GameHouse.Inst.GetGameHouseCamera() != null )
			GameHouse.Inst.GetGameHouseCamera().HouseZoom((byte)zoomState, false);
	}

	public void OnMenu3()
	{
		Managers.Audio.PushButtonSnd();

		// At 0 the level stays at 0; unlike OnMenu2, this passes true as the second argument.
		zoomState = (eHouseZoomState)(Mathf.Clamp((int)zoomState - 1, 0, 3));
		
		if ( GameHouse.Inst.GetGameHouseCamera() != null )
			GameHouse.Inst.GetGameHouseCamera().HouseZoom((byte)zoomState, true);
	}

	public void OnMenu4()
	{
		Managers.Audio.PushButtonSnd();
	}
}
