/*
 * Implements the Facebook provider contract with no behaviour. It reports being disposed and never
 * signed in, returns empty or fixed values, and invokes only two callbacks directly:
 * TryResumeSession with (false, false), and InviteFriend's onClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

class FacebookProviderEmpty : IServiceBase, IFacebookProvider
{
    public void SetContainer(IServiceContainer container)
    {
    }

    public void OnContainerSet()
    {
    }

    public bool IsDisposed { get { return true; } }
    public string UserName { get { return string.Empty; } }
    public bool Authenticated { get { return false; } }
    public string UserId { get { return null; } }
    /// <summary>
    /// Returns the literal text "null", not a null reference as UserId does.
    /// </summary>
    public string AccessToken { get { return "null"; } }
    public void UnInit()
    {
    }

    public void DismissInviteDialog()
    {
    }

    public void Authenticate(Action<bool, bool> facebookAuthCallback, bool b)
    {
    }

    public bool IsAllPermissionGranted()
    {
        return false;
    }

    public void TryResumeSession(Action<bool, bool> onSessionResumeCallback)
    {
        onSessionResumeCallback(false, false);
    }

    public void InviteFriend(string friendId, string name, Action onClose)
    {
        if (onClose != null)
        {
            onClose();
        }
    }

    public void GetFriends(Action<List<IUserProfile>> onFriendsLoaded)
    {
    }

    public void LogOut()
    {
    }
}
