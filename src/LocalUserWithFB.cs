/*
 * Implements the Facebook part of a local user by forwarding each call to the container's Facebook
 * provider. Sign-in and session resume are cut short with (false, false) when the fake-user
 * container is enabled. Otherwise the callback is wrapped so that a successful result also passes
 * the Facebook user name to the player-name provider. The Facebook id and access token read as
 * empty strings while the provider is not authenticated.
 */
using System;
using System.Collections.Generic;
using Garsatia.Core.Config;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public abstract class LocalUserWithFB : LocalUser
{
    protected LocalUserWithFB()
    {
    }

    public override void AuthenticateInFacebook(Action<bool, bool> callback)
    {
        if (Use<IFakeUserContainer>().IsEnabled)
        {
            callback.Invoke(false, false);
            return;
        }

        // The wrapper calls the original callback first and only then updates the player name, so
        // the callback runs before the name changes.
        var wrapper = new PlayerNameProvider.FacebookAuthWrapper(callback, Use<IPlayerNameProvider>(), Use<IFacebookProvider>());
        Use<IFacebookProvider>().Authenticate(wrapper.FacebookAuthCallback, false);
    }

    public override void ResumeSessionInFacebook(Action<bool, bool> callback)
    {
        if (Use<IFakeUserContainer>().IsEnabled)
        {
            callback.Invoke(false, false);
            return;
        }

        var wrapper = new PlayerNameProvider.FacebookAuthWrapper(callback, Use<IPlayerNameProvider>(), Use<IFacebookProvider>());
        Use<IFacebookProvider>().TryResumeSession(wrapper.FacebookAuthCallback);
    }

    /// <summary>
    /// Takes the same path as ResumeSessionInFacebook, including the fake-user short-circuit.
    /// </summary>
    public override void FacebookConnection(Action<bool, bool> callback)
    {
        ResumeSessionInFacebook(callback);
    }
    
    public override bool AuthenticatedInFacebook
    {
        get
        {
            return Use<IFacebookProvider>().Authenticated;
        }
    }

    public override string FacebookId
    {
        get
        {
            string fbId = string.Empty;
            if (Use<IFacebookProvider>().Authenticated)
            {
                fbId = Use<IFacebookProvider>().UserId;
            }
            return fbId;
        }
    }

    public override void GetFacebookFriends(Action<List<IUserProfile>> onFriendsLoaded)
    {
        Use<IFacebookProvider>().GetFriends(onFriendsLoaded);
    }

    public override void LogoutFacebook()
    {
        Container.Use<IFacebookProvider>().LogOut();
    }

    public override bool IsAllPermissionGranted()
    {
        var result = Use<IFacebookProvider>().IsAllPermissionGranted();
        DebugLogs.D.Log("Social", "LocalUser.IsAllPermissionGranted, result="+result);
        return result;
    }

    public override void RequestNewPermissionInFacebook(Action<bool, bool> callback)
    {
        // Passes the callback unwrapped with the second argument set to true, so a permission
        // request does not update the player name.
        Use<IFacebookProvider>().Authenticate(callback, true);
    }

    public override string AccessToken
    {
        get
        {
            if (Use<IFacebookProvider>().Authenticated)
            {
                return Use<IFacebookProvider>().AccessToken;
            }
            return string.Empty;
        }
    }

    public override void DismissDialogs()
    {
        Use<IFacebookProvider>().DismissInviteDialog();
    }

    public override void OpenUrl(string url)
    {
		Use<IHardwareInfo>().OpenURL(url);
    }
}
