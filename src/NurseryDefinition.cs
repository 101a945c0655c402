/*
 * Adds an optional egg capacity to a map object, read from egg_capacity as a nullable integer.
 */
using System;

public class NurseryDefinition : MapObjectDefinition
{
    public NurseryDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public int? EggCapacity { get; private set; }

    private void Parse(AJSValue hash)
    {
        EggCapacity = ConvertToNullable<int>(hash["egg_capacity"]);
    }
}
