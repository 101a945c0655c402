/*
 * Holds evolution costs as a jagged table, indexed first by a dragon's element count minus one and
 * then by its evolution counter. Each cell holds a currency bundle and an elemental essence
 * amount. CalculateEvolutionCost picks the dragon's cell and adds the result of
 * DLFUtility.calculateElementalEssences for the dragon's element types. It then scales only the
 * gold part by the evolution cost perk discount and rounds it up. EvolutionLevelDefinition and
 * EvolutionCostDefiniton are the per-entry records read from the same common data.
 */
using System.Collections.Generic;

public class EvolutionCost
{
    readonly EvolutionCostDefiniton[][] CostsList;

    public EvolutionCost(AJSValue hash)
    {
        // The outer JSON list gives one row per element count, and each inner list gives one cell
        // per evolution counter; rows can differ in length.
        List<AJSValue> dragonElementData = hash.ToList();
        CostsList = new EvolutionCostDefiniton[dragonElementData.Count][];

        for (int i = 0; i < dragonElementData.Count; i++)
        {
            List<AJSValue> evolutionCountersData = dragonElementData[i].ToList();
            CostsList[i] = new EvolutionCostDefiniton[evolutionCountersData.Count];

            for (int j = 0; j < evolutionCountersData.Count; j++)
            {
                CostsList[i][j] = new EvolutionCostDefiniton(evolutionCountersData[j]);
            }
        }
    }

    public GameCurrency CalculateEvolutionCost(IDataCenter dataCenter, DragonObjectModel selectedDragon)
    {
        int elementCount = selectedDragon.ElementCount;
        int dragonEnolutionCount = selectedDragon.EvolutionCounter;

        if (elementCount <= 0)
            DebugLogs.D.LogError("Common", "Wrong dragon elements count param : " + elementCount);

        // Converts the count to a zero-based row, so a one-element dragon uses row 0 and a
        // three-element dragon uses row 2.
        elementCount--;

        if (elementCount > CostsList.Length)
            DebugLogs.D.LogError("Common", "Elements count definition not exist in common_data.evolution_cost : " + elementCount);

        if (dragonEnolutionCount > CostsList[elementCount].Length)
        {
            DebugLogs.D.LogError("Common", "Evolutions count definition not exist in common_data.evolution_cost[" + elementCount + "] : " + dragonEnolutionCount);
        }

        // For example, a two-element dragon with EvolutionCounter 1 reads CostsList[1][1].
        EvolutionCostDefiniton costDef = CostsList[elementCount][dragonEnolutionCount];

        // The multiplier is 1 - perkCount * perk.Value / 100 in float. Two perks of Value 10 give
        // 0.8, and without a perk definition it stays 1.
        float discountValue = 1;
        PerkDefinition perkDefinition;
        if (dataCenter.Definitions.PerksTableDefinition.PerkDefinitions.TryGetValue(Perks.EVOLUTION_COST, out perkDefinition))
        {
            discountValue -= (float)selectedDragon.GetPerkCount(Perks.EVOLUTION_COST) * perkDefinition.Value / 100;
        }

        // The essence part is added to the cell's resources before the discount, but the discount
        // below changes only the gold entry.
        GameCurrency result = costDef.resources + DLFUtils.DLFUtility.calculateElementalEssences(dataCenter, selectedDragon.Definition.ElementTypes, costDef.elementalEssences);

        CustomLogger.LogDebug("CalculateEvolutionCost " + result.ToString());

        // Gold is rounded up after scaling: 125 * 0.8 gives 100, and 126 * 0.8 = 100.8 gives 101.
        result.Set(MarketCategoriesFilters.Gold, UnityEngine.Mathf.CeilToInt(result.Get(MarketCategoriesFilters.Gold) * discountValue));

        CustomLogger.LogDebug("CalculateEvolutionCost " + result.ToString());

        return result;
    }
}


public class EvolutionLevelDefinition
{
    public int MaxDragonLevel { get; private set; }

    public int RequiredLevel { get; private set; }

    /// <summary>
    /// Both "max_level" and "required_level" are read with no presence check.
    /// </summary>
    public EvolutionLevelDefinition(AJSValue hash)
    {
        this.MaxDragonLevel = hash["max_level"].AsInt;
        this.RequiredLevel = hash["required_level"].AsInt;
    }

    public override string ToString()
    {
        return base.ToString() + ": maxLevel=" + this.MaxDragonLevel + "; requiredLevel=" + this.RequiredLevel;
    }
}

public class EvolutionCostDefiniton
{
    public GameCurrency resources { get; private set; }
    public int elementalEssences { get; private set; }

    /// <summary>
    /// Both "resources" and "elemental_essences" are read with no presence check.
    /// </summary>
    public EvolutionCostDefiniton(AJSValue hash) {
        resources = new GameCurrency(hash["resources"], true);
        elementalEssences = hash["elemental_essences"].AsInt;
    }

}
