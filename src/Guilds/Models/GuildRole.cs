
/*
 * Guild roles valued 0 to 4 from NotInGuild to Head, each with a Message attribute string, empty
 * for NotInGuild.
 */
namespace Guilds.Models 
{
	public enum GuildRole 
	{
		[Message("")]
		NotInGuild	= 0,
		
		[Message("guild_member")]
		GuildMember	= 1,
		
		[Message("guild_mentor")]
		Mentor		= 2,
		
		[Message("guild_elder")]
		Elder		= 3,
		
		[Message("guild_head")]
		Head		= 4
	};
}
