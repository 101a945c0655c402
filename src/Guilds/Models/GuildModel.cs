/*
 * Root of the client's guild state. It owns the current guild, local guild data, chat, guild
 * house, energy help tracker and global top list, routes incoming context updates to the model
 * parser, and clears all of them together. Construction order matters: `Chat` takes `Local`, and
 * `EnergyHelpModel` reads this model's `Chat` in its own constructor. Context events are
 * dispatched by their first path segment, and the rest of the path goes to the parser.
 */
using System.Collections.Generic;
using Assets.Scripts.Guilds.Models;
using Guilds.Parsing;

namespace Guilds.Models
{
    public class GuildModel: AContextEventHandler, IDataCenterModel, INotifyingEntity, IClearable
    {
        public GuildModel(IServiceContainer container): base(container)
        {
            GuildsGlobalTop = new Dictionary<string, GuildInfo>();
            Local = new GuildLocal(container);
            Chat = new Chat(this, Local, container);
            GuildHouse = new GuildHouse(container);
            // Must come after `Chat` is assigned, because the `EnergyHelpModel` constructor binds
            // to `_guild.Chat`.
            EnergyHelpModel = new EnergyHelpModel(this, container);
        }

        public Guild CurrentGuild { get; set; }
        public GuildLocal Local { get; set; }

        public UserId PlayerId
        {
            get
            {
                return Use<IConfig>().UserId;
            }
        }

        public GuildMember PlayerGuildMember
        {
            get
            {
                // Null when no guild is loaded or the current player is not among its members.
                // `EnergyHelpModel` relies on this null to skip sending.
                return (CurrentGuild == null || !CurrentGuild.GuildMembers.ContainsKey(PlayerId)) ? null : CurrentGuild.GuildMembers[PlayerId];
            }
        }

        public Chat Chat { get; set; }
		public GuildHouse GuildHouse { get; set; }
        public EnergyHelpModel EnergyHelpModel { get; set; }

        public Dictionary<string, GuildInfo> GuildsGlobalTop { get; private set; }
        public bool IsGlobalTopReady { get; set; }

        /// <summary>
        /// Handles only the "guild" and "guild_local" roots; any other first segment is ignored.
        /// The root segment is removed so the parser receives a path relative to the target
        /// property.
        /// </summary>
        public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
        {
            var pathSegments = new List<string>(splitPropertyName);

            if (pathSegments[0] == "guild")
            {
                pathSegments.RemoveAt(0);
                Use<IModelParser>().ParseProperty(this, p => p.CurrentGuild, propertyValue, pathSegments);
            }

            else if (pathSegments[0] == "guild_local")
            {
                pathSegments.RemoveAt(0);
                Use<IModelParser>().ParseProperty(this, p => p.Local, propertyValue, pathSegments);
            }

        }

        public void Clear()
        {
            // `CurrentGuild` is reset through the parser rather than by direct assignment. The
            // owned sub-models are then cleared one by one.
            Use<IModelParser>().SetProperty(this, p => p.CurrentGuild, null);
            Local.Clear();
            Chat.Clear();
            GuildHouse.Clear();
            GuildsGlobalTop.Clear();
            EnergyHelpModel.Clear();
        }

    }

    /// <summary>
    /// Plain record of a helper id, a resource id and a resource count.
    /// </summary>
    public class Help
    {
        public string HelperId { get; set; }
        public string ResourceId { get; set; }
        public int ResourceCount { get; set; }
    }

}
