/*
 * Builds one SimpleResourceDefinition per top-level key of the hash through the definition
 * generator, stored under that key.
 */
using System.Collections.Generic;

/// <summary>
/// The table of simple resources, by type id.
/// </summary>
public class SimpleResourcesDefinition : BaseDefinition
{
    public Dictionary<string, SimpleResourceDefinition> Resources { get; private set; }

    public SimpleResourcesDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        // Created before the null check, so Resources is never null, only empty.
        Resources = new Dictionary<string, SimpleResourceDefinition>();
        if (hash == null)
        {
            return;
        }
        foreach (string key in hash.GetPropertyNames())
        {
            Resources[key] = _defGenerator.GenerateDefinition<SimpleResourceDefinition>(key, hash[key]);
        }
    }
}
