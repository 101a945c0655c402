/*
 * Chat card for a player joining the guild. The label text and the joining player's id come from
 * EntryEventMessageViewModel through bindings, and the id is forwarded to the embedded user
 * panel's view model, which loads and shows that player.
 */
namespace Guilds
{
    using Garsatia.Gui;
    using Guilds.Models;
    using Guilds.Models.Messages.Chat;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// A player joined the guild. Shows the text and that player's panel.
    /// </summary>
    [PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(EntryEventMessageView), "EntryEventMessage")]
    [MediatorUguiAttribute]
    public class EntryEventMessageView : MessageBaseView<EntryEventMessageViewModel, EntryEventMessage>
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

        /// <summary>
        /// Reading and writing go straight through the child panel's view model.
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
                // Setting an id always turns the member mark on.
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
