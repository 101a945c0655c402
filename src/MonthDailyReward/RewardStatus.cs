/*
 * Reward readiness: ready, not ready, or no warehouse space, valued 0 to 2.
 */
namespace MonthDailyReward
{
	public enum RewardStatus
	{
		Ready = 0,
		NotReady = 1,
		NoPlaceInWarehouse = 2,
	}
}
