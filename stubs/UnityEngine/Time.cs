// Stand-in for Unity's Time (UnityEngine): a fixed step of 1/30 s per frame, so runs repeat.
namespace UnityEngine
{
	public sealed class Time
	{
		internal const float Step = 1f / 30f;
		static double scaledTime, realTime;
		static int frames;

		public static float deltaTime => Step * timeScale;
		public static float unscaledDeltaTime => Step;
		public static float time => (float)scaledTime;
		/// <summary>
		/// Counts frames, not wall-clock time as in Unity, so it stands still between Advance
		/// calls.
		/// </summary>
		public static float realtimeSinceStartup => (float)realTime;
		public static int frameCount => frames;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Advance() { frames++; scaledTime += timeScale / 30.0; realTime += 1 / 30.0; }
		internal static void Reset() { frames = 0; scaledTime = realTime = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
		internal static bool Reached(float due) => due <= scaledTime + 1e-4;
	}
}
