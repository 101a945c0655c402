/*
 * Decides how each market entry is shown: whether it is visible at the player's level, whether it
 * can be bought (and, if not, a DisableCode and a localized reason), how many copies exist against
 * a cap, and whether it counts as new. CheckForAvailable is the core check and combines level,
 * count caps, required buildings and island state. IsElementNew builds on CheckForAvailable and on
 * label and seen-item data, and the new-item counters call IsElementNew for each market type id.
 * Every query reads live state from IDataCenter's ModelsPool and Definitions, so results change as
 * the map and the player level change.
 */
using System.Collections.Generic;
using System.Linq;

public class MarketHelper : ServiceBase, IMarketHelper
{
    /// <summary>
    /// Entries with no restrictions or no minimum show level are always visible; otherwise the
    /// player level must be at least MinShowLevel, so level 5 against a minimum of 5 shows the
    /// entry.
    /// </summary>
    public bool CheckForShow(ObjectDefinition definition)
    {
        if (definition.Restrictions == null || !definition.Restrictions.MinShowLevel.HasValue)
        {
            return true;
        }

        var minShowLevel = definition.Restrictions.MinShowLevel;
        return minShowLevel.HasValue && !(Use<IDataCenter>().PlayerModel.Level < minShowLevel.Value);
    }

    /// <summary>
    /// Returns true only when a cap could be worked out and fills the current count and the cap;
    /// false leaves both at 0.
    /// </summary>
    public bool GetMaxCountForElement(ObjectDefinition definition, out int objectCount, out int maxObjectCount)
    {
        objectCount = 0;
        maxObjectCount = 0;

        // Amplifiers are capped across their whole upgrade line; when the line has no cap, the
        // method moves on to the map-object check below.
        if (definition as AmplifierDefinition != null)
        {
            var countRestriction = GetUpgradeLineMaxBuilds(definition.TypeId);
            if (countRestriction != null)
            {
                maxObjectCount = countRestriction.Value;
                objectCount = GetUpgradeLineObjectCount(definition.TypeId);
                return true;
            }
        }

        var mapDef = definition as MapObjectDefinition;
        if (mapDef != null && mapDef.MapItemType != null)
        {
            objectCount = this.Use<IDataCenter>().ModelsPool.NumObjectsOfMapType(definition.TypeId);
            // The level-based cap for the map item type is tried first, and a result of -1 falls
            // back to the definition's own MaxBuilds.
            maxObjectCount = Use<IDataCenter>().Definitions.LevelItemsCount.MaxAmount(mapDef.MapItemType, Use<IDataCenter>().PlayerModel.Level);
            if (maxObjectCount == -1)
            {
                if (mapDef.Restrictions != null && mapDef.Restrictions.MaxBuilds != null)
                {
                    maxObjectCount = (int) mapDef.Restrictions.MaxBuilds;
                }
            }

            // With no MaxBuilds either the cap stays -1, so the result is false even though
            // objectCount was filled.
            return maxObjectCount > 0 && objectCount > -1;
        }

        return false;
    }

    /// <summary>
    /// Returns false on the first required building type that has no available instance, reporting
    /// that type and the definition's description; true means every requirement is met.
    /// </summary>
    public bool CheckForNeedBuildings(ObjectDefinition definition, out string description, out string firstElementNeed)
    {
        firstElementNeed = null;
        description = string.Empty;
        if (definition.Restrictions == null || definition.Restrictions.NeedBuildings == null)
        {
            return true;
        }
        IGameObjectsPool mapModel = Use<IDataCenter>().ModelsPool;
        IGameObjectsPool gameObjectsModel = Use<IDataCenter>().ModelsPool;

        // If an object built from this very definition already exists, requirements are treated as
        // satisfied and no type is checked.
        if (FindObjectOnMapByDefinition(definition))
            return true;

        foreach (var type in definition.Restrictions.NeedBuildings)
        {
            var items = ItemsByType(type);
            // An id counts only when it resolves to a model whose IsAvailable returns true; an id
            // with no model is skipped.
            var hasrequirement = items.Any(id =>
                                           {
                                               IObjectModel mod = gameObjectsModel.GetObjectModel(id) ?? mapModel.GetObjectModel(id);
                                               return mod != null && mod.IsAvailable();
                                           });
            if (hasrequirement)
                continue;
            firstElementNeed = type;
            description = definition.Restrictions.NeedsBuildingDescription;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks map object models first, matching Definition, and then all object models, matching
    /// DefinitionBase.
    /// </summary>
    private bool FindObjectOnMapByDefinition(ObjectDefinition def)
    {
        IObjectModel found = Use<IDataCenter>().ModelsPool.GetObjects<MapObjectModel>().FirstOrDefault(a => a.Definition == def) ??
                             Use<IDataCenter>().ModelsPool.GetObjects<IObjectModel>(a => a.DefinitionBase == def).FirstOrDefault();
        if (found != null)
            return true;
        return false;
    }

    /// <summary>
    /// Map item types are looked up through map objects, and any other type id through the plain
    /// item list.
    /// </summary>
    private IEnumerable<int> ItemsByType(string type)
    {
        return this.Use<IDataCenter>().ModelsPool.IsMapItemType(type) ? this.Use<IDataCenter>().ModelsPool.GetMapObjectsOfMapItemType(type) : this.Use<IDataCenter>().ModelsPool.GetItemsIdByType(type);
    }

    /// <summary>
    /// Applies only to the island type "a2_island1", and only while a breeding cave or nursery sits
    /// on an "a2_island2" island; buildingName is the definition name of the first such building.
    /// </summary>
    public bool NeedToMoveBuildingsToBuy(ObjectDefinition definition, out string buildingName)
    {
        buildingName = string.Empty;
        var islandDef = definition as IIslandDefinition;
        if (islandDef == null || islandDef.TypeId != "a2_island1")
        {
            return false;
        }

        var needToMoveBuildings = GetNeedToMoveBuildings().ToList();
        if (needToMoveBuildings.Count == 0)
        {
            return false;
        }

        int buildingId = needToMoveBuildings.First();
        var buildingTypeId = Use<IDataCenter>().ModelsPool.GetItemTypeById(buildingId);
        var buildingDefinition = (ObjectDefinition) Use<IDataCenter>().Definitions.GetDefinition(buildingTypeId);
        buildingName = buildingDefinition.Name;
        return true;
    }

    /// <summary>
    /// Gathers breeding caves first and then nurseries of each type in Constants.NurseryTypes, and
    /// keeps those whose island model has TypeId "a2_island2".
    /// </summary>
    public IEnumerable<int> GetNeedToMoveBuildings()
    {
        var buildings = new List<int>();
        var dataCenter = Use<IDataCenter>();

        var allStones = dataCenter.ModelsPool.GetItemsIdByType("breeding_cave");
        var allNurseries = new List<int>();
        foreach (var type in Constants.NurseryTypes)
        {
            var ids = dataCenter.ModelsPool.GetItemsIdByType(type);
            allNurseries.AddRange(ids);
        }

        foreach (var buildingId in  allStones.Concat(allNurseries))
        {
            var islandId = Use<ISharedLogicQuery>().Map.GetIslandByItemId(buildingId);
            var islandModel = Use<IDataCenter>().ModelsPool.GetObjectModel(islandId);
            if (islandModel.TypeId == "a2_island2")
            {
                buildings.Add(buildingId);
            }
        }

        return buildings;
    }

    /// <summary>
    /// Null when the definition has no restrictions or no MaxBuilds.
    /// </summary>
    private int? GetSingleDefMaxBuilds(ObjectDefinition definition)
    {
        if (definition.Restrictions != null)
        {
            if (definition.Restrictions.MaxBuilds != null)
            {
                return definition.Restrictions.MaxBuilds.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the definition's own MaxBuilds and otherwise the first one found in its upgrade line.
    /// Example: "a" has none and its line is a, b, c, where b caps at 3 and c at 4; the result is
    /// 3.
    /// </summary>
    private int? GetUpgradeLineMaxBuilds(string typeId)
    {
        var definitions = Use<IDataCenter>().Definitions;
        int? res = GetSingleDefMaxBuilds(definitions.GetDefinition<ObjectDefinition>(typeId));
        if (!res.HasValue && definitions.MapItemUpgrades.ContainsKey(typeId))
        {
            // The line listed for typeId includes typeId itself, which was already checked above.
            foreach (var item in definitions.MapItemUpgrades[typeId])
            {
                if (item == typeId)
                {
                    continue;
                }

                // skipping itself
                res = GetSingleDefMaxBuilds(definitions.GetDefinition<ObjectDefinition>(item));
                if (res != null)
                {
                    break;
                }
            }
        }

        return res;
    }

    /// <summary>
    /// Counts placed items of this type plus every other type in its upgrade line; with 2 of "a"
    /// and 1 of "b" the result is 3, so a line cap of 3 blocks another build.
    /// </summary>
    private int GetUpgradeLineObjectCount(string typeId)
    {
        var definitions = Use<IDataCenter>().Definitions;
        var poll = Use<IDataCenter>().ModelsPool;
        int res = poll.GetItemsIdByType(typeId).Count;
        if (definitions.MapItemUpgrades.ContainsKey(typeId))
        {
            foreach (var item in definitions.MapItemUpgrades[typeId])
            {
                if (item != typeId)
                {
                    res += poll.GetItemsIdByType(item).Count;
                }
            }
        }

        return res;
    }

    /// <summary>
    /// The checks run in priority order and the first failure wins: level, then count caps, then
    /// required buildings. Island checks run last and can replace an earlier count failure.
    /// description carries the localized reason, or stays empty when the result is DisableCode.No.
    /// </summary>
    public DisableCode CheckForAvailable(ObjectDefinition definition, out string description)
    {
        description = string.Empty;
        DisableCode res = DisableCode.No;

        // Computed before the restrictions branch because definitions without restrictions also
        // use it below.
        bool restrictionCount = CheckForCountRestrictions(definition);

        if (definition.Restrictions != null)
        {
            bool restrictionMaxBuildsRes = true;
            string firstElementNeed;
            bool restrictionNeed = CheckForNeedBuildings(definition, out description, out firstElementNeed);

            // upgrades
            var lineMaxBuilds = GetUpgradeLineMaxBuilds(definition.TypeId);
            // The line cap must be strictly greater than the count: cap 3 with 3 built fails.
            if (lineMaxBuilds != null)
            {
                int lineObjectCount = GetUpgradeLineObjectCount(definition.TypeId);
                restrictionMaxBuildsRes = lineMaxBuilds.Value > lineObjectCount;
            }

            // The build is blocked only when the player level is below the minimum; a minimum
            // equal to the level passes.
            int minLevelForBuild = Locator.Def.IsDefMinLevelRestrict(definition);
            bool restrictionLevel = minLevelForBuild > Locator.Player.Level;
            if (restrictionLevel)
            {
                description = string.Format(Locale.Instance.GetString("level_need"), minLevelForBuild);
                res = DisableCode.Lvel;
            }
            else if (!restrictionMaxBuildsRes || !restrictionCount)
            {
                description = Locale.Instance.GetString("max_map_item_type_count_reached");
                res = DisableCode.MaxElementCountReached;
            }
            else if (!restrictionNeed)
            {
                res = DisableCode.MapItem;
            }

            // Any restriction failure returns here, so the island checks below apply only when the
            // restriction checks pass or when there are no restrictions.
            if (res != DisableCode.No)
            {
                return res;
            }
        }

        // A count failure for a definition without restrictions reports the cap as reached.
        if (!restrictionCount)
        {
            // Reached only when the restrictions branch reported no failure.
            description = Locale.Instance.GetString("max_map_item_type_count_reached");
            res = DisableCode.MaxElementCountReached;
        }

        if (definition is IslandDefinition)
        {
            var defs = Use<IDataCenter>().Definitions;
            // While any island is being summoned, an island type that has no instance yet is
            // blocked.
            bool anyIslandInSummoningMode = IsAnyIslandInSummoningState(defs.Islands);
            if (anyIslandInSummoningMode)
            {
                var ids = Use<IDataCenter>().ModelsPool.GetItemsIdByType(definition.TypeId);
                if (ids.Count == 0)
                {
                    description = Locale.Instance.GetString("no_previous_island");
                    res = DisableCode.Other;
                }
            }

            string buildingName;
            // Checked last, so MoveItem replaces Other or MaxElementCountReached when both apply.
            if (NeedToMoveBuildingsToBuy(definition, out buildingName))
            {
                description = Locale.Get("need_move_building_to_buy_island", buildingName);
                res = DisableCode.MoveItem;
            }
        }

        return res;
    }

    /// <summary>
    /// Only the first model of each island type is checked for the summoned state.
    /// </summary>
    private bool IsAnyIslandInSummoningState(IEnumerable<IslandDefinition> islandDefs)
    {
        foreach (var def in islandDefs)
        {
            var pool = Use<IDataCenter>().ModelsPool;
            List<int> ids = pool.GetItemsIdByType(def.TypeId);
            if (ids.Count > 0)
            {
                var model = (IslandObjectModel) pool.GetObjectModel(ids.First());
                if (model != null && model.IsSummoned())
                {
                    return true;
                }
            }
        }

        return false;
    }

	/// <summary>
	/// For map objects, false means the level cap for the map item type is reached; a cap of -1
	/// means unlimited. Example: 4 built with a cap of 5 passes, and 5 built fails.
	/// </summary>
	public bool CheckForCountRestrictions(ObjectDefinition definition)
	{
		if (definition is MapObjectDefinition)
		{
			int numOfObjects = Use<IDataCenter>().ModelsPool.NumObjectsOfMapType(definition.TypeId);
			// A count of -1 skips the map-object check entirely.
			if (numOfObjects > -1)
			{
			    var definitions = Use<IDataCenter>().Definitions;
				int maxAmount = definitions.LevelItemsCount.MaxAmount((definition as MapObjectDefinition).MapItemType, Use<IDataCenter>().PlayerModel.Level);
			    return maxAmount == -1 || numOfObjects < maxAmount;
			}
		}

        if (definition is IslandDefinition)
        {
            var pool = Use<IDataCenter>().ModelsPool;
            var islands = pool.GetItemsIdByType(definition.TypeId);
            if (islands.Count>0)
            {
                var islandModel = pool.GetObjectModel(islands[0]) as IslandObjectModel;
                // An island type whose first instance has StateId 2 cannot be bought again.
                if (islandModel.StateId == 2)
                {
                    return false;
                }
            }
        }
		return true;
	}

	/// <summary>
	/// Sums the per-category new counts over Constants.MarketCategories, so market types outside
	/// those categories are not counted.
	/// </summary>
	public int GetNewElementsCountForMarket()
	{
		int ret = 0;
		foreach (var category in Constants.MarketCategories)
		{
			int count = NewItemsCountByCategory(category);
			ret += count;
		}

		return ret;
	}

	/// <summary>
	/// Counts new entries over every market type id, whatever their category; unknown ids are
	/// skipped.
	/// </summary>
	public int GetNewElementsCount()
	{
		var count = 0;
        var market = Use<IMarketController>();
        foreach (var typeId in market.MarketElementsTypeIds)
        {
            var def = Use<IDataCenter>().Definitions.GetDefinition<ObjectDefinition>(typeId);

            if (def == null)
            {
                continue;
            }

            if (IsElementNew(def))
            {
                count++;
            }
        }

		return count;
	}

	/// <summary>
	/// Same scan as GetNewElementsCount, but tallies each new entry under its definition's category
	/// in a GameCurrency.
	/// </summary>
	public GameCurrency NewItemsCountByCategory()
	{
		GameCurrency res = new GameCurrency();
		IMarketController market = Use<IMarketController>();
		foreach (string typeId in market.MarketElementsTypeIds)
		{
			var def = this.Use<IDataCenter>().Definitions.GetDefinition<ObjectDefinition>(typeId);
			if (def == null)
			{
				continue;
			}

			if (IsElementNew(def))
			{
			    ++res[def.Category];
			}
		}

		return res;
	}

	/// <summary>
	/// A category with no market entries gives 0.
	/// </summary>
	public int NewItemsCountByCategory(string category)
	{
	    IMarketController market = Use<IMarketController>();
		if (!market.ItemsTypeIdsByCategory.ContainsKey(category))
		{
			return 0;
		}

		int res = 0;
		foreach (string typeId in market.ItemsTypeIdsByCategory[category])
		{
			var def = this.Use<IDataCenter>().Definitions.GetDefinition<ObjectDefinition>(typeId);
			if (def == null)
			{
				continue;
			}

			if (IsElementNew(def))
			{
				res++;
			}
		}

		return res;
	}

	/// <summary>
	/// Null definitions and null type ids count as not new.
	/// </summary>
	public bool IsElementNew(ObjectDefinition definition)
	{
        if (definition == null)
        {
            return false;
        }
        string typeId = definition.TypeId;
		if (typeId == null)
		{
            DebugLogs.D.LogError("Common", "IsElementNew _typeId is null");
			return false;
		}

        string description;
        // An entry is new only if it can be bought right now, is labeled new or not yet seen, is a
        // map object or dragon definition, and is Buyable; this runs the full CheckForAvailable on
        // every call.
        return (CheckForAvailable(definition, out description) == DisableCode.No) && ShouldAddNewLable(definition)
			&& (definition is MapObjectDefinition || definition is DragonDefinition) 
                && definition.Buyable;
	}

	/// <summary>
	/// Never labels during the old tutorial. A "new" market label forces the label even for seen
	/// items; otherwise the label shows until ISeenItems records the type id under its category.
	/// </summary>
	public bool ShouldAddNewLable(BaseDefinition definition)
	{
		if (TutorialModel.InTutorialOld)
		{
			return false;
		}

		IEnumerable<MarketLabelType> labels = GetLabels(definition.TypeId);
		foreach (MarketLabelType label in labels)
		{
			if (label == MarketLabelType.New)
			{
				return true;
			}
		}
		
		return !Use<ISeenItems>().IsSeen(GetCategory(definition), definition.TypeId);
	}

	/// <summary>
	/// Definitions that are not ObjectDefinition fall into the "wealth" category.
	/// </summary>
	public string GetCategory(BaseDefinition def)
	{
		return def is ObjectDefinition ? (def as ObjectDefinition).Category : "wealth";
	}

	/// <summary>
	/// Converts each configured label id for the type, keeping their order.
	/// </summary>
	public IEnumerable<MarketLabelType> GetLabels(string typeId)
	{
		var ids = this.Use<IDataCenter>().Definitions.Market.GetLablesId(typeId);
		var list = new MarketLabelType[ids.Length];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = ConvertToLable(ids[i]);
		}
		
		return list;
	}
	
	/// <summary>
	/// Ids other than sale, new, popular and limited map to New, so an unknown label also makes
	/// ShouldAddNewLable return true.
	/// </summary>
	public MarketLabelType ConvertToLable(string lableId)
	{
		var currLabel = MarketLabelType.New;
		if (lableId == "sale")
		{
			currLabel = MarketLabelType.Sale;
		}
		else if (lableId == "new")
		{
			currLabel = MarketLabelType.New;
		}
		else if (lableId == "popular")
		{
			currLabel = MarketLabelType.Popular;
		}
		else if (lableId == "limited")
		{
			currLabel = MarketLabelType.Limited;
		}
		
		return currLabel;
	}

    /// <summary>
    /// The stored last category is used unless it is "market_sale" while the market defines no
    /// labels; in that case "market_eggs" is used.
    /// </summary>
    public string GetDefaultCategory()
    {
        var category = PlayerPreferences.LastCategory;
        if (!this.Use<IDataCenter>().Definitions.Market.HasLables && category == "market_sale")
            category = "market_eggs";
        return category;
    }

	/// <summary>
	/// Stores the category in PlayerPreferences, where GetDefaultCategory reads it.
	/// </summary>
	public void SetLastCategory(string category)
	{
		PlayerPreferences.LastCategory = category;
	}
}
