/*
 * Switches the game between its two scenes, Main and Battle, with the work driven by Unity's
 * per-frame Update. A switch request only records the target scene. For Battle, that happens once
 * the loading screen's callback fires. The next Update tears down the services of the outgoing
 * scene, moves CurrentScene into PreviousScene, and calls SceneManager.LoadScene. When Unity
 * reports the load, a view model matching CurrentScene is built and loaded, and later Updates set
 * State to Loaded once that view model reports its work finished. It also draws debug GUI for the
 * loading task queues it hands out, holding them only through weak references.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.SocialManagement;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Common;
using Assets.Scripts.Processing;
using Newtonsoft.Json;
using UWP;

[CreateMonoObject("ScenesController", true)]
public class ScenesController : ServiceBaseMonoBehaviour, IGuiDrawer, IScenesController
{
	/// <summary>
	/// Pending target scene: non-null means the next Update performs a load, and LoadScene's
	/// finally block clears it.
	/// </summary>
	private GameScene? _sceneToLoad;

	/// <summary>
	/// Weak references let handed-out queues be collected; dead entries are pruned whenever a new
	/// queue is created.
	/// </summary>
	private List<WeakReference> _queues = new List<WeakReference>();

	public GameScene CurrentScene
	{
		get;
		private set;
	}

	public GameScene PreviousScene
	{
		get;
		private set;
	}

	public ISceneViewModel CurrentSceneViewModel
	{
		get;
		private set;
	}

	public LoadingSceneSate State
	{
		get;
		private set;
	}

	/// <summary>
	/// Example: with three queues tracked and the first one collected, creating a fourth adds it
	/// and then removes the dead entry, leaving three.
	/// </summary>
	public ContainerQueue CreateLoadingTaskQueue(QueueType type)
	{
		ContainerQueue result = new ContainerQueue(this.Container, type);
		this._queues.Add(new WeakReference(result));
		List<WeakReference> queues = this._queues;
		queues.RemoveAll((WeakReference p) => !p.IsAlive);
		return result;
	}

	/// <summary>
	/// The direct call after subscribing builds a view model for the scene already active at
	/// startup; it runs with CurrentScene at its initial value, which must be Main or Battle or the
	/// switch throws.
	/// </summary>
	public override void OnContainerSet()
	{
		base.OnContainerSet();
		this.Use<IIMGuiDrawingService>().Subscribe(this);
		SceneManager.sceneLoaded += this.OnSceneWasLoaded;
		this.Use<IHardwareInfo>().SetSceneLoadedFlag();
		this.OnSceneWasLoaded(default(Scene), LoadSceneMode.Single);
	}

	/// <summary>
	/// One horizontal row per tracked entry; a collected queue still produces an empty row.
	/// </summary>
	public void OnGui()
	{
		foreach (WeakReference queue in this._queues)
		{
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			ContainerQueue containerQueue = queue.Target as ContainerQueue;
			if (containerQueue != null)
			{
				GUILayout.BeginVertical(new GUILayoutOption[0]);
				containerQueue.OnGui();
				GUILayout.EndVertical();
			}
			GUILayout.EndHorizontal();
		}
	}

	protected override void OnDispose()
	{
		SceneManager.sceneLoaded -= this.OnSceneWasLoaded;
		base.OnDispose();
	}

	/// <summary>
	/// Runs after every Unity scene load and once from OnContainerSet; it ignores its arguments and
	/// branches on CurrentScene, which UnloadScene has already set to the target. Setting State to
	/// Loading lets FinishLoading promote it later.
	/// </summary>
	private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
	{
		this.State = LoadingSceneSate.Loading;
		DebugLogs.D.Log("Loading", "Enter new scene: " + this.CurrentScene);
		switch (this.CurrentScene)
		{
		case GameScene.Main:
			this.CurrentSceneViewModel = new MainSceneViewModel(this);
			// Only for Main: destroys every UIRoot that has no GuiManager beneath it.
			this.ClearExtraUIRoots();
			break;
		case GameScene.Battle:
			this.CurrentSceneViewModel = new BattleSceneViewModel(this);
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		this.CurrentSceneViewModel.Load();
		DebugLogs.D.Log("Loading", "End loading scene");
	}

	private void ClearExtraUIRoots()
	{
		Enumerable.ToList<UIRoot>(UnityEngine.Object.FindObjectsOfType<UIRoot>()).ForEach(delegate(UIRoot root)
		{
			if (root.gameObject.GetComponentInChildren<GuiManager>() == null)
			{
				UnityEngine.Object.Destroy(root.gameObject);
			}
		});
	}

	/// <summary>
	/// Records the request only; the actual load happens in a later Update. Values other than Main
	/// and Battle throw.
	/// </summary>
	public void SwitchSceneTo(GameScene toScene)
	{
		DebugLogs.D.Log("Loading", "Request to switch scene! " + toScene);
		switch (toScene)
		{
		case GameScene.Main:
			this.RequestSwitchToMain();
			break;
		case GameScene.Battle:
			this.RequestSwitchToBattle();
			break;
		default:
			throw new ArgumentOutOfRangeException("toScene", toScene, null);
		}
	}

	/// <summary>
	/// A pending request takes priority; only frames without one check whether loading has
	/// finished.
	/// </summary>
	public void Update()
	{
		if (this._sceneToLoad.HasValue)
		{
			this.LoadScene();
		}
		else
		{
			this.FinishLoading();
		}
	}

	/// <summary>
	/// Promotes Loading to Loaded once the view model reports its work done; Loaded and Fail are
	/// left as they are.
	/// </summary>
	private void FinishLoading()
	{
		if (this.State == LoadingSceneSate.Loading && this.CurrentSceneViewModel.IsWorkFinished)
		{
			DebugLogs.D.Log("Loading", "Work finished! Scene successs loaded!");
			this.State = LoadingSceneSate.Loaded;
		}
	}

	/// <summary>
	/// If a switch arrives while the previous scene is still Loading, the current view model is
	/// force-stopped, State becomes Fail and every container registration is removed. The finally
	/// clears the target even when unloading throws, so a failed switch is not retried every frame.
	/// </summary>
	private void LoadScene()
	{
		try
		{
			if (this.State == LoadingSceneSate.Loading)
			{
				DebugLogs.D.Log("Loading", $"Request loading scene {(this as IScenesController).CurrentScene} but already loading scene {this._sceneToLoad}");
				this.State = LoadingSceneSate.Fail;
				this.CurrentSceneViewModel.ForceStopLoading();
				this.Container.UnRegisterAll();
			}
			else
			{
				this.State = LoadingSceneSate.Loading;
			}
			this.UnloadScene();
			DebugLogs.D.Log("Loading", $"Begin load level... {this._sceneToLoad}");
			GameScene? sceneToLoad = this._sceneToLoad;
			// Main loads the Unity scene "ngui" and Battle loads "Arena01"; the HasValue check
			// keeps a null target from matching the enum's default.
			if (sceneToLoad.GetValueOrDefault() == GameScene.Main && sceneToLoad.HasValue)
			{
				SceneManager.LoadScene("ngui");
			}
			GameScene? sceneToLoad2 = this._sceneToLoad;
			if (sceneToLoad2.GetValueOrDefault() == GameScene.Battle && sceneToLoad2.HasValue)
			{
				SceneManager.LoadScene("Arena01");
			}
		}
		finally
		{
			this._sceneToLoad = default(GameScene?);
		}
	}
	
	/// <summary>
	/// The generic loading dialog appears only if a GUI manager is registered, but the request is
	/// recorded either way.
	/// </summary>
	private void RequestSwitchToMain()
	{
		if (this.IsRegistred<IGuiManager>())
		{
			this.Use<IGuiManager>().CreateLoadingDialog<DialogLoadingMediator>();
		}
		this._sceneToLoad = GameScene.Main;
	}

	/// <summary>
	/// The battle request is deferred: _sceneToLoad is set only when the loading screen's callback
	/// runs, after it is initialised with both names and avatars.
	/// </summary>
	private void RequestSwitchToBattle()
	{
		DLFScreenBattleLoadingMediator loadingScreen = this.Use<IGuiManager>().CreateLoadingDialog<DLFScreenBattleLoadingMediator>();
		string playerName = this.Use<IDataCenter>().PlayerModel.Name;
		IStartBattleProxy startBattleProxy = this.Use<IStartBattleProxy>();
		loadingScreen.Init(playerName, startBattleProxy.EnemyName, startBattleProxy.PlayerAvatar, startBattleProxy.EnemyAvatar, DLFScreenBattleLoadingMediator.ScreenState.BEGIN_ANIMATION, delegate
		{
			this._sceneToLoad = GameScene.Battle;
		});
	}

	/// <summary>
	/// Runs the common reset, then teardown chosen by the pair (current, target): Battle to Main,
	/// Main to Battle, or Main to Main; Battle to Battle gets no extra step. It must run before
	/// SceneManager.LoadScene, because OnSceneWasLoaded reads the CurrentScene set here.
	/// </summary>
	private void UnloadScene()
	{
		DebugLogs.D.Log("Loading", $"Switch scene from {(this as IScenesController).CurrentScene} to {this._sceneToLoad}");
		// Any current scene other than Main is logged as a battle unload.
		string evenValue = (((this as IScenesController).CurrentScene != GameScene.Main) ? "battle_scene_unloading_start" : "main_scene_unloading_start");
		UserEventLog.LogEvent(UserEventType.dlf, 1f, evenValue);
		this.OldCommonSwitchReset();
		if ((this as IScenesController).CurrentScene == GameScene.Battle)
		{
			GameScene? sceneToLoad = this._sceneToLoad;
			if (sceneToLoad.GetValueOrDefault() == GameScene.Main && sceneToLoad.HasValue)
			{
				this.BattleToMain();
			}
		}
		if ((this as IScenesController).CurrentScene == GameScene.Main)
		{
			GameScene? sceneToLoad2 = this._sceneToLoad;
			if (sceneToLoad2.GetValueOrDefault() == GameScene.Battle && sceneToLoad2.HasValue)
			{
				this.MainToBattle();
			}
		}
		if ((this as IScenesController).CurrentScene == GameScene.Main)
		{
			GameScene? sceneToLoad3 = this._sceneToLoad;
			if (sceneToLoad3.GetValueOrDefault() == GameScene.Main && sceneToLoad3.HasValue)
			{
				this.MainToMain();
			}
		}
		this.PreviousScene = (this as IScenesController).CurrentScene;
		// Update calls LoadScene only while the target has a value, so the default is not reached
		// on that path.
		this.CurrentScene = this._sceneToLoad.GetValueOrDefault();
		this.CleanupMemory();
		if (this.CurrentSceneViewModel != null)
		{
			this.CurrentSceneViewModel.Dispose();
			this.CurrentSceneViewModel = null;
		}
	}

	/// <summary>
	/// Reload of Main: resets camera movers and common reload state. When the previous attempt
	/// failed, the container was already emptied by UnRegisterAll, so the unregister list is
	/// skipped.
	/// </summary>
	private void MainToMain()
	{
		this.Use<ICameraMoverSwitcher>().GoBackToPlaneMover();
		this.Use<ICameraMoverSwitcher>().FinishCameraAnimation();
		this.OldCommonReloadReset();
		DebugLogs.D.Log("Loading", "Unload service. Current state is: " + this.State);
		if (this.State != LoadingSceneSate.Fail)
		{
			this.Container.UnRegister<IDragonPreview>();
			this.Reset<IUserGroup>();
			this.Container.UnRegister<EventMapManager>();
			this.Container.UnRegister<TutorialLogger>();
			this.Container.UnRegister<SceneEntryPoint>();
			this.Container.UnRegister<IGuiManager>();
			this.Container.UnRegister<SimpleLineChart>();
			this.Container.UnRegister<IZeppelinMover>();
			this.Container.UnRegister<IZeppelinScheduler>();
			this.Container.UnRegister<ServerAndVersionChecker>();
			this.Container.UnRegister<HUDFPS>();
			this.Reset<IScreenMapServices>();
			this.Container.UnRegister<IWorldBoundsModel>();
			this.Container.UnRegister<IEggHelper>();
			this.Container.UnRegister<IMarketController>();
			this.Reset<Instantiator>();
		}
		UserEventLog.LogEvent(UserEventType.dlf, 1f, "main_scene_unloading_end");
	}

	/// <summary>
	/// Unregisters the main-scene services but keeps ICameraMoverSwitcher, so its current mover can
	/// still be disabled afterwards. The go_to_battle event is tagged "home" when no other user is
	/// being visited, otherwise with that user's id.
	/// </summary>
	private void MainToBattle()
	{
		this.Use<ICameraMoverSwitcher>().FinishCameraAnimation();
		this.Container.UnRegister<INativeDialogManager>();
		this.Container.UnRegister<IDragonPreview>();
		this.Reset<IUserGroup>();
		this.Container.UnRegister<EventMapManager>();
		this.Container.UnRegister<TutorialLogger>();
		this.Container.UnRegister<SceneEntryPoint>();
		this.Container.UnRegister<IGuiManager>();
		this.Container.UnRegister<SimpleLineChart>();
		this.Container.UnRegister<IZeppelinMover>();
		this.Container.UnRegister<IZeppelinScheduler>();
		this.Container.UnRegister<ServerAndVersionChecker>();
		this.Container.UnRegister<HUDFPS>();
		this.Container.UnRegister<IWorldBoundsModel>();
		this.Container.Use<ICameraMoverSwitcher>().DisableCurrentCameraMover();
		UserEventLog.LogEvent(UserEventType.dlf, 1f, "main_scene_unloading_end");
		UserEventLog.LogEvent(UserEventType.dlf, 1f, "battle_scene_loading_start");
		UserEventLog.LogEvent(UserEventType.go_to_battle, Locator.VisitUserHybridId.IsEmpty ? "home" : Locator.VisitUserHybridId.HybridId);
	}

	/// <summary>
	/// Return from battle: runs the reload reset, kills tweens, clears resources and listeners, and
	/// unregisters the battle-specific services. The updater is set to skip authentication.
	/// </summary>
	private void BattleToMain()
	{
		this.OldCommonReloadReset();
		HOTween.Kill();
		this.Container.Use<ResourceLoader>().RemoveAllListeners();
		this.Use<IResourceStorage>().ClearCounters();
		this.Use<IResourceStorage>().ClearUnused();
		UWPWrapper.UnloadUnusedAssets(this);
		PlayerPreferences.ClearAllEventsHandler();
		Locator.Updater.SkipAuthentication = true;
		this.Container.UnRegister<ServerAndVersionChecker>();
		this.Reset<DLFBattleResourcesLoader>();
		this.Container.UnRegister<DLFBattleResourcesLoader>();
		this.Container.UnRegister<DLFBattlePlayer>();
		this.Container.UnRegister<DLFBattleManagerViewController>();
		this.Container.UnRegister<DLFLeagueVeiwManagerController>();
		this.Container.UnRegister<SimpleLineChart>();
		this.Container.UnRegister<HUDFPS>();
		this.Container.UnRegister<IGuiManager>();
		this.Reset<IScreenMapServices>();
		this.Container.UnRegister<IEggHelper>();
		this.Container.UnRegister<IMarketController>();
		this.Reset<Instantiator>();
		UserEventLog.LogEvent(UserEventType.dlf, 1f, "battle_scene_unloading_end");
	}

	/// <summary>
	/// Runs on every switch before the transition-specific steps, killing tweens first and then
	/// resetting or clearing the shared services and views.
	/// </summary>
	private void OldCommonSwitchReset()
	{
		DebugLogs.D.Log("Loading", "OldCommonSwitchReset");
		HOTween.Kill();
		this.Reset<ICursorManager>();
		this.Reset<IScenarioService>();
		this.Reset<IGuiManager>();
		this.Use<ResourceLoader>().Uninit();
		this.Use<ISharedController>().RemoveListeners();
		this.Use<IResourceStorage>().ClearCounters();
		this.Use<IResourceStorage>().ClearUnused();
		this.Reset<IFXManager>();
		this.Reset<IMusicManager>();
		this.Reset<IDataCenter>();
		this.Reset<ISharedController>();
		this.Reset<ICursorManager>();
		this.Reset<IContextEventDispatcher>();
		this.Use<IMapView>().DestroyViews();
		UWPWrapper.UnloadUnusedAssets(this);
		ComplexLocalizedLabel.FontStyleParserClear();
	}

	/// <summary>
	/// The constraint requires T to be both a container service and resettable.
	/// </summary>
	private void Reset<T>() where T : class, IServiceBase, IResettable
	{
		this.Container.Reset<T>();
	}

		/// <summary>
		/// Shared by MainToMain and BattleToMain: stops coroutines, clears the error flag and
		/// static event state, resets social and tick services, and saves game data (not forced)
		/// and actions before the locale is reset.
		/// </summary>
		private void OldCommonReloadReset()
	{
		DebugLogs.D.Log("Loading", "OldCommonReloadReset");
		this.Use<CoroutineDispatcher>().StopAll();
		this.Use<IResourceStorage>().ClearCounters();
		this.Use<IResourceStorage>().ClearUnused();
		Locator.HasError = false;
		UpdateEventProvider.Clear();
		this.Container.Use<ISocialUser>().Uninit();
		this.Use<IMapRectDrawer>().UnbindAll();
		this.Reset<ITickController>();
		this.Reset<ISocialNetworkAuthenticateManager>();
		Locator.MainEntry = null;
		PlayerPreferences.ApplicationPausedBeforeExit = true;
		PlayerPreferences.ReceivedMemoryWarning = false;
		this.Reset<ISocialManager>();
		PlayerPreferences.Uninit();
		this.Container.Use<IGameDataLoader>().SaveGameDataImmidiately(force: false);
		this.Container.Use<IGameDataLoader>().SaveActions();
		Locale.Instance.Reset();
		this.Reset<ITimeLimitedProcessingService>();
	}

	/// <summary>
	/// Runs after CurrentScene is updated: drops pending resource load actions, unloads unused
	/// resources and assets, then forces a garbage collection.
	/// </summary>
	private void CleanupMemory()
	{
		this.Use<IResourceStorage>().ClearAllLoadedResourcesActions();
		this.Use<IResourceStorage>().ClearUnused();
		UWPWrapper.UnloadUnusedAssets(this);
		GC.Collect();
	}
}
