/*
 * Exposes the offer shown by a promo task-complete dialog. OpenOtherGameUrl asks the ICrossPromo
 * service to go to the payer side of that offer.
 */
using System.Linq.Expressions;
using Assets.Scripts.Infrastracture.Services;

namespace Assets.Scripts.GameData.ViewModels.CrossPromo
{
    class PromoTaskCompleteDialogViewModel : ViewModelBase
    {
        private Offer _offer;

        public PromoTaskCompleteDialogViewModel(IServiceContainer container, IViewModelFactory factory)
            : base(container, factory)
        {
        }

        public Offer Offer
        {
            get
            {
                return _offer;
            }
            set
            {
                _offer = value;
                PropertyChanged(() => Offer);
            }
        }

        public void OpenOtherGameUrl()
        {
            // Reads the current Offer, so if no offer was assigned, null is passed to the service.
            Use<ICrossPromo>().GoToPayer(Offer);
        }
    }
}
