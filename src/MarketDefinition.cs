/*
 * Builds the market from a data hash with two sections: labels that tag item ids with label ids,
 * and wealth items. Labels are stored in both directions, item to labels and label to items, so
 * either lookup is one dictionary access. Wealth entries flagged is_mobile are kept as raw hashes
 * in MobileItems. All other entries become MarketItemDefinition objects through the generator, in
 * the hash's property order.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

public class MarketDefinition : BaseDefinition
{
    public MarketDefinition(string typeId, AJSValue hash, IDefGenerator generator)
		: base (typeId, hash, generator)
    {
        Parse(hash);
    }

    /// <summary>
    /// Null until a wealth section is parsed, so ItemsCount and GetItemDef need one.
    /// </summary>
    public List<MarketItemDefinition> Items { get; private set; }
    public Dictionary<string, AJSValue> MobileItems { get; private set; }

    public int ItemsCount { get { return Items.Count; } }

    private Dictionary<string, string[]> mLabels = new Dictionary<string, string[]>();

    private Dictionary<string, List<string>> mDefIdByLabel = new Dictionary<string, List<string>>();

    public IEnumerable<string> LabledItemIds { get { return mLabels.Keys; } }

    public bool HasLables { get { return mLabels.Count > 0; } }

    private void Parse(AJSValue hash)
    {
        if(hash.HasProperty("labels"))
        {
            var labels = hash.GetProperty("labels");

            // Example: labels { egg_a: [new, hot] } gives mLabels[egg_a] = [new, hot] and adds
            // egg_a to the reverse lists of both new and hot. A label repeated within one list
            // adds the item id twice.
            foreach(var labelDefId in labels.GetPropertyNames())
            {
                var labelIds = new List<string>();

                foreach(var labelId in labels[labelDefId].ToList())
                {
                    var labelIdStr = labelId.AsString;
                    labelIds.Add(labelIdStr);

                    if (!mDefIdByLabel.ContainsKey(labelIdStr))
                    {
                        mDefIdByLabel[labelIdStr] = new List<string>();
                    }

                    mDefIdByLabel[labelIdStr].Add(labelDefId);
                }

                mLabels.Add(labelDefId, labelIds.ToArray());
            }
        }

        if (hash.HasProperty("wealth"))
        {
            Items = new List<MarketItemDefinition>();
            MobileItems = new Dictionary<string, AJSValue>();

            var wealth = hash.GetProperty("wealth");
            foreach(var typeId in wealth.GetPropertyNames())
            {
                var wealthTypeId = wealth.GetProperty(typeId);
                if (wealthTypeId.HasProperty("is_mobile") && wealthTypeId.GetProperty("is_mobile").AsBool)
                {
                    MobileItems[typeId] = wealthTypeId;
                }
                else
                {
                    Items.Add(CreateMarketItem(typeId, wealthTypeId));
                }
            }
        }
    }

    public MarketItemDefinition CreateMarketItem(string itemId, AJSValue item)
    {
        return _defGenerator.GenerateDefinition<MarketItemDefinition>(itemId, item);
    }

    public string[] GetLablesId(string typeId)
    {
        // Unknown ids give an empty array rather than null.
        return mLabels.ContainsKey(typeId) ? mLabels[typeId] : new string[0];
    }

    public string[] GetLabledItemIds(string labelId)
    {
        if(mDefIdByLabel.ContainsKey(labelId))
        {
            // Returns a copy, so callers cannot change the reverse index.
            return mDefIdByLabel[labelId].ToArray();
        }

        return new string[0];
    }

    public MarketItemDefinition GetItemDef(string typeId)
    {
        // Linear scan returning the first item whose type id matches, or null.
        foreach (var item in Items)
        {
            if (item.TypeId == typeId)
                return item;
        }

        return null;
    }
}
