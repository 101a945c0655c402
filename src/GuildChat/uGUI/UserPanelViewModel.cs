/*
 * Holds the player shown in one chat card and exposes that player's name, level and avatar,
 * computed from a DelayedLoadableUserWithTexture. Setting UserId releases the previous user's
 * bindings and fetches the new user. If the user is still loading, it binds to its Loaded flag so
 * that Refresh announces all three properties again when loading ends. IsMember is set separately
 * and does not depend on the user.
 */
namespace GuildChat.uGUI
{
    using Guilds.Models;
    using UnityEngine;

    /// <summary>
    /// Name, level and avatar of one player for the chat cards; the profile comes from the info
    /// cache or the server, and the properties are announced again once it has loaded.
    /// </summary>
    public class UserPanelViewModel : ViewModelBase
    {
        private UserId userId;
        private bool isMember;
        private DelayedLoadableUserWithTexture user;

        public UserPanelViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public UserId UserId
        {
            get { return userId; }
            set
            {
                // Without this release, every reuse of the card would leave another Loaded
                // callback bound on an old user.
                if (user != null)
                {
                    Binder.Release(user);
                }
                userId = value;
                // An empty id clears the user, so the name and level become empty text and the
                // avatar null.
                user = value.IsEmpty ? null : Use<IInfoLoadingService>().GetUserWithAvatarFromCacheOrDownload(value);
                if (user != null && !user.Loaded)
                {
                    DelayedLoadableUserWithTexture loading = user;
                    Binder.BindProperty(loading, u => u.Loaded, (o, n) => Refresh());
                }
                // Refresh also runs at once, so a cached user or a cleared one shows immediately.
                Refresh();
            }
        }

        public bool IsMember
        {
            get { return isMember; }
            set
            {
                isMember = value;
                PropertyChanged(() => IsMember);
            }
        }

        public string UserName
        {
            // The name can show before loading ends if User is already set, whereas Level stays
            // empty until Loaded.
            get { return user != null && user.User != null ? user.User.UserName : string.Empty; }
        }

        public string Level
        {
            get { return user != null && user.User != null && user.Loaded ? user.User.Level.ToString() : string.Empty; }
        }

        public Texture Avatar
        {
            get { return user != null ? user.Texture : null; }
        }

        private void Refresh()
        {
            PropertyChanged(() => UserName);
            PropertyChanged(() => Level);
            PropertyChanged(() => Avatar);
        }
    }
}
