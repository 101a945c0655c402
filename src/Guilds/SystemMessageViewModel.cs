
/*
 * Exposes a SystemMessage's text for binding. Init ignores a repeat of the same data and raises
 * MessageText for new data.
 */
namespace Guilds
{
    public class SystemMessageViewModel : MessageBaseViewModel<SystemMessage>
    {
        public SystemMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) 
        {
            // An empty message is set here, so MessageText can be read before Init.
            data = new SystemMessage();
        }

        #region properties

        public string MessageText
        {
            get
            {
                return data.Text;
            }
        }

        #endregion //properties

        protected override void Init(uGUI.Carousel.IData _data)
        {
            if (_data == data)
                return;

            base.Init(_data);
            PropertyChanged(() => MessageText);
        }
    }
}
