/*
 * Tracks which tournament window tab the game state has marked for the battle scene and turns tab
 * openings into analytics events. The three tab checks read the shared IGameStateService window
 * type; SendOpenTabEvent picks the first one that matches and routes it through the per-tab
 * senders to one logging method. The same service value can be read or written through
 * OpenBattleSceneWindowType and cleared with DontSaveCurrentBattleDialog.
 */
using Guilds.Models;

namespace Assets.Scripts.GameData.ViewModels
{
    public class DLFDialogTournamentViewModel : ViewModelBase
    {
        /// <summary>
        /// Tab names passed as the last argument of the tournament log event; WINDOW is the fixed
        /// argument before them.
        /// </summary>
        private const string TOURNAMENT = "tournament";
        private const string RIVALS = "rivals";
        private const string REWARDS = "rewards";
        private const string RAITING = "rating";
        private const string WINDOW = "window";

        public DLFDialogTournamentViewModel(Container container, IViewModelFactory factory)
            : base(container, factory)
        {
            // Setting this flag is a side effect of building the view model, so any creation of
            // this dialog turns it on.
            Use<IGameStateService>().ShowScreenPlayer = true;
        }

        public void DontSaveCurrentBattleDialog()
        {
            // After this reset none of the tab checks match, so SendOpenTabEvent logs nothing
            // until the type is set again.
            Use<IGameStateService>().OpenBattleSceneWindowType = EventOnBattleSceneStart.NONE;
        }

        /// <summary>
        /// Checks run in the order main, top users, enemy, and only the first match is logged. NONE
        /// or any other value logs nothing, and no stored type leads to the rewards tab.
        /// </summary>
        public void SendOpenTabEvent()
        {
            if (IsOpenTournamentWindowMainTab)
            {
                SendOpenTournamentWindowMainTab();
                return;
            }
            if (IsOpenTournamentWindowTopUsersTab)
            {
                SendOpenTournamentWindowTopUsersTab();
                return;
            }
            if (IsOpenTournamentWindowEnemyTab)
            {
                SendOpenTournamentWindowEnemyTab();
                return;
            }
        }

        public void SendOpenTournamentWindowMainTab()
        {
            SendTournamentOpenTabEvent(TOURNAMENT);
        }
        public void SendOpenTournamentWindowEnemyTab()
        {
            SendTournamentOpenTabEvent(RIVALS);
        }
        public void SendOpenTournamentWindowTopUsersTab()
        {
            SendTournamentOpenTabEvent(RAITING);
        }
        public void SendOpenTournamentWindowRewardsTab()
        {
            SendTournamentOpenTabEvent(REWARDS);
        }
        /// <summary>
        /// Every tab event goes through here, so the event type, the null argument and WINDOW stay
        /// the same for all tabs.
        /// </summary>
        private void SendTournamentOpenTabEvent(string tabType)
        {
            UserEventLog.LogEvent(UserEventType.Fight_tournament, null, WINDOW, tabType);
        }

        bool IsOpenTournamentWindowMainTab { get { return Use<IGameStateService>().OpenBattleSceneWindowType == EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_MAIN_TAB; } }
        bool IsOpenTournamentWindowEnemyTab { get { return Use<IGameStateService>().OpenBattleSceneWindowType == EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_ENEMY_TAB; } }
        bool IsOpenTournamentWindowTopUsersTab { get { return Use<IGameStateService>().OpenBattleSceneWindowType == EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_TOP_USERS_TAB; } }
        bool IsEmptyTournamentWindowTab { get { return Use<IGameStateService>().OpenBattleSceneWindowType == EventOnBattleSceneStart.NONE; } }
        public EventOnBattleSceneStart OpenBattleSceneWindowType { get { return Use<IGameStateService>().OpenBattleSceneWindowType; } set { Use<IGameStateService>().OpenBattleSceneWindowType = value; } }

        public void BlockTournamentUpdate()
        {
            // Blocks the Tournament custom service through the shared service executor.
            Use<IServiceExecutor>().BlockService(CustomService.Tournament);
        }
    }
}
