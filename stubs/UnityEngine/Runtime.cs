// Stand-in for the engine's global services (Unity is not available here): Time, Input fed by the
// host, Screen, Application, Debug, Resources, SystemInfo, yield instructions and attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// Each frame is 1/30 s of real time; there is no wall clock, so runs repeat exactly.
	public static class Time
	{
		public const float FrameSeconds = 1f / 30f;
		static float s_timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return FrameSeconds; } }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }

		internal static void Advance()
		{
			frameCount++;
			realtimeSinceStartup += FrameSeconds;
			deltaTime = FrameSeconds * s_timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void LevelLoaded() { timeSinceLevelLoad = 0f; }
		internal static void Reset() { s_timeScale = 1f; deltaTime = 0f; time = 0f; timeSinceLevelLoad = 0f; realtimeSinceStartup = 0f; frameCount = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Return = 13, Escape = 27, Space = 32,
		C = 99, E = 101, I = 105, J, K, L, Q = 113, S = 115, T, X = 120,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Menu = 319
	}

	// The host sets each frame's touches and keys; touches also drive the mouse, as on a device.
	public static class Input
	{
		static Touch[] s_touches = new Touch[0];
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		static Vector3 s_mouse;

		public static void SetFrame(Touch[] touches, ICollection<KeyCode> down, ICollection<KeyCode> up)
		{
			s_touches = touches ?? new Touch[0];
			s_down = new HashSet<KeyCode>(down ?? new KeyCode[0]);
			s_up = new HashSet<KeyCode>(up ?? new KeyCode[0]);
			foreach (KeyCode k in s_down) s_held.Add(k);
			foreach (KeyCode k in s_up) s_held.Remove(k);
			if (touches == null && down == null && up == null) s_held.Clear();
			if (s_touches.Length > 0) s_mouse = s_touches[0].position;
		}

		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool anyKeyDown
		{
			get
			{
				if (s_down.Count > 0) return true;
				foreach (Touch t in s_touches) if (t.phase == TouchPhase.Began) return true;
				return false;
			}
		}

		public static Vector3 mousePosition { get { return s_mouse; } }
		internal static void SetMouse(Vector3 position) { s_mouse = position; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Began; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640 in this stub, where Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, WindowsEditor = 7, Android = 11
	}

	public static class Application
	{
		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { EngineHost.RequestLoad(name, true); }
		public static string loadedLevelName { get { return EngineHost.LoadedLevelName; } }
		/// <summary>
		/// Always Android here, whatever the host runs on, unlike Unity, which reports the platform
		/// the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void Quit()
		{
			if (EngineHost.QuitRequested) return;
			EngineHost.QuitRequested = true;
			EngineHost.CallAll("OnApplicationQuit");
		}

		public static void OpenURL(string url)
		{
			// Only records and prints the URL in this stub; Unity opens it with the system's
			// browser or handler.
			EngineHost.OpenedUrls.Add(url);
			EngineHost.Output("OpenURL " + url);
		}

		// The folder named by GAME_DATA_DIR, or "data" under the current folder.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always true in this stub; Unity gives true only in the editor or a development build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { if (EngineHost.LogEnabled) EngineHost.Output("[log] " + message); }
		public static void LogWarning(object message) { if (EngineHost.LogEnabled) EngineHost.Output("[warning] " + message); }
		public static void LogError(object message) { if (EngineHost.LogEnabled) EngineHost.Output("[error] " + message); }
	}

	// Prefabs that the host registers by path; any other texture or audio path gives a blank placeholder.
	public static class Resources
	{
		public static Object Load(string path) { return EngineHost.LoadResource(path, null); }
		public static Object Load(string path, Type type) { return EngineHost.LoadResource(path, type); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed strings here, unlike Unity, which reports the real device model and operating
		/// system.
		/// </summary>
		public static string deviceModel { get { return "Host"; } }
		public static string operatingSystem { get { return "Android OS (host)"; } }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
