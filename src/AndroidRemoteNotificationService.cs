/*
 * Wraps a native push-notification plugin behind IRemoteNotificationService. The constructor picks
 * a backend by the configured platform: the static Java facade for Android, or the ADM Java object
 * for Amazon. If creation throws, the plugin reports it is unsupported, or the platform matches
 * neither, the backend is replaced with SimpleNotificationService. The public methods can
 * therefore forward to the backend without null checks.
 */
using System;
using Garsatia.Core.Config;


public class AndroidRemoteNotificationService : ServiceBase, IRemoteNotificationService
{
    public event EventHandler<GCMRegistrationResultArgs> RegistrationFinished;
    public event EventHandler<GCMMessageReceivedArgs> MessageReceived;
    /// <summary>
    /// Active backend; once InitPlugin returns it is not null, because every failure path assigns
    /// SimpleNotificationService.
    /// </summary>
    INotificatinsService service;

    public AndroidRemoteNotificationService(IServiceContainer container) : base(container)
    {
        InitPlugin();
    }

    public void RegisterForRemoteNotifications()
    {
        service.RegisterForRemoteNotifications();
    }

    public void UnregisterForRemoteNotifications()
    {
        service.UnregisterForRemoteNotifications();
    }

    public string GetRegistrationId()
    {
        return service.GetRegistrationId();
    }

    /// <summary>
    /// The token is the same value as the registration id.
    /// </summary>
    public string GetToken()
    {
        return GetRegistrationId();
    }

    /// <summary>
    /// No per-scene setup is needed, so the callback runs at once on the caller's thread.
    /// </summary>
    public void InitScene(Action callComplete)
    {
        callComplete();
    }

    void InitPlugin()
    {
        try
        {
            // The two checks are independent; on any other platform service stays null, the
            // IsSupported read below throws, and the catch installs the fallback.
            if (Use<IConfig>().PlatformId == RunPlatform.Android)
            {
                service = new AndroidNotificationsService("AndroidNotificationsService");
            }
            if (Use<IConfig>().PlatformId == RunPlatform.Amazon)
                service = new AmazonNotificationsService();
            // The Android backend always reports true here, so only the Amazon plugin can take
            // this branch.
            if (!service.IsSupported)
                DisposeService(string.Empty);
        }
        catch (Exception e)
        {
            // Covers Java classes that cannot be created or initialized; the exception text is
            // appended to the warning.
            DisposeService(e.Message);
        }
    }

    /// <summary>
    /// Disposes any partly created plugin, then swaps in the no-op backend; msg is empty when the
    /// plugin merely reported it is unsupported.
    /// </summary>
    private void DisposeService(string msg)
    {
        DebugLogs.D.LogWarning("Plugins", "Remote notification service was not created. Its normal for Unity Editor : " + msg);

        if (service != null)
            service.Dispose();
        service = new SimpleNotificationService();
    }


}

/// <summary>
/// Fallback backend: registration calls do nothing, the id is empty, and IsSupported is true, so
/// InitPlugin keeps it.
/// </summary>
class SimpleNotificationService : INotificatinsService
{
    public SimpleNotificationService()
    {
        DebugLogs.D.Log("Plugins", "Initiating SimpleNotificationsService");
    }

    public bool IsSupported { get { return true; } }

    public void RegisterForRemoteNotifications()
    {
    }

    public void UnregisterForRemoteNotifications()
    {
    }

    public string GetRegistrationId()
    {
        return string.Empty;
    }

    public void Dispose()
    {
    }
}

/// <summary>
/// Calls static methods on a Java facade class; Init receives the name passed to the constructor.
/// </summary>
class AndroidNotificationsService : INotificatinsService
{
    UnityEngine.AndroidJavaClass pluginClass;
    bool mIsSupported;

    public AndroidNotificationsService(string initialName)
    {
        DebugLogs.D.Log("Plugins", "Initiating AndroidNotificationsService");
        pluginClass = new UnityEngine.AndroidJavaClass("com.dorralin.notifications.remote.RemoteNotificationServicesFacade");
        pluginClass.CallStatic("Init", initialName);
        // Reached only if both Java calls succeed; otherwise the constructor throws and InitPlugin
        // falls back.
        mIsSupported = true;
    }

    public void RegisterForRemoteNotifications()
    {
        try
        {
            pluginClass.CallStatic("RegisterForRemoteNotifications");
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
        }
    }

    public void UnregisterForRemoteNotifications()
    {
        // Returns early in the Unity Editor, while the other calls rely on their catch blocks
        // instead.
        if (UnityEngine.Application.isEditor) return;
        try
        {
            pluginClass.CallStatic("UnregisterForRemoteNotifications");
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
        }
    }

    public string GetRegistrationId()
    {
        try
        {
            // Plugin failures are logged and turned into an empty id rather than propagated.
            return pluginClass.CallStatic<string>("GetRegistrationId");
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
            return string.Empty;
        }
    }

    public bool IsSupported
    {
        get { return mIsSupported; }
    }

    public void Dispose()
    {
        // pluginClass is cleared, so a second Dispose does nothing.
        if (pluginClass != null)
            pluginClass.Dispose();
        pluginClass = null;
    }
}

/// <summary>
/// Wraps one ADM Java object; whether notifications work is decided by the Java side after Init.
/// </summary>
class AmazonNotificationsService : INotificatinsService
{
    UnityEngine.AndroidJavaObject pluginClass;

    bool isSupplrted;

    public AmazonNotificationsService()
    {
        DebugLogs.D.Log("Plugins", "Initiating AmazonNotificationsService");
        pluginClass = new UnityEngine.AndroidJavaObject("com.dorralin.amazon.adm.AmazonNotificationService");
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
            // The null guard covers calls made after Dispose has cleared pluginClass.
            if (pluginClass == null) return;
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
            if (pluginClass == null) return;
            pluginClass.Call("Unregister");
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
        }
    }

    public string GetRegistrationId()
    {
        try
        {
            if (pluginClass == null) return string.Empty;
            var id = pluginClass.Call<string>("GetId");
            return id;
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
            pluginClass.Dispose();
        pluginClass = null;
    }
}
