/*
 * Wraps PlayerPrefs with typed getters and setters over fixed keys, plus helpers for lists kept as
 * text: recent window names joined by newlines, pending purchase receipts as JSON per player, seen
 * news timestamps separated by commas, and per-user claw preferences. Every write goes through
 * SetString or SetInt, which save PlayerPrefs at once. A missing key reads as the member's own
 * default. OnSeenBannersSet is raised only from SetSeenTimestamps.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Typed access to the values the game keeps in PlayerPrefs, one key each (the key is the
/// member's name unless noted).
/// </summary>
public static class PlayerPreferences
{
	/// <summary>
	/// Seconds in one day: 24 * 60 * 60 = 86400.
	/// </summary>
	public const int UnixTimestampOfOneDay = 24 * 60 * 60;

	/// <summary>
	/// SaveRecentGui keeps at most this many names.
	/// </summary>
	private const int RecentGuiCount = 10;
	/// <summary>
	/// UserKey appends the player's hybrid id to these prefixes, giving one list per player.
	/// </summary>
	private const string IapInfosKey = "IapInfos_";
	private const string IapInfosIosKey = "IapInfosIOS_";
	private const string SeenNewsKey = "SeenNewsTimestamps";
	/// <summary>
	/// GetClawPreference appends the social link id to this prefix.
	/// </summary>
	private const string ClawPreferenceKey = "ClawPreference_";

	/// <summary>
	/// Raised with the number of news still unseen after SetSeenTimestamps.
	/// </summary>
	public static event Action<int> OnSeenBannersSet;

	/// <summary>
	/// A purchase stored on iOS and Wp until the server confirms it.
	/// </summary>
	public class IapInfoIOS
	{
		/// <summary>
		/// Serialized with Newtonsoft defaults, property names as JSON keys, so renaming a property
		/// leaves it unset when stored purchases are read back.
		/// </summary>
		public string Receipt { get; set; }
		public string TransactionId { get; set; }
		public string ProductId { get; set; }
		public string AdditionalData { get; set; }

		public override string ToString()
		{
			return string.Format("{0}:{1}", ProductId, TransactionId);
		}
	}

	#region Values

	public static string ActionValue
	{
		get { return GetString("ActionValue", string.Empty); }
		set { SetString("ActionValue", value); }
	}

	public static string AppFirstStart
	{
		get { return GetString("AppFirstStart", string.Empty); }
		set { SetString("AppFirstStart", value); }
	}

	public static bool ApplicationPausedBeforeExit
	{
		get { return GetBool("ApplicationPausedBeforeExit", false); }
		set { SetBool("ApplicationPausedBeforeExit", value); }
	}

	public static bool ApplicationPausedBeforeExitCached
	{
		get { return GetBool("ApplicationPausedBeforeExitCached", false); }
		set { SetBool("ApplicationPausedBeforeExitCached", value); }
	}

	/// <summary>
	/// True while the player wants to confirm spending real currency.
	/// </summary>
	public static bool BuyConfirmation
	{
		get { return GetBool("BuyConfirmation", true); }
		set { SetBool("BuyConfirmation", value); }
	}

	public static string CrashBuildNumber
	{
		get { return GetString("CrashBuildNumber", string.Empty); }
		set { SetString("CrashBuildNumber", value); }
	}

	public static int CrashWithUnhandledExceptionFlag
	{
		// Read directly, giving 0 when absent.
		get { return PlayerPrefs.GetInt("CrashWithUnhandledExceptionFlag", 0); }
		set { SetInt("CrashWithUnhandledExceptionFlag", value); }
	}

	public static bool CrashedWithUncaughtException
	{
		get
		{
			// True if any one of the four crash markers is set.
			return CrashWithUnhandledExceptionFlag != 0 || UncaughtExceptionUnityFlag
				|| UncaughtExceptionAndroidFlag || UncaughtExceptionIosFlag;
		}
	}

	/// <summary>
	/// Unix time in seconds after which the rate-us dialog may be shown.
	/// </summary>
	public static int DateForRateUsDialog
	{
		get { return PlayerPrefs.GetInt("DateForRateUsDialog", 0); }
		set { SetInt("DateForRateUsDialog", value); }
	}

	public static int DaysIntervalForRateUs
	{
		// 3 days until set.
		get { return PlayerPrefs.GetInt("DaysIntervalForRateUs", 3); }
		set { SetInt("DaysIntervalForRateUs", value); }
	}

	public static int DragonsCount
	{
		get { return PlayerPrefs.GetInt("DragonsCount", 0); }
		set { SetInt("DragonsCount", value); }
	}

	public static string FacebookAccessToken
	{
		// Stored under UniqueFacebookAccessToken rather than the member's name, as are the two
		// Facebook members below.
		get { return GetString("UniqueFacebookAccessToken", null); }
		set { SetString("UniqueFacebookAccessToken", value); }
	}

	public static string FacebookUserId
	{
		get { return GetString("UniqueFacebookUserId", null); }
		set { SetString("UniqueFacebookUserId", value); }
	}

	public static string FacebookUserName
	{
		get { return GetString("UniqueFacebookUserName", null); }
		set { SetString("UniqueFacebookUserName", value); }
	}

	public static bool FriendWasVisited
	{
		get { return GetBool("FriendWasVisited", false); }
		set { SetBool("FriendWasVisited", value); }
	}

	public static bool HaveFriendsInGame
	{
		get { return GetBool("HaveFriendsInGame", false); }
		set { SetBool("HaveFriendsInGame", value); }
	}

	public static int HintNumber
	{
		get { return PlayerPrefs.GetInt("HintNumber", 0); }
		set { SetInt("HintNumber", value); }
	}

	public static bool IsAppStartedFirstTime
	{
		// True on the first run, before anything is written under this key.
		get { return GetBool("IsAppStartedFirstTime", true); }
		set { SetBool("IsAppStartedFirstTime", value); }
	}

	public static bool IsFirstStartSession
	{
		get { return GetBool("IsFirstStartSession", false); }
		set { SetBool("IsFirstStartSession", value); }
	}

	public static bool IsLowDevice
	{
		// Stored as the int is_low_device; only the value 1 reads as true.
		get { return PlayerPrefs.GetInt("is_low_device", 0) == 1; }
		set { SetInt("is_low_device", value ? 1 : 0); }
	}

	/// <summary>
	/// Null when the player never chose a language; setting null forgets the choice.
	/// </summary>
	public static string LanguageShortcut
	{
		get { return GetString("LanguageShortcut", null); }
		set { SetString("LanguageShortcut", value); }
	}

	public static string LastCategory
	{
		get { return GetString("LastCategory", null); }
		set { SetString("LastCategory", value); }
	}

	public static string LastSocialId
	{
		get { return GetString("LastSocialId", null); }
		set { SetString("LastSocialId", value); }
	}

	public static double? OfferShownDate
	{
		get
		{
			double value;
			string stored = GetString("OfferShownDate", null);
			// Kept as a round-trip invariant string; a missing or unparsable value reads as null.
			return stored != null && double.TryParse(stored, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : null;
		}
		// Setting null deletes the key.
		set { SetString("OfferShownDate", value.HasValue ? value.Value.ToString("R", CultureInfo.InvariantCulture) : null); }
	}

	public static bool PlayerDontWantToAuthenticateInGC
	{
		get { return GetBool("PlayerDontWantToAuthenticateInGC", false); }
		set { SetBool("PlayerDontWantToAuthenticateInGC", value); }
	}

	public static bool ProfilePictureSaved
	{
		get { return GetBool("ProfilePictureSaved", false); }
		set { SetBool("ProfilePictureSaved", value); }
	}

	public static int PushNews
	{
		// Both push settings read 1 until set.
		get { return PlayerPrefs.GetInt("PushNews", 1); }
		set { SetInt("PushNews", value); }
	}

	public static int PushNotifications
	{
		get { return PlayerPrefs.GetInt("PushNotifications", 1); }
		set { SetInt("PushNotifications", value); }
	}

	public static string PushNotificationsToken
	{
		get { return GetString("PushNotificationsToken", null); }
		set { SetString("PushNotificationsToken", value); }
	}

	public static bool ReadyToSendUncaughtException
	{
		get { return GetBool("ReadyToSendUncaughtException", false); }
		set { SetBool("ReadyToSendUncaughtException", value); }
	}

	public static bool ReceivedMemoryWarning
	{
		get { return GetBool("ReceivedMemoryWarning", false); }
		set { SetBool("ReceivedMemoryWarning", value); }
	}

	public static bool ShowArmor
	{
		get { return GetBool("ShowArmor", true); }
		set { SetBool("ShowArmor", value); }
	}

	/// <summary>
	/// The server session; null before the first init response.
	/// </summary>
	public static string SqSessionId
	{
		get { return GetString("SqSessionId", null); }
		set { SetString("SqSessionId", value); }
	}

	public static bool UncaughtExceptionAndroidFlag
	{
		get { return GetBool("UncaughtExceptionAndroidFlag", false); }
		set { SetBool("UncaughtExceptionAndroidFlag", value); }
	}

	public static string UncaughtExceptionAndroidReason
	{
		get { return GetString("UncaughtExceptionAndroidReason", string.Empty); }
		set { SetString("UncaughtExceptionAndroidReason", value); }
	}

	public static string UncaughtExceptionAndroidTrace
	{
		get { return GetString("UncaughtExceptionAndroidTrace", string.Empty); }
		set { SetString("UncaughtExceptionAndroidTrace", value); }
	}

	public static bool UncaughtExceptionIosFlag
	{
		get { return GetBool("UncaughtExceptionIosFlag", false); }
		set { SetBool("UncaughtExceptionIosFlag", value); }
	}

	public static string UncaughtExceptionIosReason
	{
		get { return GetString("UncaughtExceptionIosReason", string.Empty); }
		set { SetString("UncaughtExceptionIosReason", value); }
	}

	public static string UncaughtExceptionIosTrace
	{
		get { return GetString("UncaughtExceptionIosTrace", string.Empty); }
		set { SetString("UncaughtExceptionIosTrace", value); }
	}

	public static bool UncaughtExceptionUnityFlag
	{
		get { return GetBool("UncaughtExceptionUnityFlag", false); }
		set { SetBool("UncaughtExceptionUnityFlag", value); }
	}

	public static string UncaughtExceptionUnityReason
	{
		get { return GetString("UncaughtExceptionUnityReason", string.Empty); }
		set { SetString("UncaughtExceptionUnityReason", value); }
	}

	public static string UncaughtExceptionUnityTrace
	{
		get { return GetString("UncaughtExceptionUnityTrace", string.Empty); }
		set { SetString("UncaughtExceptionUnityTrace", value); }
	}

	public static bool UseHeadTracking
	{
		get { return GetBool("UseHeadTracking", false); }
		set { SetBool("UseHeadTracking", value); }
	}

	public static bool WasAuthenticatedBeforePause
	{
		get { return GetBool("WasAuthenticatedBeforePause", false); }
		set { SetBool("WasAuthenticatedBeforePause", value); }
	}

	#endregion

	#region Generic preferences

	/// <summary>
	/// These take any key, so a caller using a key such as "HintNumber" reads or overwrites a named
	/// member above.
	/// </summary>
	public static bool HasPreferenceValue(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		// Saved at once, like every other write here.
		PlayerPrefs.Save();
	}

	public static int GetPreferenceIntValue(string key)
	{
		// A missing key reads as 0 here and as empty text in the string getter below.
		return PlayerPrefs.GetInt(key, 0);
	}

	public static string GetPreferenceStringValue(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty);
	}

	public static void SetPreference(string key, string value)
	{
		SetString(key, value);
	}

	public static void SetPreference(string key, int value)
	{
		SetInt(key, value);
	}

	/// <summary>
	/// A yes/no flag of a dialog ("ask again"); true until the player turns it off.
	/// </summary>
	public static bool TouchBoolPreference(string key)
	{
		// A missing key reads true, so a dialog keeps asking until the player has said no once.
		return GetBool(key, true);
	}

	public static void TouchBoolPreference(string key, bool value)
	{
		SetBool(key, value);
	}

	/// <summary>
	/// Length in characters of every value this class keeps, for logs about a full store.
	/// </summary>
	public static string GetPrefsSizeInfo()
	{
		// Reflection picks the public static string properties and reads each through its getter;
		// bool and int values aren't counted.
		var keys = typeof(PlayerPreferences).GetProperties()
			.Where(p => p.PropertyType == typeof(string) && p.CanRead)
			.Select(p => new { p.Name, Value = (string)p.GetValue(null, null) })
			.Where(p => !string.IsNullOrEmpty(p.Value))
			.OrderByDescending(p => p.Value.Length)
			.ToList();
		// For example, a RecentGui of 40 characters and an SqSessionId of 32 give "PlayerPrefs:
		// RecentGui=40, SqSessionId=32 total=72", longest first.
		return "PlayerPrefs: " + string.Join(", ", keys.Select(p => p.Name + "=" + p.Value.Length).ToArray())
			+ " total=" + keys.Sum(p => p.Value.Length);
	}

	public static void ClearAllEventsHandler()
	{
		// Drops every subscriber at once.
		OnSeenBannersSet = null;
	}

	public static void Uninit()
	{
		PlayerPrefs.Save();
	}

	#endregion

	#region Recent GUI

	/// <summary>
	/// Keeps the names of the last opened windows, newest last, for crash reports.
	/// </summary>
	public static void SaveRecentGui(string name, IServiceContainer container)
	{
		// Empty lines are dropped, so a missing key starts an empty list.
		var list = GetRecentGui().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		list.Add(name);
		// With 10 names stored, adding an 11th removes the oldest through RemoveRange(0, 1).
		if (list.Count > RecentGuiCount)
		{
			list.RemoveRange(0, list.Count - RecentGuiCount);
		}
		SetString("RecentGui", string.Join("\n", list.ToArray()));
	}

	public static string GetRecentGui()
	{
		return GetString("RecentGui", string.Empty);
	}

	public static void ClearRecentGui()
	{
		DeleteKey("RecentGui");
	}

	#endregion

	#region Device identifiers

	public static void SaveDeviceSpecificIdentifiers(NameValueCollection parameters)
	{
		var values = new Dictionary<string, string>();
		// A key with several values gets them joined by commas, as NameValueCollection's indexer
		// returns them.
		foreach (string key in parameters.AllKeys)
		{
			values[key] = parameters[key];
		}
		SetString("DeviceSpecificIdentifiers", JsonConvert.SerializeObject(values));
	}

	public static void LogSavedDeviceSpecificIdentifiers()
	{
		// Logs "none" when nothing was ever saved.
		DebugLogs.D.Log("Preferences", "Saved device identifiers: " + GetString("DeviceSpecificIdentifiers", "none"));
	}

	#endregion

	#region Purchases

	public static void StoreIapInfo(string receipt, IServiceContainer container)
	{
		var infos = GetIapInfos(container);
		// A receipt already stored isn't added twice, so the single Remove in RemoveIapInfo clears
		// it fully.
		if (!infos.Contains(receipt))
		{
			infos.Add(receipt);
			// Saved under IapInfos_ plus the hybrid id; without a config or an id, the suffix is
			// empty and all such players share one key.
			SetString(IapInfosKey + UserKey(container), JsonConvert.SerializeObject(infos));
		}
	}

	public static List<string> GetIapInfos(IServiceContainer container)
	{
		string text = GetString(IapInfosKey + UserKey(container), null);
		// No stored text gives a new empty list; stored JSON that doesn't parse throws from the
		// deserializer.
		return string.IsNullOrEmpty(text) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(text);
	}

	public static void RemoveIapInfo(string receipt, IServiceContainer container)
	{
		var infos = GetIapInfos(container);
		// The store is rewritten only if the receipt was there.
		if (infos.Remove(receipt))
		{
			SetString(IapInfosKey + UserKey(container), JsonConvert.SerializeObject(infos));
		}
	}

	public static void StoreIapInfoIOS(string receipt, string transactionId, string productId, string additionalData, IServiceContainer container)
	{
		var infos = GetIapInfosIOS(container);
		// Only the receipt decides duplicates, so a second store with the same receipt but other
		// fields is ignored.
		if (infos.All(i => i.Receipt != receipt))
		{
			infos.Add(new IapInfoIOS { Receipt = receipt, TransactionId = transactionId, ProductId = productId, AdditionalData = additionalData });
			SetString(IapInfosIosKey + UserKey(container), JsonConvert.SerializeObject(infos));
		}
	}

	public static List<IapInfoIOS> GetIapInfosIOS(IServiceContainer container)
	{
		string text = GetString(IapInfosIosKey + UserKey(container), null);
		return string.IsNullOrEmpty(text) ? new List<IapInfoIOS>() : JsonConvert.DeserializeObject<List<IapInfoIOS>>(text);
	}

	public static void RemoveIapInfoIOS(string receipt, IServiceContainer container)
	{
		var infos = GetIapInfosIOS(container);
		// Removes every entry with that receipt.
		if (infos.RemoveAll(i => i.Receipt == receipt) > 0)
		{
			SetString(IapInfosIosKey + UserKey(container), JsonConvert.SerializeObject(infos));
		}
	}

	/// <summary>
	/// Purchases are kept per player, so they are replayed for the account that made them.
	/// </summary>
	private static string UserKey(IServiceContainer container)
	{
		var config = container == null ? null : container.Use<IConfig>();
		// A null container, a null config or a null id all give the empty suffix.
		return config == null ? string.Empty : (config.UserHybridId ?? string.Empty);
	}

	#endregion

	#region News and claws

	public static int GetUnseenNewsCount(IServiceContainer container, List<long> newsTimestamps)
	{
		var seen = GetSeenTimestamps();
		// Duplicates count once: timestamps [5, 5, 7] with 5 already seen give 1.
		return newsTimestamps.Distinct().Count(t => !seen.Contains(t));
	}

	public static int GetUnseenNewsCount(IServiceContainer container, List<NewsBannerDefinition> news)
	{
		// A news item's StartDate is what marks it as seen.
		return GetUnseenNewsCount(container, news.Select(n => n.StartDate).ToList());
	}

	/// <summary>
	/// Adds the newly seen news and forgets those no longer shown, then reports how many are
	/// still unseen.
	/// </summary>
	public static void SetSeenTimestamps(List<long> seenTimestamps, List<long> allTimestamps, IServiceContainer container)
	{
		var seen = GetSeenTimestamps();
		// For example, seen {1, 2}, newly seen [3] and all [2, 3, 4]: the union gives {1, 2, 3},
		// the intersection {2, 3}, stored as "2,3".
		seen.UnionWith(seenTimestamps);
		seen.IntersectWith(allTimestamps);
		SetString(SeenNewsKey, string.Join(",", seen.Select(t => t.ToString(CultureInfo.InvariantCulture)).ToArray()));

		if (OnSeenBannersSet != null)
		{
			// In that example the count is 1, for timestamp 4.
			OnSeenBannersSet(GetUnseenNewsCount(container, allTimestamps));
		}
	}

	private static HashSet<long> GetSeenTimestamps()
	{
		var result = new HashSet<long>();
		// Parts that don't parse are skipped, so an empty store, which splits into one empty part,
		// gives an empty set.
		foreach (var part in GetString(SeenNewsKey, string.Empty).Split(','))
		{
			long value;
			if (long.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				result.Add(value);
			}
		}
		return result;
	}

	/// <summary>
	/// The claw clicks of the player, stored as JSON under a key of the player's social id.
	/// </summary>
	public static ClawPreference GetClawPreference(ISocialUser user)
	{
		// With no user the key is the bare prefix, shared by every caller without a user.
		string key = ClawPreferenceKey + (user != null ? user.SocialLinkId.Id : string.Empty);
		string json = GetString(key, null);
		ClawPreference preference = null;
		if (!string.IsNullOrEmpty(json))
		{
			try
			{
				// Unreadable JSON is logged and replaced by a new preference.
				preference = JsonConvert.DeserializeObject<ClawPreference>(json);
			}
			catch (Exception e)
			{
				DebugLogs.D.LogWarning("Preferences", "Claw preference unreadable: " + e.Message);
			}
		}
		if (preference == null)
		{
			preference = new ClawPreference();
		}
		// The key is handed over on every path, whether the preference is loaded or new.
		preference.SetKey(key);
		return preference;
	}

	#endregion

	#region Helpers

	private static string GetString(string key, string defaultValue)
	{
		// HasKey is checked first, so a missing key returns the caller's default, null included.
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : defaultValue;
	}

	private static void SetString(string key, string value)
	{
		// Null deletes the key, so a later read returns the getter's default.
		if (value == null)
		{
			PlayerPrefs.DeleteKey(key);
		}
		else
		{
			PlayerPrefs.SetString(key, value);
		}
		// Saves on every write, one disk write each time.
		PlayerPrefs.Save();
	}

	private static bool GetBool(string key, bool defaultValue)
	{
		// Any non-zero int reads as true.
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : defaultValue;
	}

	private static void SetBool(string key, bool value)
	{
		SetInt(key, value ? 1 : 0);
	}

	private static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	#endregion
}
