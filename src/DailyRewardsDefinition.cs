/*
 * Turns a JSON array into an ordered list of daily reward definitions, building each element
 * through the definition generator with an empty type id.
 */
using System.Collections.Generic;

public class DailyRewardsDefinition : BaseDefinition
{
    public DailyRewardsDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, null, generator)
    {
        Parse(hash);
    }

    public List<DailyRewardDefinition> DailyRewardDefinitions { get; private set; }

    private void Parse(AJSValue hash)
    {
        DailyRewardDefinitions = new List<DailyRewardDefinition>();
        var hashOfArrays = hash.ToList();
        foreach (var elHash in hashOfArrays)
        {
            var dailyReward = _defGenerator.GenerateDefinition<DailyRewardDefinition>(string.Empty, elHash);
            DailyRewardDefinitions.Add(dailyReward);
        }
    }
}
