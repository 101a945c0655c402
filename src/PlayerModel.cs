/*
 * Holds the client-side state of the local player and keeps it in step with context events that
 * arrive as split property paths in HandleContextEvent. That method sends two-part paths to
 * per-field handlers and deeper paths to the friend, invite, item storage, review gift, hidden
 * event and battles handlers, then raises OnNeedAchievementsUpdate at the end of each call until
 * the tutorial achievement flag is set. Numeric player values and resources land in two
 * GameCurrency stores that back Level, Experience, the balances and the CanBuy checks, while
 * friend records are created on first lookup. Changes are announced through the C# events, and a
 * level write on the local map starts a short timer that asks the shared controller to calculate
 * the next dragon quest. Reset drops the quest timer, invite dates and unused gifts, while Clear
 * empties the stored values, collections and flags.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Events;
using Assets.Scripts.GameData.Definitions;
using Garsatia.Core.Log;
using Garsatia.SocialManagement;
using Guilds.Models;
using Guilds.Parsing;
using MonthDailyReward;
using UnityEngine;

public class PlayerModel : AContextEventHandler, ITickableParametersSource, IDataCenterModel, IPlayerModel, INotifyingEntity, IClearable, IResettable
{
    public event Action<UserId> OnIncomingWishTimeChanged;
    public event Action<IPlayerModel> OnNeedAchievementsUpdate;
    public event Action<PlayerModelEvent> OnValueChanged;
    public event Action<IPlayerModel> OnStorageChanged;
    /// <summary>
    /// Starts with an empty delegate, so UpdateSentGifts can raise it without the null check that
    /// the other events need.
    /// </summary>
    public event Action OnSentGiftsUpdated = delegate { };
    public event Action OnNewsTimestampChanged;
    public event Action OnReceivedGiftChanged;
    public event Action OnFreeGiftsChanged;
    public event Action<UserId> OnLastFreeGiftTimeChanged;
    public event Action OnLastWishTimeChanged;
    public event Action OnGiftReceived;
    public event Action OnTeamChanged;
    public event Action OnLevelUp;

    /// <summary>
    /// Friend records keyed by user id. GetFriends and GetFriendInfo add an entry the first time an
    /// id is asked for, and Clear empties the dictionary.
    /// </summary>
    private readonly Dictionary<UserId, FriendInfo> _friendInfos = new Dictionary<UserId, FriendInfo>();
    /// <summary>
    /// Invite timestamps keyed by the id string taken from the event path. GetFriendInviteDate
    /// looks them up by the prefixed social user id and gives 0 for a missing key.
    /// </summary>
    private readonly Dictionary<string, long> _friendInviteDates = new Dictionary<string, long>();
    /// <summary>
    /// Deferred items keyed by the integer id parsed from an item_storage path. A null value
    /// removes the entry.
    /// </summary>
    private readonly Dictionary<int, DeferredItem> _itemStorage = new Dictionary<int, DeferredItem>();
    private readonly Dictionary<string, HiddenEventModel> _hiddenEvents = new Dictionary<string, HiddenEventModel>();
    /// <summary>
    /// _playerResources holds only what the resources event sets. SetResource also writes every
    /// resource into _playerValues, so level, balances and resources share one store for CanBuy and
    /// GetCostDifference.
    /// </summary>
    private readonly GameCurrency _playerResources = new GameCurrency();
    private readonly GameCurrency _playerValues = new GameCurrency();

    /// <summary>
    /// Created by a level write while the player is on the local map. Reset detaches the handler
    /// and stops it.
    /// </summary>
    private Timer _dragonQuestTimer;
    /// <summary>
    /// False until the first level value is written, so the level loaded at start shows no level-up
    /// dialog. Reset and Clear set it back to false.
    /// </summary>
    private bool _levelInitialized;
    private string _playerId;
    /// <summary>
    /// The timer_start value from the free_gifts event, and the base from which
    /// TimeTillNextFreeGift counts.
    /// </summary>
    private long _totalGiftsTimerStart;
    /// <summary>
    /// Once true, HandleContextEvent stops raising OnNeedAchievementsUpdate after each event.
    /// </summary>
    private bool _tutorialAchievementRecieved;

    /// <summary>
    /// Locator.Player is set before CreateSubmodels runs, so it already points at this instance
    /// while the submodels are built.
    /// </summary>
    public PlayerModel(OptionsModel optionsModel, IServiceContainer container)
        : base(container)
    {
        OptionsModel = optionsModel;
        Locator.Player = this;
        CreateSubmodels();
    }

    public Dictionary<string, long> FriendInviteDates { get { return _friendInviteDates; } }
    public Battles Battles { get; private set; }
    public DLFEnergyModel EnergyModel { get; private set; }
    public DLFLeagueModel League { get; private set; }
    public DLFTournament Tournament { get; private set; }
    public MonthDailyRewardModel MonthDailyRewardModel { get; private set; }

    /// <summary>
    /// Every submodel and collection is built here. The handlers and Clear call into them without
    /// null checks, so this must run before any context event arrives.
    /// </summary>
    private void CreateSubmodels()
    {
        League = new DLFLeagueModel(Container);
        Tournament = new DLFTournament(Container);
        Battles = new Battles(Container);
        EnergyModel = new DLFEnergyModel(Container);
        // The two handlers are handed to the proxy as its add and use callbacks. They only raise
        // the gift events.
        UnusedGifts = new ServiceInfoProxy<UnusedGiftInfo>(AddUnusedGiftHandler, UseReceivedGiftHandler);
        GiftForReview = new GiftForReviewModel(Container);
        BattleTeam = new List<int>();
        SentGifts = new Dictionary<string, int>();
        MonthDailyRewardModel = new MonthDailyRewardModel(Container);
    }

    public ServiceInfoProxy<UnusedGiftInfo> UnusedGifts { get; private set; }
    public bool HasFirstTimeGameCenterReward { get; private set; }
    public bool HasFirstTimeFacebookReward { get; private set; }
    public bool HasFirstTimeFormedDragonTeam { get; private set; }
    public int ResourceStorageLevel { get; private set; }
    public string Name { get; private set; }
    public long TotalExp { get; private set; }
    public long DragonCount { get; private set; }
    public OptionsModel OptionsModel { get; private set; }
    public long LastSeenBannerTimestamp { get; private set; }
    public long LastTimeNewsSeen { get; private set; }
    public GiftForReviewModel GiftForReview { get; private set; }
    public List<int> BattleTeam { get; private set; }
    public Dictionary<string, int> SentGifts { get; private set; }
    public bool IsAppUser { get; private set; }

    public ICollection<DeferredItem> StorageItems { get { return _itemStorage.Values; } }
    public bool HasTeam { get { return BattleTeam.Count > 0; } }
    /// <summary>
    /// Returns a new GameCurrency built from the value store, not the field itself.
    /// </summary>
    public GameCurrency PlayerValues { get { return new GameCurrency(_playerValues); } }
    public GameCurrency Resources { get { return new GameCurrency(_playerResources); } }
    /// <summary>
    /// Read from the level entry of the value store and cast to int.
    /// </summary>
    public int Level { get { return (int)_playerValues.Get("level"); } }
    public long Experience { get { return _playerValues.Get("exp"); } }
    public long Food { get { return _playerValues.Get("food"); } }
    public long GameBalance { get { return _playerValues.Get("game_balance"); } }
    public long RealBalance { get { return _playerValues.Get("real_balance"); } }
    public Dictionary<string, HiddenEventModel> HiddenEvents { get { return _hiddenEvents; } }

    public IEnumerable<ITickable> TickableParameters
    {
        get
        {
            // A new list holding the tournament and energy models is built on each read.
            return new List<ITickable> { Tournament, EnergyModel };
        }
    }

    /// <summary>
    /// Adds up every resource amount whatever its kind. For example, amounts 10 and 5 give 15, and
    /// no resources give 0.
    /// </summary>
    public long CountResources()
    {
        long result = 0;
        GameCurrency resources = Resources;
        foreach (string resourceName in resources.Names)
        {
            result += resources.Get(resourceName);
        }
        return result;
    }

    /// <summary>
    /// Throws on a null or empty path. Otherwise it routes by path length: two parts to player
    /// fields, more than two parts to friend, invite, storage, review gift and hidden event data,
    /// and exactly three parts with a battles group also to Battles.
    /// </summary>
    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName == null)
        {
            throw new Exception("Context event must have a property name!");
        }
        if (splitPropertyName.Length == 0)
        {
            throw new Exception("Context event name must have a non-zero length name");
        }

        // Element 1 is the field name. The first five checks are separate ifs, so a name matched
        // there still runs through the else-if chain below; a numeric value for one of them then
        // reaches OnAnyNumberEvent, whose SetValue ignores names it has no case for.
        if (splitPropertyName.Length == 2)
        {
            string eventName = splitPropertyName[1];
            if (eventName == "tutorial_achievement_received")
            {
                OnTutorialAchievementReceived(propertyValue);
            }
            if (eventName == "name")
            {
                OnName(propertyValue);
            }
            if (eventName == "resource_storage_level")
            {
                OnResourceStorageLevel(propertyValue);
            }
            if (eventName == "has_first_time_facebook_reward")
            {
                OnFirstTimeFacebookReward(propertyValue);
            }
            if (eventName == "has_formed_team")
            {
                OnHasFormedTeam(propertyValue);
            }
            if (eventName == "free_gifts")
            {
                OnFreeGifts(propertyValue);
            }
            else if (eventName == "has_first_time_game_center_reward")
            {
                OnHasFirstTimeGameCenterReward(propertyValue);
            }
            else if (eventName == "social_id")
            {
                OnSocialId(propertyValue);
            }
            else if (eventName == "news")
            {
                OnNews(propertyValue);
            }
            else if (eventName == "is_app_user")
            {
                OnIsAppUser(propertyValue);
            }
            else if (propertyValue.IsNumber)
            {
                OnAnyNumberEvent(propertyValue, eventName);
            }
            else if (eventName == "month_daily_reward")
            {
                MonthDailyRewardModel.Parse(propertyValue);
            }
            else if (eventName == "achievements")
            {
                OnAchievements(propertyValue);
            }
            else if (eventName == "resources")
            {
                OnResources(propertyValue);
            }
            else if (eventName == "league")
            {
                OnLeague(propertyValue);
            }
            else if (eventName == "tournament")
            {
                OnTournament(propertyValue);
            }
            else if (eventName == "battle_team")
            {
                OnBattleTeam(propertyValue);
            }
            else if (eventName == "sent_gifts")
            {
                OnSentGifts(propertyValue);
            }
        }
        else if (splitPropertyName.Length > 2)
        {
            string userId = splitPropertyName[2];
            string propertyType = splitPropertyName[1];
            if (propertyType == "friend_info")
            {
                // The lookup creates and stores an empty record when none exists, so any
                // friend_info path registers the friend even before a field is applied.
                FriendInfo friend = GetFriends(new UserId(userId));
                // A three-part path carries a whole object. Each field present is applied in turn,
                // and fields that are absent leave the record unchanged.
                if (splitPropertyName.Length == 3)
                {
                    if (propertyValue.HasProperty("help_info"))
                    {
                        OnGetHelpInfo(propertyValue, friend);
                    }
                    if (propertyValue.HasProperty("last_free_gift_time"))
                    {
                        OnLastFreeGiftTime(propertyValue, friend, userId);
                    }
                    if (propertyValue.HasProperty("confirmed"))
                    {
                        OnFriendConfirmed(propertyValue, friend);
                    }
                    if (propertyValue.HasProperty("last_wish_time"))
                    {
                        OnLastWishTime(propertyValue, friend);
                    }
                    if (propertyValue.HasProperty("last_wish_gift_id"))
                    {
                        OnLastWishGiftId(propertyValue, friend);
                    }
                    if (propertyValue.HasProperty("incoming_wish_time"))
                    {
                        OnIncomingWishTime(propertyValue, friend);
                    }
                    if (propertyValue.HasProperty("incoming_wish_gift_id"))
                    {
                        OnIncomingWishGiftId(propertyValue, friend);
                    }
                }

                // A four-part path carries a single field as a bare value, which is why these
                // handlers read propertyValue directly instead of by key.
                if (splitPropertyName.Length == 4)
                {
                    string partOfFriendInfoName = splitPropertyName[3];
                    if (partOfFriendInfoName == "help_info")
                    {
                        OnChangeHelpInfo(propertyValue, friend, new UserId(userId));
                    }
                    if (partOfFriendInfoName == "last_free_gift_time")
                    {
                        OnPartLastFreeGiftTime(propertyValue, friend, userId);
                    }
                    if (partOfFriendInfoName == "confirmed")
                    {
                        friend.Confirmed = propertyValue.AsBool;
                    }
                    if (partOfFriendInfoName == "last_wish_time")
                    {
                        OnPartLastWishTime(propertyValue, friend);
                    }
                    if (partOfFriendInfoName == "incoming_wish_time")
                    {
                        OnIncomingWishTime(propertyValue, friend);
                    }
                    if (partOfFriendInfoName == "incoming_wish_gift_id")
                    {
                        OnPartIncomingWishGiftId(propertyValue, friend);
                    }
                }
            }
            else if (propertyType == "friend_invite_dates")
            {
                OnFriendInviteDates(propertyValue, userId);
            }
            else if (propertyType == "item_storage")
            {
                // The last element must be an integer id, since int.Parse throws otherwise. For
                // example, a path whose elements 1 to 3 are item_storage, items and 42 updates
                // item 42.
                if (splitPropertyName.Length == 4 && splitPropertyName[2] == "items")
                {
                    int itemId = int.Parse(splitPropertyName[3]);
                    OnItemStorage(propertyValue, itemId);
                }
            }
            else if (propertyType == "gift_for_review")
            {
                OnGiftForReview(splitPropertyName, propertyValue);
            }
            else if (propertyType == "hidden_events")
            {
                HandlePathForClaw(splitPropertyName, propertyValue);
            }
        }

        // Checked apart from the branches above. A three-part battles path matches none of them
        // and still reaches Battles.Parse here.
        if (splitPropertyName.Length == 3)
        {
            string groupName = splitPropertyName[1];

            if (groupName == "battles")
            {
                OnBattles(splitPropertyName, propertyValue);
            }
        }

        // Runs after every routed event, whatever its path, until the
        // tutorial_achievement_received flag has been set to true.
        if (OnNeedAchievementsUpdate != null && !_tutorialAchievementRecieved)
        {
            OnNeedAchievementsUpdate(this);
        }
    }

    /// <summary>
    /// Battles parses the full path, then a BATTLE event is raised with zero as both its old and
    /// new values.
    /// </summary>
    private void OnBattles(string[] splitPropertyName, AJSValue propertyValue)
    {
        Battles.Parse(splitPropertyName, propertyValue);

        if (OnValueChanged != null)
            OnValueChanged(new PlayerModelEvent(this, PlayerEventType.BATTLE, 0, 0));
    }

    private void OnGiftForReview(string[] splitPropertyName, AJSValue propertyValue)
    {
        GiftForReview.HandleContextEvent(splitPropertyName, propertyValue);
    }

    /// <summary>
    /// A null value removes the item, and removing a missing id does nothing. Any other value
    /// replaces the stored item with a new DeferredItem. OnStorageChanged fires in both cases.
    /// </summary>
    private void OnItemStorage(AJSValue propertyValue, int itemId)
    {
        if(propertyValue.IsNull)
        {
            if (_itemStorage.ContainsKey(itemId))
            {
                _itemStorage.Remove(itemId);
            }
        }
        else
        {
            _itemStorage[itemId] = new DeferredItem(itemId, propertyValue);
        }

        if(OnStorageChanged != null)
        {
            OnStorageChanged(this);
        }
    }

    /// <summary>
    /// A null reference removes the friend's date, and Dictionary.Remove ignores a missing key.
    /// Otherwise the number is truncated to long, so 1500.9 is stored as 1500.
    /// </summary>
    private void OnFriendInviteDates(AJSValue propertyValue, string friendId)
    {
        if (propertyValue == null)
        {
            _friendInviteDates.Remove(friendId);
        }
        else
        {
            _friendInviteDates[friendId] = (long)propertyValue.AsNumber;
        }
    }

    private static void OnPartIncomingWishGiftId(AJSValue propertyValue, FriendInfo friend)
    {
        friend.IncomingWishGiftId = propertyValue.AsString;
    }

    private void OnPartLastWishTime(AJSValue propertyValue, FriendInfo friend)
    {
        friend.LastWishTime = (long)propertyValue.AsNumber;

        if (OnLastWishTimeChanged != null)
        {
            OnLastWishTimeChanged();
        }
    }

    /// <summary>
    /// The value is the help_info object itself. Habitat ids are optional and default to an empty
    /// list. After the friend's HelpInfo is replaced, a HelpFriendEvent with the item id is
    /// published, but only if an event dispatcher can be resolved.
    /// </summary>
    private void OnChangeHelpInfo(AJSValue propertyValue, FriendInfo friend, UserId friendId)
    {
        var itemId = propertyValue["last_help_item_id"].AsInt;
        
        var habitatIds = new List<int>();
        if (propertyValue.HasProperty("habitat_ids"))
        {
            foreach (AJSValue value in propertyValue.GetProperty("habitat_ids").ToList())
            {
                habitatIds.Add(value.AsInt);
            }
        }

        friend.Help = new HelpInfo(
            propertyValue["last_help_item_id"].AsInt,
            (long)propertyValue["last_selection_habitat_time"].AsNumber,
            habitatIds);
        
        var dispatcher = Use<IEventDispatcher>();
        if (dispatcher != null)
            dispatcher.Publish(new HelpFriendEvent(itemId, friendId));
    }

    private static void OnIncomingWishGiftId(AJSValue propertyValue, FriendInfo friend)
    {
        friend.IncomingWishGiftId = propertyValue["incoming_wish_gift_id"].AsString;
    }

    /// <summary>
    /// Handles both path forms: a bare number from a four-part path, or an object holding
    /// incoming_wish_time from a three-part path. OnIncomingWishTimeChanged is then raised with the
    /// friend's id.
    /// </summary>
    private void OnIncomingWishTime(AJSValue propertyValue, FriendInfo friend)
    {
        friend.IncomingWishTime = propertyValue.IsNumber ? (long)propertyValue.AsNumber : (long)propertyValue["incoming_wish_time"].AsNumber;

        if (OnIncomingWishTimeChanged != null)
        {
            OnIncomingWishTimeChanged(friend.UserId);
        }
    }

    private static void OnLastWishGiftId(AJSValue propertyValue, FriendInfo friend)
    {
        friend.LastWishGiftId = propertyValue["last_wish_gift_id"].AsString;
    }

    private void OnLastWishTime(AJSValue propertyValue, FriendInfo friend)
    {
        friend.LastWishTime = (long)propertyValue["last_wish_time"].AsNumber;

        if (OnLastWishTimeChanged != null)
        {
            OnLastWishTimeChanged();
        }
    }

    private static void OnFriendConfirmed(AJSValue propertyValue, FriendInfo friend)
    {
        friend.Confirmed = propertyValue["confirmed"].AsBool;
    }

    /// <summary>
    /// The three-part form reads the time from inside the friend object. OnPartLastFreeGiftTime
    /// below takes the bare number instead, and both raise the same event.
    /// </summary>
    private void OnLastFreeGiftTime(AJSValue propertyValue, FriendInfo friend, string friendId)
    {
        friend.LastFreeGiftTime = (long)propertyValue["last_free_gift_time"].AsNumber;

        if (OnLastFreeGiftTimeChanged != null)
        {
            OnLastFreeGiftTimeChanged(new UserId(friendId));
        }
    }

    private void OnPartLastFreeGiftTime(AJSValue propertyValue, FriendInfo friend, string friendId)
    {
        friend.LastFreeGiftTime = (long)propertyValue.AsNumber;

        if (OnLastFreeGiftTimeChanged != null)
        {
            OnLastFreeGiftTimeChanged(new UserId(friendId));
        }
    }

    /// <summary>
    /// Unlike OnChangeHelpInfo, this reads the nested help_info object and publishes no event.
    /// </summary>
    private static void OnGetHelpInfo(AJSValue propertyValue, FriendInfo friend)
    {
        AJSValue info = propertyValue["help_info"];
        var habitatIds = new List<int>();
        if (info.HasProperty("habitat_ids"))
        {
            foreach (AJSValue value in info.GetProperty("habitat_ids").ToList())
            {
                habitatIds.Add(value.AsInt);
            }
        }
        
        friend.Help = new HelpInfo(
            info["last_help_item_id"].AsInt,
            (long)info["last_selection_habitat_time"].AsNumber,
            habitatIds);
    }

    /// <summary>
    /// Creates and stores a record for an unknown id. Unlike GetFriendInfo, it has no empty-id
    /// case.
    /// </summary>
    private FriendInfo GetFriends(UserId friendId)
    {
        if (!_friendInfos.ContainsKey(friendId))
        {
            var friend = new FriendInfo(friendId, Container);
            _friendInfos[friendId] = friend;
        }

        FriendInfo result = _friendInfos[friendId];

        return result;
    }

    private void OnSentGifts(AJSValue propertyValue)
    {
        // Replaces the whole dictionary, so gift types missing from the new value drop out.
        // OnSentGiftsUpdated is not raised here.
        SentGifts = ParseSentGifts(propertyValue);
    }

    /// <summary>
    /// Rebuilds the team from the list. AddToBattleTeam skips repeats, so [3, 5, 3] becomes [3, 5].
    /// OnTeamChanged fires even when the list is empty.
    /// </summary>
    private void OnBattleTeam(AJSValue propertyValue)
    {
        BattleTeam.Clear();
        foreach (AJSValue value in propertyValue.ToList())
        {
            AddToBattleTeam(value.AsInt);
        }

        if (OnTeamChanged != null)
        {
            OnTeamChanged();
        }
    }

    private void OnTournament(AJSValue propertyValue)
    {
        Tournament.Parse(propertyValue);
    }

    private void OnLeague(AJSValue propertyValue)
    {
        League.Parse(propertyValue);
    }

    /// <summary>
    /// Each resource is set through SetResource, which skips unchanged values and raises nothing
    /// itself. One ESSENCES event follows the whole batch. Convert.ToInt64 rounds to the nearest
    /// integer, with ties going to the even value, so 2.5 gives 2 and 2.7 gives 3.
    /// </summary>
    private void OnResources(AJSValue propertyValue)
    {
        foreach (string key in propertyValue.GetPropertyNames())
        {
            SetResource(key, Convert.ToInt64(propertyValue[key].AsNumber));
        }
        if (OnValueChanged != null)
            OnValueChanged(new PlayerModelEvent(this, PlayerEventType.ESSENCES, 0, 0));
    }

    /// <summary>
    /// Each item with a true value is reported to the social report manager with 100. Items with
    /// false are skipped.
    /// </summary>
    private void OnAchievements(AJSValue propertyValue)
    {
        foreach (AJSValue item in propertyValue.ToList())
        {
            AJSValue achievementKeyValue = item.GetProperty("key");
            bool returnedValue = item.GetProperty("value").AsBool;
            if (returnedValue)
            {
                Use<ISocialReportManager>().AddAchievementToReport(achievementKeyValue.AsString, 100);
            }
        }
    }

    /// <summary>
    /// Energy fields are passed to the energy model with their own name. total_exp and dragons are
    /// truncated to long, and any other name goes to SetValue after rounding.
    /// </summary>
    private void OnAnyNumberEvent(AJSValue propertyValue, string eventName)
    {
        if (eventName == "total_exp")
        {
            TotalExp = (long)propertyValue.AsNumber;
        }
        else if (eventName == "dragons")
        {
            DragonCount = (long)propertyValue.AsNumber;
        }
        else if (eventName == "energy")
        {
            EnergyModel.HandleContext(propertyValue, "energy");
        }
        else if (eventName == "max_energy")
        {
            EnergyModel.HandleContext(propertyValue, "max_energy");
        }
        else if (eventName == "last_energy_update_time")
        {
            EnergyModel.HandleContext(propertyValue, "last_energy_update_time");
        }
        else if (eventName == "is_app_user")
        {
            IsAppUser = propertyValue.AsBool;
        }
        else
        {
            SetValue(eventName, Convert.ToInt64(propertyValue.AsNumber));
        }
    }

    private void OnIsAppUser(AJSValue propertyValue)
    {
        IsAppUser = propertyValue.AsBool;
    }

    /// <summary>
    /// Both timestamps are optional and keep their old value when absent. OnNewsTimestampChanged
    /// fires either way.
    /// </summary>
    private void OnNews(AJSValue propertyValue)
    {
        if (propertyValue.HasProperty("last_time_news_seen"))
        {
            LastTimeNewsSeen = (long)propertyValue["last_time_news_seen"].AsNumber;
        }
        if (propertyValue.HasProperty("last_seen_timestamp"))
        {
            LastSeenBannerTimestamp = (long)propertyValue["last_seen_timestamp"].AsNumber;
        }
        if (OnNewsTimestampChanged != null)
        {
            OnNewsTimestampChanged();
        }
    }

    private void OnSocialId(AJSValue propertyValue)
    {
        // The id is stored and handed to SocialManager as the map owner.
        _playerId = propertyValue.AsString;
        SocialManager.Instance.ApplyMapOwner(_playerId);
    }

    private void OnHasFirstTimeGameCenterReward(AJSValue propertyValue)
    {
        HasFirstTimeGameCenterReward = propertyValue.AsBool;
    }

    private void OnFreeGifts(AJSValue propertyValue)
    {
        // Only timer_start is read from the object; TimeTillNextFreeGift counts from it.
        _totalGiftsTimerStart = (long)propertyValue["timer_start"].AsNumber;

        if (OnFreeGiftsChanged != null)
        {
            OnFreeGiftsChanged();
        }
    }

    private void OnHasFormedTeam(AJSValue propertyValue)
    {
        HasFirstTimeFormedDragonTeam = propertyValue.AsBool;
    }

    private void OnFirstTimeFacebookReward(AJSValue propertyValue)
    {
        DebugLogs.D.Log("Social", "HasFirstTimeFacebookReward - " + propertyValue.AsBool);
        HasFirstTimeFacebookReward = propertyValue.AsBool;
    }

    private void OnResourceStorageLevel(AJSValue propertyValue)
    {
        ResourceStorageLevel = propertyValue.AsInt;
    }

    private void OnName(AJSValue propertyValue)
    {
        // A string value is Base64-decoded. Any other value, null included, gives an empty name.
        Name = propertyValue.IsString ? ToolHelper.Base64Decode(propertyValue.AsString) : string.Empty;
    }

    private void OnTutorialAchievementReceived(AJSValue propertyValue)
    {
        _tutorialAchievementRecieved = propertyValue.AsBool;
    }

    /// <summary>
    /// Handles hidden event paths. Three parts add or remove a whole event, and more than three
    /// update one field of an event already stored. Ids not stored are ignored.
    /// </summary>
    private void HandlePathForClaw(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName.Length <= 2)
        {
            return;
        }

        string varId = splitPropertyName[2];
        if (splitPropertyName.Length > 3)
        {
            if (!_hiddenEvents.ContainsKey(varId))
            {
                return;
            }

            HiddenEventModel model = _hiddenEvents[varId];
            var clawEvent = (ClawEventModel) model;

            // When a claw is marked used, it is taken off the tick controller, so its time range
            // stops being tracked.
            if (splitPropertyName[3] == "claw_used" && model is ClawEventModel)
            {
                clawEvent.IsUsed = propertyValue.AsBool;
                if (clawEvent.IsUsed)
                {
                    DebugLogs.D.Log("Common", string.Format("PlayerModel: Claw '{0}' has been used", clawEvent.TypeId));
                    Use<ITickController>().UnregisterTimeRanged(clawEvent);
                }
            }

            if (splitPropertyName[3] == "claw_kind")
            {
                clawEvent.TryParse(propertyValue);
            }
        }
        else
        {

            // A null value removes the event. Only models that implement ITimeRanged are
            // unregistered from the tick controller.
            if (propertyValue.IsNull)
            {
                if (!_hiddenEvents.ContainsKey(varId))
                {
                    return;
                }

                HiddenEventModel model = _hiddenEvents[varId];
                _hiddenEvents.Remove(varId);
                if (model is ITimeRanged)
                {
                    Use<ITickController>().UnregisterTimeRanged((ITimeRanged)model);

                    DebugLogs.D.Log("Common", string.Format("PlayerModel: Hidden model '{0}' has been removed", model.TypeId));
                }
                return;
            }

            // The type_id must exist in the hidden event table, or the event is ignored. Only claw
            // definitions create a model here, and each new claw is registered with the tick
            // controller.
            string eventName = propertyValue["type_id"].AsString;

            if (!Locator.Def.HiddenEventTable.HiddenEvents.ContainsKey(eventName))
            {
                return;
            }

            HiddenEventDefinition def = Locator.Def.HiddenEventTable.HiddenEvents[eventName];

            if (def is ClawEventDefinition)
            {
                var clawEvent = new ClawEventModel(propertyValue, (ClawEventDefinition)def);
                _hiddenEvents[varId] = clawEvent;
                Use<ITickController>().RegisterTimeRanged(clawEvent);

                DebugLogs.D.Log("Common", string.Format("PlayerModel: Claw '{0}' has been added", clawEvent.TypeId));
            }
        }
    }

    /// <summary>
    /// Builds a dictionary from gift type to count, one entry per property of the value.
    /// Dictionary.Add throws if a key repeats.
    /// </summary>
    public Dictionary<string, int> ParseSentGifts(AJSValue value)
    {
        var sentGifts = new Dictionary<string, int>();

        foreach (string typeId in value.GetPropertyNames())
        {
            sentGifts.Add(typeId, value[typeId].AsInt);
        }

        return sentGifts;
    }

    /// <summary>
    /// Detaches and stops the quest timer before dropping it, clears invite dates, disposes every
    /// unused gift before emptying the proxy, and re-arms the first-level guard.
    /// </summary>
    public void Reset()
    {
        if (_dragonQuestTimer != null)
        {
            _dragonQuestTimer.OnTimeIsUp -= TimeIsUpHandler;
            _dragonQuestTimer.Stop();
        }
        _dragonQuestTimer = null;

        _friendInviteDates.Clear();

        foreach (var gift in UnusedGifts)
        {
            gift.Dispose();
        }
        UnusedGifts.Clear();

        _levelInitialized = false;
    }

    /// <summary>
    /// The key is the prefixed social user id. A user with no recorded invite gives 0.
    /// </summary>
    public long GetFriendInviteDate(UserInfo user)
    {
        string id = user.GetPrefixedSocialUserId();
        return _friendInviteDates.ContainsKey(id) ? _friendInviteDates[id] : 0;
    }

    public bool CheckDragonIsInTeam(int dragonId)
    {
        return BattleTeam != null && BattleTeam.Exists(x => x == dragonId);
    }

    /// <summary>
    /// Defaults to the battle dragons in the global pool. Dragons below the required level are left
    /// out, and the remaining ids are sent as the DLFUpdateDragonTeam action. BattleTeam is not
    /// changed here; it is rebuilt when a battle_team event reaches OnBattleTeam.
    /// </summary>
    public void UpdateBattleTeam(DragonObjectModel[] dragonsObjectModels = null)
    {
        DragonObjectModel[] dom = dragonsObjectModels ?? Locator.GlobalModel.ModelsPool.BattleDragons;
        var battleList = new List<int>();

        foreach (var model in dom)
        {
            if (model.Level >= Locator.Def.DLFCommonDefinition.DragonLevelForBattleRequire)
            {
                battleList.Add(model.ItemId);
            }
        }

        Locator.SharedController.OnActionAfterBatch("DLFUpdateDragonTeam", new Dictionary<string, object>()
                {
                    {"selectedDragons" , battleList},
                });
    }

    public void UpdateSentGifts()
    {
        // Pulls the counts from the shared logic query instead of from a context event, then
        // notifies listeners.
        SentGifts = Use<ISharedLogicQuery>().Player.GetSentGifts();
        OnSentGiftsUpdated();
    }

    /// <summary>
    /// An empty id gives a fresh record that is not stored. Any other id is created on first
    /// request and the same record is returned after that.
    /// </summary>
    public FriendInfo GetFriendInfo(UserId hybridId)
    {
        if (hybridId.IsEmpty)
        {
            var result = new FriendInfo(hybridId, Container);
            return result;
        }

        if (!_friendInfos.ContainsKey(hybridId))
        {
            var friend = new FriendInfo(hybridId, Container);
            _friendInfos[hybridId] = friend;
        }

        return _friendInfos[hybridId];
    }

    /// <summary>
    /// Returns progress as a fraction of the current level's requirement. For example, 50
    /// experience against a requirement of 200 gives 0.25. A null table gives 0, max level gives 1,
    /// and experience of 0 or less gives 0.
    /// </summary>
    public float GetExpForCurrentLevel(LevelTableDefinition definition)
    {
        if (definition == null)
        {
            return 0f;
        }
        if (Level >= definition.MaxLevel)
        {
            return 1f;
        }
        if (Experience <= 0)
        {
            return 0;
        }

        float currentRequire = definition[Level].Experience;
        // The long is divided by a float, so a zero requirement gives infinity instead of
        // throwing.
        float result = Experience / currentRequire;
        return result;
    }

    /// <summary>
    /// At max level it shows the level label. Otherwise it shows the experience still needed and
    /// the next level: a requirement of 200 with 50 earned gives 150 toward Level + 1.
    /// </summary>
    public string GetHint(LevelTableDefinition definition)
    {
        if (Level >= definition.MaxLevel)
        {
            return Locale.Instance.GetString("level_label", Level);
        }
        else
        {
            long toNextLevel = definition[Level].Experience - Experience;
            return Locale.Instance.GetString("experience_label", ToolHelper.StringifyValue(toNextLevel), Level + 1);
        }
    }

    /// <summary>
    /// An unchanged resource is skipped. A new value is written to both stores so that cost checks
    /// against _playerValues include resources.
    /// </summary>
    private void SetResource(string name, long value)
    {
        if (_playerResources[name] == value)
        {
            return;
        }
        _playerResources[name] = value;
        _playerValues[name] = value;
    }

    private void AddToBattleTeam(int dragonId)
    {
        if (BattleTeam.IndexOf(dragonId) == -1)
        {
            BattleTeam.Add(dragonId);
        }
    }

    /// <summary>
    /// Returns early only when the value is unchanged and not zero. Writing 0 over 0 still stores
    /// it and raises an event with old and new both 0.
    /// </summary>
    private void SetValue(string name, long value, PlayerEventType type)
    {
        long oldValue = _playerValues.Get(name);
        if (oldValue == value && value != 0)
        {
            return;
        }
        _playerValues.Set(name, value);
        if (OnValueChanged != null)
        {
            OnValueChanged(new PlayerModelEvent(this, type, oldValue, value));
        }
    }

    /// <summary>
    /// Names without a case are ignored. Each listed name maps to its own event type.
    /// </summary>
    private void SetValue(string name, long value)
    {
        switch (name)
        {
            case "level":
                int oldLevel = Level;
                SetValue(name, value, PlayerEventType.LEVEL);
                // On the local map, every level write starts a new quest timer whose expiry leads
                // to CalculateNextDragonQuest.
                if (SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP)
                {
                    _dragonQuestTimer = Timer.Create<DummyTimer>();
                    _dragonQuestTimer.OnTimeIsUp += TimeIsUpHandler;
                    _dragonQuestTimer.SetTime(0.1f, 0f);
                }
                Use<IActiveEventsHolder>().UpdateCurrentEvents();

                // The first level write after construction, Reset or Clear only arms the guard.
                // Later writes that change the level show the dialog, send tracking events and
                // raise OnLevelUp.
                if (!_levelInitialized)
                {
                    _levelInitialized = true;
                }
                else if (Level != oldLevel)
                {
                    // The level is copied into a local so the queued dialog gets the value at this
                    // moment and not a later one.
                    int level = Level;

                    GuiManager.I.ShowDialog<DialogLevelUpMediator>(null, null, ShowMethod.Queued, (_dialog) =>
                    {
                        _dialog.Init(level, oldLevel);
                    });

                    EventTracker.SendLevelUpEvent((int)value);
                    // Buckets the level into tens: level 23 gives ceil(2.3) = 3, so the range is
                    // 21..30. Level 30 also gives 21..30, and level 1 gives 1..10.
                    int startRange = (Mathf.CeilToInt(value / 10f) * 10) - 9;
                    int endRange = Mathf.CeilToInt(value / 10f) * 10;
                    UserEventLog.LogEvent(UserEventType.level_up, value, "level_up", startRange + ".." + endRange);

                    if (OnLevelUp != null)
                        OnLevelUp.Invoke();

                    Use<IMarketNewLabelHandler>().HandleOnLevelUp();
                }
                break;
            case "exp":
                SetValue(name, value, PlayerEventType.EXPERIENCE);
                break;
            case "food":
                SetValue(name, value, PlayerEventType.FOOD);
                break;
            case "game_balance":
                SetValue(name, value, PlayerEventType.GAME_BALANCE);
                break;
            case "real_balance":
                SetValue(name, value, PlayerEventType.REAL_BALANCE);
                break;
        }
    }

    /// <summary>
    /// Detaches and stops the timer so it fires once. While the shared controller is executing, the
    /// quest calculation is deferred until event processing completes; otherwise it runs at once.
    /// </summary>
    private void TimeIsUpHandler(Timer source)
    {
        source.OnTimeIsUp -= TimeIsUpHandler;
        source.Stop();

        if (Use<ISharedController>().Executing)
        {
            Use<ISharedController>().OnEventProcessingComplete += CalculateNextDragonQuest;
        }
        else
        {
            CalculateNextDragonQuest();
        }
    }

    /// <summary>
    /// Unsubscribes itself first, so a deferred call runs once. The optional parameters let it
    /// serve both as the completion handler and as a direct call.
    /// </summary>
    private void CalculateNextDragonQuest(string _name = null, Dictionary<string, object> _params = null)
    {
        Use<ISharedController>().OnEventProcessingComplete -= CalculateNextDragonQuest;
        Use<ISharedController>().OnAction("calculate_next_dragon_quest", new Dictionary<string, object>(), false);
    }

    /// <summary>
    /// A definition that is not upgradable is refused, and one with no restrictions is allowed.
    /// Otherwise the minimum level must exist and be strictly below the player's level: a minimum
    /// of 5 allows level 6 but not level 5.
    /// </summary>
    public bool CanUpgrade(MapObjectDefinition definition)
    {
        if (!definition.Upgradable)
        {
            return false;
        }
        if (definition.Restrictions == null)
        {
            return true;
        }
        return definition.Restrictions.MinAvailableLevel != null && definition.Restrictions.MinAvailableLevel.Value < Level;
    }

    public bool CanBuy(GameCurrency cost)
    {
        // Compares the cost against the whole value store, resources included.
        return _playerValues >= cost;
    }

    public GameCurrency GetCostDifference(GameCurrency cost)
    {
        return _playerValues - cost;
    }

    /// <summary>
    /// Throws on the player's own map. Elsewhere it returns the map owner's record, creating it if
    /// needed.
    /// </summary>
    public FriendInfo CurrentFriendInfo
    {
        get
        {
            if (SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP)
            {
                throw new Exception("Trying to get current friend info on player's map");
            }
            return GetFriendInfo(SocialManager.Instance.MapOwnerId);
        }
    }

    public int TotalGiftsRemaining
    {
        get
        {
            return Use<ISharedLogicQuery>().Player.GetFreeGiftsLeft();
        }
    }

    public long TimeTillNextFreeGift
    {
        get
        {
            // Adds 24*60*60*1000 = 86,400,000 to the timer start and subtracts the current time.
            // With a start of 1,000,000 and a current time of 50,000,000 this gives 37,400,000,
            // and the result turns negative once that span has passed.
            return _totalGiftsTimerStart + 24 * 60 * 60 * 1000 - (long)Use<ITimeProvider>().GetTime();
        }
    }

    /// <summary>
    /// Unknown friends give false without creating a record.
    /// </summary>
    public bool IsFriendWishesGift(UserId friendId, string giftId)
    {
        if (_friendInfos.ContainsKey(friendId))
        {
            return _friendInfos[friendId].IncomingWishGiftId == giftId;
        }
        return false;
    }

    public Dictionary<UserId, FriendInfo> FriendInfos
    {
        get { return _friendInfos; }
    }

    /// <summary>
    /// A received gift raises both OnGiftReceived and OnReceivedGiftChanged. Using a gift raises
    /// only the latter.
    /// </summary>
    void AddUnusedGiftHandler(UnusedGiftInfo giftInfo)
    {
        if (OnGiftReceived != null)
        {
            OnGiftReceived();
        }
        if (OnReceivedGiftChanged != null)
        {
            OnReceivedGiftChanged();
        }
    }

    void UseReceivedGiftHandler(UnusedGiftInfo gift)
    {
        if (OnReceivedGiftChanged != null)
        {
            OnReceivedGiftChanged();
        }
    }

#region IClearable

    /// <summary>
    /// Empties the stores, collections and flags and re-arms the first-level guard. Unlike Reset,
    /// it leaves the quest timer alone and clears unused gifts without disposing them.
    /// </summary>
    public void Clear()
    {
        _itemStorage.Clear();
        _hiddenEvents.Clear();
        _playerResources.Clear();
        _playerValues.Clear();
        _friendInfos.Clear();
        _friendInviteDates.Clear();
        _levelInitialized = false;
        _playerId = null; 
        _totalGiftsTimerStart = 0;
        _tutorialAchievementRecieved = false;
        HasFirstTimeGameCenterReward = false;
        HasFirstTimeFacebookReward = false;
        HasFirstTimeFormedDragonTeam = false;
        ResourceStorageLevel = 0;
        Name = null; 
        TotalExp = 0;
        DragonCount = 0;
        LastSeenBannerTimestamp = 0;
        LastTimeNewsSeen = 0;
        UnusedGifts.Clear();
        BattleTeam.Clear();
        SentGifts.Clear();
        IsAppUser = false;
        Battles.Clear();
    }
#endregion
}
