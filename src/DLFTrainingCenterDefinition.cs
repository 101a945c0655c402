/*
 * Declares a map object type that reads no fields beyond MapObjectDefinition; its Parse step is
 * empty.
 */
using System;


public class DLFTrainingCenterDefinition : MapObjectDefinition
{
    public DLFTrainingCenterDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    private void Parse(AJSValue hash)
    {
    }
}
