/*
 * Implements the Facebook provider for Windows Store builds through a native Facebook plugin,
 * moving each plugin callback to the main thread before the receiver is touched. Both login and
 * session resume end in GetPlayerDetails, which turns the user-details response into a flat JSON
 * message for the receiver, or sends an empty string on failure. Friends and invitable friends are
 * fetched with Graph API reads and their raw JSON is passed on; a failed friends read delivers an
 * empty list instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALVENO.WSANative.Facebook;
using Infrastracture.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.SocialPlatforms;
using WSANativeFacebook = GALVENO.WSANative.Facebook.WSANativeFacebook;

public class FacebookProviderWp : FacebookProvider
{
    private const string _facebookAppIdInt = "YOUR_FACEBOOK_APP_ID_INT";
    private const string _facebookAppIdRu = "YOUR_FACEBOOK_APP_ID_RU";

    private const string _packageSID = "YOUR_PACKAGE_SID";
    /// <summary>
    /// Set when user details arrive and cleared on logout; whether it is set is what
    /// IsAllPermissionGrantedInternal reports.
    /// </summary>
    private WSAFacebookUser _facebookUser = null;
    /// <summary>
    /// Always returns the international app id constant.
    /// </summary>
    public string FacebookAppId
    {
        get {
            return _facebookAppIdInt;
        }
    }

    protected override bool IsAllPermissionGrantedInternal()
    {
        return _facebookUser != null;
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        
        // Initialisation follows the base subscriptions, so the receiver handlers exist before any
        // login can start.
        WSANativeFacebook.Initialise(FacebookAppId, _packageSID);
	}
	
	protected override void AuthenticateInternal(Action<bool, bool> onAuthenticated)
    {
        // Requests profile and friends permissions only. onAuthenticated is not called directly;
        // the result reaches the caller through the receiver.
        WSANativeFacebook.Login(new List<string> { "public_profile", "user_friends" }, result => {
            if (result.IsLoggedIn)
            {
                GetPlayerDetails();
            } else
            {
                FailedToAuth();
            }
        });
    }

    private void GetPlayerDetails()
    {
        WSANativeFacebook.GetUserDetails(response => {
            if (response.Success && !string.IsNullOrEmpty(response.ResponseAsString))
            {
                ThreadingService.Instance.ToMainThread(() =>
                {
                    _facebookUser = response.Data;
                    // Object and array properties are dropped so only top-level scalar fields
                    // remain, then fixed status fields are added. Example:
                    // {"id":"7","name":"Ann","picture":{...}} becomes
                    // {"id":"7","name":"Ann","auth_result":"1","access_token":…,"permissionChanged":"0","requestType":""}.
                    JObject jObject = JObject.Parse(response.ResponseAsString);
                    // ToList copies the properties first, so removing entries does not change the
                    // collection being iterated.
                    foreach (var token in jObject.Properties().ToList())
                    {
                        if (token.Value.Type == JTokenType.Object || token.Value.Type == JTokenType.Array)
                        {
                            jObject.Remove(token.Name);
                        }
                    }
                    jObject["auth_result"] = "1";
                    jObject["access_token"] = WSANativeFacebook.AccessToken;
                    jObject["permissionChanged"] = "0";
                    jObject["requestType"] = string.Empty;

                    SocialReceiver.OnAuthenticationComplete(jObject.ToString(Formatting.Indented));
                });
            } else
            {
                FailedToAuth();
            }
        });
    }

    /// <summary>
    /// Passes an empty string to the receiver's completion handler instead of the JSON message
    /// GetPlayerDetails builds.
    /// </summary>
    private void FailedToAuth()
    {
        ThreadingService.Instance.ToMainThread(() => {
            this.Use<IFacebookReceiver>().OnAuthenticationComplete(string.Empty);
        });
    }

    protected override void GetFriendsInternal()
    {
        WSANativeFacebook.GraphApiRead<FacebookReceiver.FriendData>(
            "me/friends", new Dictionary<string, string>() {
                { "limit", "1000" }, { "fields", "id,first_name,last_name,picture" }
            }, invitablesResponse => {
                if (!invitablesResponse.Success) {
                    this.FailToLoadFriends();
                } else {
                    this.SucceedToLoadFriends(invitablesResponse.ResponseAsString);
                }
            }
        );
    }

    protected override void GetInvitableFriends()
    {
        WSANativeFacebook.GraphApiRead<FacebookReceiver.FriendData>(
            "me/invitable_friends", new Dictionary<string, string> { { "limit", "1000" }, { "fields", "id,first_name,last_name,picture" } }, response => {
                // A failed read is only logged. The response string is still passed on, and an
                // empty one gives an empty profile list below.
                if (!response.Success)
                {
                    DebugLogs.D.Log("Facebook", "Failed to load invitable friends!");
                }
                OnInvitableFriendsReceived(response.ResponseAsString);
            });
    }

    private void OnInvitableFriendsReceived(string json)
    {
        ThreadingService.Instance.ToMainThread(() =>
        {
            // Empty JSON produces an empty list directly rather than asking the receiver to parse
            // nothing.
            if (string.IsNullOrEmpty(json))
            {
                SocialReceiver.InvokeInvitableFriendsLoaded(new List<IUserProfile>());
            } else
            {
                SocialReceiver.OnInvitableFriendsReceived(json);
            }
        });
    }

    private void SucceedToLoadFriends(string json)
    {
        ThreadingService.Instance.ToMainThread(() => {
            SocialReceiver.OnFriendsReceived(json);
        });
    }

    private void FailToLoadFriends()
    {
        ThreadingService.Instance.ToMainThread(() =>
        {
            var emptyList = new List<IUserProfile>();
            SocialReceiver.InvokeFriendsLoaded(emptyList);
        });
    }

    protected override void LogoutInternal()
    {
        WSANativeFacebook.Logout(true);
        _facebookUser = null;
    }

    public override void InviteFriend(string friendId, string name, Action onClose)
    {
        // friendId and name go straight to the plugin's request dialog, and the close callback is
        // moved to the main thread.
        WSANativeFacebook.ShowRequestDialog(friendId, name, MakeInvitationLetter(name), () => ThreadingService.Instance.ToMainThread(onClose));
    }

    public override void DismissInviteDialog()
    {
    }

    private void InvitationDialogClosed()
    {
    }

    public override bool Authenticated
    {
        get { return WSANativeFacebook.IsLoggedIn; }
    }

    public override IFacebookReceiver SocialReceiver
    {
        get { return this.Use<IFacebookReceiver>(); }
    }

    #region IFacebookProvider implementation
    /// <summary>
    /// Does not call onSessionResumeCallback itself; the outcome reaches it through the receiver,
    /// where the base class stored it.
    /// </summary>
    protected override void TryResumeSessionInternal(Action<bool, bool> onSessionResumeCallback)
    {
        if (WSANativeFacebook.IsLoggedIn)
        {
            GetPlayerDetails();
        } else
        {
            FailedToAuth();
        }
    }
    #endregion

    
    /// <summary>
    /// Calls to this method are compiled in only when the DEBUG_LOG symbol is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_LOG")]
    private void Log(string method = "")
    {
        DebugLogs.D.LogWarning("Todo Win10", "Not implemented " + this + " : " + method);
    }
}
