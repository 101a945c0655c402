/*
 * Stub for platforms without ads: every request is refused with AdsNotSupportedOnThisPlatform, and
 * IsAvailable is always false.
 */
using System;
using Assets.Scripts.GameData.Models;


namespace UnityAds
{
    public class UnityAdsServiceEmpty : ServiceBase, IUnityAdsService
    {
        public UnityAdsServiceEmpty() { }
        /// <summary>
        /// Handlers added here are discarded, so AdShown and AdShowing never reach subscribers;
        /// callers must rely on TryShowAd's return value.
        /// </summary>
        public event Action<AdShowResult> AdShown { add { } remove { } }

        public event Action AdShowing { add { } remove { } }

        public override void OnContainerSet()
        {
            DebugLogs.D.Log("UnityAds", "Unity Ads. Not supported platform");
        }
        public CantShowReason CanShowAd(Assets.Scripts.GameData.Definitions.CommonDefinition.UnityAdDefinition adDefinition)
        {
            return CantShowReason.AdsNotSupportedOnThisPlatform;
        }

        public bool IsAvailable(Assets.Scripts.GameData.Definitions.CommonDefinition.UnityAdDefinition adDefinition)
        {
            return false;
        }

        public CantShowReason TryShowAd(Assets.Scripts.GameData.Definitions.CommonDefinition.UnityAdDefinition adDefinition)
        {
            return CantShowReason.AdsNotSupportedOnThisPlatform;
        }
    }
}
