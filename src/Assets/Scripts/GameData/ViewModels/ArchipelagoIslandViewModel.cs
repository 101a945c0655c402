/*
 * Backs one island marker on the archipelago map: it holds an island definition and, once the
 * player owns that island, its object model, and derives from them and from the data-center,
 * social, navigation and transfer services the flags and localized texts the view binds to. Init
 * must run first; it captures any object being moved, stores the definition, resolves the
 * archipelago and textures and listens for new models. ClickIsland routes a click to travel
 * (possibly via a scene switch or a resumed transfer), purchase or summon. Model state changes are
 * forwarded to the root league view model, and UpdateIslandState re-raises change notifications
 * for the bound flags; OnDispose removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameData.ViewModels.Base;
using UnityEngine;

/// <summary>
/// Данные для отображения лейбла города
/// </summary>
namespace Assets.Scripts.GameData.ViewModels
{
	public class ArchipelagoIslandViewModel : ViewModelBase
	{
		#region properties

		public string IslandTextureFCG { get; private set; }

		public string IslandTexture { get; private set; }

		public string CloudsTexture { get; private set; }

		/// <summary>
		/// Single() throws unless exactly one parent of this type is attached, so the flags that
		/// read Parent need the view model to be parented first.
		/// </summary>
		private ArchipelagoViewModel Parent
		{
			get
			{
				return Parents.OfType<ArchipelagoViewModel>().Single();
			}
		}

		private DLFScreenLeagueViewModel Root
		{
			get { return Parents.OfType<DLFScreenLeagueViewModel>().Single(); }
		}

		/// <summary>
		/// This class treats StateId 0 as summoning, 1 as waiting for the finishing click (see
		/// IsIslandWaitingForSummonFinish and ShowBuyButton) and 2 as enterable.
		/// </summary>
		public bool IslandIsSummoning
		{
			get { return PlayerHasIsland && _islandObjectModel.StateId == 0; }
		}

		public bool IslandAvailableForEnter
		{
			get { return PlayerHasIsland && _islandObjectModel.StateId == 2; }
		}

		public bool IslandLockedByDef
		{
			get { return !PlayerHasIsland && !_islandDef.Buyable; }
		}

		public bool IslandLockedByLevel
		{
			get { return !PlayerHasIsland && _islandDef.LockedByLevel(Use<IDataCenter>().PlayerModel.Level); }
		}

		/// <summary>
		/// Example: an unowned island that is not def-locked, whose level requirement is met and
		/// whose previous island is owned can be bought; once the player owns it, this is false
		/// whatever the other locks say.
		/// </summary>
		public bool AllowBuy
		{
			get
			{
				return !PlayerHasIsland &&
				       !IsLockedByPreviousIsland &&
				       !IslandLockedByLevel &&
				       !IslandLockedByDef &&
				       !IslandIsSummoning;
			}
		}

		public bool IsLockedByPreviousIsland
		{
			get
			{
				if (PlayerHasIsland)
					return false;

				if (_islandDef == null)
					return false;

				// The definition decides the previous-island lock from the market helper, the
				// models pool and all definitions.
				return _islandDef.LockedByIsland(Use<IMarketHelper>(), Use<IDataCenter>().ModelsPool,
					Use<IDataCenter>().Definitions);
			}
		}

		public bool NeedShowLockInfo
		{
			get
			{
				return (IslandLockedByDef || IslandLockedByLevel || IsLockedByPreviousIsland) &&
				       (IsAtHome && !IsTransferMode) &&
				       !PlayerHasIsland;
			}
		}

		public string LockedDialogDesription
		{
			get
			{
				// The generic "island_locked" text remains only when the definition alone locks
				// the island; the level lock wins over the previous-island lock.
				string desc = Locale.Instance.GetString("island_locked");

				if (IslandLockedByLevel)
					desc = UnlockLevelText;
				else if (IsLockedByPreviousIsland)
					desc = UnlockIslandText;

				return desc;
			}
		}

		public bool CanProcessClick
		{
			get { return !Parent.IsVisibleSoonLabel &&
			             !IslandLockedByDef &&
			             (IsAtHome || IslandAvailableForEnter); }
		}

		public bool NeedShowRestrictionInfo
		{
			get
			{
				// GetRestrictions queries the market helper on every read of this property.
				List<KeyValuePair<string, string>> missingRestrictions = GetRestrictions();
				return AllowBuy && !IsTransferMode &&
				       missingRestrictions != null &&
				       missingRestrictions.Count > 0;
			}
		}

		public bool ShowOtherIslandSummonDialog
		{
			get
			{
				return !IslandAvailableForEnter &&
					   IsAnyOtherIslandInSummoningState &&
					   !IsTransferMode;
			}
		}

		public bool ShowClouds
		{
			// Clouds stay visible until the island is owned and has left both state 0 and state 1.
			get { return !PlayerHasIsland || IslandIsSummoning || IsIslandWaitingForSummonFinish; }
		}

		public bool ShowBuyLabel
		{
			get
			{
				// Def-locked islands also get the label; BuyLabelText then switches to the "soon"
				// key.
				return IsAtHome &&
				       (AllowBuy || IslandLockedByDef) &&
				       !Parent.IsVisibleSoonLabel &&
				       !IsTransferMode;
			}
		}

		public bool ShowBuyButton
		{
			get
			{
				return IsAtHome && _islandObjectModel != null &&
				       _islandObjectModel.StateId == 1 &&
				       !IsTransferMode;
			}
		}

		public bool ShowLevelLabel
		{
			get
			{
				return IsAtHome &&
				       !IslandLockedByDef &&
				       IslandLockedByLevel &&
				       !Parent.IsVisibleSoonLabel &&
				       !IsTransferMode;
			}
		}

		public bool ShowLock
		{
			get
			{
				// Example: a level-locked, not def-locked island at home has AllowBuy false, so
				// ShowBuyLabel is false and the lock is shown instead.
				return IsAtHome &&
				       NeedShowLockInfo &&
				       !ShowBuyLabel &&
				       !Parent.IsVisibleSoonLabel &&
				       !PlayerHasIsland;
			}
		}

		public bool ShowTimer
		{
			get { return IsAtHome && IslandIsSummoning && !IsTransferMode; }
		}

		public bool ShowSummoningFx
		{
			get { return IsAtHome && !IsTransferMode && IslandIsSummoning; }
		}

		public bool ShowBuyFx
		{
			get { return IsAtHome && !IsTransferMode && AllowBuy; }
		}

		public bool ShowWaitClickFx
		{
			get
			{
				return IsAtHome && !IsTransferMode && IsIslandWaitingForSummonFinish;
			}
		}

		private bool IsIslandWaitingForSummonFinish
		{
			get { return _islandObjectModel != null && _islandObjectModel.StateId == 1; }
		}

		public string ArchipelagType
		{
			get { return _archipelagDef == null ? String.Empty : _archipelagDef.TypeId; }
		}

		public bool CanUnlock
		{
			get { return _islandDef.Restrictions != null; }
		}

		public string UnlockLevelText
		{
			get { return String.Format(Locale.Instance.GetString("island_unlock_level"), MinAvailableLevel); }
		}

		public string UnlockIslandText
		{
			get { return String.Format(Locale.Instance.GetString("island_unlock_by_island"), MinAvailableLevel); }
		}

		public string UnlockIslandOnlyLevelText
		{
			get { return Locale.Instance.GetString("level_label", MinAvailableLevel); }
		}

		public string BuyLabelText
		{
			get { return Locale.Get(IslandLockedByDef ? "soon" : "buy_button"); }
		}

		public string BuyButtonText
		{
			get { return Locale.Instance.GetString("summon"); }
		}

		public string SpeedUpButtonText
		{
			get { return Locale.Instance.GetString("speed_up_button"); }
		}

		public int MinAvailableLevel
		{
			// Example: no definition or no restrictions gives 1; restrictions with a null
			// MinAvailableLevel give 0; otherwise the stored level.
			get { return _islandDef != null && _islandDef.Restrictions != null ? (_islandDef.Restrictions.MinAvailableLevel ?? 0) : 1; }
		}

		public bool IsAtHome { get { return Use<ISocialManager>().IsAtHome; } }

		public bool IsAnyOtherIslandInSummoningState
		{
			get
			{
				IGameObjectsPool gameObjectProxy = Use<IDataCenter>().ModelsPool;
				List<IslandDefinition> islands = Use<IDataCenter>().Definitions.Islands;
				bool isSummoning = IslandIsSummoning;
				// False when this island itself is summoning; otherwise true if any defined island
				// reports summoning against the models pool.
				return !isSummoning && islands.Any(a => a.IsSummoning(gameObjectProxy));
			}
		}

		public string ArchipelagoId
		{
			get { return _archipelagDef.TypeId; }
		}

		public IslandDefinition Definition
		{
			get { return (IslandDefinition) _islandDef; }
		}

		public bool IsTransferMode
		{
			get { return Use<IObjectTransferService>().TransferInProgress; }
		}

		public bool IsIslandButtonEnabled
		{
			get
			{
				if (IsAtHome)
					return true;

				if (IslandAvailableForEnter)
					return true;

				return false;
			}
		}

		/// <summary>
		/// В трансфер моде кнопка будет доступна только, если нужно перенести объект
		/// </summary>		
		public bool IsAvailableInTransferMode
		{
			// At home the button works outside transfer mode, or during transfer when the object
			// may be moved here; away from home it works only when the object may be moved here,
			// including the CanTransferTo check.
			get { return (IsAtHome && (!IsTransferMode || CanMoveObjectHere(false))) || !IsAtHome && CanMoveObjectHere(false); }
		}

		#endregion

		#region static

		private static Action<MapObjectDefinition> blk;

		#endregion

		#region fields

		/// <summary>
		/// Starts with an empty handler, so OnTransfer can be raised without a null check.
		/// </summary>
		public event Action<MapObjectDefinition> OnTransfer =
			(model) =>
			{
			};

		#region private

		private bool needShowPointer;

		private IArchipelagoDefinition _archipelagDef;
		private IIslandDefinition _islandDef;

		private IObjectModel _islandObjectModel;

		private TimeLimitHandler _timeHandler;
		private IObjectModel _objectToMove;
		private Func<string, bool> _canMoveToArchFunc;

		#endregion

		#endregion

		#region constructor

		public ArchipelagoIslandViewModel(IServiceContainer container, IViewModelFactory factory)
			: base(container, factory)
		{
			// Removed again in OnDispose.
			this.Use<IObjectTransferService>().OnTransferResume += OnOnTransferResume;
		}

		#endregion

		/// <summary>
		/// Вызывается после окончания переноса, когда игрок попал на тот архипелаг, где объект, который он переносит
		/// </summary>
		private void OnOnTransferResume(IObjectModel objectModel)
		{
			// Models that are not map objects are ignored, so only map objects raise OnTransfer.
			MapObjectModel mapObj = objectModel as MapObjectModel;

			if (mapObj != null)
			{
				OnTransfer(mapObj.Definition);
			}
		}

		#region api

		public void Init(IIslandDefinition island, Func<string,bool> canMoveToArchFunc)
		{
			// Must precede use of _canMoveToArchFunc below; it assigns _objectToMove only while a
			// transfer is running, otherwise the field keeps its previous value.
			RefreshMoveState();

			InitViewModel(island);
			_canMoveToArchFunc = canMoveToArchFunc;
		}

		public void RefreshMoveState()
		{

			var transferService = this.Use<IObjectTransferService>();
			if (transferService.TransferInProgress)
			{
				_objectToMove= transferService.GetObject();
			}
		}
		#region MoveObject

		/// <summary>
		/// Можно ли перенести объект на этот остров
		/// </summary>
		public bool CanMoveObjectHere(bool forClick)
		{
			// Trace: no island model gives false; no object being moved gives true; otherwise the
			// island must be enterable and accepted by the callback, and when the service names a
			// target archipelago it must equal this one, so target "A" versus this island's "B"
			// gives false.
			if (_islandObjectModel == null)
				return false;

			if (_objectToMove == null)
				return true;

			bool canIMoveHere = IslandAvailableForEnter && _canMoveToArchFunc(_archipelagDef.TypeId);

			var transferService = this.Use<IObjectTransferService>();

			// Clicks skip CanTransferTo, so a click can succeed even where the binding flag
			// (forClick false) reports unavailable.
			if (!forClick)
			{
				canIMoveHere = canIMoveHere && transferService.CanTransferTo(_archipelagDef.TypeId);
			}

			string archForTransfer = transferService.ToArchipelagoId;
			if (archForTransfer != null)
			{
				canIMoveHere = canIMoveHere && _archipelagDef.TypeId == archForTransfer;
			}

			return  canIMoveHere;
		}

		#endregion

		/// <summary>
		/// Нужно ли показывать игрока над текущим городом
		/// </summary>		
		public bool YouHerePointerVisibility
		{
			// IslandId is -1 without a model, so an unowned island shows the pointer only if the
			// current island id is also -1.
			get { return !this.Use<IObjectTransferService>().TransferInProgress 
				&& IslandId==this.Use<INavigationService>().CurrentIslandId; }
		}

		#endregion

		private void InitViewModel(IIslandDefinition island)
		{
			_islandDef = island;

			// Needs _islandDef assigned first, because PlayerHasIsland throws while it is null;
			// the model is fetched only when the island is owned.
			SubscribeToModelEvent();

			var dataCenter = this.Use<IDataCenter>();

			_archipelagDef = dataCenter.GetArchipelagForIsland(island);

			// An early return here skips the textures and the OnObjectCreated subscription.
			if (_archipelagDef == null)
				return;

			IslandInfo info = _archipelagDef.GetIslandInfo(_islandDef.TypeId);

			if (info == null)
				return;

			IslandTexture = info.IslandTexture;
			CloudsTexture = info.CloudsTexture;

			// When any island model is created, UpdateIslandState runs and retries fetching and
			// subscribing to this island's model.
			dataCenter.ModelsPool.OnObjectCreated += IslandCreated;
		}

		/// <summary>
		/// Precedence: ignored while switching archipelagos; transfer mode moves or logs; away from
		/// home it travels; at home it buys, then summons for state 0 or 1, then enters when state
		/// is 2.
		/// </summary>
		public void ClickIsland()
		{
			var scriptingService = this.Use<INavigationService>();

			if (scriptingService.IsSwithchingArchipelagoProcess)
				return;

			if (IsTransferMode)
			{
				if (CanMoveObjectHere(true))
				{
					GotoArhipelag();
				}
				else
				{
					UnityEngine.Debug.Log("Can't move object to this island!");
				}
				return;
			}

			ISocialManager socManager = this.Use<ISocialManager>();

			if (!socManager.IsAtHome)
			{
				GotoArhipelag();
				return;
			}

			if (AllowBuy)
			{
				BuyIsland();
				return;
			}

			if (IslandIsSummoning)
			{
				SummonIsland();
				return;
			}
			if (_islandObjectModel != null && _islandObjectModel.StateId == 1)
			{
				SummonIsland();
				return;
			}

			if (IslandAvailableForEnter)
			{
				GotoArhipelag();
			}
		}

		private void SubscribeToModelEvent()
		{
			if (_islandObjectModel == null)
			{
				_islandObjectModel = GetIslandModel();
			}

			if (_islandObjectModel == null)
				return;

			// Removing before adding keeps repeated calls from attaching the handler twice.
			_islandObjectModel.OnStateIdChanged -= OnIslandStateIdChanged;
			_islandObjectModel.OnStateIdChanged += OnIslandStateIdChanged;
		}

		public void UpdateIslandState()
		{
			SubscribeToModelEvent();
			PropertyChanged(() => IsLockedByPreviousIsland);
			PropertyChanged(() => ShowLock);
			PropertyChanged(() => ShowClouds);
			PropertyChanged(() => ShowTimer);
			PropertyChanged(() => ShowSummoningFx);
			PropertyChanged(() => ShowBuyFx);
			PropertyChanged(() => ShowWaitClickFx);			
			PropertyChanged(() => UnlockIslandOnlyLevelText);
			PropertyChanged(() => ShowBuyLabel);
			PropertyChanged(() => ShowBuyButton);
			PropertyChanged(() => ShowLevelLabel);
			PropertyChanged(() => BuyLabelText);			
			PropertyChanged(() => SpeedUpButtonText);
			PropertyChanged(() => YouHerePointerVisibility);
			PropertyChanged(() => IsAvailableInTransferMode);
			PropertyChanged(() => IsIslandButtonEnabled);
		}

		private IObjectModel GetIslandModel()
		{
			if (!PlayerHasIsland)
				return null;

			var gameObjectProxy = Use<IDataCenter>().ModelsPool;

			// First() throws on an empty id list, which the PlayerHasIsland check guards; if
			// several items share the type, the first is used.
			var model = gameObjectProxy.GetObjectModel(gameObjectProxy.GetItemsIdByType(_islandDef.TypeId).First());

			return model;
		}

		public List<KeyValuePair<string, string>> GetRestrictions()
		{
			string errorReason, unlockID;
			// Returns null unless availability fails with DisableCode.MapItem; then the single
			// pair holds the unlock id and the reason from the needed-buildings check, which
			// overwrites the first reason.
			var err = Use<IMarketHelper>().CheckForAvailable(_islandDef as ObjectDefinition, out errorReason);

			if (err != DisableCode.MapItem)
			{
				return null;
			}

			Use<IMarketHelper>().CheckForNeedBuildings(_islandDef as ObjectDefinition, out errorReason, out unlockID);

			return new List<KeyValuePair<string, string>>()
			{
				new KeyValuePair<string, string>(unlockID, errorReason)
			};
		}

		public void StartTimer(FilledProgressBar timer)
		{
			// Stopping first keeps at most one handler subscribed to UpdateIslandState.
			StopTimer();

			_timeHandler = new TimeLimitHandler((IslandObjectModel) _islandObjectModel, timer);
			_timeHandler.OnComplete += UpdateIslandState;
		}

		public int IslandId
		{
			get { return _islandObjectModel == null ? -1 : _islandObjectModel.ItemId; }
		}

		public void StopTimer()
		{
			if (_timeHandler == null)
				return;

			_timeHandler.OnComplete -= UpdateIslandState;
			_timeHandler = null;
		}

		public void GotoArhipelag()
		{
			var navService = this.Use<INavigationService>();

			if (navService.IsSwithchingArchipelagoProcess)
				return;

			if (_archipelagDef == null)
			{
				DebugLogs.D.LogError("Common", "there is no any arhipelags for island");
				return;
			}

			// In the battle scene the map is not closed; the archipelago switches without
			// resetting the view, and camera moves are blocked for the scene change while a
			// transfer runs.
			if (this.Use<IScenesController>().CurrentScene == GameScene.Battle)
			{
				SwitchFromBattleToMain();
				return;
			}

			this.Use<IScreenMapServices>().CloseMap();

			// Same archipelago opens directly; otherwise the view opens as the callback of
			// SwitchArchipelago.
			if (_archipelagDef.TypeId == navService.CurrentArchipelago)
			{
				OpenExistingView();
			}
			else
			{
				ResetViewWithNewArchipelagItems();
			}
		}

		private void ResetViewWithNewArchipelagItems()
		{
			this.Use<INavigationService>().CurrentIslandId = _islandObjectModel.ItemId;
			this.Use<INavigationService>().SwitchArchipelago(_archipelagDef.TypeId, OpenExistingView);
		}

		private void OpenExistingView()
		{
			// During a transfer the camera jumps instantly and the transfer resumes; otherwise the
			// camera moves with animation.
			if (this.Use<IObjectTransferService>().TransferInProgress)
			{
				TryTransfer();
			}
			else
			{
				GoToIslandCenter();
			}
		}

		private void SwitchFromBattleToMain()
		{
			this.Use<INavigationService>().CurrentIslandId = _islandObjectModel.ItemId;
			this.Use<INavigationService>().SwitchArchipelagoWithoutResettingView(_archipelagDef.TypeId);
			this.Use<INavigationService>().BlockCameraMoveOnChangeScene = this.Use<IObjectTransferService>().TransferInProgress;
			this.Use<ISceneUpdater>().SwitchGameMode(GameScene.Main);
		}

		private void GoToIslandCenter(bool instant = false)
		{
			this.Use<INavigationService>().CurrentIslandId = _islandObjectModel.ItemId;

			var view = this.Use<IMapView>();
			var cameraService = this.Use<IGameCamera>();

			IslandObjectView islandView = view.GetView(_islandObjectModel.ItemId) as IslandObjectView;

			if (islandView != null)
			{
				if (instant)
				{
					islandView.RelocateCamera(cameraService);
				}
				else
				{
					islandView.MoveCamera(cameraService);
				}
			}
			else
			{
				DebugLogs.D.LogError("Common", "Can't move camera to island view id:" + _islandObjectModel.ItemId);
			}
		}

		private void TryTransfer()
		{
			GoToIslandCenter(true);
			this.Use<IObjectTransferService>().ResumeTransfer();
		}

		public override bool CanRefreshBingings
		{
			// True once Init has stored a definition.
			get { return _islandDef != null; }
		}

		protected override void OnDispose()
		{
			StopTimer();

			var dataCenter = this.Use<IDataCenter>();

			this.Use<IObjectTransferService>().OnTransferResume -= OnOnTransferResume;

			if (dataCenter != null)
			{
				dataCenter.ModelsPool.OnObjectCreated -= IslandCreated;
			}

			if (_islandObjectModel != null)
			{
				_islandObjectModel.OnStateIdChanged -= OnIslandStateIdChanged;
			}

			// Also detaches OnBuyBegin in case a purchase was started but BuyBegin never fired;
			// removing a handler that is not attached does nothing.
			MarketController.I.BuyBegin -= OnBuyBegin;

			base.OnDispose();
		}

		#region island logic

		public bool PlayerHasIsland
		{
			get
			{
				// Thrown before Init, so most flags above throw until a definition is set.
				if (_islandDef == null)
					throw new ArgumentNullException("_islandDef is null");

				return Use<IDataCenter>().ModelsPool.HasItemOfType(_islandDef.TypeId);
			}
		}

		public void BuyIsland()
		{
			// One-shot handler: OnBuyBegin detaches itself on the first BuyBegin.
			MarketController.I.BuyBegin += OnBuyBegin;
			bool isEnoughRes = MarketController.I.IsEnoughResToBuyDef((ObjectDefinition) _islandDef);
			// The purchase is instant only when resources suffice and the resource part of the
			// cost is empty.
			bool hasInstantCost = isEnoughRes && _islandDef.BuyCost.Resources.IsEmpty;
			MarketController.I.BuyItem((BaseDefinition) _islandDef, hasInstantCost);
		}

		public void SummonIsland()
		{
			SubscribeToModelEvent();
			MarketController.I.BuyItem((BaseDefinition) _islandDef, false);
		}

		private void OnBuyBegin()
		{
			Debug.Log("ArchipelagIslandViewModel.OnBuyBegin");
			MarketController.I.BuyBegin -= OnBuyBegin;
		}

		private void IslandCreated(GameModelEvent evt)
		{
			if (evt.Model is IslandObjectModel)
				UpdateIslandState();
		}

		private void OnIslandStateIdChanged(ObjectModelStateChangedEvent evt)
		{
			// Only the root is told here; this instance refreshes when UpdateIslandState or
			// NotifyNearIslandStateChanged is called.
			Root.NotifyIslandStateChanged(this);
		}

		public void NotifyNearIslandStateChanged()
		{
			UpdateIslandState();
		}

		#endregion
	}
}
