// Stand-in for Igaworks' iOS ad and analytics plugin: accepts its calls and keeps them in order.
using System.Collections.Generic;

public static class IgaworksADPluginIOS
{
	public static readonly List<string> calls = new List<string>();

	/// <summary>
	/// None of these calls reach Igaworks' native iOS SDK, which the real methods call into.
	/// </summary>
	public static void IgaworksADWithAppKey(string appKey, string hashKey, bool logEnable) { calls.Add("IgaworksADWithAppKey " + appKey + " " + hashKey + " " + logEnable); }
	public static void IgaworksADSetUserId(string userId) { calls.Add("IgaworksADSetUserId " + userId); }
	public static void LiveOpsInitPush() { calls.Add("LiveOpsInitPush"); }
	public static void AdbrixBuy(string info) { calls.Add("AdbrixBuy " + info); }
	public static void AdbrixRetention(string info) { calls.Add("AdbrixRetention " + info); }
	public static void AdbrixFirstTimeExperience(string info) { calls.Add("AdbrixFirstTimeExperience " + info); }
	public static void LiveOpsSetRemotePushEnable(bool enable) { calls.Add("LiveOpsSetRemotePushEnable " + enable); }
}
