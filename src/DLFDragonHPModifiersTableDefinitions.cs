/*
 * Loads HP modifier rows from every top-level property value, discarding the keys and keeping
 * enumeration order. It then finds the row whose level range covers a given dragon level.
 */
using System.Collections.Generic;

using Utils;

public class DLFDragonHPModifiersTableDefinitions : BaseDefinition
{
    public DLFDragonHPModifiersTableDefinitions(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public List<DLFDragonHPDefinition> DragonHPDefs { get; private set; }

    #region Parsing Methods

    void Parse(AJSValue hash)
    {
        DragonHPDefs = new List<DLFDragonHPDefinition>();

        AJSValue data = hash;

        List<string> listKeys = data.GetPropertyNames();
        foreach (string key in listKeys)
        {
            DLFDragonHPDefinition def = JsonUtils.Deserialize<DLFDragonHPDefinition>(data[key]);

            DragonHPDefs.Add(def);
        }
    }

    public DLFDragonHPDefinition GetDefByDragonLevel( int level )
    {
        // Find returns the first row whose inclusive range contains the level, so overlapping
        // ranges resolve by list order. For rows 1–10 and 10–20, level 10 picks the first row, and
        // a level outside every range gives null.
        return DragonHPDefs.Find(c => level >= c.min_level && level <= c.max_level);
    }  

    #endregion
}
