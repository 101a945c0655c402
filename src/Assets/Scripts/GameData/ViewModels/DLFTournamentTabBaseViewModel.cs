/*
 * Supplies the player's name, rank and the tournament leaderboard to the tournament tabs. GetTop
 * builds TopData from the social leaderboard, adding the player when their rank falls outside it.
 * It loads user records through the info loading service, then sets TopIsReady with a change
 * notification. Readers should check TopIsReady before using TopData.
 */
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;

namespace Assets.Scripts.GameData.ViewModels
{
    public class DLFTournamentTabBaseViewModel : ViewModelBase
    {
        internal bool TopIsReady { get; private set; }
        internal DLFUsersTopSelectionListElementMediator.Data[] TopData { get; private set; }

        public DLFTournamentTabBaseViewModel(IServiceContainer container, IViewModelFactory factory)
            : base(container, factory)
        {
        }

        public DLFTournamentTabBaseViewModel(Container container, IViewModelFactory pool)
            : base(container, pool)
        {
        }

        public string DlfPlayerName
        {
            // Surrogate characters are stripped from the name before display.
            get { return SocialFriendNameValidator.RemoveSurrogateSymbols(Use<IDataCenter>().PlayerModel.Name); }
        }

        public int Rank
        {
            get { return Use<IDataCenter>().PlayerModel.Tournament.Model.Rank; }
        }

        public EventOnBattleSceneStart OpenBattleSceneWindowType
        {
            get { return Use<IGameStateService>().OpenBattleSceneWindowType; }
            set { Use<IGameStateService>().OpenBattleSceneWindowType = value; }
        }

        public DLFTournamentTopUser CreateOwnUser()
        {
            var playerModel = Use<IDataCenter>().PlayerModel;
            // The initializer replaces the name given to the constructor with the stripped
            // DlfPlayerName.
            return new DLFTournamentTopUser(playerModel.Tournament.Model, playerModel.Name, _container) { name = DlfPlayerName };
        }

        public void GetTop()
        {
            var leaders = Use<SocialManager>().TournamentLeaderboards.Top;
            List<UserId> top = leaders.Select(p => p.social_id).ToList();
            // Example: with 10 leaders and a Rank of 25, the player's id is appended as an
            // eleventh entry; a rank within the list adds nothing.
            if (Rank > top.Count)
            {
                top.Add(Use<IConfig>().UserId);
            }

            var users = Use<IInfoLoadingService>().GetUsersFromCacheOrDownload(top);

            TopData = users
                .Select(p =>
                {
                    var leaderP = leaders.FirstOrDefault(tu => tu.social_id == p.UserId);
                    var place = top.IndexOf(p.UserId) + 1;
                    // Leaderboard points take precedence over the user record's points. For the
                    // player, place and points both come from the tournament model instead, so an
                    // appended player shows place 25, not 11.
                    var points = leaderP != null ? leaderP.battle_points : (int) p.BattlePoints;
                    if (p.UserId == Use<IConfig>().UserId)
                    {
                        place = Rank;
                        points = Use<IDataCenter>().PlayerModel.Tournament.Model.BattlePoints;
                    }
                    return new DLFUsersTopSelectionListElementMediator.Data(place, p, points);
                })
                .OrderBy(d => d.PlaceInTop)
                .ToArray();
            TopIsReady = true;
            PropertyChanged(() => TopIsReady);
        }

        public void UpdateDragonTeamView()
        {
            Use<IScreenMapServices>().ScreenMap.UpdateDragonTeamView();
        }
    }
}
