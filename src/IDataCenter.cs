/// <summary>
/// Root data service exposing definitions, the player model, ads, tutorial, options, quest, tokens,
/// achievements, forge and guild models, along with a models pool and the action dispatcher. Clear
/// takes a switchRoom flag next to the IResettable contract, and GetArchipelagForIsland resolves an
/// island definition to an archipelago definition.
/// </summary>
public interface IDataCenter : IResettable, IServiceBase, IModelService
{
    IGameObjectsPool ModelsPool { get; }

    Definitions Definitions { get; }

    IPlayerModel PlayerModel { get; }

    IAdsModel UnityAds { get; }

    TutorialModel TutorialModel { get; }

    MapObstaclesModel MapObstaclesProxy { get; }

    OptionsModel OptionsModel { get; }

    ArchipelagosIndexModel ArchipelagosIndex { get; }

    QuestModel QuestModel { get; }

    TokensModel Tokens { get; }

    AchievementsModel AchievementsModel { get; }

    ISharedController ActionDispatcher { get; }

    ForgeStorageModel ForgeStorage { get; }

    ICraftableArmors CraftableArmors { get; }

    Guilds.Models.GuildModel Guild { get; }

    GlobalGuildModel GlobalGuild { get; }

    void Clear(bool switchRoom);

    IArchipelagoDefinition GetArchipelagForIsland(IIslandDefinition island);
}
