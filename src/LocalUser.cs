/*
 * Base class for the platform's social player. It holds the friends dictionary keyed by social
 * link id, looks friends up by that key or by game user id, and gives shared defaults for sign-in,
 * URLs and profile members, leaving network-specific work abstract. Most answers come from other
 * services through Use: ISocialManager for loading state, IConfig for the hybrid id, IDataCenter
 * for the player's name and IPlayerNameProvider for name updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;

using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The player as the social networks see it; each platform derives its own variant (sign-in,
/// invites, friends of its networks). The base keeps the friends list that SocialManager fills and
/// answers what every platform answers the same way.
/// </summary>
public abstract class LocalUser : ServiceBase, ISocialUser
{
	/// <summary>
	/// The networks this platform's player can use, the platform's own first.
	/// </summary>
	protected List<SocialNetwork> _socials = new List<SocialNetwork>();

	/// <summary>
	/// Keyed by social link id, which pairs an id with a network, so the same person reached
	/// through two networks can sit under two keys.
	/// </summary>
	private Dictionary<SocialLinkId, UserInfo> _friends = new Dictionary<SocialLinkId, UserInfo>();

	public Dictionary<SocialLinkId, UserInfo> Friends
	{
		get { return _friends; }
	}

	public SocialLinkId SocialLinkId
	{
		// Built anew on every read from id and SocialCode, so it follows any change in what the
		// subclass returns.
		get { return new SocialLinkId(id, SocialCode); }
	}

	public abstract SocialNetwork SocialCode { get; }

	public List<SocialNetwork> socials
	{
		get { return _socials; }
	}

	public virtual void ApplyModel(AJSValue data)
	{
	}

	#region friends

	public void ClearFriends()
	{
		_friends.Clear();
	}

	/// <summary>
	/// Holders of the old dictionary keep it; the user goes on with an empty one.
	/// </summary>
	public void SetFriendsNewInstance()
	{
		_friends = new Dictionary<SocialLinkId, UserInfo>();
	}

	public void CleanFriendList(SocialNetwork socialType)
	{
		// The keys are copied with ToList first, because removing from a Dictionary while
		// enumerating it throws.
		foreach (var key in _friends.Where(p => p.Value.SocialNetwork == socialType).Select(p => p.Key).ToList())
		{
			_friends.Remove(key);
		}
	}

	public bool IsFriend(SocialLinkId socialLinkId)
	{
		return _friends.ContainsKey(socialLinkId);
	}

	public bool IsFriend(UserId socialLinkId)
	{
		// Scans the values by user id, one pass over all friends; an empty id never matches.
		return !socialLinkId.IsEmpty && _friends.Values.Any(p => p.UserId == socialLinkId);
	}

	public bool TryFindFriend(UserId hybridId, out UserInfo userInfo)
	{
		// Takes the first friend with that id; userInfo is null for an empty id or no match.
		userInfo = hybridId.IsEmpty ? null : _friends.Values.FirstOrDefault(p => p.UserId == hybridId);
		return userInfo != null;
	}

	public virtual bool FriendsAreAvailable
	{
		// True when any friend is known or either sign-in holds, even before a list has loaded,
		// for example when signed in to Facebook with no friends stored yet.
		get { return _friends.Count > 0 || AuthenticatedInGameCenter || AuthenticatedInFacebook; }
	}

	public bool FriendsAreLoading
	{
		get { return Use<ISocialManager>().FriendsAreLoading; }
	}

	public abstract void GetGameCenterFriends(Action<List<IUserProfile>> onFriendsLoaded);

	public abstract void GetFacebookFriends(Action<List<IUserProfile>> onFriendsLoaded);

	#endregion

	public void UpdatePlayerName()
	{
		Use<IPlayerNameProvider>().UpdatePlayerName();
	}

	#region urls

	public virtual void OpenUrl(string url)
	{
		Application.OpenURL(url);
	}

	public abstract void OpenFAQUrl();

	public abstract void OpenForumUrl();

	public abstract void OpenMoreGamesUrl();

	public virtual void OpenFanPageUrl()
	{
		// The fan page address is the localized string under facebook_fan_page.
		OpenUrl(Locale.Get("facebook_fan_page"));
	}

	#endregion

	#region sign-in

	public abstract void AuthenticateInGameCenter(Action<bool> callback, bool loginTimeoutCheck = false);

	public abstract void AuthenticateInFacebook(Action<bool, bool> callback);

	public virtual void ResumeSessionInFacebook(Action<bool, bool> callback)
	{
		// Default for platforms with no session to resume: reports false for both flags,
		// synchronously, before returning.
		callback(false, false);
	}

	public virtual void FacebookConnection(Action<bool, bool> callback)
	{
		// Unless a subclass overrides it, connecting only tries to resume a session.
		ResumeSessionInFacebook(callback);
	}

	public abstract void SilentAuth();

	public virtual void SaveCurrentId()
	{
	}

	public virtual bool IsGcAccountChanged()
	{
		return false;
	}

	/// <summary>
	/// The player has a world of the game's own, i.e. sign-in gave a hybrid id.
	/// </summary>
	public virtual bool AuthenticatedInDragonsWorld
	{
		get { return !string.IsNullOrEmpty(Use<IConfig>().UserHybridId); }
	}

	public abstract bool AuthenticatedInGameCenter { get; }

	public abstract bool AuthenticatedInFacebook { get; }

	public virtual void LogoutGC(Action<bool> callback)
	{
		callback(false);
	}

	public virtual void CheckAuthorized(Action<bool> authStateChecked)
	{
		// By default, only Game Center sign-in counts as authorized.
		authStateChecked(AuthenticatedInGameCenter);
	}

	public virtual void LogoutFacebook()
	{
	}

	public abstract void Uninit();

	#endregion

	#region invite and permissions

	public abstract void InviteFriends(SocialLinkId friendLinkId, string name, Action onInviteFriendsComplete = null);

	public abstract void InviteFriends(Action onInviteFriendsComplete = null, bool forceGCInvite = false);

	public abstract bool CanInviteFriends { get; }

	public virtual void ReportFriendInvites()
	{
	}

	public abstract bool IsAllPermissionGranted();

	public abstract void RequestNewPermissionInFacebook(Action<bool, bool> callback);

	public abstract void DismissDialogs();

	#endregion

	public abstract void GetCurrency(Action<CurrencyVO> _onCurrencyLoaded);

	public abstract void GetPricepoints(Action<List<PricepointVO>> _onPricepointsLoaded);

	public abstract string FacebookId { get; }

	public abstract string AccessToken { get; }

	#region profile

	[Obsolete("Use Name property from PlayerModel instead")]
	public virtual string userName
	{
		get { return Use<IDataCenter>().PlayerModel.Name; }
	}

	public abstract string gender { get; }

	public abstract string id { get; }

	public bool isFriend
	{
		// These two profile members are fixed: the player never reads as their own friend and
		// always reads as online.
		get { return false; }
	}

	public UserState state
	{
		get { return UserState.Online; }
	}

	public abstract Texture2D image { get; }

	#endregion
}
