/*
 * Screen names marked EnumToLowercase; Debug is 0 and the rest count up implicitly, so Guild is 5.
 */
using Guilds.Attributes;

namespace Guilds.Models.Services 
{
	[EnumToLowercase]
	public enum ScreenName 
	{
		Debug = 0, Top, Tournament, League, Friends, Guild
	}
}
