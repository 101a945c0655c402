/// <summary>
/// No-op push implementation used as a fallback: it reports support, returns an empty token and
/// ignores registration.
/// </summary>
internal class EmptyNotificationImplementation : INotificationsImplementation
{
    public EmptyNotificationImplementation()
    {
        DebugLogs.D.Log("Plugins", "Initiating EmptyNotificationService");
    }

    public void RegisterForRemoteNotifications()
    {
    }

    public void UnregisterForRemoteNotifications()
    {
    }

    public string GetToken()
    {
        return string.Empty;
    }

    public bool IsSupported
    {
        // Returns true so that a fallback instance is not itself rejected as unsupported.
        get { return true; }
    }

    public void Dispose()
    {
    }
}
