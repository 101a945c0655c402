/*
 * Builds the localized private text that the reader's role changed, with the new role and the
 * guild name. Init raises MessageText and asks the base class to load the guild by its GuildId.
 * When the guild is loaded, NotifyPropertyChangedOnGuildLoaded raises MessageText and GuildInfo
 * again, so the view gets the name and the icon.
 */
using Garsatia.Core.Config;
using Guilds.Models;
using Guilds.Models.Messages.Incoming;

namespace Guilds
{
    public class RoleChangingPrivateMessageViewModel : GuildMessageBaseViewModel<RoleChangingPrivateMessage>
    {
        public RoleChangingPrivateMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) { }

        #region properties

        public string MessageText
        {
            get
            {
                return this.Use<ILocale>().Get("your_role_changed", role, guildName);
            }
        }

        private string guildName
        {
            get
            {
                // The name stays empty until the guild info is available.
                return GuildInfo == null ? string.Empty : GuildInfo.Name;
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
            // Skipping the same data avoids asking for the guild again.
            if (_data == data)
                return;

            base.Init(_data);
            // Raised before the guild loads, so the role shows at once with an empty guild name.
            PropertyChanged(() => MessageText);
            GetGuildInfo(data.GuildId);
        }

        protected override void NotifyPropertyChangedOnGuildLoaded()
        {
            PropertyChanged(() => MessageText);
            PropertyChanged(() => GuildInfo);
        }
    }
}
