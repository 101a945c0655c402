/*
 * Guild entry types marked EnumInt, each with a Message attribute string: open, by request or
 * closed.
 */
using Guilds.Attributes;

namespace Guilds.Models 
{
	[EnumInt]
	public enum GuildType 
	{
		[Message("guilds_type_open")]
		Open		= 0,

		[Message("guild_type_byrequest")]
		ByRequest	= 1,

		[Message("guilds_type_closed")]
		Closed		= 2
	};
}
