/*
 * Static logging front end over Unity's Debug class. Each message becomes "[tag] message" plus a
 * newline. Plain, warning and error logs are filtered against ShowLevel, and errors also carry the
 * stack trace at the call. Exceptions are logged without that filter and are followed by a listing
 * of the UI. GetUi builds that listing by finding four named root objects and naming each one's
 * direct children. The ToString helpers render lists and dictionaries in one line for log text.
 */
namespace DebugLogs
{
	using System;
	using System.Collections;
	using System.Linq;
	using System.Text;
	using Tools;
	using UnityEngine;

	public static class D
	{
		#region constants

		private const string UNKNOWN_TAG = "UNKNOWN";
		private const string DEVELOPMENT = "DEV";
	
		private const string DialogLayerName = "DialogLayer";
		private const string ScreenLayerName = "ScreenLayer";
		private const string DialogLayer3DName = "DialogLayer3D";
		private const string UGuiCanvasName = "UGuiCanvas";

		#endregion
		/// <summary>
		/// Each method returns early when ShowLevel is below its level: Log needs at least Debug,
		/// LogWarning at least Warn and LogError at least Error.
		/// </summary>
		public static LogLevel ShowLevel = LogLevel.All;

		private static string CreateMessage(string tag, object message)
		{
			// For example, tag "Net" and message 5 give "[Net] 5" followed by a newline, so every
			// logged message ends with a line break.
			return string.Format("[{0}] {1}{2}", tag, message, Environment.NewLine);
		}

		public static void LogWarning(string tag, object message)
		{
			if (ShowLevel < LogLevel.Warn)
				return;

			Debug.LogWarning(CreateMessage(tag, message));
		}

		public static void LogError(string tag, object message)
		{
			if (ShowLevel < LogLevel.Error)
				return;

			// The stack is taken here at the call, not from an exception, so it shows the caller's
			// path into D.
			var additionalInfo = message + Environment.NewLine + GetStackTrace();
			Debug.LogError(CreateMessage(tag, additionalInfo));
		}

		public static void Log(string tag, object message)
		{
			if (ShowLevel < LogLevel.Debug)
				return;

			Debug.Log(CreateMessage(tag, message));
		}

		public static void LogWarning(object message)
		{
			LogWarning(UNKNOWN_TAG, message);
		}

		public static void LogError(object message)
		{
			LogError(UNKNOWN_TAG, message);
		}

		public static void Log(object message)
		{
			Log(UNKNOWN_TAG, message);
		}

		/// <summary>
		/// The tag is the type's short name, without namespace; for example, Log&lt;D&gt;("x") is
		/// tagged "[D]".
		/// </summary>
		public static void Log<T>(object message)
		{
			if (ShowLevel < LogLevel.Debug)
				return;

			Debug.Log(CreateMessage(typeof(T).Name, message));
		}

		/// <summary>
		/// These overloads ignore ShowLevel. They log a formatted error holding the exception text
		/// and also pass the exception itself to Unity, so it shows twice. The UI listing that
		/// follows goes through Log and is dropped when ShowLevel is below Debug.
		/// </summary>
		public static void LogException(string tag, Exception e, UnityEngine.Object context)
		{
			var stackTrace = GetStackTrace(e);
			Debug.LogError(CreateMessage("EXCEPTION:" + tag, stackTrace), context);
			Debug.LogException(e);

			LogUi();
		}

		public static void LogException(string tag, Exception e)
		{
			string stackTrace = GetStackTrace(e);
			Debug.LogError(CreateMessage("EXCEPTION:" + tag, stackTrace));
			Debug.LogException(e);

			LogUi();
		}

		public static void LogWarning(string tag, object message, UnityEngine.Object context)
		{
			if (ShowLevel < LogLevel.Warn)
				return;

			Debug.LogWarning(CreateMessage(tag, message), context);
		}

		public static void LogError(string tag, object message, UnityEngine.Object context)
		{
			if (ShowLevel < LogLevel.Error)
				return;

			var additionalInfo = message + Environment.NewLine + GetStackTrace();
			Debug.LogError(CreateMessage(tag, additionalInfo), context);
		}

		public static void Log(string tag, object message, UnityEngine.Object context)
		{
			if (ShowLevel < LogLevel.Debug)
				return;

			Debug.Log(CreateMessage(tag, message), context);
		}

		public static void LogUi()
		{
			Log("Common", "Current Ui:\n" + GetUi());
		}

		public static string GetUi()
		{
			var sb = new StringBuilder();
			sb.AppendLine();
			
			ScanChildrenOfGameObject(sb, DialogLayerName);
			ScanChildrenOfGameObject(sb, ScreenLayerName);
			ScanChildrenOfGameObject(sb, DialogLayer3DName);
			ScanChildrenOfGameObject(sb, UGuiCanvasName);

			return sb.ToString();
		}

		/// <summary>
		/// The two null tests differ: ReferenceEquals finds a true null reference, while Unity's
		/// overloaded == is also true for an object that has been destroyed.
		/// </summary>
		public static void LogUiPath(GameObject gameObject)
		{
			string message;

			if (ReferenceEquals(gameObject, null))
			{
				message = "gameObject is null";
			}
			else if (gameObject == null)
			{
				message = "gameObject is dead";
			}
			else
			{
				message = gameObject.GetUiPath();
			}

			Log("Common", message);
		}

		private static void ScanChildrenOfGameObject(StringBuilder sb, string name)
		{
			// GameObject.Find matches by name and returns only active objects, so an inactive
			// layer is reported as not found.
			var go = GameObject.Find(name);
            
			if (go != null)
			{
				sb.AppendLine(name + "-----");
                
				// Enumerating a Transform visits only its direct children; deeper descendants are
				// not listed.
				foreach (Transform child in go.transform)
				{
					sb.AppendLine("    " + child.name);
				}
			}
			else
			{
				sb.AppendLine(name + " not found");
			}
		}

		/// <summary>
		/// IList is tested before IDictionary, and elements are rendered with their own ToString,
		/// so nested collections are not expanded.
		/// </summary>
		public static string ToString(object obj)
		{
			if (obj == null)
			{
				return "null";
			}
			else if (obj is IList)
			{
				return ListToString((IList)obj);
			}
			else if (obj is IDictionary)
			{
				return DictionaryToString((IDictionary)obj);
			}
			else
			{
				return obj.ToString();
			}
		}

		public static string ListToString(IList list)
		{
			if( list == null )
				return "null";

			// Null elements print as "null"; for example, a list holding 1, null and "a" gives
			// "{1,null,a}".
			var items = list.Cast<object>().Select(p => p == null ? "null" : p.ToString()).ToArray();
			return "{" + string.Join(",", items) + "}";
		}

		public static string DictionaryToString(IDictionary dict)
		{
			if( dict == null )
				return "null";
			// Each key is looked up again through the indexer; a dictionary mapping "a" to 1 and
			// "b" to null gives "{[a]:1,[b]:null}".
			var entries = dict.Keys.Cast<object>().Select(k => new DictionaryEntry(k, dict[k])).Select(p => "[" + p.Key + "]:" + (p.Value == null ? "null" : p.Value.ToString())).ToArray();
			return "{" + string.Join(",", entries) + "}";
		}

		private static string GetStackTrace()
		{
			return StackTraceUtility.ExtractStackTrace();
		}

		private static string GetStackTrace(Exception exception)
		{
			return StackTraceUtility.ExtractStringFromException(exception);
		}
	}
}
