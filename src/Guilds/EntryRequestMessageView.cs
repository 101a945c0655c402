/*
 * Shows an incoming guild entry request as a chat card with the requester's user panel, a message
 * label and accept and cancel buttons. Its three public properties are filled through bindings to
 * the view model's properties of the same names. The two buttons forward clicks to the view
 * model's Accept and Reject.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;
using UnityEngine.UI;

namespace Guilds
{
    [PlatformSpecificView(RunPlatform.All, typeof (EntryRequestMessageView), "EntryRequestMessage"), MediatorUgui]
    public class EntryRequestMessageView : MessageBaseView<EntryRequestMessageViewModel, Models.Messages.Incoming.EntryRequestMessage>
    {
        #region ViewModel altering properties

        private Models.UserId userId;

        /// <summary>
        /// Keeps its own copy for the getter and also pushes the id into the nested user panel's
        /// view model.
        /// </summary>
        public Models.UserId UserId {
            get { return userId; }
            set {
                userId = value;
                userPanel.ViewModel.UserId = value;
            }
        }

        public string MessageText {
            get { return messageLabel.text; }
            set {
                messageLabel.text = value;
            }
        }

        public bool BlockButtons {
            // Reads only the OK button, which is enough because the setter sets both buttons to
            // the same state.
            get { return !btnOk.interactable; }
            set {
                btnOk.interactable = !value;
                btnCancel.interactable = !value;
            }
        }

        #endregion

        #region Unity Template

        [SerializeField] private Text messageLabel;

        [SerializeField] private GuildChat.uGUI.UserPanelView userPanel;

        [SerializeField] private Button btnOk;

        [SerializeField] private Button btnCancel;

        #endregion

        #region Unity Events

        public override void OnCreate()
        {
            base.OnCreate();
            btnOk.onClick.AddListener(OnClickOk);
            btnCancel.onClick.AddListener(OnClickCancel);
        }

        #endregion

        #region Binding Views

        protected override void PrepareBindings()
        {
            base.PrepareBindings();
            // The base bindings are prepared first, then each view property is paired with the
            // view-model property of the same name.
            Bind(() => UserId, vm => vm.UserId);
            Bind(() => MessageText, vm => vm.MessageText);
            Bind(() => BlockButtons, vm => vm.BlockButtons);
        }

        #endregion

        #region Action handlers

        public void OnClickOk()
        {
            ViewModel.Accept();
        }

        public void OnClickCancel()
        {
            ViewModel.Reject();
        }

        #endregion
    }
}
