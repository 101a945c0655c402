/*
 * Builds the rank table keyed by integer rank id. Each top-level value is deserialized into a
 * DLFDragonRanksDefinition, and its property name is parsed as the key.
 */
using System.Collections.Generic;

using Utils;

public class DLFDragonRanksTableDefinitions : BaseDefinition
{
    public DLFDragonRanksTableDefinitions(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public Dictionary<int, DLFDragonRanksDefinition> DragonRangs { get; private set; }

    #region Parsing Methods

    void Parse(AJSValue hash)
    {
        DragonRangs = new Dictionary<int, DLFDragonRanksDefinition>();

        AJSValue data = hash;

        List<string> listKeys = data.GetPropertyNames();
        foreach (string key in listKeys)
        {
            DLFDragonRanksDefinition def = JsonUtils.Deserialize<DLFDragonRanksDefinition>(data[key]);
            // int.Parse throws on a non-numeric key, and Add throws when two keys parse to the
            // same number, so a malformed table fails construction.
            DragonRangs.Add(int.Parse(key), def);
        }
    }

    #endregion
}
