/*
 * Extends a dragon obstacle with quest data: weighted reward sets, a constant reward set, a
 * refresh cost, a quest id and a completion description. Parse runs after the base constructor, so
 * the base filters and reward are read first. GetRewardSet turns each reward set into a dictionary
 * of reward definitions keyed by reward id, logging and skipping malformed entries. GetReward and
 * GetConstReward look up those dictionaries by id and return null on a miss.
 */
using System;
using System.Collections.Generic;

public class DragonQuestObstacleDefinition:DragonObstacleDefinition
{
    private const string REWARD_CONST_SET_PROPERTY_NAME = "const_reward_set";
    private const string REWARD_SET_PROPERTY_NAME = "reward_set";
    private const string REWARD_DEFINITION_PROPERTY_NAME = "rewards";
    private const string REWARD_WEIGHT_PROPERTY_NAME = "weight";
    private const string QUEST_ID_PROPRTY_NAME = "quest_id";
    private const string QUEST_COMPLETE_DESCRIPTION_PROPRTY_NAME = "quest_complete_desc";
    private const string REFRESH_REWARD_COST_PROPERTY_NAME = "refresh_cost";

    /// <summary>
    /// <para>Loot Series, used for reward</para>
    /// </summary>
    private Dictionary<string, RewardDefinition> mRewards = new Dictionary<string, RewardDefinition>();
    /// <summary>
    /// Starts empty, so GetConstReward returns null for any id when const_reward_set is absent.
    /// </summary>
    private Dictionary<string, RewardDefinition> mConstReward = new Dictionary<string, RewardDefinition>();

    public DragonQuestObstacleDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    /// <summary>
    /// Exposes the live dictionary, not a copy; when reward_set is missing, this is the empty
    /// dictionary created with the field.
    /// </summary>
    public Dictionary<string, RewardDefinition> Rewards
    {
        get
        {
            return mRewards;
        }
    }

    public CostDefinition RefreshCost { get; private set; }

    public float? RemoveWaitDuration { get; private set; }

    public string QuestId { get; private set; }

    public string QuestCompleteDesciption { get; private set; }

    private void Parse(AJSValue hash)
    {
        //Read reward definitions

        if (hash.HasProperty(REWARD_SET_PROPERTY_NAME))
        {
            AJSValue rewardSet = hash.GetProperty(REWARD_SET_PROPERTY_NAME);
            // Replaces the field's empty dictionary rather than merging into it.
            mRewards = GetRewardSet(rewardSet);
        }

        if(hash.HasProperty(REWARD_CONST_SET_PROPERTY_NAME))
        {
            AJSValue rewardSet = hash.GetProperty(REWARD_CONST_SET_PROPERTY_NAME);
            mConstReward = GetRewardSet(rewardSet);
        }

        if (hash.HasProperty(REFRESH_REWARD_COST_PROPERTY_NAME))
        {
            // Passes String.Empty as the type id; RefreshCost stays null when refresh_cost is
            // absent.
            RefreshCost = _defGenerator.GenerateDefinition<CostDefinition>(String.Empty,
                                                                           hash.GetProperty(
                                                                               REFRESH_REWARD_COST_PROPERTY_NAME));
        }

        //Read quest id
        QuestCompleteDesciption = hash.HasProperty(QUEST_COMPLETE_DESCRIPTION_PROPRTY_NAME) ? hash.GetProperty(QUEST_COMPLETE_DESCRIPTION_PROPRTY_NAME).AsString : String.Empty;

        // A missing quest id gives null, whereas a missing completion description gives an empty
        // string.
        QuestId = hash.HasProperty(QUEST_ID_PROPRTY_NAME) ? hash.GetProperty(QUEST_ID_PROPRTY_NAME).AsString : null;
    }

    /// <summary>
    /// Each entry must carry both a rewards and a weight key. The weight is checked for presence
    /// here but not read.
    /// </summary>
    private Dictionary<string, RewardDefinition> GetRewardSet(AJSValue rewardSet)
    {
        Dictionary<string, RewardDefinition> result = new Dictionary<string, RewardDefinition>();
        foreach (string rewardId in rewardSet.GetPropertyNames())
        {
            AJSValue rewardHash = rewardSet.GetProperty(rewardId);

            // An entry lacking either key is logged under the obstacle's TypeId and skipped, so
            // one bad entry does not stop the rest.
            if (!rewardHash.HasProperty(REWARD_DEFINITION_PROPERTY_NAME) || !rewardHash.HasProperty(REWARD_WEIGHT_PROPERTY_NAME))
            {
                DebugLogs.D.LogError("Common", String.Format("Definition '{0}' has invalid reward data", TypeId));
                continue;
            }

            RewardDefinition rewardDef = _defGenerator.GenerateDefinition<RewardDefinition>(rewardId, rewardHash.GetProperty(REWARD_DEFINITION_PROPERTY_NAME));
            // A null from the generator is likewise logged, with the reward id, and skipped.
            if (rewardDef == null)
            {
                DebugLogs.D.LogError("Common", String.Format("Definition '{0}' has invalid reward with type_id '{1}'", TypeId, rewardId));
                continue;
            }

            // Add throws on a repeated reward id; the ids come from the property names of one set.
            result.Add(rewardId, rewardDef);
        }

        return result;
    }

    public RewardDefinition GetReward(string typeId)
    {
        RewardDefinition result = null;
        // TryGetValue leaves result null on a miss, and a null typeId makes the dictionary throw
        // ArgumentNullException.
        mRewards.TryGetValue(typeId, out result);
        return result;
    }

    public RewardDefinition GetConstReward(string typeId)
    {
        RewardDefinition result = null;
        mConstReward.TryGetValue(typeId, out result);
        return result;
    }
}
