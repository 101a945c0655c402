/*
 * Backs the entry result card, where the request's state picks the background tint, the icon and
 * the localized text, and the guild name is filled into that text. Init clears the previous guild
 * and starts GetGuildInfo with the request's guild id. NotifyPropertyChangedOnGuildLoaded then
 * raises GuildInfo and MessageText, so the text can pick up the name.
 */
using System;
using Guilds.Models;
using Guilds.Models.Messages.Incoming;
using Guilds.Models.Requests;
using UnityEngine;

namespace Guilds
{
    public class EntryRequestResultMessageViewModel : GuildMessageBaseViewModel<EntryResponseMessage>
    {
        private readonly Color _acceptColor = ToolHelper.HexToColor("69bb73");
        private readonly Color _rejectColor = ToolHelper.HexToColor("b195c9");

        public EntryRequestResultMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
            data = new EntryResponseMessage();
        }

        public string MessageText {
            get { return GetMessageText(); }
        }

        public Color BackgroundColor
        {
            // Any state other than Accepted, Pending included, gets the reject tint.
            get { return RequestStatus == RequestState.Accepted ? _acceptColor : _rejectColor; }
        }

        public bool IsSpriteAdd
        {
            get { return RequestStatus == RequestState.Accepted; }
        }

        private RequestState RequestStatus
        {
            get { return data.EntryRequest.State; }
        }

        protected override void Init(uGUI.Carousel.IData _data)
        {
            if (_data == data)
                return;

            Binder.Release();

            base.Init(_data);

            // Cleared before the lookup so the card does not show the previous message's guild;
            // until a guild is set, GuildName is an empty string.
            GuildInfo = null;

            PropertyChanged(() => GuildInfo);
            PropertyChanged(() => BackgroundColor);
            PropertyChanged(() => IsSpriteAdd);

            GetGuildInfo(data.EntryRequest.EntryGuildId);
        }

        private string GuildName
        {
            get { return GuildInfo != null ? GuildInfo.Name : string.Empty; }
        }

        private string GetMessageText()
        {
            // Rejected and Unavailable share one text, and any other state throws
            // ArgumentOutOfRangeException.
            switch (data.EntryRequest.State)
            {
                case RequestState.Accepted:
                    return Use<ILocale>().Get("you_got_in_guild", GuildName);
                case RequestState.Pending:
                    return Use<ILocale>().Get("you_pending_join_guild", GuildName);
                case RequestState.Rejected:
                case RequestState.Unavailable:
                    return Use<ILocale>().Get("you_not_joined_guild", GuildName);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void NotifyPropertyChangedOnGuildLoaded()
        {
            PropertyChanged(() => GuildInfo);
            PropertyChanged(() => MessageText);
        }
    }
}
