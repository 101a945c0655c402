/*
 * Social reporting for achievements, scores, requests to users, support letters and Facebook feed
 * posts, plus calls that open Game Center and leaderboard pages.
 */
namespace Garsatia.SocialManagement
{
	public interface ISocialReportManager : IServiceBase, IModelService
	{
		string GetAchievementId(string achievement);

		void ResetAchievments();

		void SendRequest(string message, string userId, string actionId = null,
			string objectId = null);
		
		void ReportScore(int score);
		
		void OpenGameCenterPlayersPage();

		void OpenGameCenterHomePage();

		void OpenGameCenterRequestsPage();
		
		void OpenLeaderBoardsPage();
		
		void OpenExpLeaderBoardsPage();
		
		void OpenDragonLeaderBoardsPage();
	
		void OpenAchievementsPage();

		void SendSupportLetter();
		
		void SendReportExperienceToGameCenterIfChanged();

		void AddAchievementToReport(string achievementId, float progress = 0);
		
		/// <summary>
		/// The explicit parameter needs the @ prefix because explicit is a C# keyword; actionId
		/// defaults to an empty string, not null.
		/// </summary>
		void PublishToFacebookFeed(PublishDefinition streamDefinition, StreamReason streamReason, string actionId = "",  
			bool @explicit = false);
	}
}
