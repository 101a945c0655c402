/*
 * Turns each top-level property of a hash into an AmuletDefinition keyed by that property's name,
 * and looks amulets up by id.
 */
using System.Collections.Generic;

public class AmuletTableDefinition : BaseDefinition
{
    private readonly Dictionary<string, AmuletDefinition> _amulets;

    public AmuletTableDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        _amulets = new Dictionary<string, AmuletDefinition>();
        foreach (var key in hash.GetPropertyNames())
        {
            _amulets[key] = new AmuletDefinition(key, hash[key], generator);
        }
    }

    public IEnumerable<string> AmuletIds
    {
        get { return _amulets.Keys; }
    }

    public AmuletDefinition GetAmulet(string amuletId)
    {
        // An unknown id makes the dictionary indexer throw KeyNotFoundException rather than return
        // null.
        return _amulets[amuletId];
    }
}
