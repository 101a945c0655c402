/*
 * Facebook session contract. Authentication and session resume report through callbacks with two
 * bool flags. The user name, id and access token are read as properties. The friend list arrives
 * asynchronously as a list of IUserProfile, and invites take a close callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public interface IFacebookProvider : IServiceBase
{
	void UnInit();

	string UserName
	{
		get;
	}

	bool Authenticated
	{
		get;
	}

	string UserId
	{
		get;
	}

	string AccessToken
	{
		get;
	}

	void DismissInviteDialog();

	void Authenticate(Action<bool, bool> facebookAuthCallback, bool b);

	bool IsAllPermissionGranted();

	void TryResumeSession(Action<bool, bool> onSessionResumeCallback);

	void InviteFriend(string friendId, string name, Action onClose);

	void GetFriends(Action<List<IUserProfile>> onFriendsLoaded);

	void LogOut();
}
