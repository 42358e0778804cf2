// Stand-in for the Unity engine's services (UnityEngine): time, coroutine waits, input, screen,
// log, application, resources and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get { return Engine.step * timeScale; } }
		public static float time { get { return (float)Engine.clock; } }
	}

	public class YieldInstruction { }

	public class Coroutine : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		/// <summary>True in the frame after the key was pressed.</summary>
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.quit = true;
		}
	}

	public class ExecuteInEditMode : Attribute { }

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>The text of Resources/path beside the program, or null.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
		}
	}

	/// <summary>Kept in a JSON file: playerprefs.json in the current folder unless the host names another.</summary>
	public static class PlayerPrefs
	{
		static string file = "playerprefs.json";
		static Dictionary<string, string> values;

		public static void UseFile(string path)
		{
			file = path;
			values = null;
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int fallback = 0) { return HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : fallback; }
		public static float GetFloat(string key, float fallback = 0) { return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : fallback; }
		public static string GetString(string key, string fallback = "") { return HasKey(key) ? Values[key] : fallback; }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Values)); }
	}
}
