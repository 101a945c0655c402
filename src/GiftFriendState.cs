/*
 * Shows one friend through a widget and shows the gift button only while that friend's info allows
 * a free gift by time. Init must come before UpdateButtonStatus, which rechecks the same
 * condition.
 */
using System;

using UnityEngine;


public class GiftFriendState: MonoBehaviour, IDisposable
{
	[SerializeField]
	public FriendSNWidget FriendWidget;

	[SerializeField]
	public UIButton GiftButton;

	private FriendVO _friend;

	public void Init(FriendVO friend)
	{
		_friend = friend;

		FriendWidget.SetUserInfo(friend, false);

		UpdateButtonStatus();
	}

	public void Dispose()
	{
		FriendWidget.Dispose();
	}

	public void UpdateButtonStatus()
	{
		// Shows or hides the whole button object rather than disabling it; calling this before
		// Init fails because _friend is still null.
		NGUITools.SetActive(GiftButton.gameObject, _friend.FriendInfo.CanSendFreeGiftByTime());
	}

}
