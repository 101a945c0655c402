/*
 * Picks display names for dragons and keeps a reference count of the names in use. GenerateName
 * builds a candidate list from the dragon type's own names plus those of each element flag, then
 * removes names already in use. It returns a random localized entry, falling back to the full list
 * when every candidate is taken. UseName and ReleaseName must be paired so that a name's count can
 * return to zero and free it.
 */
using System;
using System.Collections.Generic;

public class NameGenerator : ServiceBase, INameGenerator
{
    private Random mRandom = new Random();

    /// <summary>
    /// Count of holders per name; a key exists only while its count is at least 1.
    /// </summary>
    private Dictionary<string, int> mNames = new Dictionary<string, int>();

    public bool IsNameUsed(string _name)
    {
        return mNames.ContainsKey(_name);
    }

    public string GenerateName(string _typeId)
    {
        var nameTableDef = Use<IDataCenter>().Definitions.NameTable;
        var dragonTypeDef = Use<IDataCenter>().Definitions.GetDefinition<DragonDefinition>(_typeId);

        var availableNames = new List<string>();
        if (nameTableDef.TypeNames.ContainsKey(dragonTypeDef.TypeId))
        {
            availableNames.AddRange(nameTableDef.TypeNames[dragonTypeDef.TypeId]);
        }

        // Each set bit of ElementTypes is looked up by its numeric value as a string, so a mask of
        // 5 checks the keys "1" and "4".
        for (int bit = 0; bit < 32; ++bit)
        {
            int bitValue = dragonTypeDef.ElementTypes & (1 << bit);
            if (bitValue == 0) continue;

            string key = System.Convert.ToString(bitValue);
            if (nameTableDef.ElementNames.ContainsKey(key))
            {
                availableNames.AddRange(nameTableDef.ElementNames[key]);
            }
        }

        List<string> allNames = new List<string>(availableNames);
        // Only one occurrence is removed per used name, so a name listed under both the type and
        // an element can still be picked.
        foreach (string name in mNames.Keys)
        {
            if (availableNames.Contains(name))
            {
                availableNames.Remove(name);
            }
        }

        List<string> namesList = (availableNames.Count == 0) ? allNames : availableNames;

        if (namesList.Count == 0) return "NoName";

        int randomIndex = mRandom.Next(namesList.Count);
        // The chosen entry is passed through Locale before it is returned, while availability is
        // checked against the table entries themselves.
        return Locale.Instance.GetString(namesList[randomIndex]);
    }
    
    public void UseName(string _name)
    {
        if (string.IsNullOrEmpty(_name)) return;

        if (mNames.ContainsKey(_name))
        {
            mNames[_name]++;
        }
        else
        {
            mNames[_name] = 1;
        }
    }

    public void ReleaseName(string _name)
    {
        if (string.IsNullOrEmpty(_name)) return;

        if (mNames.ContainsKey(_name))
        {
            if (mNames[_name] <= 1)
            {
				mNames.Remove(_name);
            }
            else
            {
                mNames[_name]--;
            }
        }
    }
}
