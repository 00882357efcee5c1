// Stand-in for the game engine (not the engine itself): application, log, player prefs kept in a file,
// resources (blank placeholders for the missing art, text read from the shipped Resources folder), scenes,
// system and quality information, analytics that log, and WWW as a real GET through .NET.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, tvOS = 31 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, Hungarian = 18, Portuguese = 28, Russian = 30, ChineseSimplified = 40, ChineseTraditional = 41 }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>
		/// This is the current directory in this stub, not a per-app folder as in Unity.
		/// </summary>
		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
		public static bool quitRequested { get; internal set; }
		/// <summary>
		/// This only logs the address, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// This only sets a flag and logs, while Unity ends the player.
		/// </summary>
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
	}

	public static class Debug
	{
		/// <summary>
		/// This is always true here, while in Unity only editor and development builds give true.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { StandIn.Write("", message); }
		public static void LogWarning(object message) { StandIn.Write("Warning: ", message); }
		public static void LogError(object message) { StandIn.Write("Error: ", message); }
		public static void LogException(Exception e) { StandIn.Write("Exception: ", e); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static bool dirty;
		internal static string path = "PlayerPrefs.prefs";

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}
		static void Set(string key, string v) { Values[key] = v; dirty = true; }
		static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }

		public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key);
			return v != null && v[0] == 'i' ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key);
			return v != null && v[0] == 'f' ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			string v = Get(key);
			return v != null && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { dirty |= Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); dirty = true; }
		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
			dirty = false;
		}
		internal static void Flush() { if (dirty) Save(); }
		internal static void Reload() { values = null; dirty = false; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
			string file = textExtensions.Select(e => Path.Combine(root, path + e)).FirstOrDefault(File.Exists);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file), bytes = File.ReadAllBytes(file) };
			if (type == typeof(TextAsset)) return null;
			// The art is missing: a blank placeholder of the asked type; an untyped load gives a texture, or a
			// material where the path names one.
			if (type == typeof(Object)) type = path.IndexOf("mat", StringComparison.OrdinalIgnoreCase) >= 0 ? typeof(Material) : typeof(Texture2D);
			string key = type.FullName + ":" + path;
			if (!loaded.TryGetValue(key, out Object asset) || !asset)
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = Path.GetFileName(path);
				loaded[key] = asset;
			}
			return asset;
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return Engine.objects.OfType<T>().Concat(Engine.objects.SelectMany(g => g.components).OfType<T>()).Concat(loaded.Values.OfType<T>()).ToArray();
		}
		public static Object[] FindObjectsOfTypeAll(Type type) { return FindObjectsOfTypeAll<Object>().Where(type.IsInstanceOfType).ToArray(); }
		/// <summary>
		/// The body is empty, so nothing is unloaded, unlike Unity.
		/// </summary>
		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }

	public static class SystemInfo
	{
		/// <summary>
		/// These are fixed values here, where Unity reports the device's own.
		/// </summary>
		public static string deviceModel { get { return "Stand-in device"; } }
		public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static bool supportsShadows { get { return true; } }
		public static bool supports3DTextures { get { return true; } }
	}

	public static class QualitySettings
	{
		public static int level { get; private set; }
		public static void SetQualityLevel(int index) { level = index; }
		/// <summary>
		/// applyExpensiveChanges is ignored, and the index is stored without any check.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public class WWW : CustomYieldInstruction
	{
		public string url { get; private set; }
		public string error { get; private set; }
		public string text { get; private set; } = "";
		public byte[] bytes { get; private set; } = new byte[0];
		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return false; } }

		/// <summary>
		/// The download runs synchronously in the constructor, so it has finished before the object
		/// is returned, while Unity's WWW downloads in the background.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			try
			{
				using (WebClient client = new WebClient())
				{
					bytes = client.DownloadData(url);
					text = System.Text.Encoding.UTF8.GetString(bytes);
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				text = "";
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// buildIndex is always 0 here, unlike Unity, which gives the scene's place in the build.
	/// </summary>
	public struct Scene { public string name { get; internal set; } public int buildIndex { get { return 0; } } }

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(Engine.scenes.Keys.ElementAt(sceneBuildIndex)); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		/// <summary>
		/// This only logs and always returns Ok, while Unity sends the event.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
		{
			Debug.Log("Analytics event " + customEventName + (eventData == null ? "" : ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
			return AnalyticsResult.Ok;
		}
	}
}
