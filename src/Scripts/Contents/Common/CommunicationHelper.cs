/*
 * Works out in-game prices from the child's state in Managers.FamilyData. GetRestCost charges for
 * a stay whose length is capped by the month end or, at age 18, by the birthday, and
 * GetPocketMoney rises by 20 for each year of age above 10.
 */
using UnityEngine;

public class CommunicationHelper
{
	public static int GetRestCost(RestSubType type)
	{
		int cost = 0;
		System.DateTime cur = Managers.FamilyData.child.curDate;
		System.DateTime resetD = Managers.FamilyData.child.curDate;
		System.DateTime birth = Managers.FamilyData.child.birthday;
		int days = System.DateTime.DaysInMonth(cur.Year, cur.Month);
		int resetday = days - cur.Day + 1;
		int day = 0;
		
		if (cur.Day == 1 || cur.Day == 11)
		{
			day = 10;
		}
		
		// If 13 or fewer days are left in the month, counting today, the stay uses all of them;
		// otherwise it is 10 days. For example, day 18 of a 30-day month gives 13 and day 5 gives
		// 10.
		if (resetday <= 13 && day == 0)
		{
			day = resetday;
		}
		else
		{
			day = 10;
		}
		
		// At age 18, in the birth month, the stay is cut short so it ends on the birthday when
		// that is within 10 days.
		if (Managers.FamilyData.child.age == 18)
		{
			if (cur.Month == birth.Month)
			{
				int cday = birth.Day - cur.Day + 1;
				if (cday <= 10)
				{
					day = cday;
				}
				else
				{
					day = 10;
				}
			}
		}
		
		resetD = resetD.AddDays(day);
		
		switch (type)
		{
			case RestSubType.Vacance:
			cost = 200 + 10 * (Managers.FamilyData.child.age - 10);
			break;
			case RestSubType.Free:
			case RestSubType.Rest:
			System.TimeSpan ts = resetD.Subtract(cur);
			cost = 10 * (int)ts.Days;
			break;
			case RestSubType.Cure:
			System.TimeSpan ts1 = resetD.Subtract(cur);
			cost = 20 * (int)ts1.Days;
			break;
		}
		return cost;
	}
	public static int GetPocketMoney()
    {
        int pm = 20 + (Managers.FamilyData.child.age - 10) * 20;
        return pm;
    }
}
