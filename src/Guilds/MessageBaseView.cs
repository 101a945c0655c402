/*
 * Generic base for guild chat item views. It routes carousel data to the view model and binds the
 * shared timestamp label. Setting Data hands the item to the view model's Data setter, which runs
 * its Init, so subclasses only add their own bindings.
 */
namespace Guilds
{
    using Guilds.Models.Messages;
    using UnityEngine.UI;

    public class MessageBaseView<T, TD> : ViewBaseForViewModel<T>, System.IDisposable, uGUI.Carousel.IReinitable
        where T : MessageBaseViewModel<TD>
		where TD : Message,new()
    {
		[UnityEngine.SerializeField]
		private Text timeLabel;

		public virtual uGUI.Carousel.IData Data
		{
			get
			{				
				return this.ViewModel.Data;
			}
			set
			{				
				// Assigning goes through the view model's setter rather than storing here, so its
				// Init decides whether anything changes.
				var vm = this.ViewModel;
				vm.Data = value;
			}
		}

        public string Time
        {
            get
            {
				return this.timeLabel.text;
            }
            set
            {
				this.timeLabel.text = value;
            }
        }

        public override ViewType ViewType
        {
            get
            {
                return global::ViewType.ChildComponent;
            }
        }

        protected override void PrepareBindings()
		{
		    base.PrepareBindings();         
		    this.Bind(() => this.Time , vm => vm.Time);			
  		}
    }
}
