// Stand-in for Naver's NIAPUnityPlugin (Naver in-app purchase): answers unpaid. The game listens for no Naver result,
// so a payment request does nothing (nothing is ever paid).
using UnityEngine;

public class NIAPUnityPlugin : MonoBehaviour
{
	static NIAPUnityPlugin current;

	public static NIAPUnityPlugin instance
	{
		get
		{
			if (!current)
			{
				var go = new GameObject("NIAPUnityPlugin");
				DontDestroyOnLoad(go);
				current = go.AddComponent<NIAPUnityPlugin>();
			}
			return current;
		}
	}

	public void requestPayment(string productCode, int price, string extra) {}
}
