/// <summary>
/// When resource usage reporting is on, logs custom events for low available memory (150 MB or
/// less), for unavailable storage and for free storage space, with byte counts divided by 1024*1024
/// to give MB. Example: 104857600 bytes becomes 100 MB and is logged as low_mem. CallComplete is
/// passed as the callback for the notification service's scene init, so the task completes when
/// that init finishes.
/// </summary>
public class CreateNotificationsTask : ContainerAsyncTask
{
    public CreateNotificationsTask()
    {

    }

    public override void Start()
    {
        base.Start();

        if (Container.Use<IResourcesUsageUtility>().ShouldUse)
        {
            float availableMemory = Container.Use<IResourcesUsageUtility>().GetAvailableMemory() / (1024f * 1024); // отправляем в Mb
            if (availableMemory <= 150f) // considerable memory level, can have an impact on stabilization due to crashes by OOM
            {
                UserEventLog.LogEvent(UserEventType.custom_evt, availableMemory, "low_mem");
            }
            bool storageAvailable = Container.Use<IResourcesUsageUtility>().IsStorageAvailable();
            if (!storageAvailable)
            {
                UserEventLog.LogEvent(UserEventType.custom_evt, null, "storage_unavailable");
            }
            float storageFreeSpace = Container.Use<IResourcesUsageUtility>().GetFreeStorageSpace() / (1024f * 1024); // отправляем в Mb
            UserEventLog.LogEvent(UserEventType.custom_evt, storageFreeSpace, "free_storage_space");
        }

        Container.Use<IRemoteNotificationService>().InitScene(CallComplete);
    }
}
