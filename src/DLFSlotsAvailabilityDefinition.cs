/*
 * Groups slot availability rules by dragon rarity and answers whether a dragon's current level
 * opens a new slot. Parse turns each rarity key into a list of deserialized rules. The lookups
 * pick a dragon's list by the rarity on its definition.
 */
using System.Collections.Generic;

public class DLFSlotsAvailabilityDefinition : BaseDefinition
{
    public Dictionary<Rarity, List<DLFSlotAvailabilityDefinition>> SlotsAvailability;

    public DLFSlotsAvailabilityDefinition(
        string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    private void Parse(AJSValue hash)
    {
        SlotsAvailability = new Dictionary<Rarity, List<DLFSlotAvailabilityDefinition>>();

        var hashProp = hash;
        var properties = hashProp.GetPropertyNames();
        foreach (var prop in properties)
        {
            var hashOfArrays = hashProp[prop];
            var listOfSlots = new List<DLFSlotAvailabilityDefinition>();
            foreach (var elHash in hashOfArrays.ToList())
            {
                var slot = Utils.JsonUtils.Deserialize<DLFSlotAvailabilityDefinition>(elHash);
                listOfSlots.Add(slot);
            }
            // The key string is converted by RarityTools.FromString. Two keys converting to the
            // same rarity make Dictionary.Add throw.
            SlotsAvailability.Add(RarityTools.FromString(prop), listOfSlots);
        }
    }

    public List<DLFSlotAvailabilityDefinition> GetSlotsAvailabilityForDragon(DragonObjectModel model)
    {
        // The dictionary indexer throws KeyNotFoundException when the dragon's rarity had no entry
        // in the config.
        return SlotsAvailability[model.Definition.Rarity];
    }

    public bool IsLevelForNewSlot(DragonObjectModel model)
    {
        var availabilities = GetSlotsAvailabilityForDragon(model);
        foreach (var slotAvailabilityDefinition in availabilities)
        {
            // A rule matches only at exactly min_level and needs at least its evolution_counter.
            // For example, a rule with min_level 10 and evolution_counter 1 matches a level-10
            // dragon with 2 evolutions, but not one at level 11.
            if (slotAvailabilityDefinition.available &&
                slotAvailabilityDefinition.min_level == model.Level &&
                slotAvailabilityDefinition.evolution_counter <= model.EvolutionCounter) return true;
        }

        return false;
    }
}

/// <summary>
/// Settable properties with a parameterless constructor, so Utils.JsonUtils.Deserialize can fill
/// one from each array element.
/// </summary>
public class DLFSlotAvailabilityDefinition
{
    public DLFSlotAvailabilityDefinition()
    {
    }

    public int min_level { get; set; }
    public int evolution_counter { get; set; }
    public bool available { get; set; }
    public int unlock_price { get; set; }
    public bool openWithSkill { get; set; }
}
