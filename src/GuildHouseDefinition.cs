/*
 * Map object type for a guild house that adds nothing to MapObjectDefinition.
 */
using System;

public class GuildHouseDefinition : MapObjectDefinition
{
    public GuildHouseDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator) { }
}
