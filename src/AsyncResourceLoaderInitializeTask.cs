/*
 * Starts the loading sequence. It logs startup, keeps the previous paused-before-exit flag and
 * then clears it, and emits the startup and loading-begin user events. It then starts a timer and
 * asks the shared resource manager to load its manifest. When the manifest loads, the task queues
 * one LoadingResourceSubTask for each entry in the main scene's load list and completes. On a
 * manifest error, or a later resource-loader failure, it shows a connection-lost dialog,
 * force-stops the queue and clears its callbacks.
 */
using System;

public class AsyncResourceLoaderInitializeTask : ContainerAsyncTask
{
    public AsyncResourceLoaderInitializeTask()
    {
    }

    public override void Start()
    {
        base.Start();

        Container.Use<DevelopmentLogger>().Log("Core.StartCore");

        // Session id: a new GUID string with its dashes removed, leaving 32 hexadecimal
        // characters.
        TrackAppSender.VerticaSID = Guid.NewGuid().ToString().Replace("-", string.Empty);
        // The old value is cached before it is reset to false, so later code can still tell how
        // the previous session ended.
        PlayerPreferences.ApplicationPausedBeforeExitCached = PlayerPreferences.ApplicationPausedBeforeExit;
        PlayerPreferences.ApplicationPausedBeforeExit = false;

        Assets.Scripts.Core.UncaughtExceptionReporter.TryLogCrashReport();
        UserEventLog.SetStartupTime(DateTime.Now);
        UserEventLog.LogEvent(UserEventType.start_game, null, "false");

        UserEventLog.LogEvent(UserEventType.app_load_start);
        UserEventLog.LogEvent(UserEventType.app_load, null, "false");
        UserEventLog.LogEvent(UserEventType.loading_evt,
                              null,
                              EvtLoadingSender.LoadingEvent._010_loading_begin.ToString(),
                              "000",
                              "0");

        TimeTracker.Instance.Start(EvtLoadingSender.LoadingEvent._010_loading_begin.ToString());

        var resourceManager = Container.Use<DLResources.Loading.ResourceManagerBase>();
        // Both handlers are attached before StartLoadManifest, so an event raised during that call
        // is not missed.
        resourceManager.ManifestLoaded += ResourceManagerOnManifestLoaded;
        resourceManager.OnError += ResourceManagerOnOnError;
        resourceManager.StartLoadManifest();
    }

    private void ResourceManagerOnOnError()
    {
        var resourceManager = Container.Use<DLResources.Loading.ResourceManagerBase>();
        // Each manifest handler detaches both events, so only one outcome runs and a later event
        // from the shared manager does not re-enter this task.
        resourceManager.ManifestLoaded -= ResourceManagerOnManifestLoaded;
        resourceManager.OnError -= ResourceManagerOnOnError;

        OnLoadFailed();
    }

    private void ResourceManagerOnManifestLoaded()
    {
        var resourceManager = Container.Use<DLResources.Loading.ResourceManagerBase>();
        resourceManager.ManifestLoaded -= ResourceManagerOnManifestLoaded;
        resourceManager.OnError -= ResourceManagerOnOnError;

        LoadResources();
    }

    private void LoadResources()
    {
        ResourceLoader resLoader = Container.Use<ResourceLoader>();
        // Earlier listeners on the shared loader are cleared before this task subscribes OnFailed.
        resLoader.RemoveAllListeners();
        resLoader.OnFailed += OnLoadFailed;

        // The subtasks go onto the same queue and run after this task completes. The OnFailed
        // subscription stays in place after completion.
        Container.Use<DLResources.Loading.ResourceManagerBase>().GetLoadList(GameScene.Main).ForEach(a => Queue.AddTask(new LoadingResourceSubTask(a)));

        CallComplete();
    }

    private void OnLoadFailed()
    {
        Container.Use<ISceneUpdater>().ShowErrorDialog("internetConnectionLostMessage", null, ServerError.BUNDLE_DOWNLOAD_FAILED, Container.Use<ISceneUpdater>().ErrorDialogOkPressedHandler);
        // ForceStop halts the remaining queue, and ClearCallbacks then drops this task's
        // completion callbacks.
        Queue.ForceStop();
        ClearCallbacks();
    }
}
