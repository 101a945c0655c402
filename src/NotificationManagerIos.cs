/// <summary>
/// iOS reminder manager with an empty resume hook and a platform hook that schedules nothing.
/// </summary>
public class NotificationManagerIos : NotificationManager
{
    public NotificationManagerIos() { }

    protected override void OnUnpause()
    {
    }

    protected override void OnAddNotificationToServices(NotificationData notification)
    {      
    }
}
