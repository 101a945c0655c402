/*
 * Builds one PackDefinition per top-level property of the hash, keyed by the property name.
 * GetActivePack returns the first pack in that order that is active at the current time and whose
 * minimum level the player meets, or null.
 */
using System.Collections.Generic;

using UnityEngine;

public class PacksDefinition : BaseDefinition
{
    public PacksDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Packs = new List<PackDefinition>();
        
        Parse(hash);
    }

    public List<PackDefinition> Packs { get; set; }

    protected void Parse(AJSValue hash)
    {
        foreach(var key in hash.GetPropertyNames())
        {
            var pack = hash[key];
            Packs.Add(new PackDefinition(key, pack, _defGenerator));
        }
    }

    public PackDefinition GetActivePack(int playerLevel)
    {
        foreach (var pack in Packs)
        {
            if (pack.IsActive(TimeProvider.Instance.GetTime()) && pack.MinLevel <= playerLevel)
            {
                return pack;
            }
        }

        return null;
    }
}
