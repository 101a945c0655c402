/*
 * Abstract Wp push service base that adds nothing to the shared token setup and defaults.
 */
using UnityEngine;

public abstract class WpNotificationService : RemoteNotificationServiceBase
{
    protected WpNotificationService()
    {
    }
}
