/// <summary>
/// Notification kinds, NONE being zero: completions, full habitat, messages, gifts, news, arrivals,
/// ready rewards.
/// </summary>
public enum NotificationType
{
    NONE,
    SELECTION_COMPLETE,
    EGG_COMPLETE,
    HABITAT_FULL,
    BUILDING_COMPLETE,
    REFERAL_MESSAGE,
    NONDISCONNECTABLE_REFERAL_MESSAGE,
    GIFT_RECEIVED,
    NEWS_RECEIVED,
    ISLAND_ARRIVED,
    DailyRewardReady,
    DailyRewardGoingDissapear,
    FreeEnergyReady,
    FreeRealReady
}
