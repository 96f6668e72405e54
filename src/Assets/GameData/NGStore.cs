/*
 * Holds one store event item and classifies it with StoreEventType flags, then answers whether it
 * is inside its sale period and still has server and per-player stock. SetEvent must be called
 * before any other member, since the properties and checks read eventItem and the derived dates
 * and flags.
 */
using UnityEngine;

public class EventItemData {
    public EventItem eventItem = null;
    public StoreEventType eventType;

    public System.DateTime dtEventStart;
    public System.DateTime dtEventEnd;

    public EventItemData() { }

    /// <summary>
    /// 남은 개수.
    /// </summary>
    public int remainsSever {
        get {
            return eventItem.sSeverLimitCount;
        }
    }

    /// <summary>
    /// 남은 개수.
    /// </summary>
    public int remainsPrivate {
        get {
            // The per-player purchase count is read from NGShop.limitEventItem at the item's limit
            // index and clamped at zero: a max of 3 with 5 bought gives 0.
            int value = eventItem.sPrivateLimitMax - NGShop.limitEventItem[eventItem.byPrivateLimitIndex];
            return (value < 0) ? 0 : value;
        }
    }
    
    public bool IsEventType(StoreEventType type) {
        // True only when every bit of the given type is set.
        return (eventType & type) == type;
    }

    public void SetEvent(EventItem eventItem) {
        this.eventItem = eventItem;

        GameTableStruct.ITEM_TABLE table;
        if (Managers.table.m_tbl_Item.TryGetValue(eventItem.dwItemID, out table)) {
            table.bCostType = eventItem.bCostType;
            table.dwBuyPrice = (uint)eventItem.dwBuyPrice;
        }

        // The term values are seconds added to a base of 1970-01-01 09:00, so a start value of
        // 3600 gives 10:00 that day.
        this.dtEventStart = System.DateTime.Parse("1970-01-01 09:00:00").AddSeconds(eventItem.dwTermStartDate);
        this.dtEventEnd = System.DateTime.Parse("1970-01-01 09:00:00").AddSeconds(eventItem.dwTermEndDate);

        // Quantify is always set, Period is added when a start time exists, and Free is added when
        // the price is zero.
        eventType = StoreEventType.Quantify;
        if (eventItem.dwTermStartDate != 0)
            eventType |= StoreEventType.Period;
        if (eventItem.dwBuyPrice == 0)
            eventType |= StoreEventType.Free;
    }

    public bool IsEventDate() {
        if (IsEventType(StoreEventType.Period)) {
            // Adding one second to the end time keeps the final second of the period inside the
            // window.
            return ((dtEventStart < System.DateTime.Now) && (dtEventEnd.AddSeconds(1) > System.DateTime.Now));
        }
        // Events without a period count as always active.
        return true;
    }
    
    public bool IsRemains()
    {
        return remainsPrivate > 0 && remainsSever > 0;
    }
}
