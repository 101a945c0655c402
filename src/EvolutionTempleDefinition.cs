/*
 * Adds a required maximum evolution counter to a map object, read as an integer in the
 * constructor.
 */
using System;

public class EvolutionTempleDefinition : MapObjectDefinition
{
    public EvolutionTempleDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        MaxEvolutionCounter = hash["max_evolution_counter"].AsInt;
    }

    public int MaxEvolutionCounter { get; private set; }
}
