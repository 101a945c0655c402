/*
 * Contract to register or unregister remote notifications and read the registration ID.
 */
using UnityEngine;

interface INotificatinsService
{
    void RegisterForRemoteNotifications();

    void UnregisterForRemoteNotifications();

    string GetRegistrationId();

    bool IsSupported { get; }

    void Dispose();
}
