/*
 * Shows Unity Ads on request. TryShowAd raises AdShowing and runs the ordered CanShowAd checks. On
 * success it records the ad as current and polls on a timer until the SDK, which is initialized
 * lazily on the first poll, reports the ad ready. The outcome arrives by one of three routes: the
 * SDK callback HandleShowResult, the CheckTimedOut timer, or an immediate refusal. Every route
 * except the AlreadyShowing refusal ends in AfterAdShown, which releases the timers, updates
 * shared logic, clears the current ad and raises AdShown.
 */
using System;
using Assets.Scripts.GameData.Definitions.CommonDefinition;
using Assets.Scripts.GameData.Models;
using UnityEngine;
using UnityEngine.Advertisements;


namespace UnityAds
{
    internal class UnityAdsService : ServiceBase, IUnityAdsService
    {
        enum UnityAdsServiceState
        {
            NotInitialized,
            Initializing,
            Initialized,
        }

        /// <summary>
        /// CheckAdIsReady is subscribed on CheckInterval and CheckTimedOut on CheckTimeOut;
        /// whichever path ends the wait first releases both.
        /// </summary>
        const double CheckInterval = 1000;
        const double CheckTimeOut = 5000;

        Advertisement.DebugLevel _logLevel = Advertisement.DebugLevel.Error;
        /// <summary>
        /// Goes from NotInitialized to Initializing in LateInitialization, then to Initialized on
        /// the first poll that sees the SDK up. It never goes back, so LateInitialization runs at
        /// most once per service.
        /// </summary>
        UnityAdsServiceState _state = UnityAdsServiceState.NotInitialized;
        ShowOptions _showOptions;

        public UnityAdsService() { }

        public event Action<AdShowResult> AdShown;
        public event Action AdShowing;

        string AppId { get { return Use<IConfig>().AdsAppId; } }
        /// <summary>
        /// Non-null while a request is in flight; IsShowing treats that as busy, which makes
        /// CanShowAd refuse any second request.
        /// </summary>
        protected virtual UnityAdDefinition CurrentShowingAdDefinition { get; private set; }

        void LateInitialization()
        {
            DebugLogs.D.Log("UnityAds", "Late initialization start." + LogInfo());
            _state = UnityAdsServiceState.Initializing;
            // Made before the early returns: the SDK may already be up (the other ad service starts it).
            _showOptions = new ShowOptions();
            _showOptions.resultCallback = HandleShowResult;

            if (!IsSupported) { DebugLogs.D.LogError("UnityAds", "Platform is not supported"); }
            if (IsInitialized) { DebugLogs.D.LogWarning("UnityAds", "Unity Ads is already initialized."); return; }

            // Returning here leaves the state at Initializing, so no later poll retries; unless
            // the SDK comes up by other means, the request ends through the timeout.
            if (string.IsNullOrEmpty(AppId))
            {
                DebugLogs.D.LogError("UnityAds", "The game ID value is not set. A valid game ID is required to initialize Unity Ads.");
                return;
            }

            Advertisement.debugLevel = _logLevel;
            var testMode = Use<IConfig>().IsDebug;

            DebugLogs.D.Log("UnityAds", string.Format("Initializing Unity Ads for game ID {0} with test mode {1}...", AppId, testMode ? "enabled" : "disabled"));
            Advertisement.Initialize(AppId, testMode);
        }

        public CantShowReason CanShowAd(UnityAdDefinition adDefinition)
        {
            // Checks run in this order and the first failure wins: a request made while an ad is
            // showing on an unsupported platform gets AlreadyShowing. SDK initialization and ad
            // readiness are not checked here; ShowAd waits for them.
            if (IsShowing)
            { return CantShowReason.AlreadyShowing; }
            if (!IsSupported)
            { return CantShowReason.AdsNotSupportedOnThisPlatform; }
            if (!IsAvailableOnThisBuild(adDefinition))
            { return CantShowReason.NotAvailableOnThisBuild; }
            if (!IsAvailableThroughConfig(adDefinition))
            { return CantShowReason.DisabledThroughConfig; }
            if (!Use<ISharedLogicQuery>().Ads.CheckAdCanShow(adDefinition.TypeId))
            { return CantShowReason.SharedLogicCheckFailed; }

            return CantShowReason.None;
        }

        public bool IsAvailable(UnityAdDefinition adDefinition)
        {
            // Only the build and config checks; it ignores whether an ad is showing, platform
            // support and the shared-logic limit.
            return IsAvailableOnThisBuild(adDefinition) && IsAvailableThroughConfig(adDefinition);
        }

        protected bool IsAvailableOnThisBuild(UnityAdDefinition adDefinition)
        {
            return Use<IConfig>().BuildTypeId == adDefinition.BuildType;
        }

        protected bool IsAvailableThroughConfig(UnityAdDefinition adDefinition)
        {
            switch (adDefinition.RewardType)
            {
                case AdRewardType.NoReward:
                    return Use<IConfig>().AdsFreeEnabled;
                case AdRewardType.FightEnergy:
                    return Use<IConfig>().AdsEnergyEnabled;
                case AdRewardType.RealBalance:
                    return Use<IConfig>().AdsRealEnabled;
                default:
                    // Also reached from CanShowAd, so an unknown reward type makes TryShowAd throw
                    // rather than return a reason.
                    throw new ArgumentOutOfRangeException("RewardType is unknown:" + adDefinition.RewardType);
            }
        }

        protected virtual bool IsShowing { get { return Advertisement.isShowing || CurrentShowingAdDefinition != null; } }
        protected bool IsSupported { get { return Advertisement.isSupported; } }
        protected bool IsInitialized { get { return Advertisement.isInitialized; } }

        protected bool IsReady(UnityAdDefinition adDefinition)
        {
            return Advertisement.IsReady(adDefinition.IntegrationId);
        }

        public virtual CantShowReason TryShowAd(UnityAdDefinition adDefinition)
        {
            BeforeAdShowing();

            var canShow = CanShowAd(adDefinition);
            if (canShow == CantShowReason.None)
            {
                ShowAd(adDefinition);
            }
            else if (canShow == CantShowReason.AlreadyShowing)
            {
                // The pending ad is left untouched; only this request is reported as refused.
                if (AdShown != null)
                {
                    AdShown(new AdShowResult
                    {
                        AdDefinition = adDefinition,
                        UnityShowResult = default(ShowResult),
                        CantShowReason = canShow
                    });
                }
            }
            else
            {
                // Set so that AfterAdShown reports this ad and updates shared logic for its TypeId
                // before clearing it again.
                CurrentShowingAdDefinition = adDefinition;
                AfterAdShown(canShow, default(ShowResult));
            }
            return canShow;
        }

        protected void ShowAd(UnityAdDefinition adDefinition)
        {
            // Analytics
            adDefinition.StatsEvents.TryShowAd();

            // just try to show ad and check if it is ready in the timer
            DebugLogs.D.Log("UnityAds", "Queueing ad now for def: " + adDefinition);
            CurrentShowingAdDefinition = adDefinition;

            DebugLogs.D.Log("UnityAds", "Subscribing timers" + LogInfo());
            // Both timers are cancelled later with TryRelease(this), from whichever path ends the
            // wait first.
            Use<IModelTimersService>().Subscribe(CheckInterval, CheckAdIsReady, false);
            Use<IModelTimersService>().Subscribe(CheckTimeOut, CheckTimedOut, true);
            // Polls once immediately, so an ad that is already ready is shown without waiting for
            // the first interval.
            CheckAdIsReady();
        }

        void CheckAdIsReady()
        {
            DebugLogs.D.Log("UnityAds", "Checking ad is ready..." + LogInfo());
            if (_state == UnityAdsServiceState.NotInitialized)
            {
                LateInitialization();
            }
            if (IsInitialized)
            {
                if (_state == UnityAdsServiceState.Initializing)
                {
                    _state = UnityAdsServiceState.Initialized;
                    DebugLogs.D.Log("UnityAds", "Initialized" + LogInfo());
                }
                if (_state == UnityAdsServiceState.Initialized && IsReady(CurrentShowingAdDefinition))
                {
                    DebugLogs.D.Log("UnityAds", "Ad is ready. Showing..." + LogInfo());
                    DebugLogs.D.Log("UnityAds", "Releasing timers" + LogInfo());
                    // Releasing before Show stops the timeout from firing while the ad plays; from
                    // here on, the outcome comes only through HandleShowResult via _showOptions.
                    Use<IModelTimersService>().TryRelease(this);
                    Advertisement.Show(CurrentShowingAdDefinition.IntegrationId, _showOptions);
                }
            }
        }

        void CheckTimedOut()
        {
            DebugLogs.D.Log("UnityAds", "Initialization timed out." + LogInfo());
            DebugLogs.D.Log("UnityAds", "Releasing timers" + LogInfo());
            Use<IModelTimersService>().TryRelease(this);
            // Reports the current ad as not shown with reason TimedOut, whether the SDK never
            // initialized or the ad never became ready.
            AfterAdShown(CantShowReason.TimedOut, default(ShowResult));
        }

        string LogInfo()
        {
            return string.Format("  State:{0} Def:{1}", _state, CurrentShowingAdDefinition);
        }

        protected void BeforeAdShowing()
        {
            if (AdShowing != null) { AdShowing(); }
        }

        protected void AfterAdShown(CantShowReason cantShowReason, ShowResult showResult)
        {
            DebugLogs.D.Log("UnityAds", "Releasing timers" + LogInfo());
            Use<IModelTimersService>().TryRelease(this);

            // Built before CurrentShowingAdDefinition is cleared, so the result still names the
            // ad.
            var result = new AdShowResult
            {
                AdDefinition = CurrentShowingAdDefinition,
                UnityShowResult = showResult,
                CantShowReason = cantShowReason
            };

            DebugLogs.D.Log("UnityAds", "AfterAdShown " + result + LogInfo());

            // Only a finished ad with no refusal reason counts as watched; Skipped, Failed,
            // timeouts and refusals all go to UpdateStateOnCanNotShowAd.
            if (cantShowReason == CantShowReason.None && showResult == ShowResult.Finished)
            {
                SharedLogicCommands.UpdateAdState(CurrentShowingAdDefinition.TypeId);
            }
            else
            {
                DebugLogs.D.LogWarning("UnityAds", "Unable to show ad. Result:" + result + LogInfo());
                SharedLogicCommands.UpdateStateOnCanNotShowAd(CurrentShowingAdDefinition.TypeId);
            }

            // Cleared before AdShown is raised, so a handler that calls TryShowAd is not refused
            // as AlreadyShowing on account of this ad.
            CurrentShowingAdDefinition = null;

            if (AdShown != null) { AdShown(result); }
        }

        protected void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    DebugLogs.D.Log("UnityAds", "The ad was successfully shown." + LogInfo());
                    break;
                case ShowResult.Skipped:
                    DebugLogs.D.LogWarning("UnityAds", "The ad was skipped before reaching the end." + LogInfo());
                    break;
                case ShowResult.Failed:
                    DebugLogs.D.LogError("UnityAds", "The ad failed to be shown." + LogInfo());
                    break;
            }
            DebugLogs.D.Log("UnityAds", "-------- " + LogInfo());

            // Every SDK result, failures included, is passed with CantShowReason.None; IsFailed
            // still flags Failed through UnityShowResult.
            AfterAdShown(CantShowReason.None, result);
        }
    }
}
