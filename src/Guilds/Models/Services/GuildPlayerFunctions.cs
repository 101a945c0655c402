/*
 * Arguments for sending a friendship request to a user, and for answering one by message id with a
 * `RequestState` and guild statistics.
 */
namespace Guilds.Models.Services
{
    public class FriendshipRequestArguments : ServiceArguments
    {
        public UserId InviteeId { get; set; }
    }

    public class FriendshipResponseArguments : ServiceArguments
    {
        public Id<Messages.Message> MessageId { get; set; }
        public Requests.RequestState State { get; set; }
        public StatisticsInfo StatisticsInfo { get; set; }
    }
}
