/*
 * Queues the battle scene resource loads and handles their first success or failure.
 */
using DLResources.Loading;

public class LoadResourcesBattleSceneTask : ContainerAsyncTask
{
	public LoadResourcesBattleSceneTask()
	{
	}

	public override void Start()
	{
		base.Start();
		Container.Use<DLFBattleResourcesLoader>().CreateLeagueLoadingList();
		Container.Use<ResourceLoader>().OnDone += OnLoadDone;
		Container.Use<ResourceLoader>().OnFailed += OnLoadFailed;
		// Each resource name becomes a subtask on this task's own queue; the task completes right
		// away and the subtasks do the loading.
		Container.Use<ResourceManagerBase>().GetLoadList(GameScene.Battle).ForEach(delegate(string resourceName)
		{
			Queue.AddTask(new LoadingResourceSubTask(resourceName));
		});
		CallComplete();
	}

	private void OnLoadDone()
	{
		// Both handlers drop both subscriptions, so only the first outcome is handled.
		Container.Use<ResourceLoader>().OnDone -= OnLoadDone;
		Container.Use<ResourceLoader>().OnFailed -= OnLoadFailed;
	}

	private void OnLoadFailed()
	{
		Container.Use<ResourceLoader>().OnDone -= OnLoadDone;
		Container.Use<ResourceLoader>().OnFailed -= OnLoadFailed;
		Locator.Updater.ShowErrorDialog("internetConnectionLostMessage", null, ServerError.BUNDLE_DOWNLOAD_FAILED, delegate
		{
			Locator.Updater.ErrorDialogOkPressedHandler();
			// The loading is cancelled only after the player confirms the connection error dialog.
			CallCancel();
		});
	}
}
