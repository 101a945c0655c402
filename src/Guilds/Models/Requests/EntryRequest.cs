/*
 * A player's request to enter the guild in `EntryGuildId`, with its `RequestState` and the member
 * id in `SeizedByMemberId`.
 */
namespace Guilds.Models.Requests
{
    public class EntryRequest : Request
    {
        public SId<Guild> EntryGuildId { get; set; }
        public RequestState State { get; set; }
        public UserId SeizedByMemberId { get; set; }
    }
}
