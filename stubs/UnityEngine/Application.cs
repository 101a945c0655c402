// Stand-in for UnityEngine's Application, Debug, Screen, Input, SystemInfo, StackTraceUtility, Profiler and
// the platform enums (engine not available). The player is an Android device; logs go to the console's
// error stream (stdout stays the host's) and to Application.logMessageReceived.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsPlayer = 2,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum SystemLanguage
	{
		English = 10
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		static LogCallback legacyHandler;
		static string persistentPath;

		public static void RegisterLogCallback(LogCallback handler) { legacyHandler = handler; }

		[ThreadStatic] static bool raising;

		// A handler that logs again is not called back for its own message.
		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			if (raising) return;
			raising = true;
			try
			{
				logMessageReceived?.Invoke(condition, stackTrace, type);
				legacyHandler?.Invoke(condition, stackTrace, type);
			}
			finally
			{
				raising = false;
			}
		}

		/// <summary>
		/// The platform is always Android and isEditor always false here, whatever machine runs the
		/// host.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isEditor { get { return false; } }

		public static bool isPlaying { get { return true; } }

		public static bool isWebPlayer { get { return false; } }


		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static string dataPath { get { return Path.Combine(Resources.ProjectRoot, "Assets"); } }

		/// <summary>
		/// Unity gives a per-app folder on the device. Here the path comes from
		/// UNITY_PERSISTENT_DATA_PATH or a folder under the system temp path, and the folder is
		/// created on first read.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (persistentPath != null) return persistentPath;
				string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				persistentPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "unity-persistent");
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
		}


		// No browser: the request is logged.
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		// No web page hosts the player: the call is logged.
		public static void ExternalCall(string functionName, params object[] args)
		{
			Debug.Log("Application.ExternalCall: " + functionName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => Convert.ToString(a))) + ")");
		}

		public static void Quit() { Engine.Quit(); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string trace = type == LogType.Log ? "" : new StackTrace(2, false).ToString();
			Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.RaiseLog(text, trace, type);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		/// <summary>
		/// The context object is ignored in these overloads. Unity uses it to select that object
		/// when the log entry is clicked in the editor console.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
			Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		public static void LogException(Exception exception, Object context) { LogException(exception); }

		// No renderer: lines drawn for the scene view are not kept.
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return new StackTrace(1, true).ToString(); }

		public static string ExtractStringFromException(object exception)
		{
			Exception e = exception as Exception;
			return e == null ? "" : e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
		}
	}

	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;

		public static int height { get; private set; } = 720;

		public static float dpi { get; private set; } = 160f;


		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		/// <summary>
		/// fullscreen is ignored and the new size is only stored. Screen reports 1280 by 720 at 160
		/// dpi until this is called, not the size of a real device screen.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	// The host has no pointer device: it sets the pointer through SetMouse.
	public static class Input
	{
		static readonly bool[] buttons = new bool[3];
		static readonly int[] downFrame = { -1, -1, -1 };
		static readonly int[] upFrame = { -1, -1, -1 };

		public static Vector3 mousePosition { get; private set; }

		public static void SetMouse(Vector3 position, int button, bool pressed)
		{
			mousePosition = position;
			if (button < 0 || button > 2 || buttons[button] == pressed) return;
			buttons[button] = pressed;
			if (pressed) downFrame[button] = Time.frameCount + 1;
			else upFrame[button] = Time.frameCount + 1;
		}

		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && buttons[button]; }

		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && downFrame[button] == Time.frameCount; }

		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && upFrame[button] == Time.frameCount; }

		static readonly Dictionary<string, KeyValuePair<int, float>> axes = new Dictionary<string, KeyValuePair<int, float>>();

		/// <summary>An axis's value for the next frame only, as a wheel's notch gives it (the host's scroll).</summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = new KeyValuePair<int, float>(Time.frameCount + 1, value); }

		/// <summary>
		/// An axis name that was never set gives 0 here. Unity raises an ArgumentException for an
		/// axis that is not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			KeyValuePair<int, float> axis;
			return axes.TryGetValue(axisName, out axis) && axis.Key == Time.frameCount ? axis.Value : 0f;
		}


	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Android device"; } }

		public static string deviceName { get { return Environment.MachineName; } }

		public static string operatingSystem { get { return "Android OS (" + Environment.OSVersion + ")"; } }

		public static string processorType { get { return Environment.ProcessorCount + " cores"; } }

		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		public static string deviceUniqueIdentifier
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID");
				if (!string.IsNullOrEmpty(env)) return env;
				string file = Path.Combine(Application.persistentDataPath, "device_id");
				if (File.Exists(file)) return File.ReadAllText(file).Trim();
				string id = Guid.NewGuid().ToString("N");
				File.WriteAllText(file, id);
				return id;
			}
		}
	}

	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } }
		public static uint GetMonoHeapSize() { return (uint)GC.GetGCMemoryInfo().HeapSizeBytes; }
		public static uint GetMonoUsedSize() { return (uint)GC.GetTotalMemory(false); }
		/// <summary>
		/// This always returns 0 in this stub. The other Profiler figures come from the .NET
		/// garbage collector, not from Unity's native memory counters.
		/// </summary>
		public static int GetRuntimeMemorySize(Object o) { return 0; }
		public static uint GetTotalAllocatedMemory() { return (uint)GC.GetTotalMemory(false); }
		public static uint GetTotalReservedMemory() { return (uint)GC.GetGCMemoryInfo().TotalCommittedBytes; }
		public static uint GetTotalUnusedReservedMemory() { return (uint)Math.Max(0, GC.GetGCMemoryInfo().TotalCommittedBytes - GC.GetTotalMemory(false)); }
	}

	public enum FogMode
	{
		ExponentialSquared = 3
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
