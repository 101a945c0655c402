/*
 * Turns the string results of Amazon login, auth-state and logout calls into typed callbacks on
 * one shared receiver. Each handler parses its string and raises the matching Action property only
 * when a subscriber is set. The friend-list and container members have empty bodies here, and no
 * shown code raises OnFriendsLoaded, OnCurrencyLoaded or OnPurchaseCallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class AmazonLoginReceiver : MonoBehaviour, ISocialReceiver
{
	private static AmazonLoginReceiver mAmazonLoginReceiver;

	public static AmazonLoginReceiver Instance
	{
		get
		{
			if (mAmazonLoginReceiver == null)
			{
				// Created on first access, and DontDestroyOnLoad keeps it alive across scene loads
				// so that later results still reach the same instance.
				mAmazonLoginReceiver = new GameObject("AmazonLoginReceiver").AddComponent<AmazonLoginReceiver>();
				DontDestroyOnLoad(mAmazonLoginReceiver.gameObject);
			}
			return mAmazonLoginReceiver;
		}
	}

	public Action<bool, bool> OnAuthenticatePlayerComplete { get; set; }

	public Action<bool> OnPlayerAuthStateChecked { get; set; }

	public Action<bool> OnLogoutUserComplete { get; set; }

	public Action<List<UnityEngine.SocialPlatforms.IUserProfile>> OnFriendsLoaded { get; set; }

	public Action<CurrencyVO> OnCurrencyLoaded { get; set; }

	public Action<string> OnPurchaseCallback { get; set; }

	public Action<LoginData> OnLoginDataRecieved { get; set; }

	public void OnFriendsReceived(string _stringImplementationOfFriendsArray)
	{
	}

	public void InvokeFriendsLoaded(List<UnityEngine.SocialPlatforms.IUserProfile> _profiles)
	{
	}

	public void OnLogoutComplete(string _result)
	{
		int result = 0;
		// TryParse leaves 0 on failure, so an empty or non-numeric result reports false; "1"
		// reports true.
		int.TryParse(_result, out result);
		if (OnLogoutUserComplete != null)
		{
			OnLogoutUserComplete(result != 0);
		}
	}

	public void OnAuthenticationComplete(string _result)
	{
		// With no subscriber the method returns before parsing, so OnLoginDataRecieved is not
		// raised either.
		if (OnAuthenticatePlayerComplete == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(_result))
		{
			OnAuthenticatePlayerComplete(false, false);
			return;
		}
		try
		{
			// Expects a JSON object with string values under id, name and token; a missing key or
			// bad JSON throws, and the catch below reports (false, false).
			Dictionary<string, string> loginFields = JsonUtils.Deserialize<Dictionary<string, string>>(_result);
			if (OnLoginDataRecieved != null)
			{
				OnLoginDataRecieved(new LoginData
				{
					UserID = loginFields["id"],
					UserName = loginFields["name"],
					AccessToken = loginFields["token"]
				});
			}
			// The second argument is false on every path in this method.
			OnAuthenticatePlayerComplete(true, false);
		}
		catch (Exception)
		{
			Debug.LogError("Error parsing Amazon auth result");
			OnAuthenticatePlayerComplete(false, false);
		}
	}

	public void OnAuthStateChecked(string _result)
	{
		int result = 0;
		// Parsed the same way as the logout result: anything that is not a non-zero integer means
		// false.
		int.TryParse(_result, out result);
		if (OnPlayerAuthStateChecked != null)
		{
			OnPlayerAuthStateChecked(result != 0);
		}
	}

	public void ParseFriends(string _inputString)
	{
	}

	public void SetContainer(IServiceContainer container)
	{
	}

	public void OnContainerSet()
	{
	}
}
