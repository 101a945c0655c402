/*
 * Base class for the Facebook services. It owns the public flow (guard checks, storing callbacks
 * on the shared Facebook receiver, clearing saved data on logout) and hands the SDK work to
 * protected hooks that subclasses override; by default these hooks only log that Facebook is
 * unsupported and report failure. User id, name and token are kept in player preferences and
 * refreshed from the receiver's login-data event, which is subscribed in OnContainerSet, so that
 * method must run before any login. Loading friends is chained: GetFriends requests invitable
 * friends, and the receiver's invitable-loaded event then starts the friends request.
 */
using System;
using System.Collections.Generic;
using Infrastracture.Services;
using UnityEngine;

using UnityEngine.SocialPlatforms;

public abstract class FacebookProvider : ServiceBase, IFacebookProvider
{
	/// <summary>
	/// Backed by player preferences, so the value persists across sessions.
	/// </summary>
	public string UserName {
		get { return PlayerPreferences.FacebookUserName; }
		private set { PlayerPreferences.FacebookUserName = value; }
	}

	public override void OnContainerSet ()
	{
		base.OnContainerSet ();
		// Both handlers are added with +=, so each further call subscribes them again. The lambda
		// ignores the invitable list and only starts the friends request.
		this.Use<IFacebookReceiver> ().OnLoginDataRecieved += LoginDataReceived;
		this.Use<IFacebookReceiver> ().OnInvitableFriendsLoaded += (l => GetFriendsInternal ());
	}

	private void LoginDataReceived (LoginData data)
	{
		UserId       = data.UserID;
		UserName     = data.UserName;
		AccessToken  = data.AccessToken;
	}
				
	private void LogNotSupportedMessage ()
	{
		DebugLogs.D.Log ("Common", "Facebook is not supported in Unity Editor");
	}
    
	#region IFacebookProvider implementation

	public virtual bool Authenticated {
		get {
			LogNotSupportedMessage ();
			return false;
		}
	}

	public virtual void UnInit ()
	{
		// Only the authentication callback is cleared; the handlers added in OnContainerSet stay
		// subscribed.
		IFacebookReceiver fbReceiver = SocialReceiver;
		if (fbReceiver != null) {
			if (fbReceiver.OnAuthenticatePlayerComplete != null) {
				fbReceiver.OnAuthenticatePlayerComplete = null;
			}
		}
	}

	public virtual IFacebookReceiver SocialReceiver {
		get { return this.Use<IFacebookReceiver> (); }
	}


	public bool IsAllPermissionGranted ()
	{
		if (!Authenticated) {
			DebugLogs.D.LogWarning ("Social", "Not authenticated in facebook!");
			return false;
		}

		return IsAllPermissionGrantedInternal ();
	}

	protected virtual bool IsAllPermissionGrantedInternal ()
	{
		DebugLogs.D.Log ("Social", "FacebookProvider.IsAllPermissionGranted");
		LogNotSupportedMessage ();
		return false;
	}

	/// <summary>
	/// If already signed in, the callback fires at once with (true, false) and the receiver is left
	/// untouched. Otherwise the callback is first stored on the receiver, so a subclass that
	/// reports through the receiver can reach it, and then the subclass hook is started.
	/// </summary>
	public void Authenticate (Action<bool/*login success*/, bool /*need relogin*/> _onAuthenticated, bool requestPermissions)
	{
		if (Authenticated) {
			DebugLogs.D.LogWarning ("Social", "Already authenticated in facebook!");
			_onAuthenticated (true, false);
			return;
		}

		SocialReceiver.OnAuthenticatePlayerComplete = _onAuthenticated;

		DebugLogs.D.Log ("Social", "Not authenticated in facebook. Trying to login/request new permissions");

		AuthenticateInternal (_onAuthenticated);
	}

	protected virtual void AuthenticateInternal (Action<bool, bool> onAuthenticated)
	{
		LogNotSupportedMessage ();
		onAuthenticated (false, false);
	}

	/// <summary>
	/// Earlier profiles are cleared and the callback is stored before the request, so results from
	/// a previous load are not mixed into this one.
	/// </summary>
	public void GetFriends (Action<List<IUserProfile>> onFriendsLoaded)
	{
		SocialReceiver.ClearFriendsProfiles ();
		SocialReceiver.OnFriendsLoaded = onFriendsLoaded;

		GetInvitableFriends ();
	}
		
	public void LogOut ()
	{
		// When not signed in, nothing is cleared, so the stored preferences survive a call made
		// while logged out.
		if (Authenticated == false) {
			return;
		}
		LogoutInternal ();
		this.Use<ISocialUser> ().CleanFriendList (SocialNetwork.FB);
		PlayerPreferences.DeleteKey ("UniqueFacebookUserName");
		PlayerPreferences.DeleteKey ("UniqueFacebookUserId");
		PlayerPreferences.DeleteKey ("UniqueFacebookAccessToken");
	}

	protected abstract void GetFriendsInternal ();

	protected abstract void GetInvitableFriends ();

	protected virtual void LogoutInternal ()
	{
		LogNotSupportedMessage ();
	}

	public virtual void InviteFriend (string friendId, string name, Action onClose)
	{
		LogNotSupportedMessage ();
	}

	public abstract void DismissInviteDialog ();

	/// <summary>
	/// Builds a greeting and appends the store link for the current build type. Example: with name
	/// "Ann", app name "Quest" and invitation_part_1 set to "Join {0}", an Android build gives
	/// "Join Quest, Ann! " followed by the googleplay_link text. A build type not listed below gets
	/// no link.
	/// </summary>
	protected string MakeInvitationLetter (string name = "")
	{
		string invitingText = string.Empty;

		if (!string.IsNullOrEmpty (name)) {
			invitingText = string.Format (Locale.Instance.GetString ("invitation_part_1"), this.Use<IConfig> ().AppName) + ", " + name + "! ";
		} else {
			invitingText = string.Format (Locale.Instance.GetString ("invitation_part_1"), this.Use<IConfig> ().AppName) + "! ";
		}

        if ( this.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS)
        {
            invitingText += Locale.Instance.GetString("appstore_universal_link");
        }
        else if (this.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOSHD)
        {
            invitingText += Locale.Instance.GetString("appstore_hd_link");
        }
        else if (this.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS_INT)
        {
            invitingText += Locale.Instance.GetString("appstore_universal_int_link");
        }
        else if (this.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS_INT_HD)
        {
            invitingText += Locale.Instance.GetString("appstore_int_hd_link");
        }
        else if ( this.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Android)
        {
            invitingText += Locale.Instance.GetString("googleplay_link");
        }
        else if (this.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Android_INT)
        {
            invitingText += Locale.Instance.GetString("googleplay_int_link");
        }
        else if (this.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Amazon)
        {
            invitingText += Locale.Instance.GetString("amazon_int_link");
        }


        // These checks sit outside the chain above, but each build type matches at most one branch
        // overall, so at most one link is appended.
        if ( this.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp)
        {
            invitingText += Locale.Instance.GetString("wstore_link");
        }
        if (this.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp_INT)
        {
            invitingText += Locale.Instance.GetString("wstore_int_link");
        }

		return invitingText;
	}

	#endregion

	public string UserId {
		get { return PlayerPreferences.FacebookUserId; }
		private set { PlayerPreferences.FacebookUserId = value; }
	}

	/// <summary>
	/// Always returns null; no avatar is loaded.
	/// </summary>
	public Texture2D GetUserAvatar ()
	{
		return null;
	}

	public string AccessToken {
		get { return PlayerPreferences.FacebookAccessToken; }
		set { PlayerPreferences.FacebookAccessToken = value; }
	}

	#region IFacebookProvider implementation

	/// <summary>
	/// The callback is stored on the receiver as well as passed to the hook, so it can be reached
	/// whether the subclass answers directly or through the receiver.
	/// </summary>
	public void TryResumeSession (Action<bool, bool> onSessionResumeCallback)
	{
		this.Use<IFacebookReceiver> ().OnAuthenticatePlayerComplete = onSessionResumeCallback;
		TryResumeSessionInternal (onSessionResumeCallback);
	}

	protected virtual void TryResumeSessionInternal (Action<bool, bool> onSessionResumeCallback)
	{
		LogNotSupportedMessage ();
		onSessionResumeCallback (false, false);
	}

	#endregion
}
