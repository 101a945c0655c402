/*
 * Holds a user's social and game profile, with SerializedName attributes giving the serialized
 * keys for the marked properties. Loaded starts as true. Two helpers compute the time left before
 * a friend can be invited again and build a social id prefixed with the network code.
 */
using Guilds.Models;
using Guilds.Parsing;
using System.Collections.Generic;

public class UserInfo : IDelayedLoadable, INotifyingEntity
{
    public UserInfo()
    {
        Loaded = true;
    }

    #region properties

    public SocialNetwork SocialNetwork { get; set; }
    public bool IsPlayingGame { get; set; }
    [SerializedName("level")] public int Level { get; set; }
    public SocialLinkId SocialLinkId { get; set; }
    public UserId UserId { get; set; }
    [SerializedName("name")] public string UserName { get; set; }
    public string PhotoUrl { get; set; }

    [SerializedName("exp")]
    public long Experience { get; set; }

    [SerializedName("dragons")]
    public long DragonCount { get; set; }

    [SerializedName("tokens_count")]
    public long TokenCount { get; set; }

    [SerializedName("battle_points")]
    public long BattlePoints { get; set; }

    [SerializedName("tournament_id")]
    public long TournamentId { get; set; }

    [SerializedName("tokens_time")]
    public long TokensTime { get; set; }

    #endregion

    #region SId properties

    [SerializedName("guild_id")]
    public SId<GuildInfo> GuildId { get; set; }

    #endregion

    public long InviteTimeRemain(IPlayerModel player, CommonDataDefinition commonData)
    {
        var lastInviteTime = player.GetFriendInviteDate(this);

        return TimeRamaindFrom(commonData, lastInviteTime);
    }

    /// <summary>
    /// The remaining wait is the invite interval minus the time since the last invite, floored at
    /// 0: with an interval of 3600, now at 10000 and the last invite at 7000, it returns 600; with
    /// the last invite at 2000, it returns 0.
    /// </summary>
    public static long TimeRamaindFrom(CommonDataDefinition commonData, long lastInviteTime)
    {
        long current = (long)TimeProvider.Instance.GetTime();
        var friendInviteInterval = commonData.FriendInviteInterval;
        var timeRemaind = friendInviteInterval - (current - lastInviteTime);

        return timeRemaind < 0 ? 0 : timeRemaind;
    }

    public string GetPrefixedSocialUserId()
    {
        return GetPrefixedSocialUserId(SocialNetwork, SocialLinkId.Id);
    }

    /// <summary>
    /// Joins the network code and user id with a colon, so code "ab" and id "42" give "ab:42".
    /// </summary>
    public static string GetPrefixedSocialUserId(SocialNetwork _socialType, string _userId)
    {
        return _socialType.Code + ":" + _userId;
    }

    #region IDelayedLoadable implementation

    public bool Loaded { get; set; }

    #endregion

    #region INotifyingEntity

    public Dictionary<string, string> Links { get; set; }

    #endregion

    public GuildMemberInfo GuildMemberInfo { get; set; }
    public GuildInfo GuildInfo { get; set; }
}
