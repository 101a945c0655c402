/*
 * Arguments for messaging and moderation commands, plus `StatisticsInfo`, a snapshot of a guild's
 * id, type and level that several commands attach.
 */
namespace Guilds.Models.Services
{
    public class SendPrivateMessageArguments : ServiceArguments
    {
        public UserId SenderId { get; set; }
        public UserId RecieverId { get; set; }
        public Messages.Message Message { get; set; }
        public StatisticsInfo StatisticsInfo { get; set; }
    }

    public class StatisticsInfo
    {
        public StatisticsInfo()
        {
        }
        
        /// <summary>
        /// With a null `guildInfo`, every field keeps its default: `GuildId` holds a null value and
        /// `GuildLevel` is 0.
        /// </summary>
        public StatisticsInfo(IGuildInfo guildInfo)
        {
            if (guildInfo != null)
            {
                GuildId = guildInfo.GuildId;
                GuildType = guildInfo.GuildType;
                GuildLevel = guildInfo.Level;
            }
        }

        public SId<Guild> GuildId { get; set; }
        public GuildType GuildType { get; set; }
        public int GuildLevel { get; set; }
    }

    /// <summary>
    /// Shared messages target a guild by id rather than a single receiver.
    /// </summary>
    public class SendSharedMessageArguments : ServiceArguments
    {
        public UserId SenderId { get; set; }
        public SId<Guild> RecievingGuildId { get; set; }
        public Messages.Message Message { get; set; }
    }


    public class AnnouncementAddArguments : ServiceArguments
    {
        public string Text { get; set; }
    }

    public class AnnouncementDeleteArguments : ServiceArguments
    {
        public int AnnouncementId { get; set; }
    }

    public class MutingArguments : ServiceArguments
    {
        public UserId UserId { get; set; }
        public bool IsMuted { get; set; }
    }

    /// <summary>
    /// Same fields as `KickedPrivateMessage`: the kicked user, the other user and the guild.
    /// </summary>
    public class KickingArguments : ServiceArguments
    {
        public UserId KickedId { get; set; }
        public UserId SeizedById { get; set; }
        public SId<Guild> GuildId { get; set; }
    }
}
