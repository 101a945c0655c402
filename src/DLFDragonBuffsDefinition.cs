/*
 * Builds the table of buff definitions keyed by integer id. Each top-level property name is
 * converted to an int, and its value is deserialized into a DLFDragonBuffDefinition. The table can
 * be queried by id alone or by id together with a dragon type name.
 */
using System;
using System.Collections.Generic;

using Utils;

public class DLFDragonBuffsDefinition : BaseDefinition
{
    public DLFDragonBuffsDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public Dictionary<int, DLFDragonBuffDefinition> DragonBuffs { get; private set; }

    #region Parsing Methods

    void Parse(AJSValue hash)
    {
        DragonBuffs = new Dictionary<int, DLFDragonBuffDefinition>();

        AJSValue data = hash;

        List<string> listKeys = data.GetPropertyNames();
        foreach (string key in listKeys)
        {
            DLFDragonBuffDefinition def = JsonUtils.Deserialize<DLFDragonBuffDefinition>(data[key]);

            // Convert.ToInt32 throws on a non-numeric key. Add throws when two keys convert to the
            // same number, for example "7" and "07".
            DragonBuffs.Add(System.Convert.ToInt32(key), def);
        }
    }
  
    /// <summary>
    /// Because dictionary keys are unique, at most one entry matches buffId. That entry is returned
    /// only when its dragon_type_id equals dragonDefName, and otherwise the result is null.
    /// </summary>
    public DLFDragonBuffDefinition GetBuffDefinitionByDragonDefName(int buffId, string dragonDefName)
    {
        DLFDragonBuffDefinition def = null;
        foreach (var dr in DragonBuffs)
        {
            if (dr.Value.dragon_type_id == dragonDefName && dr.Key == buffId)
            {
                def = dr.Value;
            }
        }

        return def;
    }


    public DLFDragonBuffDefinition GetDefinitionById(int id)
    {
        return DragonBuffs.ContainsKey(id) ? DragonBuffs[id] : null;
    }

    #endregion
}
