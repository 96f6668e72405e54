// Stand-in for Unity's Resources (UnityEngine): assets read from the Resources folder setting; prefabs, text, art placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExt = { ".txt", ".xml", ".bytes", ".json", ".csv", ".config", ".html", ".htm", ".yaml", ".yml", ".tsv" };
		static readonly Dictionary<string, string> artExt = new Dictionary<string, string>
		{
			[".png"] = "Texture2D", [".jpg"] = "Texture2D", [".jpeg"] = "Texture2D", [".tga"] = "Texture2D", [".psd"] = "Texture2D", [".bmp"] = "Texture2D",
			[".ogg"] = "AudioClip", [".wav"] = "AudioClip", [".mp3"] = "AudioClip", [".aif"] = "AudioClip",
			[".ttf"] = "Font", [".otf"] = "Font", [".fontsettings"] = "Font", [".mat"] = "Material", [".shader"] = "Shader", [".anim"] = "AnimationClip",
		};

		internal static void Clear() => cache.Clear();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			var key = path.ToLowerInvariant() + "|" + type.FullName;
			if (cache.TryGetValue(key, out var hit) && hit) return hit;
			var name = Path.GetFileName(path);
			Object result = null;
			foreach (var f in FindFiles(Runtime.ResourcesFolder, path).OrderBy(f => Rank(Path.GetExtension(f), type)))
				if ((result = MakeAsset(Path.GetFileNameWithoutExtension(f), Path.GetExtension(f), File.ReadAllBytes(f), type)) != null) break;
			// When no file gives an asset, a bare placeholder of the requested type is still made
			// and cached wherever MakeAsset allows one, whereas Unity's Resources.Load returns
			// null for a missing path.
			result = result ?? MakeAsset(name, null, null, type);
			if (result != null) cache[key] = result;
			return result;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			cache.Clear();
			return new AsyncOperation { done = true };
		}

		static int Rank(string ext, Type type) => ext == ".prefab" ? (type == typeof(TextAsset) ? 2 : 0) : textExt.Contains(ext) ? 1 : 3;

		static IEnumerable<string> FindFiles(string root, string path)
		{
			var parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			var dir = root;
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => Path.GetFileName(d).Equals(parts[i], StringComparison.OrdinalIgnoreCase)) : null;
			if (dir == null || parts.Length == 0 || !Directory.Exists(dir)) return new string[0];
			return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f).Equals(parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal);
		}

		internal static Object MakeAsset(string name, string ext, byte[] bytes, Type type)
		{
			ext = ext?.ToLowerInvariant();
			bool component = typeof(Component).IsAssignableFrom(type);
			if (ext == ".prefab" && (type == typeof(Object) || type == typeof(GameObject) || component))
			{
				var go = Prefab.Parse(Encoding.UTF8.GetString(bytes), name);
				return component ? go.GetComponent(type) : go;
			}
			if (ext != null && (type == typeof(TextAsset) || type == typeof(Object) && !artExt.ContainsKey(ext)))
				return new TextAsset(name, bytes);
			if (ext != null && type == typeof(Object)) type = Runtime.FindType(artExt[ext]);
			if (type == null || type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset) || type.IsAbstract) return null;
			if (component)
			{
				Runtime.creatingAsset = true;
				try { return new GameObject(name).AddComponent(type); }
				finally { Runtime.creatingAsset = false; }
			}
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			if (bytes != null) type.GetMethod("LoadImage", new[] { typeof(byte[]) })?.Invoke(o, new object[] { bytes });
			if (bytes != null && o is AnimationClip clip) clip.Read(Encoding.UTF8.GetString(bytes));
			if (bytes != null && o is AudioClip audio) audio.Read(bytes);
			return o;
		}
	}
}
