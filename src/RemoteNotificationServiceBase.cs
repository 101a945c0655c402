/*
 * Shared base for remote push services that supplies a one-time token setup and no-op defaults for
 * registration and scene init.
 */
using System;
using UnityEngine;

public abstract class RemoteNotificationServiceBase : ServiceBase, IRemoteNotificationService
{
    protected void SetPushToken()
    {
        DebugLogs.D.Log("Push", "SetToken : " + PlayerPreferences.PushNotificationsToken);

	    // A stored token ends setup early, so the registration below runs only while no token is
	    // saved.
	    if (!string.IsNullOrEmpty(PlayerPreferences.PushNotificationsToken))
	    {
		    return;
		}

        try
        {
	        PlayerPreferences.PushNotificationsToken = Use<IRemoteNotificationService>().GetToken();
        }
        catch (Exception e)
        {
            DebugLogs.D.LogError("Common", e);
        }
        
        // Reached even when fetching the token threw.
        Use<IRemoteNotificationService>().RegisterForRemoteNotifications();
    }

    public virtual void RegisterForRemoteNotifications()
    {
    }

    public virtual void UnregisterForRemoteNotifications() { }

    public virtual void InitScene(Action callComplete)
    {
        callComplete();
    }

    #region IServiceBase

    public abstract string GetToken();
    #endregion
}
