// ReSharper disable InconsistentNaming

using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameData.Definitions;
using Assets.Scripts.GameData.Definitions.GuildHelp;
using Garsatia.Core.Config;

/// <summary>
/// Builds and holds the game's definitions, parsed from a script object. The constructor walks each
/// top-level property and turns it into typed definitions, tables or dictionaries, then runs passes
/// that link definitions to each other. The rest of the class answers lookups, and some of those
/// answers are adjusted by events that are active at the current time.
/// </summary>
public class Definitions : GameScript
{
    public Definitions(AJSValue script, IServiceContainer container) : base(script, container)
    {
        // The generator is resolved before CreateDefinitions runs because nearly every parsing
        // branch uses it to build definitions.
        _mDefGenerator = container.Use<IDefGenerator>();
        CreateDefinitions();
    }
    /// <summary>
    /// Builds an empty instance. No parsing runs, so mDefs stays empty, the table properties stay
    /// null, and the lazy list getters return empty lists.
    /// </summary>
    public Definitions()
        : base(null, null)
    {
    }

    /// <summary>
    /// Each table property below is assigned only when its matching top-level key appears in the
    /// script object and passes the version gate. Otherwise it stays null.
    /// </summary>
    public FeedTableDefinition FeedTable { get; private set; }

    public CommonDataDefinition CommonDef { get; private set; }

    public LevelTableDefinition LevelTable { get; private set; }
    public LevelMapItemsCount LevelItemsCount { get; private set; }

    public NameTableDefinition NameTable { get; private set; }

    public AllowedBreedsDefinition AllowedBreed { get; private set; }

    public GlobalObstaclesDefinition GlobalObstacles { get; private set; }

    public MarketDefinition Market { get; private set; }

    public ProductsTableDefinition ProductsTable { get; private set; }

    public PricepointSettingsDefinition PricepointSettings { get; private set; }

    public CurrencyDefinition CurrencySettings { get; private set; }

    public PerksTableDefinition PerksTableDefinition { get; private set; }
    public GiftsDefinition GiftsDefinition { get; private set; }

    public HelpRequestDefinition HelpRequestDefinition { get; private set; }
    public HelpRequestItemDefinition HelpRequestItemDefinition { get; private set; }

    public NewsDefinition News { get; private set; }

    public ResourcesDefinition Resources { get; private set; }

    public SimpleResourcesDefinition SimpleResources { get; private set; }

    public ElementsTableDefinition ElementsTable { get; private set; }

    public ExchangeRateDefinition ExchangeRateTable { get; private set; }

    public PacksDefinition PacksDefinition { get; private set; }
    public DLFSkillsUpgradeCostDefinition SkillsUpgradesDefinition { get; private set; }
    public DLFSlotsAvailabilityDefinition DragonSlotsAvailabilityDefinition { get; private set; }

    public HiddenEventTableDefinition HiddenEventTable { get; private set; }

    public GuildDefinition Guild { get; private set; }
    public GuildOptionsDefinition GuildOptions { get; private set; }
    public GuildMessagesDefinition GuildMessages { get; private set; }
    public GuildSearchOptionsDefinition GuildSearchOptions { get; private set; }
    public GuildEmblemTexturesDefinition GuildEmblemTextures { get; private set; }

    /// <summary>
    /// DragonGroups, TokenBonuses, TokensMap and TokenConditions are set only when "dragon_tokens"
    /// holds the matching child key. Otherwise they stay null.
    /// </summary>
    public Dictionary<string, DragonGroupDefinition> DragonGroups { get; private set; }

    public Dictionary<string, TokenBonusDefinition> TokenBonuses { get; private set; }
    public Dictionary<string, TokenMapDefinition> TokensMap { get; private set; }
    public Dictionary<string, TokenConditionDefinition> TokenConditions { get; private set; }
    /// <summary>
    /// RandomEggs is set only from the "random_dragons_eggs" key, and IsRandomEgg reads it for
    /// every dragon definition.
    /// </summary>
    public RandomEggsDefinition RandomEggs { get; private set; }

    /// <summary>
    /// Assigned only by the parsing constructor. The parameterless constructor leaves it null.
    /// </summary>
    private IDefGenerator _mDefGenerator;

    /// <summary>
    /// Maps the configured build type to the child key under "products" that holds that build's
    /// product table. Every listed build type maps to the same key. A build type missing from this
    /// map makes parsing throw in the "products" branch.
    /// </summary>
    private readonly Dictionary<BuildType, string> mProductBuildPrefix = new Dictionary<BuildType, string>
    {
        { BuildType.iOS, "appstore" },
        { BuildType.iOSHD, "appstore" },
        { BuildType.iOS_INT, "appstore" },
        { BuildType.iOS_INT_HD, "appstore" },
        { BuildType.Android, "appstore" },
        { BuildType.Android_INT, "appstore" },
        { BuildType.Web, "appstore" },
        { BuildType.Amazon, "appstore" },
        { BuildType.Wp, "appstore" },
        { BuildType.Wp_INT, "appstore" }
    };

    // key=defId, value=type
    private Dictionary<string, BaseDefinition> mDefs = new Dictionary<string, BaseDefinition>();

    // key=level, value=[defId, ...]
    private Dictionary<int, List<string>> mNewItemsAvailable = new Dictionary<int, List<string>>();
    /// <summary>
    /// Key is a map item's map_item_type value, and the value is the list of mDefs keys that have
    /// that type. It is rebuilt at the end of CreateDefinitions.
    /// </summary>
    private Dictionary<string, List<string>> mMapItemsTypes = new Dictionary<string, List<string>>();

    /// <summary>
    /// Lazy getter. When nothing has been assigned, it collects every TokenDefinition in mDefs
    /// keyed by TypeId, and Add throws if two share a TypeId. Once the "dragon_tokens" branch
    /// assigns this property, the getter returns that dictionary and never scans mDefs.
    /// </summary>
    public Dictionary<string, TokenDefinition> Tokens
    {
        get
        {
            if (mTokens != null)
                return mTokens;
            mTokens = new Dictionary<string, TokenDefinition>();
            foreach (var def in mDefs.Values)
            {
                if (def is TokenDefinition)
                {
                    mTokens.Add(def.TypeId, def as TokenDefinition);
                }
            }
            return mTokens;
        }
        set => mTokens = value;
    }

    /// <summary>
    /// Builds a new array snapshot of all registered definitions on every call, in the dictionary's
    /// enumeration order.
    /// </summary>
    public BaseDefinition[] Defs
    {
        get
        {
            return mDefs.Values.ToArray();
        }
    }

    /// <summary>
    /// These are caches for the lazy getters below. Each one is filled from mDefs on first read and
    /// never refreshed, so definitions added to mDefs after that first read do not appear in it.
    /// </summary>
    private List<CropDefinition> mCrops;
    private List<IslandDefinition> mIslands;
    private List<HabitatDefinition> mHabitats;
    private List<DragonDefinition> mDragons;
    private List<QuestDefinition> mQuests;
    private List<FarmDefinition> mFarms;
    private List<DragonQuestObstacleDefinition> mDragonQuests;
    private Dictionary<string, ArchipelagoDefinition> mArchipelagos;
    private Dictionary<string, TokenDefinition> mTokens;
    private Dictionary<string, StreamPost> mSharingPosts;
    private Dictionary<string, ActivityStory> mActivityStories;

    public Dictionary<string, List<string>> MapItemUpgrades { get; private set; }
    public ArmorTableDefinition Armors { get; private set; }
    public AmuletTableDefinition Amulets { get; private set; }
    public Dictionary<string, EventDefinition> Events { get; private set; }

    /// <summary>
    /// Collects every CropDefinition in mDefs the first time it is read, then keeps returning the
    /// same list instance.
    /// </summary>
    public List<CropDefinition> Crops
    {
        get
        {
            if (mCrops != null)
                return mCrops;
            mCrops = new List<CropDefinition>();
            foreach (var def in mDefs.Values)
            {
                if (def is CropDefinition)
                {
                    mCrops.Add(def as CropDefinition);
                }
            }
            return mCrops;
        }
    }

    /// <summary>
    /// Same lazy pattern for habitats. The map_items branch creates HabitatDefinition for entries
    /// that carry "dragon_capacity" and are not an evolution temple or a dragon storage.
    /// </summary>
    public List<HabitatDefinition> Habitats
    {
        get
        {
            if (mHabitats != null)
                return mHabitats;
            mHabitats = new List<HabitatDefinition>();
            foreach (var def in mDefs.Values)
            {
                if (def is HabitatDefinition)
                {
                    mHabitats.Add(def as HabitatDefinition);
                }
            }
            return mHabitats;
        }
    }

    /// <summary>
    /// Lazy list of DragonDefinition entries. GetDragonDefinition searches this list linearly.
    /// </summary>
    public List<DragonDefinition> Dragons
    {
        get
        {
            if (mDragons != null)
                return mDragons;

            mDragons = new List<DragonDefinition>();

            foreach (var def in mDefs.Values)
            {
                if (def is DragonDefinition)
                {
                    mDragons.Add(def as DragonDefinition);
                }
            }

            return mDragons;
        }
    }

    /// <summary>
    /// Lazy list of QuestDefinition entries. CreateDefinitions reads it after all keys are parsed,
    /// so the cache is fully populated by the time construction ends.
    /// </summary>
    public List<QuestDefinition> Quests
    {
        get
        {
            if (mQuests != null)
                return mQuests;
            mQuests = new List<QuestDefinition>();
            foreach (var def in mDefs.Values)
            {
                if (def is QuestDefinition)
                {
                    mQuests.Add(def as QuestDefinition);
                }
            }
            return mQuests;
        }
    }

    /// <summary>
    /// Lazy list of IslandDefinition entries. These are created for map items that have "squares"
    /// and matched none of the earlier rules.
    /// </summary>
    public List<IslandDefinition> Islands
    {
        get
        {
            if (mIslands != null)
                return mIslands;

            mIslands = new List<IslandDefinition>();
            foreach (var def in mDefs.Values)
            {
                if (def is IslandDefinition)
                {
                    mIslands.Add(def as IslandDefinition);
                }
            }
            return mIslands;
        }
    }

    /// <summary>
    /// Lazy list of FarmDefinition entries. Their crops are linked by the first pass after parsing.
    /// </summary>
    public List<FarmDefinition> Farms
    {
        get
        {
            if (mFarms != null)
                return mFarms;
            mFarms = new List<FarmDefinition>();
            foreach (var def in mDefs.Values)
            {
                if (def is FarmDefinition)
                {
                    mFarms.Add(def as FarmDefinition);
                }
            }
            return mFarms;
        }
    }

    /// <summary>
    /// Same lazy scan, written with a null check around the fill instead of an early return.
    /// </summary>
    public List<DragonQuestObstacleDefinition> DragonQuests
    {
        get
        {
            if (mDragonQuests == null)
            {
                mDragonQuests = new List<DragonQuestObstacleDefinition>();
                foreach (var def in mDefs.Values)
                {
                    if (def is DragonQuestObstacleDefinition)
                    {
                        mDragonQuests.Add(def as DragonQuestObstacleDefinition);
                    }
                }
            }
            return mDragonQuests;
        }
    }

    /// <summary>
    /// Stays null unless the script object has an "archipelagos" key.
    /// </summary>
    public Dictionary<string, ArchipelagoDefinition> Archipelagos
    {
        get
        {
            return mArchipelagos;
        }
    }

    /// <summary>
    /// Returns the grouping built at the end of CreateDefinitions. Before that point, it holds the
    /// empty dictionary from the field initializer.
    /// </summary>
    public Dictionary<string, List<string>> MapItemTypes
    {
        get
        {
            return mMapItemsTypes;
        }
    }

    public DLFCommonDefinition DLFCommonDefinition { get; private set; }
    public DLFSkillsDefinition DLFSkillsDefinition { get; private set; }
    public Dictionary<Rarity, CostDefinition> DLFArmorMergeCosts { get; private set; }
    public DLFDragonBuffsDefinition DLFDragonBuffsDefinition { get; private set; }
    public DLFSuperSkillsDefinition DLFSuperSkillsDefinition { get; private set; }
    /// <summary>
    /// These three are static, so they are shared by every instance. Parsing a "dlf" key in any
    /// instance overwrites them for all instances.
    /// </summary>
    public static DLFRareBasePowerTableDefinitions RareBasePowerTableDefinition { get; private set; }
    public static DLFDragonRanksTableDefinitions DragonRangsTableDefinition { get; private set; }
    public static DLFDragonHPModifiersTableDefinitions DragonHPModifiersTableDefinition { get; private set; }
    public DLFElementsInteractionTableDefinitions ElementsInteractionTableDefinition { get; private set; }

    /// <summary>
    /// Linear scan for the entry holding this exact definition object, compared by reference. First
    /// throws InvalidOperationException when the object is not registered. The key returned is the
    /// script property name it was stored under.
    /// </summary>
    public string GetDefKeyByDefinition(BaseDefinition def)
    {
        return mDefs.First(x => x.Value == def).Key;
    }

    /// <summary>
    /// Parses the script object in one pass over its top-level keys. It then links definitions in
    /// follow-up passes that need every key already loaded: farm crops, upgrade and island item
    /// targets, event quests, and the map-type and level indexes. Changing that order would let
    /// lookups miss definitions that come from later keys.
    /// </summary>
    private void CreateDefinitions()
    {
        // Starts from an empty registry. Every branch below that calls Add throws on a key that an
        // earlier branch already registered.
        mDefs = new Dictionary<string, BaseDefinition>();

        List<string> propertyKeysList = _scriptObject.GetPropertyNames();

        foreach (var propertyKey in propertyKeysList)
        {
            var property = _scriptObject.GetProperty(propertyKey);
            // A null property is only logged. The "dlf", "dragon_tokens" and "random_dragons_eggs"
            // checks further down sit outside this if/else, so they are still evaluated for that
            // key.
            if (property == null)
            {
                DebugLogs.D.LogError("Common", "Can't create definition for '" + propertyKey + "' object");
            }
            else
            {
                // Reads the minimum app version that the definition declares. When the app's build
                // version does not pass IsVerionHigher, continue skips this key completely,
                // including the "dlf", "dragon_tokens" and "random_dragons_eggs" handling below.
                Version gameVersionRequire = BaseDefinition.ParseAccessibleVersion(property);

                if (!_container.Use<IConfig>().BuildVersion.IsVerionHigher(gameVersionRequire))
                {
                    DebugLogs.D.Log("Common",
                        $"Definition {propertyKey} has higher version acceess ({gameVersionRequire}) than app ({_container.Use<IConfig>().BuildVersion})");
                    continue;
                }

                // Each child of "unity_ads" becomes a UnityAdDefinition stored under the child's
                // name. This if stands apart from the else-if chain that starts at "map_items", so
                // that chain is still tested afterwards, but no branch in it matches this key.
                if (propertyKey == "unity_ads")
                {
                    List<string> workingKeys = property.GetPropertyNames();
                    foreach (var key in workingKeys)
                    {
                        AJSValue def = property[key];
                        Assets.Scripts.GameData.Definitions.CommonDefinition.UnityAdDefinition workingDefinition
                            = _mDefGenerator.GenerateDefinition<Assets.Scripts.GameData.Definitions.CommonDefinition.UnityAdDefinition>(key, def);


                        mDefs.Add(key, workingDefinition);
                    }
                }

                // Each map item is classified by the first rule that matches, so the order of the
                // tests decides the type. For example, a key starting with "evolution_temple"
                // becomes an EvolutionTempleDefinition even if it also has "dragon_capacity", and
                // an entry with both "crops" and "food" becomes a FarmDefinition. An entry that
                // matches no rule throws and aborts the whole construction.
                if (propertyKey == "map_items")
                {
                    List<string> workingKeys = property.GetPropertyNames();
                    // Maps each upgrade target id to the key of the item that upgrades into it,
                    // which is the target's predecessor. If two items name the same target, the
                    // one read later overwrites the earlier one.
                    Dictionary<string, string> mapItemUpgradeOwner = new Dictionary<string, string>();
                    foreach (string key in workingKeys)
                    {
                        AJSValue def = property[key];
                        ObjectDefinition workingDefinition;
                        if (key.StartsWith("evolution_temple"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<EvolutionTempleDefinition>(key, def);
                        }
                        else if (key.StartsWith("dragon_storage"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<StorageDefinition>(key, def);
                        }
                        else if (def.HasProperty("dragon_capacity"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<HabitatDefinition>(key, def);
                        }
                        else if (key.Contains("amplifier"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<AmplifierDefinition>(key, def);
                        }
                        else if (def.HasProperty("breed_time_multiplier"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<BreedingPlaceDefinition>(key, def);
                        }
                        else if (def.HasProperty("element_types"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<DragonDefinition>(key, def);
                        }
                        else if (def.HasProperty("crops"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<FarmDefinition>(key, def);
                        }
                        else if (def.HasProperty("food"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<CropDefinition>(key, def);
                        }
                        else if (def.HasProperty("egg_capacity"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<NurseryDefinition>(key, def);
                        }
                        else if (def.HasProperty("clean_cost"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<ObstacleDefinition>(key, def);
                        }
                        else if (def.HasProperty("base_coords"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<DragonQuestObstacleDefinition>(key, def);
                        }
                        else if (def.HasProperty("clean_dragons"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<DragonObstacleDefinition>(key, def);
                        }
                        else if (def.HasProperty("squares"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<IslandDefinition>(key, def);
                        }
                        else if (key.StartsWith("magic_lab"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<MagicLabDefinition>(key, def);
                        }
                        else if (key.StartsWith("guild_house"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<GuildHouseDefinition>(key, def);
                        }
                        else if (key.StartsWith("dlf_training_center"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<DLFTrainingCenterDefinition>(key, def);
                        }
                        else if (def.HasProperty("map_item_type") && def["map_item_type"].AsString == "forge")
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<ForgeDefinition>(key, def);
                        }
                        else if (def.HasProperty("map_item_type") && def["map_item_type"].AsString == "smeltery")
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<SmelteryDefinition>(key, def);
                        }
                        else if (def.HasProperty("width"))
                        {
                            workingDefinition = _mDefGenerator.GenerateDefinition<MapObjectDefinition>(key, def);
                        }
                        else throw new Exception("Unrecognized map item def: " + key);

                        mDefs.Add(key, workingDefinition);

                        // The as-cast yields null for ObjectDefinition subclasses that are not
                        // MapObjectDefinition. Those entries never join an upgrade chain.
                        var addedMapItemDef = mDefs[key] as MapObjectDefinition;
                        if (addedMapItemDef != null && addedMapItemDef.UpgradeTypeId != null)
                            mapItemUpgradeOwner[addedMapItemDef.UpgradeTypeId] = key;
                    }

                    // A chain head is a predecessor that is not itself anyone's upgrade target.
                    // For a→b→c the owner map is {b:a, c:b}, and only a is not a key, so a is the
                    // one base. Items that form a pure cycle have no head, so none of them is
                    // recorded.
                    List<string> bases = new List<string>();
                    foreach (var upgradeTargetKey in mapItemUpgradeOwner.Values)
                    {
                        if (!mapItemUpgradeOwner.ContainsKey(upgradeTargetKey))
                            bases.Add(upgradeTargetKey);
                    }

                    // Walks each chain from its head and stores one shared list under every
                    // member's TypeId. For a→b→c, the entries for a, b and c all point to the same
                    // list [a, b, c]. Items that neither upgrade nor are upgraded get no entry.
                    // The cast on mDefs throws KeyNotFoundException when an UpgradeTypeId names an
                    // unregistered key.
                    MapItemUpgrades = new Dictionary<string, List<string>>();
                    foreach (var baseId in bases)
                    {
                        MapObjectDefinition workingDef = (MapObjectDefinition)mDefs[baseId];
                        List<string> upgrades = new List<string>();

                        while (workingDef != null)
                        {
                            upgrades.Add(workingDef.TypeId);
                            MapItemUpgrades[workingDef.TypeId] = upgrades;
                            workingDef = workingDef.UpgradeTypeId != null ? (MapObjectDefinition)mDefs[workingDef.UpgradeTypeId] : null;
                        }
                    }
                }
                else if (propertyKey == "quests")
                {
                    // Only quest entries that have a "view" property are registered. All other
                    // children of "quests" are dropped without a log.
                    List<string> workingKeys = property.GetPropertyNames();
                    foreach (var key in workingKeys)
                    {
                        var def = property[key];
                        if (def.HasProperty("view"))
                        {
                            mDefs.Add(key, _mDefGenerator.GenerateDefinition<QuestDefinition>(key, def));
                        }
                    }
                }
                else if (propertyKey =="common_data")
                    CommonDef = _mDefGenerator.GenerateDefinition<CommonDataDefinition>(propertyKey, property);
                else if (propertyKey == "perks_table")
                    PerksTableDefinition = _mDefGenerator.GenerateDefinition<PerksTableDefinition>(propertyKey, property);
                
                else if (propertyKey == "levels")
                {
                    // These tables are built through their own constructors with a null id, and
                    // the generator is passed in for them to use.
                    LevelTable = new LevelTableDefinition(null, property, _mDefGenerator);
                }
                else if (propertyKey == "level_map_items_count")
                {
                    LevelItemsCount = new LevelMapItemsCount(null, property, _mDefGenerator);
                }
                else if (propertyKey == "gifts")
                {
                    GiftsDefinition = new GiftsDefinition(null, property, _mDefGenerator, _container);
                }
                else if (propertyKey == "feed_table")
                {
                    FeedTable = new FeedTableDefinition(null, property, _mDefGenerator);
                }
                else if (propertyKey == "names")
                {
                    NameTable = new NameTableDefinition(null, property, _mDefGenerator);
                }
                else if (propertyKey == "allowed_breeds")
                {
                    AllowedBreed = new AllowedBreedsDefinition(null, property, _mDefGenerator);
                }
                else if (propertyKey == "global_obstacles")
                {
                    GlobalObstacles = new GlobalObstaclesDefinition(null, property, _mDefGenerator);
                }
                else if (propertyKey == "market")
                {
                    // Unlike the neighbouring tables, Market receives the property key as its id.
                    Market = new MarketDefinition(propertyKey, property, _mDefGenerator);
                }
                else if (propertyKey == "products")
                {
                    // Picks the child of "products" for the current build type. Parsing throws if
                    // the build type is not in mProductBuildPrefix or the script lacks that child.
                    // Only that child subtree is passed to the generator.
                    var buildPrefix = mProductBuildPrefix.ContainsKey(_container.Use<IConfig>().BuildTypeId) ? mProductBuildPrefix[_container.Use<IConfig>().BuildTypeId] : null;

                    if (buildPrefix == null)
                        throw new Exception("No valid product prefix for build type");

                    if (!property.HasProperty(buildPrefix))
                        throw new Exception("No valid product defs in JS");

                    ProductsTable = _mDefGenerator.GenerateDefinition<ProductsTableDefinition>(propertyKey, property[buildPrefix]);
                }
                else if (propertyKey == "news_block")
                {
                    this.News = _mDefGenerator.GenerateDefinition<NewsDefinition>(propertyKey, property);
                }
                else if (propertyKey == "resources")
                {
                    // Each resource is also registered in mDefs through the indexer. An entry with
                    // the same key is overwritten instead of throwing, which lets GetDefinition
                    // find resources by id.
                    Resources = _mDefGenerator.GenerateDefinition<ResourcesDefinition>(propertyKey, property);
                    foreach (var resourceDef in Resources.Resources)
                    {
                        mDefs[resourceDef.Key] = resourceDef.Value;
                    }
                }
                else if (propertyKey == "simpleResources")
                {
                    // Same registration as "resources". A simple resource that shares a key with
                    // an earlier definition replaces it in mDefs.
                    SimpleResources = _mDefGenerator.GenerateDefinition<SimpleResourcesDefinition>(propertyKey, property);
                    foreach (var resourceDef in SimpleResources.Resources)
                    {
                        mDefs[resourceDef.Key] = resourceDef.Value;
                    }
                }
                else if (propertyKey == "armor")
                {
                    // Each armor id is registered in mDefs with the object returned by GetArmor,
                    // again overwriting any earlier entry under the same id.
                    Armors = _mDefGenerator.GenerateDefinition<ArmorTableDefinition>(propertyKey, property);
                    foreach (string ids in Armors.ArmorIds)
                    {
                        mDefs[ids] = Armors.GetArmor(ids);
                    }
                }
                else if (propertyKey == "amulets")
                {
                    // Amulets are registered in mDefs the same way as armors.
                    Amulets = _mDefGenerator.GenerateDefinition<AmuletTableDefinition>(propertyKey, property);
                    foreach (string ids in Amulets.AmuletIds)
                    {
                        mDefs[ids] = Amulets.GetAmulet(ids);
                    }
                }
                else if (propertyKey == "hidden_events")
                {
                    HiddenEventTable = _mDefGenerator.GenerateDefinition<HiddenEventTableDefinition>(propertyKey, property);
                }
                else if (propertyKey == "guilds")
                {
                    // The guild sub-definitions all use "guilds" as their id and read fixed child
                    // properties of the same object.
                    Guild = _mDefGenerator.GenerateDefinition<GuildDefinition>(propertyKey, property);
                    GuildOptions = _mDefGenerator.GenerateDefinition<GuildOptionsDefinition>(propertyKey, property.GetProperty("guild_options"));
                    GuildSearchOptions = _mDefGenerator.GenerateDefinition<GuildSearchOptionsDefinition>(propertyKey, property.GetProperty("guild_search_options"));
                    GuildMessages = _mDefGenerator.GenerateDefinition<GuildMessagesDefinition>(propertyKey, property.GetProperty("guild_messages"));
                    GuildEmblemTextures = _mDefGenerator.GenerateDefinition<GuildEmblemTexturesDefinition>(propertyKey, property.GetProperty("guild_emblem_textures"));
                    // Help-request children are matched by name prefix. If several children share
                    // a prefix, the one read last sets the property. Children matching neither
                    // prefix are ignored.
                    var helpDefinition = property.GetProperty("guild_help_request");
                    var childList = helpDefinition.GetPropertyNames();
                    foreach (var childKey in childList)
                    {
                        var childProperty = helpDefinition[childKey];
                        if (childKey.StartsWith("help_request"))
                            HelpRequestDefinition = _mDefGenerator.GenerateDefinition<HelpRequestDefinition>(childKey, childProperty);
                        else if (childKey.StartsWith("request_items"))
                            HelpRequestItemDefinition = _mDefGenerator.GenerateDefinition<HelpRequestItemDefinition>(childKey, childProperty);
                    }
                }
                else if (propertyKey == "elements_table")
                {
                    ElementsTable = _mDefGenerator.GenerateDefinition<ElementsTableDefinition>(propertyKey, property);
                }
                else if (propertyKey == "exchange_rate_table")
                {
                    ExchangeRateTable = _mDefGenerator.GenerateDefinition<ExchangeRateDefinition>(propertyKey, property);
                }
                else if (propertyKey == "iap_packs")
                {
                    PacksDefinition = _mDefGenerator.GenerateDefinition<PacksDefinition>(propertyKey, property);
                }
                else if (propertyKey == "sharing_settings")
                {
                    // Both maps are replaced whenever this key is parsed. Their keys are the child
                    // names, which GetStreamDefinition and GetActivityStory later look up as
                    // lowercased StreamReason names. Posts are generated with an empty id, while
                    // stories get their key as the id.
                    mSharingPosts = new Dictionary<string, StreamPost>();
                    mActivityStories = new Dictionary<string, ActivityStory>();
                    AJSValue sharingSettingsArray = property["sharing_settings_data"];
                    List<string> sharingSettingsKeysList = sharingSettingsArray.GetPropertyNames();

                    foreach (string streamKey in sharingSettingsKeysList)
                    {
                        mSharingPosts[streamKey] = _mDefGenerator.GenerateDefinition<StreamPost>(string.Empty, sharingSettingsArray[streamKey]);
                    }

                    AJSValue activityStoryArray = property["activity_story"];
                    List<string> activityStoryKeysList = activityStoryArray.GetPropertyNames();

                    foreach (string streamKey in activityStoryKeysList)
                    {
                        mActivityStories[streamKey] = _mDefGenerator.GenerateDefinition<ActivityStory>(streamKey, activityStoryArray[streamKey]);
                    }
                }
                else if (propertyKey == "events")
                {
                    // Events are stored only in this dictionary, not in mDefs, so GetDefinition
                    // never returns them. Quests are attached to events after all keys are parsed.
                    Events = new Dictionary<string, EventDefinition>();
                    var eventsKeys = property.GetPropertyNames();
                    foreach (var key in eventsKeys)
                    {
                        var def = _mDefGenerator.GenerateDefinition<EventDefinition>(key, property[key]);
                        Events[key] = def;
                    }
                }
                else if (propertyKey == "pricepoint_settings")
                {
                    PricepointSettings = _mDefGenerator.GenerateDefinition<PricepointSettingsDefinition>(propertyKey, property);
                }
                else if (propertyKey == "currency")
                {
                    CurrencySettings = _mDefGenerator.GenerateDefinition<CurrencyDefinition>(propertyKey, property);
                }
                else if (propertyKey == "archipelagos")
                {
                    // Archipelagos likewise stay out of mDefs and are reachable only through the
                    // Archipelagos property.
                    var defKeys = property.GetPropertyNames();
                    mArchipelagos = new Dictionary<string, ArchipelagoDefinition>();

                    foreach (var key in defKeys)
                    {
                        mArchipelagos.Add(key, _mDefGenerator.GenerateDefinition<ArchipelagoDefinition>(key, property[key]));
                    }
                }
            }

            // Children of "dlf" are dispatched by exact name, and names with no case are ignored.
            // Static tables set here are shared across instances.
            if (propertyKey == "dlf")
            {
                var dlfKeys = property.GetPropertyNames();
                foreach (var key in dlfKeys)
                {
                    var def = property[key];
                    switch (key)
                    {
                        case "skills":
                            DLFSkillsDefinition = new DLFSkillsDefinition(null, def, _mDefGenerator);
                            break;
                        case "super_skills":
                            DLFSuperSkillsDefinition = new DLFSuperSkillsDefinition(null, def, _mDefGenerator);
                            break;
                        case "dlf_common":
                            DLFCommonDefinition = new DLFCommonDefinition(null, def, _mDefGenerator);
                            break;
                        case "rare_power_defs":
                            RareBasePowerTableDefinition = new DLFRareBasePowerTableDefinitions(null, def, _mDefGenerator);
                            break;
                        case "rangs":
                            DragonRangsTableDefinition = new DLFDragonRanksTableDefinitions(null, def, _mDefGenerator);
                            break;
                        case "dragon_hp_modifiers_defs":
                            DragonHPModifiersTableDefinition = new DLFDragonHPModifiersTableDefinitions(null, def, _mDefGenerator);
                            break;
                        case "skills_upgrage_cost_table":
                            SkillsUpgradesDefinition = new DLFSkillsUpgradeCostDefinition(null, def, _mDefGenerator);
                            break;
                        case "slots_number_requirement":
                            DragonSlotsAvailabilityDefinition = new DLFSlotsAvailabilityDefinition(null, def, _mDefGenerator);
                            break;
                        case "dragon_buffs":
                            DLFDragonBuffsDefinition = new DLFDragonBuffsDefinition(null, def, _mDefGenerator);
                            break;
                        case "armor_merge":
                            DLFArmorMergeCosts = new Dictionary<Rarity, CostDefinition>();
                            var costs = def.GetPropertyNames();
                            foreach (var rarity in costs)
                            {
                                // Each child name is parsed into a Rarity, and its "cost" object
                                // becomes the merge cost. Two names that parse to the same Rarity
                                // leave the later one in the dictionary.
                                DLFArmorMergeCosts[RarityTools.FromString(rarity)] = new CostDefinition(rarity, def[rarity]["cost"], _mDefGenerator);
                            }
                            break;
                    }
                }
            }

            // Each recognised child of "dragon_tokens" rebuilds its own dictionary from scratch.
            // Add throws if a child name repeats within one group.
            if (propertyKey == "dragon_tokens")
                {
                    var dlfKeys = property.GetPropertyNames();
                    foreach (var key in dlfKeys)
                    {
                        if (key == "dragon_group")
                        {
                            DragonGroups = new Dictionary<string, DragonGroupDefinition>();
                            AJSValue dragonGroupArray = property[key];
                            var dlfkeys = dragonGroupArray.GetPropertyNames();
                            foreach (var dlfkey in dlfkeys)
                            {
                                // Groups, bonuses and conditions are constructed straight from
                                // their script values, without the generator, and keyed by child
                                // name.
                                DragonGroupDefinition dragonGroup = new DragonGroupDefinition(dragonGroupArray[dlfkey]);
                                DragonGroups.Add(dlfkey, dragonGroup);
                            }
                        }

                        if (key == "tokens_map")
                        {
                            TokensMap = new Dictionary<string, TokenMapDefinition>();
                            AJSValue tokensMapArray = property[key];
                            var dlfkeys = tokensMapArray.GetPropertyNames();
                            foreach (var dlfkey in dlfkeys)
                            {
                                TokenMapDefinition tokenMap = new TokenMapDefinition(dlfkey, tokensMapArray[dlfkey]);
                                TokensMap.Add(dlfkey, tokenMap);
                            }
                        }

                        if (key == "token_bonuses")
                        {
                            TokenBonuses = new Dictionary<string, TokenBonusDefinition>();
                            AJSValue tokenBonusesArray = property[key];
                            var dlfkeys = tokenBonusesArray.GetPropertyNames();
                            foreach (var dlfkey in dlfkeys)
                            {
                                TokenBonusDefinition tokenBonus = new TokenBonusDefinition(tokenBonusesArray[dlfkey]);
                                TokenBonuses.Add(dlfkey, tokenBonus);
                            }
                        }

                        if (key == "token_conditions")
                        {
                            TokenConditions = new Dictionary<string, TokenConditionDefinition>();
                            AJSValue tokenConditionsArray = property[key];
                            var dlfkeys = tokenConditionsArray.GetPropertyNames();
                            foreach (var dlfkey in dlfkeys)
                            {
                                TokenConditionDefinition tokenBonus = new TokenConditionDefinition(tokenConditionsArray[dlfkey]);
                                TokenConditions.Add(dlfkey, tokenBonus);
                            }
                        }

                        if (key == "tokens")
                        {
                            // Assigning Tokens replaces the lazy cache, so later reads return this
                            // dictionary and never scan mDefs for TokenDefinition entries.
                            Tokens = new Dictionary<string, TokenDefinition>();

                            AJSValue tokenDefinition = property[key];
                            var tokenDefinitionkeys = tokenDefinition.GetPropertyNames();
                            foreach (var tokenDefinitionkey in tokenDefinitionkeys)
                            {
                                // The token entries sit one level deeper, under "tokens" inside
                                // "tokens". For {tokens:{tokens:{t1:…, t2:…}}}, the result is
                                // Tokens holding t1 and t2. Other children of the outer "tokens"
                                // object are skipped.
                                if (tokenDefinitionkey == "tokens")
                                {
                                    AJSValue tokensArray = property[tokenDefinitionkey];
                                    var dlfkeys = tokensArray["tokens"].GetPropertyNames();
                                    foreach (var dlfkey in dlfkeys)
                                    {
                                        TokenDefinition tokenBonus = new TokenDefinition(tokensArray["tokens"][dlfkey]);
                                        Tokens.Add(dlfkey, tokenBonus);
                                    }
                                }
                            }
                        }
                    }
                }

            if (propertyKey == "random_dragons_eggs")
            {
                // Built from the whole property, with no generator and no id.
                RandomEggs = new RandomEggsDefinition(property);
            }
        }

        // This runs after every key is parsed, so farms can reference crops defined anywhere. Crop
        // ids that are unregistered, or registered as something other than a CropDefinition, are
        // silently dropped before SetCrops.
        foreach (var defPair in mDefs.Values)
        {
            // setup farms
            {
                var farmDefinition = defPair as FarmDefinition;
                if (farmDefinition != null)
                {
                    List<CropDefinition> cropDefinitions = new List<CropDefinition>();
                    foreach (var cropTypeId in farmDefinition.CropIds)
                    {
                        if (!mDefs.ContainsKey(cropTypeId))
                            continue;

                        var cropDefinition = mDefs[cropTypeId] as CropDefinition;
                        if (cropDefinition != null)
                            cropDefinitions.Add(cropDefinition);
                    }
                    farmDefinition.SetCrops(cropDefinitions);
                }
            }
        }
        // Links upgrade targets and island item definitions by id. GetDefinition<T> throws when an
        // id is unregistered and raises InvalidCastException when the entry is not a
        // MapObjectDefinition.
        foreach (var defPair in mDefs.Values)
        {
            if (defPair is MapObjectDefinition)
            {
                var mapObjectDefinition = defPair as MapObjectDefinition;
                if (mapObjectDefinition.UpgradeTypeId != null)
                {
                    mapObjectDefinition.UpgradeTypeDef = this.GetDefinition<MapObjectDefinition>(mapObjectDefinition.UpgradeTypeId);
                }
            }

            if (defPair is IslandDefinition)
            {
                var islandDefinition = defPair as IslandDefinition;
                // Only island items with a non-null ItemType are linked. Items without one keep
                // whatever Definition they already had.
                foreach (var itemDefinition in islandDefinition.Items)
                {
                    if (itemDefinition.ItemType != null)
                    {
                        itemDefinition.Definition = this.GetDefinition<MapObjectDefinition>(itemDefinition.ItemType);
                    }
                }
            }
        }
        // Reading Quests here builds its cache. Each quest whose EventId names a parsed event is
        // added to that event by TypeId, and quests naming an unknown event are skipped.
        foreach (var questDefinition in this.Quests)
        {
            EventDefinition eventDefinition;
            if (questDefinition.EventId != null && Events.TryGetValue(questDefinition.EventId, out eventDefinition))
            {
                eventDefinition.AddQuest(questDefinition.TypeId);
            }
        }

        //заповнюється мапа доступних після досягнення рівня предметів
        mNewItemsAvailable = new Dictionary<int, List<string>>();
        // Both indexes are rebuilt here so they reflect every definition registered above,
        // including resources, armors and amulets.
        mMapItemsTypes = new Dictionary<string, List<string>>();


        // The type index stores dictionary keys, while the level index below stores TypeId values.
        foreach (var defPair in mDefs)
        {
            //filling up map item type data
            if (defPair.Value is MapObjectDefinition)
            {
                var mapItemType = (defPair.Value as MapObjectDefinition).MapItemType;

                if (!string.IsNullOrEmpty(mapItemType))
                {
                    if (!mMapItemsTypes.ContainsKey(mapItemType))
                        mMapItemsTypes[mapItemType] = new List<string>();

                    // Items keep mDefs enumeration order within their type group. A null or empty
                    // MapItemType keeps an item out of the index.
                    mMapItemsTypes[mapItemType].Add(defPair.Key);
                }
            }

            //filling up level item avalible data

            if (!(defPair.Value is ObjectDefinition)) continue;
            // Only ObjectDefinition entries with restrictions reach the level index. Resources or
            // other BaseDefinition types without restrictions are skipped.
            IRestrictionsDefinition restrictions = (defPair.Value as ObjectDefinition).Restrictions;

            if (restrictions == null) continue;

            var minLevel = restrictions.MinAvailableLevel;

            // A null MinAvailableLevel becomes 0 and is skipped along with negatives. For example,
            // an item with MinAvailableLevel 5 is appended to the list under key 5, and one with
            // no level is never indexed.
            if (minLevel.GetValueOrDefault() <= 0) continue;

            if (!mNewItemsAvailable.ContainsKey(minLevel.GetValueOrDefault()))
            {
                mNewItemsAvailable.Add(minLevel.GetValueOrDefault(), new List<string>());
            }

            mNewItemsAvailable[minLevel.GetValueOrDefault()].Add(defPair.Value.TypeId);
        }
    }

    /// <summary>
    /// Iterator method, so nothing runs until the caller enumerates. At that point, Events is
    /// copied into a key array sorted with the default string comparer, and only events active at
    /// the given time are yielded, in key order.
    /// </summary>
    public IEnumerable<EventDefinition> GetEvents(double time)
    {
        var keys = Events.Keys.ToArray();
        Array.Sort(keys);
        foreach (var eventKey in keys)
        {
            var evt = Events[eventKey];
            if (!evt.IsActive(time))
            {
                continue;
            }
            yield return evt;
        }
    }

    /// <summary>
    /// Returns the first event, in sorted key order, that is active now, allowed for the player's
    /// level, and has at least one map item override, or null. The query goes through the
    /// Definitions held by IDataCenter rather than through this instance.
    /// </summary>
    public EventDefinition GetFirstActiveEvent()
    {
        var time = _container.Use<ITimeProvider>().GetTime();
        //здесь учитывается, что ивенты отсортированны по убыванию приоритета, а скидка за ИАП точно есть только в них
        var evt = _container.Use<IDataCenter>().Definitions.GetEvents(time)
           .Where(x => _container.Use<IDataCenter>().Definitions.IsEventAllowed(x.TypeId, Locator.Player.Level))
            .FirstOrDefault(x => x.MapItemOverrides.Count > 0);
        return evt;
    }

    /// <summary>
    /// Starts from the definition's own Buyable flag. GetDefinition&lt;T&gt; throws for unknown
    /// ids. The override kept is from the last active event, in key order, that lists this typeId,
    /// and its Buyable replaces the base value only when set. If events "a" and "b" both override
    /// the item and "b" leaves Buyable null, the base value is returned. No level check applies
    /// here.
    /// </summary>
    public bool IsBuyable(string typeId)
    {
        var result = GetDefinition<ObjectDefinition>(typeId).Buyable;
        var time = _container.Use<ITimeProvider>().GetTime();
        EventDefinition.MapItemOverrideDefinition overrideDef = null;

        foreach (var evt in GetEvents(time))
        {
            if (evt.MapItemOverrides.ContainsKey(typeId))
                overrideDef = evt.MapItemOverrides[typeId];
        }

        if (overrideDef != null && overrideDef.Buyable != null)
            result = overrideDef.Buyable.Value;

        return result;
    }

    /// <summary>
    /// Non-dragon definitions return false without touching RandomEggs. Dragons are matched by
    /// TypeId against every random egg entry.
    /// </summary>
    public bool IsRandomEgg(IBaseDefinition def)
    {
        if (def is DragonDefinition)
        {
            var rnd = RandomEggs.eggs.Values.FirstOrDefault(egg => egg.TypeId == def.TypeId);
            if (rnd != null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Picks the override the same way IsBuyable does, keeping the last active event in key order
    /// that lists this typeId.
    /// </summary>
    public EventDefinition.BuyCostValue GetMapItemBuyCost(string typeId)
    {
        var result = GetDefinition<ObjectDefinition>(typeId).BuyCost;
        var time = _container.Use<ITimeProvider>().GetTime();
        EventDefinition eventWithOverride = null;
        EventDefinition.MapItemOverrideDefinition overrideDef = null;

        foreach (var evt in GetEvents(time))
        {
            //здесь может быть найден только один ивент поскольку одновременность ивентов не поддерживается
            if (evt.MapItemOverrides.ContainsKey(typeId))
            {
                overrideDef = evt.MapItemOverrides[typeId];
                eventWithOverride = evt;
            }
        }

        // The cost type becomes Event only when the override actually sets BuyCost. EventDef is
        // still filled whenever any active event overrides the item, even if that override leaves
        // the cost unchanged.
        var valueType = EventDefinition.BuyCostValue.Type.Normal;

        if (overrideDef != null && overrideDef.BuyCost != null)
        {
            valueType = EventDefinition.BuyCostValue.Type.Event;
            result = overrideDef.BuyCost;
        }

        return new EventDefinition.BuyCostValue()
        {
            CostType = valueType,
            CostValue = result,
            EventDef = eventWithOverride
        };
    }

    /// <summary>
    /// Lenient lookup that logs and returns null for an unknown id, unlike the generic overload,
    /// which throws. A null id makes the dictionary lookup throw ArgumentNullException.
    /// </summary>
    public BaseDefinition GetDefinition(string id)
    {
        var def = mDefs.ContainsKey(id) ? mDefs[id] : null;
        if (def == null)
        {
            DebugLogs.D.Log("Common", $"Not found definition with id {id}");
        }

        return def;
    }

    public bool HasDefinition(string id)
    {
        return mDefs.ContainsKey(id);
    }

    /// <summary>
    /// Strict lookup. It throws for an unknown id, and the cast throws InvalidCastException when
    /// the stored definition is not a T. CreateDefinitions uses this overload to link upgrades and
    /// island items.
    /// </summary>
    public virtual T GetDefinition<T>(string id) where T : BaseDefinition
    {
        if (!mDefs.ContainsKey(id))
            throw new Exception($"Nonexistent def '{id}'");
        return (T)mDefs[id];
    }

    /// <summary>
    /// Linear search over the cached Dragons list by TypeId. It returns null when nothing matches.
    /// </summary>
    public DragonDefinition GetDragonDefinition(string typeId)
    {
        foreach (var dragon in Dragons)
        {
            if (dragon.TypeId == typeId)
                return dragon;
        }
        return null;
    }

    /// <summary>
    /// Returns only the items unlocked at exactly this level, not at lower ones, or a new empty
    /// list. The stored list itself is returned, so changes made by the caller affect later calls.
    /// </summary>
    public List<string> GetNewItemsAvailable(int playerLevel)
    {
        if (!mNewItemsAvailable.ContainsKey(playerLevel))
            return new List<string>();
        return mNewItemsAvailable[playerLevel];
    }

    /// <summary>
    /// ToString gives the member name with no conversion of word breaks, so a member named LevelUp
    /// looks up "levelup", not "level_up". A missing key throws KeyNotFoundException, unlike
    /// GetActivityStory.
    /// </summary>
    public StreamPost GetStreamDefinition(StreamReason streamReason)
    {
        string shareReason = streamReason.ToString().ToLower();

        return mSharingPosts[shareReason];
    }

    /// <summary>
    /// Uses the same lowercased-name key as GetStreamDefinition, but returns null when no story
    /// exists for it.
    /// </summary>
    public ActivityStory GetActivityStory(StreamReason streamReason)
    {
        string shareReason = streamReason.ToString().ToLower();

        if (!mActivityStories.ContainsKey(shareReason))
            return null;
        
        return mActivityStories[shareReason];
    }

    /// <summary>
    /// An event counts as allowed only if it is known, active at the current time, and its MinLevel
    /// is at most the player's level. Unknown ids return false.
    /// </summary>
    public bool IsEventAllowed(string eventTypeId, int playerLevel)
    {
        var time = _container.Use<ITimeProvider>().GetTime();

        if (Events.ContainsKey(eventTypeId))
        {
            var def = Events[eventTypeId];
            if (def.IsActive(time) && def.MinLevel <= playerLevel)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A null id throws. Otherwise the first pack with a matching TypeId is checked against the
    /// current time and player level, and an unknown pack returns false.
    /// </summary>
    public bool IsPackAllowed(string packTypeId, int playerLevel)
    {
        if (packTypeId == null)
            throw new ArgumentNullException(nameof(packTypeId));

        var packDef = PacksDefinition.Packs.FirstOrDefault(x => x.TypeId == packTypeId);
        if (packDef == null)
            return false;

        var time = _container.Use<ITimeProvider>().GetTime();

        if (packDef.IsActive(time) && packDef.MinLevel <= playerLevel)
        {
            return true;
        }

        return false;
    }

    //returns event, that overrides behaviour ofspecified def
    private EventDefinition.MapItemOverrideDefinition GetMapItemOverride(ObjectDefinition def)
    {
        //include HiddenEvents in case they are triggered, but level has not met requirement
        foreach (var evt in Events.Values.Where(x => x.IsActive(_container.Use<ITimeProvider>().GetTime())))
        {
            // Events are visited in dictionary order, not sorted, and the first active one that
            // meets the player's level and overrides this def wins. This differs from IsBuyable
            // and GetMapItemBuyCost, which skip the level check and keep the last match in sorted
            // order.
            if (evt.MinLevel <= Locator.Player.Level && evt.MapItemOverrides.ContainsKey(def.TypeId))
                return evt.MapItemOverrides[def.TypeId];
        }
        return null;
    }

    /// <summary>
    /// Returns the effective minimum level, not a flag. It starts from the restriction's level, or
    /// 0 if there is none, and an override with MinAvailableLevel set replaces it. For example,
    /// restriction 10 with override 3 gives 3, and with no override it gives 10.
    /// </summary>
    public int IsDefMinLevelRestrict(ObjectDefinition def)
    {
        var minlevel = 0;
        if (def.Restrictions != null)
            minlevel = def.Restrictions.MinAvailableLevel.GetValueOrDefault();

        var mapOverride = GetMapItemOverride(def);
        if (mapOverride != null && mapOverride.MinAvailableLevel.HasValue)
            minlevel = mapOverride.MinAvailableLevel.Value;

        return minlevel;
    }
}
