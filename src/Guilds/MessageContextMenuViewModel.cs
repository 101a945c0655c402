namespace Guilds
{
    using Guilds.Models;

    /// <summary>
    /// The context menu opened on a chat message: it targets the message's sender.
    /// </summary>
    public class MessageContextMenuViewModel : ViewModelBase
    {
        private UserId userId;

        public MessageContextMenuViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public UserId UserId
        {
            get { return userId; }
            set
            {
                userId = value;
                PropertyChanged(() => UserId);
            }
        }
    }
}
