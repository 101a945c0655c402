/*
 * Turns a reward definition into a flat list of display entries, one per non-null currency reward
 * and one per granted dragon or building. The static factory is the only way the properties get
 * set, since both setters are private.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GameData.ViewModels
{
    public class RewardViewData
    {
        public string Id { get; private set; }
        public IList<RewardElementData> Items { get; private set; }

        /// <summary>
        /// Entries are added in a fixed order: experience, game balance, food, real balance, then
        /// dragons, then buildings. The list order therefore does not depend on the order of fields
        /// in the definition.
        /// </summary>
        public static RewardViewData FromRewardDef(RewardDefinition rewardDef)
        {
            var data = new List<RewardElementData>();

            // Each currency reward is nullable, so null means that reward is absent. The value is
            // cast to int only after the null check.
            if (rewardDef.ExpReward != null)
                data.Add(RewardElementData.Create(RewardType.EXPERIENCE, (int)rewardDef.ExpReward));
            if (rewardDef.GameBalanceReward != null)
                data.Add(RewardElementData.Create(RewardType.GAME_BALANCE, (int)rewardDef.GameBalanceReward));
            if (rewardDef.FoodReward != null)
                data.Add(RewardElementData.Create(RewardType.FOOD, (int)rewardDef.FoodReward));
            if (rewardDef.RealBalanceReward != null)
                data.Add(RewardElementData.Create(RewardType.REAL_BALANCE, (int)rewardDef.RealBalanceReward));
            // Each dragon id becomes its own ITEM entry with amount 1. Listing the same id twice
            // yields two entries, not one entry with amount 2.
            if (rewardDef.DragonsReward != null)
                foreach (string dragonId in rewardDef.DragonsReward)
                    data.Add(RewardElementData.Create(RewardType.ITEM, 1, Locator.Def.GetDefinition<ObjectDefinition>(dragonId)));
            // Buildings are resolved through the same ObjectDefinition lookup as dragons, so they
            // also become ITEM entries with amount 1.
            if (rewardDef.BuildingsReward != null)
                foreach (string dragonId in rewardDef.BuildingsReward)
                    data.Add(RewardElementData.Create(RewardType.ITEM, 1, Locator.Def.GetDefinition<ObjectDefinition>(dragonId)));

            return new RewardViewData
            {
                Id = rewardDef.TypeId,
                Items = data
            };
        }
    }

    public class RewardElementData
    {
        public RewardType RewardType { get; private set; }
        public int Amount { get; private set; }
        public ObjectDefinition Definition { get; private set; }

        public static RewardElementData Create(RewardType rewardType, int amount, ObjectDefinition def = null)
        {
            return new RewardElementData 
            { 
                RewardType = rewardType, 
                Amount = amount, 
                Definition = def 
            };
        }
    }
}
