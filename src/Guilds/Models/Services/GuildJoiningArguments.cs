/*
 * Arguments for the ways into a guild. `GuildEnterArguments` groups the incomer, the inviting
 * guild and the `EntryWay`. It is the base for joining an open guild and for answering entry and
 * invitation requests. Asking to enter and sending an invitation derive directly from
 * `ServiceArguments` and lack those fields. Responses refer to the request message by `MessageId`
 * and carry the chosen `RequestState`.
 */
namespace Guilds.Models.Services
{
    public abstract class GuildEnterArguments : ServiceArguments
    {
        protected GuildEnterArguments()
        {
        }

        public UserId IncomerId { get; set; }
        public SId<Guild> InvitingGuildId { get; set; }
        public EntryWay EntryWay { get; set; }
    }

    public class JoinOpenGuildArguments : GuildEnterArguments
    {
        /// <summary>
        /// Carries the guild's id, type and level as captured by `StatisticsInfo`.
        /// </summary>
        public StatisticsInfo StatisticsInfo { get; set; }
    }

    public class EntryRequestArguments : ServiceArguments
    {
        public SId<Guild> EntryGuildId { get; set; }
        public StatisticsInfo StatisticsInfo { get; set; }
    }

    public class EntryResponseArguments : GuildEnterArguments
    {
        public Id<Messages.Message> MessageId { get; set; }
        public Requests.RequestState State { get; set; }
        /// <summary>
        /// Carries the full `EntryRequest` alongside the message id and the answer.
        /// </summary>
        public Requests.EntryRequest EntryRequest { get; set; }
    }

    public class InvitationRequestArguments : ServiceArguments
    {
        public UserId InviteeId { get; set; }
        public ScreenName ScreenName { get; set; }
    }

    public class InvitationResponseArguments : GuildEnterArguments
    {
        public Id<Messages.Message> MessageId { get; set; }
        public Requests.RequestState State { get; set; }
        public StatisticsInfo StatisticsInfo { get; set; }
    }
}
