// Stand-in for Unity's Handheld and Profiler (UnityEngine): movies and vibration are recorded, profiling answers sizes.
using System.Collections.Generic;
namespace UnityEngine
{
	public sealed class Handheld
	{
		/// <summary>Paths of the movies the code played, in order.</summary>
		public static List<string> PlayedMovies { get; } = new List<string>();
		public static int Vibrations { get; private set; }
		public static bool PlayFullScreenMovie(string path) => PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
		public static bool PlayFullScreenMovie(string path, Color bgColor) => PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { PlayedMovies.Add(path); return true; }
		public static void Vibrate() { Vibrations++; }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	public sealed class Profiler
	{
		public static uint usedHeapSize => (uint)System.GC.GetTotalMemory(false);
		public static int GetRuntimeMemorySize(Object o) => o is Texture2D t ? t.width * t.height * 4 : o is AudioClip c ? c.samples * c.channels * 2 : 0;
	}
}
