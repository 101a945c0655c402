/*
 * Web dialog that lists the rewards delivered for an ad. Init parses the window parameters into
 * rewards, adds one element per reward and logs the delivery, and OnReceiveADReward closes the
 * dialog.
 */
using Garsatia.Gui;
using Assets.Scripts.Rewards;
using Garsatia.Core.Config;
using UnityEngine;

[PlatformSpecificView(RunPlatform.Web, typeof(DialogADRewardMediator), "DialogADReward")]
public class DialogADRewardMediator : ViewBase
{
    [SerializeField] private UILabel mText;
    [SerializeField] private Layout mRewardContainer;
    [SerializeField] private Layout mContentContainer;

    [SerializeField] private GameObject mRewardElementPrefab;

    private void Awake()
    {
    }


    public void Init(AJSValue windowParams)
    {
        int rewardId = windowParams["reward_id"].AsInt;
        RecievedRewardsData recievedRewards = this.Use<IRewardsHelper>().ParseWindowsParams(windowParams);

        foreach (RecievedReward recievedReward in recievedRewards.Rewards)
        {
            AddRewardLabel(recievedReward);
        }

        // The event carries the build type id and the reward_id from the parameters, marked as
        // delivered.
        UserEventLog.LogEvent(UserEventType.ad_reward, null, this.Use<IConfig>().BuildTypeId.ToString(), rewardId.ToString(), "delivered");
    }

    public void OnReceiveADReward()
    {
        Close();
    }

    private void AddRewardLabel(RecievedReward recievedReward)
    {
        GameObject rewardWindow = NGUITools.AddChild(mRewardContainer.gameObject, mRewardElementPrefab);
        mRewardContainer.AddLast(rewardWindow.transform);
        // Both layouts are repositioned after each addition, the reward list first and then the
        // content around it; each element's mediator is initialized with both flags false.
        mRewardContainer.Reposition();
        mContentContainer.Reposition();
        RewardElementMediator rewardMediator = rewardWindow.GetComponent<RewardElementMediator>();
        rewardMediator.Init(recievedReward, false, false);
    }

    #region Overrides of ViewBase

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

    #endregion
}
