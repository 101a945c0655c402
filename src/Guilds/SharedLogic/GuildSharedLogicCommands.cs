/*
 * Turns each guild command into a named action sent to ISharedController.OnAction. Each public
 * method passes a fixed action name and its argument object to Execute. Execute stamps the current
 * server time into the arguments, then uses reflection to copy the mappable properties into a
 * name-to-value dictionary, which becomes the action's parameters. Commands that take no arguments
 * send an EmptyArgs instance, so they still go through the same time stamping and mapping.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Guilds.Models.Services;
using Guilds.Parsing;

namespace Guilds.SharedLogic
{
    public class GuildSharedLogicCommands : ServiceBase, IGuildSharedLogicCommands
    {      
        void Execute(string name)
        {
            Execute(name, new EmptyArgs());
        }

        /// <summary>
        /// Properties are read from the static type T, not from args.GetType(), so a property
        /// declared only on a derived runtime type is not sent. Keys are the CLR property names as
        /// they stand. Dictionary.Add throws ArgumentException if two mapped properties share a
        /// name, for example one hidden with new.
        /// </summary>
        void Execute<T>(string name, T args) where T : ServiceArguments
        {
            // Time is assigned before the properties are read, so the sent value is the server
            // time at the moment of the call, if ShouldMapProperty admits Time.
            args.Time = Use<ISharedController>().GetServerTimeNow();

            var jsonParameters = new Dictionary<string, object>();

            foreach (var p in typeof(T).GetProperties().Where(ModelParser.ShouldMapProperty))
                jsonParameters.Add(p.Name, p.GetValue(args, null));

            Use<ISharedController>().OnAction(name, jsonParameters, false);
        }

        public void TestCallCommand()
        {
            Execute("Guild_TestCallCommand");
        }

        public void BecomeHead() {
            Execute("Guild_Debug_BecomeHead");
        }

        public void CreateGuild(GuildCreationArguments arguments)
        {
            Execute("Guild_CreateGuildCommand", arguments);
        }

        public void ChangeGuild(GuildChangeArguments arguments)
        {
            Execute("Guild_ChangeCommand", arguments);
        }

        public void LeaveGuild(GuildLeavingArguments arguments)
        {
            Execute("Guild_LeaveGuildCommand", arguments);
        }

        public void RemoveGuild(GuildRemovementArguments arguments)
        {
            Execute("Guild_RemoveGuildCommand", arguments);
        }

        public void Invite(InvitationRequestArguments arguments)
        {
            Execute("Guild_InviteCommand", arguments);
        }

        public void RespondInvite(InvitationResponseArguments arguments)
        {
            Execute("Guild_RespondInviteCommand", arguments);
        }

        public void RequestEntry(EntryRequestArguments arguments)
        {
            Execute("Guild_RequestEntryCommand", arguments);
        }

        public void RespondRequestEntry(EntryResponseArguments arguments)
        {
            Execute("Guild_RespondRequestEntryCommand", arguments);
        }

        public void SendPrivateMessage(SendPrivateMessageArguments arguments)
        {
            Execute("Guild_SendPrivateMessageCommand", arguments);
        }

        public void SendHelpRequest(GuildHelpRequestArguments arguments)
        {
            Execute("Guild_HelpRequestCommand", arguments);
        }

        public void AnnouncementAddCommand(AnnouncementAddArguments arguments)
        {
            Execute("Guild_AnnouncementAddCommand", arguments);
        }

        public void AnnouncementDeleteCommand(AnnouncementDeleteArguments arguments)
        {
            Execute("Guild_AnnouncementDeleteCommand", arguments);
        }

        public void UpdateMute(MutingArguments arguments)
        {
            Execute("Guild_UpdateMuteCommand", arguments);
        }

        public void ReleaseHelpCooldown(ReleaseHelpCooldownArguments arguments)
        {
            Execute("Guild_ReleaseHelpCooldownCommand", arguments);
        }

        public void Kick(KickingArguments arguments)
        {
            Execute("Guild_KickCommand", arguments);
        }

        public void AssignNewRole(RoleChangingArguments arguments)
        {
            Execute("Guild_AssignNewRoleCommand", arguments);
        }

        public void RespondHelp(GuildHelpResponseArguments arguments)
        {
            Execute("Guild_RespondHelpCommand", arguments);
        }

        public void RecieveHelp()
        {
            Execute("Guild_RecieveHelpCommand");
        }

        public void JoinOpenGuild(JoinOpenGuildArguments arguments)
        {
            Execute("Guild_JoinOpenGuildCommand", arguments);
        }

        public void FillSelfEnergyHelpRequest(FillSelfEnergyRequestArguments arguments)
        {
            Execute("Guild_FillSelfEnergyHelpRequestCommand", arguments);
        }

        /// <summary>
        /// Action names are sent as written. This one and the two friendship actions lack the
        /// Command suffix used by most of the others.
        /// </summary>
        public void WipeHelps()
        {
            Execute("Guild_WipeUnusedHelps");
        }

        public void RequestFriendship(FriendshipRequestArguments args)
        {
            Execute("Guild_RequestFriendship", args);
        }

        public void UpdatePreferences(UpdatePreferencesArguments arguments)
        {
            Execute("Guild_UpdatePreferencesCommand", arguments);
        }

        public void RespondRequestFriendship(FriendshipResponseArguments args)
        {
            Execute("Guild_RespondFriendshipRequest", args);
        }

        /// <summary>
        /// Declares no properties of its own, so only members inherited from ServiceArguments can
        /// be mapped.
        /// </summary>
        class EmptyArgs : ServiceArguments
        {
        }
    }
}
