/*
 * Keeps one armor piece's level, experience, owning dragon and inserted amulets. Its derived stats
 * come from the shared logic query. The armor is built from either a battle snapshot or a server
 * hash. After that, context events change single properties or single slots. Changes that affect
 * stats call UpdateDynamicParams before InvokeModelUpdated, so listeners see recalculated values.
 */
using System;
using System.Collections.Generic;

public class ArmorModel : ForgeStorageItemModel
{
    public class InsertedAmulet
    {
        public string TypeId;

        public InsertedAmulet(AJSValue _hash)
        {
            TypeId = _hash["type_id"].AsString;
        }

        public AmuletDefinition Definition
        {
            get { return Locator.GlobalModel.Definitions.Amulets.GetAmulet(TypeId); }
        }
    }

    public ArmorModel(DLFBattleDragonModel.DLFBattleArmor bdm, IServiceContainer container) : base(container)
    {
        TypeId      = bdm.type_id;
        // Copies the snapshot's slots into a new dictionary, so later slot edits do not change the
        // snapshot. Only Attack and Defense are computed here. AvailableSlots, MaxLevel and
        // Elements stay at zero, so GetFreeSlotIds yields nothing and CanUpgrade is false.
        Slots       = new Dictionary<int, InsertedAmulet>(bdm.Slots);
        Level       = bdm.level;

        Attack      = Use<ISharedLogicQuery>().Armors.CalculateArmorAttack(TypeId, Level);
        Defense     = Use<ISharedLogicQuery>().Armors.CalculateArmorDefense(TypeId, Level);
    }

    public ArmorModel(AJSValue hash, IServiceContainer container) : base(hash, container)
    {
        if (hash.HasProperty("xp"))
            Experience = hash["xp"].AsInt;

        // A missing level defaults to 1.
        if (hash.HasProperty("level"))
            Level = hash["level"].AsInt;
        else
            Level = 1;

        if (hash.HasProperty("dragon_id"))
            DragonId = hash["dragon_id"].AsInt;

        Slots = new Dictionary<int, InsertedAmulet>();
        if (hash.HasProperty("slots"))
        {
            var slotNames = hash["slots"].GetPropertyNames();
            foreach (string slotName in slotNames)
            {
                // Slot names are parsed with int.Parse, so a non-numeric name throws.
                Slots.Add(int.Parse(slotName), new InsertedAmulet(hash["slots"][slotName]));
            }
        }
        
        UpdateDynamicParams();
    }

    public int? DragonId { get; private set; }
    public int Experience { get; private set; }
    public int Level { get; private set; }
    public bool HasAmuletsInstalled { get { return Slots.Count > 0; } }

    public int Attack { get; private set; }
    public int Defense { get; private set; }

    public int AvailableSlots { get; private set; }
    public int MaxLevel { get; private set; }
    public int Elements { get; private set; }
    public bool CanUpgrade { get { return Level < MaxLevel; } }

    public Dictionary<int, InsertedAmulet> Slots { get; private set; } 

    public ArmorDefinition Definition
    {
        get { return Locator.Def.GetDefinition<ArmorDefinition>(TypeId); }
    }

    public IEnumerable<int> GetFreeSlotIds()
    {
        // Lazy: Slots is read when the result is enumerated. Example: AvailableSlots 3 and Slots
        // holding only 1 yields 0 and 2.
        for (int slotId = 0; slotId < AvailableSlots; slotId++)
        {
            if (!Slots.ContainsKey(slotId))
                yield return slotId;
        }
    }

    public bool IsIdentical(ArmorModel am)
    {
        // True only when both pieces have no dragon and no amulets, so an equipped or socketed
        // armor never matches, not even itself.
        return am != null && am.TypeId == TypeId
               && (!am.DragonId.HasValue && !DragonId.HasValue)
               && (Level == am.Level)
               && (am.Experience == Experience)
               && (Slots.Count == 0 && am.Slots.Count == 0);
    }

    public override void HandleContextEvent(string[] path, AJSValue value)
    {
        if (path.Length < 4)
            return;

        if (path.Length == 4)
            UpdateProperty(path[3], value);
        // A five-segment path such as [..., "slots", "2"] edits a single slot. A null value
        // removes the slot, and any other value replaces it.
        if (path.Length == 5 && path[3] == "slots")
        {
            // Convert.ToInt32 throws if the segment is not numeric.
            int slotId = Convert.ToInt32(path[4]);
            if (!value.IsNull)
            {
                Slots[slotId] = new InsertedAmulet(value);
            }
            else
            {
                if(Slots.ContainsKey(slotId))
                    Slots.Remove(slotId);
            }
            // Recalculates and notifies even when removing a slot that was already empty.
            UpdateDynamicParams();
            InvokeModelUpdated();
        }
    }

    private void UpdateDynamicParams()
    {
        // Attack, Defense and MaxLevel depend on type and level. AvailableSlots and Elements are
        // looked up by ItemId.
        Attack      = Use<ISharedLogicQuery>().Armors.CalculateArmorAttack(TypeId, Level);
        Defense     = Use<ISharedLogicQuery>().Armors.CalculateArmorDefense(TypeId, Level);
        AvailableSlots = Use<ISharedLogicQuery>().Armors.GetAvailableSlot(ItemId);
        MaxLevel    = Use<ISharedLogicQuery>().Armors.GetMaxArmorLevel(TypeId);
        Elements    = Use<ISharedLogicQuery>().Armors.GetArmorElements(ItemId, TypeId);
    }

    void UpdateProperty(string name, AJSValue value)
    {
        bool dirty = false;
        switch (name)
        {
            case "dragon_id":
                if (value.IsNull)
                    DragonId = null;
                else
                    DragonId = value.AsInt;
                dirty = true;
                break;
            case "level":
                Level = value.AsInt;
                dirty = true;
                break;
            case "xp":
                Experience = value.AsInt;
                dirty = true;
                break;
            case "slots":
                var slotIds = value.GetPropertyNames();
                // A whole-slots update replaces the dictionary with a new one, so references to
                // the old Slots no longer follow changes.
                Slots = new Dictionary<int, InsertedAmulet>();
                foreach (string slotName in slotIds)
                    Slots.Add(int.Parse(slotName), new InsertedAmulet(value[slotName]));
                dirty = true;
                break;
        }
        // Unknown property names cause neither a recalculation nor a notification.
        if (!dirty)
            return;

        // Clearing dragon_id skips the recalculation but still notifies listeners.
        if (name != "dragon_id" || !value.IsNull)
            UpdateDynamicParams();

        InvokeModelUpdated();
    }
}
