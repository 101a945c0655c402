/*
 * Kinds of reward definition valued 0 to 5, from simple resources to decor.
 */
namespace MonthDailyReward
{
	public enum RewardDefType
	{
		SimpleResource	= 0,
		Resource		= 1,
		Egg				= 2,
		Armor			= 3,
		Amulet			= 4,
		Decor 			= 5,
	}
}
