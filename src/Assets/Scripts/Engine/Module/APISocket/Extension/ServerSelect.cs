/*
 * Sends the game-server session login packet with index 0, premium flag 0 and the server index
 * selected in UIServer as the sub-index.
 */
using UnityEngine;

public class ServerSelect : MonoBehaviour
{
    public static void LoginGameserver() {
        sendPck_SessionLoginGameserver pck = new sendPck_SessionLoginGameserver();
		pck._idx = 0;
		pck._subidx = (short)Managers.nServerSelect; 
		pck._premium = 0; //프리미엄 플래그
        Managers.Packet.sendSessionLoginGameserver(pck);
    }
}
