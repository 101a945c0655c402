/*
 * Maps a service id to a new call object. Payment calls split by build type, and route-based
 * services get a CommonServiceCall or ParametrizedServiceCall aimed at a URL from IConfig. Any
 * other id throws, so this factory never returns null.
 */
using System;
using Garsatia;

public class ServiceFactory : ServiceBase, IServiceFactory
{
  public ServiceFactory()
  {
  }

  #region IServiceFactory implementation

  public AServiceCall GetServiceCall(CustomService serviceId)
  {
    switch (serviceId)
    {
      case CustomService.Payment:
        // Wp and Wp_INT builds get PaymentServiceCallWP, matching ServiceExecutor, which forwards
        // payment codes to the purchase callback only on those builds.
        if (Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp ||
          Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp_INT)
        {
          return new PaymentServiceCallWP(Container);
        }
        return new PaymentServiceCall(Container);
      case CustomService.PlayerInfo:
        return new CommonServiceCall(
          CustomService.PlayerInfo,
          Container.Use<IConfig>().GetRouteURL(Container.Use<IConfig>().PlayerInfoRoute),
          Container
        );
      case CustomService.GuildInfo:
				return new CommonServiceCall(
					CustomService.GuildInfo,
					Container.Use<IConfig>().GetRouteURL(Container.Use<IConfig>().GetGuildInfoURL),
					Container
				);
      case CustomService.Leaderboard:
        return new CommonServiceCall(
          CustomService.Leaderboard,
          Container.Use<IConfig>().GetRouteURL(Container.Use<IConfig>().LeaderboardRoute),
          Container
        );
      case CustomService.GetHybridUsers:
        return new CommonServiceCall(
          CustomService.GetHybridUsers,
          Container.Use<IConfig>().GetRouteURL(Container.Use<IConfig>().HybridUsersRoute),
          Container
        );
      case CustomService.TournamentTop:
        return new CommonServiceCall(
          CustomService.TournamentTop,
          Container.Use<IConfig>().GetRouteURL(Container.Use<IConfig>().FightingTournamentTopRoute),
          Container
        );
      // AdReward is the only route built as a ParametrizedServiceCall; the others use
      // CommonServiceCall.
      case CustomService.AdReward:
        return new ParametrizedServiceCall(
          CustomService.AdReward,
          Container.Use<IConfig>().GetRouteURL(Container.Use<IConfig>().AdRewardRoute),
          Container
        );
      default:
        // Services such as Gift or League have no case here, so with this factory they cannot be
        // started through ServiceExecutor.Execute.
        throw new Exception(string.Format("No handler for service '{0}'", serviceId));
    }
  }

  #endregion IServiceFactory implementation
}
