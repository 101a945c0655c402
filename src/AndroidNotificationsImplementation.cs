/*
 * Drives the Android remote push plugin through static calls on a Java facade class, passing an
 * initial name to its Init. Support is assumed as soon as Init returns, so IsSupported is always
 * true for this type. Registration and token calls log their exceptions, and the token call then
 * returns an empty string. Unregistering is skipped entirely in the Editor.
 */
using System;
using UnityEngine;

internal class AndroidNotificationsImplementation : INotificationsImplementation
{
    private AndroidJavaClass _pluginClass;
    private bool _isSupported;

    public AndroidNotificationsImplementation(string initialName)
    {
        DebugLogs.D.Log("Plugins", "Initiating AndroidNotificationsService");

        _pluginClass =
            new AndroidJavaClass("com.dorralin.notifications.remote.RemoteNotificationServicesFacade");
        // An exception from Init leaves the constructor, so the caller sees the failure instead of
        // receiving an object with IsSupported set.
        _pluginClass.CallStatic("Init", initialName);
        _isSupported = true;

    }

    public void RegisterForRemoteNotifications()
    {
        try
        {
            _pluginClass.CallStatic("RegisterForRemoteNotifications");
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
        }
    }

    public void UnregisterForRemoteNotifications()
    {
        if (!Application.isEditor)
        {
            try
            {
                _pluginClass.CallStatic("UnregisterForRemoteNotifications");
            }
            catch (Exception e)
            {
                DebugLogs.D.LogException("PLUGIN", e);
            }
        }
    }

    public string GetToken()
    {
        try
        {
            return _pluginClass.CallStatic<string>("GetRegistrationId");
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
            return string.Empty;
        }
    }

    public bool IsSupported
    {
        get { return _isSupported; }
    }

    public void Dispose()
    {
        if (_pluginClass != null)
        {
            _pluginClass.Dispose();
        }

        _pluginClass = null;
    }
}
