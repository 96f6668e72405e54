// Stand-in for Igaworks' Android plugin (namespace IgaworksUnityAOS): accepts its calls and keeps them in order.
using System.Collections.Generic;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static readonly List<string> calls = new List<string>();

		/// <summary>
		/// No call reaches Igaworks' Android SDK through Java, as the real plugin's calls do, so no
		/// session or push is started.
		/// </summary>
		public static void InitPlugin() { calls.Add("InitPlugin"); }

		public static class Common
		{
			public static void startApplication() { calls.Add("Common.startApplication"); }
			public static void startSession() { calls.Add("Common.startSession"); }
			public static void endSession() { calls.Add("Common.endSession"); }
			public static void setUserId(string userId) { calls.Add("Common.setUserId " + userId); }
		}

		public static class LiveOps
		{
			public static void initialize() { calls.Add("LiveOps.initialize"); }
			public static void resume() { calls.Add("LiveOps.resume"); }
			public static void setTargetingData(string key, bool value) { calls.Add("LiveOps.setTargetingData " + key + " " + value); }
			public static void enableService(bool enable) { calls.Add("LiveOps.enableService " + enable); }
		}

		public static class Adbrix
		{
			public static void buy(string info) { calls.Add("Adbrix.buy " + info); }
			public static void retention(string info) { calls.Add("Adbrix.retention " + info); }
			public static void firstTimeExperience(string info) { calls.Add("Adbrix.firstTimeExperience " + info); }
		}
	}
}
