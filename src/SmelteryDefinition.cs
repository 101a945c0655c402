/*
 * Map object type for a smeltery that reads no fields beyond MapObjectDefinition.
 */
using System;

public class SmelteryDefinition: MapObjectDefinition
{

    public SmelteryDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
    }

}
