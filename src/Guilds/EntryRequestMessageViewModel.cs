/*
 * Backs the entry request card by exposing the requester, a fixed localized text and whether the
 * buttons are blocked, and by turning Accept or Reject into a RespondRequestEntry command. The
 * blocking check and the commands both build their arguments from the current message through
 * GetResponseArguments. Init resets the local answered flag only when the card receives different
 * data.
 */
using GuildChat;
using Guilds.Models;
using Guilds.Models.Messages.Incoming;
using Guilds.Models.Services;
using Guilds.SharedLogic;

namespace Guilds
{
    public class EntryRequestMessageViewModel : MessageBaseViewModel<EntryRequestMessage>
    {
        public EntryRequestMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
            // Gives data a starting message, so the getters have an object to read before Init
            // supplies real data.
            data = new EntryRequestMessage();
        }

        public UserId UserId { get { return data.EntryRequest.RequesterId; } }

        private bool _blockOnAnswer;

        public string MessageText {
            get { return Use<ILocale>().Get("entry_request"); }
        }

        public bool BlockButtons {
            // The buttons are blocked when the shared logic allows neither answer, or once this
            // card has sent one. For example, after Accept, _blockOnAnswer keeps them off even if
            // the queries still report OK.
            get { return !CanRespond() || _blockOnAnswer; }
        }

        private IGuildSharedLogicCommands GuildCommands
        {
            get { return Use<IGuildSharedLogicCommands>(); }
        }

        protected override void Init(uGUI.Carousel.IData _data)
        {
            if (_data == data)
                return;

            base.Init(_data);

            // A recycled card starts unanswered for its new message, so BlockButtons is raised too.
            _blockOnAnswer = false;
            PropertyChanged(() => UserId);
            PropertyChanged(() => MessageText);
            PropertyChanged(() => BlockButtons);
        }

        public void Accept()
        {
            GuildCommands.RespondRequestEntry(GetResponseArguments(Models.Requests.RequestState.Accepted));
            // The flag is set after the command is sent and is then raised, so the view disables
            // both buttons.
            _blockOnAnswer = true;
            PropertyChanged(() => BlockButtons);
        }

        public void Reject()
        {
            GuildCommands.RespondRequestEntry(GetResponseArguments(Models.Requests.RequestState.Rejected));
            _blockOnAnswer = true;
            PropertyChanged(() => BlockButtons);
        }


        private bool CanRespond()
        {
            // Queries once for each state and passes if either answer is permitted.
            return
                Use<IGuildSharedLogicQueries>().CanRespondRequestEntry(GetResponseArguments(Models.Requests.RequestState.Accepted)).IsOk() ||
                Use<IGuildSharedLogicQueries>().CanRespondRequestEntry(GetResponseArguments(Models.Requests.RequestState.Rejected)).IsOk();
        }

        private Models.Services.EntryResponseArguments GetResponseArguments(Models.Requests.RequestState state)
        {
            // Fills the arguments from the current message, and the entry way is Invite whatever
            // the message.
            var result = new Models.Services.EntryResponseArguments()
            {
                MessageId = data.Id,
                State = state,
                InvitingGuildId = data.EntryRequest.EntryGuildId,
                IncomerId = data.EntryRequest.RequesterId,
                EntryWay = Models.Services.EntryWay.Invite,
            };
            return result;
        }
    }
}
