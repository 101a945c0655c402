/*
 * Prepares the main scene. It initializes event tracking, registers a default request factory, and
 * finds the entry point, line chart, FPS display and GUI manager in the scene to register them. It
 * logs build and device details and can crash on purpose when the config asks. It keeps the screen
 * awake for a delayed period and installs the unhandled exception reporter before publishing the
 * entry point on Locator.
 */
using UnityEngine;

public class PrepareMainSceneTask : ContainerTask
{
    public PrepareMainSceneTask()
    {

    }

    public override QueueType QueueType 
    {
        get { return QueueType.Stackable; }
    }

    public override void Start()
    {

        base.Start();
        //EventTracker trackers init.
        Garsatia.Core.Log.EventTracker.Init(Container);
        Garsatia.Core.Log.EventTracker.reportAppOpen();

        ConfigureRequestFactory();

        Locator.InCombat = false;

        var entryPoint = UnityEngine.Object.FindObjectOfType<SceneEntryPoint>();
        // FindObjectOfType returns null when no SceneEntryPoint exists, and entryPoint is
        // dereferenced below.
        Container.RegisterInstance<SceneEntryPoint>(entryPoint);

        Container.RegisterInstance<SimpleLineChart>(UnityEngine.Object.FindObjectOfType<SimpleLineChart>());
        Container.RegisterInstance<HUDFPS>(UnityEngine.Object.FindObjectOfType<HUDFPS>());
        Container.Use<IResourceStorage>();
        var gm = UnityEngine.Object.FindObjectOfType<GuiManager>();
        Container.RegisterInstance<IGuiManager>(gm);
        var main_entry_id = entryPoint.gameObject.GetInstanceID();
        DebugLogs.D.Log("Loading", "Core Start:    " + main_entry_id);
        DebugLogs.D.Log("Loading", "Build version: " + Container.Use<IConfig>().BuildNumber);
        DebugLogs.D.Log("Loading", "BuildType:     " + Container.Use<IConfig>().BuildTypeId);
        DebugLogs.D.Log("Loading", "Commit hash:   " + Container.Use<IConfig>().CommitHash);
        DebugLogs.D.Log("Loading", "DeviceName=" + SystemInfo.deviceName + ", DeviceModel=" + SystemInfo.deviceModel);
        DebugLogs.D.Log("Loading", "Resolution info: " + GuiManager.ResolutionInfoMesaage);

        if (Container.Use<IConfig>().CrashOnStart == Garsatia.Core.Config.CrashOnStartType.Managed)
        {
            CrashGenerator.CrashByManagedException();
        }
        else if (Container.Use<IConfig>().CrashOnStart == Garsatia.Core.Config.CrashOnStartType.Memory)
        {
            CrashGenerator.CrashByMemory();
        }


        Network.WebRequestBridge.BaseRequestFactory.UseProxy = true;

        // -1 is Unity's never-sleep value. After the dispatcher's delay of 300, the timeout
        // returns to the system setting (-2) and the wake lock is released.
        Screen.sleepTimeout = -1;
        Container.Use<IHardwareInfo>().WakeLock();
        Container.Use<CoroutineDispatcher>().Invoke(Queue, () =>
            {
                Screen.sleepTimeout = -2;
                Container.Use<IHardwareInfo>().WakeUnlock();
            }, 300);


        // Перехват всех unhandled exceptions для логгирования
        Assets.Scripts.Core.UncaughtExceptionReporter.Initialize();

        // The entry point is published on Locator only after all setup above has run.
        Locator.MainEntry = entryPoint;
    }


	/// <summary>
	/// Setups default http client for each platform if needed
	/// </summary>
	private void ConfigureRequestFactory()
	{
		// do not override existing request factory
		if (Container.TypeIsRegistered<Network.WebRequestBridge.IRequestFactory>())
		{
			// An already registered request factory is kept.
			return;
		}

		var currentWebClient = Container.Use<IConfig>().CurrentWebClient;
		// Only the Unity value registers a factory here; any other value leaves none registered by
		// this method.
		switch (currentWebClient)
		{
			// setup unity web client
			case Network.WebRequestBridge.WebRequests.Unity:
				Container.RegisterType<Network.WebRequestBridge.IRequestFactory, Network.WebRequestBridge.Unity.UnityRequestFactory>();
				break;
		}
	}

}
