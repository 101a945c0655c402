using Assets.Scripts.GameData.Definitions.CommonDefinition;
using Assets.Scripts.GameData.Models;
using UnityEngine;
using UnityEngine.Advertisements;


namespace UnityAds
{
    [InstantiateAtRegister]
    internal class TestUnityAdsService : UnityAdsService, IGuiDrawer
    {
        UnityAdDefinition _adDefinition;
        bool _isShowing;

        public TestUnityAdsService() { }
        protected override UnityAdDefinition CurrentShowingAdDefinition { get { return _adDefinition; } }
        protected override bool IsShowing { get { return _isShowing; } }

        public override void OnContainerSet()
        {
            base.OnContainerSet();
            Use<IIMGuiDrawingService>().Subscribe(this);
        }

        public override CantShowReason TryShowAd(UnityAdDefinition adDefinition)
        {
            BeforeAdShowing();

            adDefinition.StatsEvents.TryShowAd();

            _adDefinition = adDefinition;
            _isShowing = true;
            return CantShowReason.None;
        }

        /// <summary>
        /// While an ad is showing, the tester ends it with one of the SDK's results.
        /// </summary>
        public void OnGui()
        {
            if (!_isShowing)
                return;

            foreach (var result in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed })
            {
                if (GUILayout.Button("Ad " + result))
                {
                    _isShowing = false;
                    HandleShowResult(result);
                    // Cleared only after HandleShowResult, because AfterAdShown reads the
                    // overridden CurrentShowingAdDefinition, which returns this field, for the
                    // result and its TypeId; the base setter's null does not reach this getter.
                    _adDefinition = null;
                    return;
                }
            }
        }

        protected override void OnDispose()
        {
            Use<IIMGuiDrawingService>().Unsubscribe(this);
            base.OnDispose();
        }
    }
}
