/*
 * Generic base for chat item view models. It holds the bound message and formats its creation time
 * for display.
 */
namespace Guilds
{
    using Guilds.Models.Messages;
    using uGUI.Carousel;

    public class MessageBaseViewModel<TD> : ViewModelBase, System.IDisposable, IReinitable
		where TD : Message, new()
    {
	    protected TD data;

        public MessageBaseViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
            // Gives every item an empty message from the start, so properties can be read before
            // real data is bound.
            data = new TD();
        }

		public IData Data
		{
		    get
		    {
		        return data;
		    }
			set
			{
				// Setting Data does not store the value directly. It runs the overridable Init,
				// which subclasses use to skip a repeated message and raise their own notices.
				this.Init (value);
			}
		}

		public string Time 
		{
			get
			{
                // A message without a lifetime shows an empty time.
                return data.Lifetime != null ?
                    ToolHelper.TimeStampToChatFormat(data.Lifetime.CreationTime) : string.Empty; 
			}
		}

		protected virtual void Init (IData _data)
		{
			// The as-cast yields null when the item is not of type TD.
			this.data = _data as TD;
			this.PropertyChanged (() => this.Time);
		}
    }
}
