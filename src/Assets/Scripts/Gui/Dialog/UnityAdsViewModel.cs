/*
 * Turns the ad service's AdShowing and AdShown events into bindable state: a blocker flag that is
 * on during playback, and the last show result. Handlers are subscribed in the constructor and
 * removed in OnDispose, so the service stops calling into a disposed view model.
 */
using System.Linq.Expressions;
using Garsatia;
using UnityAds;

namespace Assets.Scripts.Gui.Dialog
{
    internal class UnityAdsViewModel : ViewModelBase
    {
        public UnityAdsViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
            Use<IUnityAdsService>().AdShowing += OnAdShowing;
            Use<IUnityAdsService>().AdShown += OnAdShown;
        }

        public bool EnableBlocker { get; private set; }

        public AdShowResult AdShowResult { get; private set; }

        private void OnAdShowing()
        {
            EnableBlocker = true;
            PropertyChanged(() => EnableBlocker);
        }

        private void OnAdShown(AdShowResult adShowResult)
        {
            // Both values are set before either change is raised, so a view handling one change
            // already sees the other value updated.
            AdShowResult = adShowResult;
            EnableBlocker = false;
            PropertyChanged(()=>AdShowResult);
            PropertyChanged(() => EnableBlocker);
        }

        protected override void OnDispose()
        {
            Use<IUnityAdsService>().AdShowing -= OnAdShowing;
            Use<IUnityAdsService>().AdShown -= OnAdShown;
            base.OnDispose();
        }
    }
}
