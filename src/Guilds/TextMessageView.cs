/*
 * Shows one chat line: its text, which of two backgrounds is active, and the sender through a user
 * panel, each bound to the view model's property of the same name.
 */
namespace Guilds
{
    using Garsatia.Gui;
    using Guilds.Models;
    using Guilds.Models.Messages.Chat;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// A member's chat line with the sender's panel; the player's own lines use their own background.
    /// </summary>
    [PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(TextMessageView), "TextMessage")]
    [MediatorUguiAttribute]
    public class TextMessageView : MessageBaseView<TextMessageViewModel, TextMessage>
    {
		[SerializeField]
		private Text messageLabel;

		[SerializeField]
		private GuildChat.uGUI.UserPanelView userPanel;

		[SerializeField]
		private GameObject mineBackground;

		[SerializeField]
		private GameObject otherBackground;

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

        /// <summary>
        /// Reading reports the own-message background; setting switches both backgrounds so that
        /// exactly one is active.
        /// </summary>
        public bool IsMineMessage
        {
            get
            {
                return mineBackground.activeSelf;
            }
            set
            {
                mineBackground.SetActive(value);
                otherBackground.SetActive(!value);
            }
        }

        /// <summary>
        /// Setting writes into the panel's own view model and always marks that user as a member.
        /// </summary>
        public UserId UserId
        {
            get
            {
                return userPanel.ViewModel.UserId;
            }
            set
            {
                userPanel.ViewModel.UserId = value;
                userPanel.ViewModel.IsMember = true;
            }
        }

        protected override void PrepareBindings()
		{
		    // Base bindings are prepared first, then the three here.
		    base.PrepareBindings();
		    this.Bind(() => this.MessageText, vm => vm.MessageText);
		    this.Bind(() => this.IsMineMessage, vm => vm.IsMineMessage);
            this.Bind(() => this.UserId, vm => vm.UserId);
  		}
    }
}
