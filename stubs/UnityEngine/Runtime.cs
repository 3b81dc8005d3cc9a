// Stand-in for the engine's player services (UnityEngine): Time, Application, scene loading, Input,
// Screen, PlayerPrefs (kept in one file), Resources, Debug and the Android bridge. The device comes from
// settings: GAME_PLATFORM, GAME_SCREEN, GAME_PREFS (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => Engine.time;
		public static float deltaTime => Engine.inFixed ? fixedDeltaTime : Engine.deltaTime;
		public static float unscaledDeltaTime => Engine.FrameTime;
		/// <summary>
		/// Fixed at 0.02 with no setter in this stub, whereas Unity's Time.fixedDeltaTime defaults
		/// to 0.02 but can be assigned.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForSecondsRealtime
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A scene load in the background: progress reaches 0.9 in half a second; once activation is
	/// allowed, the scene takes a quarter of a second more to come in.</summary>
	public class AsyncOperation
	{
		internal Engine.Scene scene;
		bool allowed;
		public bool allowSceneActivation = true;
		public float progress { get; private set; }
		public bool isDone { get; private set; }

		internal AsyncOperation(Engine.Scene scene)
		{
			this.scene = scene;
			Engine.asyncOps.Add(this);
		}

		internal void Advance()
		{
			progress = Mathf.Min(0.9f, progress + 0.9f * Engine.FrameTime / 0.5f);
			if (progress < 0.9f || !allowSceneActivation) return;
			if (allowed) Engine.Load(scene);
			allowed = true;
		}

		internal void Done()
		{
			progress = 1;
			isDone = true;
			Engine.asyncOps.Remove(this);
		}
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform =>
			Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static string identifier => "com.example.kart";
		public static string version => "1.0";
		public static NetworkReachability internetReachability =>
			Directory.Exists(Environment.GetEnvironmentVariable("GAME_WEB") ?? "") || System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
				? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		public static int levelCount => Engine.BuildList.Count();
		public static int loadedLevel => Engine.current.index;
		public static string loadedLevelName => Engine.current.name;
		public static void LoadLevel(int index) => Engine.Load(Engine.Find(index));
		public static void LoadLevel(string name) => Engine.Load(Engine.Find(name));
		public static AsyncOperation LoadLevelAsync(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);
		public static bool CanStreamedLevelBeLoaded(int index) => Engine.Find(index) != null;
		public static float GetStreamProgressForLevel(int index) => Engine.Find(index) != null ? 1 : 0;

		public static void OpenURL(string url)
		{
			// Records the address in Engine.opened and prints it instead of opening it, as Unity
			// would on a device.
			Engine.opened.Add(url);
			Engine.Print("OpenURL: " + url);
		}
		public static void Quit() => Engine.Quit();
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
		public static void LogError(object message) => Engine.Print("Error: " + message);
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	/// <summary>Fed by the player's commands: one touch (and the mouse) at a time, keys over one frame. A release
	/// sends OnMouseUp to the object whose GUIText (seen through an enabled GUILayer) the press went down on,
	/// and PointerUp to a held event trigger.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool pressed, wasPressed;
		static GameObject downOn;
		/// <summary>The host's event system: runs after the scripts' Update in the frame of a click.</summary>
		public static Action AfterUpdate;
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// This flag is only stored: the stub reports at most one touch whatever its value, unlike
		/// Unity, which tracks several fingers when it is on.
		/// </summary>
		public static bool multiTouchEnabled { get; set; }
		public static int touchCount => pressed ? 1 : 0;
		public static Touch[] touches => pressed ? new[] { new Touch { position = mousePosition } } : new Touch[0];

		/// <summary>
		/// True for any key fed during the current frame, with press and release not told apart,
		/// unlike Unity, which answers only in the frame the key goes up.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;

		/// <summary>Arrow keys, or a touch's offset from the centre of the screen.</summary>
		public static float GetAxis(string axis)
		{
			// Jumps straight to 1 or -1 with no smoothing and also reads the touch, unlike Unity's
			// input-manager axes, which ease towards the value and ignore touches.
			bool h = axis == "Horizontal";
			if (keys.Contains(h ? KeyCode.RightArrow : KeyCode.UpArrow)) return 1;
			if (keys.Contains(h ? KeyCode.LeftArrow : KeyCode.DownArrow)) return -1;
			if (!pressed) return 0;
			return h ? Mathf.Clamp((mousePosition.x - Screen.width / 2f) / (Screen.width / 2f), -1, 1)
				: Mathf.Clamp((mousePosition.y - Screen.height / 2f) / (Screen.height / 2f), -1, 1);
		}

		public static void Press(Vector2 position)
		{
			mousePosition = position;
			pressed = true;
			downOn = Object.FindObjectsOfType<GUILayer>().Any(l => l.enabled)
				? Object.FindObjectsOfType<GUIText>().FirstOrDefault(t => t.enabled && t.ScreenBox().Contains(position))?.gameObject : null;
		}
		public static void Key(KeyCode key) => keys.Add(key);

		internal static void EndFrame()
		{
			wasPressed = pressed;
			keys.Clear();
		}
		public static void Release()
		{
			pressed = wasPressed = false;
			if (downOn) downOn.SendMessage("OnMouseUp");
			downOn = null;
			foreach (var trigger in Object.FindObjectsOfType<EventSystems.EventTrigger>()) trigger.Lift();
		}
		internal static void Clear()
		{
			keys.Clear();
			pressed = wasPressed = false;
			downOn = null;
			mousePosition = Vector3.zero;
			AfterUpdate = null;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	/// <summary>GAME_SCREEN is WIDTHxHEIGHT@DPI; the default is a phone, 1920x1080@440.</summary>
	public static class Screen
	{
		static int Part(int i, int fallback)
		{
			var parts = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "").Split('x', '@');
			return parts.Length == 3 && int.TryParse(parts[i], out int v) ? v : fallback;
		}
		public static int width => Part(0, 1920);
		public static int height => Part(1, 1080);
		public static float dpi => Part(2, 440);
		public static int sleepTimeout { get; set; }
	}

	public static class QualitySettings
	{
		internal static int level = 3;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, 5);
	}

	/// <summary>Ints and floats in memory, written to the file GAME_PREFS (default PlayerPrefs.txt)
	/// on Save and at quit.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string File => Environment.GetEnvironmentVariable("GAME_PREFS") ?? "PlayerPrefs.txt";

		internal static void Load()
		{
			values.Clear();
			if (!System.IO.File.Exists(File)) return;
			foreach (var line in System.IO.File.ReadAllLines(File))
			{
				var p = line.Split('\t');
				if (p.Length < 3) continue;
				values[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
			}
		}

		public static void Save() => System.IO.File.WriteAllLines(File, values.OrderBy(v => v.Key, StringComparer.Ordinal).Select(v =>
			(v.Value is int ? "int" : "float") + "\t" + v.Key + "\t" + ((IFormattable)v.Value).ToString(null, CultureInfo.InvariantCulture)));

		public static IEnumerable<string> Lines => values.OrderBy(v => v.Key, StringComparer.Ordinal)
			.Select(v => v.Key + " = " + (v.Value is float f ? f.ToString(CultureInfo.InvariantCulture) : v.Value));

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
	}

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>The host's asset database: prefabs the host registers, and text files under
	/// src/Resources/ (copied beside the build) as TextAssets.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			if (Engine.resources.TryGetValue(path, out var asset)) return asset;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return System.IO.File.Exists(file) ? new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } : null;
		}
	}

	public class AndroidJavaObject
	{
		/// <summary>
		/// Answers only getPackageName, with the fixed identifier; any other method gives the
		/// type's default without reaching Java, unlike Unity, which calls the Java method.
		/// </summary>
		public ReturnType Call<ReturnType>(string methodName, params object[] args) =>
			methodName == "getPackageName" ? (ReturnType)(object)Application.identifier : default;
		public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)(object)new AndroidJavaObject();
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// The class name is ignored here, whereas Unity looks up the Java class.
		/// </summary>
		public AndroidJavaClass(string className) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.current.index, name = Engine.current.name };
		public static void LoadScene(int index) => Application.LoadLevel(index);
		public static AsyncOperation LoadSceneAsync(int index) => new AsyncOperation(Engine.Find(index));
	}
}
