/*
 * Implements the Facebook provider for mobile builds, using the SDK wrapper taken from the service
 * container. Requests go out through the wrapper. Each SDK response is handled by a private method
 * that logs it and passes the raw result to the shared Facebook receiver, which reaches the
 * callbacks the base class stored. OnContainerSet must run first, because it fetches the wrapper
 * and calls Init, and every other member uses that field.
 */
using Garsatia.Core.Config;

using Facebook.Unity;

using Prime31;

using System;
using System.Collections.Generic;

using UnityEngine.SocialPlatforms;

public class FacebookProviderAndroidIOS : FacebookProvider
{
    /// <summary>
    /// Built on each access from the configured app link; an empty or malformed value makes the Uri
    /// constructor throw.
    /// </summary>
    private Uri AppLink
    {
        get { return new Uri(this.Use<IConfig>().FacebookAppLink); }
    }

    private const string PermissionProfile = "public_profile";
    private const string PermissionEmail = "email";
    private const string PermissionFriends = "user_friends";

    private const string FriendApiRequest = "me/friends";
    private const string InvitableFriendsApiRequest = "me/invitable_friends";

    private IFacebookWrapper _fb;
    /// <summary>
    /// Close callback of the latest invite; each new invite overwrites it.
    /// </summary>
    Action _onInviteClose;

    public override void OnContainerSet ()
	{
		base.OnContainerSet ();

        _fb = this.Use<IFacebookWrapper> ();
        // This check only logs; Init is called whether or not the SDK is already initialized.
        if (_fb.IsInitialized)
        {
            DebugLogs.D.Log("Facebook", "Creating  FacebookProviderAndroidIOS. SDK has already been initialized");
        }

        DebugLogs.D.Log("Facebook", "SDK initialization...");
        _fb.Init();

    }

    public override void UnInit()
    {
        DebugLogs.D.Log("Facebook", "SDK uninitialization...");
        base.UnInit();
    }

    protected override bool IsAllPermissionGrantedInternal()
    {
        return _fb.IsLoggedIn;
    }

    public override IFacebookReceiver SocialReceiver
    {
        get { return this.Use<IFacebookReceiver>(); }
    }

    protected override void AuthenticateInternal(Action<bool, bool> onAuthenticated)
    {
        DebugLogs.D.Log("Facebook", "Authenticate attempt");
        // Requests profile, email and friends read permissions. onAuthenticated is not called
        // directly: the result reaches the caller through the receiver callback set by the base
        // class.
        _fb.LogInWithReadPermissions(new List<string> { PermissionProfile, PermissionEmail, PermissionFriends } , HandleLoginResult);
    }
    
    protected override void GetFriendsInternal()
    {
        DebugLogs.D.Log("Facebook", "Retrieving  friends...");
        // The limit parameter asks for up to 1000 entries in one request.
        _fb.API(FriendApiRequest, HttpMethod.GET, HandleGetFriendsResult,
           new Dictionary<string, string> { { "limit", "1000" } });
    }

    protected override void GetInvitableFriends()
    {
        DebugLogs.D.Log("Facebook", "Retrieving invitable friends...");
        _fb.API( InvitableFriendsApiRequest, HttpMethod.GET,HandleGetInvitableFriendsResult,
            new Dictionary<string, string> { { "limit", "1000" } });
    }

    protected override void LogoutInternal()
    {
        DebugLogs.D.Log("Facebook", "Logging out...");
        _fb.LogOut();
    }

    public override void InviteFriend(string friendId, string name, Action onClose)
    {
        _onInviteClose = onClose;
        // A friend id sends a targeted app request with the invitation text; a null or empty id
        // opens the app-invite dialog for the configured link instead. Both handlers then call the
        // stored close callback.
        if (!string.IsNullOrEmpty(friendId))
        {
            DebugLogs.D.Log ("Facebook", "Inviting friend with id " + friendId );
            _fb.AppRequest(MakeInvitationLetter(name),
                new[] { friendId }, null, null, null, string.Empty, string.Empty, HandleFriendsInviteResult);
        }
        else
        {
            DebugLogs.D.Log ("Facebook", "Inviting friends with selection. Applink: " + AppLink);
            _fb.MobileAppInvite(AppLink, null, HandleInviteResult);
        }
    }

    public override bool Authenticated
    {
        get { return _fb.IsLoggedIn; }
    }

    public override void DismissInviteDialog()
    {
    }

    #region IFacebookProvider implementation
    /// <summary>
    /// Refreshes the token if the SDK is ready, but reports the current login state at once, with
    /// need-relogin set to true, without waiting for the refresh.
    /// </summary>
    protected override void TryResumeSessionInternal(Action<bool, bool> onSessionResumeCallback)
    {
        if (_fb.IsInitialized)
        {
            _fb.MobileRefreshCurrentAccessToken();
        }
        onSessionResumeCallback(Authenticated, true);
    }
    #endregion

    private void HandleLoginResult(ILoginResult result)
    {
        DebugLogs.D.Log("Facebook", "Login process finished. Logged in: " + (result.AccessToken != null));
        // Without an access token the login failed, so an empty id and token are passed with
        // success false. The user name is always passed empty here.
        this.Use<IFacebookReceiver>().OnFacebookAuthenticationComplete((result.AccessToken == null) ? string.Empty : result.AccessToken.UserId,
        string.Empty,
        (result.AccessToken == null) ? string.Empty : result.AccessToken.TokenString,
        result.AccessToken != null,
        false,
        false);
    }
    
    private void HandleGetInvitableFriendsResult(IResult result)
    {
        DebugLogs.D.Log("Facebook", "Retrieving invitable friends finished with result: " + result.RawResult);
        SocialReceiver.OnInvitableFriendsReceived(result.RawResult);
    }

    private void HandleGetFriendsResult(IResult result)
    {
        DebugLogs.D.Log("Facebook", "Retrieving friends finished with result: " + result.RawResult);
        SocialReceiver.OnFriendsReceived(result.RawResult);
    }

    private void HandleFriendsInviteResult(IAppRequestResult result)
    {
        DebugLogs.D.Log ("Facebook", "Invite single friend finished with result: " + result.RawResult );
        if (_onInviteClose != null)
        {
            _onInviteClose();
        }
    }

    private void HandleInviteResult(IAppInviteResult result)
    {
        DebugLogs.D.Log ("Facebook", "Invite request finished with result: " + result.RawResult );
        if (_onInviteClose != null)
        {
            _onInviteClose();
        }
    }
}
