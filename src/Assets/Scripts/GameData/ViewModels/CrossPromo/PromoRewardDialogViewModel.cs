/*
 * Holds the offer and the received-reward data for a promo reward dialog. Assigning
 * RecievedRewardsData raises its own change and then rebuilds one PromoRewardElementViewModel
 * child per reward, each filled in by UpdateElementView.
 */
using System.Linq.Expressions;
using Assets.Scripts.GameData.ViewModels.Base;
using Assets.Scripts.Rewards;

namespace Assets.Scripts.GameData.ViewModels.CrossPromo
{
    class PromoRewardDialogViewModel : ListViewModelBase<PromoRewardElementViewModel>
    {
        private Offer _offer;
        private RecievedRewardsData _recievedRewardsData;

        public PromoRewardDialogViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public Offer Offer
        {
            get { return _offer; }
            set
            {
                _offer = value;
                PropertyChanged(() => Offer);
            }
        }

        public RecievedRewardsData RecievedRewardsData
        {
            get { return _recievedRewardsData; }
            set
            {
                _recievedRewardsData = value;
                PropertyChanged(() => RecievedRewardsData);

                // The list is rebuilt on every assignment, so the children always match the latest
                // rewards. The assigned value must not be null, because Rewards is read from it
                // directly.
                RebuildElementViewModels<RecievedReward>(_recievedRewardsData.Rewards, UpdateElementView);
            }
        }

        /// <summary>
        /// Callback given to RebuildElementViewModels. Setting RecievedReward lets each element
        /// compute its own display fields.
        /// </summary>
        private void UpdateElementView(PromoRewardElementViewModel elementviewmodel, RecievedReward datum)
        {
            elementviewmodel.RecievedReward = datum;
        }
    }
}
