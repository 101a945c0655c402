/*
 * Answers game-rule questions by sending a named query with arguments to the ISharedController
 * found in the service container, then turning the returned AJSValue into C# values.
 * OnContainerSet builds one nested query group per area (armors, map, tokens and so on). Every
 * group shares the same container and resolves the controller again on each call instead of
 * caching it. OnContainerSet also publishes this object as the static Instance, so the groups and
 * Instance stay null until a container has been set. Each method chooses its own fallback for a
 * null result, such as null, false, -1 or an empty string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class SharedLogicQuery : ServiceBase, ISharedLogicQuery
{
    /// <summary>
    /// Each group property is null until OnContainerSet assigns it, so reading a group earlier
    /// yields null.
    /// </summary>
    public SharedLogicQuery.ArmorsQueries Armors { get; private set; }
    public SharedLogicQuery.AmuletsQueries Amulets { get; private set; }
    public SharedLogicQuery.LeagueQueries League { get; private set; }
    public SharedLogicQuery.MapQueries Map { get; private set; }
    public SharedLogicQuery.DragonQueries Dragons { get; private set; }
    public SharedLogicQuery.PlayerQueries Player { get; private set; }
    public SharedLogicQuery.TokenQueries Tokens { get; private set; }
    public SharedLogicQuery.MonthDailyRewardQueries MonthDailyReward { get; private set; }

    public SharedLogicQuery.UnityAds Ads { get; private set; }
    /// <summary>
    /// Assigned at the end of OnContainerSet; if more than one instance receives a container, the
    /// last one called wins.
    /// </summary>
    public static ISharedLogicQuery Instance { get; private set; }

    public SharedLogicQuery()
    {

    }

    /// <summary>
    /// The base runs first, then every group is built from this.Container; Instance is set last, so
    /// it is published only after all groups exist.
    /// </summary>
    public override void OnContainerSet()
    {
        base.OnContainerSet();
        this.Armors = new SharedLogicQuery.ArmorsQueries(this.Container);
        this.League = new SharedLogicQuery.LeagueQueries(this.Container);
        this.Map = new SharedLogicQuery.MapQueries(this.Container);
        this.Dragons = new SharedLogicQuery.DragonQueries(this.Container);
        this.Amulets = new SharedLogicQuery.AmuletsQueries(this.Container);
        this.Player = new PlayerQueries(this.Container);
        this.Tokens = new TokenQueries(this.Container);
        this.MonthDailyReward = new SharedLogicQuery.MonthDailyRewardQueries(Container);
        this.Ads = new SharedLogicQuery.UnityAds(this.Container);
        Instance = this;
    }

    /// <summary>
    /// The params array is handed on unchanged, and the controller is looked up in the container on
    /// every call.
    /// </summary>
    protected AJSValue Query(string name, params object[] args)
    {
        return this.Use<ISharedController>().Query(name, args);
    }

    public bool HasReachedInviteGiftsPerDayLimit()
    {
        return Query("has_reached_invite_gift_per_day_limit").AsBool;
    }

    public bool HasReachedInviteForUserLimit()
    {
        return Query("has_reached_invite_gift_for_user_limit").AsBool;
    }

    /// <summary>
    /// Returns null when the query result is null; otherwise flattens one level of nesting into a
    /// single currency dictionary. Top-level numbers keep their own names, while an object property
    /// contributes its inner properties under their inner names and drops the outer name. For
    /// example, {gold: 5, bonus: {gems: 2}} becomes gold=5, gems=2. If a name repeats, the later
    /// value overwrites the earlier one.
    /// </summary>
    public GameCurrency GetInviteGiftReward()
    {
        AJSValue value = Query("calculate_invite_gift_reward");

        if (value.IsNull)
        {
            return null;
        }

        var fields = new Dictionary<string, long>();

        foreach (string property in value.GetPropertyNames())
        {
            var jsValue = value[property];
            if (jsValue.IsNumber)
            {
                // AsInt yields an int, which is widened into the long-valued dictionary.
                fields[property] = jsValue.AsInt;
            }
            else if(jsValue.IsObject)
            {
                foreach(string p in jsValue.GetPropertyNames())
                {
                    var finalValue = jsValue[p];
                    // Inner values are read with AsInt without checking their kind.
                    fields[p] = finalValue.AsInt;
                }
            }
            else
            {
                // Any top-level property that is neither a number nor an object aborts the whole
                // conversion.
                throw new System.ArgumentException();
            }
           
                
        }

        return new GameCurrency(fields, false);
    }

    /// <summary>
    /// Copies every property of the result into a string dictionary through AsString and logs each
    /// property name as it goes.
    /// </summary>
    public Dictionary<string, string> GetInviteGiftData()
    {
        AJSValue value = Query("get_invite_gift_data");
        Dictionary<string, string> result = new Dictionary<string, string>();

        foreach (string property in value.GetPropertyNames())
        {
            Debug.Log(property);
            result[property] = value[property].AsString;
        }

        return result;
    }

    public int CalculateMissingResourcesRealBalanceCost(CostDefinition cost)
    {
        // The whole cost is converted once by ToJSResources and sent as a single argument.
        return Query("calculateMissingResourcesRealBalanceCost", cost.ToJSResources()).AsInt;
    }

    /// <summary>
    /// Base for the nested query groups: each one keeps the container it was built with and
    /// resolves services from it on every call.
    /// </summary>
    public abstract class Queries
    {
        private IServiceContainer _container;

        public Queries(IServiceContainer container)
        {
            this._container = container;
        }

        protected T Use<T>() where T : class, IModelService
        {
            return this._container.Use<T>();
        }

        /// <summary>
        /// Same forwarding as the outer Query, but through the container stored at construction.
        /// </summary>
        protected AJSValue Query(string name, params object[] args)
        {
            return this._container.Use<ISharedController>().Query(name, args);
        }
    }

    public class UnityAds : Queries
    {
        public UnityAds(IServiceContainer container) : base(container)
        {
        }

        public bool CheckAdCanShow(string zoneId)
        {
            // The current time from ITimeProvider is sent as a second argument, so the answer
            // depends on the moment of the call.
            return Query("unityAds.checkAdCanShow", zoneId, Use<ITimeProvider>().GetTime()).AsBool;
        }
    }

    public class PlayerQueries : Queries
    {
        public PlayerQueries(IServiceContainer container) : base(container)
        {
        }

        public int GetTopEssence()
        {
            return Query("player.get_top_essence").AsInt;
        }

        public int GetLevelRequaredForElement(int elementType)
        {
            return Query("player.get_level_requared_for_element", elementType).AsInt;
        }

        public int GetFreeGiftsCount()
        {
            return Query("player.get_free_gifts_count").AsInt;
        }

        public int GetFreeGiftsLeft()
        {
            return Query("player.get_free_gifts_left").AsInt;
        }

        /// <summary>
        /// Parsing of the returned value is left to PlayerModel.ParseSentGifts on the data center.
        /// </summary>
        public Dictionary<string, int> GetSentGifts()
        {
            var jsValue = Query("player.get_sent_gifts");
            return this.Use<IDataCenter>().PlayerModel.ParseSentGifts(jsValue);
        }

        public int GetWishesLeft()
        {
            return Query("player.get_wishes_left").AsInt;
        }
    }

    public class DragonQueries : Queries
    {

        /// <summary>
        /// Holds the attack and defense modifiers read as doubles from the query result.
        /// </summary>
        public struct PureArmorModifiers
        {
            public double Attack;
            public double Defense;
        }

        public DragonQueries(IServiceContainer container) : base(container)
        {
        }

        public int CalculateMaxHP(string typeId, int level, int rank)
        {
            return Query("dragons.calculateMaxHP", typeId, level, rank).AsInt;
        }

        public int CalculateBaseSkillDamage(string dragonTypeId, int skillTypeId, int level, int rank)
        {
            return Query("dragons.calculateBaseSkillDamage", dragonTypeId, skillTypeId, level, rank).AsInt;
        }

        public PureArmorModifiers CalculatePureArmorModifier(int dragonId)
        {
            // The result must be an object with "attack" and "defense" properties; both are read
            // through AsNumber.
            var value = Query("dragons.calculatePureArmorModifiers", dragonId);
            return new PureArmorModifiers
            {
                Attack = value["attack"].AsNumber,
                Defense = value["defense"].AsNumber
            };
        }
    }

    public class AmuletsQueries : Queries
    {
        public AmuletsQueries(IServiceContainer container) : base(container)
        {
        }

        public ArmorAmuletsEffects GetAmuletsEffects(List<string> amuletTypeIds)
        {
            // The id list is passed as one argument, and the raw result is wrapped by the
            // ArmorAmuletsEffects constructor.
            var value = Query("amulets.getAmuletsEffects", amuletTypeIds);
            return new ArmorAmuletsEffects(value);
        }

        public int ApplyAmuletElements(int currentElements, List<string> amuletSlots)
        {
            // Returns the element value after the given slots are applied to currentElements.
            return Query("amulets.getAmuletElementsForSlots", currentElements, amuletSlots).AsInt;
        }
    }

    public class ArmorsQueries : Queries
    {
        public ArmorsQueries(IServiceContainer container) : base(container)
        {
        }

        public int GetElementSlotsCount(int currentArmorElements)
        {
            return Query("armors.getElementSlotsCount", currentArmorElements).AsInt;
        }

        /// <summary>
        /// The query sent is armors.getStorageCapacity, not a name containing "forge".
        /// </summary>
        public int GetForgeCapacity()
        {
            return Query("armors.getStorageCapacity").AsInt;
        }

        public int CalculateRequiredXP(int level, Rarity rarity)
        {
            // Rarity is sent as its RarityTools string form rather than as the enum value.
            return Query("armors.calculateRequiredXP", level, RarityTools.ToString(rarity)).AsInt;
        }

        public int CalculateAugmentBaseGameBalanceCost(int level)
        {
            return Query("armors.calculateAugmentBaseGameBalanceCost", level).AsInt;
        }

        public ArmorAmuletsEffects GetAllArmorEffects(int armorId)
        {
            var armorEffects = Query("armors.getAllArmorEffects", armorId);
            return new ArmorAmuletsEffects(armorEffects);
        }

        public int GetArmorElements(int itemId, string armorTypeId)
        {
            return Query("armors.getArmorElements", itemId, armorTypeId).AsInt;
        }

        public int GetAvailableSlot(int armorId)
        {
            return Query("armors.getAvailableSlot", armorId).AsInt;
        }

        public int CalculateArmorDefense(string typeId, int level)
        {
            return Query("armors.calculateArmorDefense", typeId, level).AsInt;
        }

        public int CalculateArmorAttack(string typeId, int level)
        {
            return Query("armors.calculateArmorAttack", typeId, level).AsInt;
        }

        public int GetMaxArmorLevel(string typeId)
        {
            return Query("armors.getMaxArmorLevel", typeId).AsInt;
        }
    }

    public class LeagueQueries : Queries
    {
        public LeagueQueries(IServiceContainer container) : base(container)
        {
        }

        /// <summary>
        /// The CostDefinition is built from the value first, and only then is the value handed to
        /// factory.ReleaseObject; the value is not used again after the release.
        /// </summary>
        public CostDefinition CalculateReward(IFactory factory)
        {
            var value = Query("league.calculateReward");
            var result = new CostDefinition(null, value, null);
            factory.ReleaseObject(value);
            return result;
        }
    }
    public class MapQueries : Queries
    {
        public MapQueries(IServiceContainer container) : base(container)
        {
        }

        /// <summary>
        /// The states array is copied into a List&lt;int&gt; before it is sent. A null result
        /// becomes null; otherwise the result is read as an item id.
        /// </summary>
        public int? GetItemByTypeAndState(string itemType, params int[] states)
        {
            var jsValue = Query("map.getItemByTypeAndState", itemType, new List<int>(states));

            if (jsValue.IsNull)
            {
                return null;
            }

            return jsValue.AsInt;
        }

        public int? GetAnyItemByType(string typeId)
        {
            var jsValue = Query("map.getAnyItemByType", typeId);

            if (jsValue.IsNull)
            {
                return null;
            }

            return jsValue.AsInt;
        }

        /// <summary>
        /// This method and the other boolean map queries below treat a null result as false.
        /// </summary>
        public bool CheckHasMagicLab()
        {
            var jsValue = Query("map.checkHasMagicLab");

            if (jsValue.IsNull)
            {
                return false;
            }

            return jsValue.AsBool;
        }

        /// <summary>
        /// A null result is reported as -1, not as a nullable.
        /// </summary>
        public int GetIslandByItemId(int itemId)
        {
            var jsValue = Query("map.getIslandIdByItemId", itemId);
            if (jsValue.IsNull)
            {
                return -1;
            }
            return jsValue.AsInt;
        }

        /// <summary>
        /// A null result is reported as string.Empty.
        /// </summary>
        public string GetArchipelagoIdHasItemWithTypeId(string typeId)
        {
            var jsValue = Query("map.getArchipelagoTypeIdByItemTypeId", typeId);
            if (jsValue.IsNull)
            {
                return string.Empty;
            }
            return jsValue.AsString;
        }

        public bool CanTransferToArchipelago(int objectId, string archipelagoTypeId)
        {
            var jsValue = Query("map.canTransferToArchipelago", objectId, archipelagoTypeId);
            if (jsValue.IsNull)
            {
                return false;
            }
            return jsValue.AsBool;
        }

        /// <summary>
        /// Converts an object with x, y, w and h properties into a MapRect; a null result becomes
        /// null.
        /// </summary>
        public MapRect FindFreeSpaceForMapItem(int mapItemId, string archipelagoId)
        {
            var jsValue = Query("map.findFreeSpaceForMapItem", mapItemId, archipelagoId);
            if (jsValue.IsNull)
            {
                return null;
            }

            return new MapRect {
                X = jsValue.GetProperty("x").AsInt,
                Y = jsValue.GetProperty("y").AsInt,
                Width = jsValue.GetProperty("w").AsInt,
                Height = jsValue.GetProperty("h").AsInt
            };
        }
        
        public bool CanTransferAnywhere(int objectId, string archipelagoTypeId)
        {
            var jsValue = Query("map.canTransferAnywhere", objectId, archipelagoTypeId);
            if (jsValue.IsNull)
            {
                return false;
            }
            return jsValue.AsBool;
        }
        
        public bool CanNurseryPlaceEgg(int nurseryId)
        {
            var jsValue = Query("map.checkNurseryCanPlaceEgg", nurseryId);
            if (jsValue.IsNull)
            {
                return false;
            }
            return jsValue.AsBool;
        }

        public bool PlacementAllowed(MapRect rect, int itemId, string archipelagoTypeId)
        {
            // The rectangle is sent as a dictionary with the same x, y, w and h keys that the
            // FindFreeSpace methods read back.
            var rectDict = new Dictionary<string, int> { { "x", rect.X }, { "y", rect.Y }, { "w", rect.Width }, { "h", rect.Height } };
            var jsValue = Query("map.placementAllowed", itemId, rectDict, archipelagoTypeId);
            if (jsValue.IsNull)
            {
                return false;
            }
            return jsValue.AsBool;
        }

        public MapRect FindFreeSpaceForRect(MapRect rect, string archipelagoTypeId)
        {
            var rectDict = new Dictionary<string, int> { { "x", rect.X }, { "y", rect.Y }, { "w", rect.Width }, { "h", rect.Height } };
            var jsValue = Query("map.findFreeSpaceForRect", rectDict, archipelagoTypeId);
            if (jsValue.IsNull)
            {
                return null;
            }

            return new MapRect
            {
                X = jsValue.GetProperty("x").AsInt,
                Y = jsValue.GetProperty("y").AsInt,
                Width = jsValue.GetProperty("w").AsInt,
                Height = jsValue.GetProperty("h").AsInt
            };
        }

        /// <summary>
        /// Asks the obstacle query for ids intersecting the rectangle. A null result gives an empty
        /// list, so the caller never receives null.
        /// </summary>
        public List<int> GetIntersectingIDs(MapRect rect, string archipelagoTypeId)
        {
            var rectDict = new Dictionary<string, int> { { "x", rect.X }, { "y", rect.Y }, { "w", rect.Width }, { "h", rect.Height } };
            var jsValue = Query("map.obstacles.get_obstacles", rectDict, archipelagoTypeId);

            var ids = new List<int>();
            if (!jsValue.IsNull)
            {
                var idsArr = jsValue.ToList();
                foreach (var item in idsArr)
                {
                    ids.Add(item.AsInt);
                }
            }
            return ids;
        }
        
        public int? TryFindNurseryInArhipelago(string archipelagoTypeId)
        {
            var jsValue = Query("map.tryFindNurseryInArhipelago", archipelagoTypeId);
            // Both null and -1 map to null here, while GetAvailableNurseryToPlaceEgg and
            // GetAvailableToUpgradeNursery return -1 for a null result.
            if (jsValue.IsNull || jsValue.AsInt == -1)
            {
                return null;
            }
            
            return jsValue.AsInt;
        }

        public int GetAvailableNurseryToPlaceEgg()
        {
            var jsValue = Query("map.getAvailableNurseryToPlaceEgg");
            if (jsValue.IsNull)
            {
                return -1;
            }
            return jsValue.AsInt;
        }
        
        public int GetAvailableToUpgradeNursery()
        {
            var jsValue = Query("map.getAvailableToUpgradeNursery");
            if (jsValue.IsNull)
            {
                return -1;
            }
            return jsValue.AsInt;
        }
        
        /// <summary>
        /// When no archipelago is given, the null default is still sent as the argument.
        /// </summary>
        public int? GetAvailableRuinNursery(string archipelago = null)
        {
            var jsValue = Query("map.getAvailableRuinNursery", archipelago);
            if (jsValue.IsNull)
            {
                return null;
            }
            return jsValue.AsInt;
        }

        public string GetArchipelagoIdByItemId(int itemId)
        {
            var jsValue = Query("map.getArchipelagoTypeIdByItemId", itemId);
            if (jsValue.IsNull)
            {
                return string.Empty;
            }
            return jsValue.AsString;
        }
        
        public bool IsCurrentLocationMine()
        {
            var value = Query("map.isCurrentLocationMine");
            if (value.IsNull)
            {
                return false;
            }
            return value.AsBool;
        }

        /// <summary>
        /// Each element of the result list is read with AsInt; no null check is made before ToList.
        /// </summary>
        public List<int> getItemsByTypeIdOnArch(string mapItemType, string archipelagoId)
        {
            var value = Query("map.getItemsByTypeIdOnArch", mapItemType, archipelagoId);
            return value.ToList().Select(x => x.AsInt).ToList();
        }
        
        public List<int> getItemsByTypeIdExcludeArch(string mapItemType, string archipelagoId)
        {
            var value = Query("map.getItemsByTypeIdExcludeArch", mapItemType, archipelagoId);
            return value.ToList().Select(x => x.AsInt).ToList();
        }
    }

    public class TokenQueries : Queries
    {
        public TokenQueries(IServiceContainer container) : base(container)
        {
        }


        /// <summary>
        /// Builds a name-to-count dictionary from every property of the result, reading each value
        /// with AsInt.
        /// </summary>
        public Dictionary<string, int> GetTokenProgress(string dragonId, string tokenId)
        {
            var completedJs = Query("tokens.token_progress", dragonId, tokenId);
            var completed = new Dictionary<string, int>();

            foreach (var property in completedJs.GetPropertyNames())
            {
                var value = completedJs[property];
                completed[property] = value.AsInt;
            }

            return completed;
        }

        public int GetTokensLostOnSellMapItem(string mapItemTypeId)
        {
            return Query("tokens.getTokensLostOnSellMapItem", mapItemTypeId).AsInt;
        }

        public int GetTokensAddedOnPlaceDragon(string dragonTypeId)
        {
            return Query("tokens.getTokensAddedOnPlaceDragon", dragonTypeId).AsInt;
        }

        public int GetTokensLostOnSellDragon(string dragonId)
        {
            return Query("tokens.getTokensLostOnSellDragon", dragonId).AsInt;
        }

        /// <summary>
        /// Read with AsNumber, so the modifier may be fractional.
        /// </summary>
        public double GetBonusModifierForDragon(string dragonTypeId, string bonusType)
        {
            return Query("tokens.getBonusModifierForDragon", dragonTypeId, bonusType).AsNumber;
        }
    }

    public class MonthDailyRewardQueries : Queries
    {
        public MonthDailyRewardQueries(IServiceContainer container) : base(container)
        {
        }

        public MonthDailyReward.RewardStatus CheckCanGetReward()
        {
            // The current time from ITimeProvider is sent, so eligibility depends on the moment of
            // the call.
            var result = Query("month_daily_rewards.checkCanGetReward", Use<ITimeProvider>().GetTime()).AsString;
            
            // Enum.Parse matches member names case-sensitively, so a returned string that names no
            // RewardStatus member throws ArgumentException.
            MonthDailyReward.RewardStatus resultEnum =
                (MonthDailyReward.RewardStatus) Enum.Parse(typeof(MonthDailyReward.RewardStatus), result);

            return resultEnum;
        }
    }
}
