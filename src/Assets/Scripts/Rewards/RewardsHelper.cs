/*
 * Turns reward data from several sources into a RecievedRewardsData whose Rewards list holds
 * RecievedReward entries, each with a RewardType, an integer amount and a definition. The sources
 * are JS value objects (window parameters and server reward payloads), tournament rewards, and
 * reward, cost and quest definitions. Simple currencies are resolved through
 * GetSimpleResourceDefinition, which maps a RewardType to a key in the SimpleResources table.
 * Items, materials and essences are looked up in the data center's definitions. Each call builds a
 * fresh result, and entries appear in the order the checks run rather than the order of the source
 * data. The only shared state is the services taken from the container on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.Common.Helpers;

namespace Assets.Scripts.Rewards
{
    /// <summary>
    /// Keeps no fields of its own, so each conversion depends only on its argument and on the data
    /// center definitions it looks up.
    /// </summary>
    public class RewardsHelper : ServiceBase, IViewService, IRewardsHelper
    {
        /// <summary>
        /// Reads only the "resources" and "map_items" properties. Only the real balance, game
        /// balance and food keys are recognised under "resources", so other keys there are ignored.
        /// If neither property is present, the result has an empty list.
        /// </summary>
        public RecievedRewardsData ParseWindowsParams(AJSValue windowParams)
        {
            var dc = Container.Use<IDataCenter>();
            var realBalance = "real_balance";
            var gameBalance = "game_balance";
            var food = "food";

            RecievedRewardsData receivedRewardsData = new RecievedRewardsData();

            // Entries are added through this reference, and the method never builds a separate
            // list.
            List<RecievedReward> rewardsList = receivedRewardsData.Rewards;

            AJSValue resources = windowParams["resources"];
            AJSValue windowParamsMapItems = windowParams["map_items"];

            if (resources != null)
            {
                if (resources.HasProperty(realBalance))
                {
                    // The fixed order of these checks sets the order of the output. For example,
                    // resources {"food":5,"real_balance":2} gives REAL_BALANCE 2 first and then
                    // FOOD 5.
                    rewardsList.Add(new RecievedReward(RewardType.REAL_BALANCE, resources.GetProperty(realBalance).AsInt,
                        GetSimpleResourceDefinition(RewardType.REAL_BALANCE)));
                }
                if (resources.HasProperty(gameBalance))
                {
                    rewardsList.Add(new RecievedReward(RewardType.GAME_BALANCE, resources.GetProperty(gameBalance).AsInt,
                        GetSimpleResourceDefinition(RewardType.GAME_BALANCE)));
                }
                if (resources.HasProperty(food))
                {
                    rewardsList.Add(new RecievedReward(RewardType.FOOD, resources.GetProperty(food).AsInt,
                        GetSimpleResourceDefinition(RewardType.FOOD)));
                }
            }

            if (windowParamsMapItems != null)
            {
                // Each property name is an object definition id, and its value is the amount. For
                // example, {"some_id":3} adds one ITEM entry with amount 3. Unlike ParseRewards,
                // no random-egg flag is passed here.
                foreach (var key in windowParamsMapItems.GetPropertyNames())
                {
                    var itemDef = dc.Definitions.GetDefinition<ObjectDefinition>(key);
                    rewardsList.Add(new RecievedReward(RewardType.ITEM, windowParamsMapItems.GetProperty(key).AsInt, itemDef));
                }
            }

            return receivedRewardsData;
        }

        /// <summary>
        /// Handles a wider set than ParseWindowsParams: energy, xp, battle points and a nested
        /// "resources" object of essences and materials, and item entries also carry a random-egg
        /// flag. Both inputs are copied and the copies are protected through the config factory.
        /// Every return path releases both copies.
        /// </summary>
        public RecievedRewardsData ParseRewards(AJSValue resourcesJsValue, AJSValue itemsJsValue)
        {
            var factory = Use<IConfig>().Factory;
            var dc = Container.Use<IDataCenter>();

            // The ProtectObject and ReleaseObject calls below act on these copies, not on the
            // caller's arguments. The rest of the method reads only the copies.
            AJSValue resourcesJSValue = JsHelper.Copy(resourcesJsValue);
            AJSValue itemsJSValue = JsHelper.Copy(itemsJsValue);
            factory.ProtectObject(resourcesJSValue);
            factory.ProtectObject(itemsJSValue);

            RecievedRewardsData receivedRewardsData = new RecievedRewardsData();

            List<RecievedReward> rewardsList = receivedRewardsData.Rewards;

            // The early return happens only when both inputs are empty. Null, a JS null, and an
            // object with zero properties all count as empty. If items are empty but resources are
            // not, execution falls through to the parsing below.
            if (itemsJSValue == null || itemsJSValue.IsNull || itemsJSValue.GetPropertyNames().Count == 0)
            {
                if (resourcesJSValue == null || resourcesJSValue.IsNull ||
                    resourcesJSValue.GetPropertyNames().Count == 0)
                {
                    // there is no any reward!
                    factory.ReleaseObject(resourcesJSValue);
                    // Both releases must run before this return, to match the two ProtectObject
                    // calls above.
                    factory.ReleaseObject(itemsJSValue);
                    return receivedRewardsData;
                }
            }


            // Each simple resource key is tested separately, so a payload can yield up to six
            // simple entries, in the fixed order real_balance, game_balance, food, energy, xp,
            // battle_points.
            if (resourcesJSValue != null && !resourcesJSValue.IsNull)
            {

                if (resourcesJSValue.HasProperty("real_balance"))
                {
                    var simpleResourceDef = GetSimpleResourceDefinition(RewardType.REAL_BALANCE);
                    rewardsList.Add(new RecievedReward(RewardType.REAL_BALANCE,resourcesJSValue.GetProperty("real_balance").AsInt, simpleResourceDef));
                }
                if (resourcesJSValue.HasProperty("game_balance"))
                {
                    var simpleResourceDef = GetSimpleResourceDefinition(RewardType.GAME_BALANCE);
                    rewardsList.Add(new RecievedReward(RewardType.GAME_BALANCE, resourcesJSValue.GetProperty("game_balance").AsInt, simpleResourceDef));
                }
                if (resourcesJSValue.HasProperty("food"))
                {
                    var simpleResourceDef = GetSimpleResourceDefinition(RewardType.FOOD);
                    rewardsList.Add(new RecievedReward(RewardType.FOOD, resourcesJSValue.GetProperty("food").AsInt, simpleResourceDef));
                }
                if (resourcesJSValue.HasProperty("energy"))
                {
                    var simpleResourceDef = GetSimpleResourceDefinition(RewardType.ENERGY);
                    rewardsList.Add(new RecievedReward(RewardType.ENERGY, resourcesJSValue.GetProperty("energy").AsInt, simpleResourceDef));
                }
                // The payload key is "xp" while the reward type is EXPERIENCE.
                // GetSimpleResourceDefinition maps EXPERIENCE back to the same "xp" key.
                if (resourcesJSValue.HasProperty("xp"))
                {
                    var simpleResourceDef = GetSimpleResourceDefinition(RewardType.EXPERIENCE);
                    rewardsList.Add(new RecievedReward(RewardType.EXPERIENCE, resourcesJSValue.GetProperty("xp").AsInt, simpleResourceDef));
                }
                if (resourcesJSValue.HasProperty("battle_points"))
                {
                    var simpleResourceDef = GetSimpleResourceDefinition(RewardType.BATTLE_POINTS);
                    rewardsList.Add(new RecievedReward(RewardType.BATTLE_POINTS, resourcesJSValue.GetProperty("battle_points").AsInt, simpleResourceDef));
                }
                // The nested object maps resource ids to amounts. The kind of entry is chosen from
                // the runtime type of the looked-up definition. An EssenceDefinition becomes
                // ESSENCE and a MaterialDefinition becomes MATERIAL. A definition of any other
                // type adds nothing.
                if (resourcesJSValue.HasProperty("resources"))
                {
                    var resources = resourcesJSValue.GetProperty("resources");
                    foreach (var key in resources.GetPropertyNames())
                    {
                        var def = dc.Definitions.Resources.Resources[key];
                        if (def is EssenceDefinition)
                        {
                            rewardsList.Add(new RecievedReward(RewardType.ESSENCE, resources.GetProperty(key).AsInt, def));
                        }

                        if (def is MaterialDefinition)
                        {
                            rewardsList.Add(new RecievedReward(RewardType.MATERIAL, resources.GetProperty(key).AsInt, def));
                        }
                    }
                }
            }

            if (itemsJSValue != null && !itemsJSValue.IsNull)
            {
                foreach (var key in itemsJSValue.GetPropertyNames())
                {
                    var itemDef = dc.Definitions.GetDefinition<ObjectDefinition>(key);
                    // The fourth argument marks whether the item is a random egg, as decided by
                    // the definitions table for this definition.
                    rewardsList.Add(new RecievedReward(RewardType.ITEM, itemsJSValue.GetProperty(key).AsInt, itemDef, dc.Definitions.IsRandomEgg(itemDef)));
                }
            }
            // These releases pair with the ProtectObject calls at the top. Any new return added
            // between them needs the same two calls.
            factory.ReleaseObject(resourcesJSValue);
            factory.ReleaseObject(itemsJSValue);
            return receivedRewardsData;
        }

        /// <summary>
        /// Maps six reward types to their keys in the SimpleResources table, and the lookup is
        /// repeated on every call. Every caller in this class passes only these six types.
        /// </summary>
        public SimpleResourceDefinition GetSimpleResourceDefinition(RewardType rewardType)
        {
            var dc = Container.Use<IDataCenter>();
            var defs = dc.Definitions.SimpleResources.Resources;
            switch (rewardType)
            {
                case RewardType.EXPERIENCE:
                    // The EXPERIENCE type uses the "xp" key, not "exp".
                    return defs["xp"];
                case RewardType.GAME_BALANCE:
                    return defs["game_balance"];
                case RewardType.REAL_BALANCE:
                    return defs["real_balance"];
                case RewardType.FOOD:
                    return defs["food"];
                case RewardType.ENERGY:
                    return defs["energy"];
                case RewardType.BATTLE_POINTS:
                    return defs["battle_points"];
            }
            // Reached for any type without a case above, such as ITEM, MATERIAL or ESSENCE.
            throw new ArgumentOutOfRangeException(rewardType + " is not a simple resource!", rewardType, null);
        }

        /// <summary>
        /// A null reward gives an empty result. Energy and battle points are added when they are
        /// non-zero, while the cost-rate values are added only when above zero. Those rate values
        /// are narrowed with an (int) cast.
        /// </summary>
        public RecievedRewardsData ConvertRewards(DLFTournamentReward reward)
        {
            var dc = Container.Use<IDataCenter>();

            RecievedRewardsData receivedRewardsData = new RecievedRewardsData();
            List<RecievedReward> rewardsList = receivedRewardsData.Rewards;

            if (reward == null)
                return receivedRewardsData;

            DLFTournamentRewardValue rewardValue = reward.RewardValue;

            // This is a non-zero test, so a negative energy value would also produce an entry.
            if (rewardValue.Energy != 0)
            {
                var simpleResourceDef = GetSimpleResourceDefinition(RewardType.ENERGY);
                rewardsList.Add(new RecievedReward(RewardType.ENERGY, rewardValue.Energy, simpleResourceDef));
            }

            if (rewardValue.BattlePointsBonus != 0)
            {
                var simpleResourceDef = GetSimpleResourceDefinition(RewardType.BATTLE_POINTS);
                rewardsList.Add(new RecievedReward(RewardType.BATTLE_POINTS, rewardValue.BattlePointsBonus, simpleResourceDef));
            }

            CostDefinition resRates;
            resRates = rewardValue.RewardsList;
            if (resRates.Exp > 0)
            {
                var simpleResourceDef = GetSimpleResourceDefinition(RewardType.EXPERIENCE);
                rewardsList.Add(new RecievedReward(RewardType.EXPERIENCE, (int)resRates.Exp, simpleResourceDef));
            }
            if (resRates.Food > 0)
            {
                var simpleResourceDef = GetSimpleResourceDefinition(RewardType.FOOD);
                rewardsList.Add(new RecievedReward(RewardType.FOOD, (int)resRates.Food, simpleResourceDef));
            }
            if (resRates.GameBalance > 0)
            {
                var simpleResourceDef = GetSimpleResourceDefinition(RewardType.GAME_BALANCE);
                rewardsList.Add(new RecievedReward(RewardType.GAME_BALANCE, (int)resRates.GameBalance, simpleResourceDef));
            }
            if (resRates.RealBalance > 0)
            {
                var simpleResourceDef = GetSimpleResourceDefinition(RewardType.REAL_BALANCE);
                rewardsList.Add(new RecievedReward(RewardType.REAL_BALANCE, (int)resRates.RealBalance, simpleResourceDef));
            }

            // Only the first map item is turned into a reward, always with amount 1, however many
            // the list holds. The entry is added even when no definition is found, and that case
            // is also logged as an error.
            if (rewardValue.MapItems.Count > 0)
            {
                var itemTypeId = rewardValue.MapItems.First();
                var ogDef = dc.Definitions.GetDefinition(itemTypeId);
                rewardsList.Add(new RecievedReward(RewardType.ITEM, 1, ogDef));
                if (ogDef == null)
                {
                    DebugLogs.D.LogError("Models", "Not Found Def: " + itemTypeId);
                }
            }

            // As with map items, only the first forge item counts, with amount 1. No log is
            // written when its definition is missing.
            if (rewardValue.ForgeItems.Count > 0)
            {
                var itemTypeId = rewardValue.ForgeItems.First().TypeId;
                var ogDef = dc.Definitions.GetDefinition(itemTypeId);
                rewardsList.Add(new RecievedReward(RewardType.ITEM, 1, ogDef));
            }

            // The buffed dragon is resolved from the dragon-buff definitions by id, but it is
            // still reported as an ITEM with amount 1.
            if (rewardValue.BuffedDragons.Count > 0)
            {
                var id = rewardValue.BuffedDragons.First();
                var ddbDef = dc.Definitions.DLFDragonBuffsDefinition.GetDefinitionById(id);
                rewardsList.Add(new RecievedReward(RewardType.ITEM, 1, ddbDef));
            }
            
            var currency = resRates.Resources;

            // Every resource pair is added with no check on its amount. A ResourceType of exactly
            // "material" becomes MATERIAL, and any other type becomes ESSENCE. This differs from
            // ParseRewards, which decides by the definition's runtime type.
            foreach (var resPair in currency)
            {
                var resDef = dc.Definitions.Resources[resPair.Key];
                if (resDef.ResourceType == "material")
                {
                    rewardsList.Add(new RecievedReward(RewardType.MATERIAL, (int)resPair.Value, resDef));
                }
                else
                {
                    rewardsList.Add(new RecievedReward(RewardType.ESSENCE, (int)resPair.Value, resDef));
                }
            }

            return receivedRewardsData;
        }

        #region Model Conversions

        /// <summary>
        /// The nullable fields use null to mean absent. A field set to 0 still produces an entry
        /// with amount 0. The simple resource keys are looked up directly, but they are the same
        /// keys GetSimpleResourceDefinition uses.
        /// </summary>
        public RecievedRewardsData FromRewardDefinition(RewardDefinition rewardDef)
        {
            var dc = Container.Use<IDataCenter>();

            var receivedRewardsData = new RecievedRewardsData();
            var rewardsList = receivedRewardsData.Rewards;

            if (rewardDef.ExpReward != null)
            {
                var simpleResourceDef = dc.Definitions.SimpleResources.Resources["xp"];
                rewardsList.Add(new RecievedReward(RewardType.EXPERIENCE, rewardDef.ExpReward.Value, simpleResourceDef));
            }
            if (rewardDef.GameBalanceReward != null)
            {
                var simpleResourceDef = dc.Definitions.SimpleResources.Resources["game_balance"];
                rewardsList.Add(new RecievedReward(RewardType.GAME_BALANCE, rewardDef.GameBalanceReward.Value, simpleResourceDef));
            }
            if (rewardDef.FoodReward != null)
            {
                var simpleResourceDef = dc.Definitions.SimpleResources.Resources["food"];
                rewardsList.Add(new RecievedReward(RewardType.FOOD, rewardDef.FoodReward.Value, simpleResourceDef));
            }
            if (rewardDef.RealBalanceReward != null)
            {
                var simpleResourceDef = dc.Definitions.SimpleResources.Resources["real_balance"];
                rewardsList.Add(new RecievedReward(RewardType.REAL_BALANCE, rewardDef.RealBalanceReward.Value, simpleResourceDef));
            }
            if (rewardDef.DragonsReward != null)
            {
                // Each dragon id adds its own ITEM entry with amount 1, so a repeated id gives
                // repeated entries rather than a larger amount.
                foreach (var id in rewardDef.DragonsReward)
                {
                    var itemDef = dc.Definitions.GetDefinition(id);
                    rewardsList.Add(new RecievedReward(RewardType.ITEM, 1, itemDef));
                }
            }
            if (rewardDef.BuildingsReward != null)
            {
                foreach (var id in rewardDef.BuildingsReward)
                {
                    var itemDef = dc.Definitions.GetDefinition(id);
                    rewardsList.Add(new RecievedReward(RewardType.ITEM, 1, itemDef));
                }
            }

            return receivedRewardsData;
        }

        /// <summary>
        /// Only amounts above zero in the Resources dictionary are read. Just four keys are
        /// recognised there, and any other key is skipped. The top-level RealBalance, Exp and
        /// GameBalance fields are then added as separate entries. For example, Resources
        /// {"game_balance":50} together with GameBalance 20 yields two GAME_BALANCE entries, 50 and
        /// then 20.
        /// </summary>
        public RecievedRewardsData FromCostDefinition(CostDefinition costDefinition)
        {
            var receivedRewardsData = new RecievedRewardsData();
            var rewardsList = receivedRewardsData.Rewards;

            foreach (var res in costDefinition.Resources)
            {
                if (res.Value <= 0)
                    continue;

                if (res.Key == "game_balance")
                    rewardsList.Add(new RecievedReward(RewardType.GAME_BALANCE, (int)res.Value, GetSimpleResourceDefinition(RewardType.GAME_BALANCE)));
                if (res.Key == "real_balance")
                    rewardsList.Add(new RecievedReward(RewardType.REAL_BALANCE, (int)res.Value, GetSimpleResourceDefinition(RewardType.REAL_BALANCE)));
                // The mithril_ore definition comes from Locator.Def rather than from the data
                // center used elsewhere in this class.
                if (res.Key == "mithril_ore")
                {
                    var resDef = Locator.Def.Resources["mithril_ore"];
                    rewardsList.Add(new RecievedReward(RewardType.MATERIAL, (int) res.Value, resDef));
                }
                    
                // The dictionary key checked here is "exp", unlike the "xp" key used by the JS
                // payloads and the simple resource table.
                if (res.Key == "exp")
                    rewardsList.Add(new RecievedReward(RewardType.EXPERIENCE, (int)res.Value, GetSimpleResourceDefinition(RewardType.EXPERIENCE)));
            }

            if (costDefinition.RealBalance > 0)
                rewardsList.Add(new RecievedReward(RewardType.REAL_BALANCE, (int)costDefinition.RealBalance, GetSimpleResourceDefinition(RewardType.REAL_BALANCE)));
            if (costDefinition.Exp > 0)
                rewardsList.Add(new RecievedReward(RewardType.EXPERIENCE, (int)costDefinition.Exp, GetSimpleResourceDefinition(RewardType.EXPERIENCE)));
            if (costDefinition.GameBalance > 0)
                rewardsList.Add(new RecievedReward(RewardType.GAME_BALANCE, (int)costDefinition.GameBalance, GetSimpleResourceDefinition(RewardType.GAME_BALANCE)));

            return receivedRewardsData;
        }

        /// <summary>
        /// Expects DragonsReward to be non-null, since it is iterated without a check; an empty
        /// collection adds nothing. Dragons are listed first, each with amount 1 and a random-egg
        /// flag. Currencies, experience and food follow, and each is added only when its amount is
        /// above zero.
        /// </summary>
        public RecievedRewardsData FromQuestDefinition(QuestDefinition questDefinition)
        {
            var dc = Container.Use<IDataCenter>();

            var receivedRewardsData = new RecievedRewardsData();
            var rewardsList = receivedRewardsData.Rewards;

            foreach (var id in questDefinition.DragonsReward)
            {
                var itemDef = dc.Definitions.GetDefinition(id);
                rewardsList.Add(new RecievedReward(RewardType.ITEM, 1, itemDef, dc.Definitions.IsRandomEgg(itemDef)));
            }

            if (questDefinition.RealBalanceReward > 0)
                rewardsList.Add(new RecievedReward(RewardType.REAL_BALANCE, questDefinition.RealBalanceReward, GetSimpleResourceDefinition(RewardType.REAL_BALANCE)));
            if (questDefinition.GameBalanceReward > 0)
                rewardsList.Add(new RecievedReward(RewardType.GAME_BALANCE, questDefinition.GameBalanceReward, GetSimpleResourceDefinition(RewardType.GAME_BALANCE)));
            if (questDefinition.ExpReward > 0)
                rewardsList.Add(new RecievedReward(RewardType.EXPERIENCE, questDefinition.ExpReward, GetSimpleResourceDefinition(RewardType.EXPERIENCE)));
            if (questDefinition.FoodReward > 0)
                rewardsList.Add(new RecievedReward(RewardType.FOOD, questDefinition.FoodReward, GetSimpleResourceDefinition(RewardType.FOOD)));

            return receivedRewardsData;
        }

        #endregion
    }
}
