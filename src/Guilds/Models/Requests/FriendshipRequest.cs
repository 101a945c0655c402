/*
 * Friendship request from `InvitorId` to `InviteeId` tied to the inviting guild, with its current
 * `RequestState`.
 */
namespace Guilds.Models.Requests
{
    public class FriendshipRequest : Request
    {
        public SId<Guild> InvitingGuildId { get; set; }
        public UserId InvitorId { get; set; }
        public UserId InviteeId { get; set; }
        public RequestState State { get; set; }
    }
}
