

/*
 * Turns reward sources (tournament rewards, cost, quest and reward definitions, and script values
 * for resources, items or window parameters) into one RecievedRewardsData form, and looks up the
 * simple resource definition for a RewardType.
 */
namespace Assets.Scripts.Rewards
{
    public interface IRewardsHelper : IViewService, IServiceBase
    {
        RecievedRewardsData ConvertRewards(DLFTournamentReward reward);
        RecievedRewardsData FromCostDefinition(CostDefinition costDefinition);
        RecievedRewardsData FromQuestDefinition(QuestDefinition questDefinition);
        RecievedRewardsData FromRewardDefinition(RewardDefinition rewardDef);
        SimpleResourceDefinition GetSimpleResourceDefinition(RewardType rewardType);
        RecievedRewardsData ParseRewards(AJSValue resourcesJsValue, AJSValue itemsJsValue);
        RecievedRewardsData ParseWindowsParams(AJSValue windowParams);
    }
}
