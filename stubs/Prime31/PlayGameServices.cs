// Stand-in for Prime31's PlayGameServices (plugin not available): sign-in answers for a local test user
// (SOCIAL_TEST_USER_ID / SOCIAL_TEST_USER_NAME / SOCIAL_TEST_USER_AVATAR); scores and achievements are accepted and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class PlayGameServices
    {
        static GPGPlayerInfo player;
        static bool debugLog;
        static readonly HashSet<string> unlocked = new HashSet<string>();

        public static void enableDebugLog(bool shouldEnable)
        {
            debugLog = shouldEnable;
        }

        /// <summary>
        /// Silent sign-in always succeeds here with the test user and shows no screen, just as
        /// authenticate does. On a device it can fail quietly when the player has not signed in
        /// before.
        /// </summary>
        public static void attemptSilentAuthentication()
        {
            authenticate();
        }

        public static void authenticate()
        {
            player = new GPGPlayerInfo { playerId = TestUser.Id, name = TestUser.Name, avatarUri = TestUser.AvatarUri };
            Log("signed in as local test user " + player.playerId);
            GPGManager.RaiseAuthenticationSucceeded(player.playerId);
        }

        /// <summary>Null while nobody is signed in.</summary>
        public static GPGPlayerInfo getLocalPlayerInfo()
        {
            return player;
        }

        public static bool isSignedIn()
        {
            return player != null;
        }

        public static void submitScore(string leaderboardId, long score, string scoreTag)
        {
            if (player == null)
            {
                GPGManager.RaiseSubmitScoreFailed(leaderboardId, "Not signed in");
                return;
            }
            Log("score " + score + " submitted to leaderboard " + leaderboardId);
            GPGManager.RaiseSubmitScoreSucceeded(leaderboardId, new Dictionary<string, object> { { "score", score }, { "scoreTag", scoreTag } });
        }

        /// <summary>
        /// The result event fires at once. newlyUnlocked is true only the first time an id is
        /// unlocked in this process, because the set lives only in memory.
        /// </summary>
        public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
        {
            if (player == null)
            {
                GPGManager.RaiseUnlockAchievementFailed(achievementId, "Not signed in");
                return;
            }
            Log("achievement " + achievementId + " unlocked");
            GPGManager.RaiseUnlockAchievementSucceeded(achievementId, unlocked.Add(achievementId));
        }

        public static void showLeaderboards()
        {
            Log("showLeaderboards: no Play Games screen in the local stand-in");
        }

        public static void showLeaderboard(string leaderboardId)
        {
            Log("showLeaderboard " + leaderboardId + ": no Play Games screen in the local stand-in");
        }

        public static void showAchievements()
        {
            Log("showAchievements: no Play Games screen in the local stand-in");
        }

        static void Log(string message)
        {
            if (debugLog)
            {
                Debug.Log("PlayGameServices: " + message);
            }
        }
    }
}
