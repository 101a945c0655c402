/*
 * Displays a system message's text in a single label. PrepareBindings ties the label to the view
 * model's MessageText, so the label changes whenever that property is raised.
 */
using UnityEngine;
using Guilds.Models.Messages.Chat;
using Guilds;
using Garsatia.Core.Config;
using Assets.Scripts.Gui.Dialog;
using GuildChat;
using UnityEngine.UI;
using Garsatia.Gui;

namespace Guilds
{
    [MediatorUgui]
    [PlatformSpecificView(RunPlatform.All, typeof(SystemMessageView), "SystemMessage")]
    public class SystemMessageView : MessageBaseView<SystemMessageViewModel, SystemMessage>
    {
        [SerializeField]
        private Text messageLabel;

        #region properties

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
            // Base bindings are prepared before this view adds its own.
            base.PrepareBindings();
            this.Bind(() => MessageText, vm => vm.MessageText);
        }

        #endregion //properties
    }
}
