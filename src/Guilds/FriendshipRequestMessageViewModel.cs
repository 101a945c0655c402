/*
 * Backs the friendship request card by exposing the requester and a blocked flag. It sends an
 * Accepted or Rejected RespondRequestFriendship command for the current message id.
 */
using GuildChat;
using Guilds.Models;
using Guilds.Models.Messages.Incoming;
using Guilds.Models.Services;
using Guilds.SharedLogic;

namespace Guilds
{
    public class FriendshipRequestMessageViewModel : MessageBaseViewModel<FriendshipRequestMessage>
    {
        public FriendshipRequestMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public UserId UserId { get { return request.RequesterId; } }


        private bool blockButtons;

        private Models.Requests.FriendshipRequest request { get {return data.FriendshipRequest;} }

        public bool BlockButtons
        {
            get { return blockButtons; }
            // The setter raises the change itself, so each assignment below reaches the view
            // without a separate notification.
            protected set
            {
                blockButtons = value;
                PropertyChanged(() => BlockButtons);
            }
        }

        protected override void Init(uGUI.Carousel.IData _data)
        {
            // Same data is a no-op; new data unblocks the buttons so a recycled card can be
            // answered.
            if (_data == data)
                return;

            base.Init(_data);
            BlockButtons = false;
            // Only UserId is raised here, because BlockButtons was already raised by its own
            // setter.
            PropertyChanged(() => UserId);
        }

        public void Accept()
        {
            // Blocking comes before the command, so the card stops taking clicks before a response
            // is sent.
            BlockButtons = true;
            var arg = new FriendshipResponseArguments();
            arg.MessageId = data.Id;
            arg.State = Models.Requests.RequestState.Accepted;
            Use<IGuildSharedLogicCommands>().RespondRequestFriendship(arg);
        }

        public void Reject()
        {
            BlockButtons = true;
            var arg = new FriendshipResponseArguments();
            arg.MessageId = data.Id;
            arg.State = Models.Requests.RequestState.Rejected;
            Use<IGuildSharedLogicCommands>().RespondRequestFriendship(arg);
        }

        
    }
}
