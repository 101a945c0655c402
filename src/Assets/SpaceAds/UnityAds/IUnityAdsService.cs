/*
 * Contract over UnityEngine.Advertisements: Init with test mode and log level, check readiness,
 * show an ad by default or by zone, and receive results through OnResult.
 */
using System;
namespace Assets.SpaceAds.UnityAds
{
    using UnityEngine;
    using UnityEngine.Advertisements;

    public interface IUnityAdsService
    {
        bool IsShowing { get; }
        bool IsSupported { get; }
        bool IsInitialized { get; }

        void Init(bool enableTestMode,
            Advertisement.DebugLevel logLevel = Advertisement.DebugLevel.Error);

        bool IsReady();
        bool IsReady(string zoneID);
        void ShowAd();
        void ShowAd(string zoneID);

        event Action<string, ShowResult> OnResult;
    }
}
