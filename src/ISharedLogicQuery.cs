/*
 * Groups read-only query objects for armors, amulets, league, map, dragons, player, tokens,
 * monthly rewards and ads. It adds invite-gift limits and rewards, and the real-balance cost of
 * resources missing from a cost definition.
 */
using Assets.Scripts.GameData.Definitions;

public interface ISharedLogicQuery : IServiceBase, IModelService
{
    SharedLogicQuery.ArmorsQueries Armors { get; }
    SharedLogicQuery.AmuletsQueries Amulets { get; }
    SharedLogicQuery.LeagueQueries League { get; }
    SharedLogicQuery.MapQueries Map { get; }
    SharedLogicQuery.DragonQueries Dragons { get; }
    SharedLogicQuery.PlayerQueries Player { get; }
    SharedLogicQuery.TokenQueries Tokens { get; }
    SharedLogicQuery.MonthDailyRewardQueries MonthDailyReward { get; }
    SharedLogicQuery.UnityAds Ads { get; }

    bool HasReachedInviteGiftsPerDayLimit();
    bool HasReachedInviteForUserLimit();
    GameCurrency GetInviteGiftReward();
    System.Collections.Generic.Dictionary<string, string> GetInviteGiftData();
    int CalculateMissingResourcesRealBalanceCost(CostDefinition cost);
}
