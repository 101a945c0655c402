/// <summary>
/// Receives a NotificationCenter notification.
/// </summary>
public interface INotifiable
{
	void Notify(NotificationCenter.Notification notification);
}
