/*
 * Wraps a Unity AndroidJavaObject so Java methods and fields can be reached by name, and logs each
 * access under the PlugIn tag. The string constructor takes the object from the Java class's
 * static instance method and falls back to the no-argument constructor. Calls that return Java
 * objects are wrapped again in this class, so chained calls stay wrapped. Static helpers build an
 * AndroidJavaClass from a class name for class-level calls.
 */
using System;
using UnityEngine;

namespace GarsaTia
{
    public class AndroidJavaObjectWrapper
    {
        private readonly AndroidJavaObject _object;
        /// <summary>
        /// Set only by the string constructor and read only in the CallStatic log message.
        /// </summary>
        private readonly string _className;

        public AndroidJavaObjectWrapper(string className)
        {
            _className = className;

            DebugLogs.D.Log("PlugIn", "create javaObj by className '" + className + "' ...");
            // The using block releases the AndroidJavaClass handle once _object is obtained.
            // _object itself lives on until Dispose.
            using (AndroidJavaClass player = new AndroidJavaClass(className))
            {
                DebugLogs.D.Log("PlugIn", "try Create by calling static method instance if exist" + className + "' ...");
                try
                {
                    _object = player.CallStatic<AndroidJavaObject>("instance");
                }
                catch (Exception ex)
                {
                    // If the static instance method is missing or throws, the exception is logged
                    // as a warning and a new object is created instead. A failure in that fallback
                    // propagates out of the constructor.
                    DebugLogs.D.LogWarning("PlugIn", string.Format("create javaObj by instance failed '{0}', for '{1}' Try create by default ctor", ex, className));
                    _object = new AndroidJavaObject(className);
                }
                DebugLogs.D.Log("PlugIn", "javaObj '" + className + "' created successfull");
            }
        }

        /// <summary>
        /// Wraps an existing object without a class name, so _className stays null.
        /// </summary>
        public AndroidJavaObjectWrapper(AndroidJavaObject obj)
        {
            _object = obj;
        }

        public T Get<T>(string name)
        {
            return _object.Get<T>(name);
        }

        public AndroidJavaObjectWrapper GetJavaObject(string name)
        {
            DebugLogs.D.Log("PlugIn", "Call'" + name + "' ...");
            return new AndroidJavaObjectWrapper(_object.Get<AndroidJavaObject>(name));
        }

        public AndroidJavaObjectWrapper CallJavaObject(string name)
        {
            DebugLogs.D.Log("PlugIn", "Call'" + name + "' ...");
            return new AndroidJavaObjectWrapper(_object.Call<AndroidJavaObject>(name));
        }

        public void Call(string methodName, params object[] @params)
        {
            DebugLogs.D.Log("PlugIn", "Call'" + methodName + "' ...");
            _object.Call(methodName, @params);
        }

        public T Call<T>(string methodName, params object[] @params) 
        {
            DebugLogs.D.Log("PlugIn", "Call<" + typeof(T).Name + ">'" + methodName + "' ...");
            // Asking for the wrapper type makes the Java call return an AndroidJavaObject, which
            // is then wrapped. Boxing through object is needed because a generic method cannot
            // cast the wrapper type to T directly.
            if (typeof(T) == typeof(AndroidJavaObjectWrapper))
            {
                object wrapper = new AndroidJavaObjectWrapper(_object.Call<AndroidJavaObject>(methodName, @params));
                return (T)wrapper;
            }
            else
            {
                return _object.Call<T>(methodName, @params);
            }
        }

        public static void CallExternalStatic(string className, string MethodName, params object[] @params) 
        {
            DebugLogs.D.Log("PlugIn", "CallExternalStatic'" + className + ":" + MethodName + " ...");
            // Looks the class up by name on every call.
            AndroidJavaClass c = new AndroidJavaClass(className);
            c.CallStatic(MethodName, @params);
        }

        public T CallStatic<T>(string methodName, params object[] @params)
        {
            DebugLogs.D.Log("PlugIn", "CallStatic'" + _className + ":" + methodName + " ...");
            // Calls a static method on the held object's own Java class, not on a named class.
            return _object.CallStatic<T>(methodName, @params);
        }

        public T GetStatic<T>(string propName)
        {
            return _object.GetStatic<T>(propName);
        }

        public static T CallStatic<T>(string className,string methodName, params object[] @params)
        {
            DebugLogs.D.Log("PlugIn", "CallStatic'" + className + ":" + methodName + " ...");
            AndroidJavaClass c= new AndroidJavaClass(className);
            return c.CallStatic<T>(methodName, @params);
        }

        public static T GetStatic<T>(string className, string propName)
        {
            DebugLogs.D.Log("PlugIn", "GetStatic'" + className + ":" + propName + " ...");
            AndroidJavaClass c = new AndroidJavaClass(className);

            // Same wrapper handling as Call<T>: a static field holding a Java object comes back
            // wrapped.
            if (typeof(T) == typeof(AndroidJavaObjectWrapper))
            {
                object wrapper = new AndroidJavaObjectWrapper(c.GetStatic<AndroidJavaObject>(propName));
                return (T)wrapper;
            }
            else
            {
                return c.GetStatic<T>(propName);
            }
        }

        public void Dispose()
        {
            // Releases the underlying Java reference. Wrappers returned by GetJavaObject or
            // CallJavaObject each hold their own object and need their own Dispose.
            _object.Dispose();
        }
    }
}
