/*
 * Backs the friendship result card, where the request's state chooses the text, the tint and the
 * icon. UserId picks the party who is not the local player. Init raises all four properties only
 * when the card receives different data, so the view refreshes every field for the new message.
 */
using System;
using GuildChat;
using Guilds.Models;
using Guilds.Models.Messages.Incoming;
using Guilds.Models.Requests;
using UnityEngine;

namespace Guilds
{
    public class FriendshipResponseMessageViewModel : MessageBaseViewModel<FriendshipResponseMessage>
    {
        private Color acceptColor = Constants.Styles.Colors.PositiveMessageColor;
        private Color rejectColor = Constants.Styles.Colors.NegativeMessageColor;

        public FriendshipResponseMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public string MessageText {
            get { return GetMessageText(); }
        }

        public Color BackgroundColor
        {
            // Pending, Rejected and Unavailable all use the negative color, and only Accepted uses
            // the positive one.
            get { return requestStatus == RequestState.Accepted ? acceptColor : rejectColor; }
        }

        public bool IsSpriteAdd
        {
            get { return requestStatus == RequestState.Accepted; }
        }

        private RequestState requestStatus
        {
            get { return response.State; }
        }

        public UserId UserId {
            get {
                // Compares the invitee with the guild player id from the data center. If the local
                // player was invited, the card shows the inviter, otherwise it shows the invitee.
                // For example, with invitee A, inviter B and local player A, the result is B.
                return response.InviteeId == Use<IDataCenter>().Guild.PlayerId ? response.InvitorId : response.InviteeId;
            }
        }

        private Models.Requests.FriendshipRequest response { get { return data.FriendshipRequest; } }

        protected override void Init(uGUI.Carousel.IData _data)
        {
            if (_data == data)
                return;

            base.Init(_data);

            PropertyChanged(() => MessageText);
            PropertyChanged(() => UserId);
            PropertyChanged(() => BackgroundColor);
            PropertyChanged(() => IsSpriteAdd);
        }

        private string GetMessageText()
        {
            switch (response.State)
            {
                case RequestState.Accepted:
                    return Use<ILocale>().Get("accepted_friendship");
                case RequestState.Pending:
                    return Use<ILocale>().Get("pending_friendship");
                case RequestState.Rejected:
                case RequestState.Unavailable:
                    return Use<ILocale>().Get("rejected_friendship");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
