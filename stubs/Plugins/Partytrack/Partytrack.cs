// Stand-in for Partytrack (ad tracking): accepts its calls and keeps the payments reported.
using System.Collections.Generic;

public static class Partytrack
{
	public static readonly List<string> payments = new List<string>();

	public static void sendPayment(string itemName, int itemNum, string currency, double price)
	{
		payments.Add(itemName + " x" + itemNum + " " + price + " " + currency);
	}
}
