// Stand-in for UnityEngine's Social API (engine not available): a local test user (id and name from the env
// vars UNITY_SOCIAL_USER_ID / UNITY_SOCIAL_USER_NAME, else "local-test-user"), scores and achievement
// progress kept in memory for the session.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Social calls never leave the process. The local user is made on first use and authenticates
	/// at once with success. After that, a score is kept only when it beats the board's stored one,
	/// and achievement progress never goes down. ShowDefaultAchievementCompletionBanner only stores
	/// its flag and shows no banner.
	/// </summary>
	public enum UserState
	{
		Online = 0,
		OnlineAndAway = 1,
		OnlineAndBusy = 2,
		Offline = 3,
		Playing = 4
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public static class GameCenterPlatform
	{
		static bool bannerShown;

		public static void ShowDefaultAchievementCompletionBanner(bool value) { bannerShown = value; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class UserProfile : IUserProfile
	{
		readonly string m_UserName;
		readonly string m_ID;
		readonly bool m_IsFriend;
		readonly UserState m_State;
		readonly Texture2D m_Image;

		public UserProfile() : this("Uninitialized", "0", false, UserState.Offline, new Texture2D(32, 32)) { }

		public UserProfile(string name, string id, bool friend, UserState state, Texture2D image)
		{
			m_UserName = name;
			m_ID = id;
			m_IsFriend = friend;
			m_State = state;
			m_Image = image;
		}

		public string userName { get { return m_UserName; } }
		public string id { get { return m_ID; } }
		public bool isFriend { get { return m_IsFriend; } }
		public UserState state { get { return m_State; } }
		public Texture2D image { get { return m_Image; } }

		public override string ToString() { return m_ID + " - " + m_UserName + " - " + m_IsFriend + " - " + m_State; }
	}

	public class LocalUser : UserProfile, ILocalUser
	{
		bool authenticatedValue;

		public LocalUser(string name, string id) : base(name, id, false, UserState.Online, new Texture2D(32, 32)) { }

		public void Authenticate(Action<bool> callback)
		{
			authenticatedValue = true;
			callback?.Invoke(true);
		}

		public bool authenticated { get { return authenticatedValue; } }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static ILocalUser user;
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		public static ILocalUser localUser
		{
			get
			{
				if (user == null)
				{
					string id = Environment.GetEnvironmentVariable("UNITY_SOCIAL_USER_ID");
					string name = Environment.GetEnvironmentVariable("UNITY_SOCIAL_USER_NAME");
					user = new SocialPlatforms.Impl.LocalUser(string.IsNullOrEmpty(name) ? "local-test-user" : name, string.IsNullOrEmpty(id) ? "local-test-user" : id);
				}
				return user;
			}
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok && (!scores.ContainsKey(board) || scores[board] < score)) scores[board] = score;
			callback?.Invoke(ok);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok) achievements[achievementID] = Math.Max(progress, achievements.TryGetValue(achievementID, out double old) ? old : 0.0);
			callback?.Invoke(ok);
		}

		// No platform window: the request is logged.
		public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI: " + achievements.Count + " achievements reported"); }
	}
}
