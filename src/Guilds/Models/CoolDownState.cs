/*
 * Two-value cooldown state; Off is 0, so a default-initialized field reads as Off.
 */
namespace Guilds.Models 
{
	public enum CooldownState 
	{
		Off = 0,
		On  = 1
	};
}
