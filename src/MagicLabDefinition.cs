/*
 * Adds a required minimum spray level to a map object, read from min_spray_level.
 */
using System;


public class MagicLabDefinition : MapObjectDefinition
{
    public MagicLabDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        MinSparyLevel = hash["min_spray_level"].AsInt;
    }
    public int MinSparyLevel { get; private set; }
}
