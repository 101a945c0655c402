/*
 * Static global registry for services, models, loaders, scene objects and session flags; its
 * fields start unset and are assigned elsewhere, and Def reads through GlobalModel, so it throws
 * NullReferenceException until GlobalModel is set.
 */
using Garsatia;
using UnityEngine;
using UnityEngine.Advertisements;

public static class Locator
{
	public static IServiceExecutor Services = null;

	// Models
	public static IPlayerModel Player;
	public static IDataCenter GlobalModel;
	public static Definitions     Def             { get { return GlobalModel.Definitions; } }
	// Resources
	public static ResourceLoader                ResLoader;
	public static IGameDataLoader               Transport;

	// Controllers
	public static ISharedController             SharedController;

	// Scene
	public static SceneEntryPoint               MainEntry;
	public static ISceneUpdater                 Updater;

	public static INativeDialogManager          DialogManager;

	public static QuestHintAction QuestHintAction;

	public static Guilds.Models.UserId VisitUserHybridId;
	public static bool FirstSessionStartPassed;
	public static bool HasError { get; set; }

	public static bool InCombat;

	public static bool ShouldReloadAfterLoaded;
}
