/// <summary>
/// Makes a notification from type, object id, title and time, returning an int, and takes external
/// pause changes.
/// </summary>
public interface INotificationManager : IServiceBase, IModelService
{
	int MakeNotification(NotificationType type, int objectId, string objTitle, double time);

	void ExternalPauseChanged(bool paused);
}
