/*
 * Keeps the login data that the page reports and exposes it as profile properties. Until that data
 * arrives, they read as empty strings, YearOfBirth as null and Authenticated as false. Requests
 * expecting an answer install one callback per kind on the receiver, so a second request of the
 * same kind before the reply replaces the earlier callback. With no receiver, Authenticate and
 * GetFriends answer at once with failure or an empty list, while the other requests are still
 * sent, with nothing to receive their replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Facebook in the browser frame: each request is a call into the page's script
/// (Application.ExternalCall), and the page answers through IFrameFacebookReceiver, whose
/// callbacks this provider sets before asking. Instance is the registered service, or a plain one
/// when none is registered (builds outside the browser, where the page never answers).
/// </summary>
public class IFrameFacebookProvider : ServiceBase, IiFrameFacebookProvider
{
	/// <summary>
	/// Set when the container registers this provider, which replaces any plain instance that
	/// Instance created earlier.
	/// </summary>
	private static IFrameFacebookProvider _instance;

	private LoginData _loginData;

	public static IFrameFacebookProvider Instance
	{
		get { return _instance ?? (_instance = new IFrameFacebookProvider()); }
	}

	public override void OnContainerSet()
	{
		base.OnContainerSet();
		_instance = this;
	}

	public string UserName { get { return _loginData != null ? _loginData.UserName : string.Empty; } }
	public string UserId { get { return _loginData != null ? _loginData.UserID : string.Empty; } }
	public string AccessToken { get { return _loginData != null ? _loginData.AccessToken : string.Empty; } }
	public string Gender { get { return _loginData != null ? _loginData.Gender : string.Empty; } }
	public string Email { get { return _loginData != null ? _loginData.Email : string.Empty; } }
	public string FBLocale { get { return _loginData != null ? _loginData.Locale : string.Empty; } }

	public int? YearOfBirth
	{
		get
		{
			// The page sends the birthday as MM/DD/YYYY, or only part of it.
			if (_loginData == null || string.IsNullOrEmpty(_loginData.Birthday))
			{
				return null;
			}
			int year;
			// Only the text after the last slash counts, and only as four digits; a birthday with
			// month and day alone gives null because its last piece has two digits.
			string last = _loginData.Birthday.Split('/').Last();
			return last.Length == 4 && int.TryParse(last, out year) ? year : null;
		}
	}

	public bool Authenticated { get { return _loginData != null; } }

	/// <summary>
	/// Seconds since startup on the realtime clock, stamped when AskConvertionInfo sends its
	/// request.
	/// </summary>
	public float AskConvertionInfoTime { get; set; }

	private static IFrameFacebookReceiver Receiver
	{
		get { return IFrameFacebookReceiver.Instance; }
	}

	public void Authenticate(Action<bool, bool> _onAuthenticated)
	{
		if (Receiver == null)
		{
			_onAuthenticated(false, false);
			return;
		}
		// Login data is stored whenever the page sends it; the caller hears the outcome through
		// the receiver's completion callback, with both flags as the receiver passes them.
		Receiver.OnLoginDataRecieved = data => _loginData = data;
		Receiver.OnAuthenticatePlayerComplete = _onAuthenticated;
		Application.ExternalCall("authenticate");
	}

	public void InviteFriend(string[] friendIds, Action<string[]> callback = null)
	{
		if (Receiver != null)
		{
			Receiver.OnFriendsInviteCallback = callback;
		}
		// Ids go to the page as one comma-joined string, and a null array sends an empty one.
		Application.ExternalCall("sendRequest", string.Join(",", friendIds ?? new string[0]));
	}

	public void InviteFriend()
	{
		// Sends no ids and leaves any earlier invite callback in place.
		Application.ExternalCall("sendRequest");
	}

	public void SetupLocale(string _locale)
	{
		Application.ExternalCall("setupLocale", _locale);
	}

	public void AskConvertionInfo()
	{
		AskConvertionInfoTime = Time.realtimeSinceStartup;
		Application.ExternalCall("askConvertionInfo");
	}

	public void ShowReceivedGiftsNumber(uint _numGifts)
	{
		Application.ExternalCall("showReceivedGiftsNumber", _numGifts);
	}

	public void ShowFreeGiftsNumber(uint _numGifts)
	{
		Application.ExternalCall("showFreeGiftsNumber", _numGifts);
	}

	public void GetFriends(Action<List<IUserProfile>> _onFriendsLoaded)
	{
		GetFriends(_onFriendsLoaded, new string[0]);
	}

	public void GetFriends(Action<List<IUserProfile>> _onFriendsLoaded, string[] filteredIds)
	{
		if (Receiver == null)
		{
			_onFriendsLoaded(new List<IUserProfile>());
			return;
		}
		Receiver.OnFriendsLoaded = _onFriendsLoaded;
		// Filter ids go comma-joined; the one-argument overload sends an empty string.
		Application.ExternalCall("getFriends", string.Join(",", filteredIds ?? new string[0]));
	}

	public void GetCurrency(Action<CurrencyVO> _onCurrencyLoaded)
	{
		if (Receiver != null)
		{
			Receiver.OnCurrencyLoaded = _onCurrencyLoaded;
		}
		// A missing receiver skips the callback but still sends the call.
		Application.ExternalCall("getCurrency");
	}

	public void GetAdReward(Action<AdRewardData> _onRewardReceived)
	{
		if (Receiver != null)
		{
			Receiver.OnAdRewardRecieved = _onRewardReceived;
		}
		Application.ExternalCall("getAdReward");
	}

	public void GetPricepoints(Action<List<PricepointVO>> _onPircepointsLoaded)
	{
		if (Receiver != null)
		{
			Receiver.OnPricepointsLoaded = _onPircepointsLoaded;
		}
		Application.ExternalCall("getPricepoints");
	}

	public void GetIFrameParams()
	{
		Application.ExternalCall("getIFrameParams");
	}

	public void GetUnityVersion()
	{
		Application.ExternalCall("getUnityVersion");
	}

	public void RemoveRequests()
	{
		Application.ExternalCall("removeRequests");
	}

	public void GameStateChanged(string _state)
	{
		Application.ExternalCall("gameStateChanged", _state);
	}
}
