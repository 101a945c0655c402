/*
 * Game Center back end for the device social manager, using Unity's Social API plus native
 * IosInternal calls. When the player is authenticated, scores go to the dragons and experience
 * leaderboards through Social.ReportScore, and the results are only logged. A complete achievement
 * is reported at 100 percent, and the callback hands the outcome to
 * OnGameCenterRecievedAchievementReport. Some page methods open Game Center through URLs or a
 * native call; the leaderboard and achievement page methods do nothing.
 */
using GarsaTia;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Garsatia.SocialManagement
{
	internal class SocialReportManagerIOS : SocialReportManagerDevices
	{
		#region Settings

		public override void OnContainerSet()
		{
			base.OnContainerSet();
			// Asks Game Center to show its own banner when an achievement is completed.
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			
		}
		#endregion

		#region Report

		protected override void ReportDragonsCountToGameCenter(long dragonsCount)
		{
			if (Use<ISocialUser>().AuthenticatedInGameCenter)
			{
				Social.ReportScore(dragonsCount, Storage.GetLeaderBoardId(LeaderBoardDragons), response => DebugLogs.D.Log("Social", "Report result for dragons - " + response));
			}
		}

		protected override void ReportExperienceToGameCenter(long experienceValue)
		{
			if (Use<ISocialUser>().AuthenticatedInGameCenter)
			{
				Social.ReportScore(experienceValue, Storage.GetLeaderBoardId(LeaderBoardExperience), response =>DebugLogs.D.Log("Social", "Report result for experience - " + response + " with value " + experienceValue));
			}
		}

		protected override void ReportAchievement(string achievementId, float progress = 100f)
		{
			// The base receives 0 instead of the real progress, so on iOS the base never sends
			// save_player_achievement; only the delete after a successful report reaches the
			// shared controller.
			base.ReportAchievement(achievementId, 0f);
			var iosAchievementId = Storage.GetAchievementId(achievementId);
			
			if (Use<ISocialUser>().AuthenticatedInGameCenter && progress >= ACHIEVEMENT_COMPLETE_PROGRESS)
			{
				// Progress is always sent as 100, and the callback passes the platform id from
				// Storage, not the original key, to the base.
				Social.ReportProgress(iosAchievementId, 100.0, gameCenterResponce => OnGameCenterRecievedAchievementReport(gameCenterResponce, iosAchievementId));
			}
		}

		public override void ResetAchievments()
		{
			IosInternal._resetAchievements();
		}

		public override void SendRequest(string message, string userId, string actionId = null, string objectId = null)
		{
		}

		public override void ReportScore(int score)
		{
		}
		#endregion

		#region Gamecenter stuff

		public override void OpenGameCenterPlayersPage()
		{
			Application.OpenURL("gamecenter:/me");
		}

		public override void OpenGameCenterRequestsPage()
		{
			Application.OpenURL("gamecenter:/requests");
		}

		public override void OpenLeaderBoardsPage()
		{
		}

		public override void OpenExpLeaderBoardsPage()
		{
		}

		public override void OpenDragonLeaderBoardsPage()
		{
		}

		public override void OpenAchievementsPage()
		{
		}
		public override void OpenGameCenterHomePage()
		{
			IosInternal._openGarsaTiaPage();
		}

		public override void SendSupportLetter()
		{
			DebugLogs.D.Log("Social", "SocialReportManagerIOS.SendSupportLetter");
			string body = MakeSupportLetter("support_letter_version");
			string destination = Locale.Instance.GetString(Use<IConfig>().IsIntVersion ? "support_ios_mail" : "support_ios_mail_ru");
			
			string subject = Locale.Instance.GetString("support_message_title");

			// The native call takes body, subject and destination in that order, unlike the
			// destination-first order of the Android mail helper.
			string attachment = Use<ILoggerEx>().GetCompressedLogs();

			IosInternal._sendSupportLetterWithAttachment(body, subject, destination, attachment);
		}
		#endregion

		#region Publishing

		protected override void InvokePluginPublishMethod(ActivityStory _def, string _param, string postType, bool _explicit = false)
		{
		}
		protected override void InvokePluginPublishMethod(StreamPost def, string param)
		{
		}

		#endregion

		public static void InvokeCrashWithUncaughtException()
		{
			IosInternal._crashWithUncaughtException();
		}
	}
}
