/*
 * On Android, drives a Java plugin object for friend queries, invites and pending gifts; on other
 * platforms every plugin call returns early or yields an empty result. The static constructor
 * creates that object once, leaving it null off Android or if creation throws, and starts a
 * process-wide list of invited ids. CheckGifts chains the pieces: for an authenticated user it
 * reads gifts, hands them to shared logic, clears them in the plugin, then reports limit warnings.
 */
using System;
using System.Collections.Generic;
using DebugLogs;
using GarsaTia;
using UnityEngine;

namespace Garsatia.SocialManagement
{
	public struct GiftCheckResult
	{
		public GiftCheckResult(bool giftCounterWarning, bool giftTimerWarning) : this()
		{
			GiftCounterWarning = giftCounterWarning;
			GiftTimerWarning = giftTimerWarning;
		}

		public bool GiftCounterWarning { get; private set; }
		public bool GiftTimerWarning { get; private set; }
	}

	internal class GpgService : ServiceBase, IPlayGameServices
	{
		private const string LogTag = "PlugIn";

		private static readonly AndroidJavaObjectWrapper Extention;
		private static readonly List<string> InvitedFriendsIds;

		static GpgService()
		{
			InvitedFriendsIds = new List<string>();

			if (Application.platform != RuntimePlatform.Android) return;

			try
			{
				Extention = new AndroidJavaObjectWrapper("com.dorralin.googleplay.extention.PlayGameService");
				D.Log(LogTag, "CREATED INCTANCES");
			}
			catch (Exception e)
			{
				D.LogException(LogTag, e);
			}
		}

		public GiftCheckResult CheckGifts()
		{
			var result = new GiftCheckResult();

			if (!Use<ISocialUser>().AuthenticatedInGameCenter)
				return result;

			// The fallback guarantees a non-null dictionary for SetInviteGifts and the Count
			// check.
			var receivedPresents = GetGifts() ?? new Dictionary<string, string>();

			SharedLogicCommands.SetInviteGifts(receivedPresents, TutorialModel.InTutorialOld);

			ClearGifts();

			// Both warnings stay false unless at least one gift was received in this call.
			if (receivedPresents.Count > 0)
				return new GiftCheckResult(Use<ISharedLogicQuery>().HasReachedInviteGiftsPerDayLimit(),
					Use<ISharedLogicQuery>().HasReachedInviteForUserLimit());

			return result;
		}

		public static void GetFriends()
		{
			D.Log(LogTag, "---------------------------------------------- getFriends()");
			if (Application.platform != RuntimePlatform.Android) return;

			Extention.Call<bool>("queryFriends");
		}

		public static void InviteFriend(string id, string msg, Action callback)
		{
			if (Application.platform != RuntimePlatform.Android) return;

			D.Log(LogTag, "GIFT InviteFriend: " + id);
			// An id the receiver already reports as invited gets no listener, no list entry and no
			// plugin call.
			if (GooglePlusReceiver.Instance.Invited(id)) return;

			if (callback != null)
			{
				GooglePlusReceiver.Instance.AddInviteListener(id, callback);
			}
			InvitedFriendsIds.Add(id);
			Extention.Call<bool>("inviteFriend", id, msg);
		}

		public static Dictionary<string, string> GetGifts()
		{
			var gifts = new Dictionary<string, string>();
			if (Application.platform != RuntimePlatform.Android) return gifts;

			var giftIds = Extention.Call<string>("getGiftSendersId");
			// Parses "a*1;b*2;a*3" into {a:"1", b:"2"}: pieces without exactly one '*' or with an
			// empty id are skipped, and the first count for a repeated id wins.
			var ids = giftIds.Split(';');
			foreach (var idAndCount in ids)
			{
				var arr = idAndCount.Split('*');
				if (arr.Length != 2 || string.IsNullOrEmpty(arr[0])) continue;

				if (!gifts.ContainsKey(arr[0]))
					gifts.Add(arr[0], arr[1]);
			}

			D.Log(LogTag, "GIFT RESULT: " + giftIds + " count:" + gifts.Count);
			return gifts;
		}

		public static void ClearGifts()
		{
			if (Application.platform != RuntimePlatform.Android) return;

			Extention.Call("clearGifts");
		}

		public static bool IsFriendInvited(string id)
		{
			// Covers only ids recorded by InviteFriend during this run of the process.
			return InvitedFriendsIds.Contains(id);
		}
	}
}
