/*
 * Builds the localized chat line announcing a guild member's new role, naming the user who changed
 * it. Init resets the bindings when this item is given a different message, raises change notices
 * and then fetches the changer's UserInfo from cache or by download. MessageText is raised again
 * once that user's Loaded becomes true, so the name appears after the data arrives.
 */
using UnityEngine;
using Guilds.Models.Messages.Chat;
using Guilds;
using Guilds.Models;

namespace Guilds
{
    public class RoleChangingEventMessageViewModel : MessageBaseViewModel<RoleChangingEventMessage>
    {
        private UserInfo _user;

        public RoleChangingEventMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) { }

        #region properties

        public string MessageText
        {
            get
            {
                return this.Use<ILocale>().Get("user_role_changed", role, roleChangerUserName);
            }
        }

        public UserId UserId
        {
            get
            {
                return data.GuildMemberId;
            }
        }

        private string roleChangerUserName
        {
            get
            {
                // Until a user has been fetched the name is empty, so the text can still be
                // formatted.
                return _user == null ? string.Empty : _user.UserName;
            }
        }

        private string role
        {
            get
            {
                return this.Use<ILocale>().Get(MessageAttribute.GetMessageByEnum(data.NewRole));
            }
        }

        #endregion //properties

        protected override void Init(uGUI.Carousel.IData _data)
        {
            // Skipping the same data avoids binding to the same user a second time.
            if (_data == data)
                return;

            // Drops the binding made for the previous message's user, so a late load of that user
            // cannot update this message.
            Binder.Release();

            base.Init(_data);

            PropertyChanged(() => MessageText);
            PropertyChanged(() => UserId);

            _user = this.Use<IInfoLoadingService>().GetUserFromCacheOrDownload(new SId<UserInfo>(data.SeizedById.HybridId));
            // Calls the handler with the current Loaded value, so a user already in the cache
            // updates the text without waiting for a change.
            OnUserInfoLoadedChanged(_user.Loaded, _user.Loaded);
            Binder.BindProperty<UserInfo, bool>(_user, u => u.Loaded, OnUserInfoLoadedChanged);
        }

        private void OnUserInfoLoadedChanged(bool oldVal, bool newVal)
        {
            if (!newVal)
                return;

            PropertyChanged(() => MessageText);
        }
    }
}
