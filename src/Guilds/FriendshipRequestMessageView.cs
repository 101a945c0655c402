/*
 * Shows an incoming friendship request as a card with the requester's user panel and accept and
 * cancel buttons. The user id and the blocked state arrive through bindings to the view model, and
 * clicks call its Accept or Reject.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;
using UnityEngine.UI;

namespace Guilds
{
    [PlatformSpecificView(RunPlatform.All, typeof(FriendshipRequestMessageView), "FriendshipRequestMessage"), MediatorUgui]
    public class FriendshipRequestMessageView : MessageBaseView<FriendshipRequestMessageViewModel, Models.Messages.Incoming.FriendshipRequestMessage>
    {
        #region ViewModel altering properties

        private Models.UserId userId;

        public Models.UserId UserId {
            get { return userId; }
            set {
                userId = value;
                // Pushes the id into the nested user panel's view model as well as keeping a copy
                // for the getter.
                userPanel.ViewModel.UserId = value;
            }
        }

        public bool BlockButtons {
            // Derived from the OK button only, since the setter gives both buttons the same state.
            get { return !btnOk.interactable; }
            set {
                btnOk.interactable = !value;
                btnCancel.interactable = !value;
            }
        }

        #endregion

        #region Unity Template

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
            Bind(() => UserId, vm => vm.UserId);
            Bind(() => BlockButtons, vm => vm.BlockButtons);
        }

        #endregion

        #region Action handlers

        public void OnClickOk()
        {
            // The view model blocks the buttons before it sends the response.
            ViewModel.Accept();   
        }

        public void OnClickCancel()
        {
            ViewModel.Reject();
        }

        #endregion
    }
}
