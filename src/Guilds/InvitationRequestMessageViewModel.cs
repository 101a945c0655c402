/*
 * Supplies the invitation item's data and sends the player's answer. Init binds a new message,
 * clears the answered flag, starts fetching the inviting guild and raises change notices. When the
 * guild arrives, NotifyPropertyChangedOnGuildLoaded refreshes GuildInfo and BlockButtons. Accept
 * and Reject send a response through the guild shared-logic commands and then lock the item.
 */
namespace Guilds
{
    using Guilds.Models;
    using Guilds.Models.Messages.Incoming;
    using Guilds.Models.Requests;
    using Guilds.Models.Services;
    using Guilds.SharedLogic;
    using uGUI.Carousel;

    public class InvitationRequestMessageViewModel : GuildMessageBaseViewModel<InvitationRequestMessage>
    {
        /// <summary>
        /// Set once an answer has been sent, so this item cannot send a second one. Init clears it
        /// when a different message is bound.
        /// </summary>
        bool _blockOnAnswer;

        public InvitationRequestMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
            
        }

        public UserId InviterId
        {
            get{ return this.data.InvitationRequest.InvitorId; }
        }

        public bool GuildIsFull
        {
            get { return this.GuildInfo.IsFull; }
        }

        public string MessageText
        {
            get
            {
                return this.Use<ILocale>().Get("guild_invitation");
            }
        }

        public bool BlockButtons
        {
            get
            {
                // Buttons stay locked while there is no guild info or it is not yet loaded, while
                // shared logic allows neither outcome, and after an answer has been sent. The null
                // check comes first so that Loaded is only read on a real object.
                return GuildInfo == null || !GuildInfo.Loaded || !CanRespond() || this._blockOnAnswer;
            }
        }

        public bool InGuild
        {
            get
            {
                // The player counts as being in a guild whenever the data center holds a current
                // guild.
                return this.Use<IDataCenter>().Guild.CurrentGuild != null;
            }
        }

        private IGuildSharedLogicCommands GuildCommands { get { return this.Use<IGuildSharedLogicCommands>(); } }
        

        public void Accept()
        {
            // The flag is set and the notice raised after the command is issued, so the view
            // disables both buttons as soon as Accept returns. Reject below follows the same
            // order.
            this.GuildCommands.RespondInvite(GetRespondArguments(RequestState.Accepted));      
			this._blockOnAnswer = true;
			this.PropertyChanged (() => this.BlockButtons);
        }

		public void Reject()            
        {
			this.GuildCommands.RespondInvite(GetRespondArguments(RequestState.Rejected));            
            this._blockOnAnswer = true;
			this.PropertyChanged (() => this.BlockButtons);
        }

        private bool CanRespond()
        {
            // The item can be answered if either outcome would be allowed. Checking arguments for
            // both states lets one valid option keep the buttons live.
            return this.Use<IGuildSharedLogicQueries>().CanRespondInvite(GetRespondArguments(RequestState.Accepted)).IsOk() ||
                this.Use<IGuildSharedLogicQueries>().CanRespondInvite(GetRespondArguments(RequestState.Rejected)).IsOk(); 
        }

		private InvitationResponseArguments GetRespondArguments(RequestState state)
        {
			// The arguments combine this message's id and inviting guild with the local player's
			// id from the data center. The entry way is always Invite.
			return new InvitationResponseArguments
            {
				MessageId = this.data.Id,
                State = state,
				StatisticsInfo = new StatisticsInfo(this.GuildInfo),
				InvitingGuildId = this.data.InvitationRequest.InvitingGuildId,
				IncomerId = this.Use<IDataCenter>().Guild.PlayerId,
                EntryWay = EntryWay.Invite
            };
        }

        protected override void Init(IData _data)
        {
            // Rebinding the same message returns early, so an answer already sent keeps the
            // buttons locked.
            if (_data == this.data)
            {
                return;
            }
            // Cleared before base.Init, so the BlockButtons notice raised just after reflects the
            // new message.
            this._blockOnAnswer = false;
            base.Init(_data);
			this.PropertyChanged(() => this.BlockButtons);
            // Starts fetching the inviting guild by id. Until it is loaded, BlockButtons stays
            // true.
            GetGuildInfo(this.data.InvitationRequest.InvitingGuildId);
            this.PropertyChanged(() => this.InviterId);
            this.PropertyChanged(() => this.MessageText);
            this.PropertyChanged(() => this.GuildInfo);
        }

        protected override void NotifyPropertyChangedOnGuildLoaded()
        {
            this.PropertyChanged(() => this.GuildInfo);
            this.PropertyChanged(() => this.BlockButtons);
        }
    }
}
