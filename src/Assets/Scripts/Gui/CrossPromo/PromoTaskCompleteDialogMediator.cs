/*
 * Shows a cross-promo task-complete dialog for a bound offer. The offer setter fills the title,
 * description and icon, and takes the accept button's caption from the offer's parent status.
 * Close just closes the dialog. Accept asks the view model to open the other game's URL and then
 * closes.
 */
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.GameData.ViewModels.CrossPromo;
using UnityEngine;

namespace Assets.Scripts.Gui.CrossPromo {
    [Garsatia.Gui.PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(PromoTaskCompleteDialogMediator), "PromoTaskCompleteDialog")]
    internal class PromoTaskCompleteDialogMediator : ViewBaseForViewModel<PromoTaskCompleteDialogViewModel> {
        [SerializeField]
        private UILabel _titleLabel;

        [SerializeField]
        private UILabel _descriptionLabel;

        [SerializeField] 
        private TextureLoaderMediator _iconTextureLoader;

        [SerializeField]
        private UIButton _closeButton;

        [SerializeField]
        private UIButton _acceptButton;

        private Offer _offer;

        public override ViewType ViewType {
            get { return ViewType.Dialog; }
        }

        protected override void PrepareBindings() {
            Bind( () => Offer, vm=>vm.Offer);
        }

        private Offer Offer
        {
            get { return _offer; }
            set
            {
                _offer = value;
                _titleLabel.text = value.TaskCompletedTitle;
                _descriptionLabel.text = value.TaskCompletedDescription;
                _iconTextureLoader.LoadTextureFromUrl(value.IconLink);
                // The caption goes on the first UILabel found under the accept button, so its text
                // follows the offer's captions instead of a fixed prefab text.
                _acceptButton.GetComponentInChildren<UILabel>().text = value.ParentStatus.Captions.TaskButtonOk;
            }
        }

        private void Start() {
            Events.Map(_closeButton.onClick, Close);
            Events.Map(_acceptButton.onClick, CloseAndGo);
            Use<IFxSoundManager>().SoundManager.Play("quest_done");
        }

        private void CloseAndGo() {
            // The URL is requested before Close, while the view model is still attached to this
            // view.
            ViewModel.OpenOtherGameUrl();
            Close();
        }
    }
}
