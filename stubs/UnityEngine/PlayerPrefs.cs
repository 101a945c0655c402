// Stand-in for UnityEngine's PlayerPrefs (engine not available): int, float and string values kept in
// memory and saved as JSON to <Application.persistentDataPath>/playerprefs.json on Save and on quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Values are loaded from disk on first access, and the save at quit is hooked at that moment
	/// too, so a run that never touches a key never writes the file. Save writes to a temporary
	/// file and then moves it over the old one.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					try
					{
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
							foreach (JsonProperty p in doc.RootElement.EnumerateObject())
							{
								JsonElement v = p.Value;
								string type = v.GetProperty("t").GetString();
								JsonElement x = v.GetProperty("v");
								if (type == "i") values[p.Name] = x.GetInt32();
								else if (type == "f") values[p.Name] = x.GetSingle();
								else values[p.Name] = x.GetString();
							}
					}
					catch (Exception e)
					{
						Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
					}
				}
				AppDomain.CurrentDomain.ProcessExit += (s, a) => Save();
				return values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (values == null) return;
			var doc = new Dictionary<string, Dictionary<string, object>>();
			lock (values)
				foreach (var p in values)
					doc[p.Key] = new Dictionary<string, object> { { "t", p.Value is int ? "i" : p.Value is float ? "f" : "s" }, { "v", p.Value } };
			Directory.CreateDirectory(Application.persistentDataPath);
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(doc));
			File.Move(tmp, FilePath, true);
		}
	}
}
