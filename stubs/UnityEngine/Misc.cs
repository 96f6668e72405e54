// Stand-in for Unity's Handheld and Profiler (UnityEngine): movies are recorded, profiling answers sizes.
using System.Collections.Generic;
namespace UnityEngine
{
	public sealed class Handheld
	{
		/// <summary>Paths of the movies the code played, in order.</summary>
		public static List<string> PlayedMovies { get; } = new List<string>();
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { PlayedMovies.Add(path); return true; }
	}

	public sealed class Profiler
	{
		public static uint usedHeapSize => (uint)System.GC.GetTotalMemory(false);
		public static int GetRuntimeMemorySize(Object o) => o is Texture2D t ? t.width * t.height * 4 : o is AudioClip c ? c.samples * c.channels * 2 : 0;
	}
}
