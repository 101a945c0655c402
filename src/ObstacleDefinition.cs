/*
 * Adds an optional clean cost to a map object, built by the definition generator from the
 * clean_cost hash with a null type id.
 */
using System;

using Assets.Scripts.Gui.Dialog;

public class ObstacleDefinition : MapObjectDefinition
{
    public ObstacleDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public CostDefinition CleanCost { get; private set; }

    private void Parse(AJSValue hash)
    {
        // CleanCost stays null unless clean_cost exists and its value is non-null.
        if (hash.HasProperty("clean_cost"))
        {
            AJSValue costHash = hash.GetProperty("clean_cost");
            if (costHash != null)
            {
                CleanCost = _defGenerator.GenerateDefinition<CostDefinition>(null, costHash);
            }
        }
    }
}
