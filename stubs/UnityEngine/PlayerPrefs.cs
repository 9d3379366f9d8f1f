// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file (Folder/prefs.json) so saves last from one run to the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string s_Folder;
		static Dictionary<string, object> s_Values;

		// Defaults to $GAME_SAVE_DIR, else "saves" beside the program. Setting it drops the values read so far.
		public static string Folder
		{
			get { return s_Folder ?? Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(AppContext.BaseDirectory, "saves"); }
			set { s_Folder = value; s_Values = null; }
		}

		static string FilePath { get { return Path.Combine(Folder, "prefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
						s_Values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString();
				return s_Values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue) { object value; return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue; }
		public static string GetString(string key) { object value; return Values.TryGetValue(key, out value) && value is string ? (string)value : ""; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			if (s_Values == null) return;
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values));
		}

		internal static void Reset() { s_Values = null; }
	}
}
