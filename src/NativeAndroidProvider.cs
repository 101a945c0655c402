/*
 * Reads device and advertising ids from a Java helper through the Android wrapper, and can flag
 * scene loading to it. Each id is fetched on first access and cached in a static field.
 */
using System;

public static class NativeAndroidProvider
{
    private static string mDeviceId;
    private static string mAdvertisingId;

    public static string AndroidDeviceId
    {
        get
        {
            // A cached value, including an empty string, stops any further native call.
            if (mDeviceId != null)
                return mDeviceId;

            try
            {
                mDeviceId = GarsaTia.AndroidJavaObjectWrapper.CallStatic<string>("com.dorralin.dw.utils.android.AndroidIdUtil", "getAndroidDeviceId") ?? string.Empty;
            }
            catch (Exception ex)
            {
                // A failed call is cached as an empty string and is not retried.
                mDeviceId = string.Empty;
                DebugLogs.D.LogError(LogCategory.Common, "Error receiving AndroidDeviceId: " + ex);
            }

            return mDeviceId;
        }
    }

    public static void SetSceneLoadedFlag()
    {
        try
        {
            DebugLogs.D.Log(LogCategory.Loading, "SceneLoading flag set");
            // Errors are logged rather than rethrown, so loading continues.
            GarsaTia.AndroidJavaObjectWrapper.CallExternalStatic("com.dorralin.dw.utils.android.AndroidIdUtil", "setSceneLoadedFlag");
        }
        catch (Exception ex)
        {
            DebugLogs.D.LogError(LogCategory.Common, "Error Android setSceneLoadedFlag" + ex);
        }
    }

    public static string AdvertisingId
    {
        get
        {
            if (mAdvertisingId != null)
                return mAdvertisingId;

            try
            {
                mAdvertisingId = GarsaTia.AndroidJavaObjectWrapper.CallStatic<string>("com.dorralin.dw.utils.android.AndroidIdUtil", "getAdvertisingId") ?? string.Empty;
            }
            catch (Exception ex)
            {
                mAdvertisingId = string.Empty;
                DebugLogs.D.LogError(LogCategory.Common, "Error receiving AdvertisingId: " + ex);
            }

            return mAdvertisingId;
        }
    }
}
