/*
 * Provides the local player's social identity on Amazon devices, using an Amazon login provider in
 * the Game Center role alongside Facebook services resolved from the container. The id, social
 * code and access token fall back in a fixed order. The Amazon id is used only while the Amazon
 * provider reports a session, otherwise the device identifier and DEV are used. A Facebook token
 * always beats the Amazon one. SilentAuth only arms a flag, and the next AuthenticateInGameCenter
 * consumes it to choose a token login over an interactive login.
 */
using System;
using System.Collections.Generic;

using Garsatia.SocialManagement;
using Guilds.Models;

using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LocalUserAmazon : LocalUserWithFB
{
	/// <summary>
	/// Built around the Amazon login receiver singleton; login state, user id, user name and token
	/// are all read from it.
	/// </summary>
	private readonly AmazonLoginProvider _amazonLoginProvider;
	/// <summary>
	/// Set by SilentAuth and cleared by the next AuthenticateInGameCenter, so one silent request
	/// affects exactly one login attempt.
	/// </summary>
	private bool _silentAuthEnabled;

	public LocalUserAmazon()
	{
		_amazonLoginProvider = new AmazonLoginProvider(AmazonLoginReceiver.Instance);
		GameCircleManager.Instantiate();
		// Networks this user can be linked to, with AMAZON listed ahead of DEV and FB.
		_socials = new List<SocialNetwork> {SocialNetwork.AMAZON , SocialNetwork.DEV, SocialNetwork.FB};
	}

	public override SocialNetwork SocialCode
	{
		get
		{
			// DEV is reported whenever the Amazon session is inactive, matching id falling back to
			// the device identifier.
			return AuthenticatedInGameCenter ? SocialNetwork.AMAZON : SocialNetwork.DEV;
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
			if (AuthenticatedInGameCenter)
			{
				return _amazonLoginProvider.UserId;
			}
			// Without an Amazon session the device's unique identifier serves as the id, so the id
			// changes once an Amazon login succeeds.
			return SystemInfo.deviceUniqueIdentifier;
		}
	}

	public override Texture2D image
	{
		get
		{
			return null;
		}
	}

	public override void DismissDialogs()
	{
		Use<IFacebookProvider>().DismissInviteDialog();
	}

	public override string AccessToken
	{
		get
		{
			// Precedence: a Facebook token, else the Amazon token while signed in to Amazon, else
			// an empty string.
			if (Use<IFacebookProvider>().Authenticated)
			{
				return Use<IFacebookProvider>().AccessToken;
			}
			return AuthenticatedInGameCenter ? _amazonLoginProvider.AccessToken : string.Empty;
		}
	}

	public override void GetPricepoints(Action<List<PricepointVO>> _onPricepointsLoaded)
	{
		throw new NotImplementedException();
	}

	public override void Uninit()
	{
        // Facebook is uninitialised only if the container resolves a provider.
        if (Use<IFacebookProvider>() != null)
		    Use<IFacebookProvider>().UnInit();
	}

	public override void SilentAuth()
	{
		_silentAuthEnabled = true;
	}

    public override void AuthenticateInGameCenter(Action<bool> callback, bool loginTimeOutCheck = false)
	{
	    // The wrapper gets the caller's callback and the player-name provider, and the auth
	    // callback below feeds it the Amazon user name.
	    var helper = new PlayerNameProvider.AmazonGcAuthWrapper(callback, Use<IPlayerNameProvider>());

        // Registered before the login starts so the provider has it when the result arrives;
        // UserName is read when the result arrives, and the provider's second argument is not
        // passed on.
        _amazonLoginProvider.SetAuthCallback((p1, p2) => helper.GcAuthCallback(p1, _amazonLoginProvider.UserName));
		// Consumes the silent flag: after SilentAuth this attempt is a token login, and the reset
		// makes later calls interactive again.
		if (_silentAuthEnabled)
		{
			_silentAuthEnabled = false;
			_amazonLoginProvider.TokenLogin();
		}
		else
		{
			_amazonLoginProvider.Login();
		}
	}

	public override bool AuthenticatedInGameCenter
	{
		get { return _amazonLoginProvider.IsAuthenticated(); }
	}

	public override void GetGameCenterFriends(Action<List<IUserProfile>> onFriendsLoaded)
	{
        // No friend list is loaded here; the callback receives an empty list at once.
        onFriendsLoaded.Invoke(new List<IUserProfile>());
	}

    public override void InviteFriends(Action onInviteFriendsComplete = null, bool forceGcInvite = false)
	{
        // Only the Facebook path exists: without a Facebook session, or with a forced Game Center
        // invite, nothing happens and onInviteFriendsComplete is not called.
        bool serviceByFacebook = Use<IFacebookProvider>().Authenticated && !forceGcInvite;
        if (serviceByFacebook)
        {
            var serviceModel = new InviteFriendsVM(Container, Use<IViewModelFactory>());
            Use<IScenarioService>().StartScenario<InviteFriendsScenario>(serviceModel);
            UserEventLog.LogEvent(UserEventType.invite, params_: SocialNetwork.FB.Code);
        }
	}

    public override void InviteFriends(SocialLinkId friendLinkId, string name, Action onInviteFriendsComplete = null)
	{
        // Friends on any network other than Facebook are skipped without calling the completion
        // callback.
        if (Friends[friendLinkId].SocialNetwork != SocialNetwork.FB)
        {
            return;
        }

        // Hooks the Facebook receiver so a successful invite marks the friend as invited, before
        // the invite scenario starts.
        Use<IFacebookReceiver>().InviteSuccessful = Use<IFaceBookHelper>().SetFriendAsInvited;
        var serviceModel = new InviteFriendsVM(Container, Use<IViewModelFactory>(), friendLinkId, name);
        Use<IScenarioService>().StartScenario<InviteFriendsScenario>(serviceModel);
        // The event carries both the network code and the friend's id.
        UserEventLog.LogEvent(UserEventType.invite, params_: new object[] { SocialNetwork.FB.Code, friendLinkId.Id });
	}

	public override void LogoutGC(Action<bool> callback)
	{
		_amazonLoginProvider.Logout(callback);
	}

	public override void CheckAuthorized(Action<bool> authStateChecked)
	{
		_amazonLoginProvider.CheckAuthorized(authStateChecked);
	}

    public override void GetCurrency(Action<CurrencyVO> _onCurrencyLoaded)
    {
        throw new NotImplementedException();
    }

	public override void OpenFAQUrl()
	{
	    OpenUrl(Locale.Get("faq_link_android"));
	}

	public override void OpenForumUrl()
	{
	    OpenUrl(Locale.Get("forum_link_android"));
	}

	public override void OpenMoreGamesUrl()
	{
		OpenUrl("amzn://apps/android?p=com.sq.dragonsworld.amazon&showAll=1");
	}

	public override void RequestNewPermissionInFacebook(Action<bool, bool> callback)
	{
		Use<IFacebookProvider>().Authenticate(callback, true);
	}

	public override void LogoutFacebook()
	{
		Use<IFacebookProvider>().LogOut();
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
			var fbId = string.Empty;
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

    public override void ResumeSessionInFacebook(Action<bool, bool> callback)
	{
        var helper = new PlayerNameProvider.FacebookAuthWrapper(callback, Use<IPlayerNameProvider>(), Use<IFacebookProvider>());
		Use<IFacebookProvider>().TryResumeSession(helper.FacebookAuthCallback);
	}

	public override void FacebookConnection(Action<bool, bool> callback)
	{
		ResumeSessionInFacebook(callback);
	}

	public override bool CanInviteFriends
	{
		// Inviting is possible while either the Amazon or the Facebook session is active.
		get { return AuthenticatedInGameCenter || AuthenticatedInFacebook; }
	}
}
