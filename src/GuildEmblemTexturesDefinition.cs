/*
 * Holds lists of emblem backgrounds, shields, symbols and colors. After the base constructor runs,
 * the constructor passes the object and its hash to the IModelParser taken from the service
 * container.
 */
using System.Collections.Generic;

using UnityEngine;

using Guilds.Parsing;

public class GuildEmblemTexturesDefinition : BaseDefinition, INotifyingEntity
{
    public GuildEmblemTexturesDefinition(string typeId, AJSValue hash, IDefGenerator generator, IServiceContainer container)
        : base(typeId, hash, generator)
    {
        container.Use<Guilds.Parsing.IModelParser>().ParseDef(this, hash);
    }

    public List<string> Backgrounds { get; set; }
    public List<string> Shields { get; set; }
    public List<string> Symbols { get; set; }
    public List<string> Colors { get; set; }
}
