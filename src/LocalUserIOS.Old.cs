/*
 * Implements the iOS local user on top of a Game Center provider and a Facebook provider created
 * in the constructor. The display name tries Facebook first, while id, image and SocialCode depend
 * only on Game Center and fall back to the device identifier, null or "DEV". Invites and friend
 * lists go to one provider, chosen by the friend's social type or by Facebook's login state.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;


public class LocalUserIOS : LocalUser
{

    private GameCenterProvider mGameCenterProvider;
    private FacebookProvider mFacebookProvider;
    
    public LocalUserIOS()
        : base()
    {
        mGameCenterProvider = new GameCenterProvider(GameCenterReceiver.Instance);
        mFacebookProvider = new FacebookProvider(FacebookReceiver.Instance);
        // Subscribes CleanFriendList so it runs when the Facebook provider raises its logged-out
        // event.
        mFacebookProvider.mUserLoggedOutOfFacebook += CleanFriendList;
    }
    
    public override void AuthenticateInGameCenter(Action<bool> _callback)
    {
        mGameCenterProvider.Authenticate(_callback);
    }
    
    public override void AuthenticateInFacebook(Action<bool, bool> _callback)
    {
        // Passes false as the second argument; RequestNewPermissionInFacebook calls the same
        // method with true.
        mFacebookProvider.Authenticate(_callback, false);
    }
    
    public override void ResumeSessionInFacebook(Action<bool, bool> _callback)
    {
        mFacebookProvider.TryResumeSession(_callback);
    }
    
    public override void UnInit()
    {
    }

    public override string SocialCode { get { return AuthenticatedInGameCenter ? "GC" : "DEV"; } }
    public override bool AuthenticatedInGameCenter { get { return mGameCenterProvider.Authenticated; } }
    public override bool AuthenticatedInFacebook { get { return mFacebookProvider.Authenticated; } }
    
    public override string userName
    {
        get
        {
            // A Facebook session with an empty name falls through to Game Center, and then to an
            // empty string.
            if (AuthenticatedInFacebook && !string.IsNullOrEmpty(mFacebookProvider.UserName))
            {
                return mFacebookProvider.UserName;
            }
            
            if (AuthenticatedInGameCenter)
            {
                return mGameCenterProvider.GetUserName();
            }
            
            return string.Empty;
        }
    }

    public override string FacebookId
    {
        get
        {
            string facebookId = string.Empty;
            if (mFacebookProvider.Authenticated)
            {
                facebookId = mFacebookProvider.UserId;
            }
            return facebookId;
        }
    }

    public override string id
    {
        get
        {
            if (mGameCenterProvider.Authenticated)
            {
                return mGameCenterProvider.GetUserId();   
            }	
            else
            {
                // Without Game Center, the device's unique identifier is used as the user id.
                return SystemInfo.deviceUniqueIdentifier;   
            }
        }
    }

    public override Texture2D image
    {
        get
        {
            if (mGameCenterProvider.Authenticated)
            {
                return mGameCenterProvider.GetUserAvatar();
            }
            else
            {
                return null;
            }
        }
    }

    public override void InviteFriends(string _friendId, string _name, Action _onInviteFriendsComplete = null)
    {
        // Looks the friend up in Friends and sends the invite through Facebook only when its
        // SocialType is FACEBOOK. Other friends go through Game Center, which is the only provider
        // given the completion callback.
        if (Friends[_friendId].SocialType == SocialPlatform.FACEBOOK)
        {
            mFacebookProvider.InviteFriend(_friendId, _name);
        }
        else
        {
            mGameCenterProvider.InviteFriend(_onInviteFriendsComplete, _friendId, _name);
        }
    }

    public override void InviteFriends (Action _onInviteFriendsComplete = null, bool _forceGCInvite = false)
    {			
        // Facebook gets the invite with empty id and name whenever it is authenticated, unless
        // _forceGCInvite routes it through Game Center.
        if (mFacebookProvider.Authenticated && !_forceGCInvite)
        {
            mFacebookProvider.InviteFriend(string.Empty, string.Empty);
        }
        else
        {
            mGameCenterProvider.InviteFriend(_onInviteFriendsComplete, string.Empty, string.Empty);
        }
    }

    public override void GetGameCenterFriends(Action<List<IUserProfile>> _onFriendsLoaded)
    {
        mGameCenterProvider.GetFriends(_onFriendsLoaded);
    }
    
    public override void GetFacebookFriends(Action<List<IUserProfile>> _onFriendsLoaded)
    {
        mFacebookProvider.GetFriends(_onFriendsLoaded);
    }
    
    public override void LogoutFacebook()
    {
        mFacebookProvider.LogOut();
    }

    public override bool IsAllPermissionGranted()
    {
        bool allGranted = mFacebookProvider.IsAllPermissionGranted();
        DebugLogs.D.Log("LocalUserIOS.IsAllPermissionGranted, result=" + allGranted);
        return allGranted;
    }

    public override void RequestNewPermissionInFacebook(Action<bool, bool> callback)
    {
        mFacebookProvider.Authenticate(callback, true);
    }

    public override string AccessToken
    {
        get
        {
            // An empty string is returned while Facebook is not authenticated.
            if (mFacebookProvider.Authenticated)
            {
                return mFacebookProvider.AccessToken;
            }
            return string.Empty;
        }
    }
    
    
}
