/// <summary>
/// Names local notifications for the analytics collector and reports the one the app was opened from
/// as a push event.
/// </summary>
public static class PushNotificationToVertica
{
    /// <summary>
    /// The name a notification type is counted under, e.g. EGG_COMPLETE gives "egg_complete".
    /// </summary>
    public static string GetVerticaName(NotificationType type)
    {
        return type.ToString().ToLowerInvariant();
    }

    /// <summary>
    /// Nothing is sent when the app was not opened from a notification.
    /// </summary>
    public static void SendToVertica(PushNotificationInfo info)
    {
        if (info == null)
        {
            return;
        }

        UserEventLog.LogEvent(UserEventType.push, info.Id, null, info.AlterName, info.Type, info.ObjectId);
    }
}
