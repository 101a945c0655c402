/*
 * Shows one cross-promo offer as a child view. PrepareBindings links each view-model value to a
 * private property whose setter writes it onto a widget, so the labels, timer, button and
 * visibility follow the PromoOfferElementViewModel. Start connects the accept button to the view
 * model's AcceptOffer, so the view only forwards the click and the view model decides what
 * accepting does.
 */
using System.Linq.Expressions;
using Assets.Scripts.GameData.ViewModels;

namespace Assets.Scripts.Gui.CrossPromo
{
    using UnityEngine;

    using Garsatia.Gui;

    [PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(PromoOfferElementMediator), "PromoOfferElement")]
    internal class PromoOfferElementMediator : ViewBaseForViewModel<PromoOfferElementViewModel>
    {
        [SerializeField]
        private UILabel _titleLabel;
        [SerializeField]
        private UILabel _descriptionLabel;
        [SerializeField]
        private UILabel _timerTimeLabel;
        [SerializeField]
        private TextureLoaderMediator _textureLoader;
        [SerializeField]
        private ColoredButton _acceptButton;

        private Offer _offer;

        public override ViewType ViewType
        {
            get { return global::ViewType.ChildComponent; }
        }

        private void Start()
        {
            Events.Map(_acceptButton.onClick, OnAcceptButtonClick);

            ViewModel.Invalidate();
        }

        private void OnAcceptButtonClick()
        {
            ViewModel.AcceptOffer();
        }

        protected override void PrepareBindings()
        {
            Bind(() => Offer, p => p.Offer);
            Bind(() => TimerText, vm => vm.TimerText);
            Bind(() => ButtonText, vm => vm.ButtonText);
            Bind(() => ButtonColor, vm => vm.ButtonColor);
            // While a response is pending the button is disabled, so repeated taps don't reach
            // AcceptOffer until the view model clears the flag.
            Bind(() => IsWaiting, vm => vm.IsWaitingResponse);
            Bind(() => Availability, vm => vm.IsAvailable);
        }

        /// <summary>
        /// Setting this shows or hides the whole element's GameObject, which changes how many rows
        /// the parent dialog's grid has to lay out.
        /// </summary>
        private bool Availability
        {
            get { return ViewModel.IsAvailable; }
            set { gameObject.SetActive(value); }
        }

        private bool IsWaiting
        {
            get { return ViewModel.IsWaitingResponse; }
            set { _acceptButton.isEnabled = !value; }
        }

        private ColoredButton.ButtonColors ButtonColor
        {
            get { return ViewModel.ButtonColor; }
            set { _acceptButton.CurrentColor = value; }
        }

        private string ButtonText
        {
            get { return ViewModel.ButtonText; }
            set { _acceptButton.Text = value; }
        }

        private string TimerText
        {
            get { return ViewModel.TimerText; }
            set { _timerTimeLabel.text = value; }
        }

        /// <summary>
        /// Unlike the other bound properties, the getter returns the cached _offer rather than
        /// reading the view model. The setter fills the title and description and starts loading
        /// the icon from the offer's IconLink.
        /// </summary>
        private Offer Offer
        {
            get { return _offer; }
            set
            {
                _offer = value;
                _titleLabel.text = _offer.OfferTitle;
                _descriptionLabel.text = _offer.OfferDescription;
                _textureLoader.LoadTextureFromUrl(value.IconLink);
            }
        }
    }
}
