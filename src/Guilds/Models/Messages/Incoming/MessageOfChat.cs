using Assets.Scripts.Gui.Dialog;

namespace Guilds.Models.Messages.Incoming
{
    /// <summary>
    /// Messages delivered to a single player. They cover entry, friendship and invitation requests
    /// and their responses, and notices of being kicked, of leaving, or of a role change. Their
    /// namespace is exactly the prefix that `Message.IsIncomingMessage` checks, so moving these
    /// classes elsewhere would reclassify them as chat messages. Each request and response pair
    /// carries the same request type, whose `State` field records the outcome.
    /// </summary>
    [TypeMap(typeof(EntryMineMessageView))]
    public class EntryMineMessage : Message
    {
        public SId<Guild> EntryGuildId { get; set; }
    }

    [TypeMap(typeof(EntryRequestMessageView))]
    public class EntryRequestMessage : Message
    {
        public Requests.EntryRequest EntryRequest { get; set; }
    }

    /// <summary>
    /// The response type carries the original `EntryRequest`, whose `State` holds the answer.
    /// </summary>
    [TypeMap(typeof (EntryRequestResultMessageView))]
    public class EntryResponseMessage : Message
    {
        public Requests.EntryRequest EntryRequest { get; set; }
    }

    [TypeMap(typeof (FriendshipRequestMessageView))]
    public class FriendshipRequestMessage : Message
    {
        public Requests.FriendshipRequest FriendshipRequest { get; set; }
    }

    [TypeMap(typeof(FriendshipResponseMessageView))]
    public class FriendshipResponseMessage : Message
    {
        public Requests.FriendshipRequest FriendshipRequest { get; set; }
    }

    [TypeMap(typeof(InvitationRequestMessageView))]
    public class InvitationRequestMessage : Message
    {
        public Requests.InvitationRequest InvitationRequest { get; set; }
    }

    [TypeMap(typeof (InvitationResponseMessageView))]
    public class InvitationResponseMessage : Message
    {
        public Requests.InvitationRequest InvitationRequest { get; set; }
    }

    /// <summary>
    /// Same fields as the chat `KickedEventMessage`, plus the `GuildId` the player was removed
    /// from.
    /// </summary>
    [TypeMap(typeof (KickedMineEventMessageView))]
    public class KickedPrivateMessage : Message
    {
        public UserId KickedId { get; set; }
        public UserId SeizedById { get; set; }
        public SId<Guild> GuildId { get; set; }
    }

    /// <summary>
    /// Same as the chat `LeavingEventMessage`, plus the id of the guild that was left.
    /// </summary>
    [TypeMap(typeof (LeavingMineEventMessageView))]
    public class LeavingPrivateMessage : Message
    {
        public UserId LeftId { get; set; }
        public SId<Guild> LeftGuildId { get; set; }
    }

    /// <summary>
    /// Same as the chat `RoleChangingEventMessage`, plus the guild the role change happened in.
    /// </summary>
    [TypeMap(typeof(RoleChangingPrivateMessageView))]
    public class RoleChangingPrivateMessage : Message
    {
        public UserId GuildMemberId { get; set; }
        public UserId SeizedById { get; set; }
        public GuildRole OldRole { get; set; }
        public GuildRole NewRole { get; set; }
        public SId<Guild> GuildId { get; set; }
    }
}
