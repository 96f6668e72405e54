// Stand-in for Unity's Caching (UnityEngine): remembers the bundle versions fetched by WWW.LoadFromCacheOrDownload.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Caching
	{
		static readonly HashSet<string> cached = new HashSet<string>();

		public static bool IsVersionCached(string url, int version) => cached.Contains(url + "#" + version);
		internal static void Mark(string url, int version) => cached.Add(url + "#" + version);
		internal static void Clear() => cached.Clear();
	}
}
