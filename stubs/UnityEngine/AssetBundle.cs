// Stand-in for Unity's AssetBundle (UnityEngine): a zip archive whose entries are its assets by name; AssetBundleRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public sealed class AssetBundle : Object
	{
		readonly List<KeyValuePair<string, string>> names = new List<KeyValuePair<string, string>>();
		readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal static AssetBundle FromBytes(byte[] data, string name)
		{
			try
			{
				var b = new AssetBundle { name = name };
				using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					foreach (var e in zip.Entries.Where(e => e.Name.Length > 0))
					{
						var key = Path.GetFileNameWithoutExtension(e.Name).ToLowerInvariant();
						if (b.entries.ContainsKey(key)) continue;
						using (var s = e.Open()) using (var m = new MemoryStream()) { s.CopyTo(m); b.entries[key] = m.ToArray(); }
						b.names.Add(new KeyValuePair<string, string>(key, Path.GetExtension(e.Name)));
						b.original[key] = Path.GetFileNameWithoutExtension(e.Name);
					}
				return b;
			}
			catch (InvalidDataException) { Debug.LogError("Failed to decompress data for the AssetBundle '" + name + "'."); return null; }
		}

		readonly Dictionary<string, string> original = new Dictionary<string, string>();
		// the asset keeps its own name (its case), as in Unity
		public Object mainAsset => names.Count > 0 ? Load(original[names[0].Key]) : null;
		public Object Load(string name) => Load(name, typeof(Object));
		public Object Load(string name, Type type)
		{
			var key = Key(name);
			var cacheKey = key + "|" + type.FullName;
			if (loaded.TryGetValue(cacheKey, out var hit) && hit) return hit;
			var ext = entries.ContainsKey(key) ? names.First(n => n.Key == key).Value : null;
			var o = Resources.MakeAsset(Path.GetFileNameWithoutExtension(name), ext, ext == null ? null : entries[key], type);
			if (o != null) loaded[cacheKey] = o;
			return o;
		}
		public Object[] LoadAll() => names.Select(n => Load(original[n.Key])).Where(o => o != null).ToArray();
		/// <summary>
		/// Loads at once and returns a request already marked done, whereas in Unity the request
		/// completes on a later frame.
		/// </summary>
		public AssetBundleRequest LoadAsync(string name, Type type) => new AssetBundleRequest { asset = Load(name, type), done = true };

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (var o in loaded.Values) Runtime.DestroyNow(o);
			loaded.Clear();
			entries.Clear();
			names.Clear();
			original.Clear();
			destroyed = true;
		}

		string Key(string name)
		{
			var k = Path.GetFileName(name).ToLowerInvariant();
			return entries.ContainsKey(k) ? k : Path.GetFileNameWithoutExtension(k);
		}
	}
}
