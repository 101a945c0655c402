/*
 * Registers or unregisters remote notifications, returns the token, and initializes the scene with
 * a completion callback.
 */
using System;

public interface IRemoteNotificationService : IServiceBase
{
    void RegisterForRemoteNotifications();
    void UnregisterForRemoteNotifications();
    string GetToken();
    void InitScene(Action callComplete);
}
