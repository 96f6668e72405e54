/*
 * Switches the house camera between its inside and outside views each time the local player's
 * collider enters this trigger, taking the player from friend-room data or the entity manager.
 */
using UnityEngine;

public class House_TriggerBox : MonoBehaviour
{
    private EntityMyself myself;
    private bool bOutside = false;

    void OnDisable()
    {
        myself = null;
    }

    public void OnTriggerEnter(Collider collider)
    {
        if( Managers.FriendRoomData.bIsFrienRoom )
        {
            myself = Managers.FriendRoomData.friendMyself;
        }
        else
            myself = EntityMgr.Instance.GetEntityMySelf();

        // Other entities' colliders leave the view state unchanged.
        if (myself == null || myself.m_Collider != collider)
            return;

        // Starts false, so the first matching entry picks the outside camera and the next one the
        // inside camera.
        bOutside =  !bOutside;

        if (bOutside)
            OutsideCamera();
        else
            InsideCamera();
    }


    void InsideCamera()
    {
        if (GameHouse.Inst.GetGameHouseCamera() != null)
            GameHouse.Inst.GetGameHouseCamera().InsideHouseCamera();
    }

    void OutsideCamera()
    {
        if (GameHouse.Inst.GetGameHouseCamera() != null)
            GameHouse.Inst.GetGameHouseCamera().OutsideHouseCamera();
    }
}
