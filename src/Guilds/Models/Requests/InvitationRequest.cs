/*
 * Invitation from `InvitorId` to `InviteeId` to join `InvitingGuildId`, with its current
 * `RequestState`.
 */
namespace Guilds.Models.Requests
{
    public class InvitationRequest : Request
    {
        public SId<Guild> InvitingGuildId { get; set; }
        public UserId InvitorId { get; set; }
        public UserId InviteeId { get; set; }
        public RequestState State { get; set; }
    }
}
