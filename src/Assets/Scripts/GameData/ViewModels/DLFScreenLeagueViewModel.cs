/*
 * Backs the league and tournament map screen by exposing flags and commands for its view. Player,
 * league, tournament and transfer state are read through services fetched with Use, mostly on each
 * access. Init must be called with the screen's mediator. It registers the mediator, subscribes to
 * player value changes, starts loading the player's avatar and restores league mode. League stage
 * changes and market-closed events push property notifications, and the LeagueMode setter writes
 * the battle-scene window type into the game state service and refreshes widget visibility. A
 * battle is set up by choosing BattleType, then InitBattle fixes the energy cost and EnqueueBattle
 * hands the battle to the start-battle proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Events;
using Guilds.Models;
using Tools;
using UnityEngine;

namespace Assets.Scripts.GameData.ViewModels
{
    public class DLFScreenLeagueViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for LeagueMode, changed only through its setter, which ignores requests
        /// while visiting a friend.
        /// </summary>
        private bool _leagueMode;

        /// <summary>
        /// Energy price of the battle prepared by InitBattle; it stays zero until a recognised
        /// battle type sets it.
        /// </summary>
        private int _battleEnergyCost;
        /// <summary>
        /// Set by the view before InitBattle and EnqueueBattle; InitBattle matches it against three
        /// literal battle type strings.
        /// </summary>
        private string _battleType;

        /// <summary>
        /// Set true by InitBattle once the connection check passes; nothing in this class sets it
        /// back to false.
        /// </summary>
        private bool _isBattleInited;
        private bool _isBackgroundVisible = true;

        /// <summary>
        /// Cached user record from Init, requested only for users authenticated in Facebook.
        /// </summary>
        private DelayedLoadableUserWithTexture _delayedUserInfo;
        private NewValueAnimationData _newValueAnimationData;

        public DLFScreenLeagueViewModel(IServiceContainer container, IViewModelFactory factory)
            : base(container, factory)
        {
            // Market closing triggers the same header refresh as the player value changes handled
            // in PlayerModelOnOnValueChanged.
            Use<IEventDispatcher>()
                .Subscribe<MarketClosedEvent>(this, x => UpdateLeagueBinding());

            // Stage changes drive both the Stage binding and the animation data; OnDispose removes
            // this handler only when the data center is still available.
            leagueModel.StageChanged += StartLeagueChandedAnimation;
        }

        /// <summary>
        /// Subscriptions are forwarded straight to the league model, so handlers are stored on that
        /// model rather than on this view model.
        /// </summary>
        public event Action LeagueUpdated
        {
            add { leagueModel.OnLeagueUpdated += value; }
            remove { leagueModel.OnLeagueUpdated -= value; }
        }
        
        private Texture PlayerAvatar
        {
            // Falls back to the social user's image when no cached record exists or its texture
            // has not arrived yet, so EnqueueBattle passes that image until the download
            // completes.
            get { return _delayedUserInfo == null || _delayedUserInfo.Texture == null ? _container.Use<ISocialUser>().image : _delayedUserInfo.Texture; }
        }

        private DLFLeagueModel leagueModel
        {
            // Read through the data center on every access, so it reflects the current player
            // model's league.
            get { return Use<IDataCenter>().PlayerModel.League; }
        }

        public int Stage
        {
            get { return leagueModel.Stage; }
        }

        public NewValueAnimationData NewValueAnimationData
        {
            get { return _newValueAnimationData; }
            private set
            {
                _newValueAnimationData = value;
                PropertyChanged(() => NewValueAnimationData);
            }
        }

        public string BattleType
        {
            get { return _battleType; }
            set { _battleType = value; }
        }

        public bool IsPocketEmpty
        {
            // Single throws unless exactly one PocketViewModel is among the children, so this must
            // only be read once that child exists.
            get { return Children.OfType<PocketViewModel>().Single().IsEmpty; }
        }


        public bool HasTeam { get { return Player.HasTeam; } }

        public bool CheckArchipelagoHasPlace(string _archType)
        {
            // Checked once for the type; if transfers there are refused, the filter rejects every
            // island and the method returns false.
            var canMoveItemHere = Use<IObjectTransferService>().CanTransferTo(_archType);
            List<ArchipelagoIslandViewModel> freeIslandsVms = Children.OfType<ArchipelagoIslandViewModel>()
                .Where(x => x.ArchipelagType == _archType && canMoveItemHere).ToList();
            return freeIslandsVms.Count > 0;
        }

        public bool AllDragonsBusy
        {
            get
            {
                var battleDragons = Use<IDataCenter>().ModelsPool.BattleDragons;
                var battleTeam = Player.BattleTeam;
                // A dragon counts as busy when it has any activity and is in the player's team.
                // Example: a team of 3 with all 3 on an activity gives 3 == 3, true; an empty team
                // with nothing busy gives 0 == 0, also true.
                List<DragonObjectModel> busyBattleDragons = battleDragons.Where(dragon => dragon.ActivityType != null && Player.CheckDragonIsInTeam(dragon.ItemId)).ToList();
                return busyBattleDragons.Count == battleTeam.Count;
            }
        }

        public bool SomeOfDragonsBusy
        {
            get
            {
                var battleDragons = Use<IDataCenter>().ModelsPool.BattleDragons;
                // Uses the same busy rule as AllDragonsBusy, but one busy team dragon is enough.
                List<DragonObjectModel> busyBattleDragons = battleDragons.Where(dragon => dragon.ActivityType != null && Player.CheckDragonIsInTeam(dragon.ItemId)).ToList();
                return busyBattleDragons.Count > 0;
            }
        }

        /// <summary>
        /// A team of fewer than three dragons is reported as not enough.
        /// </summary>
        public bool NotEnoughDragons { get { return Player.BattleTeam.Count < 3; } }

        private IPlayerModel Player
        {
            get { return Use<IDataCenter>().PlayerModel; }
        }

        public bool IsBattleMode
        {
            get { return Use<IScenesController>().CurrentScene == GameScene.Battle; }
        }

        private void StartLeagueChandedAnimation(int oldValue, int newValue)
        {
            PropertyChanged(() => Stage);
            // Replacing the whole animation data object raises its change notification, with State
            // set to StartAnimation and the old and new stage values.
            NewValueAnimationData = new NewValueAnimationData { OldValue = oldValue, NewValue = newValue, State = AnimationState.StartAnimation };
        }

        public bool CanToggleZoom(bool leagueMode)
        {
            // True only in the battle scene and only when the requested mode differs from the
            // proxy's current zoom mode; asking for the current mode returns false.
            var isRequestChangeZoom = leagueMode != Use<IStartBattleProxy>().LeagueZoomMode;
            return IsBattleMode && isRequestChangeZoom;
        }

        public bool HasEnoughEnergy(string battleType)
        {
            var energyCost = GetBattleCost(battleType);
            // The comparison is inclusive. Example: a cost of 5 with energy 5 passes.
            return Player.EnergyModel.Energy >= energyCost;
        }

        public void EnqueueBattle(UserId enemyLeagueId, string enemyName, Texture enemyAvatar, bool leagueZoomMode)
        {
            // Uses the BattleType set earlier and the avatar resolved by PlayerAvatar; the caller
            // supplies the enemy details.
            Use<IStartBattleProxy>().EnqueueBattle(BattleType, enemyLeagueId, enemyName, enemyAvatar, PlayerAvatar, leagueZoomMode);
        }

        public IEnumerable<IslandDefinition> IslandsDefinitions
        {
            get
            {
                var dataCenter = Use<IDataCenter>();
                // Throws rather than returning an empty list when the data center service is
                // missing.
                if (dataCenter == null)
                    throw new Exception("Data center equal null");

                // Empty type ids are dropped and the rest sorted by TypeId, so
                // InitializeChildrenDefinitions can pair definitions with children by position;
                // Distinct then drops repeats by the type's default equality.
                var sortedIslandDefinitions = dataCenter.Definitions.Islands
                    .Where(a => a.TypeId != String.Empty)
                    .OrderBy(a => a.TypeId)
                    .ToList()
                    .Distinct().ToList();
                return sortedIslandDefinitions;
            }

        }
        public IEnumerable<ArchipelagoDefinition> ArchipelagoDefinitions
        {
            get
            {
                var dataCenter = Use<IDataCenter>();
                if (dataCenter == null)
                    throw new Exception("Data center equal null");

                // Uses the same filtering and ordering as IslandsDefinitions, applied to the
                // dictionary's values, so the dictionary's own order is not relied on.
                var sortedIslandDefinitions = dataCenter.Definitions.Archipelagos.Values
                    .Where(a => a.TypeId != String.Empty)
                    .OrderBy(a => a.TypeId)
                    .Distinct().ToList();
                return sortedIslandDefinitions;
            }
        }

        public IEnumerable<ArchipelagoIslandViewModel> Islands
        {
            get { return Children.OfType<ArchipelagoIslandViewModel>(); }
        }

        public IEnumerable<ArchipelagoViewModel> Archipelagos
        {
            get { return Children.OfType<ArchipelagoViewModel>(); }
        }

        public bool IsAtHome
        {
            get { return Use<ISocialManager>().IsAtHome; }
        }

        public bool IsAtFriend
        {
            get { return Use<ISocialManager>().IsAtFriend; }
        }

        /// <summary>
        /// ShowEnergyBar and ShowInfoButton share one rule: no transfer running, at home, and in
        /// league mode.
        /// </summary>
        public bool ShowEnergyBar { get { return (!IsTransferMode) && IsAtHome && LeagueMode; } }
        public bool ShowInfoButton { get { return (!IsTransferMode) && IsAtHome && LeagueMode; } }

        public bool LeagueMode
        {
            get { return _leagueMode; }
            set
            {
                // While at a friend the value is frozen: neither the field nor the game state
                // service changes, and no notification is raised.
                if (IsAtFriend)
                    return;

                // Only a real change does any work, so repeated writes of the same value skip the
                // notifications and the window type update.
                if (_leagueMode != value)
                {
                    _leagueMode = value;
                    var sharedLogic = Use<IGameStateService>();
                    // Records OPEN_LEAGUE as the window for battle scene start while in league
                    // mode, and NONE otherwise.
                    sharedLogic.OpenBattleSceneWindowType = _leagueMode
                        ? EventOnBattleSceneStart.OPEN_LEAGUE
                        : EventOnBattleSceneStart.NONE;

                    PropertyChanged(() => LeagueMode);
                    LeagueModeChanged();
                }
            }
        }

        private void LeagueModeChanged()
        {
            UpdateWidgetVisibility();
            // The screen player is shown only outside league mode.
            Use<IGameStateService>().ShowScreenPlayer = !LeagueMode;
        }

        public bool ShowBattleIslands
        {
            get { return (!IsTransferMode) && IsAtHome; }
        }

        public bool IsTransferMode
        {
            get { return Use<IObjectTransferService>().TransferInProgress; }
        }

        public bool ShowTournamenControls
        {
            // Tournament controls follow the same transfer and home checks as the energy bar, but
            // need league mode off.
            get { return (!IsTransferMode) && IsAtHome && !LeagueMode; }
        }

        public string PlayerLevelStr
        {
            // Invariant culture keeps the level digits free of locale-specific formatting.
            get { return Use<IDataCenter>().PlayerModel.Level.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        public bool IsBackgroundVisible
        {
            get { return _isBackgroundVisible; }
            set
            {
                _isBackgroundVisible = value;
                PropertyChanged(() => IsBackgroundVisible);
            }
        }

        public bool BattleInited
        {
            get { return _isBattleInited; }
        }

        public void Init(DLFScreenLeagueMediator leagueMediator)
        {
            Use<IScreenMapServices>().SetScreenMap(leagueMediator);

            var playerModel = Use<IDataCenter>().PlayerModel;
            playerModel.OnValueChanged += PlayerModelOnOnValueChanged;
            // The avatar download is started only for Facebook-authenticated users; others keep
            // the social user image through PlayerAvatar.
            if (Use<ISocialUser>().AuthenticatedInFacebook)
            {
                _delayedUserInfo = Use<IInfoLoadingService>().GetUserWithAvatarFromCacheOrDownload(Use<IConfig>().UserId);
            }

            // Runs after the subscriptions and the avatar request; it may change LeagueMode, which
            // updates the game state service and widget visibility.
            TryResumeLeagueMode();
        }

        public void TryResumeLeagueMode()
        {
            var battleProxy = Use<IStartBattleProxy>();
            if (battleProxy.LeagueEnqueued)
            {
                // resume league battle
                LeagueMode = true;
                battleProxy.ClearShowLeague();
            }
            else
            {
                // league poped
                LeagueMode = battleProxy.LeagueZoomMode;
            }
        }

        public void ClearZoomMode()
        {
            Use<IStartBattleProxy>().ClearZoomMode();
        }

        private void PlayerModelOnOnValueChanged(PlayerModelEvent e)
        {
            // Only level, experience and the two balances refresh the header; all other player
            // events are ignored.
            if (e.ValueType == PlayerEventType.LEVEL ||
                e.ValueType == PlayerEventType.EXPERIENCE ||
                e.ValueType == PlayerEventType.GAME_BALANCE ||
                e.ValueType == PlayerEventType.REAL_BALANCE)
            {
                UpdateLeagueBinding();
            }
        }

        protected override void OnDispose()
        {
            // The data center may already be gone at teardown, so the unsubscribes are skipped then.
            var playerModel = Use<IDataCenter>();
            if (playerModel != null)
            {
                playerModel.PlayerModel.OnValueChanged -= PlayerModelOnOnValueChanged;
                // leagueModel also reads through the data center, so its unsubscribe sits inside
                // the same check.
                leagueModel.StageChanged -= StartLeagueChandedAnimation;
            }

            base.OnDispose();
        }

        private string GetCurrencyStr(string key, long value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public ArchipelagoIslandViewModel CreateIslandVM()
        {
            return _viewModelFactory.CreateViewModel<ArchipelagoIslandViewModel>();
        }

        public void LoadLeagueAvatarByGibridId(IEnumerable<UserId> hybridIds)
        {
            Use<IInfoLoadingService>().GetUsersWithAvatarsFromCacheOrDownload(hybridIds);
        }

        public void CloseMap()
        {
            var screenMapServices = Use<IScreenMapServices>();
            screenMapServices.CloseMap();
            screenMapServices.GoHome();
            // After the map is closed and the view goes home, a pending transfer is either resumed
            // or dropped.
            CheckAndReleaseTransferMode();
        }

        private void CheckAndReleaseTransferMode()
        {
            var objectTransferService = Use<IObjectTransferService>();
            // A running transfer resumes only when its object can be selected again. Otherwise,
            // and whenever no transfer is running, the held object is cleared.
            if (objectTransferService.TransferInProgress)
            {
                var movableObject = objectTransferService.GetObject();
                if (Use<INavigationService>().SelectObject(movableObject.ItemToSelectId, string.Empty))
                {
                    objectTransferService.ResumeTransfer();
                }
                else
                {
                    objectTransferService.ClearObject();
                }
            }
            else
            {
                objectTransferService.ClearObject();
            }
        }

        public void CloseMapWithoutGoHome()
        {
            // Unlike CloseMap, this leaves the scene and any transfer state untouched.
            Use<IScreenMapServices>().CloseMap();
        }

        public int GetBattleCost(string battleType)
        {
            return Use<IScreenMapServices>().GetBattleCost(battleType);
        }

        public void UpdateLeague()
        {
            // The league is always refreshed; the tournament only while it is active.
            DLFSharedLogicCommands.UpdateLeague(false);
            
            if(Locator.Player.Tournament.IsActive)
                DLFSharedLogicCommands.UpdateTournament();
        }

        public void RefreshTournament()
        {
            var tournament = Use<IDataCenter>().PlayerModel.Tournament;
            var expireDate = tournament.ExpiresDate;
            // A tournament still marked ACTIVE after its expiry time is asked to refresh its
            // status; energy is refreshed in every case.
            if (tournament.Model.Status == DLFTournament.Status.ACTIVE && expireDate < Use<ITimeProvider>().GetTime())
            {
                tournament.RefreshStatus();
            }
            Use<IDataCenter>().PlayerModel.EnergyModel.RefreshStatus();
        }

        public void UpdateLeagueBinding()
        {
            // Notifies the header values that depend on location, level and background, for the
            // market and player events wired in the constructor and Init.
            PropertyChanged(() => IsAtHome);
            PropertyChanged(() => PlayerLevelStr);
            PropertyChanged(() => IsBackgroundVisible);
        }

        public void UpdateWidgetVisibility()
        {
            // Covers the visibility flags that depend on transfer mode, home and league mode, so
            // callers run it after any of those change.
            PropertyChanged(() => ShowInfoButton);
            PropertyChanged(() => ShowEnergyBar);
            PropertyChanged(() => ShowBattleIslands);
            PropertyChanged(() => IsTransferMode);
            PropertyChanged(() => ShowTournamenControls);
        }

        public void InitBattle()
        {
            // Without a connection nothing changes: input stays enabled, BattleInited keeps its
            // value and the cost keeps its old value.
            if (Use<IHardwareInfo>().CheckInternetConnection())
            {
                // Screen input is blocked while the battle is set up; nothing in this class
                // restores it.
                Use<IGuiManager>().AnyScreenInput = false;
                // Resetting to zero raises no notification, because the setter only notifies for
                // positive costs.
                BattleEnergyCost = 0;
                _isBattleInited = true;
                // An unrecognised BattleType leaves the cost at zero and logs no energy spend.
                switch (BattleType)
                {
                    case "custom_battle":
                        // League battles are priced through the screen map services and log the
                        // current league stage; the two tournament kinds take their costs from the
                        // tournament config.
                        BattleEnergyCost = GetBattleCost(_battleType);
                        UserEventLog.LogEvent(UserEventType.spend_energy, BattleEnergyCost, new[]
                        {
                            "league",
                            Locator.Player.League.Stage.ToString()
                        });
                        break;
                    case "tournament_battle_simple":
                        BattleEnergyCost = Locator.Player.Tournament.Config.NormalAttackEnergyCost;
                        UserEventLog.LogEvent(UserEventType.spend_energy, BattleEnergyCost, new[]
                        {
                            "tournament",
                            "attack"
                        });
                        break;
                    case "tournament_battle_forced":
                        BattleEnergyCost = Locator.Player.Tournament.Config.PowerAttackEnergyCost;
                        UserEventLog.LogEvent(UserEventType.spend_energy, BattleEnergyCost, new[]
                        {
                            "tournament",
                            "power_attack"
                        });
                        break;
                }
            }
        }

        public int BattleEnergyCost
        {
            get { return _battleEnergyCost; }
            set
            {
                _battleEnergyCost = value;
                // Zero or negative values are stored silently, so bindings keep showing the last
                // positive cost until a new one arrives.
                if (_battleEnergyCost > 0)
                    PropertyChanged(() => BattleEnergyCost);
            }
        }

        public EventOnBattleSceneStart OpenBattleSceneWindowType
        {
            get { return Use<IGameStateService>().OpenBattleSceneWindowType; }
            set { Use<IGameStateService>().OpenBattleSceneWindowType = value; }
        }

        public UserId UserHybridId
        {
            get { return Use<IConfig>().UserId; }
        }

        public DragonObjectModel[] BattleDragons
        {
            get { return Use<IDataCenter>().ModelsPool.BattleDragons; }
        }

        public void UpdateTransferStatus()
        {
            var transferSevice = Use<IObjectTransferService>();
            if (transferSevice.TransferInProgress)
            {
                // The transfer service is updated only during a transfer, but widget visibility is
                // refreshed either way.
                transferSevice.UpdateTransferStatus();
            }
            UpdateWidgetVisibility();
        }

        public bool CheckArchipelagoUnlocked(string archipelagoId)
        {
            // An archipelago counts as unlocked when any of its islands can be entered; this check
            // is handed to each island in InitializeChildrenDefinitions.
            return Children.OfType<ArchipelagoIslandViewModel>().Any(islandVm => islandVm.ArchipelagoId == archipelagoId && islandVm.IslandAvailableForEnter);
        }

        public void InitializeChildrenDefinitions()
        {
            // Pairs children with definitions by position. The n-th archipelago child gets the
            // n-th sorted archipelago definition, and island children take island definitions in
            // one sequence that runs across all archipelagos. Example: two archipelagos with 3
            // islands each consume island definitions 1-3, then 4-6.
            var islandsDefinitions = IslandsDefinitions.GetEnumerator();
            var archipelagosDefinitions = ArchipelagoDefinitions.GetEnumerator();

            foreach (var a in Archipelagos)
            {
                // Running out of archipelago definitions stops the whole pass, leaving later
                // archipelagos and their islands uninitialised.
                if (archipelagosDefinitions.MoveNext())
                {
                    a.Init(archipelagosDefinitions.Current);
                }
                else
                    break;

                foreach (var island in a.Inslands)
                {
                    // Running out of island definitions ends only this archipelago's island loop;
                    // later archipelagos still get their own definition, but their islands stay
                    // uninitialised.
                    if (islandsDefinitions.MoveNext())
                        island.Init(islandsDefinitions.Current, CheckArchipelagoUnlocked);
                    else
                        break;
                }
            }
        }

        public void DeactivateDragonPreviewCamera()
        {
            var dragonPreviewCamera = Use<IScreenMapServices>().DragonPreviewCamera;
            // When the preview camera is absent, nothing happens.
            if (dragonPreviewCamera != null)
            {
                dragonPreviewCamera.gameObject.SetActive(false);
            }
        }

        public bool ShouldOpenTournament()
        {
            var isTournamentActive = Use<IDataCenter>().PlayerModel.Tournament.IsActive;
            var isPlayerAtHome = Use<ISocialManager>().IsAtHome;
            var isBattleInProgress = Use<IStartBattleProxy>().BattleEnqueued;
            // Opening the tournament needs an active tournament, the player at home and no battle
            // already queued.
            return isTournamentActive && isPlayerAtHome && !isBattleInProgress;
        }

        public void NotifyIslandStateChanged(ArchipelagoIslandViewModel archipelagoIslandViewModel)
        {
            // Every island child is notified, regardless of which island changed.
            Children.OfType<ArchipelagoIslandViewModel>()
                .ForEach(b => b.NotifyNearIslandStateChanged());
        }

        public void NotifyMapOpened(bool isOpened)
        {
            Use<IEventDispatcher>().Publish(new MapVisibilityChanged(isOpened));
        }

        public void CloseTournamnet()
        {
            var sharedLogic = Use<IGameStateService>();
            sharedLogic.PreviousBattleSceneWindow = EventOnBattleSceneStart.NONE;
        }

        public bool TryOpenTournament()
        {
            var sharedLogic = Use<IGameStateService>();
            // True only when a window other than NONE or OPEN_LEAGUE has been requested and
            // ShouldOpenTournament agrees, so league requests never open the tournament.
            if (sharedLogic.OpenBattleSceneWindowType == EventOnBattleSceneStart.NONE ||
                sharedLogic.OpenBattleSceneWindowType == EventOnBattleSceneStart.OPEN_LEAGUE
                || !ShouldOpenTournament())
                return false;
            return true;
        }

        public CostDefinition GetRewards()
        {
            return Use<ISharedLogicQuery>().League.CalculateReward(Use<IConfig>().Factory);
        }

        public void FixEnemyes()
        {
            var executorService = Use<IServiceExecutor>();
            // Blocks only the league service; ReleaseEnemy unblocks both the league and the
            // tournament services.
            executorService.BlockService(CustomService.League);
        }

        public void ReleaseEnemy()
        {
            var executorService = Use<IServiceExecutor>();
            executorService.UnblockService(CustomService.League);
            executorService.UnblockService(CustomService.Tournament);
        }
    }
}
