/*
 * Turns the state of an answered invitation into text, colour and icon choice for the response
 * item. Every value is read from the bound message on demand. Init therefore only swaps the
 * message and raises a notice for each property.
 */
namespace Guilds
{
    using System;
    using Guilds.Models;
    using Guilds.Models.Messages.Incoming;
    using UnityEngine;

    public class InvitationResponseMessageViewModel : MessageBaseViewModel<InvitationResponseMessage>
    {
        private Color acceptColor = Constants.Styles.Colors.PositiveMessageColor;

        private Color rejectColor = Constants.Styles.Colors.NegativeMessageColor;

        public InvitationResponseMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
			data = new InvitationResponseMessage ();
        }

        public string MessageText
        {
            get
            {
				return GetMessageText ();
            }
        }

        public Color BackgroundColor
        {
            get
            {
				// Only Accepted gets the positive colour. Pending, Rejected, AutoRejected and
				// Unavailable all get the negative colour, and IsSpriteAdd uses the same split.
				return this.requestStatus == Models.Requests.RequestState.Accepted ? this.acceptColor : rejectColor;
            }
        }

        public bool IsSpriteAdd
        {
            get
            {            
				return requestStatus == Models.Requests.RequestState.Accepted;
            }
        }

        public UserId UserId
        {
            get
            {
                return data.InvitationRequest.InviteeId;
            }
        }

		Models.Requests.RequestState requestStatus
		{
			get{return this.data.InvitationRequest.State;}
		}
			

        protected override void Init(uGUI.Carousel.IData _data)
        {
            // When the same message is bound again nothing has changed, so no notices are raised.
            if (_data == this.data)
            {
                return;
            }
            base.Init(_data);
            this.PropertyChanged(() => this.MessageText);
            this.PropertyChanged(() => this.UserId);
			this.PropertyChanged(() => this.BackgroundColor);
			this.PropertyChanged (() => this.IsSpriteAdd);
		}

		private string GetMessageText()
		{
			// Unavailable shares the plain rejection text, while a block-triggered auto rejection
			// has its own text. Any state not listed throws ArgumentOutOfRangeException, which
			// reaches whoever reads MessageText.
			switch (this.data.InvitationRequest.State)
			{
				case Guilds.Models.Requests.RequestState.Accepted:
					return this.Use<ILocale> ().Get ("accepted_invite");

				case Guilds.Models.Requests.RequestState.Pending:
					return this.Use<ILocale> ().Get ("pending_invite");

				case Guilds.Models.Requests.RequestState.Unavailable:
				case Guilds.Models.Requests.RequestState.Rejected:
					return this.Use<ILocale> ().Get ("rejected_invite");

				case Guilds.Models.Requests.RequestState.AutoRejected:
					return this.Use<ILocale> ().Get ("rejected_invite_by_block");

				default:
					throw new ArgumentOutOfRangeException ();
			}
		}
    }
}
