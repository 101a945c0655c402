/*
 * Runs the league map screen. Bindings push view-model state into NGUI widgets through property
 * setters, and button, drag, scroll and pinch input moves the view between the archipelago
 * overview and the zoomed league view. OnCreate wires the buttons, builds the tournament timer
 * handler and initialises the view model. Init then creates or reuses the shared league
 * background, hooks input and subscribes to LeagueUpdated, while the islands stay disabled behind
 * a throbber until OnLeagueUpdated fills them through SpawnIlands. Starting a battle passes
 * through energy, team and busy-dragon checks, and any of these may open a dialog before
 * ViewModel.InitBattle runs. OnDispose undoes the subscriptions made during creation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.Rewards;
using Guilds.Models;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// The bound properties below only do work in their setters; every getter returns a constant (0,
/// false or default) whatever the bound value is.
/// </summary>
[Garsatia.Gui.PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof (DLFScreenLeagueMediator), "DLFScreenLeague")]
public class DLFScreenLeagueMediator : ViewBaseForViewModel<DLFScreenLeagueViewModel>, IBackButtonHandler
{

	#region PrepareBindings

	/// <summary>
	/// Prepares the bindings.
	/// </summary>
	protected override void PrepareBindings()
	{
		// Each Bind pairs a property of this mediator with a view-model member, so when the model
		// value changes the matching setter runs with the new value.
		Bind<bool>(() => ShowBattleIslands, model=> model.ShowBattleIslands);
		Bind<bool>(() => ShowInfoButton, vm => vm.ShowInfoButton);
		Bind<bool>(() => ShowEnergyBar, vm => vm.ShowEnergyBar);
		Bind<bool>(() => ShowTournamenControls, vm => vm.ShowTournamenControls);
		// ShowViewEnergyBar reads the same ShowEnergyBar model value as the line above, so one
		// model flag both shows mElementsMap and sets whether the energy slider is usable.
		Bind<bool>(() => ShowViewEnergyBar, vm => vm.ShowEnergyBar);
		Bind<bool>(() => IsBackgroundVisible, vm => vm.IsBackgroundVisible);
		Bind<bool>(() => IsAtHome, model=> model.IsAtHome);
		Bind<bool>(() => IsTransferMode, model => model.IsTransferMode);

		// Every new cost value goes to AnimateEnergy through the setter, and a cost of 0 is
		// ignored there.
		Bind<int>(() => BattleEnergyCost, model => model.BattleEnergyCost);

		Bind<int>(() => Stage, model => model.Stage);
		// Only the StartAnimation state is acted on; see the NewValueAnimationData setter.
		Bind<NewValueAnimationData>(() => NewValueAnimationData, model => model.NewValueAnimationData);
	}

	#endregion

	#region Properties

	#region Stage
	public int Stage
	{
		get { return 0; }
		set
		{
			// Shows the stage as plain text, for example 3 becomes "3".
			mLabelLeagueStage.text = value.ToString();
		}
	}

	public NewValueAnimationData NewValueAnimationData
	{
		get { return default(Assets.Scripts.GameData.ViewModels.NewValueAnimationData); }
		set
		{
			// Any other state is ignored, so the widget only receives the old and new values here.
			// Its animation is started later in OnCloseDialog, when a
			// DLFDialogLeagueFinishedMediator closes.
			if (value.State != Assets.Scripts.GameData.ViewModels.AnimationState.StartAnimation)
			{
				return;
			}
			stageAnimationWidget.Init(value.OldValue, value.NewValue);
		}
	}
	#endregion

	#region BattleEnergyCost

	public int BattleEnergyCost
	{
		get
		{
			return 0;
		}
		set
		{
			// AnimateEnergyCallback runs when the animation completes and enqueues the battle
			// against the enemy stored by OnFightSelectedHanlder.
			AnimateEnergy(AnimateEnergyCallback, value);
		}
	}

	#endregion

	#region IsTransferMode

	public bool IsTransferMode
	{
		get
		{
			return false;
		}
		set
		{
			// The cancel-transfer button is visible only in transfer mode, and the pocket is
			// redrawn so it reflects the mode.
			NGUITools.SetActive(mCancelTransferButton.gameObject, value);
			mPocket.UpdateView();
		}
	}

	#endregion

	#region IsAtHome

	public bool IsAtHome
	{
		get
		{
			return false;
		}
		set
		{
			// The back button is hidden while at home and shown elsewhere; the null check skips
			// this when no button is assigned.
			if (mBackButton != null)
			{
				NGUITools.SetActive(mBackButton.gameObject, !value);
			}
		}
	}
	#endregion

	#region IsBackgroundVisible

	public bool IsBackgroundVisible
	{
		get
		{
			return false;
		}
		set
		{
			_leagueBackground.SetActive(value);
		}
	}

	#endregion

	#region ShowTournamenControls

	public bool ShowTournamenControls
	{
		get
		{
			return false;
		}
		set
		{
			NGUITools.SetActive(mTournamentButton.gameObject, value);
		}
	}

	#endregion

	#region ShowEnergyBar

	public bool ShowEnergyBar
	{
		get
		{
			return false;
		}
		set
		{
			NGUITools.SetActive(mElementsMap, value);
		}
	}

	#endregion

	#region ShowInfoButton

	public bool ShowInfoButton
	{
		get
		{
			return false;
		}
		set
		{
			NGUITools.SetActive(mInfoButton.gameObject, value);
		}
	}

	#endregion

	#region ShowBattleIslands

	public bool ShowBattleIslands
	{
		get
		{
			return false;
		}
		set
		{
			NGUITools.SetActive(mIslandsRoot, value);
		}
	}

	#endregion

	#region ShowViewEnergyBar
	private bool ShowViewEnergyBar
	{
		get
		{
			return false;
		}
		set
		{
			// The slider is usable only when the flag and LeagueMode are both true. For example,
			// true with LeagueMode false leaves it unusable but still refreshed.
			mBattleEnergySliderMediator.IsUseable = value && ViewModel.LeagueMode;
			// Refresh Only if we show an energy panel, so as not to lose the preload energy
			if (value)
			{
				mBattleEnergySliderMediator.Refresh();
			}
		}
	}

	#endregion

	#endregion

	/// <summary>
	/// Имя префаба с анимацией и звуками для фона лиги.
	/// </summary>
	[SerializeField]
	private string LeagueBackgroundPrefabName = "LeagueBackground";

    /// <summary>
    /// Called by the timers service subscription made at the end of Init. In battle mode, once
    /// CheckLeagueFinish returns true, no further league updates are requested.
    /// </summary>
    private void UpdateLeague()
    {
        if(ViewModel.IsBattleMode && DLFLeagueVeiwManagerController.CheckLeagueFinish()){
            return;
        }
        ViewModel.UpdateLeague();
    }
	/// <summary>
	/// Passing true enables the zoom button and calls Activate(false) on the player island and on
	/// every mapped island. Passing false does the reverse. Init passes false while the throbber is
	/// shown, and OnLeagueUpdated and ClearZoomMode pass true.
	/// </summary>
	private void ToggleLeagueIslands(bool enable)
	{
		mLeagueZoomButton.enabled = enable;
		mPlayerIsland.Activate(!enable);
		foreach (var il in mIslands)
		{
			il.mIslandMediator.Activate(!enable);
		}
	}
	/// <summary>
	/// Handles ViewModel.LeagueUpdated. It restores the islands, refills them from the league data
	/// and hides the throbber shown by Init.
	/// </summary>
	private void OnLeagueUpdated()
	{
		ToggleLeagueIslands(true);
		SpawnIlands();
		mLeagueUpdateThrobber.SetVisibility(false);
	}

	#region Ctor/Init/mono stuff

	//==============================================================================

	/// <summary>
	/// Called when this instance is created.
	/// </summary>
	public override void OnCreate()
	{
		// At home, cancel and cancel-transfer close the map and back returns to the island.
		// Elsewhere, cancel returns to the island and back closes the map.
		if (ViewModel.IsAtHome)
		{
			Events.Map(mCancelButton.onClick, OnClosePress);
			Events.Map(mCancelTransferButton.onClick, OnClosePress);
			Events.Map(mBackButton.onClick, OnBackToIslandPress);
		}
		else
		{
			Events.Map(mCancelButton.onClick, OnBackToIslandPress);
			Events.Map(mBackButton.onClick, OnClosePress);
		}

		Events.Map(mButtonChangeDragons.onClick, OnChangeDragons);
		Events.Map(mButtonChangeExistingDragons.onClick, OnChangeDragons);
		// Every team icon's own button opens team selection, just like the two change-team
		// buttons.
		mDragonTeamIcons.ForEach(item => Events.Map(item.GetComponent<UIButton>().onClick, OnChangeDragons));

		Events.Map(mEmptySpaceButton.onClick, OnEmptySpacePress);
		Events.Map(mInfoButton.onClick, OnInfoButtonClick);

		// Both the home button and the zoom button flip LeagueMode through OnScaleButtonClick.
		Events.Map(mHomeButton.onClick, OnScaleButtonClick);
		Events.Map(mLeagueZoomButton.onClick, OnScaleButtonClick);

		Events.Map(ShowElementsHelpButton.onClick, OnShowElementsClick);

		// The interaction blocker starts hidden. AnimateEnergy shows it, and Refresh hides it
		// again.
		ShowBlocker(false);

		CreateCenterParticles();
		// The handler gets OpenTournamentWindow as its open callback. OnDispose destroys it.
		_tournamentTimerHandler = new DLFTournamentTimerHandler(mTournamentButton, mTournamentTimer, null, mTournamentDeferredRewardsCounter, mTournamentDeferredRewardsPanel, OpenTournamentWindow, true, mTournamentFXBattle, mTournamentFXAward);
		FillViewModelsForChildren();
		// ViewModel.Init receives this mediator after the child view models are filled. Init below
		// runs only after that, and it reads view-model state through UpdateLeagueBinding and
		// Refresh.
		ViewModel.Init(this);
		mPocket.UpdateView();

		Init();
	}

	private void OnShowElementsClick()
	{

		GuiManager.I.ShowDialog<DLFDialogElementsInteractionMediator>(this, null, ShowMethod.AddFront);
	}

	/// <summary>
	/// _leagueBackground is static and null until the first Init creates it, so on the very first
	/// screen this call from OnCreate does nothing and Init activates the background itself.
	/// </summary>
	void CreateCenterParticles()
	{
		if (_leagueBackground != null)
		{
			_leagueBackground.SetActive(true);
		}
	}

	void DestroyCenterParticles()
	{
		if (_leagueBackground != null)
		{
			_leagueBackground.SetActive(false);
		}
	}

	public void OnInfoButtonClick()
	{
		var mediator = GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this, null, ShowMethod.AddFront);
		// Both arguments are locale keys used by the info dialog.
		mediator.Init("helper_dragon_leauge_description", "dlf_league_caption");
	}

	public void OnScaleButtonClick()
	{
		// When leaving the league view, any open member info panel is closed first.
		if (ViewModel.LeagueMode)
			OnEmptySpacePress();

		// Clearing _immediateZoom makes the following ToggleLeagueZoom animate instead of
		// snapping.
		_immediateZoom = false;

		ViewModel.LeagueMode = !ViewModel.LeagueMode;

		ToggleLeagueZoom();
	}

	public void Start()
	{
		// Paired with NotifyMapOpened(false) in OnDispose.
		ViewModel.NotifyMapOpened(true);
		if (!ViewModel.LeagueMode) return;

		// If the screen opens already in league mode, LateUpdate sees this flag and applies the
		// zoom without animation through TryZoomAfterStart.
		_immediateZoom = true;
	}

    void OnEnable()
    {
		// Runs on every enable, and re-anchors the award container one frame later.
		StartCoroutine(SetAnchors());
    }

	IEnumerator SetAnchors()
	{
		// Waiting until the end of the frame lets the hierarchy settle before mAwardContainer is
		// anchored to its root and its anchors are reset.
		yield return new WaitForEndOfFrame();
		mAwardContainer.SetAnchor(mAwardContainer.root.transform);
		mAwardContainer.ResetAndUpdateAnchors();
	}

	/// <summary>
	/// Forces the archipelago view and applies it, then closes member info and re-enables the
	/// islands.
	/// </summary>
	public void ClearZoomMode()
	{
		ViewModel.LeagueMode = false;
		ToggleLeagueZoom();
		HideMemberInfo();
		ToggleLeagueIslands(true);
	}

	public void ToggleLeagueZoom()
	{
		// Leaving the league view re-enables the tournament button and the archipelago
		// interaction; entering the league view disables them.
		if (mTournamentButton != null)
			mTournamentButton.isEnabled = !ViewModel.LeagueMode;
		mArchipelagos.Enabled = !ViewModel.LeagueMode;

		// mIsZooming blocks OnDrag until the lobby panel's onCompleteZoom callback clears it.
		mIsZooming = true;
		// zoomOut is the inverse of LeagueMode. Both panels use a 150-unit y offset and a 2x scale
		// on x and y, while the background particles and backdrop get their own offsets and a 2x
		// scale on all axes.
		mLeagueIslandsPanel.Zoom(_zoomOut: !ViewModel.LeagueMode, immediate: _immediateZoom, _positionChange:new Vector3(0f, 150f, 0f), _scaleChange:new Vector3(2f, 2f, 1f));
		mLobbyPanel.Zoom(!ViewModel.LeagueMode, _immediateZoom, new Vector3(0f, 150f, 0f), _scaleChange: new Vector3(2f, 2f, 1f), onCompleteZoom: () => mIsZooming = false);
		_leagueBackground.ZoomParticles(!ViewModel.LeagueMode, _immediateZoom, new Vector3(0f, 3.5f, 0f), new Vector3(-15f, 0f, 0f), new Vector3(2f, 2f, 2f));
		_leagueBackground.ZoomBackground(!ViewModel.LeagueMode, _immediateZoom, scaleChange:new Vector3(2f, 2f, 2f));
        // Refresh re-applies widget visibility for the new mode.
        Refresh();
	}

	public void HideMemberInfo()
	{
		NGUITools.SetActive(_memberInfoMediator.gameObject, false);
	}
	#endregion

	#region Interface update

	/// <summary>
	/// Sets visibility from LeagueMode, IsAtHome, IsPocketEmpty and IsTransferMode. For example,
	/// with LeagueMode false, at home, an empty pocket and no transfer, the zoom button, league
	/// islands and cancel button are visible, while the home button, empty-space button and reward,
	/// team and stage panels are hidden.
	/// </summary>
	private void UpdateInterface()
	{
		NGUITools.SetActive(mLeagueRewardPanel, ViewModel.LeagueMode);
		NGUITools.SetActive(mLBattleTeamPanel, ViewModel.LeagueMode);
		NGUITools.SetActive(mLeagueStagePanel, ViewModel.LeagueMode);

		NGUITools.SetActive(mHomeButton.gameObject, ViewModel.LeagueMode && ViewModel.IsPocketEmpty);
		NGUITools.SetActive(mEmptySpaceButton.gameObject, ViewModel.LeagueMode);
		NGUITools.SetActive(mLeagueZoomButton.gameObject, !ViewModel.LeagueMode && ViewModel.IsAtHome && ViewModel.IsPocketEmpty);
		NGUITools.SetActive(mLeagueIslands.gameObject, ViewModel.IsPocketEmpty);
		NGUITools.SetActive(mCancelButton.gameObject, !ViewModel.LeagueMode && !ViewModel.IsTransferMode);

	    _leagueBackground.ShowParticles(ViewModel.IsPocketEmpty);

		ViewModel.UpdateWidgetVisibility();
	}

	void Init()
	{
		// The background is static, so it is created once and reused by later instances of this
		// screen. CreateLeagueBackground marks it DontDestroyOnLoad.
		if (_leagueBackground == null) _leagueBackground = CreateLeagueBackground();

		_leagueBackground.SetActive(true);
		mTournamentButton.transform.position = mTournamentDefaultPlace.transform.position;

		ViewModel.UpdateLeagueBinding();

		// Builds the rewards now. Setting the flag to false makes LateUpdate rebuild them once
		// more on its first pass.
		UpdateCurrencies();
		_isCurrensyRefresh = false;

		#region Input events
		UIEventListener.Get(mLeagueZoomButton.gameObject).onPress += OnPress;
		UIEventListener.Get(mLeagueZoomButton.gameObject).onDrag += OnDrag;

		UIEventListener.Get(mTournamentButton.gameObject).onPress += OnPress;
		UIEventListener.Get(mTournamentButton.gameObject).onDrag += OnDrag;
		UIEventListener.Get(mTournamentButton.gameObject).onScroll += OnScroll;

		UIEventListener.Get(mLeagueIslands.gameObject).onScroll += OnScroll;
		UIEventListener.Get(mLeagueZoomButton.gameObject).onScroll += OnScroll;

		var evListener = UIEventListenerEx.Get(gameObject);

		// Removing the handlers before adding them leaves a single subscription of each on the
		// listener even if Init runs against it again; removing a handler that was never added has
		// no effect.
		evListener.OnZoomStart -= onTouchZoomStart;
		evListener.OnZoomEnd -= onTouchZoomEnd;
		evListener.OnZoom -= onTouchZoomMap;

		evListener.OnZoomStart += onTouchZoomStart;
		evListener.OnZoomEnd += onTouchZoomEnd;
		evListener.OnZoom += onTouchZoomMap;

		// The shared background forwards its own press, drag, click and scroll input to this
		// screen's handlers.
		_leagueBackground.OnPress(OnPress);
		_leagueBackground.OnDrag(OnDrag);
		_leagueBackground.OnClick(OnClick);
		_leagueBackground.OnScroll(OnScroll);

		#endregion

		InitArchipelagIslands();

		Refresh();

		// Opens the tournament dialog right away when the view model reports it should open.
		if (ViewModel.TryOpenTournament())
		{
			ShowTournament();
		}

		ViewModel.ReleaseEnemy();

		CreateCenterParticles();

		// The islands stay disabled behind the throbber until LeagueUpdated reaches
		// OnLeagueUpdated.
		mLeagueUpdateThrobber.SetVisibility(true);
		ToggleLeagueIslands(false);

		// Removed again in OnDispose.
		Use<IGuiManager>().Dialog.OnCloseGuiMediator += OnCloseDialog;
		// The member info panel is spawned as a child and hidden until an island is clicked.
		// FillViewModelsForChildren runs again after it is added.
		_memberInfoMediator = NGUITools.AddChild(gameObject, mMemberInfoPrefab).GetComponent<DLFMemberInfoMediator>();
		FillViewModelsForChildren();
		_memberInfoMediator.OnFightSelected = OnFightSelectedHanlder;
		NGUITools.SetActive(_memberInfoMediator.gameObject, false);
        // Removing before adding keeps exactly one OnLeagueUpdated subscription.
        ViewModel.LeagueUpdated -= OnLeagueUpdated;
        ViewModel.LeagueUpdated += OnLeagueUpdated;
        // UpdateLeague is polled through the timers service with 500d. OnDispose releases the
        // subscription with TryRelease(this).
        Use<Assets.Scripts.Gui.CrossPromo.ITimersService>().Subscribe(500d, UpdateLeague, true);
	}

	/// <summary>
	/// Only sets the mode with animation enabled; it does not call ToggleLeagueZoom itself.
	/// </summary>
	public void OpenLeague()
	{
		_immediateZoom = false;
		ViewModel.LeagueMode = true;
	}

	private ZoomState _zoomState = new ZoomState();

	/// <summary>
	/// Holds the scale of the archipelago view for pinch and scroll zoom. TotalZoomSize is the
	/// committed scale and CurrentZoomDelta is the live pinch amount. GetZoomSize subtracts the
	/// delta and clamps the result to 0.8–1.1. For example, a total of 1.0 with a delta of 0.3
	/// gives 0.7, which is clamped to 0.8, and a delta of -0.05 gives 1.05.
	/// </summary>
	private class ZoomState{

		public const float MinZoom = 0.8f, MaxZoom = 1.1f;
		public bool ZoomProcessed, ZoomInProgress, LeagueModeWhenZoomStart;
		public float CurrentZoomDelta, TotalZoomSize = 1f;

		public float GetZoomSize(){
			return Mathf.Clamp(TotalZoomSize - CurrentZoomDelta, MinZoom, MaxZoom);
		}
	}

	private void onTouchZoomStart(GameObject o)
	{
		_zoomState.ZoomInProgress = true;
		// The mode is captured at the start of the gesture, so the whole pinch is handled the same
		// way even if the mode flips part way through.
		_zoomState.LeagueModeWhenZoomStart = ViewModel.LeagueMode;
	}

	private void onTouchZoomEnd(GameObject o)
	{
		// Clearing ZoomProcessed lets the next gesture toggle the mode again.
		_zoomState.ZoomProcessed = false;
		_zoomState.ZoomInProgress = false;

		// The clamped scale is committed and the live delta reset, so the next pinch starts from
		// where this one ended.
		_zoomState.TotalZoomSize = _zoomState.GetZoomSize();
		_zoomState.CurrentZoomDelta = 0;
	}

	private void onTouchZoomMap(GameObject o, float e){

		// In the archipelago view the pinch scales both panels live. In the league view it can
		// only trigger a mode change through onZoomCommonLogic.
		if (!_zoomState.LeagueModeWhenZoomStart){

			_zoomState.CurrentZoomDelta = e;

			var zoomSize = _zoomState.GetZoomSize();
			var newScale = new Vector3(zoomSize, zoomSize, zoomSize);

			mLeagueIslandsPanel.ZoomLite(newScale);
			mLobbyPanel.ZoomLite(newScale);
		}else{
			onZoomCommonLogic(e);
		}
	}

	private void onScrollZoomMap(GameObject o, float e){

		if (!_zoomState.LeagueModeWhenZoomStart){

			// Scroll adds straight to the committed scale, with no live delta. For example, 1.0
			// plus a raw scroll of 0.2 scaled by 0.75 in OnScroll gives 1.15, which is clamped to
			// 1.1.
			_zoomState.TotalZoomSize = Mathf.Clamp(_zoomState.TotalZoomSize + e, ZoomState.MinZoom, ZoomState.MaxZoom);

			var newScale = new Vector3(_zoomState.TotalZoomSize, _zoomState.TotalZoomSize, _zoomState.TotalZoomSize);

			mLeagueIslandsPanel.ZoomLite(newScale);
			mLobbyPanel.ZoomLite(newScale);
		}else{
			onZoomCommonLogic(e);
		}
	}

	private void onZoomCommonLogic(float e){
		// A delta above 0.1 while in league mode toggles back to the archipelago view once.
		// ZoomProcessed is set here and cleared only in onTouchZoomEnd.
		if (e > 0.1f && !_zoomState.ZoomProcessed && ViewModel.LeagueMode)
		{
			OnScaleButtonClick();
			_zoomState.ZoomProcessed = true;
		}
	}

    private void GameBalanceButtonClickHandler()
    {
		// The market is not opened during transfer mode.
		if(!ViewModel.IsTransferMode)
			ShowMarket(MarketCategoriesFilters.Gold);
        
    }
    private void RealBalanceButtonClickHandler()
    {
		if(!ViewModel.IsTransferMode)
			ShowMarket(MarketCategoriesFilters.Reals);
        
    }
    private void ShowMarket(string tab)
    {
        // Cancels the active tool and switches to "click" before showing the market.
        CancelToolWork();
        var dialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>(null, null, ShowMethod.AddFront);
        dialog.Init(MarketCategories.Treasures, tab, null, false, true);
    }
    private void CancelToolWork()
    {
        ToolManager.CancelTool();
        ToolManager.SwitchTool("click");
    }
    private LeagueBackgroundMediator CreateLeagueBackground()
    {   
        // The prefab is looked up by the serialized LeagueBackgroundPrefabName.
        var backgroundPrefab = Use<IResourceStorage>().Get<GameObject>(LeagueBackgroundPrefabName);

        var background = Instantiate(backgroundPrefab);
        
        var leagueBackground = background.GetComponent<LeagueBackgroundMediator>();

        DontDestroyOnLoad(background);

        return leagueBackground;
    }

	private void InitArchipelagIslands()
	{
		// Child definitions and transfer status are set up before each island checks its status.
		// Each island then gets click, press, drag and scroll handlers.
		ViewModel.InitializeChildrenDefinitions();
	    ViewModel.UpdateTransferStatus();
		foreach (ArchipelagoIslandMediator islandMediator in ArchipelagIslands)
		{
			islandMediator.CheckStatus();
			UIEventListener.Get(islandMediator.gameObject).onClick += OnArchipelagIslandClick;
			UIEventListener.Get(islandMediator.gameObject).onPress += OnPress;
			UIEventListener.Get(islandMediator.gameObject).onDrag += OnDrag;
			UIEventListener.Get(islandMediator.gameObject).onScroll += OnScroll;
		}
	}

	void OnPress(GameObject sender, bool isPressedOrUnpressed)
	{
		// On release, the archipelago, the league islands and the background all spring back to
		// their default positions.
		if (!isPressedOrUnpressed)
		{
			mArchipelagos.MoveDefault();
			mLeagueIslands.MoveDefault();
			_leagueBackground.MoveToDefault();
		}
	}

	void OnDrag(GameObject sender, Vector2 delta)
	{
		// Drag is ignored during a pinch, in the league view and while a zoom animation runs.
		if (_zoomState.ZoomInProgress) return;
		
		if (ViewModel.LeagueMode || mIsZooming) return;

		DragX(delta.x);
		DragY(delta.y);
	}

	/// <summary>
	/// Moves the layers at different speeds. For a delta of 10, the archipelago moves 3, the league
	/// map 2.25 (×0.75), the particles 0.0225 (×0.01 of the map) and the backdrop 0.75 (×0.25 of
	/// the archipelago). Each pair of limits is scaled by the same factors: 25/45, 18.75/33.75,
	/// 0.1875/0.3375 and 6.25/11.25.
	/// </summary>
	void DragY(float delta)
	{
		const float archipelagsMod = 0.3f;
		const float mapMod = deltaMouseScrollZoomSpeed;
		const float particlesMod = 0.01f;
		const float backTexMod = 0.25f;

		float archipelagsSpeed = delta * archipelagsMod;
		float mapSpeed = archipelagsSpeed * mapMod;
		float particlesSpeed = mapSpeed * particlesMod;
		float backSpeed = archipelagsSpeed * backTexMod;

		mArchipelagos.MoveY(archipelagsSpeed, 25f, 45f);
		mLeagueIslands.MoveY(mapSpeed, 18.75f, 33.75f);

		_leagueBackground.MoveParticlesY(particlesSpeed, 0.1875f, 0.3375f);
		_leagueBackground.MoveBackgroundY(backSpeed, 6.25f, 11.25f);
	}

	/// <summary>
	/// Uses the same speeds and limits as DragY, applied along x.
	/// </summary>
	void DragX(float delta)
	{
		const float archipelagsMod = 0.3f;
		const float mapMod = deltaMouseScrollZoomSpeed;
		const float particlesMod = 0.01f;
		const float backTexMod = 0.25f;

		float archipelagsSpeed = delta * archipelagsMod;
		float mapSpeed = archipelagsSpeed * mapMod;
		float particlesSpeed = mapSpeed * particlesMod;
		float backSpeed = archipelagsSpeed * backTexMod;

		mArchipelagos.MoveX(archipelagsSpeed, 25f, 45f);
		mLeagueIslands.MoveX(mapSpeed, 18.75f, 33.75f);

		_leagueBackground.MoveParticlesX(particlesSpeed, 0.1875f, 0.3375f);
		_leagueBackground.MoveBackgroundX(backSpeed, 6.25f, 11.25f);
	}

	void OnClick(GameObject sender)
	{
		// In the league view, a click on the background returns to the archipelago unless a battle
		// has already been initialised.
		if (ViewModel.LeagueMode && !ViewModel.BattleInited) OnScaleButtonClick();
	}

	private void OnArchipelagIslandClick(GameObject sender)
	{
		var islandMediator = sender.GetComponent<ArchipelagoIslandMediator>();
		islandMediator.ClickIsland();

		DebugLogs.D.Log("Common", "ArchipelagIsland " + islandMediator.ViewModel.ArchipelagType + " Clicked");
	}
	/// <summary>
	/// The rewards are rebuilt once after Init clears _isCurrensyRefresh. Any immediate zoom
	/// requested by Start is then applied here, on the first LateUpdate.
	/// </summary>
	public override void LateUpdate()
	{

		base.LateUpdate();
		CustomLogger.LogDebug("enter LateUpdate", "l");
		if (!_isCurrensyRefresh)
		{
			CustomLogger.LogDebug("UpdateCurrencies", "l");
			UpdateCurrencies();

			_isCurrensyRefresh = true;
		}

		if (_immediateZoom)
			TryZoomAfterStart();

	}

	private void TryZoomAfterStart()
	{

		// The finally block clears _immediateZoom even if ToggleLeagueZoom throws, so LateUpdate
		// does not retry every frame. ViewModel.ClearZoomMode runs only when the toggle succeeds,
		// because an exception propagates past it.
		try
		{
			ToggleLeagueZoom();
		}
		finally
		{
			_immediateZoom = false;
		}

		ViewModel.ClearZoomMode();
	}

	#endregion

	#region rewards panel

	private readonly List<GameObject> mTableItems = new List<GameObject>();

	private void ShowSelectTeamDialog(bool answer)
	{
		// The dialog preselects _firstBusyDragon. Approving retries CheckInitBattle, and closing
		// removes both handlers through OnDragonSelectionClosed.
		var dialog = GuiManager.I.ShowDialog<DLFDialogSelectDragonsTeamMediator>(null, null, ShowMethod.AddFront);
		dialog.OnApprove += CheckInitBattle;
		dialog.CloseHandler += OnDragonSelectionClosed;
		dialog.Initialize(_firstBusyDragon);
	}

	private void ClearRewards()
	{
		// The panel is hidden while its items are destroyed and removed from the layout. The
		// removal loop iterates a ToList copy of Elements.
		mRewardPanelContainerWidget.alpha = 0;
		foreach (GameObject item in mTableItems)
			Destroy(item);
		mTableItems.Clear();
		foreach (Transform element in mDataContainerWidget.Elements.ToList())
			mDataContainerWidget.Remove(element);
	}

	private void UpdateCurrencies()
	{
		// Rebuilds the reward list from the view model's cost definition, then repositions the
		// layout and makes it visible again.
		ClearRewards();

		var costDefinition = ViewModel.GetRewards();
		RecievedRewardsData costs = Use<IRewardsHelper>().FromCostDefinition(costDefinition);
		foreach (RecievedReward cos in costs.Rewards)
		{
			AddSource(cos);
		}
		mDataContainerWidget.Reposition();
		mRewardPanelContainerWidget.alpha = 1;
	}

	private void AddSource(RecievedReward recievedReward)
	{
		// A new RewardElement instance is made for each reward. After it is added to the layout,
		// its local transform is reset and its layer is copied from the container.
		var resource = Use<IResourceStorage>().Get<GameObject>("RewardElement");
		var rewardObject = Instantiate(resource);
		mDataContainerWidget.AddLast(rewardObject.transform);
		var t = rewardObject.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		rewardObject.layer = mDataContainerWidget.gameObject.layer;
		mTableItems.Add(rewardObject);
		var itemMediator = rewardObject.GetComponent<RewardElementMediator>();
		itemMediator.SetItemBackground(DefaultItemBackgroundName);
		SetTitleColor(itemMediator);
		itemMediator.Init(recievedReward, false, false);
	}

	private void SetTitleColor(RewardElementMediator itemMediator)
	{
		// Splits TitleColor at commas and converts the four parts, in order, to the floats 0, 74,
		// 95 and 255 passed to SetTitleColor.
		var chars = new[] {','};
		var color = TitleColor.Split(chars);
		itemMediator.SetTitleColor(Convert.ToSingle(color[0]), Convert.ToSingle(color[1]), Convert.ToSingle(color[2]), Convert.ToSingle(color[3]));
	}
	#endregion

	private const string DefaultItemBackgroundName = "properties_bar_award";
	private const string TitleColor = "0,74,95,255";

	public DLFDialogTournamentMediator TournamentMediator { get; private set; }

	#region interface
	public void Refresh()
	{

		// Tournament, islands (battle mode only), energy slider and team are refreshed only at
		// home. Interface visibility is updated and the blocker is hidden every time.
		if (ViewModel.IsAtHome)
		{
			ViewModel.RefreshTournament();

			if (ViewModel.IsBattleMode)
			{
				SpawnIlands();
			}

			mBattleEnergySliderMediator.Refresh();
			UpdateDragonTeamView();
		}

		UpdateInterface();
		ShowBlocker(false);
	}

	private const bool _demoYSwipeEnabled = true;

	private const float deltaMouseScrollZoomSpeed = 0.75f;

    ///status, true if currency was already updated, use it to 
    ///dont refresh currencies every lateupdate, by default set it to false
    private bool _isCurrensyRefresh = false;


	public List<ArchipelagoIslandMediator> ArchipelagIslands;

	public DLFBattleEnergySliderMediator mBattleEnergySliderMediator;

	private int _currencyWidth;

	private int _firstBusyDragon;

	/// <summary>
	/// Static, so one background instance is shared by every instance of this screen.
	/// </summary>
	private static LeagueBackgroundMediator _leagueBackground;

	private UnityEngine.GameObject _playerInfo;

	private DLFMemberInfoMediator _memberInfoMediator;

	private DLFTournamentTimerHandler _tournamentTimerHandler;

	#region Drag Controller

	private Vector3 _beginRealPos;

	#endregion

	#region NGUI

	#region Serialize fields

    [SerializeField]
    private UIButton ShowElementsHelpButton;

	[SerializeField]
    private UIButton mButtonChangeDragons;

	[SerializeField]
	private UIButton mButtonChangeExistingDragons;

	[SerializeField]
	private UIButton mCancelButton;

	[SerializeField]
	private UIButton mCancelTransferButton;

	[SerializeField]
	private UIButton mBackButton;

	[SerializeField]
	private UnityEngine.GameObject mCenterPointAnchor;

	[SerializeField]
	private Layout mDataContainerWidget;

	[SerializeField]
	private List<DLFDragonLeagueTeamListElement> mDragonTeamIcons;

	[SerializeField]
	private UnityEngine.GameObject mElementsMap;

	[SerializeField]
	private UIButton mEmptySpaceButton;

	[SerializeField]
	private UIButton mHomeButton;

	[SerializeField]
	private UnityEngine.GameObject mIlandPrefab;

	[SerializeField]
	private UIButton mInfoButton;

	[SerializeField]
	private UISprite mInterfaceBlockerLabel;

	[SerializeField]
	private List<IlandMapper> mIslands;

	[SerializeField]
	private UnityEngine.GameObject mIslandsRoot;

	[SerializeField]
	private DLFArchScript mArchipelagos;

	[SerializeField]
	private UnityEngine.GameObject mLBattleTeamPanel;

	[SerializeField]
	private UIWidget mAwardContainer;

	[SerializeField]
	private UILabel mLabelLeagueStage;
	
	[SerializeField]
	private NewValueAnimationWidget stageAnimationWidget;

	[SerializeField]
	private DLFArchScript mLeagueIslands;

	[SerializeField]
	private DLFZoomMediator mLeagueIslandsPanel;

	[SerializeField]
	private UnityEngine.GameObject mLeagueRewardPanel;

	[SerializeField]
	private UnityEngine.GameObject mLeagueStagePanel;

	[SerializeField]
	private ThrobberMediator mLeagueUpdateThrobber;

    [SerializeField]
    private UIButton mLeagueZoomButton;

	[SerializeField]
	private DLFZoomMediator mLobbyPanel;

	[SerializeField]
	private UnityEngine.GameObject mMemberInfoPrefab;

	[SerializeField]
	private DLFLeagueIslandMediator mPlayerIsland;

	[SerializeField]
	private PocketMediator mPocket;

	[SerializeField]
	private UISprite mRewardPanelBackground;

	[SerializeField]
	private UIPanel mRewardPanelContainerWidget;

	[SerializeField]
	private UIButton mTournamentButton;

	[SerializeField]
	private UnityEngine.GameObject mTournamentDefaultPlace;

	[SerializeField]
	private UILabel mTournamentDeferredRewardsCounter;

	[SerializeField]
	private UnityEngine.GameObject mTournamentDeferredRewardsPanel;

	[SerializeField]
	private UILabel mTournamentTimer;

	[SerializeField]
	private UnityEngine.GameObject mTournamentFXBattle;

	[SerializeField]
	private UnityEngine.GameObject mTournamentFXAward;

	[SerializeField]
	private UnityEngine.GameObject rewardItemElement;

	#endregion

	#endregion

	public override ViewType ViewType
	{
		get { return global::ViewType.Screen; }
	}

	/// <summary>
	/// Does nothing when no blocker sprite is assigned.
	/// </summary>
	public void ShowBlocker(bool isShow)
	{
		if (mInterfaceBlockerLabel != null)
		{
			NGUITools.SetActive(mInterfaceBlockerLabel.gameObject, isShow);
		}
	}

	private void OnEmptySpacePress()
	{
		// The island shown by the member info panel is deactivated before the panel is hidden.
		if (_memberInfoMediator.getIsland() != null) {
			_memberInfoMediator.getIsland().Activate(false);
		}
		NGUITools.SetActive(_memberInfoMediator.gameObject, false);
	}

	protected override void OnDispose()
	{
		// Clean-up reverses the creation steps: the tournament timer, the timer subscription, the
		// LeagueUpdated handler, the background activation, coroutines, the preview camera, the
		// map-open notice, the dialog-close handler and the team icons.
		if (_tournamentTimerHandler != null)
		{
			_tournamentTimerHandler.Destroy();
		}
		_tournamentTimerHandler = null;

        Use<Assets.Scripts.Gui.CrossPromo.ITimersService>().TryRelease(this);
        ViewModel.LeagueUpdated -= OnLeagueUpdated;
		DestroyCenterParticles();
		StopAllCoroutines();
        ViewModel.DeactivateDragonPreviewCamera();
        ViewModel.NotifyMapOpened(false);
        if(Use<IGuiManager>() != null){
            Use<IGuiManager>().Dialog.OnCloseGuiMediator -= OnCloseDialog;
        }
		foreach (DLFDragonLeagueTeamListElement icon in mDragonTeamIcons)
		{
			icon.Reset();
		}

		// The shared background outlives this screen, so it is told to unsubscribe before the base
		// dispose runs.
		_leagueBackground.Unsubscribe();
		base.OnDispose();
	}

	public void OnBackButton()
	{
		// Acts on the current screen, cast to this type, rather than on this instance. In the
		// league view, back returns to the archipelago; otherwise it leaves the map.
		var leagueMediator = (DLFScreenLeagueMediator) GuiManager.I.Screen.Current;
		if (leagueMediator.ViewModel.LeagueMode)
		{
			leagueMediator.ClearZoomMode();
		}
		else
		{
			leagueMediator.OnBackToIslandPress();
		}
	}

	public void OnScroll(GameObject sender, float delta)
	{
		// Scroll is scaled by 0.75 and handled by the same zoom logic as a pinch.
		onScrollZoomMap(gameObject, delta * deltaMouseScrollZoomSpeed);
	}

	public override void OnBlur()
	{
		base.OnBlur();
		// While another view has focus, the pinch listener on this screen is disabled. OnFocuse
		// turns it back on.
		GetComponent<UIEventListenerEx>().enabled = false;
	}

	public override void OnFocuse()
	{
		base.OnFocuse();
		GetComponent<UIEventListenerEx>().enabled = true;
	}
	#endregion

    /// <summary>
    /// Dont change zoom exactly now, just animate and zoom 
    /// after calc all currencies and other socal and bank dialogs
    /// </summary>
    private bool _immediateZoom = false;

    private bool mIsZooming;

	private void OnEnemyIlandClick(GameObject sender)
	{
		// Island clicks do nothing outside the league view. Otherwise the member info panel opens
		// at the island with that enemy's data.
		if (!ViewModel.LeagueMode)
			return;

		var dlfIslandMediator = sender.GetComponent<DLFLeagueIslandMediator>();

		NGUITools.SetActive(_memberInfoMediator.gameObject, true);
		_memberInfoMediator.Refresh(dlfIslandMediator.ViewModel.Enemy, dlfIslandMediator.gameObject.transform, dlfIslandMediator);
	}

	private void OnPlayerIlandClick(GameObject sender)
	{
		if (!ViewModel.LeagueMode)
			return;

		var dlfIslandMediator = sender.GetComponent<DLFLeagueIslandMediator>();

		NGUITools.SetActive(_memberInfoMediator.gameObject, true);
		_memberInfoMediator.Refresh(dlfIslandMediator.ViewModel.Player, dlfIslandMediator.gameObject.transform, dlfIslandMediator);
	}

    /// <summary>
    /// Opens team selection with the given dragon preselected. Approving only refreshes the team
    /// icons and does not start a battle.
    /// </summary>
    public void OnChangeDragon(int dragonId)
    {
		UserEventLog.LogEvent(UserEventType.dlf, null, "change_team_button_clicked");
		OnEmptySpacePress();

        var dialog = GuiManager.I.ShowDialog<DLFDialogSelectDragonsTeamMediator>(null, null, ShowMethod.AddFront);
        dialog.OnApprove += UpdateDragonTeamView;
        dialog.Initialize(dragonId);
    }

	public void OnChangeDragons()
	{
		UserEventLog.LogEvent(UserEventType.dlf, null, "change_team_button_clicked");
		OnEmptySpacePress();
		var dialog = GuiManager.I.ShowDialog<DLFDialogSelectDragonsTeamMediator>(null, null, ShowMethod.AddFront);
		dialog.OnApprove += UpdateDragonTeamView;
        // 0 is passed as the preselected dragon id.
        dialog.Initialize(0);
	}

	public void OnClosePress()
	{
		ViewModel.CloseMap();
	}

	public void OnBackToIslandPress()
	{
		// Back is ignored once a battle is initialised. Transfer mode closes the map; otherwise
		// CloseMapWithoutGoHome is used.
		if (ViewModel.BattleInited)
			return;

		if (ViewModel.IsTransferMode)
		{
			ViewModel.CloseMap();
		}
		else
		{
			ViewModel.CloseMapWithoutGoHome();
		}
	}

	public void OpenTournamentWindow()
	{
		ViewModel.TryOpenTournament();
		ShowTournament();
	}

    void ShowTournament()
	{
		// Only one tournament dialog is tracked at a time; OnCloseDialog clears it.
		if (TournamentMediator != null)
		{
			return;
		}
		TournamentMediator = GuiManager.I.ShowDialog<DLFDialogTournamentMediator>(this, null, ShowMethod.AddFront);
		TournamentMediator.OnFightSelected += OnFightSelectedHanlder;
		TournamentMediator.Init();
	}

	void OnCloseDialog(IGuiMediatorManager manager, ViewBase mediator)
	{
		if (mediator is DLFDialogTournamentMediator)
		{
			// Only the tournament dialog this screen opened is handled. OnCloseDialog stays
			// subscribed until dispose, so the dialog can be opened again.
			if (TournamentMediator != mediator)
				return;
			TournamentMediator.OnFightSelected -= OnFightSelectedHanlder;
			TournamentMediator = null;
			ViewModel.CloseTournamnet();
		}
        else  if(mediator is DLFDialogLeagueFinishedMediator)
        {
            // Starts the stage animation whose values the NewValueAnimationData setter handed to
            // the widget.
            stageAnimationWidget.StartAnimation();
        }
	}

	void OnFightSelectedHanlder(string battleType, BattlePlayerInfo enemyInfo)
	{
		// The battle type and enemy details are stored for AnimateEnergyCallback, which reads them
		// once the energy animation finishes.
		ViewModel.FixEnemyes();
	    
        ViewModel.BattleType = battleType;
        _enemyLeagueId = enemyInfo.PlayerId;
        _enemyName = enemyInfo.Name;
        _enemyAvatar = enemyInfo.AvatarImage;
		CheckInitBattle();
	}

	void CheckInitBattle()
	{
		// The checks run in order. Lacking energy offers a restore. With no team, the selection
		// dialog opens. Otherwise the team checks in CheckBattlePlayerHasTeam decide.
		if (!ViewModel.HasEnoughEnergy(ViewModel.BattleType))
		{
			ShowNotEnoughEnergyDialog();
			return;
		}
		if (ViewModel.HasTeam)
		{
			CheckBattlePlayerHasTeam();
		}
		else
		{
			ShowSelectTeamDialog(true);
		}
	}
	private void ShowNotEnoughEnergyDialog()
	{
		UserEventLog.LogEvent(UserEventType.dlf, 1f, "not_enough_energy_window");
		var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
		var verb = Locale.Instance.GetString("dlf_not_enough_energy");
		var questionText = Locale.Instance.GetString("conflict_text");
		dialog.InitYesNo(questionText, verb, Locale.Instance.GetString("yes"), Locale.Instance.GetString("no"));
		// Confirming opens the restore-energy view; declining does nothing.
		dialog.OnConfirm += ShowDialogRestoreEnergy;
	}

    void ShowDialogRestoreEnergy(bool _answer)
    {
        Use<IGuiManager>().CreateView<DialogRestoreEnergyView>(null, null, null );
    }

	private void CheckBattlePlayerHasTeam()
	{
		// If every dragon is busy, an OK-only dialog is shown. Too few dragons asks first and then
		// checks busy dragons. Some busy goes to the busy check. Otherwise the battle starts.
		if (ViewModel.AllDragonsBusy)
		{
			var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
			dialog.InitOK(string.Empty, Locale.Instance.GetString("dlf_all_busy_dragons_in_team"), "close");
		}
		else if (ViewModel.NotEnoughDragons)
		{
			ShowNotEnoughtDragons();
		}
		else if (ViewModel.SomeOfDragonsBusy)
		{
			CheckBusyDragons(true);
		}
		else
		{
			InitBattle();
		}
	}

	private void ShowNotEnoughtDragons()
	{
		var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
		var verb = Locale.Instance.GetString("dlf_not_enough_gragons_in_team");
		var questionText = Locale.Instance.GetString("conflict_text");
		dialog.InitYesNo(questionText, verb, "yes", "no");
		dialog.OnConfirm += CheckBusyDragons;
	}

	private void CheckBusyDragons(bool answer)
	{
		var enemyDragons = Locator.GlobalModel.ModelsPool.BattleDragons;
		// Keeps the battle dragons that are in the player's team. A dragon with a non-null
		// ActivityType counts as busy.
		var dragonInTeamList = enemyDragons.Where(dragon => Locator.Player.CheckDragonIsInTeam(dragon.ItemId)).ToList();

		var isSomeDragonInActivity = dragonInTeamList.Any(dragon => dragon.ActivityType != null);

		if (isSomeDragonInActivity)
		{
			var activityList = dragonInTeamList.Where(dragon => dragon.ActivityType != null).ToList();
			// The first busy dragon becomes the preselection. If the whole team is busy, for
			// example 3 of 3, selection opens directly. With 1 of 3 busy, the player chooses:
			// confirm opens selection and cancel starts the battle anyway.
			_firstBusyDragon = activityList.First().ItemId;
			if (activityList.Count == dragonInTeamList.Count)
			{
				ShowSelectTeamDialog(true);
				return;
			}
			var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
			var verb = Locale.Instance.GetString("dlf_busy_dragons_in_team");
			var questionText = Locale.Instance.GetString("conflict_text");
			dialog.DLF_InitYesNoNotLocalized(questionText, verb, Locale.Instance.GetString("dlf_select"), Locale.Instance.GetString("start"));
			dialog.OnConfirm += ShowSelectTeamDialog;
			dialog.OnCancel += InitBattle;
		}
		else
		{
			InitBattle();
		}
	}

	private void InitBattle()
	{
		ViewModel.InitBattle();
	}

	#region AnimateEnergy

	private void AnimateEnergy(TweenDelegate.TweenCallback onComplete, int energyCost)
	{
		// A cost of 0 does nothing. An open tournament dialog animates its own energy label;
		// otherwise the screen blocker is shown and the slider animates.
		if (energyCost == 0) return;
		if (TournamentMediator != null)
		{
			TournamentMediator.mEnergyLable.AnimateEnergy(onComplete, energyCost, false);
		}
		else
		{
			ShowBlocker(true);
			mBattleEnergySliderMediator.AnimateEnergy(onComplete, energyCost, false);
		}
	}

	void AnimateEnergyCallback()
	{
        // Uses the enemy stored by OnFightSelectedHanlder and the current mode.
        ViewModel.EnqueueBattle(_enemyLeagueId,_enemyName, _enemyAvatar, ViewModel.LeagueMode);
	}

	#endregion

	#region DragonTeam

    UnityEngine.Texture _enemyAvatar;
    UserId _enemyLeagueId;
    string _enemyName;

    /// <summary>
    /// Removes both handlers added in ShowSelectTeamDialog.
    /// </summary>
    private void OnDragonSelectionClosed(ViewBase window)
    {
		(window as DLFDialogSelectDragonsTeamMediator).OnApprove -= CheckInitBattle;
		window.CloseHandler -= OnDragonSelectionClosed;
    }

	public void UpdateDragonTeamView()
	{
		// The team panel is updated only at home.
		if (!ViewModel.IsAtHome)
			return;

		var enemyDragons = ViewModel.BattleDragons;
		if (Locator.Player.HasTeam)
		{
			mButtonChangeExistingDragons.gameObject.SetActive(true);
			// With SelectedDragonsIds set, every icon is hidden first, then one is filled per
			// entry in enumeration order. The index still advances when a model is missing, so
			// that slot stays hidden.
			if (Locator.Player.League.SelectedDragonsIds != null) {
				for (int i = 0; i < mDragonTeamIcons.Count; i++)
				{
					mDragonTeamIcons[i].gameObject.SetActive(false);
				}
				int index = 0;
				foreach (var pair in Locator.Player.League.SelectedDragonsIds) {
					var id = pair.Value;
					DragonObjectModel model = Locator.GlobalModel.ModelsPool.GetObjectModel(id) as DragonObjectModel;
					if (model != null) {
						mDragonTeamIcons[index].gameObject.SetActive(true);
						mDragonTeamIcons[index].SetDragon(model);
					}				
					index++;
				}
			} else {
				// Otherwise BattleTeam is used by position: slot i shows team entry i when it is
				// found among the battle dragons, and every other slot is reset or hidden.
				var dragonsInTeam = Locator.Player.BattleTeam;
				mButtonChangeExistingDragons.gameObject.SetActive(true);
				for (int i = 0; i < mDragonTeamIcons.Count; i++)
				{
					if (i < dragonsInTeam.Count)
					{
						var dragonFromTeam = enemyDragons.FirstOrDefault(x => x.ItemId == dragonsInTeam[i]);
						if (dragonFromTeam != null)
						{
							mDragonTeamIcons[i].gameObject.SetActive(true);
							mDragonTeamIcons[i].SetDragon(dragonFromTeam);
						}
						else
						{
							mDragonTeamIcons[i].Reset();
							mDragonTeamIcons[i].gameObject.SetActive(false);
						}
					}
					else
					{
						mDragonTeamIcons[i].gameObject.SetActive(false);
					}
				}
			}
			mButtonChangeDragons.gameObject.SetActive(false);
		}
		else
		{
			mDragonTeamIcons.ForEach(icon => icon.gameObject.SetActive(false));
			mButtonChangeExistingDragons.gameObject.SetActive(false);
			mButtonChangeDragons.gameObject.SetActive(true);
		}
		SortElements();
	}

	void SortElements()
	{
		// Moves the dragons toward the front slots. For icons [A, empty, B], the list to sort is
		// [A, B]: slot 0 keeps A, slot 1 receives B, and slot 2 is past the list, so it is reset
		// and hidden.
		List<DLFDragonLeagueTeamListElement> needToSort = mDragonTeamIcons.FindAll(x => x.DragonModel != null);
		int needToSortCount = needToSort.Count;
		for (int i = 0; i < mDragonTeamIcons.Count; i++)
		{
			if (mDragonTeamIcons[i].DragonModel != null)
			{
				if (i < needToSort.Count && needToSortCount > 0)
				{
					if (!mDragonTeamIcons[i].DragonModel.Equals(needToSort[i].DragonModel))
					{
						mDragonTeamIcons[i].SetDragon(needToSort[i].DragonModel);
						needToSortCount--;
					}					
				}
				else
				{
					mDragonTeamIcons[i].Reset();
					mDragonTeamIcons[i].gameObject.SetActive(false);
				}
				continue;
			}

			if (i < needToSort.Count && needToSortCount > 0)
			{
				mDragonTeamIcons[i].SetDragon(needToSort[i].DragonModel);
				needToSortCount--;
				continue;
			}
		}
	}

	#endregion

	#region Islands

	const int DefaultEnemyCount = 1;

	private readonly List<GameObject> AllIlands = new List<GameObject>();

	/// <summary>
	/// Pairs an island mediator in the scene with the key that enemies' IslandId strings are
	/// matched against.
	/// </summary>
	[Serializable]
	private class IlandMapper
	{
		[SerializeField]
		public DLFLeagueIslandMediator mIslandMediator;

		[SerializeField]
		public EIslandsKeys mKey;
	}

	/// <summary>
	/// Members are compared by name with DLFEnemyModel.IslandId in SpawnIlands.
	/// </summary>
	private enum EIslandsKeys
	{
		island_0,
		island_1,
		island_2,
		island_3,
		island_4,
		island_6
	}

	private void SpawnIlands()
	{
		DLFLeagueModel league = Locator.Player.League;

		// AllIlands is cleared and rebuilt on every spawn.
		AllIlands.Clear();
		List<UserId> islandsIds = new List<UserId>();

		mPlayerIsland.ViewModel.Init(Locator.GlobalModel.PlayerModel);
		// Removing before adding keeps one click handler on the player island across repeated
		// spawns.
		UIEventListener.Get(mPlayerIsland.gameObject).onClick -= OnPlayerIlandClick;
		UIEventListener.Get(mPlayerIsland.gameObject).onClick += OnPlayerIlandClick;

		// When signed in to Facebook, the user's own id goes first in the list passed to avatar
		// loading.
		if (_container.Use<ISocialUser>().AuthenticatedInFacebook)
			islandsIds.Add(ViewModel.UserHybridId);

		// Enemies whose IslandId matches an enum name are tied to that island. The rest fill the
		// remaining islands in list order.
		List<DLFEnemyModel> namedEnemies = league.Enemies.FindAll(x => !Enum.GetNames(typeof(EIslandsKeys)).Contains(x.IslandId));
		List<DLFEnemyModel> mappedEnemies = league.Enemies.FindAll(x => Enum.GetNames(typeof(EIslandsKeys)).Contains(x.IslandId));

		foreach (IlandMapper island in mIslands)
		{
			// For example, with enemies "island_2", "x" and "y" and islands [island_0, island_2],
			// island_0 takes "x" and island_2 takes its match, leaving "y" unplaced.
			var mapped = mappedEnemies.Find(x => x.IslandId == island.mKey.ToString());
			if (mapped != null) mappedEnemies.Remove(mapped);
			else if (namedEnemies.Count > 0)
			{
				mapped = namedEnemies[0];
				namedEnemies.RemoveAt(0);
			}
			if (mapped != null)
			{
				island.mIslandMediator.ViewModel.Init(mapped);
                islandsIds.Add(mapped.PlayerID);
				UIEventListener.Get(island.mIslandMediator.gameObject).onClick -= OnEnemyIlandClick;
				UIEventListener.Get(island.mIslandMediator.gameObject).onClick += OnEnemyIlandClick;
				AllIlands.Add(island.mIslandMediator.gameObject);
			}
			else
				island.mIslandMediator.GetComponent<DLFLeagueIslandMediator>().Activate(true);
		}
		// Avatars are requested for every id collected above.
		ViewModel.LoadLeagueAvatarByGibridId(islandsIds);
	}

	#endregion
}
