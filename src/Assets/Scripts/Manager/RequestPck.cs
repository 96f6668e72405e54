/*
 * Tracks responses the client still awaits from a non-main server, as a static list of string keys
 * shared by all callers. Each key is the decimal packet id followed by the sub id with no
 * separator, so (29, 24) becomes "2924". SendPckResponsePck records a key only for the listed id
 * pairs. ResponsePckDel removes one key when its response arrives, and IsResponsePckEmpty tells
 * whether any are still pending.
 */
using System.Collections.Generic;
using UnityEngine;

public class RequestPck
{
    public RequestPck()
    {

    }
    /// <summary>
    /// Duplicates are allowed: sending the same pair twice adds two keys, and each needs its own
    /// delete.
    /// </summary>
    static List<string> listResponsePck = new List<string>();

    public static void SendPckResponsePck(byte PckID, byte PckSubID)
    {
        if (Managers.Packet.ServerType == 0)//메인 서버 일때는 리턴
            return;
        
        // Pairs not listed in any branch, and packet ids with no branch, are not tracked.
        if (PckID == 29) 
        {
            if (PckSubID == 24 ||
                PckSubID == 17 ||
                PckSubID == 18 ||
                PckSubID == 19 ||
                PckSubID == 20 ||
                PckSubID == 28 ||
                PckSubID == 36 ||
                PckSubID == 39
                )
            {
                listResponsePck.Add((PckID.ToString() + PckSubID.ToString()));
            }
        }
        else if (PckID == 74)
        {
            if (PckSubID == 49 ||
                PckSubID == 50 ||
                PckSubID == 51 ||
                PckSubID == 52 ||
                PckSubID == 53 ||
                PckSubID == 54 ||
                PckSubID == 67 ||
                PckSubID == 68 ||
                PckSubID == 81)
            {
                listResponsePck.Add((PckID.ToString() + PckSubID.ToString()));
            }
        }

        else if (PckID == 168)
        {
            if (PckSubID == 3 ||
                PckSubID == 1 ||
                PckSubID == 2
                )
            {
                listResponsePck.Add((PckID.ToString() + PckSubID.ToString()));
            }
        }

        else if (PckID == 99)
        {
            if (PckSubID == 2 ||
                PckSubID == 3 ||
                PckSubID == 5)
            {
                listResponsePck.Add((PckID.ToString() + PckSubID.ToString()));
            }
        }

        else if (PckID == 89)
        {
            if (PckSubID == 4
                || PckSubID == 2
                || PckSubID == 19
                || PckSubID == 23
                || PckSubID == 27
                || PckSubID == 28
                || PckSubID == 29
                || PckSubID == 32
                || PckSubID == 36
                || PckSubID == 37
                || PckSubID == 38
                || PckSubID == 39
                || PckSubID == 33
                || PckSubID == 49
                || PckSubID == 50
                ) 
            {
                listResponsePck.Add((PckID.ToString() + PckSubID.ToString()));
            }

            // Sub id 1 records the key "893", so it is cleared by ResponsePckDel(89, 3), not by
            // (89, 1).
            if (PckSubID == 1)
            {
                listResponsePck.Add((PckID.ToString() + "3"));
            }
        }

        else if (PckID == 9)
        {
            if (PckSubID == 28 ||
                PckSubID == 27)
            {
                listResponsePck.Add((PckID.ToString() + PckSubID.ToString()));
            }
        }

        else if (PckID == 1)
        {
            if (PckSubID == 1 ||
                PckSubID == 2 ||
                PckSubID == 3 ||
                PckSubID == 4 ||
                PckSubID == 5 ||
                PckSubID == 34 ||
                PckSubID == 40 ||
                PckSubID == 41
                )
            {
                listResponsePck.Add((PckID.ToString() + PckSubID.ToString()));
            }
        }

    }
    /// <summary>
    /// Also returns true when ServerType was 0 for every send, since nothing is recorded then.
    /// </summary>
    public static bool IsResponsePckEmpty()
    {
        return listResponsePck.Count == 0;
    }

    /// <summary>
    /// Removes only the first matching key. A key that isn't pending is ignored.
    /// </summary>
    public static void ResponsePckDel(byte PckID, byte PckSubID)
    {
        listResponsePck.Remove((PckID.ToString() + PckSubID.ToString()));
    }
    public static void ResponsePckClear()
    {
        listResponsePck.Clear();
    }
   
}
