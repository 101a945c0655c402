/*
 * Provides the local player's identity on the Facebook-only build, where every Facebook call goes
 * through the IFrameFacebookProvider singleton and there is no Game Center session. id, FacebookId
 * and image come from Facebook only while it is authenticated, and an enabled fake-user container
 * overrides both ids. A successful AuthenticateInFacebook starts a coroutine that downloads the
 * avatar into mFacebookAvatar, which image then returns. Invites to chosen friends prefix each
 * returned id with the Facebook network and save the invite date before the caller's callback
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;

using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LocalUserFB : LocalUser
{
	/// <summary>
	/// Filled by LoadFacebookAvatar after a successful Facebook login; null until then.
	/// </summary>
	protected Texture2D mFacebookAvatar;

	public LocalUserFB()
	{
        _socials = new List<SocialNetwork>{ SocialNetwork.DEV , SocialNetwork.FB};
	}

	protected virtual IEnumerator LoadFacebookAvatar()
	{
		// Requests a 128x128 picture for the current id and waits for the download before building
		// the texture.
		var photoLoader = new WWW(string.Format("https://graph.facebook.com/{0}/picture?width=128&height=128", id));
		yield return photoLoader;
        // The texture is cleared to transparent first, so it stays blank if no image is loaded
        // into it.
        mFacebookAvatar = new Texture2D(128, 128);

        var colors = new Color32[128 * 128];
        for (int i = 0; i < colors.Length; ++i)
            colors[i] = Color.clear;
        mFacebookAvatar.SetPixels32(colors);
        mFacebookAvatar.Apply();


		// A download error is thrown after the blank texture is assigned, ending the coroutine
		// with mFacebookAvatar left transparent.
		if (photoLoader.error != null)
		{
            throw new Exception(photoLoader.error + ": " + photoLoader.url);
		}
		if (photoLoader.isDone)
		{
			photoLoader.LoadImageIntoTexture(mFacebookAvatar);
			// Compresses the loaded texture to save memory; true asks for high-quality
			// compression.
			mFacebookAvatar.Compress(true);
		}
	}


	public override void OpenUrl(string url)
	{
	    throw new NotImplementedException();
	}

	public override void OpenFAQUrl()
	{
        throw new NotImplementedException();
	}

	public override void OpenForumUrl()
	{
        throw new NotImplementedException();
	}

	public override void OpenMoreGamesUrl()
	{
		throw new NotImplementedException();
	}


	public override void AuthenticateInGameCenter(Action<bool> _callback, bool loginTimeoutCheck = false)
	{
		// No Game Center exists on this build, so authentication reports success at once.
		_callback(true);
	}

	public override void AuthenticateInFacebook(Action<bool, bool> callback)
	{
		IFrameFacebookProvider.Instance.Authenticate((success, mixed) => {
			if (success)
			{
				Container.Use<CoroutineDispatcher>().StartCoroutine(LoadFacebookAvatar());
			}
			// The avatar download starts before the callback, and both callback flags get the same
			// success value.
			callback(success, success);
        });
    }

	public override void ResumeSessionInFacebook(Action<bool, bool> _callback)
	{
		// Resuming a session reports success without contacting Facebook.
		_callback(true, true);
	}

	public override void FacebookConnection(Action<bool, bool> callback)
	{
		AuthenticateInFacebook(callback);
	}

	public override void SilentAuth()
	{
	}

	public override void DismissDialogs()
	{
    }

    public override SocialNetwork SocialCode
    {
        get
        {
            return AuthenticatedInFacebook ? SocialNetwork.FB : SocialNetwork.DEV;
        }
    }

	public override bool AuthenticatedInGameCenter
	{
		get
		{
			return false;
		}
	}

	public override bool AuthenticatedInFacebook
	{
		get
		{
			return IFrameFacebookProvider.Instance.Authenticated;
		}
	}

	[Obsolete("Use Name property from PlayerModel instead")]
	public override string userName
	{
		get
		{
			return IFrameFacebookProvider.Instance.UserName;
		}
	}

	public override string gender
	{
		get
		{
			return IFrameFacebookProvider.Instance.Gender;
		}
	}

	public override string FacebookId
	{
		get
		{
			// With the fake-user container enabled, its active link id replaces the Facebook id.
			if (Use<IFakeUserContainer>().IsEnabled)
			{
				return Use<IFakeUserContainer>().ActiveLinkId;
			}
			var fbId = string.Empty;
			if (IFrameFacebookProvider.Instance.Authenticated)
			{
				fbId = IFrameFacebookProvider.Instance.UserId;
			}
			return fbId;
		}
	}

	public override string id
	{
		get
		{
			if (Use<IFakeUserContainer>().IsEnabled)
			{
				return Use<IFakeUserContainer>().ActiveLinkId;
			}
            Debug.Log("Getting fb id");
			if (IFrameFacebookProvider.Instance.Authenticated)
			{
				return IFrameFacebookProvider.Instance.UserId;
			}
			// Returns null, not the device identifier, when Facebook is not authenticated.
			return null;
		}
	}

	public override Texture2D image
	{
		get
		{
			if (IFrameFacebookProvider.Instance.Authenticated)
			{
				return mFacebookAvatar;
			}
			return null;
		}
	}

    public override void InviteFriends(SocialLinkId friendLinkId, string name, Action onInviteFriendsComplete = null)
	{
        // Reuses the array invite with one friend, discarding the returned ids and calling
        // onInviteFriendsComplete only if one was supplied.
        InviteFriends(new SocialLinkId[] { friendLinkId },
            (string[] ids) => 
            {
                if (onInviteFriendsComplete != null)
                    onInviteFriendsComplete();
            });
	}

    private Action<string[]> inviteCallbackOverrideWithSavingInvitationTime(Action<string[]> action)
    {
        // Ids are rewritten in place with the Facebook prefix before SaveFriendsInviteDate, so the
        // wrapped action also receives prefixed ids; a null array skips saving but still calls the
        // action.
        var ret = new Action<string[]>(
            (friendIds) =>
            {
                if (friendIds != null)
                {
                    for (var i = 0; i < friendIds.Length; i++)
                    {
                        friendIds[i] = UserInfo.GetPrefixedSocialUserId(SocialNetwork.FB, friendIds[i]);
                    }

                    SharedLogicCommands.SaveFriendsInviteDate(friendIds);
                }

                if (action != null)
                    action(friendIds);
            });

        return ret;
    }

    public void InviteFriends(SocialLinkId[] friendLinkIds, Action<string[]> _onComplete)
	{
		// Only the raw ids go to the provider; the wrapper adds prefixes when the result returns.
		IFrameFacebookProvider.Instance.InviteFriend(friendLinkIds.Select(p => p.Id).ToArray(), inviteCallbackOverrideWithSavingInvitationTime(_onComplete));
	}

    public override void InviteFriends(Action _onInviteFriendsComplete = null, bool _forceGCInvite = false)
	{
		if (IFrameFacebookProvider.Instance.Authenticated)
		{
			// Opens the provider's general invite only while authenticated; this overload never
			// calls the completion callback.
			IFrameFacebookProvider.Instance.InviteFriend();
		}
	}

	public override bool IsAllPermissionGranted()
	{
        throw new NotImplementedException();
	}

	public override void RequestNewPermissionInFacebook(Action<bool, bool> callback)
	{
        throw new NotImplementedException();
	}

	public override void GetGameCenterFriends(Action<List<IUserProfile>> _onFriendsLoaded)
	{
		_onFriendsLoaded(new List<IUserProfile>());
	}

	public override void GetFacebookFriends(Action<List<IUserProfile>> _onFriendsLoaded)
	{
		IFrameFacebookProvider.Instance.GetFriends(_onFriendsLoaded);
	}

	public override string AccessToken
	{
		get
		{
			if (IFrameFacebookProvider.Instance.Authenticated)
			{
				return IFrameFacebookProvider.Instance.AccessToken;
			}
			return string.Empty;
		}
	}

	public override void GetCurrency(Action<CurrencyVO> _onCurrencyLoaded)
	{
		IFrameFacebookProvider.Instance.GetCurrency(_onCurrencyLoaded);
	}

	public override void GetPricepoints(Action<List<PricepointVO>> _onPricepoinsLoaded)
	{
		IFrameFacebookProvider.Instance.GetPricepoints(_onPricepoinsLoaded);
	}

	public override void Uninit()
	{
	}

	public override bool CanInviteFriends
	{
		// Always true on this build, whatever the login state.
		get { return true; }
	}
}
