/*
 * Contract for the player's state: identity, level and experience, currencies and storage, dragon
 * battle team, gifts, friends, and league, tournament and energy models. Change notifications come
 * through events, several of which carry the affected user id. The interface also inherits the
 * tickable-parameter source, notification, clear and reset contracts. Query methods check
 * affordability, upgrades and team membership against definitions and costs.
 */
using System;
using System.Collections.Generic;
using Guilds.Models;
using Guilds.Parsing;

public interface IPlayerModel : ITickableParametersSource, IDataCenterModel, INotifyingEntity, IClearable, IResettable
{
    event Action<IPlayerModel> OnNeedAchievementsUpdate;
    /// <summary>
    /// General change event carrying a PlayerModelEvent, alongside the narrower events around it.
    /// </summary>
    event Action<PlayerModelEvent> OnValueChanged;
    event Action<IPlayerModel> OnStorageChanged;
    event Action OnNewsTimestampChanged;
    event Action OnReceivedGiftChanged;
    event Action OnFreeGiftsChanged;
    /// <summary>
    /// Carries the UserId the free-gift time change applies to, as the incoming-wish event below
    /// also does.
    /// </summary>
    event Action<UserId> OnLastFreeGiftTimeChanged;
    event Action OnLastWishTimeChanged;
    event Action OnGiftReceived;
    event Action OnTeamChanged;
    event Action OnLevelUp;
    event Action OnSentGiftsUpdated;
    event Action<UserId> OnIncomingWishTimeChanged;

    ServiceInfoProxy<UnusedGiftInfo> UnusedGifts { get; }
    bool HasFirstTimeGameCenterReward { get; }
    bool HasFirstTimeFacebookReward { get; }
    bool HasFirstTimeFormedDragonTeam { get; }
    int ResourceStorageLevel { get; }
    string Name { get; }
    long TotalExp { get; }
    long DragonCount { get; }
    OptionsModel OptionsModel { get; }
    long LastSeenBannerTimestamp { get; }
    long LastTimeNewsSeen { get; }
    GiftForReviewModel GiftForReview { get; }
    List<int> BattleTeam { get; }
    Dictionary<string, int> SentGifts { get; }
    bool IsAppUser { get; }
    ICollection<DeferredItem> StorageItems { get; }
    bool HasTeam { get; }
    GameCurrency PlayerValues { get; }
    GameCurrency Resources { get; }
    int Level { get; }
    long Experience { get; }
    long Food { get; }
    long GameBalance { get; }
    long RealBalance { get; }
    Dictionary<string, HiddenEventModel> HiddenEvents { get; }
    Battles Battles { get; }
    DLFEnergyModel EnergyModel { get; }
    DLFLeagueModel League { get; }
    DLFTournament Tournament { get; }
    MonthDailyReward.MonthDailyRewardModel MonthDailyRewardModel { get; }
    FriendInfo CurrentFriendInfo { get; }
    int TotalGiftsRemaining { get; }
    long TimeTillNextFreeGift { get; }
    Dictionary<UserId, FriendInfo> FriendInfos { get; }

    bool CheckDragonIsInTeam(int dragonId);
    long CountResources();
    /// <summary>
    /// Builds a string-to-int dictionary from an AJSValue, the same shape as SentGifts.
    /// </summary>
    Dictionary<string, int> ParseSentGifts(AJSValue value);
    long GetFriendInviteDate(UserInfo user);
    /// <summary>
    /// The dragon array defaults to null, so callers may update the team without passing any
    /// models.
    /// </summary>
    void UpdateBattleTeam(DragonObjectModel[] dragonsObjectModels = null);
    void UpdateSentGifts();
    FriendInfo GetFriendInfo(UserId hybridId);
    float GetExpForCurrentLevel(LevelTableDefinition definition);
    string GetHint(LevelTableDefinition definition);
    bool CanUpgrade(MapObjectDefinition definition);
    /// <summary>
    /// CanBuy and GetCostDifference take the same GameCurrency cost, so affordability and the
    /// shortfall are computed against one value.
    /// </summary>
    bool CanBuy(GameCurrency cost);
    GameCurrency GetCostDifference(GameCurrency cost);
    bool IsFriendWishesGift(UserId friendId, string giftId);
    /// <summary>
    /// Invite dates keyed by string, separate from GetFriendInviteDate, which takes a UserInfo.
    /// </summary>
    Dictionary<string, long> FriendInviteDates { get; }
}
