using System.Collections.Generic;

/// <summary>
/// A reward: balances, food and experience (null when not given), and the dragons and buildings
/// granted by type id.
/// </summary>
public class RewardDefinition : BaseDefinition
{
    public int? GameBalanceReward { get; private set; }
    public int? RealBalanceReward { get; private set; }
    public int? FoodReward { get; private set; }
    public int? ExpReward { get; private set; }
    public List<string> DragonsReward { get; private set; }
    public List<string> BuildingsReward { get; private set; }

    public RewardDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        if (hash != null)
        {
            Parse(hash);
        }
    }

    void Parse(AJSValue hash)
    {
        // A dragon quest's reward holds its balances under "resources", beside its "dragons", as the shared logic gives them.
        AJSValue resources = hash.HasProperty("resources") ? hash["resources"] : hash;
        GameBalanceReward = ReadInt(resources, "game_balance");
        RealBalanceReward = ReadInt(resources, "real_balance");
        FoodReward = ReadInt(resources, "food");
        ExpReward = ReadInt(resources, "xp");
        DragonsReward = ReadIds(hash, "dragons");
        BuildingsReward = ReadIds(hash, "buildings");
    }

    static int? ReadInt(AJSValue hash, string key)
    {
        if (!hash.HasProperty(key) || !hash[key].IsNumber)
        {
            return null;
        }
        return hash[key].AsInt;
    }

    static List<string> ReadIds(AJSValue hash, string key)
    {
        if (!hash.HasProperty(key) || hash[key].IsNull)
        {
            return null;
        }
        List<string> ids = new List<string>();
        foreach (AJSValue id in hash[key].ToList())
        {
            ids.Add(id.AsString);
        }
        return ids;
    }
}
