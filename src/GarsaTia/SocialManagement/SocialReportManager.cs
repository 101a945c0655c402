/*
 * Base class for the platform social managers. It listens for player model changes, queues
 * achievement reports and passes completion bookkeeping to the shared controller. OnContainerSet
 * hooks HandleOnValueChanged into the player model, and UnInit unhooks it. Queued achievements
 * stay in _achievementsIds until Update hands each one to ReportAchievement and empties the queue.
 * A report with progress of 100 or more sends a save_player_achievement action. When a subclass
 * later confirms that the platform accepted it, OnGameCenterRecievedAchievementReport sends
 * delete_player_achievement for that id.
 */
using System.Collections.Generic;
using UnityEngine;
using GarsaTia;
using Prime31;

namespace Garsatia.SocialManagement
{
	public abstract class SocialReportManager : ServiceBase, ISocialReportManager
	{
		/// <summary>
		/// Pending reports, keyed by achievement id and holding the progress given when each was
		/// queued; each Update that finds entries empties it.
		/// </summary>
		protected Dictionary<string, float> _achievementsIds = new Dictionary<string, float>();
		/// <summary>
		/// In every ReportAchievement shown, progress at or above this value counts as complete.
		/// </summary>
		protected const float ACHIEVEMENT_COMPLETE_PROGRESS = 100f;

		#region Settings

		public override void OnContainerSet()
		{
			base.OnContainerSet();
			Use<IDataCenter>().PlayerModel.OnValueChanged += HandleOnValueChanged;
		}

		public virtual void UnInit()
		{
			// The data center may already be gone at shutdown, so the handler is removed only
			// while IDataCenter is still registered.
			if (Container.IsRegistred<IDataCenter>())
			{
				Use<IDataCenter>().PlayerModel.OnValueChanged -= HandleOnValueChanged;
			}
		}
		#endregion

		#region ISocialReportManager abstraction

		protected abstract void ReportExperienceToGameCenter(long experienceValue);

		protected abstract void ReportDragonsCountToGameCenter(long dragonsCount);

		protected virtual void ReportAchievement(string achievementID, float progress = 0f)
		{
			DebugLogs.D.Log("Social", "Achievment reporting start : " + achievementID + "; progress : " + progress);
			// Only complete reports send the save action; for example, progress 50 only logs,
			// while progress 100 also sends save_player_achievement with the id.
			if (progress >= ACHIEVEMENT_COMPLETE_PROGRESS)
			{
				HandleAchievement("save_player_achievement", achievementID);
			}
		}

		public abstract string GetAchievementId(string achievement);

		public abstract void ResetAchievments();

		public void AddAchievementToReport(string achievementId, float progress = 0f)
		{
			// Duplicates are ignored and the first progress wins: queuing "a" at 50 and then at
			// 100 before the next Update reports 50.
			if (!_achievementsIds.ContainsKey(achievementId))
				_achievementsIds.Add(achievementId, progress);

		}

		public void Update()
		{
			if (_achievementsIds.Count == 0)
				return;

			// Reports run over a copy, so a change to _achievementsIds during a ReportAchievement
			// call cannot break the enumeration; the queue is then cleared whatever each report
			// did.
			Dictionary<string, float> achievements = new Dictionary<string, float>(_achievementsIds);
			foreach (KeyValuePair<string, float> achievement in achievements)
				ReportAchievement(achievement.Key, achievement.Value);

			_achievementsIds.Clear();
		}

		#region Publishing

		protected abstract void InvokePluginPublishMethod(ActivityStory _streamDefiniton, string _param, string PostType, bool _explicit = false);

		protected abstract void InvokePluginPublishMethod(StreamPost def, string param);

		public void PublishToFacebookFeed(PublishDefinition streamDefinition, StreamReason streamReason, string actionId = "", bool @explicit = false)
		{
		}
		private void InvokeSharingCommand(StreamReason streamReason, string actionId)
		{
			DebugLogs.D.Log("Common", "Action id - " + actionId + " stream reason - " + streamReason);
			Dictionary<string, object> parameters = new Dictionary<string, object>
			{
			{"user_hybrid_id", Use<IConfig>().UserHybridId},
			{"target_id", Use<IConfig>().UserHybridId},
			{"network_id", (int) IdType.FACEBOOK},
			{"stream_type", streamReason.ToString().ToLower()},
			{"action_id", actionId}
		};
			Use<ISharedController>().OnAction("share", parameters, false);
		}

		protected void OnGameCenterRecievedAchievementReport(bool gameCenterResponce, string achievementId)
		{
			// Only a successful platform response sends delete_player_achievement; a failure
			// leaves the saved record alone.
			if (gameCenterResponce)
				HandleAchievement("delete_player_achievement", achievementId);
		}

		private void HandleAchievement(string command, string achievementId)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>
			{
				{"achievement_id", achievementId},
			};

			var sc = Use<ISharedController>();
			// The action is skipped when the container yields no ISharedController.
			if (sc != null)
				sc.OnAction(command, parameters, false);
		}

		private void PublishToFacebook(StreamPost streamDefiniton, string postId)
		{
			DebugLogs.D.Log("Social", "publish to facebook " + streamDefiniton);

			// Clears the last-post-id callback before the post goes out.
			Use<IDataCenter>().PlayerModel.OptionsModel.OnLastPostIdChanged = null;

			// When the player is not yet logged in to Facebook, the post is sent from the
			// authentication callback, and only if that login succeeded.
			if (Use<ISocialUser>().AuthenticatedInFacebook)
			{
				InvokePluginPublishMethod(streamDefiniton, postId);
			}
			else
				Use<ISocialUser>().AuthenticateInFacebook((_result, mixedFlow) =>
				{
					if (_result)
					{
						InvokePluginPublishMethod(streamDefiniton, postId);
					}
				});
		}

		#endregion

		#region In game requests

		public abstract void SendRequest(string message, string userId, string actionId = null, string objectId = null);

		#endregion
		#endregion

		#region IInfo abstraction

		public abstract void ReportScore(int score);

		#endregion

		#region ISocialReportManager abstraction

		public abstract void OpenGameCenterPlayersPage();

		public abstract void OpenGameCenterHomePage();

		public abstract void OpenGameCenterRequestsPage();

		public abstract void OpenLeaderBoardsPage();

		public abstract void OpenExpLeaderBoardsPage();

		public abstract void OpenDragonLeaderBoardsPage();

		public abstract void OpenAchievementsPage();


		public abstract void SendSupportLetter();

		public abstract void SendReportExperienceToGameCenterIfChanged();


		protected abstract void HandleOnValueChanged(PlayerModelEvent playerEvent);

		#endregion

	}
}
