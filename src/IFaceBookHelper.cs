/*
 * Internal Facebook helper contract that marks and checks invited friends by id and reports a
 * reload reason with a flag through the Connect and CheckPermissions callbacks.
 */
using System;

internal interface IFaceBookHelper : IServiceBase
{
	void SetFriendAsInvited(string id);

	bool IsFriendInvited(string id);

	void Connect(Action<ReloadResaon, bool> reloadCallback);

	bool RequereNewPermissions();

	void CheckPermissions(Action<ReloadResaon, bool> callback);
}
