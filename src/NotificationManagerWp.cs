/// <summary>
/// Wp reminder manager that inherits the no-op scheduling of NotificationManagerEmpty unchanged.
/// </summary>
internal class NotificationManagerWp : NotificationManagerEmpty
{
}
