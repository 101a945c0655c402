/*
 * Guild states marked EnumInt: active, inactive or removed, valued 0 to 2.
 */
using Guilds.Attributes;

namespace Guilds.Models 
{
	[EnumInt]
	public enum GuildStatus 
	{
		Active		= 0,
		Inactive	= 1,
		Removed		= 2
	};
}
