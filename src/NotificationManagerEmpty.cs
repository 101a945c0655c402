/// <summary>
/// Reminder manager whose platform hook drops every reminder, so filtering still runs but nothing
/// is scheduled.
/// </summary>
class NotificationManagerEmpty : NotificationManager
{
    protected override void OnAddNotificationToServices(NotificationData notification)
    {
    }
}
