/*
 * Keeps a static record of item slots while CatchItem is on. AddDelayItem stores a slot only the
 * first time it is seen and returns CatchItem, so the caller learns whether capture was active.
 * FlushItem and ClearAll both turn capture off and empty the record.
 */
using UnityEngine;
using System.Collections.Generic;
//QUEST 지급을 위한 Extra 아이템 지급 기록.

public class DelayItem
{
    public static bool CatchItem = false;

    static Dictionary<short, int> delayItems = new Dictionary<short, int>();

    public static bool AddDelayItem(short sSlot, int dwItem )
    {
        // With capture off nothing is stored, and the false return reports that.
        if (CatchItem)
        {
            //아이템이 아직 표시되지 않았다면,
            if (DelayItem.delayItems.ContainsKey(sSlot) == false )
            {
                DelayItem.delayItems[sSlot] = dwItem;
            }
        }

        return CatchItem;
    }

    /// <summary>
    /// Slot-only overload: the slot is recorded with item value 0.
    /// </summary>
    public static bool AddDelayItem(short sSlot)
    {
        if (CatchItem)
        {
            //아이템이 아직 표시되지 않았다면,
            if (DelayItem.delayItems.ContainsKey(sSlot) == false)
            {
                DelayItem.delayItems[sSlot] = 0;
            }
        }

        return CatchItem;
    }

    public static void FlushItem()
    {
        DelayItem.ClearAll();
    }

    public static void ClearAll()
    {
        DelayItem.CatchItem = false;
        DelayItem.delayItems.Clear();
    }

}
