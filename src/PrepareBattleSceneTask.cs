/*
 * Switches the game into combat and registers the battle services the later battle tasks read from
 * Container.
 */
using UnityEngine;

public class PrepareBattleSceneTask : ContainerTask
{
	public override QueueType QueueType
	{
		get
		{
			return global::QueueType.Stackable;
		}
	}

	public PrepareBattleSceneTask()
	{
	}

	public override void Start()
	{
		base.Start();
		Locator.InCombat = true;
		Container.RegisterInstance<IGuiManager>(GuiManager.I);
		Container.Use<ICameraMoverSwitcher>().DisableCurrentScreenInput();
		// FindObjectOfType returns null when the scene holds no such object, and that null is
		// registered as it is.
		SimpleLineChart simpleLineChart = UnityEngine.Object.FindObjectOfType<SimpleLineChart>();
		HUDFPS hudFps = UnityEngine.Object.FindObjectOfType<HUDFPS>();
		Container.RegisterInstance(hudFps);
		Container.RegisterInstance(simpleLineChart);
		// This loader is what LoadResourcesBattleSceneTask uses to build its league loading list.
		DLFBattleResourcesLoader instance = new DLFBattleResourcesLoader();
		Container.RegisterInstance(instance);
		Container.Use<IScreenMapServices>().InitInBattleScene();
		// Unity's NeverSleep value keeps the screen on during battle loading.
		Screen.sleepTimeout = -1;
		Container.Use<IHardwareInfo>().WakeLock();
		// The delayed restore is tied to Queue, the key WakeUnlockTask passes to StopForObject to
		// cancel it.
		Container.Use<CoroutineDispatcher>().Invoke(Queue, delegate
		{
			// Unity's SystemSetting value hands screen dimming back to the device.
			Screen.sleepTimeout = -2;
			Container.Use<IHardwareInfo>().WakeUnlock();
		}, 300f);
	}
}
