/*
 * Adds a required capacity and a craft duration modifier to a map object; the modifier defaults to
 * 1 when craft_duration_modifier is absent.
 */
using System;

public class ForgeDefinition : MapObjectDefinition
{
    public ForgeDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Capacity = hash["capacity"].AsInt;
        CraftDurationModifier = hash.HasProperty("craft_duration_modifier") ? hash["craft_duration_modifier"].AsNumber : 1;
    }

    public int Capacity { get; private set; }
    public double CraftDurationModifier { get; private set; }
}
