/*
 * Builds a table per player level of how many of each map item type is allowed. Parse first reads
 * the levels listed in the config. It then fills every item type a level lacks with the highest
 * limit set at that level or below, or -1 when there is none. MaxAmount reads the finished table.
 */
using System.Collections.Generic;

public class LevelMapItemsCount : BaseDefinition
{
    private Dictionary<int, Dictionary<string, int>> _table = new Dictionary<int, Dictionary<string, int>>();

    public LevelMapItemsCount(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public List<int> LevelTable { get; private set; }

    private void Parse(AJSValue hash)
    {
        var mapItemList = new List<string>();
        _table = new Dictionary<int, Dictionary<string, int>>();

        var propertyNames = hash.GetPropertyNames();
        foreach (var name in propertyNames)
        {
            // Level keys must be integer strings, because int.Parse throws otherwise.
            var level = int.Parse(name);
            var itemsDictionary = new Dictionary<string, int>();
            var itemConfig = hash[name];
            var itemProps = hash[name].GetPropertyNames();

            foreach (var itemType in itemProps)
            {
                itemsDictionary.Add(itemType, itemConfig[itemType].AsInt);
                // Collects every item type seen at any level, so the second pass knows which gaps
                // to fill.
                if (!mapItemList.Contains(itemType))
                {
                    mapItemList.Add(itemType);
                }
            }
            _table.Add(level, itemsDictionary);
        }

        // Filling starts only after every level is read, so CalcMaxAmount can see all lower
        // levels.
        foreach (var kvp in _table)
        {
            var level = kvp.Key;
            mapItemList.ForEach(_s =>
            {
                if (!kvp.Value.ContainsKey(_s))
                {
                    kvp.Value[_s] = CalcMaxAmount(_s, level);
                }
            });
        }
    }

    private int CalcMaxAmount(string mapItemType, int playerLevel)
    {
        // Example: levels 1 {house 2}, 3 {house 4}, 5 {farm 1}. Level 5 gets house 4, while levels
        // 1 and 3 get farm -1, because no level at or below them sets farm.
        var currentMax = -1;

        foreach (var kvp in _table)
        {
            if (kvp.Key > playerLevel)
                continue;
            foreach (var rules in kvp.Value)
            {
                if (rules.Key == mapItemType && rules.Value > currentMax)
                {
                    currentMax = rules.Value;
                }
            }
        }

        return currentMax;
    }

    /// <summary>
    /// Only levels listed in the config are found. Any other level, or an unknown item type,
    /// returns -1, even when a lower level sets a limit.
    /// </summary>
    public int MaxAmount(string mapItemType, int playerLevel)
    {
        if (!_table.ContainsKey(playerLevel) || !_table[playerLevel].ContainsKey(mapItemType))
        {
            return -1;
        }
        return _table[playerLevel][mapItemType];
    }
}
