/*
 * Provides the local player's social identity on Android, using Google Play Games through a
 * singleton wrapper alongside Facebook services from the container. The constructor subscribes to
 * the wrapper's sign-in, failure and sign-out events. The handlers pass each result to a pending
 * interactive login callback (_onLogin) or, when none is pending, treat it as a silent sign-in,
 * reloading the app if the payload changed. _androidLastLogin keeps the last event payload, so a
 * repeated failure does not start another silent attempt. The profile picture is saved to
 * persistent storage by a native helper, then loaded from disk and cached by image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

using GarsaTia;
using Garsatia.SocialManagement;
using Guilds.Models;

using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LocalUserAndroid : LocalUserWithFB
{
	/// <summary>
	/// Substring looked for in failure messages to detect that Google Play services must be
	/// updated.
	/// </summary>
	private const string GPServiceUpdateRequired = "SERVICE_VERSION_UPDATE_REQUIRED";
	private const string GPServiceUpdateUrl = "https://play.google.com/store/apps/details?id=com.google.android.gms";
	private const string ProfilePictureName = "profilePicture.png";

    /// <summary>
    /// Callback of an interactive login; set by AuthenticateInGameCenter and cleared after the
    /// first success or failure event, so it fires at most once.
    /// </summary>
    private Action<bool> _onLogin;
    /// <summary>
    /// Payload of the most recent authentication event, compared with new payloads to spot a
    /// changed sign-in or a repeated failure.
    /// </summary>
    private string _androidLastLogin;
    //! Sets if silent auth is active. If GGS auth starts by 'auth' call or by gp_signin intent by internal GP logic
    private bool _silentAuthInProcess;
    /// <summary>
    /// Hashed ids counted in the last Google invite; rebuilt by each invite and cleared by
    /// ReportFriendInvites.
    /// </summary>
    private List<string> _unreportedInvites;
    /// <summary>
    /// Keeps a second update dialog from opening while one is shown; UpdateGPServices resets it
    /// when the dialog is answered.
    /// </summary>
    private bool _gPServicesUpdateInProgress;
    private Texture2D _profilePicture;
    /// <summary>
    /// Set when a native picture save starts and cleared once the saved file is loaded, so only one
    /// save runs at a time.
    /// </summary>
    private bool _pictureLoadingInProgress = false;

    private string ProfilePicturePath 
    { 
        get 
        { 
            return Path.Combine(Application.persistentDataPath, ProfilePictureName); 
        } 
    }

    public LocalUserAndroid() 
	{
        // Networks this user can be linked to, with GGS listed first.
        _socials = new List<SocialNetwork>{ SocialNetwork.GGS , SocialNetwork.DEV, SocialNetwork.FB};

        // Subscribing in the constructor means authentication results that arrive without a login
        // call, such as silent sign-ins, still reach the handlers below.
        Prime31.GPGManagerWraper.I.enableDebugLog(true);
		Prime31.GPGManagerWraper.I.authenticationSucceededEvent += GpgManagerOnAuthenticationSucceededEvent;
		Prime31.GPGManagerWraper.I.authenticationFailedEvent += GpgManagerOnAuthenticationFailedEvent;
        Prime31.GPGManagerWraper.I.userSignedOutEvent += GpgManagerOnUserSignedOutEvent;
	}

    public override void GetCurrency(Action<CurrencyVO> _onCurrencyLoaded)
    {
        throw new NotImplementedException();
    }

    public override void GetPricepoints(Action<List<PricepointVO>> _onPricepointsLoaded)
    {
        throw new NotImplementedException();
    }

    public override string gender
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    private void GpgManagerOnUserSignedOutEvent()
    {
        DebugLogs.D.Log("Social", "Loged out");
        // Signing out of Google Play forces a full app reload.
        Locator.Updater.ReloadApp(ReloadResaon.GPGSignOut);
    }

    private void GpgManagerOnAuthenticationFailedEvent(string _s)
	{
        DebugLogs.D.Log("Social", "GGS auth failed:" + _s);

        // The update dialog is shown at most once at a time; the login result is still processed
        // below either way.
        if (_s.Contains(GPServiceUpdateRequired) && !_gPServicesUpdateInProgress)
        {
            _gPServicesUpdateInProgress = true;
            var title = Locale.Instance.GetString("gp_service_update_header");
            var description = Locale.Instance.GetString("gp_service_update_required");
            var accept = Locale.Instance.GetString("yes");
            var cancel = Locale.Instance.GetString("no");
            Locator.DialogManager.ActionListener.ShowYesNoDialog(title, description, accept, cancel, UpdateGPServices);
        }

        // Three cases: a pending interactive login gets false and is cleared; a failed silent
        // attempt only records its payload; any other failure whose payload differs from the last
        // starts a silent attempt and returns early. Example: an unprompted failure "X" with no
        // previous payload triggers SilentAuth; if that fails with "X" it is recorded, and a later
        // unprompted "X" matches and falls through without retrying.
        if (_onLogin != null)
        {
            _onLogin(false);
            _onLogin = null;
        }
        else if (_silentAuthInProcess)
        {
            _silentAuthInProcess = false;

            if (_s != _androidLastLogin)
            {
                DebugLogs.D.Log("Social", "InCombat: " + Locator.InCombat);
                _androidLastLogin = _s;
            }
        }
        else if (_s != _androidLastLogin)
        {
            SilentAuth();
            return;
        }

        _androidLastLogin = _s;

        AuthenticatedInGc(false);
	}

    /// <summary>
    /// Answer to the yes/no dialog; the Play services store page opens only if the player accepts.
    /// </summary>
    private void UpdateGPServices(bool confirmed)
    {
        _gPServicesUpdateInProgress = false;
        if (confirmed)
        {
            Application.OpenURL(GPServiceUpdateUrl);
        }
    }

    private void GpgManagerOnAuthenticationSucceededEvent(string _s)
	{
        // Cleared first because any success ends a pending silent attempt.
        _silentAuthInProcess = false;
        DebugLogs.D.Log("Social", "GGS auth success:" + _s);

		if (_onLogin != null)
		{
			_onLogin(true);
			_onLogin = null;
		}
        else
        {
            DebugLogs.D.Log("Social", "GGS login by silance auth... need reloading");
            // A silent sign-in whose payload differs from a non-empty previous one reloads the
            // app, unless a scene is loading; the first success ever recorded never reloads.
            if (_s != _androidLastLogin && !string.IsNullOrEmpty(_androidLastLogin))
            {
                _androidLastLogin = _s;
                if (Use<IScenesController>().State != LoadingSceneSate.Loading)
                {
                    Locator.Updater.ReloadApp(ReloadResaon.GPGAuth);
                }
            }
        }

        _androidLastLogin = _s;

        // Each success starts a picture save, which is skipped if one is running, then logs the
        // signed-in player.
        StartLoadingProfilePicture();
        AuthenticatedInGc(true);
	}

	public override void Uninit()
	{
		// Dropping the pending callback means a late authentication event no longer invokes it.
		_onLogin = null;
		Container.Use<IFacebookProvider>().UnInit();
		OnDispose();
	}

    public override void SilentAuth()
    {
        // Marks the attempt as silent so the failure handler records its result instead of
        // retrying.
        _silentAuthInProcess = true;
        Prime31.GPGManagerWraper.I.attemptSilentAuthentication();
    }

	public override void AuthenticateInGameCenter(Action<bool> callback, bool loginTimeOutCheck)
	{
		DebugLogs.D.Log("Social", "GGS AuthenticateInGameCenter, isAuth=" + AuthenticatedInGameCenter);

        var helper = new PlayerNameProvider.GcAuthWrapper(callback, Use<IPlayerNameProvider>());

		// Already signed in: the wrapper callback gets success at once and no new authentication
		// is started.
		if (AuthenticatedInGameCenter)
		{
            helper.GcAuthCallback(true);
		}
		else
		{
			// Stored before authenticate() because the result comes back through the event
			// handlers, which read _onLogin.
			_onLogin = helper.GcAuthCallback;
			var managerInitFailed = false;
			try
			{
				Prime31.GPGManagerWraper.I.authenticate();
			}
			catch (Exception ex)
			{
				DebugLogs.D.LogError("Common", ex.Message);
				managerInitFailed = true;
			}

			// If authenticate() threw, the failure path runs by hand with a fixed message, so the
			// stored callback still receives false.
			if (managerInitFailed)
			{
				GpgManagerOnAuthenticationFailedEvent("Inner exception");
				return;
			}
		}
	}

	public void AuthenticatedInGc(bool authResult)
	{
        const string TAG = "Social";
		if (authResult)
		{
			var name = Prime31.GPGManagerWraper.I.getLocalPlayerInfo().name;
			DebugLogs.D.Log(TAG, string.Format("Authenticated as {0} (id = {1})", name, id));
		}
		else
		{
			DebugLogs.D.Log(TAG, string.Format("Not authenticated (id = {0}), loading local map", id));
		}
	}

	public override SocialNetwork SocialCode
	{
		get
		{
			return AuthenticatedInGameCenter ? SocialNetwork.GGS : SocialNetwork.DEV;
		}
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
		OpenUrl("market://search?q=DorraLinLtd");
	}

	public override bool AuthenticatedInGameCenter
	{
		get
		{
			// A wrapper exception is logged and read as signed out, so callers get false instead
			// of the exception.
			var isAuthenticatedGGA = false;
			try
			{
				isAuthenticatedGGA = Prime31.GPGManagerWraper.I.isSignedIn();
			}
			catch (Exception ex)
			{
				DebugLogs.D.LogError("Social", ex.Message);
			}
			return isAuthenticatedGGA;
		}
	}

	public override string id
	{
		get
		{
			if (AuthenticatedInGameCenter)
			{
				// Signed in: the Play Games player id; otherwise the device's unique identifier,
				// so the id changes after sign-in.
				return Prime31.GPGManagerWraper.I.getLocalPlayerInfo().playerId;
			}
			return SystemInfo.deviceUniqueIdentifier;
		}
	}

	public override Texture2D image
	{
		get
        {
            //Android plugin call is too slow, so we need to cache those results,
            //especially, when multiple caller request Texture2D emulatenously.
            if (_profilePicture != null)
            {
                return _profilePicture;
            }
            else if (PlayerPreferences.ProfilePictureSaved)
            {
                // Once a native save has finished, the file is read a single time and cached;
                // LoadSavedProfilePicture clears the saved flag, so later reads rely on the cache.
                _profilePicture = LoadSavedProfilePicture();
                return _profilePicture;
            }

            //Start loading only when we not in process of saving picture and 
            //we known that we don't have picture saved yet
            StartLoadingProfilePicture();
            return null;
        }
	}

    private void StartLoadingProfilePicture()
    {
        // Only one native save at a time; the flag is cleared by LoadSavedProfilePicture once the
        // file is read.
        if (_pictureLoadingInProgress)
        {
            return;
        }

        var info = Prime31.GPGManagerWraper.I.getLocalPlayerInfo();
        //Check if player is not logged in 
        if (info == null)
        {
            return;
        }

        var avatarUri = info.avatarUri;
        //Check if player don't have avatar
        if (string.IsNullOrEmpty(avatarUri))
        {
            return;
        }

        _pictureLoadingInProgress = true;
        //Save is performed in separate thread and saved value will be returned only when it complete
        //Until it complete value stored in cache PlayerPreferences.ProfilePictureSaved
        AndroidJavaObjectWrapper.CallExternalStatic("com.dorralin.dw.utils.PictureSaveUtil",
                                                    "savePictureFromResources",
                                                    new object[] { info.avatarUri, ProfilePicturePath });

    }

    private Texture2D LoadSavedProfilePicture()
    {
        var filePath = ProfilePicturePath;
        if (File.Exists(filePath))
        {
            byte[] fileData = null;
            fileData = File.ReadAllBytes(filePath);
            // The 2x2 size is only initial; LoadImage resizes the texture to the decoded image.
            var result = new Texture2D(2, 2);
            result.LoadImage(fileData);
            // Clearing both flags lets a later sign-in save a fresh picture, while image keeps the
            // texture returned here.
            PlayerPreferences.ProfilePictureSaved = false;
            _pictureLoadingInProgress = false;
            return result;
        }

        return null;
    }

    public override void InviteFriends(SocialLinkId friendLinkId, string name, Action onInviteFriendsComplete = null)
	{
        // Facebook friends go through the invite scenario, GGS friends through the Google invite,
        // and friends on other networks are ignored.
        if (Friends[friendLinkId].SocialNetwork == SocialNetwork.FB)
        {
            Use<IFacebookReceiver>().InviteSuccessful = Use<IFaceBookHelper>().SetFriendAsInvited;
            var serviceModel = new InviteFriendsVM(Container, Use<IViewModelFactory>(), friendLinkId, name);
            Use<IScenarioService>().StartScenario<InviteFriendsScenario>(serviceModel);
            UserEventLog.LogEvent(UserEventType.invite, params_: new object[] { SocialNetwork.FB.Code, friendLinkId});
        }
        else if (Friends[friendLinkId].SocialNetwork == SocialNetwork.GGS)
        {
            SendFriandInviteToGoogle(friendLinkId.Id);
        }
    }

    private void SendFriandInviteToGoogle(string friendId)
	{
        // Rebuilds the list from every GGS friend who is not yet playing, storing each id through
        // GetIdFromMD5Hash.
        _unreportedInvites = new List<string>();
        foreach (var friend in Friends)
        {
            if (friend.Value.SocialNetwork == SocialNetwork.GGS && !friend.Value.IsPlayingGame)
            {
                _unreportedInvites.Add(UserEventRequest.GetIdFromMD5Hash(friend.Value.SocialLinkId.Id));
            }
        }

        // The array holds the listed ids plus one extra slot. With 3 qualifying friends it has 4
        // entries, and index 3 holds a 16-character token cut from the MD5 hash of a new GUID.
        string[] eventParamsArr = new string[_unreportedInvites.Count + 1];
        _unreportedInvites.CopyTo(eventParamsArr);
        eventParamsArr[_unreportedInvites.Count] = UserEventRequest.GetMd5Hash(MD5.Create(),Guid.NewGuid().ToString()).Substring(0,16);
        Debug.Log("GIFT SENDER " + eventParamsArr[_unreportedInvites.Count]);
        // The event is logged only when at least one friend qualifies, but the Google invite below
        // is always sent with the generated token.
        if (_unreportedInvites.Count > 0)
        { 
            UserEventLog.LogEvent(UserEventType.ins, _unreportedInvites.Count, eventParamsArr);
        }

        GpgService.InviteFriend(eventParamsArr[_unreportedInvites.Count], " ", ()=>{});
    }

    public override void InviteFriends(Action onInviteFriendsComplete = null, bool forceGcInvite = false)
	{
        // The Facebook invite scenario runs when Facebook is signed in and no Game Center invite
        // is forced; otherwise a Google invite is sent.
        bool serviceByFacebook = Use<IFacebookProvider>().Authenticated && !forceGcInvite;
        if (serviceByFacebook)
        {
            var serviceModel = new InviteFriendsVM(Container, Use<IViewModelFactory>());
            Use<IScenarioService>().StartScenario<InviteFriendsScenario>(serviceModel);
            UserEventLog.LogEvent(UserEventType.invite, params_: SocialNetwork.FB.Code);
        }
        else 
        {
            SendFriandInviteToGoogle("0000000000");
        }
	}

	public override void ReportFriendInvites()
	{
		// Clears the invite list built by the last Google invite.
		_unreportedInvites = null;
	}

    public override void GetGameCenterFriends(Action<List<IUserProfile>> onFriendsLoaded)
	{
        // The receiver singleton holds the callback until GetFriends delivers the list, so a
        // second call replaces the earlier callback.
        GooglePlusReceiver.Instance.OnFriendsLoaded = onFriendsLoaded;
        GpgService.GetFriends();
	}

    public override void GetFacebookFriends(Action<List<IUserProfile>> onFriendsLoaded)
	{
		Use<IFacebookProvider>().GetFriends(onFriendsLoaded);
	}

    /// <summary>
    /// Wraps a callback so that after it runs the invite is logged with the GGS code, and the id is
    /// appended to the invite list, recreating the list if ReportFriendInvites cleared it.
    /// </summary>
    private Action InviteFriendWrapper(Action callback, string socialId)
	{
	    return () =>
	    {
            if (callback != null)
            {
                callback.Invoke();
            }

            UserEventLog.LogEvent(UserEventType.invite, params_: new object[] { SocialNetwork.GGS.Code, socialId });

            _unreportedInvites = _unreportedInvites ?? new List<string>();
            _unreportedInvites.Add(socialId);
        };
    }

	public override bool CanInviteFriends
	{
		// Inviting is possible while either Play Games or Facebook is signed in.
		get { return AuthenticatedInGameCenter || AuthenticatedInFacebook; }
	}
}
