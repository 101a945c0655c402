/*
 * Web build of the social reporter: publishing, requests, achievements and scores go to the
 * hosting page through Unity's Application.ExternalCall, which calls the named JavaScript function
 * with the given arguments. Game Center pages, leaderboards, achievement resets, support letters
 * and player-model changes are not available here; those overrides only write "Not supported in
 * web!" to the Social log and do nothing else.
 */
namespace Garsatia.SocialManagement
{
    public class SocialReportManagerWeb : SocialReportManager
    {
        public SocialReportManagerWeb()
        {
        }

        protected override void InvokePluginPublishMethod(ActivityStory _def, string _param, string postType, bool _explicit = false)
        {
            // The arguments reach the page's PublishStory function in this order, and the explicit
            // flag is sent as 1 or 0 rather than as a boolean.
            UnityEngine.Application.ExternalCall("PublishStory", _param, _def.ActionType, _def.ObjectType, _def.Id, _explicit ? 1 : 0, postType);
            // The logged event parameter is the first 16 characters of the string that
            // GetStringMd5 returns for the story id joined with the parameter; Substring throws if
            // that string is shorter than 16.
            string _eventParam = UserEventRequest.GetStringMd5(_def.Id + _param).Substring(0, 16);
            UserEventLog.LogEvent(UserEventType.pst, null, _eventParam, "OG", postType);
        }

        /// <summary>
        /// Stream posts are accepted and dropped: nothing is sent to the page or logged.
        /// </summary>
        protected override void InvokePluginPublishMethod(StreamPost def, string param)
        {
        }

        public override void SendRequest(string message, string userId, string actionId = null, string objectId = null)
        {
            UnityEngine.Application.ExternalCall("sendRequest", message, userId, actionId, objectId);
        }

        protected override void ReportAchievement(string achievementId, float progress = 0)
        {
            // The base receives only the id, so it sees the default progress of 0 whatever was
            // passed, and the page gets no progress value either.
            base.ReportAchievement(achievementId);
            UnityEngine.Application.ExternalCall("reportAchievement", achievementId);
        }

        public override string GetAchievementId(string achievement)
        {
            // Callers get an empty string, never an id mapped from the achievement name.
            DebugLogs.D.Log("Social", "Not supported in web!");
            return string.Empty;
        }

        public override void UnInit()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        protected override void ReportExperienceToGameCenter(long experienceValue)
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        protected override void ReportDragonsCountToGameCenter(long dragonsCount)
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        public override void ResetAchievments()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        public override void ReportScore(int score)
        {
            DebugLogs.D.Log("Social", "Report score " + score);
            UnityEngine.Application.ExternalCall("PublishScore", score);
        }

        public override void OpenGameCenterPlayersPage()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        public override void OpenGameCenterHomePage()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        public override void OpenGameCenterRequestsPage()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        public override void OpenLeaderBoardsPage()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        public override void OpenExpLeaderBoardsPage()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        public override void OpenDragonLeaderBoardsPage()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        public override void OpenAchievementsPage()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        public override void SendSupportLetter()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        public override void SendReportExperienceToGameCenterIfChanged()
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }

        protected override void HandleOnValueChanged(PlayerModelEvent playerEvent)
        {
            DebugLogs.D.Log("Social", "Not supported in web!");
        }
    }
}
