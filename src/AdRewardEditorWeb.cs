/*
 * Requests an ad reward from the Facebook iFrame provider. It runs the AdReward service only when
 * both Reward and Sig are non-empty. Queueing a reward window does nothing.
 */
using Assets.Scripts.Rewards;

public class AdRewardEditorWeb : ServiceBase, IAdReward
{
    public virtual void GetReward()
    {
        this.Use<IiFrameFacebookProvider>().GetAdReward(reward =>
            {
                if (!string.IsNullOrEmpty(reward.Reward) && !string.IsNullOrEmpty(reward.Sig))
                {
                    this.Use<IServiceExecutor>().Execute(CustomService.AdReward, reward.Data);
                }
            });
    }

    public void EnqueueRewardWindow(RecievedRewardsData recievedRewardsData)
    {

    }
}
