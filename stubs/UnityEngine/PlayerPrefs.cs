// Stand-in for the engine's PlayerPrefs: key/value pairs kept in the file the host names
// (EngineHost.PlayerPrefsPath), written on every change so they outlast a restart.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != EngineHost.PlayerPrefsPath)
				{
					loadedFrom = EngineHost.PlayerPrefsPath;
					values = loadedFrom != null && File.Exists(loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		/// <summary>Reads the file again on next use.</summary>
		internal static void Reload() { values = null; }

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Writes the whole file on every change, whereas Unity holds changes until Save or
			// quit.
			Save();
		}

		public static void Save()
		{
			if (EngineHost.PlayerPrefsPath != null)
				File.WriteAllText(EngineHost.PlayerPrefsPath, JsonSerializer.Serialize(Values));
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string s;
			// Text that is not a number makes this throw here, where Unity returns the default.
			return Values.TryGetValue(key, out s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			string s;
			return Values.TryGetValue(key, out s) ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string s;
			return Values.TryGetValue(key, out s) ? s : defaultValue;
		}
	}
}
