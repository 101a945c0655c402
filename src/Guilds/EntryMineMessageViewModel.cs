/*
 * Builds the "joined a guild" text from the guild named in an EntryMineMessage, using the guild
 * loading of GuildMessageBaseViewModel.
 */
namespace Guilds
{
    using Guilds.Models.Messages.Incoming;

    /// <summary>
    /// The player has joined a guild: the text names that guild once its info has loaded.
    /// </summary>
    public class EntryMineMessageViewModel : GuildMessageBaseViewModel<EntryMineMessage>
    {
		public EntryMineMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
			this.data = new EntryMineMessage ();
        }

		public string MessageText
        {
            get
            {
				return this.Use<ILocale>().Get("you_got_in_guild", this.guildName);
            }
        }

		private string guildName
		{
			get
			{
				// While GuildInfo is null the name is empty, so the text is first built without a
				// guild name.
				return this.GuildInfo != null ? this.GuildInfo.Name : string.Empty;
			}
		}

		protected override void Init(uGUI.Carousel.IData _data)
		{
			// The same data object again is ignored, so a card re-initialised with its own data
			// does not restart loading.
			if (_data == this.data)
			{
				return;
			}
			base.Init(_data);
            // GuildInfo is cleared and announced before loading, so the card does not show the
            // previous message's guild. GetGuildInfo then notifies again when the guild has
            // loaded, or at once if it already has.
            this.GuildInfo = null;
            this.PropertyChanged (() => this.MessageText);
            this.PropertyChanged (() => this.GuildInfo);
            GetGuildInfo(this.data.EntryGuildId);
		}

		/// <summary>
		/// The text contains the guild name, so MessageText is announced along with GuildInfo.
		/// </summary>
		protected override void NotifyPropertyChangedOnGuildLoaded()
		{
		    this.PropertyChanged (() => this.MessageText);
		    this.PropertyChanged(() => this.GuildInfo);
		}
    }
}
