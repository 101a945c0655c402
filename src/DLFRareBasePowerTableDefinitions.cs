/*
 * Maps each top-level property name to a deserialized DLFRareBasePowerDefinition. Unlike the other
 * DLF tables here, the keys stay strings and are not parsed as integers.
 */
using System.Collections.Generic;

using Utils;

public class DLFRareBasePowerTableDefinitions : BaseDefinition
{
    public DLFRareBasePowerTableDefinitions(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public Dictionary<string, DLFRareBasePowerDefinition> DragonRares { get; private set; }

    #region Parsing Methods

    void Parse(AJSValue hash)
    {
        DragonRares = new Dictionary<string, DLFRareBasePowerDefinition>();

        AJSValue data = hash;

        List<string> listKeys = data.GetPropertyNames();
        foreach (string key in listKeys)
        {
            DLFRareBasePowerDefinition def = JsonUtils.Deserialize<DLFRareBasePowerDefinition>(data[key]);

            // Add throws if the same name appears twice.
            DragonRares.Add(key, def);
        }
    }

    #endregion
}
