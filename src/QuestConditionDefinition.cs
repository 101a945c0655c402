/*
 * Reads one quest completion condition: display texts, target count, optional hint and hint
 * action, skip cost and rewards. The rewards.resources section is used twice: once as a generated
 * CostDefinition, and once read field by field into integer totals for xp, game balance, real
 * balance and food. Optional sections leave their properties null or zero. img, name and
 * description are read without presence checks, so the hash must contain them.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class QuestConditionDefinition : BaseDefinition
{
    public QuestConditionDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    private void Parse(AJSValue hash)
    {
        if (hash.HasProperty("achieve_id"))
        {
            AchievementID = hash["achieve_id"].AsString;
        }
        Icon = hash["img"].AsString;
        Name = hash["name"].AsString;
        Description = hash["description"].AsString;
        // GetValueOrDefault turns a null result into 0, so Count always holds a value after
        // parsing although its type is nullable.
        Count = this.ConvertToNullable<int>(hash.GetProperty("count")).GetValueOrDefault();
        if (hash.HasProperty("hint"))
        {
            Hint = hash["hint"].AsString;
        }

        if (hash.HasProperty("rewards"))
        {
            if (hash["rewards"].HasProperty("resources"))
            {
                // Generated with a null type id; the same resources are also parsed into the
                // integer rewards below.
                Reward = _defGenerator.GenerateDefinition<CostDefinition>(null, hash["rewards"]["resources"]);
            }
        }

        if (hash.HasProperty("cost"))
        {
            var costHash = hash["cost"];
            if (costHash != null)
            {
                SkipCost = _defGenerator.GenerateDefinition<CostDefinition>(null, costHash);
            }
        }

        if (hash.HasProperty("rewards"))
        {
            AJSValue reward = hash.GetProperty("rewards");

            if (reward.HasProperty("resources"))
            {
                AJSValue resources = reward.GetProperty("resources");

                // Each resource amount is optional and stays 0 when absent.
                if (resources.HasProperty("xp"))
                {
                    ExpReward = resources.GetProperty("xp").AsInt;
                }

                if (resources.HasProperty("game_balance"))
                {
                    GameBalanceReward = resources.GetProperty("game_balance").AsInt;
                }

                if (resources.HasProperty("real_balance"))
                {
                    RealBalanceReward = resources.GetProperty("real_balance").AsInt;
                }

                if (resources.HasProperty("food"))
                {
                    FoodReward = resources.GetProperty("food").AsInt;
                }
            }

            if (reward.HasProperty("buildings"))
            {
                // BuildingsReward and DragonsReward stay null unless their list is present, unlike
                // the quest-level lists, which start empty.
                List<AJSValue> buildings = reward.GetProperty("buildings").ToList();
                BuildingsReward = new List<string>();

                foreach (AJSValue building in buildings)
                {
                    BuildingsReward.Add(building.AsString);
                }
            }

            if (reward.HasProperty("dragons"))
            {
                List<AJSValue> dragons = reward.GetProperty("dragons").ToList();
                DragonsReward = new List<string>();
                
                foreach (AJSValue dragon in dragons)
                {
                    DragonsReward.Add(dragon.AsString);
                }
            }
        }       

        if (hash.HasProperty("hint_action"))
        {
            AJSValue hintAction = hash.GetProperty("hint_action");
            // A hint_action must have both name and params; each param value is stored as a string
            // under its key.
            HintActionName = hintAction["name"].AsString;

            HintParams = new Dictionary<string, string>();

            AJSValue paramsVar = hintAction.GetProperty("params");

            foreach (string key in paramsVar.GetPropertyNames())
            {
                HintParams.Add(key, paramsVar[key].AsString);
            }
        }
    }

    /// <summary>
    /// Set only when the hash has achieve_id; null otherwise.
    /// </summary>
    public string AchievementID { get; private set; }

    public string Icon { get; private set; }
    public string Name { get; private set; }
    public int? Count { get; private set; }
    public string Description { get; private set; }
    public string Hint { get; private set; }
    public CostDefinition Reward { get; private set; }

    public string HintActionName { get; private set; }
    public Dictionary<string, string> HintParams { get; private set; }

    public int ExpReward { get; private set; }
    public int GameBalanceReward { get; private set; }
    public int RealBalanceReward { get; private set; }
    public int FoodReward { get; private set; }

    public List<string> BuildingsReward { get; private set; }
    public List<string> DragonsReward { get; private set; }

    public CostDefinition SkipCost { get; private set; }
}
