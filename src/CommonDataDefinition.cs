/*
 * Reads game-wide settings from a parsed JSON-like hash into read-only properties, all filled once
 * when the constructor calls Parse. Parse first looks for an optional "dragons" node and reads
 * from it the perk reset cost, evolution levels and costs, spray essences and per-rarity feed cost
 * modifiers. It then reads the top-level energy regeneration, friend invite interval and storage
 * level list. A property whose key is absent keeps its default of 0 or null, except
 * BaseEnergyRegen, which falls back to 3. Each storage level is built with this definition's own
 * generator.
 */
using System.Collections.Generic;
using System.Linq;

public class CommonDataDefinition : BaseDefinition
{
    const string DRAGON_PROPERTY_NAME = "dragons";

    const string RESET_PERKS_COST_PROPERTY_NAME = "reset_perks_cost";
    const string BASE_ENERGY_REGEN_PROPERTY_NAME = "base_energy_regen";
    const string EVOLUTION_LEVELS_PROPERTY_NAME = "evolution_levels";
    const string EVOLUTION_COSTS_PROPERTY_NAME = "evolution_cost";
    const string EVOLUTION_SPRAY_ESSENCES_PROPERTY_NAME = "evolution_spray_essences";
    const string FRIEND_INVITE_INTERVAL_PROPERTY_NAME = "friend_invite_interval";

    const string RESOURCE_STORAGE_LEVELS_PROPERTY_NAME = "resource_storage_levels";

    public int ResetPerksCost { get; private set; }
    public int BaseEnergyRegen { get; private set; }

    public ResourceStorageLevel[] ResourceStorageLevels { get; private set; }
    public EvolutionLevelDefinition[] EvolutionLevels { get; private set; }
    public EvolutionCost EvolutionCosts { get; private set; }
    public EvolutionSprayEssences EvolutionSprayEssences { get; private set; }
    public Dictionary<Rarity, double> RarityFeedCostModifiers { get; private set; }
    
    public int FriendInviteInterval { get; private set; }

    public CommonDataDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    void Parse(AJSValue hash)
    {
        if (hash.HasProperty(DRAGON_PROPERTY_NAME))
        {
            AJSValue dragonData = hash[DRAGON_PROPERTY_NAME];

            // ResetPerksCost stays 0 when the key is absent or when there is no "dragons" node at
            // all.
            if (dragonData.HasProperty(RESET_PERKS_COST_PROPERTY_NAME))
            {
                ResetPerksCost = dragonData[RESET_PERKS_COST_PROPERTY_NAME].AsInt;
            }

            if (dragonData.HasProperty(EVOLUTION_LEVELS_PROPERTY_NAME))
            {
                // The array is sized to the JSON list, and JSON index i becomes
                // EvolutionLevels[i].
                List<AJSValue> levelsData = dragonData[EVOLUTION_LEVELS_PROPERTY_NAME].ToList();
                EvolutionLevels = new EvolutionLevelDefinition[levelsData.Count];
                for (int i = 0; i < levelsData.Count; i++)
                {
                    EvolutionLevels[i] = new EvolutionLevelDefinition(levelsData[i]);
                }

                // "evolution_cost" has no presence check of its own and is read only inside the
                // "evolution_levels" branch, so EvolutionCosts stays null whenever the levels key
                // is absent.
                AJSValue evolutionCostData = dragonData[EVOLUTION_COSTS_PROPERTY_NAME];
                EvolutionCosts = new EvolutionCost(evolutionCostData);
            }

            if (dragonData.HasProperty(EVOLUTION_SPRAY_ESSENCES_PROPERTY_NAME))
            {
                this.EvolutionSprayEssences = new EvolutionSprayEssences(dragonData[EVOLUTION_SPRAY_ESSENCES_PROPERTY_NAME]);
            }

            // A new dictionary is built on each parse, and indexer assignment lets a later name
            // that maps to the same Rarity overwrite an earlier one rather than throw.
            RarityFeedCostModifiers = new Dictionary<Rarity, double>();
            AJSValue rarityModifiersData = dragonData["rarity_feed_cost_modifiers"];
            foreach (var propertyName in rarityModifiersData.GetPropertyNames())
            {
                RarityFeedCostModifiers[RarityTools.FromString(propertyName)] = rarityModifiersData[propertyName].AsNumber;
            }
        }

        // Per-key fallbacks: a missing base energy regen gives 3 and a missing friend invite
        // interval gives 0.
        BaseEnergyRegen = hash.HasProperty(BASE_ENERGY_REGEN_PROPERTY_NAME) ? hash[BASE_ENERGY_REGEN_PROPERTY_NAME].AsInt : 3;
        FriendInviteInterval = hash.HasProperty(FRIEND_INVITE_INTERVAL_PROPERTY_NAME) ? hash[FRIEND_INVITE_INTERVAL_PROPERTY_NAME].AsInt : 0;

        // "resource_storage_levels" is read with no HasProperty check, unlike the keys above.
        List<AJSValue> storageLevelsData = hash[RESOURCE_STORAGE_LEVELS_PROPERTY_NAME].ToList();
        ResourceStorageLevels = new ResourceStorageLevel[storageLevelsData.Count];
        int index = 0;
        foreach (var levelData in storageLevelsData)
        {
            // Each level gets a null type id and this definition's _defGenerator, and keeps its
            // JSON list position as its array index.
            ResourceStorageLevels[index] = new ResourceStorageLevel(null, levelData, this._defGenerator);
            index++;
        }
    }
}
