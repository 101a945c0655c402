/*
 * Extends a dragon location with a required cash cap and element type, both read as integers after
 * the base reads dragon capacity.
 */
using System;

public class HabitatDefinition: DragonLocationDefinition
{
    public int MaxCash { get; private set; }
	public int ElementType { get; private set; }
    public HabitatDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    private void Parse(AJSValue hash)
    {
        MaxCash = hash["max_cash"].AsInt;
		ElementType = hash["element_type"].AsInt;
    }
}
