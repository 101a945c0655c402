/*
 * Builds the text telling the local player they left a guild, naming the guild given by the
 * message's LeftGuildId. The guild is fetched after each new message, and GuildInfo and the text
 * are refreshed once it has loaded.
 */
namespace Guilds
{
    using Guilds.Models.Messages.Incoming;
    using uGUI.Carousel;

    public class LeavingMineEventMessageViewModel : GuildMessageBaseViewModel<LeavingPrivateMessage>
    {
		public LeavingMineEventMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
            data = new LeavingPrivateMessage();
        }

		public string MessageText
        {
            get
            {
				return this.Use<ILocale>().Get("you_leaving_guild", this.guildName);
            }
        }

        private string guildName
		{
			get
			{
				// The localized deleted-guild text is used both while the guild is not yet known
				// and when its status is anything other than Active. The real name appears only
				// for an active guild.
				return this.GuildInfo != null && this.GuildInfo.GuildStatus == Guilds.Models.GuildStatus.Active 
                    ? this.GuildInfo.Name : this.Use<ILocale>().Get("guild_is_deleted");
			}
		}

		protected override void Init(IData _data)
		{
			if (_data == this.data)
			{
				return;
			}
			base.Init(_data);
            this.Binder.Release();
            // Cleared before the notices, so the item shows the fallback text and no icon from an
            // earlier message until the new guild loads.
            this.GuildInfo = null;
            this.PropertyChanged (() => this.MessageText);
            this.PropertyChanged (() => this.GuildInfo);
            GetGuildInfo(this.data.LeftGuildId);
		}

        protected override void NotifyPropertyChangedOnGuildLoaded()
		{
            this.PropertyChanged(() => this.GuildInfo);
		    this.PropertyChanged (() => this.MessageText);
		}
    }
}
