/*
 * Keeps one persistent MonoBehaviour that schedules, cancels and lists local alarm notifications
 * through a static Java class. The first instance to wake becomes Instance and survives scene
 * loads, and later instances do not replace it. Each method opens the Java class, makes one static
 * call and disposes the handle. In the Editor every method skips the call and returns false or an
 * empty array.
 */
using System;
using UnityEngine;

public class AndroidAlarmNotificationService : MonoBehaviour
{
    private static AndroidAlarmNotificationService mInstance;

    public static AndroidAlarmNotificationService Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
		// Instance stays null until some object carrying this component has woken, so code reading
		// Instance before that gets null.
		if (mInstance == null) 
		{
			mInstance = this;
			DontDestroyOnLoad (mInstance);
		}
    }

	/// <summary>
	/// Delays are in milliseconds, as callers pass them. This method has no try block, unlike the
	/// cancel and query methods, so a Java exception propagates to the caller.
	/// </summary>
	public bool ScheduleNotification(string id, string ticker, string title, string subTitle, long timeDelay, long timeInterval, long removeDelay)
    {
        if (!Application.isEditor)
        {
            using (AndroidJavaClass notificationManagerPlugin = new AndroidJavaClass("com.dorralin.notifications.local.LocalNotification"))
            {
                bool result = notificationManagerPlugin.CallStatic<bool>("ScheduleNotification",
                                                           id, ticker, title, subTitle, timeDelay, timeInterval, removeDelay);

                return result;
            }
        }

	    return false;
    }

    public bool CancelAlarm(string notificationId)
    {
        if (!Application.isEditor)
        {
            try
            {
                using (AndroidJavaClass notificationManagerPlugin = new AndroidJavaClass("com.dorralin.notifications.local.LocalNotification"))
                {
                    return notificationManagerPlugin.CallStatic<bool>("CancelAlarm", notificationId);
                }
            }
            catch (Exception exp)
            {
                DebugLogs.D.LogError("Push", exp, this);
            }
        }
        return false;
    }

    public bool CancelAllAlarms()
    {
        if (!Application.isEditor)
        {
            try
            {
                using (AndroidJavaClass notificationManagerPlugin = new AndroidJavaClass("com.dorralin.notifications.local.LocalNotification"))
                {
                    return notificationManagerPlugin.CallStatic<bool>("CancelAllAlarms");
                }
            }
            catch (Exception exp)
            {
                DebugLogs.D.LogError("Push", exp, this);
            }
        }
        return false;
    }

    public string[] GetActiveNotifications()
    {
        if (!Application.isEditor)
        {
            try
            {
                using (AndroidJavaClass notificationManagerPlugin = new AndroidJavaClass("com.dorralin.notifications.local.LocalNotification"))
                {
                    return notificationManagerPlugin.CallStatic<string[]>("GetActiveNotifications");
                }
            }
            catch (Exception exp)
            {
                DebugLogs.D.LogError("Push", exp, this);
            }
        }
        // Returns an empty array rather than null, so callers can read Length and join the result
        // without a check.
        return new string[0];
    }

	/// <summary>
	/// This method only logs; nothing is cleared.
	/// </summary>
	public void ClearOutdatedNotifications()
    {
        DebugLogs.D.Log("Push", "method ClearOutdatedNotifications not supported");
    }
}
