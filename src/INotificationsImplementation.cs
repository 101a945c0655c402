/// <summary>
/// Notification backend with register, unregister, token, support flag and disposal.
/// </summary>
internal interface INotificationsImplementation
{
	void RegisterForRemoteNotifications();

	void UnregisterForRemoteNotifications();

	string GetToken();

	bool IsSupported { get; }

	void Dispose();
}
