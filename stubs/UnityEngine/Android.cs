// Stand-in for UnityEngine's Android Java bridge (engine not available). No Java VM runs here: objects
// remember their class name, calls are logged and answer the type's default value (null, false, 0), or a
// fresh handle when a Java object is asked for.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		// The device's part, set by a host: answers a plugin call (class, method, arguments), or null.
		public static Func<string, string, object[], object> Device;

		static T Answer<T>(string cls, string method, object[] args = null)
		{
			Debug.Log("Android call (no Java VM): " + cls + "." + method);
			object answer = Device != null ? Device(cls, method, args) : null;
			if (answer is T t) return t;
			// A Java object result is a handle standing for it, so chained calls reach this log too.
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(cls + "." + method);
			return default(T);
		}

		public void Call(string methodName, params object[] args) { Answer<object>(className, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(className, methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Answer<object>(className, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(className, methodName, args); }
		public T Get<T>(string fieldName) { return Answer<T>(className, fieldName); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(className, fieldName); }
		public IntPtr GetRawObject() { return IntPtr.Zero; }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNIHelper
	{
		public static T ConvertFromJNIArray<T>(IntPtr array) { return default(T); }
	}
}
