using System;
using UnityEngine;

/// <summary>
/// Reads which local notification started the app: the Android activity's start intent carries
/// the notification id. Elsewhere, or when the app was started normally, there is none (null).
/// </summary>
public static class PushNotificationHandler
{
    private const string NotificationIdExtra = "notification_id";

    public static PushNotificationInfo GetLaunchPushNotificationInfo()
    {
        if (Application.platform != RuntimePlatform.Android || Application.isEditor)
        {
            return null;
        }

        try
        {
            using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
            using (var intent = activity.Call<AndroidJavaObject>("getIntent"))
            {
                var id = intent.Call<string>("getStringExtra", NotificationIdExtra);
                return string.IsNullOrEmpty(id) ? null : new PushNotificationInfo(id);
            }
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("Push", e);
            return null;
        }
    }
}
