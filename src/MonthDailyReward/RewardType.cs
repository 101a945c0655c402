/*
 * Reward kinds with two random kinds at 0 and 1, so concrete kinds sit two above RewardDefType:
 * Egg is 4 here, 2 there.
 */
namespace MonthDailyReward
{
	public enum RewardType
	{
		RandomDragonRewards = 0,
		RandomReward = 1,
		SimpleResource = 2,
		Resource = 3,
		Egg = 4,
		Armor = 5,
		Amulet = 6,
		Decor = 7,
	}
}
