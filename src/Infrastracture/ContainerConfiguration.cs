/*
 * Fills the service container with its mappings in a single call: each RegisterType<TService,
 * TImpl> pairs the type callers ask for with the class that serves it. Several classes are
 * registered under two keys, either two interfaces or an interface and the class itself, so
 * callers asking by either key get that class. Platform entries name the Android classes directly.
 * For the group created at register, the order of calls matters: those classes must come after
 * every service their OnContainerSet reaches for.
 */
using Assets.Scripts.GameData.Definitions;
using Assets.Scripts.GameData.Models;
using Assets.Scripts.Gui.CrossPromo;
using Assets.Scripts.Gui.Dialog;
using Assets.Scripts.Processing;
using Assets.Scripts.Rewards;
using DLResources.Loading;
using DLResources.Loading.CDN;
using Garsatia.Core.Config;
using Garsatia.SocialManagement;
using GameInput;
using Guilds.SharedLogic;
using Scripts.Common.Helpers;
using ViewCreation;

namespace Assets.Scripts.Infrastracture
{
	/// <summary>
	/// The composition root: maps every service the code resolves to the class that implements it,
	/// choosing the Android variant of platform services.
	/// </summary>
	public static class ContainerConfiguration
	{
		/// <summary>
		/// Registers only. The scene's IGuiManager and the web request factory are registered
		/// elsewhere before they are used.
		/// </summary>
		public static void Configure(Container container)
		{
			// Core: configuration, loading, resources and scene control.
			container.RegisterType<IConfig, ConfigFacade>();
			// A concrete class mapped to itself, as here, can be asked for by its own type, with
			// no interface in between.
			container.RegisterType<CoroutineDispatcher, CoroutineDispatcher>();
			container.RegisterType<ITaskScheduler, TaskScheduler>();
			container.RegisterType<IScenesController, ScenesController>();
			container.RegisterType<ISceneUpdater, SceneUpdater>();
			container.RegisterType<INativeDialogManager, NativeDialogManager>();
			container.RegisterType<IIMGuiDrawingService, IMGuiDrawingService>();
			container.RegisterType<DevelopmentLogger, DevelopmentLogger>();
			container.RegisterType<ILoggerEx, LoggerEx>();
			container.RegisterType<IMemoryProfiler, MemoryProfiler>();
			container.RegisterType<IZipService, ZipService>();
			// Code that asks for the abstract ResourceManagerBase gets the CDN-backed manager.
			container.RegisterType<ResourceManagerBase, CDNResourceManager>();
			container.RegisterType<ResourceLoader, ResourceLoader>();
			container.RegisterType<IResourceStorage, ResourceStorage>();
			container.RegisterType<IViewFactory, ViewFactory>();
			container.RegisterType<Instantiator, Instantiator>();
			container.RegisterType<ITimeProvider, TimeProvider>();
			// TimersService serves both ITimersService and, on the next line, IModelTimersService;
			// when replacing it, change both lines together.
			container.RegisterType<ITimersService, TimersService>();
			container.RegisterType<IModelTimersService, TimersService>();
			container.RegisterType<ITimeLimitedProcessingService, TimeLimitedProcessingService>();
			container.RegisterType<IServerMessageResolver, ServerMessageResolver>();

			// Platform services (Android).
			container.RegisterType<IHardwareInfo, HardwareInfoAndroid>();
			// DeviceBridgeAndroid serves both IDeviceBridgeService and IDeviceBridge; keep both
			// lines pointing at the same class.
			container.RegisterType<IDeviceBridgeService, DeviceBridgeAndroid>();
			container.RegisterType<IDeviceBridge, DeviceBridgeAndroid>();
			container.RegisterType<INotificationManager, NotificationManagerAndroid>();
			container.RegisterType<IRemoteNotificationService, AndroidBasedNotificationService>();
			container.RegisterType<IInAppPurchase, InAppPurchaseAndroid>();
			container.RegisterType<IResourcesUsageUtility, AndroidResourcesUsageUtility>();
			container.RegisterType<IObjectTracker, ObjectsTrackerMobile>();
			container.RegisterType<IAdService, AdServiceAndroid>();
			container.RegisterType<IAdReward, Assets.Scripts.Common.AdRewardMobile>();
			// The global:: prefix makes UnityAds resolve from the root namespace, never from a
			// nested namespace of the same name.
			container.RegisterType<global::UnityAds.IUnityAdsService, global::UnityAds.UnityAdsService>();
			container.RegisterType<IInputDetection, UniversalInputDetection>();
			container.RegisterType<IInputManager, InputManager>();
			container.RegisterType<IInputAdapter, InputAdapter>();
			container.RegisterType<ICameraInputManager, CameraInputManager>();
			container.RegisterType<IViewInput, ViewInput>();
			container.RegisterType<ILogSenderService, LogSenderService>();

			// Social networks and sign-in.
			container.RegisterType<IFacebookProvider, FacebookProviderAndroidIOS>();
			container.RegisterType<IFacebookReceiver, FacebookReceiver>();
			container.RegisterType<Facebook.Unity.IFacebookWrapper, Facebook.Unity.FacebookWrapper>();
			container.RegisterType<IFaceBookHelper, FacebookHelper>();
			// The iframe receiver is mapped to IFrameFacebookReceiverStub, while the iframe
			// provider on the next line gets a full class.
			container.RegisterType<IiFrameFacebookReceiver, IFrameFacebookReceiverStub>();
			container.RegisterType<IiFrameFacebookProvider, IFrameFacebookProvider>();
			container.RegisterType<IGameCenterReceiver, GameCenterReceiver>();
			container.RegisterType<IGcAuthinicateionService, GcAuthinicationService>();
			container.RegisterType<IPlayGameServices, GpgService>();
			container.RegisterType<ISocialReportManager, SocialReportManagerAndroid>();
			container.RegisterType<ISocialUser, LocalUserAndroid>();
			container.RegisterType<ISocialNetworkAuthenticateManager, SocialNetworkAuthenticateManager>();
			container.RegisterType<ISessionReceiver, SessionReceiver>();
			container.RegisterType<IUserGroup, UserGroup>();
			container.RegisterType<IFakeUserContainer, FakeUsersContainer>();

			// Game data, shared logic and server exchange.
			container.RegisterType<ISharedLogicLoader, HaxeSharedLogicLoader>();
			container.RegisterType<ISharedController, SharedController>();
			// SharedLogicQuery is mapped both to ISharedLogicQuery and to itself, so callers may
			// ask for either key.
			container.RegisterType<ISharedLogicQuery, SharedLogicQuery>();
			container.RegisterType<SharedLogicQuery, SharedLogicQuery>();
			container.RegisterType<IDataCenter, DataCenter>();
			container.RegisterType<IDefGenerator, DefGenerator>();
			container.RegisterType<IGameDataLoader, GameDataLoader>();
			container.RegisterType<IServiceExecutor, ServiceExecutor>();
			container.RegisterType<IServiceCenter, ServiceCenter>();
			container.RegisterType<IServiceFactory, ServiceFactory>();
			container.RegisterType<IInfoLoadingService, InfoLoadingService>();
			// SocialManager can likewise be asked for by its interface or by its class.
			container.RegisterType<ISocialManager, SocialManager>();
			container.RegisterType<SocialManager, SocialManager>();
			container.RegisterType<IGuildSharedLogicCommands, GuildSharedLogicCommands>();
			container.RegisterType<IGuildSharedLogicQueries, GuildSharedLogicQueries>();
			container.RegisterType<IGuildService, GuildService>();
			container.RegisterType<IContextEventDispatcher, ContextEventDispatcher>();
			container.RegisterType<IEventDispatcher, EventDispatcher>();
			container.RegisterType<ITickController, TickController>();
			container.RegisterType<IActiveEventsHolder, ActiveEventsHolder>();
			container.RegisterType<IStartBattleProxy, StartBattleProxy>();
			container.RegisterType<ISwitchRoomController, SwitchRoomController>();
			container.RegisterType<IGameStateService, GameStateService>();

			// Map, camera and objects.
			container.RegisterType<INavigationService, NavigationServiceHolder>();
			container.RegisterType<IMapView, MapView>();
			container.RegisterType<IMapFactory, MapFactory>();
			container.RegisterType<IObjectModelFactory, ObjectModelFactory>();
			container.RegisterType<IViewModelFactory, ViewModelFactory>();
			container.RegisterType<IWorldBoundsModel, WorldBoundsModel>();
			container.RegisterType<IGameCamera, GameCamera>();
			// The camera gets a switcher and two movers, one mapped per mover interface, plane and
			// sphere.
			container.RegisterType<ICameraMoverSwitcher, CameraMoverSwitcher>();
			container.RegisterType<ICameraPlaneMover, CameraPlaneMover>();
			container.RegisterType<ICameraSphereMover, CameraSphereMover>();
			container.RegisterType<IToolManager, ToolManager>();
			container.RegisterType<IMapObjectDragger, MapObjectDragger>();
			container.RegisterType<IMapRectDrawer, MapRectDrawer>();
			container.RegisterType<IMoveDragonService, MoveDragonService>();
			container.RegisterType<IGameObjectsMediator, GameObjectsMediator>();
			container.RegisterType<EffectManager, EffectManager>();
			container.RegisterType<IScreenMapServices, ScreenMapServices>();

			// Game helpers.
			container.RegisterType<IMarketHelper, MarketHelper>();
			container.RegisterType<IMarketController, MarketController>();
			container.RegisterType<IMarketInitializer, MarketInitializer>();
			container.RegisterType<IMarketNewLabelHandler, MarketNewLabelHandler>();
			container.RegisterType<IRewardsHelper, RewardsHelper>();
			container.RegisterType<IEggHelper, EggHelper>();
			container.RegisterType<INewsHelper, NewsHelper>();
			container.RegisterType<INameGenerator, NameGenerator>();
			container.RegisterType<IPlayerNameProvider, PlayerNameProvider>();
			container.RegisterType<IQuestFactory, QuestFactory>();
			container.RegisterType<IQuestHintPool, QuestHintPool>();
			container.RegisterType<ITutorialService, TutorialHelper>();
			container.RegisterType<ISeenItems, SeenItemsService>();
			container.RegisterType<IBuyWealth, BuyWealth>();
			// DragonFiltrationHelper is reachable through its interface and its own type, while
			// GiftsForReviewHelper is reachable only through its type.
			container.RegisterType<IDragonFiltrationHelper, DragonFiltrationHelper>();
			container.RegisterType<DragonFiltrationHelper, DragonFiltrationHelper>();
			container.RegisterType<GiftsForReviewHelper, GiftsForReviewHelper>();
			container.RegisterType<IInboxManager, InboxManager>();

			// Sound and GUI helpers.
			container.RegisterType<IFXManager, FxManager>();
			container.RegisterType<IFxSoundManager, FxSoundManager>();
			container.RegisterType<IGuiMap, GuiMediatorsMap>();
			container.RegisterType<IGuiDropDownManager, GuiDropDownManager>();
			container.RegisterType<ICursorManager, DummyCursorManager>();
			container.RegisterType<IHintManager, HintManager>();

			// Created at register (InstantiateAtRegister): registered after the services their
			// OnContainerSet uses.
			container.RegisterType<IResourceGUIHelper, ResourceGUIHelper>();
			// Adding a service that one of these classes uses means registering it above this
			// group, never below.
			container.RegisterType<IInfoDialogService, InfoDialogService>();
			container.RegisterType<IQuestHintAction, QuestHintAction>();
			container.RegisterType<ILocale, Locale>();
			container.RegisterType<IMusicManager, MusicManager>();
			// The debug panel's tab of guild and cheat buttons (IMGuiDrawingService shows it in debug builds).
			container.RegisterType<IGuildDebugService, GuildDebugService>();

			// Guilds and guild chat (wt-guild).
			container.RegisterType<global::Guilds.Parsing.IModelParser, global::Guilds.Parsing.ModelParser>();
			// The guild chat service and its counter are named through the GuildChat namespace,
			// since it isn't imported above.
			container.RegisterType<GuildChat.IGuildChatService, GuildChat.GuildChatService>();
			container.RegisterType<GuildChat.IChatCounterService, GuildChat.ChatCounterService>();

			// IGuiManager comes from the scene (PrepareMainSceneTask.RegisterInstance) and the web
			// request factory is registered by PrepareMainSceneTask.
			container.RegisterType<global::Guilds.Parsing.IModelBindingService, global::Guilds.Parsing.ModelBindingService>();
			container.RegisterType<IScenarioService, ScenarioService>();
			container.RegisterType<IObjectTransferService, ObjectTransferService>();
			// ICrossPromo is written with its full namespace; Assets.Scripts.Gui.CrossPromo,
			// imported above, is a different namespace.
			container.RegisterType<Assets.Scripts.Infrastracture.Services.ICrossPromo, Assets.Scripts.Infrastracture.Services.CrossPromo>();
			container.RegisterType<IHeadTrackingService, HeadTrackingService>();
		}
	}
}
