/*
 * Feeds the kicked-member item with the kicked user's id from the message and a localized text
 * carrying the current guild's name. Both are computed on read, so Init only raises notices.
 */
namespace Guilds
{
    using Guilds.Models;
    using Guilds.Models.Messages.Chat;

    public class KickedEventMessageViewModel : MessageBaseViewModel<KickedEventMessage>
    {        
		public KickedEventMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
			data = new KickedEventMessage ();
        }

		public string MessageText
        {
            get
            {
				return this.Use<ILocale>().Get("user_been_kicked", this.guildName);
            }
        }

        public UserId UserId
        {
            get
            {
				return this.data.KickedId;
            }
        }

        private string guildName
		{
			get
			{
                // The name comes from the player's current guild in the data center, not from the
                // message. It is empty when there is no current guild.
                return this.guild != null ? this.guild.Name : string.Empty;
			}
		}

		private Guild guild
		{
			get
			{
				return this.Use<IDataCenter> ().Guild.CurrentGuild;
			}
		}

		protected override void Init(uGUI.Carousel.IData _data)
		{
			// Rebinding the same message is ignored and raises no notices.
			if (_data == this.data)
			{
				return;
			}
			base.Init(_data);
		    this.PropertyChanged (() => this.MessageText);
		    this.PropertyChanged(() => this.UserId);
		}
    }
}
