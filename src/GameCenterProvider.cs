using System;
using System.Collections.Generic;
using Assets.Scripts.GameData.Models;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Game Center through the engine's Social API: sign-in of the local player, its id, name and
/// image. Game Center has no invitations or friend list reachable from here: inviting just
/// completes, and the friend list is empty.
/// </summary>
public class GameCenterProvider
{
	private readonly IServiceContainer _container;
	private Action<bool> _pendingCallback;

	public GameCenterProvider(IServiceContainer container)
	{
		_container = container;
	}

	public bool Authenticated
	{
		get { return Social.localUser.authenticated; }
	}

	/// <summary>
	/// With timeoutCheck the callback is told false once timeout (milliseconds) passes without an
	/// answer; a later answer is then ignored.
	/// </summary>
	public void Authenticate(Action<bool> callback, bool timeoutCheck, int timeout)
	{
		_pendingCallback = callback;
		if (timeoutCheck && timeout > 0)
		{
			_container.Use<IModelTimersService>().Subscribe(timeout, OnTimeout, true);
		}
		Social.localUser.Authenticate(OnAuthenticated);
	}

	public string GetUserId()
	{
		return Social.localUser.id;
	}

	public string GetUserName()
	{
		return Social.localUser.userName;
	}

	public Texture2D GetUserAvatar()
	{
		return Social.localUser.image;
	}

	public void InviteFriend(Action onComplete, string friendId = null, string name = null)
	{
		if (onComplete != null)
		{
			onComplete();
		}
	}

	public void GetFriends(Action<List<IUserProfile>> onFriendsLoaded)
	{
		onFriendsLoaded(new List<IUserProfile>());
	}

	private void OnAuthenticated(bool success)
	{
		Finish(success);
	}

	private void OnTimeout()
	{
		Finish(false);
	}

	private void Finish(bool success)
	{
		Action<bool> callback = _pendingCallback;
		_pendingCallback = null;
		if (callback != null)
		{
			callback(success);
		}
	}
}
