/*
 * Represents a stack of stored armors as a list of forge item ids. It can resolve each id to its
 * ArmorModel through global forge storage.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;


public class StoreArmorData : ForgeArmorItemData, IStackable
{
    public List<int> mIdsList = new List<int>();

    public int Amount
    {
        get { return mIdsList.Count; }
    }

    public int First
    {
        // Returns -1 when the stack is empty.
        get { return mIdsList.Count > 0 ? mIdsList[0] : -1; }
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

    public void RemoveIds(IEnumerable<int> ids)
    {
        foreach (int id in ids)
            mIdsList.Remove(id);
    }

    public ArmorModel ArmorModelForIdx(int idx)
    {
        // idx must be in range. A stored item that is not an ArmorModel yields null.
        return (Locator.GlobalModel.ForgeStorage.Items[GetItemId(idx)] as ArmorModel);
    }

    public ArmorModel FirstArmorModel()
    {
        if (mIdsList.Count > 0)
        {
            return ArmorModelForIdx(0);
        }
        return null;
    }
}
