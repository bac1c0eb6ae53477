// Stand-in for the Unity engine's PlayerPrefs: a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the prefs in a dictionary read from the JSON file on first use, and read again after
	/// Forget or whenever the data path changes; changes reach the file only through Save, which
	/// rewrites it whole.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Data
		{
			get
			{
				string path = FilePath;
				if (values != null && path == loadedFrom) return values;
				values = new Dictionary<string, object>();
				loadedFrom = path;
				if (File.Exists(path))
					foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
						values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)(long)p.Value
							: p.Value.Type == JTokenType.Float ? (object)(float)(double)p.Value : (string)p.Value;
				return values;
			}
		}

		// What was not saved is gone when the program ends.
		internal static void Forget() { values = null; }

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); }
		public static void DeleteAll() { Data.Clear(); }
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetFloat(string key, float value) { Data[key] = value; }
		public static void SetString(string key, string value) { Data[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue)
		{
			if (!Data.TryGetValue(key, out object v)) return defaultValue;
			return v is float f ? f : v is int i ? i : defaultValue;
		}
		public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void Save()
		{
			var o = new JObject();
			foreach (var kv in Data) o[kv.Key] = JToken.FromObject(kv.Value);
			File.WriteAllText(FilePath, o.ToString());
		}
	}
}
