/*
 * Google Play Games back end for the device social manager, built on the Prime31 PlayGameServices
 * plugin. OnContainerSet attaches handlers for score and unlock results, and UnInit detaches them
 * after the base cleanup. Scores are submitted only for authenticated non-admin users, and
 * achievements are unlocked only once complete. The unlock result is mapped back to the storage
 * key and passed to OnGameCenterRecievedAchievementReport. Page methods open the native
 * leaderboard and achievement UI when the player is authenticated, or call Java helpers for
 * settings screens, logging exceptions instead of rethrowing them.
 */
using GarsaTia;
using Prime31;

namespace Garsatia.SocialManagement
{
    internal class SocialReportManagerAndroid : SocialReportManagerDevices
    {
        #region Settings

        public override void OnContainerSet()
        {
            base.OnContainerSet();
            // These static plugin events hold a reference to this instance until the matching
            // removals in UnInit run, so each subscription here needs its removal there.
            GPGManager.submitScoreFailedEvent += GpgManagerOnSubmitScoreFailedEvent;
            GPGManager.submitScoreSucceededEvent += GpgManagerOnSubmitScoreSucceededEvent;

            GPGManager.unlockAchievementFailedEvent += GpgManagerOnUnlockAchievementFailedEvent;
            GPGManager.unlockAchievementSucceededEvent += GpgManagerOnUnlockAchievementSucceededEvent;
        }

        private string TranslateIdFromIosToAndroid(string id)
        {
            // Returns its argument unchanged, so the Storage lookup in ReportAchievement uses the
            // same key it was given.
            return id;
        }

        private void GpgManagerOnUnlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
        {
            // Play Games reports the platform id, so Storage.GetAchievementById maps it back to
            // the key before the base sends delete_player_achievement.
            OnGameCenterRecievedAchievementReport(true, Storage.GetAchievementById(achievementId));
        }

        private void GpgManagerOnUnlockAchievementFailedEvent(string achievementId, string error)
        {
            // Passing false makes the base send nothing, so the saved record stays with the shared
            // controller.
            OnGameCenterRecievedAchievementReport(false, Storage.GetAchievementById(achievementId));
        }

        private void GpgManagerOnSubmitScoreSucceededEvent(string leaderboardId, System.Collections.Generic.Dictionary<string, object> dictionary)
        {
            // Score results are only logged; neither outcome changes any state.
            DebugLogs.D.Log("Social", "Report result Succeeded for experience - " + leaderboardId);
        }


        private void GpgManagerOnSubmitScoreFailedEvent(string leaderboardId, string error)
        {
            DebugLogs.D.Log("Social", "Report result Failed for experience - " + leaderboardId + " Reason:" + error);
        }
        #endregion

        #region Reporting
        protected override void ReportExperienceToGameCenter(long experienceValue)
        {
            // Admin configurations never submit scores, even when authenticated.
            if (Use<ISocialUser>().AuthenticatedInGameCenter && !Use<IConfig>().IsAdmin)
            {
                PlayGameServices.submitScore(Storage.GetLeaderBoardId(LeaderBoardExperience), experienceValue, string.Empty);
            }
        }

        public override void UnInit()
        {
            base.UnInit();
            GPGManager.submitScoreFailedEvent -= GpgManagerOnSubmitScoreFailedEvent;
            GPGManager.submitScoreSucceededEvent -= GpgManagerOnSubmitScoreSucceededEvent;

            GPGManager.unlockAchievementFailedEvent -= GpgManagerOnUnlockAchievementFailedEvent;
            GPGManager.unlockAchievementSucceededEvent -= GpgManagerOnUnlockAchievementSucceededEvent;
        }

        protected override void ReportDragonsCountToGameCenter(long dragonsCount)
        {
            if (Use<ISocialUser>().AuthenticatedInGameCenter && !Use<IConfig>().IsAdmin)
            {
                // Uses the same guards as the experience report, but with the dragons leaderboard
                // key.
                PlayGameServices.submitScore(Storage.GetLeaderBoardId(LeaderBoardDragons), dragonsCount, string.Empty);
            }
        }

        protected override void ReportAchievement(string achievementId, float progress = 0f)
        {
            // For complete reports, the base call sends save_player_achievement before
            // authentication is checked.
            base.ReportAchievement(achievementId, progress);


            // Partial progress is never sent to Play Games; for example, progress 60 only logs in
            // the base, while progress 100 unlocks the achievement.
            if (Use<ISocialUser>().AuthenticatedInGameCenter && progress >= ACHIEVEMENT_COMPLETE_PROGRESS)
            {
                PlayGameServices.unlockAchievement(Storage.GetAchievementId(TranslateIdFromIosToAndroid(achievementId)), true);
            }
        }

        #region Gamecenter stuff

        public override void OpenGameCenterPlayersPage()
        {
            // Java-side failures arrive here as exceptions and are logged under PLUGIN instead of
            // reaching the caller.
            try
            {
                AndroidJavaObjectWrapper gpSevice = new AndroidJavaObjectWrapper("com.dorralin.googleplay.extention.PlayGameService");
                gpSevice.Call("OpenSettings");
            }
            catch (System.Exception ex)
            {
                DebugLogs.D.LogException("PLUGIN", ex);
            }

        }

        public override void OpenGameCenterHomePage()
        {
            try
            {
                // Same Java helper as OpenGameCenterPlayersPage but a different method; failures
                // are logged under Social.
                AndroidJavaObjectWrapper gpSevice = new AndroidJavaObjectWrapper("com.dorralin.googleplay.extention.PlayGameService");
                gpSevice.Call("OpenGameSettings");
            }
            catch (System.Exception ex)
            {
                DebugLogs.D.LogException("Social", ex);
            }
        }

        public override void OpenGameCenterRequestsPage()
        {
        }

        public override void ResetAchievments()
        {
            DebugLogs.D.Log("Social", "ResetAchievments not supported.");
        }

        #endregion

        #region API methods

        public override void SendRequest(string message, string userId, string actionId = null, string objectId = null)
        {
        }

        public override void OpenLeaderBoardsPage()
        {
            // Calls made while unauthenticated are ignored; the three page methods below use the
            // same guard.
            if (Use<ISocialUser>().AuthenticatedInGameCenter)
            {
                PlayGameServices.showLeaderboards();
            }
        }

        public override void OpenDragonLeaderBoardsPage()
        {
            if (Use<ISocialUser>().AuthenticatedInGameCenter)
            {
                PlayGameServices.showLeaderboard(Storage.GetLeaderBoardId(LeaderBoardDragons));
            }
        }

        public override void OpenExpLeaderBoardsPage()
        {
            if (Use<ISocialUser>().AuthenticatedInGameCenter)
            {
                PlayGameServices.showLeaderboard(Storage.GetLeaderBoardId(LeaderBoardExperience));
            }
        }

        public override void OpenAchievementsPage()
        {
            if (Use<ISocialUser>().AuthenticatedInGameCenter)
            {
                PlayGameServices.showAchievements();
            }
        }

        #endregion

        public override void SendSupportLetter()
        {
            try
            {
                DebugLogs.D.Log("Social", "SocialReportManagerAndroid.SendSupportLetter");
                string body = MakeSupportLetter("support_letter_version");
                string subject = Locale.Instance.GetString("support_message_title");
                // The recipient key depends on IsIntVersion. Any exception while building or
                // sending the mail is logged and swallowed.
                string destination = Locale.Instance.GetString(Use<IConfig>().IsIntVersion ? "support_android_mail" : "support_android_mail_ru");

                string attachment = Use<ILoggerEx>().GetCompressedLogs();
                AndroidJavaObjectWrapper.CallExternalStatic("com.dorralin.dw.utils.mail.SendMailUtil", "SendMailWithAttachment", destination, subject, body, attachment);
            }
            catch (System.Exception ex)
            {
                DebugLogs.D.LogException("Social", ex);
            }
        }

        #endregion
        #region Publishing

        protected override void InvokePluginPublishMethod(ActivityStory _streamDefiniton, string _param, string PostType, bool _explicit = false)
        {
        }

        protected override void InvokePluginPublishMethod(StreamPost def, string param)
        {
        }

        #endregion

        public override void ReportScore(int score)
        {
        }
    }
}
