/*
 * Registers a set of quest hint handlers with the quest hint pool, each under a string action id,
 * and also publishes this instance through Locator. Each handler gets a string-to-string parameter
 * dictionary and looks up matching map objects, dragon models or definitions. It then selects an
 * object through the navigation service, shows object views through the pool, opens a dialog, or
 * falls back to the market. Handlers that find a target on another archipelago act only from a
 * confirm callback of a yes/no dialog or of the navigation service. Some handlers leave
 * NeedQuestHint, QuestHintCase and Params set after they return. OnContainerSet must run before
 * any handler, because it fills Pool, and handlers missing a required parameter throw Exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DebugLogs;
using Assets.Scripts.Common;
using UnityEngine;

[InstantiateAtRegister]
public class QuestHintAction : ServiceBase, IQuestHintAction
{
    /// <summary>
    /// Lowest dragon level treated as breedable by both breeding hints; for example a level 3
    /// dragon is never sent to a cave by the type hint and falls into the feed or sleeping branches
    /// instead.
    /// </summary>
    public const int MIN_BREED_LEVEL = 4;
    /// <summary>
    /// Action ids; OnContainerSet pairs each one with its handler, so a hint reaches a handler only
    /// through this exact string.
    /// </summary>
    private const string REMOVE_DRAGON_OBSTACLE_HINT_ACTION_ID = "remove_dragon_obstacle";
    private const string REMOVE_OBSTACLE_HINT_ACTION_ID = "remove_obstacle";
    private const string FINISH_REMOVE_OBSTACLE_HINT_ACTION_ID = "finish_remove_obstacle";
    private const string COLLECT_MONEY_HINT_ACTION_ID = "collect_money";
    private const string FEED_DRAGON_HINT_ACTION_ID = "feed_dragon";
    private const string BREED_DRAGON_HINT_ACTION_ID = "breed_dragon";
    private const string UPGRAFE_BUILDING_HINT_ACTION_ID = "upgrade_building";
    private const string MAKE_BUILDING_HINT_ACTION_ID = "make_building";
    private const string PICK_UP_CROP_HINT_ACTION_ID = "pick_up_crop";
    private const string BREEDING_CAVE_DRAGON_TYPE_HINT_ACTION_ID = "breed_cave_dragon_type";
    private const string BREEDING_CAVE_DRAGON_ELEMENT_HINT_ACTION_ID = "breed_cave_dragon_element";
    private const string FINISH_BREED_CAVE_DRAGON_ELEMENT_HINT_ACTION_ID = "finish_breed_cave_dragon_element";
    private const string GET_ESSENCES_HINT_ACTION_ID = "get_essence";
    private const string BREED_DRAGON_ELEMENT_HINT_ACTION_ID = "breed_dragon_element";
    private const string MAKE_CATEGORY_BUILDING_HINT_ACTION_ID = "make_category_building";
    private const string SHOW_SCREEN_HINT_ACTION_ID = "show_screen";
    private const string SHOW_MARKET_ITEM_HINT_ACTION_ID = "show_market_item";
    private const string SHOW_MARKET_CATEGORY_HINT_ACTION_ID = "show_market_category";
    private const string SHOW_WEB_HINT_ACTION_ID = "show_web";
    private const string GO_TO_LEAGUIE_HINT_ACTION_ID = "go_to_league";


    /// <summary>
    /// Keys read from each handler's parameter dictionary; the element_types value is parsed as one
    /// int and used as an element bit mask.
    /// </summary>
    public const string TYPE_ID_PARAM_NAME = "type_id";
    private const string CATEGORY_PARAM_NAME = "category_id";
    public const string ELEMENT_TYPE_PARAM_NAME = "element_types";
    private const string LEVEL_PARAM_NAME = "level";
    private const string COUNT_PARAM_NAME = "count";
    private const string URL_PARAM_NAME = "url";
    private const string PATH_PARAM_NAME = "path";
    private const string FILTER_PARAM_NAME = "filter";

    /// <summary>
    /// Passed as the extra argument to ShowMapObjectView or SelectObject to point at that button on
    /// the selected object.
    /// </summary>
    public const string SPEED_UP_BUTTON_NAME = "SpeedUpBtn";
    public const string UPGRADE_BUTTON_NAME = "UpgradeBtn";
    public const string COLLECT_BUTTON_NAME = "CollectBtn";

    public QuestHintAction()
    {
    }

    /// <summary>
    /// Assigned in OnContainerSet; every market, view and nearest-object call below goes through
    /// it.
    /// </summary>
    public IQuestHintPool Pool { get; set; }

    /// <summary>
    /// Handlers here only ever set this to true; nothing in this class sets it back to false.
    /// </summary>
    public bool NeedQuestHint { get; set; }

    /// <summary>
    /// Set only by the farm searches: case2 for an empty farm that can grow the wanted crop, case1
    /// for the other farm choices.
    /// </summary>
    public QuestHintCases QuestHintCase { get; set; }

    /// <summary>
    /// Replaced wholesale by each handler that sets it, either with the incoming string parameters
    /// converted to object values or with a fresh dictionary holding a single "speedup_dragon" or
    /// "dragonId" entry; branches that do not assign it leave the previous hint's value.
    /// </summary>
    public Dictionary<string, object> Params { get; set; }


    public override void OnContainerSet()
    {
        // The base setup runs first so that Use can resolve services before Pool is fetched and
        // the handlers are registered against it.
        base.OnContainerSet();

        Locator.QuestHintAction = this;
        Pool = Use<IQuestHintPool>();

        Pool.AddAction(REMOVE_DRAGON_OBSTACLE_HINT_ACTION_ID, CleanDragonObstacleHintAction);           // Hint for remove dragon obstacle
        Pool.AddAction(REMOVE_OBSTACLE_HINT_ACTION_ID, CleanObstacleHintAction);                         // Hint for remove simple obstacle
        Pool.AddAction(FINISH_REMOVE_OBSTACLE_HINT_ACTION_ID, FinishCleanObstacleHintAction);            // Hint for finish remove simple obstacle
        Pool.AddAction(COLLECT_MONEY_HINT_ACTION_ID, CollectMoneyHintAction);                            // Hint for collect money in dragon house
        Pool.AddAction(FEED_DRAGON_HINT_ACTION_ID, FeedDragonHintAction);                                // Hint for feed dragon
        Pool.AddAction(BREED_DRAGON_HINT_ACTION_ID, BreedDragonHintAction);                              // Hint for breed dragon
        Pool.AddAction(UPGRAFE_BUILDING_HINT_ACTION_ID, UpgradeBuildingHintAction);                      // Hint for upgrade building
        Pool.AddAction(MAKE_BUILDING_HINT_ACTION_ID, MakeBuildingHintAction);                            // Hint for make building
        Pool.AddAction(PICK_UP_CROP_HINT_ACTION_ID, PickUpCropHintAction);                               // Hint for pick up crop
        Pool.AddAction(BREEDING_CAVE_DRAGON_TYPE_HINT_ACTION_ID, BreedCaveDragonTypeHintAction);        // Hint for breeding cave dragon type
        Pool.AddAction(BREEDING_CAVE_DRAGON_ELEMENT_HINT_ACTION_ID, BreedCaveDragonElementHintAction);  // Hint for breeding cave dragon element
        Pool.AddAction(FINISH_BREED_CAVE_DRAGON_ELEMENT_HINT_ACTION_ID, FinishBreedCaveDragonElementHintAction);  // Hint for finish breeding cave dragon element
        Pool.AddAction(GET_ESSENCES_HINT_ACTION_ID, GetEssenceHintAction);                               // Hint for get essence
        Pool.AddAction(BREED_DRAGON_ELEMENT_HINT_ACTION_ID, BreedElementDragonHintAction);               // Hint for get dragon element
        Pool.AddAction(MAKE_CATEGORY_BUILDING_HINT_ACTION_ID, MakeCategoryBuildingHintAction);           //  Hint for make category buding
        Pool.AddAction(SHOW_SCREEN_HINT_ACTION_ID, ShowScreenAction);                                    // Hint for open screen
        Pool.AddAction(SHOW_MARKET_ITEM_HINT_ACTION_ID, ShowMarketItemAction);                           // Hint for market item
        Pool.AddAction(SHOW_MARKET_CATEGORY_HINT_ACTION_ID, ShowMarketCatogoryAction);                   // Hint for market catogory
        Pool.AddAction(SHOW_WEB_HINT_ACTION_ID, ShowWebAction);                                          // Hint for show web page
        Pool.AddAction(GO_TO_LEAGUIE_HINT_ACTION_ID, GoToLeague);                                        // Go to leaguie
    }

    /// <summary>
    /// Ignores its parameters and always opens the league view of the map screen service.
    /// </summary>
    private void GoToLeague(Dictionary<string, string> _params)
    {
        Container.Use<IScreenMapServices>().ShowLeague();
    }

    /// <summary>
    /// Farm ids on the current archipelago come first in the combined list, so every "first match"
    /// search below prefers a local farm. For example, with local farms [11, 12] and remote farm
    /// [30], the list is [11, 12, 30], and a dialog appears only if 30 is chosen.
    /// </summary>
    private void PickUpCropHintAction(Dictionary<string, string> _params)
    {
        string typeId;
        bool concreteCropType = _params.TryGetValue(TYPE_ID_PARAM_NAME, out typeId);

        List<int> itemIdsThisArch = Use<ISharedLogicQuery>().Map.getItemsByTypeIdOnArch("farm", Use<INavigationService>().CurrentArchipelago);
        List<int> itemIdsOther = Use<ISharedLogicQuery>().Map.getItemsByTypeIdExcludeArch("farm", Use<INavigationService>().CurrentArchipelago);
        List<int> itemIds = itemIdsThisArch.Concat(itemIdsOther).ToList();

        // The string values are boxed to object so that the search can store them directly in
        // Params.
        int hintId = PickUpCropHint(_params.ToDictionary(a => a.Key, a => (object)a.Value), concreteCropType, itemIds, typeId);

        // A result of 0 means no farm was chosen; in that case the search has already opened the
        // market, or it found nothing to show.
        if (hintId != 0)
        {

            if (itemIdsOther.Contains(hintId))
            {
                // The selection runs only from the dialog's OnConfirm handler, not right away.
                ShowDialogNeedTpGoToAnotherArchipelago((a) =>
                {
                    Use<INavigationService>().SelectObject(hintId);
                });
            }
            else
            {
                Use<INavigationService>().SelectObject(hintId);
            }
        }

    }

    /// <summary>
    /// Chooses the search by whether a type_id was given; hintId starts at 0 and stays 0 when
    /// nothing is found.
    /// </summary>
    private int PickUpCropHint(Dictionary<string, object> _params, bool concreteCropType, List<int> itemIds, string typeId)
    {
        int hintId = 0;

        if (concreteCropType)
        {
            hintId = SearchFarmWithConcreteCropType(_params, itemIds, typeId, hintId);
        }
        else
        {
            hintId = SearchAnyFarm(itemIds, hintId);
        }
        return hintId;
    }

    /// <summary>
    /// Returns the first farm whose CropId is 0, meaning it has nothing planted. For example,
    /// CropIds [5, 0, 0] for farms [11, 12, 30] give 12. If every farm is busy, it falls back to
    /// the first farm and sets case1. With no farms at all it opens the Buildings market filtered
    /// to farms and returns 0.
    /// </summary>
    private int SearchAnyFarm(List<int> itemIds, int hintId)
    {
        if (itemIds.Count > 0)
        {
            hintId = itemIds.FirstOrDefault(item =>
            {
                var farm = (Use<IDataCenter>().ModelsPool.GetObjectModel(item) as FarmMapObjectModel);
                if (farm.CropId == 0)
                {
                    hintId = item;
                    return true;
                }
                return false;
            });

            // FirstOrDefault yields 0 when no farm matched, which is why 0 is read as "all farms
            // busy".
            if (hintId == 0)
            {
                hintId = itemIds.FirstOrDefault();
                NeedQuestHint = true;
                QuestHintCase = QuestHintCases.case1;
            }
        }
        else
        {
            Pool.GoToMarket(MarketCategories.Buildings, MarketCategoriesFilters.Farms);
        }
        return hintId;
    }

    /// <summary>
    /// Tries three tiers in order: a farm already growing the crop, then a farm whose definition
    /// can grow it, then the market entry for a farm type that grows it. A later tier runs only
    /// while hintId is still 0.
    /// </summary>
    private int SearchFarmWithConcreteCropType(Dictionary<string, object> _params, List<int> itemIds, string typeId, int hintId)
    {
        hintId = SearchFarmAmongFarmWithGrownFood(_params, itemIds, typeId);

        if (hintId == 0)
        {
            hintId = SerachFarmThereCanGrownFood(_params, itemIds, typeId, hintId);
        }

        if (hintId == 0)
        {
            ShowMarketWithNecessaryFarmType(typeId, hintId);
        }

        return hintId;
    }

    /// <summary>
    /// Picks the first farm definition whose Crops dictionary has the crop's type id as a key. If
    /// no definition lists it, no market opens and the caller ends up with 0.
    /// </summary>
    private void ShowMarketWithNecessaryFarmType(string typeId, int hintId)
    {
        FarmDefinition farmWithNecessaryCrop = Use<IDataCenter>().Definitions.Farms.
            FirstOrDefault(def => def.Crops.ContainsKey(typeId));

        if (farmWithNecessaryCrop != null)
        {
            Pool.GoToMarket(_typeId: farmWithNecessaryCrop.TypeId);
        }
    }

    /// <summary>
    /// Keeps only ids whose model is a farm and whose definition's crop keys include the type id.
    /// Among these it prefers an empty farm, which sets case2 and stores the parameters. Otherwise
    /// it takes the first capable farm with case1 and leaves Params untouched.
    /// </summary>
    private int SerachFarmThereCanGrownFood(Dictionary<string, object> _params, List<int> itemIds, string typeId, int hintId)
    {
        List<int> itemsCanGrowFood = itemIds.FindAll(item =>
        {
            var farm = (Use<IDataCenter>().ModelsPool.GetObjectModel(item) as FarmMapObjectModel);
            if (farm != null && (farm.Definition as FarmDefinition).Crops.Keys.Contains(typeId))
            {
                hintId = item;
                return true;
            }
            return false;
        });

        // When no farm can grow the crop, the incoming hintId is returned, and that value is 0
        // from the caller.
        if (itemsCanGrowFood.Count > 0)
        {
            hintId = itemsCanGrowFood.FirstOrDefault((int item) =>
            {
                var farm = (Use<IDataCenter>().ModelsPool.GetObjectModel(item) as FarmMapObjectModel);
                if (farm.CropId != 0)
                {
                    return false;
                }
                hintId = item;
                Params = _params;
                NeedQuestHint = true;
                QuestHintCase = QuestHintCases.case2;
                return true;
            });

            // All capable farms are already planted, so the first one is hinted instead, and the
            // case switches to case1.
            if (hintId == 0)
            {
                hintId = itemsCanGrowFood.FirstOrDefault();
                NeedQuestHint = true;
                QuestHintCase = QuestHintCases.case1;
            }
        }
        return hintId;
    }

    /// <summary>
    /// For each planted farm, it resolves the crop model by CropId and compares that model's
    /// definition type id with the wanted type. The first match sets case1 and stores the
    /// parameters, and 0 means no farm is growing it.
    /// </summary>
    private int SearchFarmAmongFarmWithGrownFood(Dictionary<string, object> _params, List<int> itemIds, string typeId)
    {
        int hintId;
        hintId = itemIds.FirstOrDefault(item =>
        {
            var farm = (Use<IDataCenter>().ModelsPool.GetObjectModel(item) as FarmMapObjectModel);
            if (farm.CropId != 0)
            {
                string farmedCropTypeId = Use<IDataCenter>().ModelsPool.GetObjectModel(farm.CropId).DefinitionBase.TypeId;

                if (typeId == farmedCropTypeId)
                {
                    hintId = item;
                    Params = _params;
                    NeedQuestHint = true;
                    QuestHintCase = QuestHintCases.case1;
                    return true;
                }
            }
            return false;
        });
        return hintId;
    }

    /// <summary>
    /// Requires type_id. It shows every object of that type in the HasRequirements or
    /// ReadyForBuilding state; when there are none, it opens the market at that type.
    /// </summary>
    private void MakeBuildingHintAction(Dictionary<string, string> _params)
    {
        string typeId;

        if (!_params.TryGetValue(TYPE_ID_PARAM_NAME, out typeId))
        {
            throw new Exception("No type id for MakeBuildingHintAction");
        }

        var query = new ObjectViewQuery();
        query.GetMapObjects().WithTypeId(typeId).WithStates(MapObject.State.HasRequirements, MapObject.State.ReadyForBuilding);

        if (query.Result.Count > 0)
        {
            Pool.ShowMapObjectView(query.Result, true);
        }
        else
        {
            Pool.GoToMarket(null, null, typeId);
        }
    }

    /// <summary>
    /// Requires type_id and reads UpgradeTypeId from that type's definition. If an object of the
    /// upgrade type already exists in the HasRequirements or ReadyForBuilding state, it is shown.
    /// Otherwise the first object of the original type is shown with the upgrade button if it can
    /// be upgraded, and failing that the market opens at the upgrade type.
    /// </summary>
    private void UpgradeBuildingHintAction(Dictionary<string, string> _params)
    {
        string typeId;

        if (!_params.TryGetValue(TYPE_ID_PARAM_NAME, out typeId))
        {
            throw new Exception("No type id for UpgradeBuildingHintAction");
        }

        var query = new ObjectViewQuery();
        string upgradeTypeId = query.Definitions.GetDefinition<MapObjectDefinition>(typeId).UpgradeTypeId;
        query.GetMapObjects().WithTypeId(upgradeTypeId).WithStates(MapObject.State.HasRequirements, MapObject.State.ReadyForBuilding);


        if (query.Result.Count > 0)
        {
            Pool.ShowMapObjectView(query.Result, true);
        }
        else
        {
            // The same query object is reused for a second search by the original type id; only
            // the first result is checked with CanUpgrade.
            query.GetMapObjects().WithTypeId(typeId);
            if (query.Result.Count > 0 && ModelHelper.CanUpgrade(query.Result[0].Model as MapObjectModel))
            {
                Pool.ShowMapObjectView(query.Result, true, UPGRADE_BUTTON_NAME);
            }
            else
            {
                Pool.GoToMarket(null, null, upgradeTypeId);
            }
        }
    }

    /// <summary>
    /// The nursery lists are built before type_id is checked. The current-archipelago list is kept
    /// separate so that a local nursery can be preferred.
    /// </summary>
    private void BreedDragonHintAction(Dictionary<string, string> _params)
    {
        List<int> itemIds = Use<ISharedLogicQuery>().Map.getItemsByTypeIdOnArch("nursery", Use<INavigationService>().CurrentArchipelago);
        List<int> itemIdsOther = Use<ISharedLogicQuery>().Map.getItemsByTypeIdExcludeArch("nursery", Use<INavigationService>().CurrentArchipelago);
        List<int> itemIdsAll = itemIds.Concat(itemIdsOther).ToList();

        string typeId;

        if (!_params.TryGetValue(TYPE_ID_PARAM_NAME, out typeId))
        {
            throw new Exception("No type id for BreedDragonHintAction");
        }

        // Keeps nurseries, on any archipelago, that hold at least one egg of the requested type;
        // ids that are not nursery models are skipped.
        List<int> nurseryWithDragons = itemIdsAll.FindAll(item =>
        {
            var nursery = (Use<IDataCenter>().ModelsPool.GetObjectModel(item) as NurseryMapObjectModel);

            if (nursery == null)
            {
                return false;
            }

            var lostDragon = nursery.Eggs.FirstOrDefault(e => e.TypeId == typeId);

            return lostDragon != null;
        });

        if (nurseryWithDragons.Count == 0)
        {
            Pool.GoToMarket(null, null, typeId);
        }
        else
        {
            // A result of 0 means none of the matching nurseries are on the current archipelago.
            int localItem = itemIds.Intersect(nurseryWithDragons).FirstOrDefault();
            if (localItem != 0)
            {
                Use<INavigationService>().SelectObject(localItem);
            }
            else
            {
                ShowDialogNeedTpGoToAnotherArchipelago((a) =>
                {
                    // Recomputed inside the confirm callback from the other-archipelago list, so
                    // the selected nursery is the first remote match.
                    localItem = itemIdsOther.Intersect(nurseryWithDragons).FirstOrDefault();
                    Use<INavigationService>().SelectObject(localItem);
                });
                
            }
        }
    }

    /// <summary>
    /// Requires type_id. If the archipelago holding an item of that type is not the current one, it
    /// moves there directly, without a confirm dialog. It sets the island, selects the item and
    /// switches archipelago, in that order. On the current archipelago it shows every object of the
    /// type.
    /// </summary>
    private void CleanObstacleHintAction(Dictionary<string, string> _params)
    {
        string typeId;

        if (!_params.TryGetValue(TYPE_ID_PARAM_NAME, out typeId))
        {
            throw new Exception("No type id for MakeBuildingHintAction");
        }

        var query = new ObjectViewQuery();

        string currentArch = Use<INavigationService>().CurrentArchipelago;
        string itemArch = Use<ISharedLogicQuery>().Map.GetArchipelagoIdHasItemWithTypeId(typeId);

        if (currentArch != itemArch)
        {
            int? itemId = Use<ISharedLogicQuery>().Map.GetAnyItemByType(typeId);
            
            if (itemId == null)
            {
                // No item of the type exists anywhere, so the hint ends after this warning.
                DebugLogs.D.LogWarning("Common", "Not Found Obstacle +" + typeId + " for quest");
                return;
            }

            int itemIdUnwrap = itemId.Value;
            int islandId = Use<ISharedLogicQuery>().Map.GetIslandByItemId(itemIdUnwrap);
            Use<INavigationService>().CurrentIslandId = islandId;
            Use<INavigationService>().SelectObject(itemIdUnwrap);
            Use<INavigationService>().SwitchArchipelago(itemArch);
            return;
        }

        query.GetMapObjects().WithTypeId(typeId);

        if (query.Result.Count > 0)
        {
            Pool.ShowMapObjectView(query.Result, true);
        }
    }

    /// <summary>
    /// Prefers habitats in the Ready state. Only if there are none does it fall back to waiting
    /// habitats that hold dragons. The result is passed on even when it is empty.
    /// </summary>
    private void CollectMoneyHintAction(Dictionary<string, string> _params)
    {
        var query = new ObjectViewQuery();
        query.GetMapObjects().WithMapItemType("habitat").WithStates(MapObject.State.Ready);
        
        if (query.Result.Count == 0)
        {
            //dragon in cave
            query.GetMapObjects().WithMapItemType("habitat").WithStates(MapObject.State.Wait).WithDragons();
        }

        Pool.ShowMapObjectView(query.Result, true);
    }

    /// <summary>
    /// Reads an optional level cap and an optional dragon type. A missing, unparsable or
    /// non-positive level becomes the feed table row count plus one. For example, level "5" keeps
    /// dragons of level 0 to 4, and with 10 feed rows and no level, levels 0 to 10 are kept.
    /// </summary>
    private void FeedDragonHintAction(Dictionary<string, string> _params)
    {
        int level;
        string typeId = string.Empty;
        string levelStr;

        if (!_params.TryGetValue(LEVEL_PARAM_NAME, out levelStr) || !int.TryParse(levelStr, out level) || level <= 0)
        {
            level = Use<IDataCenter>().Definitions.FeedTable.FeedTable.Count + 1;
        }

        // A missing key sets typeId to null; IsNullOrEmpty below treats that the same as the empty
        // default.
        _params.TryGetValue(TYPE_ID_PARAM_NAME, out typeId);

        // Keeps owned, non-reward, idle dragons within the level range. The Where chain is
        // deferred, so each Any, First and ToList below evaluates it again.
        var dragons = Use<IDataCenter>().ModelsPool.GetObjects<DragonObjectModel>(x => x.StateId > 0 && !x.IsRewardDragon)
                                                    .Where(x => x.Level >= 0 && x.Level <= level - 1)
                                                    .Where(x => !x.ActivityType.HasValue)
                                                    .Where(x => string.IsNullOrEmpty(typeId) || x.TypeId.Equals(typeId));

        FeedDragonHintAction(dragons, typeId);
    }

    /// <summary>
    /// Priority: the first dragon below its MaxLevel is sent to its habitat after the archipelago
    /// question. Next comes any dragon at all, picked at random. Finally the market opens.
    /// </summary>
    private void FeedDragonHintAction(IEnumerable<DragonObjectModel> allDragons, string typeId)
    {
        IEnumerable<DragonObjectModel> hungryDragons = allDragons.Where(x => x.Level < x.MaxLevel);

        if (hungryDragons.Any())
        {
            var dragon = hungryDragons.First();
            Use<INavigationService>().AskAboutArchipelagAndTransferToMapObject(dragon.LocationId, () =>
            {
                GoToHabitat(dragon);
            });
        }
        else if (allDragons.Any())
        {
            GoToRandomDragon(allDragons, typeId);
        }
        else
        {
            OpenMarketScreen(typeId);
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so pos is 0 to Count-1. The caller
    /// only gets here after Any() returned true, so the list is never empty.
    /// </summary>
    private void GoToRandomDragon(IEnumerable<DragonObjectModel> dragons, string typeId)
    {
        var ds = dragons.ToList();
        int pos = UnityEngine.Random.Range(0, ds.Count);
        var dragon = ds[pos];

        // Stores the dragon type id, not an item id, under "speedup_dragon", and it does so only
        // when a type was requested.
        if (!string.IsNullOrEmpty(typeId))
        {
            Params = new Dictionary<string, object>();
            NeedQuestHint = true;
            Params["speedup_dragon"] = typeId;
        }

        Use<INavigationService>().AskAboutArchipelagAndTransferToMapObject(dragon.LocationId, () =>
        {
            Use<INavigationService>().SelectObject(dragon.LocationId);
        });
    }

    /// <summary>
    /// Stores the dragon's item id under "dragonId". If SelectObject on the dragon's location
    /// returns false, it falls back to TryNavigateToMapObject.
    /// </summary>
    private void GoToHabitat(DragonObjectModel dragon)
    {
        Params = new Dictionary<string, object>();
        Params["dragonId"] = dragon.ItemId;
        NeedQuestHint = true;

        var nav = Use<INavigationService>();

        if (!nav.SelectObject(dragon.LocationId))
        {
            nav.TryNavigateToMapObject();
        }
    }

    /// <summary>
    /// Without a type it opens the Dragons category; with one, it opens the market at that item.
    /// </summary>
    private void OpenMarketScreen(string _typeId)
    {
        if (string.IsNullOrEmpty(_typeId))
        {
            Pool.GoToMarket(MarketCategories.Dragons);
        }
        else
        {
            Pool.GoToMarket(null, null, _typeId);
        }

    }

    /// <summary>
    /// The type id is optional here. The query takes dragon obstacle views in the HasRequirements
    /// state, narrows them by type only when one was given, and shows them only if any remain.
    /// </summary>
    private void CleanDragonObstacleHintAction(Dictionary<string, string> _params)
    {
        var query = new ObjectViewQuery();

        string typeId;
        if (!_params.TryGetValue(TYPE_ID_PARAM_NAME, out typeId))
        {
            typeId = null;
        }
        

        query.GetMapObjects().WithTypeOf<DragonObstacleMapObjectView>().WithStates(MapObject.State.HasRequirements).WithMapItemType(null);

        if (typeId != null)
        {
            query.WithTypeId(typeId);
        }

        if (query.Result.Count > 0)
        {
            Pool.ShowMapObjectView(query.Result, true);
        }
    }

    /// <summary>
    /// Requires url and hands it to Unity's Application.OpenURL.
    /// </summary>
    public void ShowWebAction(Dictionary<string, string> _params)
    {
        string url;
        if (!_params.TryGetValue(URL_PARAM_NAME, out url))
        {
            throw new Exception("No params for ShowWebAction");
        }

        Application.OpenURL(url);
    }

    /// <summary>
    /// Only the presence of path is checked; the dialog opened is always DialogFriendsMediator.
    /// </summary>
    private void ShowScreenAction(Dictionary<string, string> _params)
    {
        string screenName;
        if (!_params.TryGetValue(PATH_PARAM_NAME, out screenName))
        {
            throw new Exception("No params for ShowScreenAction");
        }

        Use<IGuiManager>().ShowDialog<DialogFriendsMediator>();
    }

    private void ShowMarketItemAction(Dictionary<string, string> _params)
    {
        string typeId;
        if (!_params.TryGetValue(TYPE_ID_PARAM_NAME, out typeId))
        {
            throw new Exception("No type id for ShowMarketItemAction");
        }

        Pool.GoToMarket(null, null, typeId);
    }

    /// <summary>
    /// category is required and filter is optional, and a missing filter is passed to the market as
    /// null.
    /// </summary>
    private void ShowMarketCatogoryAction(Dictionary<string, string> _params)
    {
        string category;
        if (!_params.TryGetValue(CATEGORY_PARAM_NAME, out category))
        {
            throw new Exception("No params for ShowMarketCatogory");
        }

        string filter;
        if (!_params.TryGetValue(FILTER_PARAM_NAME, out filter))
        {
            filter = null;
        }

        Pool.GoToMarket(category, filter);
    }

    /// <summary>
    /// Same search as the finishing variant, but with _finishBreed false, so the cave choice never
    /// looks for a dragon that is already breeding.
    /// </summary>
    private void BreedCaveDragonElementHintAction(Dictionary<string, string> _params)
    {
        BreedDragonElementHintAction(_params);
    }

    private void FinishBreedCaveDragonElementHintAction(Dictionary<string, string> _params)
    {
        BreedDragonElementHintAction(_params, true);
    }

    /// <summary>
    /// element_types must parse as an int mask. With no dragon of the element, the market opens on
    /// Dragons, filtered by the mask as a string. Otherwise it picks one dragon id: an idle dragon
    /// of at least MIN_BREED_LEVEL, else the first at that level, else a lower-level dragon whose
    /// StateId is 2. If none of these exist, all the element's dragons are shown instead of a cave.
    /// </summary>
    private void BreedDragonElementHintAction(Dictionary<string, string> _params, bool _finishBreed = false)
    {
        string elementTypeStr;
        int elementType;
        if (!_params.TryGetValue(ELEMENT_TYPE_PARAM_NAME, out elementTypeStr) || !int.TryParse(elementTypeStr, out elementType))
        {
            throw new Exception("No element types for BreedCaveDragonElementHintAction");
        }

        var query = new ObjectViewQuery();

        int itemId = 0;

        // Get all element dragonts
        query.GetGameObjects().WithElementTypes(elementType);

        if (query.Result.Count == 0)
        {
            Pool.GoToMarket(MarketCategories.Dragons, elementType.ToString());
            return;
        }

        // The results are copied into a new list before WithLevel narrows the query, so the full
        // set stays available for the fallback below.
        var allDragon = new List<IObjectView>(query.Result);
        // Get dragon level in range breed min and max
        query.WithLevel(MIN_BREED_LEVEL, -1);

        if (query.Result.Count == 0)
        {
            // Не все драконы выращены
            foreach (var d in allDragon)
            {
                // State 2 is the same value the type hint uses to pick dragons that are waiting to
                // be fed.
                if (d.Model.StateId == 2)
                {
                    itemId = d.Model.ItemId;
                    break;
                }
            }

            if (itemId == 0)
            {
                // Все спят, всем надо еду
                Pool.ShowMapObjectView(allDragon, true);
                return;
            }
        }
        else
        {
            // Выбираем дракона уровня >= min  для разведения или из пещеры
            itemId = query.Result[0].Model.ItemId;
            foreach (var d in query.Result)
            {
                var dragonModel = d.Model as DragonObjectModel;
                if (dragonModel != null)
                {
                    if (!dragonModel.ActivityType.HasValue)
                    {
                        itemId = dragonModel.ItemId;
                        break;
                    }
                }
            }
        }

        // Go to bredding cave
        GoToBreddingCave(new int[] { itemId }, elementType, _finishBreed);
    }

    /// <summary>
    /// Uses the value of the first parameter as the dragon type, whatever its key. The dragons of
    /// that type fall into three groups: idle at level 4 or higher, idle below level 4 with StateId
    /// 2, and StateId 0 or 1 at any level or activity. The first group that is not empty decides
    /// the branch, and with no dragons the market opens.
    /// </summary>
    private void BreedCaveDragonTypeHintAction(Dictionary<string, string> _params)
    {
        if (_params.Count == 0)
        {
            throw new Exception("No type id for BreedCaveDragonTypeHintAction");
        }

        var item = _params.First();
        var typeId = item.Value;
        IEnumerable<DragonObjectModel> dragons = Use<IDataCenter>().ModelsPool.GetObjects<DragonObjectModel>(x => x.TypeId.Equals(typeId));

        // Find not busy dragon for breeding
        var minLevelDragons = dragons.Where(x => x.Level >= MIN_BREED_LEVEL).Where(x => !x.ActivityType.HasValue);
        // in hungry state.
        var waitFeedDragons = dragons.Where(x => x.Level < MIN_BREED_LEVEL).Where(x => x.StateId == 2).Where(x => !x.ActivityType.HasValue);

        // All dragons in cave/habitat but not hungry
        var sleepingDragons = dragons.Where(x => x.StateId <= 1);

        if (minLevelDragons.Any())
        {
            // Go to cave with this dragon state
            int[] dragonItemIds = minLevelDragons.Select(x => x.ItemId).ToArray();
            // All qualifying dragon ids are passed, and the mask is left at 0, so the cave dialog
            // is not restricted by element.
            GoToBreddingCave(dragonItemIds);
        }
        else if (waitFeedDragons.Any())
        {
            // Go to habitat and speedup dragon eat
            var dragon = waitFeedDragons.First();
            Params = new Dictionary<string, object>();
            // Stores the dragon's item id here, while the sleeping branch below stores its type id
            // under the same key.
            Params["speedup_dragon"] = dragon.ItemId;
            NeedQuestHint = true;
            Use<INavigationService>().AskAboutArchipelagAndTransferToMapObject(dragon.LocationId, () =>
            {
                GoToHabitat(dragon);
            });
        }
        else if (sleepingDragons.Any())
        {
            // Go to habitat
            var dragon = sleepingDragons.First();
            Params = new Dictionary<string, object>();
            Params["speedup_dragon"] = dragon.TypeId;
            NeedQuestHint = true;
            Use<INavigationService>().AskAboutArchipelagAndTransferToMapObject(dragon.LocationId, () =>
            {
                Use<INavigationService>().SelectObject(dragon.LocationId);
            });
        }
        else
        {
            OpenMarketScreen(typeId);
        }
    }

    /// <summary>
    /// Collects caves whose definition MapItemType is "breed". It opens the breeding select dialog
    /// for the chosen cave with the dragons to show and the element mask, which is 0 for the type
    /// hint.
    /// </summary>
    private void GoToBreddingCave(int[] showItemId, int elementTypeMask = 0, bool _finishBreed = false)
    {
        var allCaves = Use<IDataCenter>().ModelsPool.GetObjects<BreedingPlaceMapObjectModel>(x => x.Definition.MapItemType == "breed");
        // Only caves in the Wait state count as free. With none free, the breeding choice dialog
        // opens instead, unless a breeding dragon is to be finished.
        var readyCaves = allCaves.Where(x => x.StateId == MapObject.State.Wait);

        if (!readyCaves.Any() && !(_finishBreed && elementTypeMask != 0))
        {
            Use<IGuiManager>().CreateView<DialogChooseBreedingView>(null, null, null);
            return;
        }

        // Finishing looks up a dragon already breeding whose element bits include every bit of the
        // mask. Without such a dragon, the usual cave choice follows.
        if (_finishBreed && elementTypeMask != 0)
        {
            // Finish breed dragon in special element
            var dragonList = Use<IDataCenter>().ModelsPool.GetObjects<DragonObjectModel>().Where(x => x.ActivityType == DragonObjectModel.Activity.Breeding && x.ActivityType != null);

            // ID cave
            var dragonInCave = dragonList.Where(x => (x.Definition.ElementTypes & elementTypeMask) == elementTypeMask);
            var breedingDragon = dragonInCave.FirstOrDefault();
            if (breedingDragon != null)
            {
                // The breeding dragon's activity location is its cave, which is selected with the
                // speed-up button after the archipelago question.
                int caveId = breedingDragon.ActivityLocationId;

                Use<INavigationService>().AskAboutArchipelagAndTransferToMapObject(caveId, () =>
                {
                    Use<INavigationService>().SelectObject(caveId, SPEED_UP_BUTTON_NAME);
                });

                return;
            }

            // Reached only when finishing, no dragon matched, and no cave is free.
            if (!readyCaves.Any())
            {
                Use<IGuiManager>().CreateView<DialogChooseBreedingView>(null, null, null);
                return;
            }
        }


        // Defaults to the first free cave anywhere, then prefers a free cave that
        // ArchipelagosIndex lists on the current archipelago.
        int caveItemId = readyCaves.First().ItemId;

        // get cave in cur arch
        string currentArch = Use<INavigationService>().CurrentArchipelago;

        var readyCavesCurArch = readyCaves.Where(x => Use<IDataCenter>().ArchipelagosIndex.HasItem(currentArch, x.ItemId));
        if (readyCavesCurArch.Any())
        {
            caveItemId = readyCavesCurArch.First().ItemId;
        }

        Use<IGuiManager>().ShowDialog<DialogBreedingSelectMediator>().Init(caveItemId, showItemId, elementTypeMask);
    }


    /// <summary>
    /// element_types must parse as an int, but it is only passed on inside Params. Magic labs are
    /// gathered with local ones first. With none anywhere, the market opens on the magic_lab
    /// building. When only remote labs exist, the hint waits for the dialog's confirm.
    /// </summary>
    private void GetEssenceHintAction(Dictionary<string, string> _params)
    {
        string elementTypeStr;
        int elementType;
        if (!_params.TryGetValue(ELEMENT_TYPE_PARAM_NAME, out elementTypeStr) || !int.TryParse(elementTypeStr, out elementType))
        {
            throw new Exception("No element for GetEssenceHintAction");
        }

        List<int> itemIdsThisArch = Use<ISharedLogicQuery>().Map.getItemsByTypeIdOnArch("magic_lab", Use<INavigationService>().CurrentArchipelago);
        List<int> itemIdsOther = Use<ISharedLogicQuery>().Map.getItemsByTypeIdExcludeArch("magic_lab", Use<INavigationService>().CurrentArchipelago);


        // Concat plus ToList builds a new list, so itemIdsThisArch keeps only local ids for the
        // check below.
        List<int> itemIds = itemIdsThisArch;
        itemIds = itemIds.Concat(itemIdsOther).ToList();
        if (itemIds.Count <= 0)
        {
            Pool.GoToMarket(MarketCategories.Buildings, MarketCategoriesFilters.Other, "magic_lab");
            return;
        }

        if (itemIdsThisArch.Count <= 0 && itemIdsOther.Count > 0)
        {
            ShowDialogNeedTpGoToAnotherArchipelago(a =>
            {
                HintObject(_params, itemIds);
            });
        }
        else
        {
            HintObject(_params, itemIds);
        }
    }
    /// <summary>
    /// Copies the parameters into Params, flags the hint and selects the first id. A local lab wins
    /// whenever one exists, and the caller guarantees the list is not empty.
    /// </summary>
    private void HintObject(Dictionary<string, string> _params, List<int> itemIds)
    {
        Params = _params.ToDictionary(a => a.Key, a => (object)a.Value);
        NeedQuestHint = true;
        Use<INavigationService>().SelectObject(itemIds.FirstOrDefault());

    }

    /// <summary>
    /// The yes/no dialog comes from GuiManager.I with localized title and description. The callback
    /// is added to OnConfirm, and the callers here ignore its bool argument.
    /// </summary>
    private void ShowDialogNeedTpGoToAnotherArchipelago(Action<bool> onConfirm)
    {
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitYesNo(Locale.Get("quest_hint_need_goto_arch_title"), Locale.Get("quest_hint_need_goto_arch_desc"),
            "yes", "no");
        dialog.OnConfirm += onConfirm;
    }

    /// <summary>
    /// element_types must parse as an int. It queries game objects of that element in the
    /// HasRequirements or ReadyForBuilding state. The market opens when there are none, and
    /// ShowMapObjectView is called in both cases with the query result.
    /// </summary>
    private void BreedElementDragonHintAction(Dictionary<string, string> _params)
    {
        string elementTypeStr;
        int elementType;
        if (!_params.TryGetValue(ELEMENT_TYPE_PARAM_NAME, out elementTypeStr) || !int.TryParse(elementTypeStr, out elementType))
        {
            throw new Exception("No element for BreedElementDragonHintAction");
        }

        var query = new ObjectViewQuery();
        query.GetGameObjects().WithElementTypes(elementType).WithStates((MapObject.State.HasRequirements), (MapObject.State.ReadyForBuilding));


        if (query.Result.Count == 0)
        {
            Pool.GoToMarket(MarketCategories.Dragons, elementType.ToString());
        }
        Pool.ShowMapObjectView(query.Result, true);
    }

    /// <summary>
    /// category is required. count defaults to 1 when it is missing, unparsable or below 1. For
    /// example, count 3 with only 2 objects in the category opens the category market. With 3
    /// objects, only those still in HasRequirements or ReadyForBuilding are shown, and nothing is
    /// shown if all are finished.
    /// </summary>
    private void MakeCategoryBuildingHintAction(Dictionary<string, string> _params)
    {
        string category;
        if (!_params.TryGetValue(CATEGORY_PARAM_NAME, out category))
        {
            throw new Exception("No category for MakeCategoryBuildingHintAction");
        }

        string countStr;
        int count = 0;
        if (!_params.TryGetValue(COUNT_PARAM_NAME, out countStr) || !int.TryParse(countStr, out count) || count < 1)
        {
            count = 1;
        }

        var query = new ObjectViewQuery();
        query.GetMapObjects().WithCategory(category);

        if (query.Result.Count >= count)
        {
            query.WithStates(MapObject.State.HasRequirements, MapObject.State.ReadyForBuilding);
            if (query.Result.Count != 0)
            {
                Pool.ShowMapObjectView(query.Result, true);
            }
        }
        else
        {
            Pool.GoToMarket(category);
        }
    }

    /// <summary>
    /// Requires type_id and does nothing when no object of that type exists. Otherwise it takes the
    /// view the pool reports as nearest. If that view is ReadyForBuilding it is shown with the
    /// speed-up button, and in any other state it is shown plainly.
    /// </summary>
    private void FinishCleanObstacleHintAction(Dictionary<string, string> _params)
    {
        string typeId;
        if (!_params.TryGetValue(TYPE_ID_PARAM_NAME, out typeId))
        {
            throw new Exception("No type id for FinishCleanObstacleHintAction");
        }

        var query = new ObjectViewQuery();

        query.GetMapObjects().WithTypeId(typeId);

        if (query.Result.Count == 0)
        {
            return;
        }

        var nearestObj = Pool.GetNearestView(query.Result);
        int stateId = nearestObj.Model.StateId;

        if (stateId == MapObject.State.ReadyForBuilding)
        {
            Pool.ShowMapObjectView(new List<IObjectView>() { nearestObj }, true, SPEED_UP_BUTTON_NAME);
        }
        else
        {
            Pool.ShowMapObjectView(new List<IObjectView>() { nearestObj }, true);
        }
    }
}
