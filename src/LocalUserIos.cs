/*
 * Provides the local player's identity on iOS through a Game Center provider, falling back to the
 * device identifier and DEV when Game Center is not authenticated. The provider is created in
 * OnContainerSet rather than the constructor, so members that read it need the container to be set
 * first. SaveCurrentId and IsGcAccountChanged work as a pair to detect a switched Game Center
 * account between two moments. Facebook friends, or any invite while Facebook is signed in and
 * Game Center is not forced, go to the Facebook invite scenario; other invites go to Game Center.
 */
using System;
using System.Collections.Generic;
using Guilds.Models;

using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LocalUserIos : LocalUserWithFB
{
	private GameCenterProvider mGameCenterProvider;
	private IFacebookProvider mFacebookProvider;
    /// <summary>
    /// Id captured by SaveCurrentId; null until that is called.
    /// </summary>
    private string _previousId;

	public LocalUserIos()
	{
		_socials = new List<SocialNetwork>{ SocialNetwork.GC , SocialNetwork.DEV, SocialNetwork.FB};
	}

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        // The provider takes the container, so it is built here after the base setup.
        mGameCenterProvider = new GameCenterProvider(Container);
    }

    public override void GetCurrency(Action<CurrencyVO> _onCurrencyLoaded)
    {
        throw new NotImplementedException();
    }

    public override void GetPricepoints(Action<List<PricepointVO>> _onPricepointsLoaded)
    {
        throw new NotImplementedException();
    }

    public override void SilentAuth()
	{
	}

    public override void SaveCurrentId()
    {
		// Records the current id, which is the device identifier when not signed in.
		_previousId = id;
    }

    public override bool IsGcAccountChanged()
    {
        // True when the id differs from the saved one, including a switch between signed-out and
        // signed-in, or when SaveCurrentId was never called and id is not null.
        return _previousId != id;
    }
	
	public override void AuthenticateInGameCenter(Action<bool> callback, bool loginTimeOutCheck = false)
	{
        var helper = new PlayerNameProvider.GcAuthWrapper(callback, Use<IPlayerNameProvider>());
	    // Passes the configured login timeout; loginTimeOutCheck decides whether the provider
	    // applies it.
	    mGameCenterProvider.Authenticate(helper.GcAuthCallback, loginTimeOutCheck, Use<IConfig>().LoginTimeOut);
	}

	public override void Uninit()
	{
	}

    public override SocialNetwork SocialCode
    {
        get
        {
            return AuthenticatedInGameCenter ? SocialNetwork.GC : SocialNetwork.DEV;
        }
    }

	public override bool AuthenticatedInGameCenter
	{
		get
		{
			return mGameCenterProvider.Authenticated;
		}
	}

	public override string gender
	{
		get { throw new NotImplementedException(); }
	}

	public override string id
	{
		get
		{
			if (mGameCenterProvider.Authenticated)
			{
				return mGameCenterProvider.GetUserId();
			}
			return SystemInfo.deviceUniqueIdentifier;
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
			return null;
		}
	}

    public override void InviteFriends(SocialLinkId friendLinkId, string name, Action onInviteFriendsComplete = null)
	{
        // Facebook friends open the invite scenario; anyone else is invited through Game Center by
        // id and name, and only that path receives onInviteFriendsComplete.
        if (Friends[friendLinkId].SocialNetwork == SocialNetwork.FB)
        {
            //Could be that other platform request invite friend to facebook
            var serviceModel = new InviteFriendsVM(Container, Use<IViewModelFactory>(), friendLinkId, name);
            Use<IScenarioService>().StartScenario<InviteFriendsScenario>(serviceModel);
        }
        else
        {
            mGameCenterProvider.InviteFriend(onInviteFriendsComplete, friendLinkId.Id, name);
        }
	}

	public override void InviteFriends(Action onInviteFriendsComplete = null, bool forceGcInvite = false)
	{
        //If we have facebook authorised user and not forcing user to use game center,
        //we will just present our invitation screen
        if (Use<IFacebookProvider>().Authenticated && !forceGcInvite)
        {
            var serviceModel = new InviteFriendsVM(Container, Use<IViewModelFactory>());
            Use<IScenarioService>().StartScenario<InviteFriendsScenario>(serviceModel);
        }
        else
        {
            // Game Center invite with no chosen friend; the completion callback is handed to the
            // provider.
            mGameCenterProvider.InviteFriend(onInviteFriendsComplete);
        }
	}

	public override void GetGameCenterFriends(Action<List<IUserProfile>> onFriendsLoaded)
	{
		mGameCenterProvider.GetFriends(onFriendsLoaded);
	}
	#region Social URLs
	public override void OpenFAQUrl()
	{
	    OpenUrl(Locale.Get("faq_link_ios"));
	}

	public override void OpenForumUrl()
	{
	    OpenUrl(Locale.Get("forum_link_ios"));
	}

	public override void OpenMoreGamesUrl()
	{
		OpenUrl("itms-apps://itunes.apple.com/ru/artist/dorralin/id580765739?uo=4");
	}
	#endregion

	public override bool CanInviteFriends
	{
		// Always true, even when neither Game Center nor Facebook is signed in.
		get { return true; }
	}
}
