/// <summary>
/// Social settings: whether social network support is off or on where supported, whether leaders
/// are compared by token count or experience, and the reasons a stream post can have.
/// </summary>
public enum SocialNetworkSupport
{
    Disable,
    EnableIfSupported
}

public enum LeadersCompareType
{
    TOKEN_COUNT,
    EXPERIENCE
}

public enum StreamReason
{
    GET_RESOURCE,
    WIN_FIGHT,
    COMPLETE_LEAGUE,
    COMPLETE_TOURNAMENT,
    COMPLETE_BREEDING,
    SEND_GIFT,
    GET_DRAGON,
    UPGRADE_DRAGON,
    GET_FOOD,
    GET_ESSENCE,
    COMPLETE_DRAGON_QUEST,
    UP_LEVEL,
    COMPLETE_QUEST,
    GET_ACHIEVEMENT,
    BUY_BUILDING,
    COMPLETE_BUILDING,
    CLEAR_OBSTACLE,
    LEARN_SKILL,
    STREAM_TOKENS_COUNT,
    STREAM_DRAGON_TOKENS_COUNT,
    SEND_WISH
}
