/*
 * The guild command surface, one void method per action, most taking a dedicated arguments object:
 * creating, changing, leaving or removing guilds, invitations and entry requests with their
 * responses, messages and announcements, muting, kicking, roles, help, preferences and friendship.
 */
using Guilds.Models.Services;

namespace Guilds.SharedLogic
{
	public interface IGuildSharedLogicCommands : IServiceBase, IModelService
	{
		void	TestCallCommand					();		

		void	BecomeHead						();

		/// <summary>
		/// Several commands have a check in IGuildSharedLogicQueries taking the same arguments
		/// type, such as CanCreateGuild for CreateGuild and CanKick for Kick.
		/// </summary>
		void	CreateGuild						( GuildCreationArguments   arguments );
		void	ChangeGuild						( GuildChangeArguments   arguments );
		void	LeaveGuild						( GuildLeavingArguments	arguments );

		void	Invite							( InvitationRequestArguments arguments );
		void	RespondInvite					( InvitationResponseArguments arguments );
		void	RequestEntry					( EntryRequestArguments arguments );
		void	RespondRequestEntry				( EntryResponseArguments arguments );

		void	SendPrivateMessage				( SendPrivateMessageArguments arguments );
		
		void	AnnouncementAddCommand			( AnnouncementAddArguments arguments );
		void	AnnouncementDeleteCommand		( AnnouncementDeleteArguments arguments );
		
		void	UpdateMute						( MutingArguments arguments );
		
		void		Kick						( KickingArguments arguments );

		/// <summary>
		/// Its arguments type is also taken by CanRequestHelp, and RespondHelp's by CanHelp.
		/// </summary>
		void	SendHelpRequest					( GuildHelpRequestArguments arguments );
		void	ReleaseHelpCooldown				( ReleaseHelpCooldownArguments arguments );

		void		AssignNewRole				( RoleChangingArguments arguments );
		
		void	RespondHelp						( GuildHelpResponseArguments arguments );
		void	RecieveHelp						();
		
		void	JoinOpenGuild					( JoinOpenGuildArguments arguments );
		void 	FillSelfEnergyHelpRequest		( FillSelfEnergyRequestArguments arguments );

		void 	RemoveGuild						( GuildRemovementArguments arguments );

		void 	UpdatePreferences 				( UpdatePreferencesArguments arguments );


		void 	WipeHelps						();

		void 	RequestFriendship				( FriendshipRequestArguments args );
		void 	RespondRequestFriendship		( FriendshipResponseArguments args );
	}
}
