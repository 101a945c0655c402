/*
 * Message types shown in the guild chat. Each subclasses `Message` and carries the players
 * involved, the text, or a help request. `TypeMap` pairs each type with a view class. Because they
 * live outside the `Guilds.Models.Messages.Incoming` namespace, `Message.IsIncomingMessage` is
 * false for them, so they count as chat messages.
 */
using System;
using Assets.Scripts.Gui.Dialog;

namespace Guilds.Models.Messages.Chat
{
    [TypeMap(typeof(EntryEventMessageView))]
    public class EntryEventMessage : Message
    {
        public UserId EnteredId { get; set; }
    }

    [TypeMap(typeof(HelpRequestMessageView))]
    public class HelpRequestMessage : Message
    {
        /// <summary>
        /// `EnergyHelpModel` reads this request to decide when to track the player's energy.
        /// </summary>
        public Requests.HelpRequest HelpRequest { get; set; }
    }

    [TypeMap(typeof (KickedEventMessageView))]
    public class KickedEventMessage : Message
    {
        public UserId KickedId { get; set; }
        /// <summary>
        /// `SeizedById` is the second user on a kick, alongside `KickedId`.
        /// </summary>
        public UserId SeizedById { get; set; }
    }

    [TypeMap(typeof (LeavingEventMessageView))]
    public class LeavingEventMessage : Message
    {
        public UserId LeftId { get; set; }
    }

    [TypeMap(typeof (RoleChangingEventMessageView))]
    public class RoleChangingEventMessage : Message
    {
        public UserId GuildMemberId { get; set; }
        public UserId SeizedById { get; set; }
        public GuildRole OldRole { get; set; }
        public GuildRole NewRole { get; set; }
    }

    [TypeMap(typeof(TextMessageView))]
    public class TextMessage : Message
    {
        public UserId Sender { get; set; }
        public String Text { get; set; }
    }
}
