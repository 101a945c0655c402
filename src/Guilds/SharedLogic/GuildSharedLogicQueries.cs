/*
 * Answers guild permission checks by running named queries. Each public method passes a fixed
 * query name, and usually its arguments, to ISharedController.Query. The raw result is then parsed
 * by IModelParser into the requested type, which is most often ErrorCode but is also bool or a
 * data object. Any exception from the query or from parsing is rethrown as a plain Exception that
 * names the query and keeps the original as InnerException.
 */
using System;
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.Parsing;

namespace Guilds.SharedLogic
{
    class GuildSharedLogicQueries : ServiceBase, IGuildSharedLogicQueries
    {
        /// <summary>
        /// Catching Exception wraps failures from both the controller query and the parse.
        /// </summary>
        T Query<T>(string name, ServiceArguments arguments)
        {
            try
            {
                return Use<IModelParser>().Parse<T>(Use<ISharedController>().Query(name, arguments));
            }
            catch(Exception e)
            {
                // The arguments appear in the message through string concatenation. This prints
                // their ToString result, which is the type name unless it is overridden, and an
                // empty string for null.
                throw new Exception("Query " + name +  " with params:" + arguments + " falied.", e);
            }
        }

        T Query<T>(string name)
        {
            try
            {
                return Use<IModelParser>().Parse<T>(Use<ISharedController>().Query(name));
            }
            catch(Exception e)
            {
                throw new Exception("Query " + name +  " falied.", e);
            }
        }

        public ErrorCode CanHelp(GuildHelpResponseArguments arguments)
        {
            return Query<ErrorCode>("guild.canHelp", arguments);
        }

        public bool IsAbleToRevieveHelp()
        {
            // The raw result is parsed as bool rather than as an ErrorCode.
            return Query<bool>("guild.isAbleToRecieveHelp");
        }

        public ErrorCode CanInvite(InvitationRequestArguments arguments)
        {
            return Query<ErrorCode>("guild.canInvite", arguments);
        }

        public ErrorCode CanCreateGuild(GuildCreationArguments arguments)
        {
            return Query<ErrorCode>("guild.canCreateGuild");
        }

        public ErrorCode CanAssignNewRole(RoleChangingArguments arguments)
        {
            return Query<ErrorCode>("guild.canAssignNewRole", arguments);
        }

        public ErrorCode CanJoinOpenGuild(JoinOpenGuildArguments arguments)
        {
            return Query<ErrorCode>("guild.canJoinOpenGuild", arguments);
        }

        public ErrorCode CanRespondInvite(InvitationResponseArguments arguments)
        {
            return Query<ErrorCode>("guild.canRespondInvite", arguments);
        }

        public ErrorCode CanRespondRequestEntry(EntryResponseArguments arguments)
        {
            return Query<ErrorCode>("guild.canRespondRequestEntry", arguments);
        }

        public ErrorCode CanKick(KickingArguments arguments)
        {
            return Query<ErrorCode>("guild.canKick", arguments);
        }

        public ErrorCode CanLeaveGuild(GuildLeavingArguments arguments)
        {
            return Query<ErrorCode>("guild.canLeaveGuild", arguments);
        }

        public ErrorCode CanRemoveGuild(GuildRemovementArguments arguments)
        {
            return Query<ErrorCode>("guild.canRemoveGuild", arguments);
        }

        public CanRequestHelpQueryData CanRequestHelp(GuildHelpRequestArguments arguments)
        {
            // The raw result is parsed into a data object rather than a single ErrorCode.
            return Query<CanRequestHelpQueryData>("guild.canRequestHelp", arguments);
        }

        public ErrorCode CanReleaseHelpCooldown(ReleaseHelpCooldownArguments arguments)
        {
            return Query<ErrorCode>("guild.canReleaseHelpCooldown", arguments);
        }

        public ErrorCode CanRequestEntry(EntryRequestArguments arguments)
        {
            return Query<ErrorCode>("guild.canRequestEntry", arguments);
        }

        public ErrorCode HasNonExpiredHelpRequest()
        {
            // Passing null picks the overload that takes arguments, so the controller receives
            // Query(name, null) rather than Query(name).
            return Query<ErrorCode>("guild.hasNonExpiredHelpRequest", null);
        }
    }
}
