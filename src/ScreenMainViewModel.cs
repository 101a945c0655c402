/*
 * View model for the main screen's buttons and badges. Most counters and visibility flags (news,
 * gifts, quests, tokens, achievements, chat, storage) are computed on each read from services
 * resolved through Use<T>(). Model events and timers only raise PropertyChanged, so the view reads
 * fresh values. The constructor subscribes to quest, achievement, token, tutorial, map-state and
 * chat-counter events. Initialize must be called separately to subscribe to storage, news, gift,
 * market, transfer and friend events and to start the month daily reward timers. OnDispose
 * detaches most of these handlers, but the token count handler is removed only by Unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Events;
using Assets.Scripts.Gui.CrossPromo;
using Guilds.Models;
using GuildChat;


public class ScreenMainViewModel : ViewModelBase
{
/// <summary>
/// Initialized with an empty delegate, so TransferToggle can invoke it without a null check even
/// when nobody has subscribed.
/// </summary>
public event Action<IObjectModel, TransferType> OnTransferInProgress = delegate {};
	/// <summary>
	/// TimeRangedButtons returns this same list instance, so callers see and change it directly.
	/// </summary>
	private readonly IList<TimerButtonViewModel> _timeRangedSource = new List<TimerButtonViewModel>();
	/// <summary>
	/// Holds the quest wrappers built by InitQuest. OnStateDone removes a wrapper when its quest
	/// finishes, and OnKnowAboutProgressChanged scans the list to decide whether quest progress is
	/// shown.
	/// </summary>
	private readonly List<QuestWrapper> _questItems = new List<QuestWrapper>();

	public ScreenMainViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
		// When the egg-flight animation ends, the map button starts blinking; the setter raises
		// the change notification for it.
		Use<IEventDispatcher>().Subscribe<AfterAnimationEggFlyFinished>(this, delegate
		{
			MapButtonBlink = true;
		});
		// The tokens model is kept in a field so the count handler can be attached here and
		// removed later in Unsubscribe; the initial count is copied so the badge is correct before
		// any event arrives.
		_tokensModel = Use<IDataCenter>().Tokens;
		_tokensModel.OnNewTokensCountChanged += OnNewTokensCountChanged;
		NewTokensCount = Use<IDataCenter>().Tokens.NewTokensCount;

		Use<ISocialManager>().OnMapStateChanged += ScreenMainViewModel_OnMapStateChanged;
		QuestModel questModel = Use<IDataCenter>().QuestModel;
		questModel.OnStateAccepted += OnStateAccepted;
		questModel.OnStateCompleted += OnStateCompleted;
		questModel.OnStateDone += OnStateDone;
		questModel.OnConditionChanged += OnConditionChanged;
		questModel.OnQuestSeen += OnQuestSeen;
		questModel.OnKnowAboutProgressChanged += OnKnowAboutProgressChanged;

		IDataCenter dataCenter = Use<IDataCenter>();
		dataCenter.AchievementsModel.OnConditionChanged += OnAchievementConditionChanged;
		dataCenter.AchievementsModel.OnRewardCollected += OnAchievementConditionChanged;
		dataCenter.PlayerModel.MonthDailyRewardModel.OnChangeCurrentStep += OnMonthRewardChange;

		dataCenter.TutorialModel.OnTutorialActivityChange += OnTutorialActivityChange;
		// counterService resolves the chat counter service again on every access, so the same
		// instance must be returned here and in OnDispose for the removal to match.
		counterService.onCounterChaged += OnChatCounterChanged;
	}

	public int ActiveCountAchievements
	{
		get
		{
			// Badge total. For example, 2 completed but uncollected achievements plus 1
			// uncollected daily reward gives 3.
			return DontCollectedAchivmentCount() + DonCollectedDailyReward();
		}
	}

	public bool CanDailyRewardReceive()
	{
		// True only when the current step's status is Ready; any other status returns false.
		return Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.CheckCurrentRewardStatus() == MonthDailyReward.RewardStatus.Ready;
	}

	private GuildChat.IChatCounterService counterService
	{
		get
		{
			return Use<GuildChat.IChatCounterService>();
		}
	}

	private TokensModel _tokensModel;
	private int _newTokensCount;
	private bool isActive;
	private bool _showQuestsProgress;
	private bool _mapButtonBlink;

	public bool IsActive
	{
		get { return isActive; }
		set
		{
			isActive = value;
			// Only IsStorageButtonVisible is notified here, because that is the value that depends
			// on IsActive.
			PropertyChanged(() => IsStorageButtonVisible);
		}
	}

	public bool Initialized { get; set; }
	public bool IsRepositioning { get; set; }
	public bool IsInLeague { get; set; }

	public bool ShowQuestsProgress
	{
		// The stored flag is gated on read: even when it is set to true, this returns false away
		// from home or during the old tutorial.
		get { return _showQuestsProgress && IsAtHome && !TutorialModel.InTutorialOld; }
		set
		{
			_showQuestsProgress = value;
			PropertyChanged(() => ShowQuestsProgress);
		}
	}

	private void OnChatCounterChanged()
	{
		PropertyChanged(() => ChatNewMessageCount);
	}

	private void ScreenMainViewModel_OnMapStateChanged()
	{
		PropertyChanged(() => IsAtHome);
	}

	/// <summary>
	/// Maps the object to a transfer type. A map object gives MapItem. A dragon with no activity,
	/// or with the Storage activity, gives Dragon. A dragon busy elsewhere cancels the transfer,
	/// moves the camera to its activity location, and reports None. Any other object type also
	/// reports None. The event is raised in every case.
	/// </summary>
	private void TransferToggle(IObjectModel objectModel)
	{
		var transferMode = TransferType.None;

		if (objectModel is MapObjectModel)
		{
			transferMode = TransferType.MapItem;
		}
		else if (objectModel is DragonObjectModel)
		{
			var dragon = objectModel as DragonObjectModel;

			if (!dragon.ActivityType.HasValue || dragon.ActivityType == DragonObjectModel.Activity.Storage)
				transferMode = TransferType.Dragon;
			else
			{
				Use<IObjectTransferService>().ClearObject();

				// The view is cast with as, so a missing view or one that is not an IMapObjectView
				// simply skips the camera move.
				var dragonView = Use<IMapView>().GetView(((DragonObjectModel) objectModel).ActivityLocationId) as IMapObjectView;
				if (dragonView != null)
				{
					dragonView.MoveCamera(Use<IGameCamera>());
				}
			}
		}

		OnTransferInProgress(objectModel, transferMode);
	}

	public bool TournamentWindowOpen
	{
		get { return Use<IScreenMapServices>().NeedShowTournamentWindow; }
	}

	public bool IsAtHome
	{
		get { return Use<ISocialManager>().IsAtHome; }
	}

	public bool CanOpenStorage
	{
		get { return IsAtHome && Use<IDataCenter>().PlayerModel.StorageItems.Count > 0; }
	}

	public bool MapButtonBlink
	{
		get { return _mapButtonBlink; }
		set
		{
			_mapButtonBlink = value;
			PropertyChanged(() => MapButtonBlink);
		}
	}

	public bool HasActiveQuests
	{
		get { return Use<IDataCenter>().QuestModel.QuestsIds.Any(); }
	}

	public bool ShowLeagueEnqueued
	{
		get { return Use<IStartBattleProxy>().LeagueEnqueued; }
	}

	public int NewTokensCount
	{
		get { return _newTokensCount; }
		set
		{
			_newTokensCount = value;
			PropertyChanged(() => NewTokensCount);
		}
	}

	public bool AllowSeeNews
	{
		get { return IsAtHome && Use<INewsHelper>().HasNews; }
	}

	/// <summary>
	/// Builds a list of start dates for banners that have already started and that have either no
	/// event id or an event allowed at the player's level. For example, with time 250 and banners
	/// starting at 100, 200 and 300, the list is [100, 200]. Unseen dates are then counted from
	/// player preferences. Reading this property has a side effect: when nothing is unseen but the
	/// latest news timestamp is newer than the last seen one, it marks the news as seen.
	/// </summary>
	public int NewsCount
	{
		get
		{
			var definitions = Use<IDataCenter>().Definitions;
			var news = new List<long>();
			var time = Use<ITimeProvider>().GetTime();

			definitions.News.Banners.ForEach(banner =>
			{
				if (time >= banner.StartDate && (string.IsNullOrEmpty(banner.EventId) ||
				                                 definitions.IsEventAllowed(banner.EventId, Use<IDataCenter>().PlayerModel.Level)))
					news.Add(banner.StartDate);
			});


			var count = PlayerPreferences.GetUnseenNewsCount(_container, news);
			if (count == 0 && definitions.News.LatestTimeStamp > Use<IDataCenter>().PlayerModel.LastSeenBannerTimestamp)
				SharedLogicCommands.MarkNewsAsSeen();

			return count;
		}
	}

	public bool IsVisibleDeferredButton
	{
		get
		{
			var itemsCount = Use<IDataCenter>().PlayerModel.StorageItems.Count;
			return IsAtHome && itemsCount > 0;
		}
	}

	public int DeferredGiftsCount
	{
		// Away from home this reports 0, even when the storage holds items.
		get { return !IsAtHome ? 0 : Use<IDataCenter>().PlayerModel.StorageItems.Count; }
	}

	public IList<TimerButtonViewModel> TimeRangedButtons
	{
		get { return _timeRangedSource; }
	}

	/// <summary>
	/// The button argument is ignored; the whole list is re-notified so the view re-evaluates every
	/// button.
	/// </summary>
	public void OnTimeRangedButtonVisibilityChanged(ITimeRangedButtonViewModel button)
	{
		PropertyChanged(() => TimeRangedButtons);
	}

	public int NewItemsCount
	{
		get { return Use<IMarketHelper>().GetNewElementsCountForMarket(); }
	}

	public bool IsStorageButtonVisible
	{
		get { return IsAtHome && !TutorialModel.InTutorialOld && IsActive; }
	}

	public bool IsGuildChatButtonVisible
	{
		get { return IsAtHome && Use<IDataCenter>().ModelsPool.GetObjects<GuildHouseMapObjectModel>().Any(); }
	}

	public int ChatNewMessageCount
	{
		get { return counterService.CountNewChatMessage + counterService.CountNewIncomingMessage; }
	}

	public int GiftsLeftCount
	{
		get
		{
			// With no friends this returns 0 without asking the shared logic how many free gifts
			// are left.
			if (Use<ISocialUser>().Friends.Count == 0) return 0;

			return Use<ISharedLogicQuery>().Player.GetFreeGiftsLeft();
		}
	}

	public int GiftsCount
	{
		get
		{
			// Friends with an active incoming wish count only on days when a free gift can be
			// sent, and unused gifts are always added. For example, 3 wishes and 2 unused gifts
			// give 5, or 2 on a day when no free gift can be sent.
			var playerModel = Use<IDataCenter>().PlayerModel;
			var count = 0;
			if (playerModel.FriendInfos != null)
			{
				var inactive = playerModel.FriendInfos.Values.Where(info => info.IncomingWishActive());
				count += Use<IDataCenter>().Definitions.GiftsDefinition.CanSendFreeGiftToDay()
					? inactive.Count()
					: 0;
			}
			count += playerModel.UnusedGifts.Count;
			return count;
		}
	}

	public void UpdateHomeState()
	{
		PropertyChanged(() => IsAtHome);
		PropertyChanged(() => CanOpenStorage);
	}

	/// <summary>
	/// A pending map-object selection takes priority. A paused transfer is resumed only when no
	/// selection is in progress.
	/// </summary>
	public void CheckTransferMode()
	{
		var objectTransferService = Use<IObjectTransferService>();

		if (Use<INavigationService>().SelectInProgress)
		{
			Use<INavigationService>().TryNavigateToMapObject();
		}
		else if (objectTransferService.TransferInProgress)
		{
			objectTransferService.ResumeTransfer();
		}
	}

	public int QuestCount
	{
		get { return Use<IDataCenter>().QuestModel.GetNewQuests().Count; }
	}

	public QuestModel QuestModel
	{
		get { return Use<IDataCenter>().QuestModel; }
	}

	public void GoHome()
	{
		// Going home is ignored while a battle is enqueued.
		if (Use<IStartBattleProxy>().BattleEnqueued)
			return;

		Use<IScreenMapServices>().GoHome();
	}

	public void ShowMap()
	{
		Use<IScreenMapServices>().ShowMap();
	}

	/// <summary>
	/// Attaches the second set of handlers with +=, so each call adds another copy of them. It then
	/// seeds the month reward timers and refreshes the achievements badge once, so the view starts
	/// with current values.
	/// </summary>
	public void Initialize()
	{
		Use<IDataCenter>().PlayerModel.OnStorageChanged += OnStorageChanged;
		Use<IDataCenter>().PlayerModel.OnNewsTimestampChanged += OnNewsTimestampChanged;
		Use<IDataCenter>().PlayerModel.OnReceivedGiftChanged += OnCheckGiftsAndRequestsCount;
		Use<IDataCenter>().PlayerModel.OnLastFreeGiftTimeChanged += OnCheckGiftsAndRequestsCount;
		Use<IObjectTransferService>().OnTransferResume += TransferToggle;
		Use<IMarketNewLabelHandler>().Updated += OnCheckMarketItems;
		PlayerPreferences.OnSeenBannersSet += OnSeenBannersSet;
		Use<ISocialManager>().OnFriendsUpdate += OnCheckGiftsAndRequestsCount;
		StartTimerForMonthDailyReward();
		OnAchievementConditionChanged(null, null);
		OnMonthRewardChange();
	}

	/// <summary>
	/// Detaches the handlers attached by Initialize and the constructor, except the token count
	/// handler, which Unsubscribe removes.
	/// </summary>
	protected override void OnDispose()
	{
		Use<IDataCenter>().PlayerModel.OnStorageChanged -= OnStorageChanged;
		Use<IDataCenter>().PlayerModel.OnNewsTimestampChanged -= OnNewsTimestampChanged;
		Use<IDataCenter>().PlayerModel.OnReceivedGiftChanged -= OnCheckGiftsAndRequestsCount;
		Use<IDataCenter>().PlayerModel.OnLastFreeGiftTimeChanged -= OnCheckGiftsAndRequestsCount;
		Use<ISocialManager>().OnFriendsUpdate -= OnCheckGiftsAndRequestsCount;
		Use<IMarketNewLabelHandler>().Updated -= OnCheckMarketItems;
		Use<IObjectTransferService>().OnTransferResume -= TransferToggle;
		Use<ISocialManager>().OnMapStateChanged -= ScreenMainViewModel_OnMapStateChanged; 
		PlayerPreferences.OnSeenBannersSet -= OnSeenBannersSet;
		QuestModel questModel = Use<IDataCenter>().QuestModel;
		questModel.OnStateCompleted -= OnStateCompleted;
		questModel.OnStateDone -= OnStateDone;
		questModel.OnConditionChanged -= OnConditionChanged;
		questModel.OnKnowAboutProgressChanged -= OnKnowAboutProgressChanged;
		questModel.OnQuestSeen -= OnQuestSeen;
		questModel.OnStateAccepted -= OnStateAccepted;
		Use<IDataCenter>().AchievementsModel.OnConditionChanged -= OnAchievementConditionChanged;
		Use<IDataCenter>().AchievementsModel.OnRewardCollected -= OnAchievementConditionChanged;
		Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.OnChangeCurrentStep -= OnMonthRewardChange;
		Use<IDataCenter>().TutorialModel.OnTutorialActivityChange -= OnTutorialActivityChange;
		counterService.onCounterChaged -= OnChatCounterChanged;
		base.OnDispose();
	}

	public String ReceivedTokenDragon
	{
		get
		{
			return Use<IDataCenter>().Tokens.LastDragonIdAddedTokenWithMostWeight;
		}
	}

    public void SendFake()
    {
        // The preference flag is cleared before the action is sent, so the "switch_to_friend" fake
        // action goes out once for each time the flag is set. UpdateView calls this on every
        // refresh.
        if (IsAtHome && PlayerPreferences.FriendWasVisited)
        {
            PlayerPreferences.FriendWasVisited = false;
            var param = new Dictionary<string, object>();
            param.Add("command_name", "switch_to_friend");
            Use<ISharedController>().OnAction("fake", param);
        }
    }

	public void Unsubscribe()
	{
		// The token count handler attached in the constructor is removed only here, not in
		// OnDispose.
		Use<IDataCenter>().Tokens.OnNewTokensCountChanged -= OnNewTokensCountChanged;
	}

	public void ShowMapTournament()
	{
		Use<IScreenMapServices>().ShowMapTournament();
	}

	private void OnNewsTimestampChanged()
	{
		PropertyChanged(() => AllowSeeNews);
	}

	private void OnCheckMarketItems()
	{
		PropertyChanged(() => NewItemsCount);
	}

	private void OnSeenBannersSet(int count)
	{
		PropertyChanged(() => NewsCount);
	}

	private void OnStorageChanged(IPlayerModel obj)
	{
		PropertyChanged(() => DeferredGiftsCount);
		PropertyChanged(() => CanOpenStorage);
	}

	/// <summary>
	/// Overload for events that pass no argument; it forwards UserId.Empty, and the id is not used.
	/// </summary>
	private void OnCheckGiftsAndRequestsCount()
	{
		OnCheckGiftsAndRequestsCount(UserId.Empty);
	}

	private void OnCheckGiftsAndRequestsCount(UserId temp)
	{
		PropertyChanged(() => GiftsCount);
		PropertyChanged(() => GiftsLeftCount);
	}

	private void OnTutorialActivityChange(bool obj)
	{
		// Leaving or entering the tutorial changes which badges apply, so these are re-notified
		// before the general refresh.
		PropertyChanged(() => ActiveCountAchievements);
		PropertyChanged(() => QuestCount);
		PropertyChanged(() => NewTokensCount);
		PropertyChanged(() => NewItemsCount);
		UpdateView();
	}

	public void UpdateView()
	{
		// During the old tutorial nothing is refreshed and no fake action is sent.
		if (TutorialModel.InTutorialOld)
		{
			return;
		}
		SendFake();
		PropertyChanged(() => NewsCount);
		PropertyChanged(() => DeferredGiftsCount);
		PropertyChanged(() => AllowSeeNews);
		PropertyChanged(() => IsAtHome);
		PropertyChanged(() => GiftsLeftCount);
		PropertyChanged(() => GiftsCount);
		PropertyChanged(() => IsStorageButtonVisible);
		PropertyChanged(() => IsGuildChatButtonVisible);
		PropertyChanged(() => ChatNewMessageCount);
	}

	/// <summary>
	/// Only tells the shared controller the quest is known; MarkQuest also marks quests seen
	/// locally and refreshes QuestCount.
	/// </summary>
	public void SetQuestKnown(string quiestId)
	{
		var parms = new Dictionary<string, object>();
		parms.Add("quest_id", quiestId);
		Use<ISharedController>().OnAction("set_quest_known", parms);
	}

	public void MarkQuest(QuestWrapper data)
	{
		var param = new Dictionary<string, object> {{"quest_id", data.Quest.Id}};
		Use<ISharedController>().OnAction("set_quest_known", param);
		QuestModel.MarkQuestSeen();
		PropertyChanged(() => QuestCount);
	}

	private void InitQuest(string questId)
	{
		// The wrapper is created with ShouldShowBack turned off and is tracked in _questItems for
		// the progress checks.
		var questWrapper = new QuestWrapper(Use<IDataCenter>().QuestModel.GetQuest(questId), QuestModel) {ShouldShowBack = false};
		_questItems.Add(questWrapper);
	}

	private void OnKnowAboutProgressChanged()
	{
		// Progress is shown when any tracked quest is in progress. The value goes through the
		// setter, and the getter still applies the home and tutorial gates.
		ShowQuestsProgress = _questItems.Any(quest => QuestModel.IsQuestInProgress(quest.Quest.Id));
		PropertyChanged(() => QuestCount);
	}

	private void OnConditionChanged(QuestModel.Quest quest, string conditionId)
	{
		// This handler can only turn progress on. It requires the quest to be in progress, known,
		// not hidden, and the player to be outside the old tutorial. Turning progress off happens
		// only through OnKnowAboutProgressChanged or the public setter.
		if (QuestModel.IsQuestInProgress(quest.Id) &&
		    QuestModel.IsKnownQuest(quest.Id) &&
		    !quest.Definition.Hidden && !TutorialModel.InTutorialOld)
		{
			ShowQuestsProgress = true;
		}
	}

	private void OnStateAccepted(QuestModel.Quest quest)
	{
		PropertyChanged(() => QuestCount);
	}

	private void OnStateCompleted(QuestModel.Quest quest)
	{
		PropertyChanged(() => QuestCount);
	}

	private void OnStateDone(QuestModel.Quest quest)
	{
		// Removes the first wrapper holding this exact quest instance. The break is needed because
		// continuing to enumerate the Where query after Remove would throw for a modified list.
		foreach (var questItem in _questItems.Where(questItem => questItem.Quest == quest))
		{
			_questItems.Remove(questItem);
			break;
		}
		PropertyChanged(() => QuestCount);
	}

	private void OnQuestSeen()
	{
		PropertyChanged(() => QuestCount);
	}

	public void UpdateProgress()
	{
		PropertyChanged(() => ShowQuestsProgress);
	}

	private void OnNewTokensCountChanged(int newCount)
	{
		NewTokensCount = newCount;
	}

    public void UpdateTokens()
    {
        NewTokensCount = Use<IDataCenter>().Tokens.NewTokensCount;
    }

	private void StartTimerForMonthDailyReward()
	{
		// ReInitMonthDailyReward schedules itself again for the time left until month end, so the
		// re-initialization recurs each month.
		ReInitMonthDailyReward();

		TimeSpan timeForReInit = Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.TimeForEndMonth;
		Use<ITimersService>().Subscribe((double)timeForReInit.TotalMilliseconds, new Action(ReInitMonthDailyReward));
	}

	private void ReInitMonthDailyReward()
	{
		double msForReInit = Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.TimeForEndMonth.TotalMilliseconds;
		// The next run is scheduled before the init command is issued, and the interval is read
		// from the model's current time left until month end.
		Use<ITimersService>().Subscribe(msForReInit, new Action(ReInitMonthDailyReward));

		SharedLogicCommands.InitMonthDailyReward();
	}

	private void OnAchievementConditionChanged(QuestModel.Quest achievement, string conditionId)
	{
		PropertyChanged(() => ActiveCountAchievements);
	}

	private int DontCollectedAchivmentCount()
	{
		return Use<IDataCenter>().AchievementsModel.NotCollectedCompletedCondiditonCount;
	}

	private void OnMonthRewardChange()
	{
		// Releases this handler's previously scheduled callback before scheduling a new one for
		// the time left until the next reward. For example, 90 s schedules 90000 ms, while 0 or 1
		// ms schedules nothing and only refreshes the badge.
		Use<ITimersService>().TryRelease(this, new Action(OnMonthRewardChange));
		double msForRelease = (double)Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.TimeForReward.TotalMilliseconds;
		if (msForRelease > 1d)
		{
			Use<ITimersService>().Subscribe(msForRelease, new Action(OnMonthRewardChange));
		}
		PropertyChanged(() => ActiveCountAchievements);
	}

	public int DonCollectedDailyReward()
	{
		return Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.DontCollectedDailyRewards;
	}

	public DialogDragonBookViewModel CreatDragonBookVM()
	{
		var dragonBook = CreateChildViewModel<DialogDragonBookViewModel>();
		// When a dragon has recently received tokens, the book opens on that dragon with info mode
		// turned off; otherwise the defaults are left unchanged.
		if (!string.IsNullOrEmpty(ReceivedTokenDragon))
		{
			dragonBook.SelectedDragonId = ReceivedTokenDragon;
			dragonBook.IsDragonInfo = false;	
		}
		return dragonBook;
	}

	public void Reload()
	{
		Use<ISceneUpdater>().ReloadApp(ReloadResaon.BadKoreanLocale);
	}
}
