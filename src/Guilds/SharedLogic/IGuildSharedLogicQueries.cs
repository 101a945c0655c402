/*
 * Guild checks paired with the commands in IGuildSharedLogicCommands by arguments type; most
 * return an ErrorCode, while help requests return CanRequestHelpQueryData and help receiving
 * returns a bool.
 */
using Guilds.Models;
using Guilds.Models.Services;

namespace Guilds.SharedLogic 
{
	public interface IGuildSharedLogicQueries : IServiceBase
	{
		CanRequestHelpQueryData	CanRequestHelp					( GuildHelpRequestArguments	arguments );
		ErrorCode				CanHelp							( GuildHelpResponseArguments arguments );

		
		bool					IsAbleToRevieveHelp				();
		
		ErrorCode				CanCreateGuild					( GuildCreationArguments arguments );
		ErrorCode				CanAssignNewRole				( RoleChangingArguments arguments );
		
		ErrorCode				CanJoinOpenGuild				( JoinOpenGuildArguments arguments );
		ErrorCode				CanRequestEntry					( EntryRequestArguments arguments );
		ErrorCode				CanRespondInvite				( InvitationResponseArguments arguments );
		ErrorCode				CanRespondRequestEntry			( EntryResponseArguments arguments );
		ErrorCode				CanKick							( KickingArguments arguments );
		ErrorCode				CanLeaveGuild					( GuildLeavingArguments arguments );
		ErrorCode 				CanRemoveGuild					( GuildRemovementArguments arguments );
		ErrorCode				CanReleaseHelpCooldown			( ReleaseHelpCooldownArguments arguments );
		ErrorCode				CanInvite						( InvitationRequestArguments arguments );

		/// <summary>
		/// Takes no arguments yet reports through an ErrorCode rather than a bool.
		/// </summary>
		ErrorCode				HasNonExpiredHelpRequest		();
	}
}
