// Stand-in for the Unity engine: time, application and scenes, resources, saved preferences,
// input, screen, device and the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1;
	}

	public enum ThreadPriority
	{
		Low,
		Normal
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		/// <summary>
		/// A plain field that stays ReachableViaLocalAreaNetwork unless set, where Unity reports
		/// the device's network state.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// The scene loads at the end of the frame; the operation is done from then on.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Engine.QueueLoad(levelName);
		}

		public static void LoadLevel(string levelName)
		{
			Engine.QueueLoad(levelName);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Engine.LoadPrefab(path);
		}
	}

	/// <summary>
	/// Values live in memory and are written to Engine.PlayerPrefsPath on Save (and at quit).
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					Load();
				return values;
			}
		}

		static void Load()
		{
			values = new Dictionary<string, string>();
			string path = Engine.PlayerPrefsPath;
			if (path != null && File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0)
						values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
				}
			}
		}

		public static void Save()
		{
			string path = Engine.PlayerPrefsPath;
			if (path == null)
				return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in Values)
				sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
			File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		// Each value is stored with its type letter, so a key read as another type gives the default.
		static bool TryGet(string key, char type, out string value)
		{
			string stored;
			value = null;
			if (!Values.TryGetValue(key, out stored) || stored.Length == 0 || stored[0] != type)
				return false;
			value = stored.Substring(1);
			return true;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = "i" + value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = "s" + value; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string s;
			return TryGet(key, 'i', out s) ? int.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string s;
			return TryGet(key, 'f', out s) ? float.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string s;
			return TryGet(key, 's', out s) ? s : defaultValue;
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static Vector3 mousePosition
		{
			get { return Engine.MousePosition; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && Engine.backDown;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, where Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The host is no phone: no accelerometer unless the start says otherwise.
		/// </summary>
		public static bool supportsAccelerometer = false;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}
}
