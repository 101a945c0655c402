/*
 * Remote push service for Android and Amazon builds that delegates every call to an
 * INotificationsImplementation chosen by platform. OnContainerSet triggers InitPlugin, which
 * builds the platform implementation. If that implementation reports no support, or construction
 * throws, InitPlugin disposes it and swaps in an empty implementation. InitScene makes sure an
 * alarm-service object exists, then runs the shared token setup and signals completion.
 */
using System;
using UnityEngine;
using Garsatia.Core.Config;

public class AndroidBasedNotificationService : RemoteNotificationServiceBase
{
    private INotificationsImplementation _implementation;

    public event EventHandler<GCMRegistrationResultArgs> RegistrationFinished;

    public event EventHandler<GCMMessageReceivedArgs> MessageReceived;

    public override void RegisterForRemoteNotifications()
    {
        _implementation.RegisterForRemoteNotifications();
    }

    public override void UnregisterForRemoteNotifications()
    {
        _implementation.UnregisterForRemoteNotifications();
    }

    public override string GetToken()
    {
        return _implementation.GetToken();
    }

    public override void InitScene(Action callComplete)
    {
        var alarmService = UnityEngine.Object.FindObjectOfType(typeof(AndroidAlarmNotificationService)) as AndroidAlarmNotificationService;
        // Creates the alarm-service object only when none exists yet; the new component's Awake
        // then registers it as the singleton.
        if (alarmService == null)
        {
            var go = new GameObject("AndroidAlarmNotification");
            go.AddComponent<PersistentObject>();
            go.AddComponent<AndroidAlarmNotificationService>();
        }

        DebugLogs.D.Log("Loading", "Main scene. AndroidRemoteNotificationService. Try to create");
        SetPushToken();
        callComplete();
    }

    void InitPlugin()
    {
        try
        {
            if (Use<IConfig>().PlatformId == RunPlatform.Android)
            {
                _implementation = new AndroidNotificationsImplementation("AndroidNotificationsService");
            }

            if (Use<IConfig>().PlatformId == RunPlatform.Amazon)
            {
                _implementation = new AmazonNotificationsImplementation();
            }


            if (!_implementation.IsSupported)
            {
                // An empty message marks the unsupported case; the exception path passes its own
                // message instead.
                DisposeService(string.Empty);
            }
        }
        catch (Exception e)
        {
            DisposeService(e.Message);
        }
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        InitPlugin();
    }

    /// <summary>
    /// Always leaves _implementation set to the empty implementation, so the forwarding methods
    /// above fall back to no-op behaviour and an empty token.
    /// </summary>
    private void DisposeService(string msg)
    {
        DebugLogs.D.LogWarning("Plugins", "Remote notification service was not created. Its normal for Unity Editor : " + msg);

        if (_implementation != null)
        {
            _implementation.Dispose();
        }

        _implementation = new EmptyNotificationImplementation();
    }
}
