/*
 * Dragon location type for storage that adds nothing to DragonLocationDefinition.
 */
using System;

public class StorageDefinition : DragonLocationDefinition
{
    public StorageDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
    }
}
