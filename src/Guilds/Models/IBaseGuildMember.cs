/*
 * The settable core fields of a guild member: user id, guild id, role and help count.
 */
namespace Guilds.Models 
{
	public interface IBaseGuildMember  
	{
		UserId					UserId		{ get; set; }
		SId<Guild>				GuildId		{ get; set; }
		GuildRole				GuildRole	{ get; set; }
		int						HelpsCount	{ get; set; }
	}
}
