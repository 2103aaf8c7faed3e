// Stand-in for Unity's PlayerPrefs: ints, floats and strings by key, written to a JSON file on
// every change so that a second start remembers progress. GAME_PREFS_FILE names the file (tests
// point it at a temporary one); by default it lies under the user's home.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;
		static string loadedFrom;

		public static string FilePath {
			get {
				string p = Environment.GetEnvironmentVariable("GAME_PREFS_FILE");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bmx-host", "prefs.json");
				return Path.GetFullPath(p);
			}
		}
		static Store Data {
			get {
				string path = FilePath;
				if (store == null || loadedFrom != path) {
					loadedFrom = path;
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
				}
				return store;
			}
		}
		public static void Save() {
			Store s = Data;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
		}
		/// <summary>Forgets what was read, so the next call reads the file again (a new start).</summary>
		public static void Reload() { store = null; }

		static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }
		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void DeleteAll() { Data.ints.Clear(); Data.floats.Clear(); Data.strings.Clear(); Save(); }
		/// <summary>Every stored key with its value, for the host's `prefs` command.</summary>
		public static IEnumerable<KeyValuePair<string, object>> All() {
			foreach (var p in Data.ints) yield return new KeyValuePair<string, object>(p.Key, p.Value);
			foreach (var p in Data.floats) yield return new KeyValuePair<string, object>(p.Key, p.Value);
			foreach (var p in Data.strings) yield return new KeyValuePair<string, object>(p.Key, p.Value);
		}
	}
}
