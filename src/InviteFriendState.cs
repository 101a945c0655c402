/*
 * Shows one invitable friend's info in its widget and exposes the invite button; disposing
 * releases that widget.
 */
using System;
using UnityEngine;

public class InviteFriendState : MonoBehaviour, IDisposable
{
	[SerializeField]
	public FriendSNWidget FriendWidget;
	
	[SerializeField]
	public UIButton InviteButton;

	public void Init(FriendVO _friend)
	{
		FriendWidget.SetUserInfo(_friend, false);	
	}

	public void Dispose()
	{
		FriendWidget.Dispose();
	}
}
