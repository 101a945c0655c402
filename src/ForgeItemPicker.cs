/*
 * A bool-valued forge functor used to pick items. It mirrors ForgeItemFilter: each predicate
 * defaults to accepting everything, and the hiding builder methods return ForgeItemPicker so
 * chained calls keep this type.
 */
using System;
using System.Runtime.CompilerServices;

public class ForgeItemPicker : ForgeItemFunctor<bool>
{
	public ForgeItemPicker()
	{
        // Accept-all defaults mean an item kind with no predicate set is always eligible.
        mCraftArmorData = new Func<CraftArmorData, bool>(_ => true);
        mStoreArmorData = new Func<StoreArmorData, bool>(_ => true);
        mCraftAmuletData = new Func<CraftAmuletData, bool>(_ => true);
        mStoreAmuletData = new Func<StoreAmuletData, bool>(_ => true);
	}

    public Func<CraftArmorData, bool> CraftArmorPicker
    {
        get
        {
            return mCraftArmorData;
        }
    }
    public Func<StoreArmorData, bool> StoreArmorPicker
    {
        get
        {
            return mStoreArmorData;
        }
    }
    public Func<CraftAmuletData, bool> CraftAmultetPicker
    {
        get
        {
            return mCraftAmuletData;
        }
    }
    public Func<StoreAmuletData, bool> StoreAmuletPicker
    {
        get
        {
            return mStoreAmuletData;
        }
    }

    /// <summary>
    /// The as-cast succeeds because the base returns this. A call made through a base-typed
    /// reference returns the base type instead.
    /// </summary>
    public new ForgeItemPicker CraftArmor(Func<CraftArmorData, bool> fcad)
    {
        return base.CraftArmor(fcad) as ForgeItemPicker;
    }
    public new ForgeItemPicker StoreArmor(Func<StoreArmorData, bool> fsad)
    {
        return base.StoreArmor(fsad) as ForgeItemPicker;
    }
    public new ForgeItemPicker CraftAmulet(Func<CraftAmuletData, bool> fcad)
    {
        return base.CraftAmulet(fcad) as ForgeItemPicker;
    }
    public new ForgeItemPicker StoreAmulet(Func<StoreAmuletData, bool> fsad)
    {
        return base.StoreAmulet(fsad) as ForgeItemPicker;
    }
}
