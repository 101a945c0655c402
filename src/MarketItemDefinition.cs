/*
 * Describes one market offer read from its data hash: a localized name, an icon, an optional bonus
 * and filter, per-currency reward tables and an optional link to an ad definition. The name is
 * stored as a locale key and translated on every read. GetReward picks a value by player level
 * from the USD table. For an ad-based offer it instead returns the reward count of the ad
 * definition, which is looked up through the container's data center.
 */
using Newtonsoft.Json;
using System;
using System.Runtime;
using Object = System.Object;
using Assets.Scripts.GameData.Definitions.CommonDefinition;

using System.Collections.Generic;
using Assets.Scripts.Gui.Dialog;

public class MarketItemDefinition : BaseDefinition, IObjectDefinitionDescription
{
    private readonly IServiceContainer _container;
    private string _adDefinitionId;

    public MarketItemDefinition(string typeId, AJSValue hash, IDefGenerator generator, IServiceContainer container)
		: base (typeId, hash, generator)
    {
        _container = container;
        Parse(hash);
    }

    public string Name { get {
        return Locale.Instance.GetString(_nameId);
    } }
    public string Description { get { return Name; } }
    public string IconId { get; private set; }
    public InfoType InfoType { get { return InfoType.None; } }
    public IBaseDefinition InfoDefinition { get { return this; } }

    public float? Bonus { get; private set; }
    public bool IsMobile { get; private set; }

    public PricepointVO Pricepoint { get; private set; }
    public bool IsAdsBased { get { return !string.IsNullOrEmpty(_adDefinitionId); } }

    private string _nameId;
    private Dictionary<string, long[]> Reward;

    private Dictionary<string, float[]> RewardMobile;


    private IDataCenter DataCenter
    {
        get { return _container.Use<IDataCenter>(); }
    }



    private void Parse(AJSValue hash)
    {
        // name is read without a presence check, so the hash must contain it; Description repeats
        // the same localized text.
        _nameId = hash["name"].AsString;
        IconId = hash.HasProperty("icon_id")? hash["icon_id"].AsString : null;
        Bonus = this.ConvertToNullable<float>(hash["bonus"]);
        IsMobile = hash.HasProperty("is_mobile") && hash["is_mobile"].AsBool;
        if (hash.HasProperty("filter"))
        {
            Filter = hash["filter"].AsString;
        }

        if (hash.HasProperty("ad_definition_id"))
        {
            _adDefinitionId = hash["ad_definition_id"].AsString;
        }

        Reward = new Dictionary<string, long[]>();
        RewardMobile = new Dictionary<string, float[]>();
        if (hash.HasProperty("reward"))
        {
            var reward = hash.GetProperty("reward");
            foreach(var value in reward.GetPropertyNames())
            {
                var rewardValues = reward.GetProperty(value).ToList();
                Reward[value] = new long[rewardValues.Count];

                // Mobile offers fill only the float table. Their long table has the right length
                // but stays all zeros, so GetReward returns 0 for a mobile offer that is not ad
                // based.
                if (IsMobile)
                {
                    RewardMobile[value] = new float[rewardValues.Count];
                }

                for (int i = 0; i < rewardValues.Count; i++)
                {
                    if (IsMobile)
                    {
                        RewardMobile[value][i] = (float) rewardValues[i].AsNumber;
                    }
                    else
                    {
                        Reward[value][i] = (long) rewardValues[i].AsNumber;
                    }
                }
            }
        }
    }

    public UnityAdDefinition AdDefinition
    {
        get
        {
            if (string.IsNullOrEmpty(_adDefinitionId))
            {
                return null;
            }
            // Resolved through the data center on every read rather than cached.
            return DataCenter.Definitions.GetDefinition<UnityAdDefinition>(_adDefinitionId);
        }
    }

    public long GetReward(int level)
    {
        if (IsAdsBased)
            return AdDefinition.RewardCount;

        long[] reward;
        string cur = "USD";
        if (!Reward.TryGetValue(cur, out reward) && !Reward.TryGetValue("USD", out reward))
            throw new Exception("There is no reward neither given currency: " + cur + " nor default (" + TypeId + ")");

        // Levels are 1-based and capped at the last entry: with rewards [10, 20, 30], level 2
        // gives 20 and level 7 gives 30. The level must be at least 1.
        return level > reward.Length ? reward[reward.Length - 1] : reward[level - 1];
    }

    public override string ToString()
    {
        return Name;
    }
}
