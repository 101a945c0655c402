/*
 * Shows how an invitation was answered: the invitee's panel, a status text, and a background
 * colour and add/remove icon chosen by InvitationResponseMessageViewModel. Each property writes
 * straight to a widget. The bindings in PrepareBindings keep those widgets in step with the view
 * model.
 */
namespace Guilds
{
    using Garsatia.Gui;
    using Guilds.Models;
    using Guilds.Models.Messages.Incoming;
    using UnityEngine;
    using UnityEngine.UI;

    [PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(InvitationResponseMessageView), "InvitationResponseMessage")]
    [MediatorUguiAttribute]
    public class InvitationResponseMessageView : MessageBaseView<InvitationResponseMessageViewModel, InvitationResponseMessage>
    {
		[SerializeField]
		private Text messageLabel;

		[SerializeField]
		private GuildChat.uGUI.UserPanelView userPanel;

		[SerializeField]
		private Image requestIcon;

		[SerializeField]
		private Sprite spriteAdd;

		[SerializeField]
		private Sprite spriteDel;

		/// <summary>
		/// Not serialized. It is taken from the item's own Image in OnCreate, and BackgroundColor
		/// reads and writes through it.
		/// </summary>
		private Image background;

        public string MessageText
        {
            get
            {
                return this.messageLabel.text;
            }
            set
            {
                this.messageLabel.text = value;
            }
        }

        public Models.UserId UserId
        {
            get
            {
                return this.userPanel.ViewModel.UserId;
            }
            set
            {
                this.userPanel.ViewModel.UserId = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
				return this.background.color;
            }
            set
            {
				this.background.color = value;
            }
        }

        public bool IsSpriteAdd
        {
            get
            {
				// The getter is true only while the add sprite is showing. The setter picks
				// between the two sprites, so false shows the remove sprite.
				return requestIcon.sprite == spriteAdd;
            }
            set
            {
				requestIcon.sprite = value ? spriteAdd : spriteDel;
            }
        }

        public override void OnCreate()
        {
            base.OnCreate();

			// BackgroundColor depends on this reference, so the lookup has to happen before a
			// colour is pushed.
			this.background = this.GetComponent<Image>();
        }

        protected override void PrepareBindings()
		{
		    base.PrepareBindings();  
		    this.Bind(() => this.MessageText, vm => vm.MessageText);
            this.Bind(() => this.UserId, vm => vm.UserId);
            this.Bind(() => this.BackgroundColor, vm => vm.BackgroundColor);
			this.Bind(() => this.IsSpriteAdd, vm => vm.IsSpriteAdd );
  		}
    }
}
