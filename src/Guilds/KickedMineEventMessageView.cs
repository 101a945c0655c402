/*
 * Tells the local player they were kicked, using a text label and the guild's icon bound to
 * KickedMineEventMessageViewModel. Both properties forward directly to their widgets.
 */
namespace Guilds
{
    using Garsatia.Gui;
    using Guilds.Models;
    using Guilds.Models.Messages.Incoming;
    using UnityEngine;
    using UnityEngine.UI;

    [PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(KickedMineEventMessageView), "KickedMineEventMessage")]
    [MediatorUguiAttribute]
    public class KickedMineEventMessageView : MessageBaseView<KickedMineEventMessageViewModel, KickedPrivateMessage>
    {
		[SerializeField]
		private Text messageLabel;

		[SerializeField]
		private GuildChat.GuildIconView guildIcon;

        public IGuildInfo GuildInfo
        {
            get
            {
                return guildIcon.ViewModel.Guild;
            }
            set
            {
                // The icon view model receives null while the guild is still being fetched,
                // because the view model clears GuildInfo on each new message.
                guildIcon.ViewModel.Guild = value;
            }
        }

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

        protected override void PrepareBindings()
		{
		    base.PrepareBindings();         
		    this.Bind(() => this.MessageText, vm => vm.MessageText);
            this.Bind(() => this.GuildInfo, vm => vm.GuildInfo);
  		}
    }
}
