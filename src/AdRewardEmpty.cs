/*
 * IAdReward implementation where both requesting a reward and queueing a window do nothing.
 */
using Assets.Scripts.Rewards;

public class AdRewardEmpty : ServiceBase, IAdReward
{
    public void GetReward()
    {
    }

    public void EnqueueRewardWindow(RecievedRewardsData recievedRewardsData)
    {

    }
}
