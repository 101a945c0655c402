/*
 * Pairs a user with a list position and an optional guild member record. Role and helps prefer the
 * member record, then the user's GuildMemberInfo, then defaults.
 */
using Guilds.Models;

public class MemberData
{
    public MemberData(UserInfo userInfo, int order, GuildMember guildMember)
    {
        UserInfo = userInfo;
        Order = order;
        GuildMember = guildMember;
    }

    public UserInfo UserInfo { get; private set; }
    public int Order { get; set; }
    public GuildMember GuildMember { get; set; }

    public GuildRole Role
    {
        get
        {
            if (GuildMember != null)
            {
                return GuildMember.GuildRole;
            }
            // With neither source, the user is treated as a plain GuildMember.
            return UserInfo.GuildMemberInfo != null ? UserInfo.GuildMemberInfo.GuildRole : GuildRole.GuildMember;
        }
    }

    public int HelpsCount
    {
        get
        {
            if (GuildMember != null)
            {
                return GuildMember.HelpsCount;
            }
            // For example, with no member record and no GuildMemberInfo, the result is 0.
            return UserInfo.GuildMemberInfo != null ? UserInfo.GuildMemberInfo.HelpsCount : 0;
        }
    }
}
