/*
 * Receives Facebook results. Friend data comes in as a string, and loaded profiles go to the
 * settable OnInvitableFriendsLoaded callback. Authentication completion carries the id, name and
 * token along with three flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public interface IFacebookReceiver : IServiceBase, ISocialReceiver
{
	Action<List<IUserProfile>> OnInvitableFriendsLoaded
	{
		get;
		set;
	}

	void OnInvitableFriendsReceived(string stringImplementationOfFriendsArray);

	void InvokeInvitableFriendsLoaded(List<IUserProfile> profiles);

	Action<string> InviteSuccessful
	{
		get;
		set;
	}

	void OnFacebookAuthenticationComplete(string id, string name, string accessToken, bool success, bool permissionChanged, bool isNewPermissionRequest);

	void ClearFriendsProfiles();
}
