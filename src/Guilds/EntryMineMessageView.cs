/*
 * Chat card telling the player they joined a guild. The label text and the guild info come from
 * EntryMineMessageViewModel through bindings, and the guild info is passed on to the embedded
 * guild icon's view model.
 */
namespace Guilds
{
    using Garsatia.Gui;
    using Guilds.Models;
    using Guilds.Models.Messages.Incoming;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The player joined a guild. Shows the text and the guild's icon.
    /// </summary>
    [PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(EntryMineMessageView), "EntryMineMessage")]
    [MediatorUguiAttribute]
    public class EntryMineMessageView : MessageBaseView<EntryMineMessageViewModel, EntryMineMessage>
    {
		[SerializeField]
		private Text messageLabel;

		[SerializeField]
		private GuildChat.GuildIconView guildIcon;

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
        /// Goes straight through the child icon's view model. The null that the view model sets
        /// before loading is passed on as well.
        /// </summary>
        public IGuildInfo GuildInfo
        {
            get
            {
                return guildIcon.ViewModel.Guild;
            }
            set
            {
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
