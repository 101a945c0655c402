/*
 * Builds the cross-promo offers dialog from the ICrossPromo service's status and received offers,
 * creating one PromoOfferElementViewModel per offer. When the service reports an accept response,
 * the matching element is found by reference and given the offer again, which resets its waiting
 * state. Elements report availability changes here, and these are forwarded through
 * ElementsAvailabilityChanged.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Assets.Scripts.GameData.ViewModels.Base;
using Assets.Scripts.Infrastracture.Services;
using DebugLogs;

namespace Assets.Scripts.GameData.ViewModels
{
    class PromoOffersDialogViewModel : ListViewModelBase<PromoOfferElementViewModel>
    {
        public Status Status { get; private set; }
        public System.Collections.Generic.IList<Offer> Offers { get; private set; }

        public Captions Captions { get; private set; }

        public event Action ElementsAvailabilityChanged;

        public PromoOffersDialogViewModel(IServiceContainer container, IViewModelFactory factory)
            : base(container, factory)
        {
            Status = container.Use<ICrossPromo>().Status;

            // Construction fails without a status, because the captions come from it.
            if (Status == null)
            {
                throw new Exception("Status is not available");
            }

            Offers = container.Use<ICrossPromo>().ReceivedOffers;
            Captions = Status.Captions;

            RebuildElementViewModels(Offers, UpdateChildViewModel);

            Use<ICrossPromo>().OnAcceptOfferRecieved += OnAcceptOfferRecieved;

            PropertyChanged(() => Offers);
            PropertyChanged(() => Captions);
        }

        private void UpdateChildViewModel(PromoOfferElementViewModel childviewmodel, Offer datum)
        {
            childviewmodel.Offer = datum;
            // Captions are set after Offer. The Captions setter then re-raises the
            // accept-dependent properties with the captions in place.
            childviewmodel.Captions = Captions;
        }

        private void OnAcceptOfferRecieved(AcceptOfferResponse response, Offer offer)
        {
            // First throws if no element holds this exact offer instance.
            var element = ElementViewModels.First(p => p.Offer == offer);
            element.Offer = offer;
        }

        protected override void OnDispose()
        {
            // Unsubscribes before the base disposal, so the service no longer calls back into this
            // dialog.
            Use<ICrossPromo>().OnAcceptOfferRecieved -= OnAcceptOfferRecieved;
            base.OnDispose();
        }

        /// <summary>
        /// The element argument is not passed on, so listeners only learn that some element
        /// changed.
        /// </summary>
        public void OnElementsAvailabilityChanged(PromoOfferElementViewModel elementViewModel)
        {
            if (ElementsAvailabilityChanged != null)
            {
                ElementsAvailabilityChanged();
            }
        }
    }
}
