/*
 * Wraps a Java-side push service object for the Amazon platform behind
 * INotificationsImplementation. The constructor creates the object, calls Init and caches
 * IsSupported once. Register, unregister and token calls are forwarded to that object, and their
 * exceptions are logged rather than thrown. After Dispose the object is null, so each forwarding
 * method returns early and the token comes back empty.
 */
using System;
using UnityEngine;

internal class AmazonNotificationsImplementation : INotificationsImplementation
{
    private AndroidJavaObject pluginClass;
    private bool isSupplrted;

    public AmazonNotificationsImplementation()
    {
        DebugLogs.D.Log("Plugins", "Initiating AmazonNotificationsService");
        pluginClass = new AndroidJavaObject("com.dorralin.amazon.adm.AmazonNotificationService");
        // Init runs before the support query. An exception from either call leaves the constructor
        // and reaches whoever created this object.
        pluginClass.Call("Init");
        isSupplrted = pluginClass.Call<bool>("IsSupported");
    }

    public bool IsSupported
    {
        get { return isSupplrted; }
    }

    public void RegisterForRemoteNotifications()
    {
        try
        {
            if (pluginClass == null)
                return;
            
            pluginClass.Call("Register");
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
        }
    }

    public void UnregisterForRemoteNotifications()
    {
        try
        {
            if (pluginClass == null)
                return;

            pluginClass.Call("Unregister");
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
        }
    }

    public string GetToken()
    {
        try
        {
            if (pluginClass == null)
                return string.Empty;

            return pluginClass.Call<string>("GetId");
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
            return string.Empty;
        }
    }

    public void Dispose()
    {
        if (pluginClass != null)
        {
            pluginClass.Dispose();
        }

        pluginClass = null;
    }
}
