/*
 * A bool-valued forge functor that filters items. Each of the four item-kind predicates starts as
 * accept-all. The builder methods hide the base ones and return ForgeItemFilter, so calls can
 * chain without casts.
 */
using System;
using System.Runtime.CompilerServices;

public class ForgeItemFilter : ForgeItemFunctor<bool>
{
    public ForgeItemFilter()
    {
        // Accept-all defaults let an item kind with no predicate set pass every item.
        mCraftArmorData = new Func<CraftArmorData, bool>(_ => true);
        mStoreArmorData = new Func<StoreArmorData, bool>(_ => true);
        mCraftAmuletData = new Func<CraftAmuletData, bool>(_ => true);
        mStoreAmuletData = new Func<StoreAmuletData, bool>(_ => true);
    }

    public Func<CraftArmorData, bool> CraftArmorFilter
    {
        get
        {
            return mCraftArmorData;
        }
    }
    public Func<StoreArmorData, bool> StoreArmorFilter
    {
        get
        {
            return mStoreArmorData;
        }
    }
    public Func<CraftAmuletData, bool> CraftAmultetFilter
    {
        get
        {
            return mCraftAmuletData;
        }
    }
    public Func<StoreAmuletData, bool> StoreAmuletFilter
    {
        get
        {
            return mStoreAmuletData;
        }
    }

    /// <summary>
    /// The base setter returns this, so the as-cast succeeds here. These methods hide rather than
    /// override, so only a reference typed ForgeItemFilter reaches them.
    /// </summary>
    public new ForgeItemFilter CraftArmor(Func<CraftArmorData, bool> fcad)
    {
        return base.CraftArmor(fcad) as ForgeItemFilter;
    }
    public new ForgeItemFilter StoreArmor(Func<StoreArmorData, bool> fsad)
    {
        return base.StoreArmor(fsad) as ForgeItemFilter;
    }
    public new ForgeItemFilter CraftAmulet(Func<CraftAmuletData, bool> fcad)
    {
        return base.CraftAmulet(fcad) as ForgeItemFilter;
    }
    public new ForgeItemFilter StoreAmulet(Func<StoreAmuletData, bool> fsad)
    {
        return base.StoreAmulet(fsad) as ForgeItemFilter;
    }
}
