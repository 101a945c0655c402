/*
 * Runs only when the hardware full test passes. It writes default game-logic version keys, copies
 * the stored version number into config, registers a new ServerAndVersionChecker and completes
 * once the checker reports server state. A checker error passes its message to the scene updater's
 * reload handler and force-stops the queue.
 */
using UnityEngine;

public class AsyncServerCheckTask : ContainerAsyncTask
{
    public AsyncServerCheckTask()
    {
    }

    public override void Start()
    {
        base.Start();
        // When RunFullTest returns false, nothing is subscribed and this task never calls
        // CallComplete.
        if (Container.Use<IHardwareInfo>().RunFullTest())
        {
            SetupJsVersion();
            var serverChecker = new ServerAndVersionChecker();
            // The instance is registered so the container hands out this same checker.
            Container.RegisterInstance(serverChecker);
            serverChecker.OnError += OnFail; ;
            serverChecker.OnServerStateChecked += OnSuccess;
            serverChecker.Check();
        }
    }

    private void SetupJsVersion()
    {
        // Defaults are written only when the keys are absent, so on a first run LocalJSVersion
        // becomes 1 and the hash is empty.
        if (!PlayerPrefs.HasKey("LocalGameLogicVersionNumber"))
        {
            PlayerPreferences.SetPreference("LocalGameLogicVersionNumber", 1);
        }

        if (!PlayerPrefs.HasKey("LocalGameLogicVersionHash"))
        {
            PlayerPreferences.SetPreference("LocalGameLogicVersionHash", string.Empty);
        }

        Container.Use<IConfig>().LocalJSVersion = PlayerPrefs.GetInt("LocalGameLogicVersionNumber");
    }

    private void OnSuccess(bool obj)
    {
        // The reported bool is ignored; any reported server state completes the task.
        CallComplete();
    }

    private void OnFail(string message)
    {
        var sceneUpdater = Container.Use<ISceneUpdater>();
        sceneUpdater.GameDataLoaderOnReload(message);
        Queue.ForceStop();
        ClearCallbacks();
    }
}
