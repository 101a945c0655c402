/*
 * Tells the local player they left a guild, using a text and that guild's icon. Each is forwarded
 * to its widget and bound to LeavingMineEventMessageViewModel.
 */
namespace Guilds
{
    using Garsatia.Gui;
    using Guilds.Models;
    using Guilds.Models.Messages.Incoming;
    using UnityEngine;
    using UnityEngine.UI;

    [PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(LeavingMineEventMessageView), "LeavingMineEventMessage")]
    [MediatorUguiAttribute]
    public class LeavingMineEventMessageView : MessageBaseView<LeavingMineEventMessageViewModel, LeavingPrivateMessage>
    {
		[SerializeField]
		private Text messageLabel;

		[SerializeField]
		private GuildChat.GuildIconView guildIcon;

        public string MessageText
        {
            get
            {
                return messageLabel.text;
            }
            set
            {
				messageLabel.text = value;
            }
        }

		public IGuildInfo GuildInfo
        {
            get
            {
                return guildIcon.ViewModel.Guild;
            }
            set
            {
				// Receives null while the guild is loading, because the view model clears
				// GuildInfo on each new message.
				guildIcon.ViewModel.Guild = value;
            }
        }

		protected override void PrepareBindings()
		{
		    base.PrepareBindings();         
		    this.Bind(() => this.MessageText, vm => vm.MessageText);
            this.Bind(() => this.GuildInfo, vm => vm.GuildInfo);
  		}
    }
}
