// Stand-in for Prime31's GPGManager (plugin not available): the Play Game Services events that PlayGameServices raises.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;
        public static event Action userSignedOutEvent;
        public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
        public static event Action<string, string> submitScoreFailedEvent;
        public static event Action<string, bool> unlockAchievementSucceededEvent;
        public static event Action<string, string> unlockAchievementFailedEvent;

        /// <summary>
        /// These internal Raise methods let PlayGameServices fire the events directly. Prime31's
        /// GPGManager raises them from messages sent back by the native plugin.
        /// </summary>
        internal static void RaiseAuthenticationSucceeded(string playerId)
        {
            if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId);
        }

        internal static void RaiseAuthenticationFailed(string error)
        {
            if (authenticationFailedEvent != null) authenticationFailedEvent(error);
        }

        internal static void RaiseUserSignedOut()
        {
            if (userSignedOutEvent != null) userSignedOutEvent();
        }

        internal static void RaiseSubmitScoreSucceeded(string leaderboardId, Dictionary<string, object> result)
        {
            if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(leaderboardId, result);
        }

        internal static void RaiseSubmitScoreFailed(string leaderboardId, string error)
        {
            if (submitScoreFailedEvent != null) submitScoreFailedEvent(leaderboardId, error);
        }

        internal static void RaiseUnlockAchievementSucceeded(string achievementId, bool newlyUnlocked)
        {
            if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(achievementId, newlyUnlocked);
        }

        internal static void RaiseUnlockAchievementFailed(string achievementId, string error)
        {
            if (unlockAchievementFailedEvent != null) unlockAchievementFailedEvent(achievementId, error);
        }
    }
}
