/*
 * Presents a user's text message: its text, its sender and whether the sender is the current user.
 * Init raises all three properties for new data. CreateContextMenuViewModel makes a child context
 * menu model aimed at the sender.
 */
using Guilds.Models;
using Guilds.Models.Messages.Chat;
using uGUI.Carousel;

namespace Guilds
{
    public class TextMessageViewModel : MessageBaseViewModel<TextMessage>
    {
        public TextMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) 
        {
            // An empty message is set here, so the properties can be read before Init.
            data = new TextMessage();
        }

        #region properties

        public string MessageText
        {
            get
            {
                return data.Text;
            }
        }

        public bool IsMineMessage
        {
            get
            {
                // The message counts as mine when the sender's hybrid id equals the configured
                // user's hybrid id.
                return data.Sender.HybridId == this.Use<IConfig>().UserHybridId;
            }
        }

        public UserId UserId
        {
            get
            {
                return data.Sender;
            }
        }

        #endregion //properties

        protected override void Init(IData _data)
        {
            if (_data == data)
                return;

            base.Init(_data);
            PropertyChanged(() => MessageText);
            PropertyChanged(() => IsMineMessage);
            PropertyChanged(() => UserId);
        }

        public IViewModel CreateContextMenuViewModel()
        {
            var vm = CreateChildViewModel<MessageContextMenuViewModel>();
            // The menu gets this message's sender as its target user.
            vm.UserId = UserId;
            return vm;
        }
    }
}
