/*
 * Amazon GameCircle back end for the device social manager. OnContainerSet attaches readiness
 * logging and starts the client, and UnInit detaches those handlers after the base cleanup. Score
 * and achievement reports go out only when the player is signed in and the service is ready; each
 * submission attaches a completion handler that detaches itself when it runs. A successful
 * complete achievement goes to OnGameCenterRecievedAchievementReport so the shared controller
 * drops its saved record. Every page-opening method shows the same GameCircle overlay, and
 * requests, publishing and ReportScore do nothing here.
 */
using GarsaTia;
using UnityEngine;

namespace Garsatia.SocialManagement
{
    class SocialReportManagerAmazon : SocialReportManagerDevices
    {
        #region Settings

        public override void OnContainerSet()
        {
            base.OnContainerSet();
            AGSClient.ServiceReadyEvent += OnGameCircleReady;
            AGSClient.ServiceNotReadyEvent += OnGameCircleNotReady;

            // Readiness is announced through the two events above, which are attached before the
            // client starts.
            AGSClient.Init(true, true, false);
        }

        public override void UnInit()
        {
            base.UnInit();
            AGSClient.ServiceReadyEvent -= OnGameCircleReady;
            AGSClient.ServiceNotReadyEvent -= OnGameCircleNotReady;
        }

        public override void ResetAchievments()
        {
            Debug.Log("ResetAchievments not supported.");
        }

        #endregion

        #region API methods

        public override void SendRequest(string message, string userId, string actionId = null, string objectId = null)
        {

        }
        #endregion

        #region Publishing

        protected override void InvokePluginPublishMethod(ActivityStory _streamDefiniton, string _param, string postType, bool _explicit = false)
        {

        }
        protected override void InvokePluginPublishMethod(StreamPost _streamDefiniton, string _param)
        {

        }

        #endregion

        public override void ReportScore(int _score)
        {
        }

        public override void OpenGameCenterPlayersPage()
        {
        }

        public override void OpenGameCenterHomePage()
        {
        }

        public override void OpenGameCenterRequestsPage()
        {
        }

        #region Reporting
        protected override void ReportDragonsCountToGameCenter(long _dragonsCount)
        {
            if (Use<ISocialUser>().AuthenticatedInGameCenter && AGSClient.IsServiceReady())
            {
                // Pop-ups stay off while the score is in flight; OnScoreSubmittingCompleting turns
                // them back on and removes itself from SubmitScoreCompleted.
                AGSClient.SetPopUpEnabled(false);
                AGSLeaderboardsClient.SubmitScoreCompleted += OnScoreSubmittingCompleting;
                AGSLeaderboardsClient.SubmitScore(Storage.GetLeaderBoardId(LeaderBoardDragons), _dragonsCount);
            }
        }

        protected override void ReportExperienceToGameCenter(long _experienceValue)
        {
            if (Use<ISocialUser>().AuthenticatedInGameCenter && AGSClient.IsServiceReady())
            {
                AGSClient.SetPopUpEnabled(false);
                AGSLeaderboardsClient.SubmitScoreCompleted += OnScoreSubmittingCompleting;
                AGSLeaderboardsClient.SubmitScore(Storage.GetLeaderBoardId(LeaderBoardExperience), _experienceValue);
            }
        }

        protected override void ReportAchievement(string _achievementID, float _progress)
        {
            // When progress is 100 or more, the base call sends the save action first, whether or
            // not GameCircle is usable.
            base.ReportAchievement(_achievementID, _progress);

            DebugLogs.D.Log("Social", "ReportAchievement : " + AGSClient.IsServiceReady() + " - " + AGSPlayerClient.IsSignedIn());


            if (AGSClient.IsServiceReady() && AGSPlayerClient.IsSignedIn())
            {
                // The local is declared before the lambda is assigned so that the lambda can refer
                // to itself when it unsubscribes.
                System.Action<AGSUpdateAchievementResponse> onUpdateAchievementComplete = null;
                onUpdateAchievementComplete = (AGSUpdateAchievementResponse _response) =>
                {
                    // UpdateAchievementCompleted is shared by every update in flight, so a
                    // response for another achievement is ignored and this handler stays attached
                    // until its own response arrives. The comparison uses the platform id from
                    // Storage, not the key.
                    if (_response.achievementId != Storage.GetAchievementId(_achievementID))
                    {
                        return;
                    }
                    if (_response.IsError())
                    {
                        DebugLogs.D.LogError("Social", "Achievment error : " + _response.error + " \n " + _response.ToString() + "; achievement id : " + _achievementID + "; progress : " + _progress);
                    }
                    // The handler is removed after the first completion that belongs to its
                    // achievement.
                    AGSAchievementsClient.UpdateAchievementCompleted -= onUpdateAchievementComplete;
                    // Only a complete report goes back to the base. For example, progress 100 with
                    // no error passes true and sends delete_player_achievement; an error passes
                    // false and nothing is sent.
                    if (Use<ISocialUser>().AuthenticatedInGameCenter && _progress >= ACHIEVEMENT_COMPLETE_PROGRESS)
                    {
                        OnGameCenterRecievedAchievementReport(!_response.IsError(), _achievementID);
                    }
                };

                AGSAchievementsClient.UpdateAchievementCompleted += onUpdateAchievementComplete;

                DebugLogs.D.Log("Social", "Storage LB id for : " + _achievementID + " = : " + Storage.GetAchievementId(_achievementID) + " ; progress = " + _progress);
                // Progress is passed through as given, so partial progress is reported to
                // GameCircle too, even though only 100 or more triggers the save and delete
                // actions.
                AGSAchievementsClient.UpdateAchievementProgress(Storage.GetAchievementId(_achievementID), _progress);
            }
        }

        public override void SendSupportLetter()
        {
            Debug.Log("SocialReportManagerAmazon.SendSupportLetter");
            string body = MakeSupportLetter("support_letter_version");
            string subject = Locale.Instance.GetString("support_message_title");
            // The recipient key depends on IsIntVersion. The body comes from MakeSupportLetter and
            // the attachment is the compressed logs; all four strings go to a static Android Java
            // helper.
            string destination = Locale.Instance.GetString(Use<IConfig>().IsIntVersion ? "support_android_mail" : "support_android_mail_ru");

            string attachment = Use<ILoggerEx>().GetCompressedLogs();
            AndroidJavaObjectWrapper.CallExternalStatic("com.dorralin.dw.utils.mail.SendMailUtil", "SendMailWithAttachment", destination, subject, body, attachment);
        }

        #region Gamecenter stuff

        public override void OpenAchievementsPage()
        {
            ShowGameCircleOverlay();
        }

        public override void OpenLeaderBoardsPage()
        {
            ShowGameCircleOverlay();
        }

        public override void OpenDragonLeaderBoardsPage()
        {
            ShowGameCircleOverlay();
        }

        public override void OpenExpLeaderBoardsPage()
        {
            ShowGameCircleOverlay();
        }

        private void ShowGameCircleOverlay()
        {
            // Without sign-in or a ready service, the overlay request is dropped silently.
            if (Use<ISocialUser>().AuthenticatedInGameCenter && AGSClient.IsServiceReady())
            {
                AGSClient.ShowGameCircleOverlay();
            }
        }

        private void OnScoreSubmittingCompleting(AGSSubmitScoreResponse _response)
        {
            // Undoes the pop-up suppression set when the score was submitted, and detaches, so the
            // next submission must attach the handler again.
            AGSClient.SetPopUpEnabled(true);
            AGSLeaderboardsClient.SubmitScoreCompleted -= OnScoreSubmittingCompleting;
            if (_response.IsError())
            {
                DebugLogs.D.LogWarning("Social", "--------------    !!!   Amazon SCORE SUBMITTING ERROR   !!!    -------------\n" + _response.error);
            }
        }


        #endregion

        #region AmazonCallbacks

        private void OnGameCircleReady()
        {
            DebugLogs.D.Log("Social", "Amazon GameCircle ready...");
        }

        private void OnGameCircleNotReady(string _reason)
        {
            DebugLogs.D.LogWarning("Social", "--------------    !!!  Amazon GAME CIRCLE NOT READY  !!!    ---------------\n" + _reason);
        }

        #endregion

        #endregion
    }
}
