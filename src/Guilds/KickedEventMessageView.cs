/*
 * Shows that a guild member was kicked, using a text label and the kicked user's panel bound to
 * KickedEventMessageViewModel. Both properties forward directly to their widgets.
 */
namespace Guilds
{
    using Garsatia.Gui;
    using Guilds.Models;
    using Guilds.Models.Messages.Chat;
    using UnityEngine;
    using UnityEngine.UI;

    [PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(KickedEventMessageView), "KickedEventMessage")]
    [MediatorUguiAttribute]
    public class KickedEventMessageView : MessageBaseView<KickedEventMessageViewModel, KickedEventMessage>
    {
		[SerializeField]
		private Text messageLabel;

		[SerializeField]
		private GuildChat.uGUI.UserPanelView userPanel;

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

        public UserId UserId
        {
            get
            {
                return userPanel.ViewModel.UserId;
            }
            set
            {
                // Setting a user also marks the panel's user as a member. Whichever user arrives
                // through the binding is therefore shown with member status.
                userPanel.ViewModel.UserId = value;
                userPanel.ViewModel.IsMember = true;
            }
        }

        protected override void PrepareBindings()
		{
		    base.PrepareBindings();         
		    this.Bind(() => this.MessageText, vm => vm.MessageText);
            this.Bind(() => this.UserId, vm => vm.UserId);
  		}
    }
}
