// Stand-in for Unity's PlayerPrefs (UnityEngine): typed keys kept in a file in persistentDataPath, written on Set and Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						var v = Uri.UnescapeDataString(p[2]);
						prefs[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
							: p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return prefs;
			}
		}
		internal static void Reload() => prefs = null;

		/// <summary>
		/// Every Set and DeleteKey rewrites the whole file at once; Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key) => Get(key, 0);
		public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public static string GetString(string key) => Get(key, "");
		public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }

		public static void Save() => File.WriteAllLines(FilePath, Prefs.Select(kv =>
			(kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
			+ Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
	}
}
