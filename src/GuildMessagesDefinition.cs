/*
 * Holds a guild search type and caps on private, shared and text messages. The constructor passes
 * the object and its hash to the IModelParser taken from the service container.
 */
using Assets.Scripts.GameData.Definitions;
using Guilds.Parsing;
using UnityEngine;

public class GuildMessagesDefinition : BaseDefinition, INotifyingEntity
{
    public GuildMessagesDefinition(string typeId, AJSValue hash, IDefGenerator generator, IServiceContainer container)
        : base(typeId, hash, generator)
    {
        container.Use<Guilds.Parsing.IModelParser>().ParseDef(this, hash);
    }

    public FindGuildType FindType { get; set; }
    public int MaxPrivateMessages { get; set; }
    public int MaxSharedMessages { get; set; }
    public int MaxTextMessages { get; set; }
}
