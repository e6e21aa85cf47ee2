// Stand-in for the game engine's static services: Time, Debug (the console), Application,
// PlayerPrefs (kept in a JSON file: PlayerPrefs.path, or else the environment variable
// PLAYERPREFS_FILE, picks it), Handheld and AudioListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// These are plain public fields that any code may write, whereas Unity's Time.time and
	/// Time.deltaTime are read-only.
	/// </summary>
	public static class Time
	{
		public static float time;
		public static float deltaTime = Engine.FrameStep;
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message?.ToString() ?? "Null"); }

		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public static class Application
	{
		public static int loadedLevel = -1;
		public static int targetFrameRate;

		public static void LoadLevel(int index) { Engine.RequestScene(index); }

		/// <summary>
		/// The URL is only printed and nothing is opened, unlike Unity, which hands it to the
		/// system.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("[device] open URL " + url); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Print("[device] vibrate"); }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class PlayerPrefs
	{
		private static string filePath;
		private static Dictionary<string, JsonElement> values;

		/// <summary>The file that holds the prefs; set it to use another one (tests do).</summary>
		public static string path
		{
			get
			{
				return filePath ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "fightgame", "playerprefs.json");
			}
			set { filePath = value; values = null; }
		}

		private static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) ?? new Dictionary<string, JsonElement>()
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		private static void Save()
		{
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(path, JsonSerializer.Serialize(Values));
		}

		/// <summary>
		/// Every set rewrites the whole file at once, whereas Unity holds changes in memory until
		/// PlayerPrefs.Save or a normal quit; this stub also has no public Save, HasKey or
		/// DeleteKey.
		/// </summary>
		private static void Put(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetFloat(string key, float value) { Put(key, value); }
		public static void SetString(string key, string value) { Put(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}
}
