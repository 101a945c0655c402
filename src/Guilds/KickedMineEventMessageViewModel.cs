/*
 * Builds the text telling the local player they were kicked from the guild named in the message.
 * The guild is loaded through GetGuildInfo, and the text and icon are refreshed once it arrives.
 */
namespace Guilds
{
    using Guilds.Models.Messages.Incoming;
    using uGUI.Carousel;

    public class KickedMineEventMessageViewModel : GuildMessageBaseViewModel<KickedPrivateMessage>
    {
		public KickedMineEventMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
			this.data = new KickedPrivateMessage ();
        }

		public string MessageText
        {
            get
            {
				return this.Use<ILocale>().Get("you_been_kicked", this.guildName);
            }
        }

		private string guildName
		{
			get
			{
				// The name is empty until the guild is loaded. The text is first shown without it
				// and refreshed by NotifyPropertyChangedOnGuildLoaded.
				return this.GuildInfo != null ? this.GuildInfo.Name : string.Empty;
			}
		}

		protected override void Init(IData _data)
		{
			if (_data == this.data)
			{
				return;
			}
			base.Init(_data);
            // Clearing GuildInfo before the notices drops the previous message's guild. The item
            // then shows no old icon or name while the new guild loads.
            this.GuildInfo = null;
            this.PropertyChanged (() => this.MessageText);
            this.PropertyChanged (() => this.GuildInfo);
            GetGuildInfo(this.data.GuildId);
		}

		protected override void NotifyPropertyChangedOnGuildLoaded()
		{
		    this.PropertyChanged (() => this.MessageText);
		    this.PropertyChanged(() => this.GuildInfo);
		}
    }
}
