/*
 * Drives main scene loading through one ContainerQueue built in Load. Each task is added with the
 * task types it waits for, so locale loading, shared logic setup, currency and pricepoints can run
 * as separate branches that join later. IsWorkFinished reports when the queue has drained, and
 * ForceStopLoading and Dispose stop it early; Dispose also drops the queue so later stops only
 * log.
 */
using System;

public class MainSceneViewModel : IDisposable, ISceneViewModel
{
	private readonly ScenesController _scenesController;

	private ContainerQueue _queue;

	public bool IsWorkFinished
	{
		get
		{
			// The queue counts as finished only when it is stopped and has no queued or running
			// tasks. Load must have run first, since _queue is assigned only there.
			return !_queue.IsRunning && _queue.QueuedTasksCount == 0 && _queue.RunningTasksCount == 0;
		}
	}

	public MainSceneViewModel(ScenesController scenesController)
	{
		_scenesController = scenesController;
	}

	public void ForceStopLoading()
	{
		if (_queue != null)
		{
			_queue.ForceStop();
		}
		else
		{
			DebugLogs.D.Log("Loading", "Scene is not loading " + GetType().Name);
		}
	}

	public void Load()
	{
		_queue = _scenesController.CreateLoadingTaskQueue(QueueType.WaitsForUpdate);
		_queue.AddTask(new PrepareMainSceneTask());
		_queue.AddTask(new ShowLoadingDialogTask(), typeof(PrepareMainSceneTask));
		_queue.AddTask(new CreateSceneUpdaterTask(), typeof(ShowLoadingDialogTask));
		_queue.AddTask(new ClearCacheTask(), typeof(CreateSceneUpdaterTask));
		_queue.AddTask(new DebugMemoryChartTask(), typeof(ClearCacheTask));
		_queue.AddTask(new AsyncServerCheckTask(), typeof(DebugMemoryChartTask));
		_queue.AddTask(new CreateGameObjectsTask(), typeof(AsyncServerCheckTask));
		_queue.AddTask(new AsyncResourceLoaderInitializeTask(), typeof(CreateGameObjectsTask));
		_queue.AddTask(new LoadLocaleKeyMapTask(), typeof(AsyncResourceLoaderInitializeTask));
		_queue.AddTask(new DetectAndLoadSupportedLanguagesListTask(), typeof(LoadLocaleKeyMapTask));
		// Shared logic also waits on LoadingResourceSubTask, which is added to a queue while it
		// runs rather than here.
		_queue.AddTask(new LoadingSharedLogicTask(), typeof(DetectAndLoadSupportedLanguagesListTask), typeof(LoadingResourceSubTask));
		_queue.AddTask(new LoadSelectedLocaleStringsTask(), typeof(DetectAndLoadSupportedLanguagesListTask), typeof(LoadingSharedLogicTask));
		_queue.AddTask(new FinishProcessLocaleTaskBundleReady(), typeof(LoadSelectedLocaleStringsTask));
		_queue.AddTask(new InitializeLocaleTask(), typeof(FinishProcessLocaleTaskBundleReady));
		_queue.AddTask(new CreateNotificationsTask(), typeof(CreateGameObjectsTask), typeof(InitializeLocaleTask));
		_queue.AddTask(new RequestUserGroupTask(), typeof(LoadingSharedLogicTask));
		_queue.AddTask(new CreateSharedControllerTask(), typeof(RequestUserGroupTask));
		_queue.AddTask(new InitializeSharedControllerTask(), typeof(CreateSharedControllerTask), typeof(CreateNotificationsTask));
		_queue.AddTask(new SetDefaulIsland(), typeof(InitializeSharedControllerTask));
		_queue.AddTask(new LoadCurrencyTask(), typeof(InitializeSharedControllerTask));
		_queue.AddTask(new LoadPricepointsTask(), typeof(LoadCurrencyTask));
		// Continuing waits for three branches: the server loader, the default island and the
		// currency-then-pricepoints chain.
		_queue.AddTask(new ContinueInitializingTask(), typeof(ServerLoaderTask), typeof(SetDefaulIsland), typeof(LoadPricepointsTask));
		_queue.AddTask(new UpdatePlayerNameTask(), typeof(InitializeSharedControllerTask));
		// Add order is not run order: this task is added before ShowMainScreenTask, which it waits
		// for.
		_queue.AddTask(new CloseLoadingDialogTask(), typeof(ShowMainScreenTask));
		_queue.AddTask(new InitializerLoadCompleateTask(), typeof(ContinueInitializingTask), typeof(FinishProcessLocaleTaskBundleReady));
		_queue.AddTask(new ShowMainScreenTask(), typeof(InitializerLoadCompleateTask));
		_queue.AddTask(new GotoFriendTask(), typeof(InitializerLoadCompleateTask));
		_queue.AddTask(new SetupCameraTask(), typeof(SetDefaulIsland), typeof(GotoFriendTask));
		// Once the camera is set up, four independent tasks fan out, including QueueCompleteTask.
		_queue.AddTask(new CrossPromoTask(), typeof(SetupCameraTask));
		_queue.AddTask(new Assets.Scripts.Infrastracture.Initializing.UnityAdsTask(), typeof(SetupCameraTask));
		_queue.AddTask(new ConnectGuildChat(), typeof(SetupCameraTask));
		_queue.AddTask(new QueueCompleteTask(), typeof(SetupCameraTask));
		_queue.Start();
	}

	public void Dispose()
	{
		if (_queue != null)
		{
			_queue.ForceStop();
			// Clearing the field makes a second Dispose do nothing and makes ForceStopLoading log
			// instead of stopping.
			_queue = null;
		}
	}
}
