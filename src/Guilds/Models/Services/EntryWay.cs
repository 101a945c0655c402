/*
 * Ways into a guild, self, invite or request, marked EnumToLowercase.
 */
using Guilds.Attributes;

namespace Guilds.Models.Services 
{
	[EnumToLowercase]
	public enum EntryWay 
	{
		Self = 0,
		Invite = 1,
		Request = 2,
	}
}
