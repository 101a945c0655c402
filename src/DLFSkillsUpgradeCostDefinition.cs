/*
 * Parses a table of skill upgrade rows and works out what upgrading a given skill costs. Each row
 * pairs a category ("physical" or "elemental") and a skill level with resources and an essence
 * count. UpgradeCostForSkill finds the matching row through UpgradeDefinitionForSkill, unless a
 * row is passed in. It then adds that row's essences to its resources.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DLFSkillsUpgradeCostDefinition : BaseDefinition
{
    private const string ELEMENTAL_SKILL = "elemental";
    private const string PHYSICAL_SKILL = "physical";

    public DLFSkillsUpgradeCostDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public List<DLFSkillUpgradeDefinition> SkillUpgrades { get; private set; }

    private void Parse(AJSValue hash)
    {
        SkillUpgrades = new List<DLFSkillUpgradeDefinition>();
        var properties = hash.GetPropertyNames();
        foreach (var prop in properties)
        {
            SkillUpgrades.Add(new DLFSkillUpgradeDefinition(hash[prop]));
        }
    }

    public DLFSkillUpgradeDefinition UpgradeDefinitionForSkill(DLFSkillDefiition skill)
    {
        // Element type 0 searches the physical rows, and every other element type searches the
        // elemental rows.
        var typeToSearch = skill.ElementType == 0 ? PHYSICAL_SKILL : ELEMENTAL_SKILL;

        // Returns the first row whose type and level both match, or null when none does, for
        // example for a skill level beyond the table.
        return SkillUpgrades.FirstOrDefault(upgrade => upgrade.type == typeToSearch && upgrade.skill_level == skill.SkillLevel);
    }

    public GameCurrency UpgradeCostForSkill(DLFSkillDefiition skill, DLFSkillUpgradeDefinition def = null)
    {
        if (def == null)
        {
            def = UpgradeDefinitionForSkill(skill);
        }

        // Null here means no row matched, so the caller gets null instead of a cost.
        if (def == null)
        {
            return null;
        }

        // The essence currency is the first essence definition whose Elements equals the skill's
        // element type.
        var essenceId = Locator.Def.Resources.EnumerateEssences().FirstOrDefault(e => e.Elements == skill.ElementType).TypeId;

        var cost = new GameCurrency(def.resources, false);
        // Adds the row's essences to any amount of that essence the resources already hold. For
        // example, resources with 10 of it plus elemental_essences 5 gives 15.
        cost.Set(essenceId, cost.Get(essenceId) + def.elementalEssences);

        return cost;
    }

    /// <summary>
    /// One row of the upgrade table, read field by field from its hash. The cost calculation above
    /// does not read time_hours.
    /// </summary>
    public class DLFSkillUpgradeDefinition
    {
        public DLFSkillUpgradeDefinition(AJSValue hash)
        {
            skill_level = hash["skill_level"].AsInt;
            type = hash["type"].AsString;
            time_hours = hash["time_hours"].AsInt;
            resources = new GameCurrency(hash["resources"], false);
            elementalEssences = hash["elemental_essences"].AsInt;
        }

        public int skill_level { get; private set; }
        public string type { get; private set; }
        public int time_hours { get; private set; }
        public GameCurrency resources { get; private set; }
        public int elementalEssences { get; private set; }
    }
}
