/*
 * Connects the minigame to the network layer. It requests a user's play history by id, and when a
 * score beats the stored best it submits that score and uploads the player's recorded pick log. It
 * uses the same singleton pattern as the other managers.
 */
using UnityEngine;

public class Sesese_Packet : MonoBehaviour {

	static Sesese_Packet instance = null;

    public static Sesese_Packet Inst
	{
		get {
			if (instance == null) {
				
				GameObject go = GameObject.Find("__Singleton");
				
				if (go)
					instance = go.AddComponent<Sesese_Packet>();
				else
					instance = new GameObject("__Singleton").AddComponent<Sesese_Packet>();
			}
			
			return instance;
		}
	}

    public void GetUserPlayHistory(string id)
    {
        Managers.Packet.send_KFSeseseHistory(id);
    }

    public void SendGameResult(int score)
    {
        // Only a new best is sent. RecordMyLog rebuilds listLog just before the upload, so the log
        // matches this play.
        if (score > Managers.kingdomFestival.GetMyScore(eKFGameType.SeSeSe))
        {
            bool result = Managers.kingdomFestival.Send_GameResult(eKFGameType.SeSeSe, score);
            Sesese_LogPlayManager.Inst.RecordMyLog();
            Managers.Packet.send_KFSeseseHistorySave(Sesese_LogPlayManager.Inst.listLog.ToArray());
        }
    }


    void OnDestroy()
    {
        instance = null;
    }

}
