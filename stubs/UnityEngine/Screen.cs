// Stand-in for Unity's Screen (UnityEngine): a 1280x720 screen whose settings the code sets and reads back.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
	}
	public sealed class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi => 160f;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
