/*
 * Starts Facebook login and permission requests for the UI and remembers which friend ids were
 * invited. Both request types share SocialManager.Instance.FBLoginInProgress: each sets the flag
 * and clears it in its callback. While the flag is set, each returns at once without calling back,
 * so only one such request runs at a time.
 */
using Garsatia.Core;
using Garsatia.SocialManagement;
using System.Collections.Generic;
using Garsatia.Core.Config;

internal class FacebookHelper : ServiceBase, IFaceBookHelper
{
	/// <summary>
	/// Ids are kept in order of first invite with no duplicates, because SetFriendAsInvited checks
	/// first; the list lasts as long as this service.
	/// </summary>
	private readonly List<string> _invitedFriendsIds = new List<string>();

	public void SetFriendAsInvited(string id)
	{
		if(!IsFriendInvited(id))
			_invitedFriendsIds.Add(id);
	}

	public bool IsFriendInvited(string id)
	{
		return _invitedFriendsIds.Contains(id);
	}

	public void Connect(System.Action<ReloadResaon, bool> reloadCallback)
	{
		if(SocialManager.Instance.FBLoginInProgress)
			return;
		SocialManager.Instance.FBLoginInProgress = true;
		this.Use<ISocialUser>().AuthenticateInFacebook((bool _result, bool mixedFlow) =>
			{
				SocialManager.Instance.FBLoginInProgress = false;
				DebugLogs.D.Log("Social", "Facebook login callback invoked, login result = " + _result);
				if (reloadCallback != null)
				{
					// The reason is always FacebookConnected and the flag is the login result;
					// mixedFlow is not passed on.
					reloadCallback(ReloadResaon.FacebookConnected, _result);
				}
			});
	}

	public bool RequereNewPermissions()
	{
		return this.Use<ISocialUser>().AuthenticatedInFacebook && !this.Use<ISocialUser>().IsAllPermissionGranted();
	}

	public void CheckPermissions(System.Action<ReloadResaon, bool> callback)
	{
		DebugLogs.D.Log("Social", "FacebookHelper.CheckPermissions");
		if(SocialManager.Instance.FBLoginInProgress)
			return;
		SocialManager.Instance.FBLoginInProgress = true;
		this.Use<ISocialUser>().RequestNewPermissionInFacebook((result, permissionChanged) =>
			{
				SocialManager.Instance.FBLoginInProgress = false;
				DebugLogs.D.Log("Social", "FacebookHelper.Facebook new permission callback invoked, result = " + result + ", permissionChanged=" + permissionChanged);
				if (callback != null)
				{
					// The flag reported here is permissionChanged, not result, so a successful
					// request that changed nothing reports false.
					callback(ReloadResaon.FacebookNewPermission, permissionChanged);
				}
			});
	}
}
