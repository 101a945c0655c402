/*
 * Ends the battle locally and records analytics, then saves game data to the server while a
 * blocker is shown. The win or loser screen appears only when the save completes. This command
 * never invokes its completion callback. An app reload detaches the save handler, so no result
 * screen follows.
 */
namespace DLFBattlePlayerCommands
{
    public class DLFEndBattleCommand : DLFCommandsBase
    {
        public enum EBattleResult
        {
            /// <summary>
            /// Values start at 1, so a status missing from the JSON stays 0 and matches no member.
            /// </summary>
            ACTIVE = 1,
            DEFEAT = 2,
            WIN = 3,
            I_SURRENDER = 4,
            ENEMY_SURRENDER = 5
        };
        public EBattleResult battle_status { get; set; }

        private DLFBattleManagerViewController _battleView;

        /// <summary>
        /// Stays "not_inited" unless a current battle is found; it is sent with the fight_finished
        /// event.
        /// </summary>
        public string battle_type;

        public DLFEndBattleCommand()
        {
            battle_type = "not_inited";
        }

        public override void PlayCommand(DLFBattlePlayer battlePlayer, DLFBattleManagerViewController battleView, System.Action onPlayCommandCompleteEvent, IServiceContainer container)
        {
            Container = container;
            _battleView = battleView;
            DLFSharedLogicCommands.EndBattle();

            var model=Locator.GlobalModel != null && Locator.GlobalModel.PlayerModel != null ? Locator.GlobalModel.PlayerModel.Battles.CurrentBattle : null;
            if (model != null)
                battle_type = model.BattleType;
            
            // Analytics only for custom battles; every status except WIN, surrenders included, is
            // logged as a loss.
            if (model != null && model.BattleType == "custom_battle")
            {
                if (battle_status == EBattleResult.WIN)
                {
                    UserEventLog.LogEvent(UserEventType.Fight_battle, 1, Locator.GlobalModel.PlayerModel.League.Stage.ToString(), "end_battle_win");
                    UserEventLog.LogEvent(UserEventType.Fight_league_fight_win, 1, Locator.GlobalModel.PlayerModel.League.Stage.ToString());
                }
                else
                {
                    UserEventLog.LogEvent(UserEventType.Fight_battle, 1, Locator.GlobalModel.PlayerModel.League.Stage.ToString(), "end_battle_lose");
                    UserEventLog.LogEvent(UserEventType.Fight_league_fight_loose, 1, Locator.GlobalModel.PlayerModel.League.Stage.ToString());
                }
            }

            // Handlers are attached before the save call so that a completion raised during it is
            // still caught.
            Locator.Updater.OnReloadApp += OnReloadApp;
            Container.Use<IGameDataLoader>().onComplete += OnServerAnswer;
            Container.Use<IGameDataLoader>().SaveGameDataImmidiately(false);

            _battleView.mDLFScreenBattleHUDMediator.ShowBlocker(true, true);
        }

        /// <summary>
        /// Detaches both handlers, so a save answer arriving after the reload no longer opens a
        /// result screen.
        /// </summary>
        private void OnReloadApp(object o, System.EventArgs e)
        {
            if (Locator.Updater != null)
                Locator.Updater.OnReloadApp -= OnReloadApp;

            Container.Use<IGameDataLoader>().onComplete -= OnServerAnswer;
        }

        /// <summary>
        /// Logs fight_finished even when no screen follows, then detaches itself (OnReloadApp stays
        /// attached), and stops if the global model is gone.
        /// </summary>
        public void OnServerAnswer()
        {
            UserEventLog.LogEvent(UserEventType.dlf, 1, "fight_finished", battle_type);

            Container.Use<IGameDataLoader>().onComplete -= OnServerAnswer;
            if (Locator.GlobalModel == null)
            {
                return;
            }
            var model = Locator.GlobalModel.PlayerModel.Battles.CurrentBattle;
            if (model != null && model.BattleType == "custom_battle")
            {
                _battleView.mDLFScreenBattleHUDMediator.ShowBlocker(false, false);
                // Only WIN and DEFEAT play a sound; any other status, surrenders included, shows
                // the loser screen silently.
                switch (battle_status)
                {
                    case EBattleResult.WIN:
                        FxSoundManager.Instance.SoundManager.Play("battle_win", null, false, false, false);
                        GuiManager.I.ShowScreen<DLFScreenWinnerMediator>();
                        break;
                    case EBattleResult.DEFEAT:
                        FxSoundManager.Instance.SoundManager.Play("battle_defeat", null, false, false, false);
                        GuiManager.I.ShowScreen<DLFScreenLoserMediator>();
                        break;
                    default:
                        GuiManager.I.ShowScreen<DLFScreenLoserMediator>();
                        break;
                }
            }
        }
    }
}
