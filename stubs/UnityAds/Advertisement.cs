// Stand-in for Unity Ads' UnityEngine.Advertisements (SDK not available): no ad network here; once
// initialized an ad is always ready and each shown ad reports itself watched to the end (ShowResult.Finished).
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public enum DebugLevel
        {
            Error = 1,
            INFO = 4,
        }

        public static DebugLevel debugLevel { get; set; }
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Advertisement: initialized for game " + gameId + (testMode ? " (test mode)" : string.Empty));
        }

        public static bool IsReady()
        {
            return isInitialized && !isShowing;
        }

        public static bool IsReady(string placementId)
        {
            return IsReady();
        }

        /// <summary>
        /// Show runs synchronously, so the callback gets Finished before Show returns, and
        /// placementId only goes into the log. Unity Ads plays the ad and reports the result once
        /// it closes.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result;
            if (!IsReady())
            {
                result = ShowResult.Failed;
            }
            else
            {
                isShowing = true;
                Debug.Log("Advertisement: ad " + placementId + " shown to the end");
                isShowing = false;
                result = ShowResult.Finished;
            }
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
