/*
 * Adds an optional dragon capacity to a map object, read from dragon_capacity; HabitatDefinition
 * and StorageDefinition build on it.
 */
using System;

public class DragonLocationDefinition : MapObjectDefinition
{
    public int? DragonCapacity { get; private set; }

    public DragonLocationDefinition(String typeId, AJSValue hash, IDefGenerator generator) 
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    private void Parse(AJSValue hash)
    {
        DragonCapacity = ConvertToNullable<int>(hash["dragon_capacity"]);
    }

}
