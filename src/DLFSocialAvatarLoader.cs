/*
 * Turns hybrid ids into profiles and pictures. Each request asks IInfoLoadingService for users
 * from cache or download, then waits on each user's Loaded property through a shared Binder. When
 * a user finishes, its binding is released and OnUserInfoLoaded fires. OnAvatarLoaded follows if
 * the user has both a profile and a texture. A counter kept per request raises OnAllUserInfoLoaded
 * when it reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;
using Guilds.Parsing;

/// <summary>
/// Loads profiles and profile pictures of players by hybrid id (league, tournament top and
/// enemies) through IInfoLoadingService; reports each profile, each picture, and when every
/// profile of a request has loaded.
/// </summary>
public class DLFSocialAvatarLoader : ServiceBase, IDLFSocialAvatarLoader
{
	private readonly AvatarStorage _avatars = new AvatarStorage();
	private Binder _binder;

	public event Action<UserInfo> OnUserInfoLoaded;
	public event Action OnAllUserInfoLoaded;
	public event Action<SocialAvatar> OnAvatarLoaded;

	public void LoadLeagueAvatarByGibridId(IEnumerable<string> _hybridIds)
	{
		// All three entry points take the same path into the shared storage; they differ only by
		// name.
		LoadAvatarByGibridId(_hybridIds, null, _avatars);
	}

	public void LoadTournamentTopAvatarByGibridId(IEnumerable<string> _hybridIds)
	{
		LoadAvatarByGibridId(_hybridIds, null, _avatars);
	}

	public void LoadTournamentEnemyAvatarByGibridId(IEnumerable<string> _hybridIds)
	{
		LoadAvatarByGibridId(_hybridIds, null, _avatars);
	}

	public void LoadAvatarByGibridId(IEnumerable<string> _hybridIds, CacheStorage<UserInfo> _CacheStorage, AvatarStorage _AvatarStorage)
	{
		if (_binder == null)
		{
			// Created on first use and shared by every later request.
			_binder = new Binder(Use<IModelBindingService>());
		}
		AvatarStorage storage = _AvatarStorage ?? _avatars;
		List<DelayedLoadableUserWithTexture> users = Use<IInfoLoadingService>()
			.GetUsersWithAvatarsFromCacheOrDownload(_hybridIds.Distinct().Select(id => new UserId(id)));
		// Each request keeps its own counter, captured by its closures. A request with no users
		// raises OnAllUserInfoLoaded at once.
		int pending = users.Count;
		if (pending == 0)
		{
			RaiseAllLoaded();
			return;
		}
		foreach (DelayedLoadableUserWithTexture user in users)
		{
			// A copy made for each pass of the loop, so each closure refers to its own user.
			DelayedLoadableUserWithTexture loading = user;
			Action done = () =>
			{
				_binder.Release(loading);
				Loaded(loading, storage);
				if (--pending == 0)
				{
					RaiseAllLoaded();
				}
			};
			if (loading.Loaded)
			{
				done();
			}
			else
			{
				// Only a change to true completes the user. The done action then releases this
				// binding.
				_binder.BindProperty(loading, u => u.Loaded, (o, n) => { if (n) done(); });
			}
		}
	}

	private void Loaded(DelayedLoadableUserWithTexture user, AvatarStorage storage)
	{
		if (user.User != null && OnUserInfoLoaded != null)
		{
			OnUserInfoLoaded(user.User);
		}
		// A user with no texture or no profile still counts toward the total but adds no avatar.
		if (user.Texture == null || user.User == null)
		{
			return;
		}
		var avatar = new SocialAvatar(user.User.UserId.HybridId, user.User, user.Texture);
		storage.Add(avatar);
		if (OnAvatarLoaded != null)
		{
			OnAvatarLoaded(avatar);
		}
	}

	private void RaiseAllLoaded()
	{
		if (OnAllUserInfoLoaded != null)
		{
			OnAllUserInfoLoaded();
		}
	}
}
