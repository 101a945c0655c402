/*
 * Shows a private notice that the viewer's guild role changed, as a text label and a guild icon.
 * PrepareBindings binds both to the matching view model properties, so they follow its change
 * notices.
 */
using UnityEngine;
using Guilds;
using Guilds.Models;
using Guilds.Models.Messages.Incoming;
using Garsatia.Core.Config;
using GuildChat;
using UnityEngine.UI;
using Garsatia.Gui;

namespace Guilds
{
    [MediatorUgui]
    [PlatformSpecificView(RunPlatform.All, typeof(RoleChangingPrivateMessageView), "RoleChangingPrivateMessage")]
    public class RoleChangingPrivateMessageView : MessageBaseView<RoleChangingPrivateMessageViewModel, RoleChangingPrivateMessage>
    {
        [SerializeField]
        private Text messageLabel;

        [SerializeField]
        private GuildIconView guildIcon;

        #region properties

        public IGuildInfo GuildInfo
        {
            // The guild is held by the icon's own view model, so both the getter and the setter
            // pass through it.
            get { return guildIcon.ViewModel.Guild; }
            set 
            { 
                guildIcon.ViewModel.Guild = value;
            }
        }

        public string MessageText
        {
            get { return messageLabel.text; }
            set
            {
                messageLabel.text = value;
            }
        }

        protected override void PrepareBindings()
        {
            // Base bindings are set up first, so shared message bindings exist before these are
            // added.
            base.PrepareBindings();
            this.Bind(() => MessageText, vm => vm.MessageText);
            this.Bind(() => GuildInfo, vm => vm.GuildInfo);
        }

        #endregion //properties
    }
}
