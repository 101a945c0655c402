/*
 * Backs the member info popup in the league screen: the current guild's name and emblem,
 * scene-dependent actions, and a drop-down menu of buttons. The menu depends on which of
 * EnemyModel or PlayerModel is set, and the enemy takes precedence. Visit and GoHome act on the
 * scene reported by ISceneUpdater, and Clear resets both models so the view model can be reused.
 */
using System.Collections.Generic;
using Guilds.Models;
using Guilds.Models.Services;

namespace Assets.Scripts.GameData.ViewModels
{
	public class DLFMemberInfoViewModel : ViewModelBase, IClearable
	{
		private const string FightLocale = "dlf_dialog_tournament_fight";
		private const string GoHomeLocale = "go_home";

		public DLFMemberInfoViewModel(Container container, IViewModelFactory factory) : base(container, factory)
		{
		}

	    public DLFEnemyModel EnemyModel { get; set; }

	    public IPlayerModel PlayerModel { get; set; }

	    /// <summary>
	    /// Always the local player's current guild, whichever model is set; it may be null.
	    /// </summary>
	    public Guild PlayerGuild
	    {
	        get
	        {
	            return Use<IDataCenter>().Guild.CurrentGuild;
	        }
	    }

	    public string GuildName
	    {
	        get { return PlayerGuild == null ? null : PlayerGuild.Name; }
	    }

	    public Emblem GuildEmblem
	    {
	        get { return PlayerGuild == null ? null : PlayerGuild.Emblem; }
	    }

	    public bool NeedDeactivate
	    {
	        get
	        {
	            // True only in the main scene; the battle scene and any other scene give false.
	            return Updater.CurrentScene == GameScene.Main;
	        }
	    }

	    private ISceneUpdater Updater
	    {
	        get { return Use<ISceneUpdater>(); }
	    }

	    public void Visit()
	    {
	        // Outside the main scene, visiting does nothing here.
	        if (Updater.CurrentScene == GameScene.Main)
	        {
	            CloseMap();
	        }
	    }

	    public void GoHome()
	    {
	        if (Updater.CurrentScene == GameScene.Main)
	        {
	            CloseMap();
	        }
	        else if (Updater.CurrentScene == GameScene.Battle)
	        {
	            // From battle, the return is logged and the switch to main skips authentication.
	            // After that, the stored tournament window type is cleared so no tab stays marked
	            // for the battle scene.
	            UserEventLog.LogEvent(UserEventType.return_from_battle, "home");
	            Updater.SkipAuthentication = true;
	            Updater.SwitchGameMode(GameScene.Main);
				IGameStateService service = Use<IGameStateService>();
				service.OpenBattleSceneWindowType = EventOnBattleSceneStart.NONE;
	        }
	    }

	    private void CloseMap()
	    {
            Use<IScreenMapServices>().CloseMap();
	    }

	    /// <summary>
	    /// Values are used as the integer ids of drop-down entries, with this enum type passed
	    /// alongside them.
	    /// </summary>
	    internal enum Buttons
	    {
	        Fight = 1,
            GoHome = 2
	    }

	    internal DropDownGuildScenarioViewModel CreateDropDownScenarioViewModel()
	    {
            // When both models are null, the view model is returned without Initialize being
            // called.
            var viewModel = new DropDownGuildScenarioViewModel(ScreenName.League, _container, _viewModelFactory);

            var values = new List<DropDownValue>();

            if (EnemyModel != null)
            {
                // A Fight button is offered only while the enemy is still AVAILABLE; a defeated
                // enemy gets only the standard buttons.
                if (EnemyModel.Status == DLFEnemyModel.DLFEnemyStatus.AVAILABLE)
                {
                    values.Add(new DropDownValue((int)Buttons.Fight,
                        FightLocale, ColoredButton.ButtonColors.RED, typeof (Buttons)));
                }

                viewModel.Initialize(values, null, DropDownSide.Auto, ArrowAlign.Middle);
                viewModel.HybridId = EnemyModel.PlayerID;
                viewModel.UserName = EnemyModel.Name;
                if (EnemyModel != null && !EnemyModel.IsBot)
                {
                    // Bots get no Visit or InviteInGuild buttons.
                    viewModel.AddStandartButtons(DropDownGuildScenarioViewModel.StandartButton.Visit | DropDownGuildScenarioViewModel.StandartButton.InviteInGuild);
                }
            }
            else if (PlayerModel != null)
            {
                values.Add(new DropDownValue((int)Buttons.GoHome,
                    GoHomeLocale, ColoredButton.ButtonColors.GREEN, typeof(Buttons)));
                viewModel.Initialize(values, null, DropDownSide.Auto, ArrowAlign.Middle);
            }
            return viewModel;
        }

        /// <summary>
        /// Nulls both models so a later drop-down is not built from a previous member.
        /// </summary>
        public void Clear()
        {
            EnemyModel = null;
            PlayerModel = null;
        }
	}
}
