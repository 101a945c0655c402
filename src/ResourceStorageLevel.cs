/*
 * One resource storage level, with a required capacity and an optional upgrade cost;
 * CommonDataDefinition builds these with a null type id.
 */
using System;

public class ResourceStorageLevel : BaseDefinition
{
    public int Capacity { get; private set; }
    public CostDefinition UpgradeCost { get; private set; }
    
    public ResourceStorageLevel( String typeId, AJSValue hash, IDefGenerator generator ) : base( typeId, hash, generator )
    {
        this.Capacity = hash["capacity"].AsInt;

        if (hash.HasProperty( "upgrade_cost" ))
        {
            // UpgradeCost stays null when "upgrade_cost" is absent, with no zero-cost fallback as
            // ObjectDefinition has.
            this.UpgradeCost = new CostDefinition( null, hash["upgrade_cost"], generator );
        }
    }
}
