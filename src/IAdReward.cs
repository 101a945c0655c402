/*
 * Ad reward service that gets a reward and queues a reward window for received rewards data.
 */
using Assets.Scripts.Rewards;

public interface IAdReward : IServiceBase, IModelService
{
    void GetReward();

    void EnqueueRewardWindow(RecievedRewardsData recievedRewardsData);
}
