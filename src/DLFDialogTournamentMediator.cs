/*
 * Shows the tournament dialog and decides which of its four tabs is visible. OnCreate hides the
 * close and battle buttons, shows the throbber and asks the game-data loader to save. Each loader
 * or model callback then starts the next step: OnFlushComplete subscribes to tournament model
 * events and requests a tournament update, and OnTournamentUpdateComplete wires the buttons,
 * unlocks the tab toggles and opens the tab that ViewModel.OpenBattleSceneWindowType asks for. Tab
 * mediators are created on first use by TabToggle, and only one tab root is active at a time.
 * Update keeps retrying a delayed deferred-rewards dialog and closes the dialog when the
 * tournament stops running.
 */
using System;
using System.Collections;
using Assets.Scripts.GameData.ViewModels;
using DLFUtils;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DLFDialogTournamentMediator), "DLFDialogTournament")]
public class DLFDialogTournamentMediator : ViewBaseForViewModel<DLFDialogTournamentViewModel>, IBackButtonHandler
{
	/// <summary>
	/// Tab prefabs are instantiated by TabToggle into the matching root below, and only when that
	/// tab is opened for the first time.
	/// </summary>
	[SerializeField] private GameObject mTournamentTabPrefab;
	[SerializeField] private GameObject mEnemiesTabPrefab;
	[SerializeField] private GameObject mRewardsTabPrefab;
	[SerializeField] private GameObject mTopUsersTabPrefab;
	[SerializeField] private GameObject mTournamentTabRoot;
	[SerializeField] private GameObject mEnemiesTabRoot;
	[SerializeField] private GameObject mRewardsTabRoot;
	[SerializeField] private GameObject mTopUsersTabRoot;
	[SerializeField] private UIToggle mTournamentTabToggle;
	[SerializeField] private UIToggle mEnemiesTabToggle;
	[SerializeField] private UIToggle mRewardsTabToggle;
	[SerializeField] private UIToggle mTopUsersTabToggle;
	[SerializeField] private UIButton mCloseButton;
	[SerializeField] private UIButton mBattleButton;
	[SerializeField] private UILabel mBattlePointsLable;
	[SerializeField] public DLFBattleEnergySliderMediator mEnergyLable;
	[SerializeField] private GameObject mThrobber;
	[SerializeField] private UIButton mInfoButton;

	/// <summary>
	/// Cooldown between leaderboard requests, in milliseconds; the default of 900000 becomes a 900
	/// second wait in RefreshTournamentTopCoroutine.
	/// </summary>
	[SerializeField] private int mTournamentTopRefreshDelayMS = 900000;
	/// <summary>
	/// False while the cooldown coroutine is running.
	/// </summary>
	private bool mCanRefreshTournamentTop = true;

	private DLFTournamentTabElementMediator mTournamentTabElementMediator;
	private DLFEnemiesTabElementMediator mEnemiesTabElementMediator;
	private DLFRewardsTabElementMediator mRewardsTabElementMediator;
	private DLFTopUsersTabElementMediator mTopUsersTabElementMediator;

	/// <summary>
	/// Makes sure Update shows the tournament-finished dialog at most once.
	/// </summary>
	private bool mTimerFinished;
	/// <summary>
	/// ShowDeferredRewardsDialog does nothing until Init sets this.
	/// </summary>
	private bool mDialogShown;
	/// <summary>
	/// Set only at the end of OnTournamentUpdateComplete, once the tabs are usable.
	/// </summary>
	private bool mContentInited;

	/// <summary>
	/// Set when a rewards dialog was requested before the content was ready; Update retries while
	/// it stays true.
	/// </summary>
	private bool mRewardsEventDelayed;

	private DLFDialogTournamentRewardsMediator mRewardsDialog;

	/// <summary>
	/// Once a fight is chosen, BackButtonListening returns false and the back button no longer
	/// closes the dialog.
	/// </summary>
	private bool mFightSelected;

	public Action<string, BattlePlayerInfo> OnFightSelected;

	private bool saveCurrentDialog;

    /// <summary>
    /// If the content is not ready yet, ShowDeferredRewardsDialog only records the request, and
    /// Update shows the dialog later.
    /// </summary>
    public void Init()
    {
		mDialogShown = true;
		ShowDeferredRewardsDialog();

		mEnergyLable.Refresh();

		ViewModel.SendOpenTabEvent();
    }

	/// <summary>
	/// Undoes the subscriptions made in OnCreate and OnFlushComplete. Removing a handler that was
	/// never added has no effect, so disposing before the update finished is harmless.
	/// </summary>
	protected override void OnDispose()
	{
		base.OnDispose();

		Locator.Player.Tournament.Model.OnTournamentTimeStampUpdated -= OnTournamentUpdateComplete;

		Use<IGameDataLoader>().onComplete -= OnFlushComplete;
		Use<IGameDataLoader>().onTimerFail -= OnFail;

		Locator.Player.Tournament.Model.OnDeferredRewardsChanged -= OnDeferredRewardsChanged;

		if (mRewardsDialog != null)
		{
			mRewardsDialog.CloseHandler -= OnRewardsDialogClosed;
		}
		mRewardsDialog = null;

		OnFightSelected = null;
		CloseHandler = null;
	}

	public bool BackButtonListening()
	{
		return (!mFightSelected);
	}

	public void OnBackButton()
	{
		if (BackButtonListening())
		{
			Close();
		}
	}

    /// <summary>
    /// Both loader handlers are attached before the save starts, so neither the completion callback
    /// nor the failure callback is missed.
    /// </summary>
    public override void OnCreate()
	{
		NGUITools.SetActive(mCloseButton.gameObject, false);
		NGUITools.SetActive(mBattleButton.gameObject, false);

		NGUITools.SetActive(mThrobber, true);

		EventDelegate.Add(mCloseButton.onClick, Close);

		Use<IGameDataLoader>().onComplete += OnFlushComplete;
		Use<IGameDataLoader>().onTimerFail += OnFail;
		Use<IGameDataLoader>().SaveGameDataImmidiately(false);
    }

	/// <summary>
	/// Unsubscribes itself so that one subscription shows the connection error only once.
	/// </summary>
	private void OnFail()
	{
		Use<IGameDataLoader>().onTimerFail -= OnFail;
		Locator.Updater.ShowErrorDialog("internetConnectionLostMessage",
		null,
		ServerError.BUNDLE_DOWNLOAD_FAILED,
		Locator.Updater.ErrorDialogOkPressedHandler);

	}

	/// <summary>
	/// One-shot handler. It subscribes to the model events before requesting the update, so the
	/// timestamp event raised by UpdateTournament reaches OnTournamentUpdateComplete.
	/// </summary>
	private void OnFlushComplete()
	{
		Use<IGameDataLoader>().onComplete -= OnFlushComplete;
		Locator.Player.Tournament.Model.OnTournamentTimeStampUpdated += OnTournamentUpdateComplete;

		Locator.Player.Tournament.Model.OnDeferredRewardsChanged += OnDeferredRewardsChanged;

		DLFSharedLogicCommands.UpdateTournament();
	}

	private void OnInfoButtonClick()
	{
		GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this, null, ShowMethod.AddFront).Init("helper_tournament_dialog_description", "dlf_dialog_tournament_caption");
	}

	private void OnTournamentUpdateComplete()
	{
		CustomLogger.LogWarning("  Model rank = " + Locator.Player.Tournament.Model.Rank.ToString(), "Dark");

		// Once tournament data has arrived, a later loader timer failure no longer opens the error
		// dialog.
		Use<IGameDataLoader>().onTimerFail -= OnFail;

		if (mInfoButton != null)
		{
			Events.Map(mInfoButton.onClick, OnInfoButtonClick);
		}


		Events.Map(mBattleButton.onClick, OnBattlePress);

		NGUITools.SetActive(mCloseButton.gameObject, true);

		NGUITools.SetActive(mThrobber, false);

		mEnergyLable.Refresh();

		var actionOnBattleScene = ViewModel.OpenBattleSceneWindowType;
		// The main tab opens when it is explicitly requested, or when nothing is requested and its
		// toggle is already on. The top-users request is not reset to NONE, so the next update
		// reopens that tab. The enemy request is reset and then goes through OnBattlePress.
		if (actionOnBattleScene == EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_MAIN_TAB || 
			(mTournamentTabToggle.value && actionOnBattleScene == EventOnBattleSceneStart.NONE))
		{
			ViewModel.OpenBattleSceneWindowType = EventOnBattleSceneStart.NONE;
			NGUITools.SetActive(mBattleButton.gameObject, true);
			mBattleButton.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
			ShowTournamentTab();
		}
		else if (actionOnBattleScene == EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_TOP_USERS_TAB)
		{
			OpenTopUsersTab();
		}
		else if (actionOnBattleScene == EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_ENEMY_TAB)
		{
			ViewModel.OpenBattleSceneWindowType = EventOnBattleSceneStart.NONE;
			OnBattlePress();
		}

		// The tab toggles become clickable only now, after the tournament data is loaded.
		mEnemiesTabToggle.GetComponent<Collider>().enabled = true;
		mRewardsTabToggle.GetComponent<Collider>().enabled = true;
		mTopUsersTabToggle.GetComponent<Collider>().enabled = true;
		mTournamentTabToggle.GetComponent<Collider>().enabled = true;


		// The handlers are attached after the first tab is shown, so the toggle values set above
		// do not reach these handlers.
		EventDelegate.Add(mEnemiesTabToggle.onChange, OnEnemiesTabToggle);
		EventDelegate.Add(mRewardsTabToggle.onChange, OnRewardsTabToggle);
		EventDelegate.Add(mTopUsersTabToggle.onChange, OnTopUsersTabToggle);
		EventDelegate.Add(mTournamentTabToggle.onChange, OnTournamentTabToggle);

		mContentInited = true;
	}

	public void SaveCurrentBattleDialog()
	{
		saveCurrentDialog = true;
	}

	/// <summary>
	/// Unless SaveCurrentBattleDialog was called first, the view model is told not to keep this
	/// dialog. Tab mediators are disposed before the base close runs.
	/// </summary>
	public override void Close()
	{
		if(!saveCurrentDialog)
		{
			ViewModel.DontSaveCurrentBattleDialog();
		}

		ClearResources();
		base.Close();
	}

	private void ClearResources()
	{
		// Tabs that were never opened are still null and are skipped.
		var tabs = new IDLFTournamentTabBase[] 
		{ 
			mTournamentTabElementMediator, 
			mEnemiesTabElementMediator, 
			mRewardsTabElementMediator, 
			mTopUsersTabElementMediator
		};

		foreach (var tab in tabs)
		{
			if(tab != null) 
			{
				tab.Dispose();
			}
		}
	}

	/// <summary>
	/// Used both by the battle button and by the enemies toggle. Removing the handler before adding
	/// it keeps exactly one subscription however many times the tab is reopened.
	/// </summary>
	public void OnBattlePress()
	{
		mEnemiesTabToggle.value = true;
		mEnemiesTabElementMediator = TabToggle(mEnemiesTabElementMediator, mEnemiesTabRoot, mEnemiesTabPrefab);
		mEnemiesTabElementMediator.OnFightSelected -= OnFightSelectedHandler;
		mEnemiesTabElementMediator.OnFightSelected += OnFightSelectedHandler;
		mEnemiesTabElementMediator.Refresh ();
		Refresh();
		NGUITools.SetActive(mBattleButton.gameObject, false);
	}


	/// <summary>
	/// Blocks further tournament updates and locks the back button before handing the enemy on as a
	/// BattlePlayerInfo to the outer listener.
	/// </summary>
	private void OnFightSelectedHandler(string battleType, UserId enemyLeagueId, string enemyName, Texture enemyAvatar)
	{
		ViewModel.BlockTournamentUpdate();

		mFightSelected = true;
		if (OnFightSelected != null)
		{
			var enemyInfo = new BattlePlayerInfo(enemyLeagueId, enemyName, enemyAvatar);
			OnFightSelected.Invoke(battleType, enemyInfo);
		}
	}

	private void ShowTournamentTab()
	{
		mTournamentTabElementMediator = TabToggle(mTournamentTabElementMediator, mTournamentTabRoot, mTournamentTabPrefab);
		mTournamentTabElementMediator.Refresh ();
		Refresh();
		NGUITools.SetActive(mBattleButton.gameObject, true);
		mBattleButton.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// onChange fires for the toggle being turned off as well, so only the toggle that became
	/// active does anything.
	/// </summary>
	private void OnTournamentTabToggle()
	{
		if(UIToggle.current.value)
		{
			ShowTournamentTab();
			ViewModel.SendOpenTournamentWindowMainTab();
		}
    }

	private void OnEnemiesTabToggle()
	{
		if (UIToggle.current.value)
		{
			OnBattlePress();
			ViewModel.SendOpenTournamentWindowEnemyTab();
		}
	}

	private void OnRewardsTabToggle()
	{
		if(UIToggle.current.value)
		{
            ViewModel.SendOpenTournamentWindowRewardsTab();
			mRewardsTabElementMediator = TabToggle(mRewardsTabElementMediator, mRewardsTabRoot, mRewardsTabPrefab);
			mRewardsTabElementMediator.Refresh ();
			Refresh();
			NGUITools.SetActive(mBattleButton.gameObject, false);
		}
	}

	/// <summary>
	/// Stores the top-users request in the view model, so a later OnTournamentUpdateComplete
	/// reopens this tab.
	/// </summary>
	private void OnTopUsersTabToggle()
	{
		if(UIToggle.current.value)
		{
			ViewModel.OpenBattleSceneWindowType = EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_TOP_USERS_TAB;
			OpenTopUsersTab();   
			ViewModel.SendOpenTournamentWindowTopUsersTab();   
		}
	}

	/// <summary>
	/// The existing list is cleared, then a fresh leaderboard is requested if the player's rank is
	/// 100 or better or the cooldown has expired. For example, rank 250 within 900 s of the last
	/// request only redraws the cached data. For rank 100 or better during an active cooldown,
	/// RefreshTournamentTop returns early and the cooldown is not restarted.
	/// </summary>
	private void OpenTopUsersTab()
	{
		mTopUsersTabToggle.value = true;
		mTopUsersTabElementMediator = TabToggle(mTopUsersTabElementMediator, mTopUsersTabRoot, mTopUsersTabPrefab);
		mTopUsersTabElementMediator.Clear();
		Refresh();
		NGUITools.SetActive(mBattleButton.gameObject, false);
        
		if (Locator.Player.Tournament.Model.Rank <= 100 || mCanRefreshTournamentTop)
		{		
            SocialManager.Instance.GetTournamentTop(OnTournamentTopLoaded, Locator.Player.Tournament.Model.BattlePoints);
		    RefreshTournamentTop();
		}
		else
		{
		    mTopUsersTabElementMediator.Refresh();
		}
	}

    /// <summary>
    /// Integer division: 900000 / 1000 gives 900 seconds, and any value below 1000 gives 0.
    /// </summary>
    private IEnumerator RefreshTournamentTopCoroutine()
    {
        mCanRefreshTournamentTop = false;
        yield return new WaitForSeconds(mTournamentTopRefreshDelayMS / 1000);
		mCanRefreshTournamentTop = true;
    }

	/// <summary>
	/// Starts the cooldown only when none is running.
	/// </summary>
	public void RefreshTournamentTop()
	{
	    if (!mCanRefreshTournamentTop)
	    {
            return;
	    }

        StartCoroutine(RefreshTournamentTopCoroutine());
	}

	/// <summary>
	/// A result that arrives after the player left the tab, or before the tab was created, is
	/// ignored. Otherwise the leaderboard's rank is copied to the model when the two differ.
	/// </summary>
	private void OnTournamentTopLoaded()
	{
        if (mTopUsersTabElementMediator != null && NGUITools.GetActive(mTopUsersTabRoot))
		{
			NGUITools.SetActive(mThrobber, false);

            var rank = SocialManager.Instance.TournamentLeaderboards.Rank;
            if (SocialManager.Instance.TournamentLeaderboards.Rank != Locator.Player.Tournament.Model.Rank)
            {
                DLFSharedLogicCommands.TournamentSetRank(rank);
            }
		    mTopUsersTabElementMediator.Refresh();
		}
	}

	/// <summary>
	/// Activates only the root that matches tabRoot and hides the throbber. On first use it creates
	/// the mediator, initialises it with this dialog, fills child view models and refreshes panel
	/// depths so the new tab draws in the right order. The caller must store the returned mediator,
	/// or the next call creates another one.
	/// </summary>
	private T TabToggle<T>(T tabElementMediator, GameObject tabRoot, GameObject prefab) 
		where T : ViewBase, IDLFTournamentTabBase
	{
		NGUITools.SetActive(mTournamentTabRoot, mTournamentTabRoot == tabRoot);
		NGUITools.SetActive(mEnemiesTabRoot, mEnemiesTabRoot == tabRoot);
		NGUITools.SetActive(mRewardsTabRoot, mRewardsTabRoot == tabRoot);
		NGUITools.SetActive(mTopUsersTabRoot, mTopUsersTabRoot == tabRoot);

		NGUITools.SetActive(mThrobber, false);

		//if tab not created create it
		if (tabElementMediator == null)
		{
			var mediator = Use<IGuiManager>().CreateView<T>(tabRoot, prefab, null);
			mediator.Init(this);
			FillViewModelsForChildren();
			GuiManager.I.Dialog.RefreshDepthWithChildPanels(this);

			return mediator;
		}

		return tabElementMediator;
	}

	/// <summary>
	/// Only updates the battle-points label; each tab refreshes its own content.
	/// </summary>
	private void Refresh()
	{
		mBattlePointsLable.text = ToolHelper.StringifyValue(Locator.Player.Tournament.Model.BattlePoints);
	}

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	/// <summary>
	/// Runs every frame. Once the tournament status is RECALCULATING, REWARDS_AWARDED or COMPLETED,
	/// it closes all tournament dialogs and shows the calculating dialog, and mTimerFinished keeps
	/// that from happening twice.
	/// </summary>
	public override void Update ()
	{
		base.Update ();

		if (mRewardsEventDelayed && mContentInited)
		{
			ShowDeferredRewardsDialog();
		}

		if(Locator.Player == null)
		{
            return;
		}

		DLFTournament.Status status = Locator.Player.Tournament.Model.Status;
		if ((status == DLFTournament.Status.RECALCULATING ||
				status == DLFTournament.Status.REWARDS_AWARDED  ||
				status == DLFTournament.Status.COMPLETED) )
		{
			if(!mTimerFinished)
			{
				mTimerFinished = true;

                ShowTournamentFinishedDialog();
			}
		}
	}

	private void ShowTournamentFinishedDialog()
	{
        DLFUtility.CloseAllTournamentDialogs();
		DLFUtility.ShowTournamentCalculatingDialog();
		
		Close();
	}

	private void OnDeferredRewardsChanged()
	{
		ShowDeferredRewardsDialog();
	}

	/// <summary>
	/// Only one rewards dialog is open at a time, and the dialog opens only when there are deferred
	/// rewards. A request that arrives before the content is ready is only flagged.
	/// </summary>
	private void ShowDeferredRewardsDialog()
	{
		if (mContentInited)
		{
			DLFTournamentModel tournamentData = Locator.Player.Tournament.Model;
			if (!mDialogShown)
			{
				return;
			}
			if (mRewardsDialog != null)
			{
				return;
			}
			mRewardsEventDelayed = false;
			if (tournamentData.DeferredRewards.Count > 0)
			{
                mRewardsDialog = GuiManager.I.ShowDialog<DLFDialogTournamentRewardsMediator>(this, null, ShowMethod.AddFront, null);
                mRewardsDialog.Init();
				mRewardsDialog.CloseHandler += OnRewardsDialogClosed;
			}
		}
		else
		{
			mRewardsEventDelayed = true;
		}
	}

	/// <summary>
	/// Clearing the reference lets the next OnDeferredRewardsChanged open a new rewards dialog.
	/// </summary>
	private void OnRewardsDialogClosed(ViewBase baseMediator)
	{
		if (mRewardsDialog != null)
		{
			mRewardsDialog.CloseHandler -= OnRewardsDialogClosed;
		}
		mRewardsDialog = null;
	}
}
