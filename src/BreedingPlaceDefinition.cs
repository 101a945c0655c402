/*
 * Adds an optional breed time multiplier to a map object definition, read from
 * breed_time_multiplier as a nullable float.
 */
using System;

public class BreedingPlaceDefinition: MapObjectDefinition
{
    public float? BreedTimeMultiplier { get; private set; }

    public BreedingPlaceDefinition(String typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    private void Parse(AJSValue hash)
    {
        BreedTimeMultiplier = ConvertToNullable<float>(hash["breed_time_multiplier"]);
    }
}
