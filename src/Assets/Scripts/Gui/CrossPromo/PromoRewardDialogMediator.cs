/*
 * Shows a cross-promotion reward dialog. Bindings push the view model's offer and reward list into
 * the two setters. The offer setter fills the title and description and loads the icon from a URL.
 * The list setter rebuilds the element views under the container. Start wires both buttons to
 * Close and plays a sound when the dialog opens.
 */
using System.Collections.Generic;
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.GameData.ViewModels.CrossPromo;
using Assets.Scripts.Gui.Component;
using UnityEngine;

namespace Assets.Scripts.Gui.CrossPromo {
    [Garsatia.Gui.PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(PromoRewardDialogMediator), "PromoRewardDialog")]
    internal class PromoRewardDialogMediator : ListViewBase<PromoRewardDialogViewModel, PromoRewardElementViewModel> 
    {
        [SerializeField]
        private UILabel _titleLabel;

        [SerializeField]
        private UILabel _descriptionLabel;

        [SerializeField] 
        private TextureLoaderMediator _iconTextureLoader;

        [SerializeField]
        private Layout _elementsContainer;

        [SerializeField]
        private ListScroll _listScroll;

        [SerializeField]
        private UIButton _closeButton;

        [SerializeField]
        private UIButton _acceptButton;

        private Offer _offer;

        private List<PromoRewardElementViewModel> _elementViewModels;

        public override ViewType ViewType {
            get { return ViewType.Dialog; }
        }

        protected override void PrepareBindings() {
            // The two bindings are independent, because neither setter reads the field the other
            // one writes.
            this.Bind( () => ElementViewModels, vm=>vm.ElementViewModels);
            this.Bind( () => Offer, vm=>vm.Offer);
        }

        private Offer Offer {
            get { return _offer; }
            // Setting the offer updates the labels and starts the icon load straight away, so a
            // later offer replaces all three.
            set {
                _offer = value;
                _titleLabel.text = value.RewardTitle;
                _descriptionLabel.text = value.RewardDescription;
                _iconTextureLoader.LoadTextureFromUrl(value.IconLink);
            }
        }

        public List<PromoRewardElementViewModel> ElementViewModels {
            get { return _elementViewModels; }
            set {
                _elementViewModels = value;
                // The element views are rebuilt under the layout's game object from the new list.
                RebuildElementViews<PromoRewardElementMediator>(_elementsContainer.gameObject, value);
                // The scroll is invalidated only after the rebuild, once the container holds the
                // new element views.
                _listScroll.Invalidate();
            }
        }

        private void Start() {
            Events.Map(_closeButton.onClick, Close);
            // Accept only closes here, unlike the task-complete dialog, where accept also opens a
            // URL.
            Events.Map(_acceptButton.onClick, Close);
            Use<IFxSoundManager>().SoundManager.Play("quest_done");
        }
    }
}
