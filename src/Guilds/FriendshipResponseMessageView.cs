/*
 * Shows the outcome of a friendship request as a card with a localized text, the other player's
 * user panel, a background tint and an add or remove icon. All four values are bound to the view
 * model's properties of the same names. Here the background Image is a serialized field.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using GuildChat;
using GuildChat.uGUI;
using Guilds.Models;
using Guilds.Models.Messages.Incoming;
using Guilds.Models.Requests;
using uGUI.Carousel;
using UnityEngine;
using UnityEngine.UI;

namespace Guilds
{
    [PlatformSpecificView(RunPlatform.All, typeof (FriendshipResponseMessageView), "FriendshipResponseMessage"), MediatorUgui]
    public class FriendshipResponseMessageView : MessageBaseView<FriendshipResponseMessageViewModel, FriendshipResponseMessage>
    {

        #region ViewModel altering properties

        public string MessageText {
            get { return messageLabel.text; }
            set {
                messageLabel.text = value;
            }
        }

        public Color BackgroundColor {
            get { return background.color; }
            set {
                background.color = value;
            }
        }
        
        public bool IsSpriteAdd {
            // Reports true only while spriteAdd is the shown sprite; setting true shows spriteAdd
            // and false shows spriteDel.
            get { return requestIcon.sprite == spriteAdd; }
            set {
                requestIcon.sprite = value ? spriteAdd : spriteDel;
            }
        }

        private UserId userId;

        public UserId UserId {
            get { return userId; }
            set {
                userId = value;
                // Also hands the id to the nested user panel's view model.
                userPanel.ViewModel.UserId = value;
            }
        }

        #endregion

        #region Unity Template

        [SerializeField] private Text messageLabel;
        [SerializeField] private UserPanelView userPanel;
        [SerializeField] private Image requestIcon;
        
        [SerializeField] private Sprite spriteAdd;
        [SerializeField] private Sprite spriteDel;

        [SerializeField] private Image background;

        #endregion

        #region Binding Views

        protected override void PrepareBindings()
        {
            base.PrepareBindings();
            // The base bindings are prepared first, then each view property is paired with its
            // view-model counterpart.
            Bind(() => MessageText, vm => vm.MessageText);
            Bind(() => UserId, vm => vm.UserId);
            Bind(() => BackgroundColor, vm => vm.BackgroundColor);
            Bind(() => IsSpriteAdd, vm => vm.IsSpriteAdd);
        }

        #endregion
    }
}
