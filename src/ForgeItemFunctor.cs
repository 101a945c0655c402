/*
 * Holds one function per forge item kind: crafted or stored armor and crafted or stored amulet.
 * Each setter stores its function and returns this, so setters chain. In this class the fields
 * stay null until set.
 */
using System;
using System.Runtime.CompilerServices;

public class ForgeItemFunctor<T>
{
    protected Func<CraftArmorData, T> mCraftArmorData;
    protected Func<StoreArmorData, T> mStoreArmorData;
    protected Func<CraftAmuletData, T> mCraftAmuletData;
    protected Func<StoreAmuletData, T> mStoreAmuletData;

    public ForgeItemFunctor<T> CraftArmor(Func<CraftArmorData, T> fcad) { 
        mCraftArmorData = fcad;
        return this;
    }
    public ForgeItemFunctor<T> StoreArmor(Func<StoreArmorData, T> fsad){
        mStoreArmorData = fsad;
        return this;
    }
    public ForgeItemFunctor<T> CraftAmulet(Func<CraftAmuletData, T> fcad) { 
        mCraftAmuletData = fcad;
        return this;
    }
    public ForgeItemFunctor<T> StoreAmulet(Func<StoreAmuletData, T> fsad){
        mStoreAmuletData = fsad;
        return this;
    }

    /// <summary>
    /// Concatenating the delegates prints their type names, not their logic, and an unset field
    /// prints as empty.
    /// </summary>
    public string GetReadOut()
    {
        return "\n ArmCr =" + mCraftArmorData +",\n ArmSt =" + mStoreArmorData +",\n AmCr =" + mCraftAmuletData +",\n AmSt =" + mStoreAmuletData;
    }
}
