/*
 * Supplies the text and the joining player's id for a join-event card from its EntryEventMessage
 * data.
 */
namespace Guilds
{
    using Guilds.Models;
    using Guilds.Models.Messages.Chat;

    public class EntryEventMessageViewModel : MessageBaseViewModel<EntryEventMessage>
    {
		public EntryEventMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
			// An empty message gives the properties data before Init runs.
			data = new EntryEventMessage ();
        }

		public string MessageText
        {
            get
            {
				return this.Use<ILocale>().Get("user_entered_guild");
            }
        }

        public UserId UserId
        {
            get
            {
				return this.data.EnteredId;
            }
        }

		protected override void Init(uGUI.Carousel.IData _data)
		{
			// Init with the same data object does nothing, while new data announces both
			// properties again.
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
