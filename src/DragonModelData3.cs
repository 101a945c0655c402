/*
 * Wraps a dragon definition, and optionally an owned dragon, for the team-selection list. It
 * exposes the level, name, icon, elements and rarity, and computes availability and whether
 * breeding perks exist. The definition-only constructor leaves mDragon null: Level and Name then
 * return 0 and empty, and availability and perks keep their defaults. Selected and Availability
 * raise their events only when the value actually changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//View "DLFDragonsTeam"
public class DragonModelData3
{
    protected readonly DragonObjectModel mDragon;
    protected readonly DragonDefinition mDef;
    protected DragonAvailability mAvailability;
    private bool mSelected;

    public DragonSelectionListMediator factory;
    public event Action<DragonModelData3> OnSelectedChange;
    public event Action<List<DLFDragonsTeamDragonSelectSlot>> OnAvailabilityChange;

    public DragonModelData3(DragonDefinition _dragonDef)
    {
        mDef = _dragonDef;
    }

    public DragonModelData3(DragonObjectModel _dragon, DragonSelectionListMediator _factory = null)
    {
        mDragon = _dragon;
        mDef = _dragon.Definition;
        // No handlers can be attached yet at this point, so this assignment reaches no listener.
        Availability = CheckDragon();
        ShowPerks = CheckPerksToShow();
        factory = _factory;
        ElementsDefs = ElementsHelper.GetElementsListByMask(Elements);
    }

    /// <summary>
    /// True as soon as any perk lists "breeding" among its Types.
    /// </summary>
    private bool CheckPerksToShow()
    {
        foreach (PerkDefinition perk in mDragon.Perks)
        {
            if (Array.IndexOf(perk.Types, "breeding") >= 0)
            {
                return true;
            }
        }

        return false;
    }

    public int Id { get { return mDragon.ItemId; } }

    public List<ElementsDefinition> ElementsDefs { get; private set; }

    public bool ShowPerks { get; private set; }

    public void OnShowPerks()
    {
        GuiManager.I.ShowDialog<DialogPerkInfoMediator>(null, null, ShowMethod.AddFront, null)
            .Init(mDragon, "breeding");
    }

    public bool Selected
    {
        get
        {
            return mSelected;
        }

        set
        {
            if (mSelected == value)
            {
                return;
            }
            mSelected = value;

            if (OnSelectedChange != null)
            {
                OnSelectedChange(this);
            }
        }
    }

    public int Level
    {
        get
        {
            if (mDragon == null)
            {
                return 0;
            }
            return mDragon.Level;
        }
    }

    public string Name
    {
        get
        {
            if (mDragon == null)
            {
                return string.Empty;
            }
            return mDragon.Name;
        }
    }

    public string Type
    {
        get
        {
            return mDef.Name;
        }
    }

    public string TypeId
    {
        get
        {
            return mDef.TypeId;
        }
    }

    public int Elements
    {
        get
        {
            return mDef.ElementTypes;
        }
    }

    public int ElementCount
    {
        get
        {
            return mDef.ElementCount;
        }
    }

    public string Icon
    {
        get
        {
            return mDef.IconNameId;
        }
    }

    /// <summary>
    /// Checked from the highest threshold down. Unique or above maps to Unique, Rare up to just
    /// below Unique maps to Rare, and anything lower maps to Normal.
    /// </summary>
    public DragonRarity Rarity
    {
        get
        {
            if (mDef.Rarity >= global::Rarity.Unique)
            {
                return DragonRarity.Unique;
            }
            if (mDef.Rarity >= global::Rarity.Rare)
            {
                return DragonRarity.Rare;
            }
            return DragonRarity.Normal;
        }
    }

    public DragonAvailability Availability
    {
        get
        {
            return mAvailability;
        }
        set
        {
            if (mAvailability == value)
            {
                return;
            }
            mAvailability = value;
            if (OnAvailabilityChange != null)
            {
                // Listeners receive null here, not a list of slots.
                OnAvailabilityChange(null);
            }
        }
    }

    /// <summary>
    /// An activity takes precedence over level. A Storage activity gives Storage, and any other
    /// non-null activity gives Activity. Otherwise a level below the required battle level gives
    /// Level, and everything else is Available.
    /// </summary>
    public DragonAvailability CheckDragon()
    {
        if (mDragon.ActivityType != null)
        {
            switch (mDragon.ActivityType)
            {
                case DragonObjectModel.Activity.Storage:
                    return DragonAvailability.Storage;
                default:
                    return DragonAvailability.Activity;
            }
        }

        if (CheckDragonAvailabilityByLevel())
        {
            return DragonAvailability.Level;
        }

        return DragonAvailability.Available;
    }

    /// <summary>
    /// Virtual, so a subclass can replace the level rule used by CheckDragon.
    /// </summary>
    protected virtual bool CheckDragonAvailabilityByLevel()
    {
        return Level < Locator.Def.DLFCommonDefinition.DragonLevelForBattleRequire;
    }

    public DragonObjectModel Dragon
    {
        get
        {
            return mDragon;
        }
    }

    public DragonDefinition Def
    {
        get
        {
            return mDef;
        }
    }
}
