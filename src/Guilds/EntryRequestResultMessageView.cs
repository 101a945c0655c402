/*
 * Shows the result of an entry request as a card with a localized text, the guild's icon, a
 * background tint and an add or remove icon. Each value comes through a binding from the view
 * model. The card's own Image, fetched on creation, serves as the background.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using GuildChat;
using GuildChat.uGUI;
using Guilds.Models;
using uGUI.Carousel;
using UnityEngine;
using UnityEngine.UI;

namespace Guilds
{
    [PlatformSpecificView(RunPlatform.All, typeof (EntryRequestResultMessageView), "EntryRequestResultMessage"), MediatorUgui]
    public class EntryRequestResultMessageView : MessageBaseView<EntryRequestResultMessageViewModel, Models.Messages.Incoming.EntryResponseMessage>
    {

        #region ViewModel altering properties

        public string MessageText {
            get { return messageLabel.text; }
            set {
                messageLabel.text = value;
            }
        }

        private IGuildInfo guildInfo;

        public IGuildInfo GuildInfo {
            get { return guildInfo; }
            set {
                guildInfo = value;
                // Also hands the guild to the nested icon view's view model.
                _guildIconView.ViewModel.Guild = value;
            }
        }

        public Color BackgroundColor {
            // background is assigned only in OnCreate, so this property needs OnCreate to have run
            // first.
            get { return background.color; }
            set {
                background.color = value;
            }
        }

        public bool IsSpriteAdd {
            get {
                // True only while spriteAdd is the shown sprite; the setter picks spriteAdd for
                // true and spriteDel for false.
                return requestIcon.sprite == spriteAdd;
            }
            set {
                requestIcon.sprite = value ? spriteAdd : spriteDel;
            }
        }

        #endregion

        #region Unity Template

        [SerializeField] private Text messageLabel;

        [SerializeField] private GuildIconView _guildIconView;

        [SerializeField] private Image requestIcon;
        [SerializeField] private Sprite spriteAdd;
        [SerializeField] private Sprite spriteDel;

        private Image background;

        #endregion

        #region Binding Views

        public override void OnCreate()
        {
            base.OnCreate();
            // Takes the Image on the card's own game object rather than a serialized reference.
            background = GetComponent<Image>();
        }

        protected override void PrepareBindings()
        {
            base.PrepareBindings();
            Bind(() => MessageText, vm => vm.MessageText);
            Bind(() => GuildInfo, vm => vm.GuildInfo);
            Bind(() => BackgroundColor, vm => vm.BackgroundColor);
            Bind(() => IsSpriteAdd, vm => vm.IsSpriteAdd);
        }

        #endregion
    }
}
