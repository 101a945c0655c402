/// <summary>
/// Loads the shared logic's definitions asset; completes when the loader reports it loaded.
/// </summary>
public class LoadingSharedLogicTask : ContainerAsyncTask
{
	private const string DefsAssetName = "defs";

	public LoadingSharedLogicTask()
	{
	}

	public override void Start()
	{
		base.Start();

		// The loader never reports a missing asset, so that case ends the loading here.
		if (Container.Use<IResourceStorage>().Get<UnityEngine.TextAsset>(DefsAssetName) == null)
		{
			DebugLogs.D.LogError("Loading", "Shared logic definitions not found: " + DefsAssetName);
			OnLoadFailed();
			return;
		}

		var loader = Container.Use<ISharedLogicLoader>();
		loader.LogicLoaded += OnLogicLoaded;
		loader.Load();
	}

	private void OnLogicLoaded(ASharedLogicLoader loader)
	{
		loader.LogicLoaded -= OnLogicLoaded;
		Container.Use<DevelopmentLogger>().Log("Shared logic loaded");
		CallComplete();
	}

	private void OnLoadFailed()
	{
		Container.Use<ISceneUpdater>().ShowErrorDialog("internetConnectionLostMessage", null, ServerError.BUNDLE_DOWNLOAD_FAILED, Container.Use<ISceneUpdater>().ErrorDialogOkPressedHandler);
		Queue.ForceStop();
		ClearCallbacks();
	}
}
