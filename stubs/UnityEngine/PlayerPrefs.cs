// Stand-in for the Unity engine (UnityEngine), not rebuilt: PlayerPrefs, kept in persistentDataPath/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static string loadedFrom;
		static Dictionary<string, object> prefs;

		// Loaded at first use (again if persistentDataPath changed); written on every change.
		static Dictionary<string, object> Prefs
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (prefs != null && loadedFrom == file) return prefs;
				prefs = new Dictionary<string, object>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
						prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
				return prefs;
			}
		}
		/// <summary>
		/// Every change rewrites the whole dictionary to the file it was loaded from, whereas Unity
		/// keeps changes in memory and writes them to disk on Save or when the application quits.
		/// </summary>
		static void Write(Dictionary<string, object> p) { File.WriteAllText(loadedFrom, JsonSerializer.Serialize(p)); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { object v; return Prefs.TryGetValue(key, out v) && v is string s ? s : ""; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void SetInt(string key, int value) { Dictionary<string, object> p = Prefs; p[key] = value; Write(p); }
		public static void SetString(string key, string value) { Dictionary<string, object> p = Prefs; p[key] = value; Write(p); }
		public static void DeleteKey(string key) { Dictionary<string, object> p = Prefs; if (p.Remove(key)) Write(p); }
		public static void DeleteAll() { Dictionary<string, object> p = Prefs; p.Clear(); Write(p); }
		public static void Save() { Write(Prefs); }
	}
}
