/*
 * Social manager for runs inside the Unity Editor. Each member only logs that the feature is
 * unsupported; the exceptions are GetAchievementId, which returns an empty string, and
 * ReportAchievement, which calls the base first. It derives directly from SocialReportManager, so
 * it creates no LinkStorage and no timer that would call Update.
 */
using UnityEngine;

namespace Garsatia.SocialManagement
{
	internal class SocialReportManagerUnity : SocialReportManager
	{
		#region Storage

		public override string GetAchievementId(string achievement)
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
			// Callers get an empty id, not null.
			return string.Empty;
		}

		#endregion

		#region Reporting

		protected override void ReportExperienceToGameCenter(long experienceValue)
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void UnInit()
		{
			// Only logs; nothing is detached here.
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		protected override void ReportDragonsCountToGameCenter(long dragonsCount)
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		/// <summary>
		/// The default progress of 100 applies only when the call is made through this type; Update
		/// passes the queued value explicitly.
		/// </summary>
		protected override void ReportAchievement(string achievementId, float progress = 100f)
		{
			// For progress of 100 or more, the base still sends save_player_achievement, so the
			// shared controller sees completions made in the Editor.
			base.ReportAchievement(achievementId, progress);
			DebugLogs.D.Log("Social", "Reporting achievement isn't supported in Unity Editor! Achievement: " + achievementId);
		}

		public override void ResetAchievments()
		{

			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		#endregion

		#region API methods

		protected override void InvokePluginPublishMethod(ActivityStory _def, string _param, string postType, bool _explicit = false)
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}
		protected override void InvokePluginPublishMethod(StreamPost def, string param)
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void SendRequest(string message, string userId, string actionId = null, string objectId = null)
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void ReportScore(int score)
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void OpenGameCenterPlayersPage()
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void OpenGameCenterHomePage()
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void OpenGameCenterRequestsPage()
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void OpenLeaderBoardsPage()
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void OpenExpLeaderBoardsPage()
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void OpenDragonLeaderBoardsPage()
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void OpenAchievementsPage()
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void SendSupportLetter()
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		public override void SendReportExperienceToGameCenterIfChanged()
		{
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}

		protected override void HandleOnValueChanged(PlayerModelEvent playerEvent)
		{
			// Player model events are only logged, so no dragon or experience change is tracked.
			DebugLogs.D.Log("Social", "Not supported in Unity Editor!");
		}
		#endregion
	}
}
