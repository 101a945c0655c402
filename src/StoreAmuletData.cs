/*
 * Represents a stack of stored amulets as a list of item ids. Amount is the number of ids, and ids
 * can be added, read by index, tested and removed.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class StoreAmuletData : ForgeAmuletItemData, IStackable
{
    public List<int> mIdsList = new List<int>();

    public int Amount
    {
        get { return mIdsList.Count; }
    }

    public void AddItemId(int id)
    {
        mIdsList.Add(id);
    }

    public int GetItemId(int idx)
    {
        return mIdsList[idx];
    }

    public bool ContainsId(int id)
    {
        return mIdsList.Contains(id);
    }

    /// <summary>
    /// List.Remove drops only the first match for each id. Ids that are not present are skipped.
    /// </summary>
    public void RemoveIds(IEnumerable<int> ids)
    {
        foreach (int id in ids)
            mIdsList.Remove(id);
    }
}
