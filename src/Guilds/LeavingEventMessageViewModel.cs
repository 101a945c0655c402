/*
 * Supplies the leaving-member item with a fixed localized text and the id of the user who left.
 * Both are read from the bound message when requested.
 */
namespace Guilds
{
    using Guilds.Models;
    using Guilds.Models.Messages.Chat;

    public class LeavingEventMessageViewModel : MessageBaseViewModel<LeavingEventMessage>
    {
		public LeavingEventMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
			data = new LeavingEventMessage ();
        }

		public string MessageText
        {
            get
            {
				return this.Use<ILocale>().Get("user_leaving_guild");
            }
        }

        public UserId UserId
        {
            get
            {
				return this.data.LeftId;
            }           
        }

		protected override void Init(uGUI.Carousel.IData _data)
		{
			// Binding the same message again raises no notices.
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
