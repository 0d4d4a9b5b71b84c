/*
 * Stands in for Unity's static services (UnityEngine): Time, Input, Screen, Application,
 * PlayerPrefs, QualitySettings, Resources, Debug, LayerMask and the project settings they read
 * (ProjectSettings.xml beside the build). Input, Screen and the platform are set by the host.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1;

		internal static void Advance()
		{
			// Every frame counts as exactly 1/60 s of real time, however long it took. Unity
			// measures the real clock instead.
			realtimeSinceStartup += 1 / 60f;
			deltaTime = timeScale / 60f;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = time = realtimeSinceStartup = 0;
			timeScale = 1;
		}
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static bool mouseDown, mouseUp, anyKey;

		/// <summary>Screen pixels, bottom-left origin; set by the host.</summary>
		public static Vector3 mousePosition { get; set; }
		public static bool anyKeyDown { get { return anyKey || down.Count > 0 || mouseDown; } }
		/// <summary>
		/// An axis or button the host never set reads as 0 or false here. Unity throws an
		/// ArgumentException for names that are not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
		/// <summary>
		/// Only the left button (0) is simulated, so every other button always reads false.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		// The host's input for the next frame
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void PressButton(string buttonName) { if (held.Add(buttonName)) down.Add(buttonName); }
		public static void ReleaseButton(string buttonName) { if (held.Remove(buttonName)) up.Add(buttonName); }
		public static void PressAnyKey() { anyKey = true; }

		/// <summary>A left click at a GUI point (top-left origin) in the next frame.</summary>
		public static void Tap(float x, float y)
		{
			mousePosition = new Vector3(x, Screen.height - y, 0);
			mouseDown = mouseUp = true;
			GUI.tap = new Vector2(x, y);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			mouseDown = mouseUp = anyKey = false;
			GUI.tap = null;
		}

		internal static void Reset()
		{
			axes.Clear();
			held.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; private set; }
		/// <summary>
		/// This is a fixed value. Unity reports the device's real DPI, or 0 when it is unknown.
		/// </summary>
		public static float dpi { get { return 96; } }

		static Screen() { Reset(); }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset() { SetResolution(1024, 768, false); }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static bool isPlaying { get { return true; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static int loadedLevel { get { return Engine.LoadedLevel; } }
		public static string loadedLevelName { get { return Engine.LoadedScene; } }
		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneName(index)); }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestLoad(levelName); }
		public static float GetStreamProgressForLevel(int levelIndex) { return 1; }
		public static float GetStreamProgressForLevel(string levelName) { return 1; }
	}

	/// <summary>Kept in one file, written by Save; PLAYERPREFS_FILE moves it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		public static string FilePath
		{
			get {
				return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin", "PlayerPrefs.txt");
			}
		}

		static Dictionary<string, string> Values
		{
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('\t')))
							values[line.Split('\t')[0]] = line.Split('\t')[1];
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue) { string v; return Values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}

		/// <summary>Forgets what is in memory; the next read loads the file again.</summary>
		public static void Reload() { values = null; }
	}

	internal static class ProjectSettings
	{
		static XmlDocument doc;

		static IEnumerable<XmlElement> Entries(string kind)
		{
			if (doc == null) {
				doc = new XmlDocument();
				doc.Load(Path.Combine(AppContext.BaseDirectory, "ProjectSettings.xml"));
			}
			return doc.SelectNodes("/settings/" + kind).Cast<XmlElement>();
		}

		internal static int Layer(string name)
		{
			XmlElement e = Entries("layer").FirstOrDefault(l => l.GetAttribute("name") == name);
			return e == null ? -1 : int.Parse(e.GetAttribute("index"));
		}

		internal static bool HasTag(string tag) { return tag == "Untagged" || Entries("tag").Any(t => t.GetAttribute("name") == tag); }
		internal static string[] Qualities() { return Entries("quality").Select(q => q.GetAttribute("name")).ToArray(); }
	}

	public static class QualitySettings
	{
		static int level;
		public static string[] names { get { return ProjectSettings.Qualities(); } }
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
		public static int NameToLayer(string layerName) { return ProjectSettings.Layer(layerName); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>.xml/.txt under Resources/ beside the build give a TextAsset, .png a Texture2D; missing gives null.</summary>
		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset))
				return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".xml") || File.Exists(file + ".txt"))
				asset = new TextAsset { name = name, text = File.ReadAllText(File.Exists(file + ".xml") ? file + ".xml" : file + ".txt") };
			else if (File.Exists(file + ".png")) {
				byte[] png = File.ReadAllBytes(file + ".png");
				// The texture gets a width and height from the file's bytes but holds no pixels.
				asset = new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = name };
			}
			return loaded[path] = asset;
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		/// <summary>
		/// This does nothing: every loaded asset stays cached, whereas Unity frees assets nothing
		/// refers to.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		/// <summary>
		/// This is always false, even where Unity would report true in the Editor or a development
		/// build.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		/// <summary>
		/// Messages only go to Engine.Log, without console output. A null message throws here,
		/// where Unity logs it as "Null".
		/// </summary>
		public static void Log(object message) { Engine.Log.Add(message.ToString()); }
		public static void LogWarning(object message) { Engine.Log.Add("Warning: " + message); }
		public static void LogError(object message) { Engine.Log.Add("Error: " + message); }
	}
}
