/*
 * Holds one daily reward: an optional icon id and a list of rewards indexed by player level.
 * GetResourceReward maps a level onto that list. Levels outside the list are clamped to its first
 * or last entry.
 */
using System;
using System.Collections.Generic;

public class DailyRewardDefinition : BaseDefinition
{
    private readonly List<RewardDefinition> _resourceRewards = new List<RewardDefinition>();

    public DailyRewardDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public string IconId { get; private set; }

    private void Parse(AJSValue hash)
    {
        // A missing icon_id yields an empty string, not null.
        IconId = hash.HasProperty("icon_id") ? hash["icon_id"].AsString : string.Empty;

        // Without a rewards array the list stays empty, and GetResourceReward then throws.
        if (hash.HasProperty("rewards"))
        {
            var hashOfArrays = hash.GetProperty("rewards").ToList();
            foreach (var elHash in hashOfArrays)
            {
                var reward = _defGenerator.GenerateDefinition<RewardDefinition>(null, elHash);
                _resourceRewards.Add(reward);
            }
        }
    }

    public RewardDefinition GetResourceReward(int playerLevel)
    {
        // Example with three rewards: level 0 returns index 0, level 2 returns index 1, and level
        // 7 returns index 2, the last one.
        var count = _resourceRewards.Count;
        if (count == 0)
        {
            throw new Exception("No level-dependent rewards in ResourceReward");
        }

        if (playerLevel < 1)
        {
            return _resourceRewards[0];
        }

        if (playerLevel > count)
        {
            return _resourceRewards[count - 1];
        }

        return _resourceRewards[playerLevel - 1];
    }
}
