/*
 * Central model that, once its service container is set, loads the definitions, creates each game
 * submodel and registers them with the context event dispatcher under their property paths.
 * Submodels created through AddSubmodel are kept in a list so that Reset and Clear can reach them.
 * Clear either empties only the map pool when switching rooms, or clears every listed submodel and
 * reloads the definitions.
 */
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;


public class DataCenter: ServiceBase, IDataCenter
{
    public DataCenter()
    {
    }

    public IPlayerModel PlayerModel { get; private set; }
    public OptionsModel OptionsModel { get; private set; }
    public QuestModel QuestModel { get; private set; }   
    public AchievementsModel AchievementsModel { get; private set; }    
    public TutorialModel TutorialModel { get; private set; }
    public ForgeStorageModel ForgeStorage { get; private set; }
    public ArchipelagosIndexModel ArchipelagosIndex { get; private set; }
    public IGameObjectsPool ModelsPool { get; private set; }
    public MapObstaclesModel MapObstaclesProxy { get; private set; }
    public Definitions Definitions { get; private set; }
    public TokensModel Tokens { get; private set; }
    public IAdsModel UnityAds { get; private set; }
    public GuildModel Guild { get; private set; }
    public GlobalGuildModel GlobalGuild { get; private set; }
    public ISharedController ActionDispatcher { get { return Use<ISharedController>(); }}

    private readonly List<IDataCenterModel> _submodels = new List<IDataCenterModel>(); 

    public ICraftableArmors CraftableArmors { get; private set; }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        // Initialization waits until the container is set because the submodels, the loader and
        // the dispatcher are all obtained through it.
        Initialize();
    }

    private void Initialize()
    {
        Locator.GlobalModel = this;
        
        Definitions = Use<ISharedLogicLoader>().GetDefinitions();        
        OptionsModel = AddSubmodel(new OptionsModel(Container));
        // PlayerModel takes OptionsModel, so OptionsModel has to be created first.
        PlayerModel = AddSubmodel(new PlayerModel(OptionsModel, Container));
        ArchipelagosIndex = AddSubmodel(new ArchipelagosIndexModel(Container));
        ModelsPool = AddSubmodel(new GameObjectsPool(Container));
        MapObstaclesProxy = AddSubmodel(new MapObstaclesModel(Container));
        UnityAds = AddSubmodel(new AdsModel(Container));
        QuestModel = AddSubmodel(new QuestModel(Container));
        Tokens = AddSubmodel(new TokensModel(Container));
        TutorialModel = AddSubmodel(new TutorialModel(Container));
        AchievementsModel = AddSubmodel(new AchievementsModel(Container));
        ForgeStorage = AddSubmodel(new ForgeStorageModel(Container));

        CraftableArmors = AddSubmodel(new CraftableArmors(Container));

        Guild = AddSubmodel(new GuildModel(Container));
        // GlobalGuild is not added to the submodel list, so Reset and Clear never reach it; it is
        // only registered with the dispatcher.
        GlobalGuild = new GlobalGuildModel(Container);

        // Lets the player model ask the tutorial model to refresh achievements.
        PlayerModel.OnNeedAchievementsUpdate += TutorialModel.NeedAchievementsUpdateEventHandler;

        DebugLogs.D.Log("Loading", "Add handler to context dispatcher");
        var dispatcher = Use<IContextEventDispatcher>();
        
        // The casts turn the interface-typed properties back into the concrete models created
        // above.
        dispatcher.AddHandler("player", (PlayerModel)PlayerModel, false);
        dispatcher.AddHandler("player.league", PlayerModel.League, false);
        dispatcher.AddHandler("player.month_daily_reward", PlayerModel.MonthDailyRewardModel, false);
        dispatcher.AddHandler("player.unity_ads", (AdsModel)UnityAds, false);
        dispatcher.AddHandler("options", OptionsModel, false);
        dispatcher.AddHandler("player.tournament", PlayerModel.Tournament, false);
        dispatcher.AddHandler("map.archipelagos", ArchipelagosIndex, false);
        dispatcher.AddHandler("map", (GameObjectsPool)ModelsPool, false);
        dispatcher.AddHandler("quests", QuestModel, false);
        dispatcher.AddHandler("tokens", Tokens, false);
        // The quests path has three handlers: QuestModel, TutorialModel and AchievementsModel are
        // all registered for it.
        dispatcher.AddHandler("quests", TutorialModel, false);
        dispatcher.AddHandler("quests", AchievementsModel, false);
        dispatcher.AddHandler("forge_storage", ForgeStorage, false);
        dispatcher.AddHandler("craftable_armors", (CraftableArmors)CraftableArmors, false);
        dispatcher.AddHandler("guild", Guild, false);
        dispatcher.AddHandler("globals.guild", GlobalGuild, false);

        // Guild is registered under both guild and guild_local.
        dispatcher.AddHandler("guild_local", Guild, false);
    }

    /// <summary>
    /// Returns its argument typed as T, so creation, listing and assignment fit into one statement.
    /// </summary>
    private T AddSubmodel<T>(T submodel) where T: IDataCenterModel
    {
        _submodels.Add(submodel);
		return submodel;
    }

    public IArchipelagoDefinition GetArchipelagForIsland(IIslandDefinition island)
    {
        if (Definitions == null)
            return null;
        // Finds the single archipelago that lists the island's TypeId. With no match, the default
        // pair gives a null Value, and SingleOrDefault throws if two archipelagos list the island.
        return Definitions.Archipelagos.SingleOrDefault(a => a.Value.Islands.Any(b => island.TypeId == b.IslandId)).Value;               
    }

    public void Reset()
    {
        // Only submodels that implement IResettable are reset; the rest keep their state.
        foreach (var i in _submodels.OfType<IResettable>())
        {
            i.Reset();
        }
    }

    public void Clear(bool switchRoom)
    {
        // The market initializer is cleared in both modes.
        Use<IMarketInitializer>().Clear();

        // Switching rooms drops only the map objects; the cast is needed because ModelsPool is
        // typed as IGameObjectsPool.
        if (switchRoom)
        {
            ((IDataCenterModel)ModelsPool).Clear();
        }
        else
        {
            foreach (var i in _submodels)
            {
                i.Clear();
            }
            
            // A full clear also resets the service executor and reloads the definitions, while the
            // submodels stay registered with the dispatcher.
            Container.Reset<IServiceExecutor>();
            Definitions = Use<ISharedLogicLoader>().GetDefinitions();
        }
    }
}
