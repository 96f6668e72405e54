/*
 * Shows buttons for the character selected in GameRoom or GameHouse: a toggle that sets the
 * character's animation repeat, a release button that clears the selection, a send button that
 * removes an invited character from the room after confirmation, and a room button that visits
 * another account's room or swaps the player's own character into the album. ShowButton shows or
 * hides the panel and ties Escape to releasing the selection.
 */
using UnityEngine;

public class NGSendButton : MonoBehaviour
{
    public UIToggle toggle_Active;
    public GameObject bt_Release;
    public GameObject bt_Send;
    public GameObject bt_Room;       // 내실/플탠방으로 가는 버튼
    EntityMyself player;

    void Awake()
    {
        EventDelegate.Set(toggle_Active.onChange, funcActive);
        UIEventListener.Get(bt_Release).onClick = funcRelease;
        UIEventListener.Get(bt_Send).onClick = funcSend;
        UIEventListener.Get(bt_Room).onClick = funcRoom;
    }

    public void funcActive()
    {
        // The scene is chosen by state name; in any other scene the toggle has no effect.
        if (Managers.Procedure.CurrentState.name == "GameRoom")
        {
            EntityMyself player = GameRoom.Inst.GetSelectPlayer();
            if (player != null)
                player.AniRepeat = UIToggle.current.value;
        }
        else if (Managers.Procedure.CurrentState.name == "GameHouse")
        {
            EntityMyself player = GameHouse.Inst.GetSelectPlayer();
            if (player != null)
                player.AniRepeat = UIToggle.current.value;
        }
    }

    public void funcRelease(GameObject obj)
    {
        if (Managers.Procedure.CurrentState.name == "GameRoom")
            GameRoom.Inst.SetSelectPlayer(null);
        else if (Managers.Procedure.CurrentState.name == "GameHouse")
            GameHouse.Inst.SetSelectPlayer(null);
    }

    public void funcSend(GameObject obj)
    {
        // Acts only when GameRoom.Inst exists and a player is selected; the invite number is read
        // before DelInviteChar removes the character, then the invite is deleted from the family
        // data.
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1432), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
        {
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                if (GameRoom.Inst != null)
                {
                    player = GameRoom.Inst.GetSelectPlayer();
                    if (player == null)
                        return;

                    GameRoom.Inst.SetSelectPlayer(null);

                    int nInvite = player.m_nInviteNum;
                    EntityMgr.Instance.DelInviteChar(player);
                    Managers.FamilyData.child.roomInvite.DeleteInvitedDaughter(nInvite);
                }
            }
        });
    }

    public void funcRoom(GameObject obj)
    {
        // Room travel is blocked in ending mode, with a message.
        if (Managers.FamilyData.bEndingMode)
        {
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1404), NGMessageBox.eMessageBoxType.okey, null);
            return;
        }

        if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
        {
            EntityMyself player = GameRoom.Inst.GetSelectPlayer();
            if (player == null)
                return;

            // Another account's character starts a friend visit; the player's own character is
            // swapped into the album by nickname. In both cases the needed field is copied before
            // the selection is cleared.
            if (Managers.FamilyData.Userid != player.m_strAccount)
            {                
                string account = player.m_strAccount;
                GameRoom.Inst.SetSelectPlayer(null);                
                Managers.Packet.sendFriendVisit(account);
            }
            else
            {
                string nickName = player.m_strName;
                GameRoom.Inst.SetSelectPlayer(null);                
                Managers.Packet.SendSwapAlbumCharacter(nickName);
                UIManager.Inst.ngAlbum.GameAlbum();
            }
        }
    }

    public void EscClose()
    {
        funcRelease(null);
    }

    public void ShowButton(bool bShow, bool bAniRepeat)
    {
        gameObject.SetActive(bShow);
        UIManager.Inst.SetEscClose(UIManager.NGType.SendButton, bShow, EscClose);

        // Handlers are removed while the value is set, so restoring bAniRepeat does not call
        // funcActive; they are reattached afterwards.
        toggle_Active.onChange.Clear();
        toggle_Active.value = bAniRepeat;
        EventDelegate.Set(toggle_Active.onChange, funcActive);
    }
}
