// Stand-in for Unity's WWW (UnityEngine): file:// reads the file, http(s) and bare addresses read <web folder>/host/path; no network.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		readonly int startFrame = Time.frameCount;
		readonly byte[] data = new byte[0];
		AssetBundle bundle;

		public WWW(string url) : this(url, (byte[])null) { }
		/// <summary>
		/// postData is ignored, unlike Unity, which sends the request as a POST when it is given.
		/// </summary>
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			string path;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(url.Substring(7));
			else
			{
				var rest = url;
				int scheme = rest.IndexOf("://", StringComparison.Ordinal);
				if (scheme >= 0) rest = rest.Substring(scheme + 3);
				int q = rest.IndexOfAny(new[] { '?', '#' });
				if (q >= 0) rest = rest.Substring(0, q);
				path = Path.Combine(Runtime.WebFolder, Uri.UnescapeDataString(rest).TrimStart('/'));
			}
			if (File.Exists(path)) data = File.ReadAllBytes(path);
			else error = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? "Couldn't open file " + path : "404 Not Found";
		}

		public string url { get; }
		public string error { get; }
		/// <summary>
		/// Done one frame after creation whatever the size, unlike Unity, where it waits for the
		/// transfer.
		/// </summary>
		public bool isDone => Time.frameCount > startFrame;
		public float progress => isDone ? 1f : 0f;
		public byte[] bytes => data;
		public string text => Encoding.UTF8.GetString(data);
		public AssetBundle assetBundle => bundle = bundle ?? (error == null ? AssetBundle.FromBytes(data, url) : null);
		public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(data);
		public void Dispose() { }

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var w = new WWW(url);
			if (w.error == null) Caching.Mark(url, version);
			return w;
		}
		public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
	}
}
