/*
 * Holds guild settings: per-role user limits and colors, default emblem parts and colors, a member
 * cap and a creation cost. The constructor passes the object and its hash to the IModelParser
 * resolved from the service container. Every property has a public setter, so any code holding the
 * object can assign it.
 */
using System.Collections.Generic;

using UnityEngine;

using Guilds.Parsing;
using Guilds.Models;

public class GuildOptionsDefinition : BaseDefinition, INotifyingEntity
{
    public GuildOptionsDefinition(string typeId, AJSValue hash, IDefGenerator generator, IServiceContainer container)
        : base(typeId, hash, generator)
    {
        container.Use<Guilds.Parsing.IModelParser>().ParseDef(this, hash);
    }

    /// <summary>
    /// Keyed by GuildRole, and null until assigned.
    /// </summary>
    public Dictionary<GuildRole, int> MaxUsers { get; set; }
    public Dictionary<GuildRole, Color> RoleColors { get; set; }
    public string EmblemDefaultBackground { get; set; }
    public string EmblemDefaultShield { get; set; }
    public string EmblemDefaultSymbol { get; set; }
    public Color EmblemDefaultBackgroundColor { get; set; }
    public Color EmblemDefaultShieldColor { get; set; }
    public Color EmblemDefaultSymbolColor { get; set; }
    public int MaxMembers { get; set; }
    public int GuildCreationCost { get; set; }
}
